/*
 * Builds the scene objects for the host, with blank placeholder art: named game objects with
 * components, sprites, texts, buttons, cameras and pop-ups. The scene builders call these helpers
 * and then fill in the fields of the scripts they return. Go is the base of all of them: each
 * helper makes its object through Go, adds components through Add and, where a script needs them,
 * makes child objects under it. Singletons and Settings put together whole groups that several
 * scenes share.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>Plain object-making helpers for the scene builders. Art is blank placeholders.</summary>
static class Build
{
    /// <summary>
    /// Makes a named object at a local position on the z = 0 plane, under parent or at the root
    /// when parent is null, with its tag and its active state set last.
    /// </summary>
    public static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, bool active = true, string tag = "Untagged")
    {
        GameObject go = new GameObject(name);
        // Passing false keeps the given local position as it is, rather than adjusting it to keep
        // the object's world position.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        go.tag = tag;
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(this GameObject go) where T : Component, new()
    {
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Numbers the sprites from 1, so Sprites("star_", 2) gives sprites named star_1 and star_2.
    /// </summary>
    public static Sprite[] Sprites(string prefix, int count)
    {
        return Enumerable.Range(1, count).Select(i => new Sprite(prefix + i)).ToArray();
    }

    public static Text Txt(Transform parent, string name, string text = "")
    {
        Text t = Go(name, parent).Add<Text>();
        t.text = text;
        return t;
    }

    /// <summary>A text that the language file fills in.</summary>
    public static TranslatedText Tr(Transform parent, string name, string key)
    {
        TranslatedText t = Go(name, parent).Add<TranslatedText>();
        t.smartKey = key;
        return t;
    }

    public static Image Img(Transform parent, string name, bool active = true)
    {
        return Go(name, parent, active: active).Add<Image>();
    }

    /// <summary>
    /// The Image goes on before the Button, so that the button has a graphic on the same object.
    /// With a null onClick no listener is added, and the caller can hook one up once the script it
    /// needs exists.
    /// </summary>
    public static Button Btn(Transform parent, string name, UnityAction onClick, bool active = true)
    {
        GameObject go = Go(name, parent, active: active);
        go.Add<Image>();
        Button b = go.Add<Button>();
        if (onClick != null)
            b.onClick.AddListener(onClick);
        return b;
    }

    public static Animator Anim(this GameObject go, bool enabled = true)
    {
        Animator a = go.Add<Animator>();
        a.enabled = enabled;
        return a;
    }

    /// <summary>
    /// Puts the fade's Image and its Animator on one object, and hands the animator to the Fade
    /// script.
    /// </summary>
    public static Fade Fade(Transform parent)
    {
        GameObject go = Go("Fade", parent);
        go.Add<Image>();
        Fade f = go.Add<Fade>();
        f.animator = go.Anim();
        return f;
    }

    /// <summary>A pop-up, hidden until shown, with its title, main button and that button's text.</summary>
    public static T PopUp<T>(Transform parent, string name, string button, UnityAction onClick) where T : PopUp, new()
    {
        // The pop-up starts inactive, so it stays hidden until its script shows it.
        GameObject go = Go(name, parent, active: false);
        T p = go.Add<T>();
        p.animator = go.Anim();
        p.title = Txt(go.transform, "Title");
        p.button = Btn(go.transform, button, onClick);
        // The text is a child of the button, not of the pop-up.
        p.buttonText = Txt(p.button.transform, "Text");
        return p;
    }

    public static Camera Camera(string name, Transform parent = null, string tag = "MainCamera")
    {
        GameObject go = Go(name, parent, tag: tag);
        // Sits ten units behind the z = 0 plane that Go places every object on, so that the built
        // objects lie in front of the camera.
        go.transform.localPosition = new Vector3(0, 0, -10);
        return go.Add<Camera>();
    }

    public static Canvas Canvas()
    {
        return Go("Canvas").Add<Canvas>();
    }

    public static MeshRenderer Mesh(this GameObject go, Material material = null)
    {
        MeshRenderer r = go.Add<MeshRenderer>();
        r.sharedMaterial = material;
        return r;
    }

    public static iTweenEvent Tween(this GameObject go, string name)
    {
        iTweenEvent e = go.Add<iTweenEvent>();
        e.tweenName = name;
        return e;
    }

    public static void Scale(this GameObject go, float x, float y)
    {
        go.transform.localScale = new Vector3(x, y, 1);
    }

    /// <summary>The singletons that live across scenes, in every scene so that any can come first.</summary>
    public static void Singletons()
    {
        // Music and sound effects get separate AudioSources on child objects. The clips, including
        // the two music clips in the array, are set on the manager.
        GameObject sound = Go("SoundManager");
        SoundManager sm = sound.Add<SoundManager>();
        sm.musicSource = Go("Music", sound.transform).Add<AudioSource>();
        sm.soundSource = Go("Sounds", sound.transform).Add<AudioSource>();
        sm.musicClips = new[] { new AudioClip("music_normal"), new AudioClip("music_chaos") };
        sm.bounce = new AudioClip("bounce");
        sm.click = new AudioClip("click");
        sm.getDiamond = new AudioClip("get_diamond");
        sm.changeDiamond = new AudioClip("change_diamond");
        sm.normalPiece = new AudioClip("normal_piece");
        sm.chaosPiece = new AudioClip("chaos_piece");
        sm.star = new AudioClip("star");
        sm.explosion = new AudioClip("explosion");
        sm.init = new AudioClip("init");
        sm.transition = new AudioClip("transition");
        Go("CountDownDaemon").Add<CountDownDaemon>();
        Go("PurchaseManager").Add<PurchaseManager>();
        Go("TwitterManager").Add<TwitterManager>();
        Go("FBManager").Add<FBManager>();
        Go("AdsManager").Add<AdsManager>();
        Go("AchievementsManager").Add<AchievementsManager>();
        Go("EventSystem").Add<EventSystem>();
    }

    /// <summary>The settings panel, with the buttons of its place added by the caller.</summary>
    public static Settings Settings(Transform parent)
    {
        // The settings object carries its own Animator and two two-sprite sets, one for the music
        // button and one for the sound button.
        GameObject go = Go("Settings", parent);
        Settings s = go.Add<Settings>();
        s.animator = go.Anim();
        s.musicSprites = Sprites("music_", 2);
        s.soundSprites = Sprites("sound_", 2);
        // The Open button is not stored: its click goes straight to the panel's _Pushed.
        Btn(go.transform, "Open", s._Pushed);
        // Only the Image of each of these toggles is kept, so that Settings can swap between its
        // two sprites.
        s.musicImage = Btn(go.transform, "Music", s._Music).GetComponent<Image>();
        s.soundImage = Btn(go.transform, "Sound", s._Sound).GetComponent<Image>();
        Btn(go.transform, "Achievements", s._Achievements);
        return s;
    }
}
