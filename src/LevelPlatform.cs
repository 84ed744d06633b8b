/*
 * Styles one level marker on a map. Awake caches its LevelInfo, collider and renderers, and
 * ChangeColor then marks it as current, locked or unlocked. Current and unlocked markers turn
 * their path green through DrawPath, and locked ones get a faint grey with the collider disabled.
 * Objects on layer 11 read a separate "_Chaos" score key and scale the parent of hex instead of
 * themselves.
 */
using UnityEngine;

public class LevelPlatform : MonoBehaviour
{
    Collider col;
    public Renderer ren;
    public Renderer hex;
    /// <summary>
    /// This includes renderers on this object as well as on its children, so DrawPath must skip hex
    /// and ren.
    /// </summary>
    Renderer[] path;
    [HideInInspector]
    public LevelInfo levelInfo;

    // Use this for initialization
    void Awake()
    {
        levelInfo = GetComponent<LevelInfo>();
        col = GetComponent<Collider>();
        path = GetComponentsInChildren<Renderer>();
    }

    public void ChangeColor(bool unlocked, bool current)
    {
        // This is the suffix for the saved score key: a level named 4 on layer 11 reads
        // ScoreLevel4_Chaos.
        string chaos = string.Empty;
        if (gameObject.layer == 11)
            chaos = "_Chaos";

        Color color = Color.white;
        bool state = false;
        if (current)
        {
            DrawPath();
            color = Color.green;
            state = true;

            // The base scale is set before the tween restarts, so each restart begins from the
            // same size.
            if (gameObject.layer == 11)
            {
                hex.transform.parent.localScale = new Vector3(1f, 1f, 1f);
                iTweenEvent.GetEvent(hex.transform.parent.gameObject, "Level Scale").Stop();
                iTweenEvent.GetEvent(hex.transform.parent.gameObject, "Level Scale").Play();
            }
            else
            {
                transform.localScale = new Vector3(1f, 0.5f, 1f);
                iTweenEvent.GetEvent(gameObject, "Level Scale").Stop();
                iTweenEvent.GetEvent(gameObject, "Level Scale").Play();
            }
        }
        else if (!unlocked)
        {
            color = new Color(0.21176471f, 0.21176471f, 0.21176471f);
            color.a = 0.09803922f;
            state = false;
        }
        else
        {
            // Stop runs before the scale reset, so a tween that is still running cannot change the
            // scale afterwards.
            if (gameObject.layer == 11)
            {
                iTweenEvent.GetEvent(hex.transform.parent.gameObject, "Level Scale").Stop();
                hex.transform.parent.localScale = new Vector3(1f, 1f, 1f);
            }
            else
            {
                iTweenEvent.GetEvent(gameObject, "Level Scale").Stop();
                transform.localScale = new Vector3(1f, 0.5f, 1f);
            }
            DrawPath();
            int result = PlayerPrefs.GetInt("ScoreLevel" + this.name + chaos, 0);
            state = true;
            // A saved score of 1 to 3 picks a tier color; 0 or any other value keeps white.
            switch (result)
            {
                case 0: color = Color.white; break;
                case 1: color = new Color(0.6627451f, 0.5882353f, 0.27058825f); break;
                case 2: color = new Color(0.62352943f, 0.62352943f, 0.62352943f); break;
                case 3: color = Color.yellow; break;
            }
        }
        // Only locked markers lose their collider.
        this.col.enabled = state;
        ren.material.color = color;
    }

    public void DrawPath()
    {
        if (path != null)
            foreach (Renderer p in path)
                if (p != hex && p != ren)
                    p.material.color = Color.green;
    }
}
