/*
 * Recolors the scene and UI every frame from how far along the x axis two cameras have moved, and
 * answers static color queries for level screens. Five color tiers are fixed as static fields, and
 * x ranges separate solid bands from the blend zones between tiers. In a blend zone each color is
 * a linear Lerp between the neighbouring tiers. Update drives the highlighters from the chaos
 * camera, and the camera background, both materials and the UI from the main camera. It then
 * copies the resulting block colors and background into public statics so other code can read the
 * current look. The static methods pick a tier from a level string or a saved PlayerPrefs level.
 * MapManager's chaos flag swaps in the chaos palette.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every public reference below must be assigned in the Inspector, because Update reads each of
/// them every frame with no null checks. The arrays may be empty but must not be null.
/// </summary>
public class ColorManager : MonoBehaviour
{
    /// <summary>
    /// Only transform.localPosition.x is read from this camera. It picks the background, material
    /// and UI colors, and its backgroundColor is written every frame.
    /// </summary>
    public Camera cam;
    /// <summary>
    /// Its localPosition.x selects the highlight color pushed to every entry of hs. The main
    /// camera's position plays no part in that choice.
    /// </summary>
    public Camera camChaos;
    /// <summary>
    /// Only its main color is set. Any renderer that shares this material changes with it.
    /// </summary>
    public Material lightbeamMat;
    /// <summary>
    /// Its shader properties _HColor, _Color and _SColor receive a tier's phc, pnc and psc colors.
    /// They are read back into the public statics after each frame's update.
    /// </summary>
    public Material blockMat;
    /// <summary>
    /// Each image gets the current tier's gradient color (g set).
    /// </summary>
    public Image[] gradientImages;
    /// <summary>
    /// These images are tinted with the text color (t set), the same as the Text components.
    /// </summary>
    public Image[] textImages;
    public Text[] texts;
    public Button[] buttons;
    /// <summary>
    /// Each highlighter gets one color per frame through ChangeColor, taken from the pnc sets and
    /// driven by camChaos.
    /// </summary>
    public CSHighlighterController[] hs;

    public static Color matColor;


    /// <summary>
    /// Camera x thresholds in local units. Below l1max is solid tier 1, then tiers 2, 3 and 4 hold
    /// between their min and max, and from l5min on it is solid tier 5. The gaps 55–75, 105–125,
    /// 155–170 and 195–207 are blend zones. Each threshold must stay below the next, or a blend
    /// divisor turns negative or zero.
    /// </summary>
    private static float l1max = 55;
    /// <summary>
    /// Tier 1 palette. The c color is the camera background, g the gradient images, and t the text,
    /// text images and buttons. The lbc color goes to the lightbeam material, and pnc, phc and psc
    /// go to the block material's _Color, _HColor and _SColor. Tiers 2 to 5 follow the same
    /// pattern.
    /// </summary>
    static Color l1c = new Color(255f / 255f, 165f / 255f, 139f / 255f, 0.019607843f);
    static Color l1g = new Color(195f / 255f, 52f / 255f, 75f / 255f, 1f);
    static Color l1t = new Color(240f / 255f, 90f / 255f, 76f / 255f, 1f);
    public static Color l1lbc = new Color(255f / 255f, 92f / 255f, 77f / 255f);
    static Color l1pnc = new Color(255f / 255f, 155f / 255f, 90f / 255f);
    static Color l1phc = new Color(255f / 255f, 231f / 255f, 231f / 255f);
    static Color l1psc = new Color(255f / 255f, 0f / 255f, 0f / 255f);

    private static float l2min = 75;
    private static float l2max = 105;
    static Color l2c = new Color(136f / 255f, 117f / 255f, 20f / 255f, 0.019607843f);
    static Color l2g = new Color(107f / 255f, 101f / 255f, 0f / 255f, 1f);
    static Color l2t = new Color(153f / 255f, 144f / 255f, 0f / 255f, 1f);
    public static Color l2lbc = new Color(255f / 255f, 255f / 255f, 77f / 255f);
    static Color l2pnc = new Color(255f / 255f, 230f / 255f, 104f / 255f);
    static Color l2phc = new Color(255f / 255f, 255f / 255f, 0f / 255f);
    static Color l2psc = new Color(53f / 255, 47f / 255f, 21f / 255f);

    private static float l3min = 125;
    private static float l3max = 155;
    static Color l3c = new Color(105f / 255f, 158f / 255f, 98f / 255f, 0.019607843f);
    static Color l3g = new Color(73f / 255f, 96f / 255f, 55f / 255f, 1f);
    static Color l3t = new Color(117f / 255f, 140f / 255f, 19f / 255f, 1f);
    public static Color l3lbc = new Color(117f / 255f, 140f / 255f, 19f / 255f, 1f);
    static Color l3pnc = new Color(172f / 255f, 197f / 255f, 17f / 255f);
    static Color l3phc = new Color(202f / 255f, 255f / 255f, 47f / 255f);
    static Color l3psc = new Color(50f / 255f, 50f / 255f, 50f / 255f);

    private static float l4min = 170;
    private static float l4max = 195;
    static Color l4c = new Color(105f / 255f, 158f / 255f, 208f / 255f, 0.019607843f);
    static Color l4g = new Color(64f / 255f, 82f / 255f, 135f / 255f, 1f);
    static Color l4t = new Color(19f / 255f, 151f / 255f, 216f / 255f, 1f);
    public static Color l4lbc = new Color(19f / 255f, 151f / 255f, 216f / 255f, 1f);
    static Color l4pnc = new Color(0f / 255f, 189f / 255f, 255f / 255f);
    static Color l4phc = new Color(33f / 255f, 204f / 255f, 240f / 255f);
    static Color l4psc = new Color(22f / 255f, 52f / 255f, 34f / 255f);

    private static float l5min = 207;
    static Color l5c = new Color(190f / 255f, 105f / 255f, 208f / 255f, 0.019607843f);
    static Color l5g = new Color(89f / 255f, 49f / 255f, 145f / 255f, 1f);
    static Color l5t = new Color(158f / 255f, 22f / 255f, 214f / 255f, 1f);
    public static Color l5lbc = new Color(158f / 255f, 22f / 255f, 214f / 255f, 1f);
    static Color l5pnc = new Color(213f / 255f, 18f / 255f, 248f / 255f);
    static Color l5phc = new Color(156f / 255f, 0f / 255f, 192f / 255f);
    static Color l5psc = new Color(63f / 255f, 0f / 255f, 62f / 255f);

    /// <summary>
    /// Chaos palette, used by the static lookups and the UI branch while MapManager.ChaosActive is
    /// set. chaosl3pnc stands in for l3pnc only in the chaos highlighter bands.
    /// </summary>
    static Color chaosc = new Color(49f / 255f, 68f / 255f, 80f / 255f, 0.019607843f);
    static Color chaosg = new Color(51f / 255f, 0.717f, 0.764f, 1f);
    static Color chaost = new Color(50f / 255f, 50f / 255f, 50f / 255f, 1f);
    static Color chaosl3pnc = new Color(0f / 255f, 255f / 255f, 0f / 255f);

    /// <summary>
    /// Special-level aliases: fb and star levels reuse tier 1 colors, and tw reuses tier 3. Static
    /// fields initialize in textual order, so these only work because the tier fields are declared
    /// above them.
    /// </summary>
    static Color fbc = l1c;
    static Color fbg = l1g;
    static Color fbt = l1t;

    static Color twc = l3c;
    static Color twg = l3g;
    static Color twt = l3t;

    static Color starc = l1c;
    static Color starg = l1g;
    static Color start = l1t;

    public static Color UIColor = new Color(255f / 255f, 165f / 255f, 139f / 255f, 0.019607843f);
    /// <summary>
    /// Public copies of the current look. They start at tier 1 and are overwritten at the end of
    /// each Update with the live block-material colors (phc, pnc, psc) and the camera background
    /// (bc).
    /// </summary>
    public static Color bc = l1c;
    public static Color pnc = l1pnc;
    public static Color phc = l1phc;
    public static Color psc = l1psc;

    /// <summary>
    /// Checks in a fixed order: the chaos flag wins first, then the substrings "fb", "tw" and
    /// "star", and only then is the string read as a level number. A null currentLevel throws at
    /// Contains, unless chaos is active.
    /// </summary>
    public static Color LevelBackgroundColor(string currentLevel)
    {
        if (MapManager.ChaosActive)
        {
            return chaosc;
        }
        if (currentLevel.Contains("fb"))
        {
            return fbc;
        }
        if (currentLevel.Contains("tw"))
        {
            return twc;
        }
        if (currentLevel.Contains("star"))
        {
            return starc;
        }
        // Any string that contains none of the three markers must be a plain integer, or int.Parse
        // throws FormatException.
        int current = int.Parse(currentLevel);
        // Tiers are bounded by the MapManager.MAXLEVEL limits. Zero and negative numbers land in
        // tier 1, because only an upper bound is checked here.
        if (current <= MapManager.MAXLEVEL1)
        {
            return l1c;
        }

        if (current > MapManager.MAXLEVEL1 && current <= MapManager.MAXLEVEL2)
        {
            return l2c;
        }

        if (current > MapManager.MAXLEVEL2 && current <= MapManager.MAXLEVEL3)
        {
            return l3c;
        }

        if (current > MapManager.MAXLEVEL3 && current <= MapManager.MAXLEVEL4)
        {
            return l4c;
        }
        // Reached for any number above MAXLEVEL4, so tier 5 has no upper limit.
        return l5c;
    }

    /// <summary>
    /// Same selection order and parsing rules as LevelBackgroundColor, returning the gradient color
    /// of the chosen tier instead.
    /// </summary>
    public static Color LevelGradientColor(string currentLevel)
    {
        if (MapManager.ChaosActive)
        {
            return chaosg;
        }
        if (currentLevel.Contains("fb"))
        {
            return fbg;
        }
        if (currentLevel.Contains("tw"))
        {
            return twg;
        }
        if (currentLevel.Contains("star"))
        {
            return starg;
        }
        int current = int.Parse(currentLevel);
        if (current <= MapManager.MAXLEVEL1)
        {
            return l1g;
        }

        if (current > MapManager.MAXLEVEL1 && current <= MapManager.MAXLEVEL2)
        {
            return l2g;
        }

        if (current > MapManager.MAXLEVEL2 && current <= MapManager.MAXLEVEL3)
        {
            return l3g;
        }

        if (current > MapManager.MAXLEVEL3 && current <= MapManager.MAXLEVEL4)
        {
            return l4g;
        }
        return l5g;
    }

    /// <summary>
    /// Same selection order and parsing rules as LevelBackgroundColor, returning the text color of
    /// the chosen tier.
    /// </summary>
    public static Color LevelTextColor(string currentLevel)
    {
        if (MapManager.ChaosActive)
        {
            return chaost;
        }
        if (currentLevel.Contains("fb"))
        {
            return fbt;
        }
        if (currentLevel.Contains("tw"))
        {
            return twt;
        }
        if (currentLevel.Contains("star"))
        {
            return start;
        }
        int current = int.Parse(currentLevel);
        if (current <= MapManager.MAXLEVEL1)
        {
            return l1t;
        }

        if (current > MapManager.MAXLEVEL1 && current <= MapManager.MAXLEVEL2)
        {
            return l2t;
        }

        if (current > MapManager.MAXLEVEL2 && current <= MapManager.MAXLEVEL3)
        {
            return l3t;
        }

        if (current > MapManager.MAXLEVEL3 && current <= MapManager.MAXLEVEL4)
        {
            return l4t;
        }
        return l5t;
    }

    /// <summary>
    /// Returns three colors in a fixed order: index 0 is the tier's phc (the block _HColor), 1 is
    /// pnc (_Color) and 2 is psc (_SColor). The tier comes from the saved normal level, and the
    /// chaos flag is ignored.
    /// </summary>
    public static Color[] TitleBallColor()
    {
        Color[] tbcs = new Color[3];
        // Falls back to level 1, and so tier 1, when no "Level" key has been saved.
        int normal = PlayerPrefs.GetInt("Level", 1);
        if (normal <= MapManager.MAXLEVEL1)
        {
            tbcs[0] = l1phc;
            tbcs[1] = l1pnc;
            tbcs[2] = l1psc;
        }

        if (normal > MapManager.MAXLEVEL1 && normal <= MapManager.MAXLEVEL2)
        {
            tbcs[0] = l2phc;
            tbcs[1] = l2pnc;
            tbcs[2] = l2psc;
        }

        if (normal > MapManager.MAXLEVEL2 && normal <= MapManager.MAXLEVEL3)
        {
            tbcs[0] = l3phc;
            tbcs[1] = l3pnc;
            tbcs[2] = l3psc;
        }

        if (normal > MapManager.MAXLEVEL3 && normal <= MapManager.MAXLEVEL4)
        {
            tbcs[0] = l4phc;
            tbcs[1] = l4pnc;
            tbcs[2] = l4psc;
        }

        // The five ranges do not overlap, so at most one branch fills the array. With ascending
        // MAXLEVEL limits every integer matches exactly one of them.
        if (normal > MapManager.MAXLEVEL4)
        {
            tbcs[0] = l5phc;
            tbcs[1] = l5pnc;
            tbcs[2] = l5psc;
        }
        return tbcs;
    }

    public static Color ChaosTitleTextColor()
    {
        return chaost;
    }

    /// <summary>
    /// Picks a text color from the saved chaos progress ("Level_Chaos", default 1) rather than the
    /// normal level. It applies regardless of whether chaos is currently active.
    /// </summary>
    public static Color ChaosBorderColor()
    {
        int chaos = PlayerPrefs.GetInt("Level_Chaos", 1);
        if (chaos <= MapManager.MAXLEVEL1)
        {
            return l1t;
        }

        if (chaos > MapManager.MAXLEVEL1 && chaos <= MapManager.MAXLEVEL2)
        {
            return l2t;
        }

        if (chaos > MapManager.MAXLEVEL2 && chaos <= MapManager.MAXLEVEL3)
        {
            return l3t;
        }

        if (chaos > MapManager.MAXLEVEL3 && chaos <= MapManager.MAXLEVEL4)
        {
            return l4t;
        }

        return l5t;
    }

    /// <summary>
    /// Uses the normal saved level only. Unlike TitleGradientColor it does not check the chaos
    /// flag, so callers that need chaos text use ChaosTitleTextColor.
    /// </summary>
    public static Color NormalTitleTextColor()
    {
        int normal = PlayerPrefs.GetInt("Level", 1);
        if (normal <= MapManager.MAXLEVEL1)
        {
            return l1t;
        }

        if (normal > MapManager.MAXLEVEL1 && normal <= MapManager.MAXLEVEL2)
        {
            return l2t;
        }

        if (normal > MapManager.MAXLEVEL2 && normal <= MapManager.MAXLEVEL3)
        {
            return l3t;
        }

        if (normal > MapManager.MAXLEVEL3 && normal <= MapManager.MAXLEVEL4)
        {
            return l4t;
        }

        return l5t;
    }

    /// <summary>
    /// Returns the chaos gradient while chaos is active. Otherwise it picks the tier of the saved
    /// normal level, default 1.
    /// </summary>
    public static Color TitleGradientColor()
    {
        if (MapManager.ChaosActive)
        {
            return chaosg;
        }
        int normal = PlayerPrefs.GetInt("Level", 1);
        if (normal <= MapManager.MAXLEVEL1)
        {
            return l1g;
        }

        if (normal > MapManager.MAXLEVEL1 && normal <= MapManager.MAXLEVEL2)
        {
            return l2g;
        }

        if (normal > MapManager.MAXLEVEL2 && normal <= MapManager.MAXLEVEL3)
        {
            return l3g;
        }

        if (normal > MapManager.MAXLEVEL3 && normal <= MapManager.MAXLEVEL4)
        {
            return l4g;
        }
        return l5g;
    }

    /// <summary>
    /// Runs once per frame in three stages: the highlighter color from camChaos, then the world
    /// colors from cam, then the UI colors. Each stage takes the first band that matches the
    /// camera's current x.
    /// </summary>
    void Update()
    {
        #region Chaos
        // The chaos highlighters blend through the pnc colors, with chaosl3pnc in place of tier 3.
        if (camChaos.transform.localPosition.x < l1max)
        {
            foreach (CSHighlighterController h in hs)
            {
                h.ChangeColor(l1pnc);
            }
        }

        else if (camChaos.transform.localPosition.x >= l1max && camChaos.transform.localPosition.x < l2min)
        {
            // Fraction of the way through the blend zone. For example, x = 65 gives (65 − 55) /
            // (75 − 55) = 0.5, halfway between l1pnc and l2pnc. At x = 55, t is 0, which matches
            // the solid tier 1 color, so the band edges do not jump.
            float t = (camChaos.transform.localPosition.x - l1max) / (l2min - l1max);
            Color highlight = Color.Lerp(l1pnc, l2pnc, t);
            foreach (CSHighlighterController h in hs)
            {
                h.ChangeColor(highlight);
            }
        }
        else if (camChaos.transform.localPosition.x >= l2min && camChaos.transform.localPosition.x < l2max)
        {
            Color highlight = l2pnc;
            foreach (CSHighlighterController h in hs)
            {
                h.ChangeColor(highlight);
            }
        }

        else if (camChaos.transform.localPosition.x >= l2max && camChaos.transform.localPosition.x < l3min)
        {
            float t = (camChaos.transform.localPosition.x - l2max) / (l3min - l2max);
            // Blends into the chaos variant of tier 3, not l3pnc, and the next two bands use
            // chaosl3pnc as well.
            Color highlight = Color.Lerp(l2pnc, chaosl3pnc, t);
            foreach (CSHighlighterController h in hs)
            {
                h.ChangeColor(highlight);
            }
        }
        else if (camChaos.transform.localPosition.x >= l3min && camChaos.transform.localPosition.x < l3max)
        {
            Color highlight = chaosl3pnc;
            foreach (CSHighlighterController h in hs)
            {
                h.ChangeColor(highlight);
            }
        }
        else if (camChaos.transform.localPosition.x >= l3max && camChaos.transform.localPosition.x < l4min)
        {
            float t = (camChaos.transform.localPosition.x - l3max) / (l4min - l3max);
            Color highlight = Color.Lerp(chaosl3pnc, l4pnc, t);
            foreach (CSHighlighterController h in hs)
            {
                h.ChangeColor(highlight);
            }
        }
        else if (camChaos.transform.localPosition.x >= l4min && camChaos.transform.localPosition.x < l4max)
        {
            Color highlight = l4pnc;
            foreach (CSHighlighterController h in hs)
            {
                h.ChangeColor(highlight);
            }
        }
        else if (camChaos.transform.localPosition.x >= l4max && camChaos.transform.localPosition.x < l5min)
        {
            float t = (camChaos.transform.localPosition.x - l4max) / (l5min - l4max);
            Color highlight = Color.Lerp(l4pnc, l5pnc, t);
            foreach (CSHighlighterController h in hs)
            {
                h.ChangeColor(highlight);
            }
        }
        else if (camChaos.transform.localPosition.x >= l5min)
        {
            // No upper bound: any x from l5min on holds the tier 5 color.
            Color highlight = l5pnc;
            foreach (CSHighlighterController h in hs)
            {
                h.ChangeColor(highlight);
            }
        }
        #endregion

        // Body
        if (cam.transform.localPosition.x < l1max)
        {
            // The main camera's x drives the background, the lightbeam and all three block shader
            // colors together. Within one frame they always share a tier or blend fraction.
            cam.backgroundColor = l1c;
            lightbeamMat.color = l1lbc;
            blockMat.SetColor("_HColor", l1phc);
            blockMat.SetColor("_Color", l1pnc);
            blockMat.SetColor("_SColor", l1psc);
        }

        else if (cam.transform.localPosition.x >= l1max && cam.transform.localPosition.x < l2min)
        {
            // Same fraction as the chaos stage. At x = 70, t = (70 − 55) / 20 = 0.75, so every
            // Lerp below gives three quarters l2 and one quarter l1, alpha included.
            float t = (cam.transform.localPosition.x - l1max) / (l2min - l1max);
            cam.backgroundColor = Color.Lerp(l1c, l2c, t);
            lightbeamMat.color = Color.Lerp(l1lbc, l2lbc, t);
            blockMat.SetColor("_HColor", Color.Lerp(l1phc, l2phc, t));
            blockMat.SetColor("_Color", Color.Lerp(l1pnc, l2pnc, t));
            blockMat.SetColor("_SColor", Color.Lerp(l1psc, l2psc, t));
        }
        else if (cam.transform.localPosition.x >= l2min && cam.transform.localPosition.x < l2max)
        {
            cam.backgroundColor = l2c;
            lightbeamMat.color = l2lbc;
            blockMat.SetColor("_HColor", l2phc);
            blockMat.SetColor("_Color", l2pnc);
            blockMat.SetColor("_SColor", l2psc);
        }

        else if (cam.transform.localPosition.x >= l2max && cam.transform.localPosition.x < l3min)
        {
            float t = (cam.transform.localPosition.x - l2max) / (l3min - l2max);
            cam.backgroundColor = Color.Lerp(l2c, l3c, t);
            lightbeamMat.color = Color.Lerp(l2lbc, l3lbc, t);
            blockMat.SetColor("_HColor", Color.Lerp(l2phc, l3phc, t));
            blockMat.SetColor("_Color", Color.Lerp(l2pnc, l3pnc, t));
            blockMat.SetColor("_SColor", Color.Lerp(l2psc, l3psc, t));
        }
        else if (cam.transform.localPosition.x >= l3min && cam.transform.localPosition.x < l3max)
        {
            cam.backgroundColor = l3c;
            lightbeamMat.color = l3lbc;
            blockMat.SetColor("_HColor", l3phc);
            blockMat.SetColor("_Color", l3pnc);
            blockMat.SetColor("_SColor", l3psc);
        }

        else if (cam.transform.localPosition.x >= l3max && cam.transform.localPosition.x < l4min)
        {
            float t = (cam.transform.localPosition.x - l3max) / (l4min - l3max);
            cam.backgroundColor = Color.Lerp(l3c, l4c, t);
            lightbeamMat.color = Color.Lerp(l3lbc, l4lbc, t);
            blockMat.SetColor("_HColor", Color.Lerp(l3phc, l4phc, t));
            blockMat.SetColor("_Color", Color.Lerp(l3pnc, l4pnc, t));
            blockMat.SetColor("_SColor", Color.Lerp(l3psc, l4psc, t));
        }
        else if (cam.transform.localPosition.x >= l4min && cam.transform.localPosition.x < l4max)
        {
            cam.backgroundColor = l4c;
            lightbeamMat.color = l4lbc;
            blockMat.SetColor("_HColor", l4phc);
            blockMat.SetColor("_Color", l4pnc);
            blockMat.SetColor("_SColor", l4psc);
        }

        else if (cam.transform.localPosition.x >= l4max && cam.transform.localPosition.x < l5min)
        {
            float t = (cam.transform.localPosition.x - l4max) / (l5min - l4max);
            cam.backgroundColor = Color.Lerp(l4c, l5c, t);
            lightbeamMat.color = Color.Lerp(l4lbc, l5lbc, t);
            blockMat.SetColor("_HColor", Color.Lerp(l4phc, l5phc, t));
            blockMat.SetColor("_Color", Color.Lerp(l4pnc, l5pnc, t));
            blockMat.SetColor("_SColor", Color.Lerp(l4psc, l5psc, t));
        }
        else if (cam.transform.localPosition.x >= l5min)
        {
            cam.backgroundColor = l5c;
            lightbeamMat.color = l5lbc;
            blockMat.SetColor("_HColor", l5phc);
            blockMat.SetColor("_Color", l5pnc);
            blockMat.SetColor("_SColor", l5psc);
        }

        // Reads the colors just written back from the material, so the statics hold the blended
        // values rather than a tier's constants.
        phc = blockMat.GetColor("_HColor");
        pnc = blockMat.GetColor("_Color");
        psc = blockMat.GetColor("_SColor");

        // Button + Text colors
        if (MapManager.ChaosActive)
        {
            // The chaos flag overrides the camera position for the UI: every image, text and
            // button takes the fixed chaos colors, while the world colors above still follow cam.
            foreach (Image g in gradientImages)
            {
                g.color = chaosg;
            }

            foreach (Image i in textImages)
            {
                i.color = chaost;
            }

            foreach (Text t in texts)
            {
                t.color = chaost;
            }

            // Disabled and pressed button states use the normal color with alpha replaced by
            // 180/255, so they look partly see-through.
            Color d = chaost;
            d.a = 180f / 255f;

            foreach (Button b in buttons)
            {
                // ColorBlock is a struct, so b.colors returns a copy. Editing cb does nothing
                // until it is assigned back to b.colors.
                ColorBlock cb = b.colors;
                cb.normalColor = chaost;
                cb.highlightedColor = chaost;
                cb.disabledColor = d;
                cb.pressedColor = d;
                b.colors = cb;
            }
        }
        else if (cam.transform.localPosition.x < l1max)
        {
            foreach (Image g in gradientImages)
            {
                g.color = l1g;
            }

            foreach (Image i in textImages)
            {
                i.color = l1t;
            }

            foreach (Text t in texts)
            {
                t.color = l1t;
            }

            Color d = l1t;
            d.a = 180f / 255f;

            foreach (Button b in buttons)
            {
                ColorBlock cb = b.colors;
                cb.normalColor = l1t;
                cb.highlightedColor = l1t;
                cb.disabledColor = d;
                cb.pressedColor = d;
                b.colors = cb;
            }
        }

        else if (cam.transform.localPosition.x >= l1max && cam.transform.localPosition.x < l2min)
        {
            // Uses the same x to t mapping as the world colors, so the UI blends in step with the
            // background and materials.
            float t = (cam.transform.localPosition.x - l1max) / (l2min - l1max);

            foreach (Image g in gradientImages)
            {
                g.color = Color.Lerp(l1g, l2g, t);
            }

            foreach (Image i in textImages)
            {
                i.color = Color.Lerp(l1t, l2t, t);
            }

            foreach (Text f in texts)
            {
                f.color = Color.Lerp(l1t, l2t, t);
            }

            Color d = Color.Lerp(l1t, l2t, t);
            d.a = 180f / 255f;

            foreach (Button b in buttons)
            {
                ColorBlock cb = b.colors;
                cb.normalColor = Color.Lerp(l1t, l2t, t);
                cb.highlightedColor = Color.Lerp(l1t, l2t, t);
                cb.disabledColor = d;
                cb.pressedColor = d;
                b.colors = cb;
            }
        }
        else if (cam.transform.localPosition.x >= l2min && cam.transform.localPosition.x < l2max)
        {
            foreach (Image g in gradientImages)
            {
                g.color = l2g;
            }

            foreach (Image i in textImages)
            {
                i.color = l2t;
            }

            foreach (Text t in texts)
            {
                t.color = l2t;
            }

            Color d = l2t;
            d.a = 180f / 255f;

            foreach (Button b in buttons)
            {
                ColorBlock cb = b.colors;
                cb.normalColor = l2t;
                cb.highlightedColor = l2t;
                cb.disabledColor = d;
                cb.pressedColor = d;
                b.colors = cb;
            }
        }

        else if (cam.transform.localPosition.x >= l2max && cam.transform.localPosition.x < l3min)
        {
            float t = (cam.transform.localPosition.x - l2max) / (l3min - l2max);

            foreach (Image g in gradientImages)
            {
                g.color = Color.Lerp(l2g, l3g, t);
            }

            foreach (Image i in textImages)
            {
                i.color = Color.Lerp(l2t, l3t, t);
            }

            foreach (Text f in texts)
            {
                f.color = Color.Lerp(l2t, l3t, t);
            }

            Color d = Color.Lerp(l2t, l3t, t);
            d.a = 180f / 255f;

            foreach (Button b in buttons)
            {
                ColorBlock cb = b.colors;
                cb.normalColor = Color.Lerp(l2t, l3t, t);
                cb.highlightedColor = Color.Lerp(l2t, l3t, t);
                cb.disabledColor = d;
                cb.pressedColor = d;
                b.colors = cb;
            }
        }
        else if (cam.transform.localPosition.x >= l3min && cam.transform.localPosition.x < l3max)
        {
            foreach (Image g in gradientImages)
            {
                g.color = l3g;
            }

            foreach (Image i in textImages)
            {
                i.color = l3t;
            }

            foreach (Text t in texts)
            {
                t.color = l3t;
            }

            Color d = l3t;
            d.a = 180f / 255f;

            foreach (Button b in buttons)
            {
                ColorBlock cb = b.colors;
                cb.normalColor = l3t;
                cb.highlightedColor = l3t;
                cb.disabledColor = d;
                cb.pressedColor = d;
                b.colors = cb;
            }
        }

        else if (cam.transform.localPosition.x >= l3max && cam.transform.localPosition.x < l4min)
        {
            float t = (cam.transform.localPosition.x - l3max) / (l4min - l3max);

            foreach (Image g in gradientImages)
            {
                g.color = Color.Lerp(l3g, l4g, t);
            }

            foreach (Image i in textImages)
            {
                i.color = Color.Lerp(l3t, l4t, t);
            }

            foreach (Text f in texts)
            {
                f.color = Color.Lerp(l3t, l4t, t);
            }

            Color d = Color.Lerp(l3t, l4t, t);
            d.a = 180f / 255f;

            foreach (Button b in buttons)
            {
                ColorBlock cb = b.colors;
                cb.normalColor = Color.Lerp(l3t, l4t, t);
                cb.highlightedColor = Color.Lerp(l3t, l4t, t);
                cb.disabledColor = d;
                cb.pressedColor = d;
                b.colors = cb;
            }
        }
        else if (cam.transform.localPosition.x >= l4min && cam.transform.localPosition.x < l4max)
        {
            foreach (Image g in gradientImages)
            {
                g.color = l4g;
            }

            foreach (Image i in textImages)
            {
                i.color = l4t;
            }

            foreach (Text t in texts)
            {
                t.color = l4t;
            }

            Color d = l4t;
            d.a = 180f / 255f;

            foreach (Button b in buttons)
            {
                ColorBlock cb = b.colors;
                cb.normalColor = l4t;
                cb.highlightedColor = l4t;
                cb.disabledColor = d;
                cb.pressedColor = d;
                b.colors = cb;
            }
        }

        else if (cam.transform.localPosition.x >= l4max && cam.transform.localPosition.x < l5min)
        {
            float t = (cam.transform.localPosition.x - l4max) / (l5min - l4max);

            foreach (Image g in gradientImages)
            {
                g.color = Color.Lerp(l4g, l5g, t);
            }

            foreach (Image i in textImages)
            {
                i.color = Color.Lerp(l4t, l5t, t);
            }

            foreach (Text f in texts)
            {
                f.color = Color.Lerp(l4t, l5t, t);
            }

            Color d = Color.Lerp(l4t, l5t, t);
            d.a = 180f / 255f;

            foreach (Button b in buttons)
            {
                ColorBlock cb = b.colors;
                cb.normalColor = Color.Lerp(l4t, l5t, t);
                cb.highlightedColor = Color.Lerp(l4t, l5t, t);
                cb.disabledColor = d;
                cb.pressedColor = d;
                b.colors = cb;
            }
        }
        else if (cam.transform.localPosition.x >= l5min)
        {
            foreach (Image g in gradientImages)
            {
                g.color = l5g;
            }

            foreach (Image i in textImages)
            {
                i.color = l5t;
            }

            foreach (Text t in texts)
            {
                t.color = l5t;
            }

            Color d = l5t;
            d.a = 180f / 255f;

            foreach (Button b in buttons)
            {
                ColorBlock cb = b.colors;
                cb.normalColor = l5t;
                cb.highlightedColor = l5t;
                cb.disabledColor = d;
                cb.pressedColor = d;
                b.colors = cb;
            }
        }

        // Setting other colors
        phc = blockMat.GetColor("_HColor");
        // Repeats the read-back from the block material. The material was last written before the
        // UI stage, so these values match the earlier copies.
        pnc = blockMat.GetColor("_Color");
        psc = blockMat.GetColor("_SColor");


        // Exposes the background chosen this frame, blended or solid, as the public bc.
        bc = cam.backgroundColor;
    }
}
