// Stand-in for the SmartLocalization plug-in: the texts of the game's language file
// (Language.en.txt, "key=value" lines, shipped beside the program).
using System;
using System.Collections.Generic;
using System.IO;

namespace SmartLocalization
{
    public class LanguageManager
    {
        static LanguageManager instance;
        readonly Dictionary<string, string> texts = new Dictionary<string, string>();

        LanguageManager()
        {
            foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Language.en.txt")))
            {
                int eq = line.IndexOf('=');
                if (eq > 0)
                    texts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
            }
        }

        public static LanguageManager Instance { get { return instance ?? (instance = new LanguageManager()); } }

        /// <summary>The text under the key, or null when the file has none.</summary>
        public string GetTextValue(string key)
        {
            return texts.TryGetValue(key, out string text) ? text : null;
        }
    }
}
