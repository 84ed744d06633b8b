/*
 * Level manager for a scripted finale. Start claims the LevelManager singleton, doubles levelTime
 * outside chaos mode, and activates either the normal or the chaos figure with its rods.
 * DecreaseBlock does not call the base version: it removes the ball, plays sounds, triggers the
 * figure and runs AnimarMeta or AnimarMetaChaos. Those coroutines sweep the rods' texture offsets
 * in three timed groups, fade the screen and show the win popup. ChangeSceneCoroutine sends a move
 * to the map to a text scene instead, once a score for this level is stored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class Level96 : LevelManager
{
    public GameObject metatron;
    public GameObject metratronChaos;
    /// <summary>
    /// Rods of the normal figure. AnimarMeta indexes 0 to 12, so the array needs at least 13
    /// entries; Start and AnimarMetaChaos read only index 0 to 11 here.
    /// </summary>
    public GameObject[] palos;
    /// <summary>
    /// Rods of the chaos figure, indexed 0 to 11 by Start and AnimarMetaChaos.
    /// </summary>
    public GameObject[] palosChaos;
    /// <summary>
    /// Material that AnimarMeta puts on palos[12] once the sweeps finish.
    /// </summary>
    public Material gris;
    /// <summary>
    /// Copy of the chaos flag taken in Start. ChangeSceneCoroutine reads it to pick the score key
    /// and the text scene.
    /// </summary>
    public bool IsChaos;

    public override void DecreaseBlock()
    {
        ballManager.DestroyPreviousBall();
        SoundManager.instance.PlaySound(5);

        // Explosion runs beside the figure coroutine, so its sound 7 lands at 3.2 s. That falls
        // inside the third sweep, which runs from 3.0 s to 3.5 s after the 1 s wait and two
        // sweep-and-pause pairs.
        StartCoroutine(Explosion());
        if (MapManager.ChaosActive)
        {
            // Each branch fires Bola and starts the Vibrar tween on whichever figure Start
            // activated. The matching coroutine later fires Explotar and stops Vibrar.
            metratronChaos.GetComponent<Animator>().SetTrigger("Bola");
            iTweenEvent.GetEvent(metratronChaos, "Vibrar").Play();

            StartCoroutine(AnimarMetaChaos());
        }
        else
        {
            metatron.GetComponent<Animator>().SetTrigger("Bola");
            iTweenEvent.GetEvent(metatron, "Vibrar").Play();

            StartCoroutine(AnimarMeta());
        }


    }

    IEnumerator Explosion()
    {
        yield return new WaitForSeconds(3.2f);
        SoundManager.instance.PlaySound(7);
    }


    public override void Start()
    {
        IsChaos = MapManager.ChaosActive;
        // The first Level96 becomes the static instance, and a later one destroys its own
        // GameObject. The rest of Start still runs that frame, because Destroy takes effect at the
        // end of the frame.
        if (LevelManager.instance == null)
        {
            LevelManager.instance = this;
        }

        else if (LevelManager.instance != this)
        {

            GameObject.Destroy(gameObject);
        }
        if(!MapManager.ChaosActive)
        {
            // Normal mode doubles the inspector levelTime, so 60 becomes 120. Chaos keeps the base
            // value.
            levelTime = levelTime * 2;
            Camera.main.backgroundColor = ColorManager.LevelBackgroundColor(SceneManager.GetActiveScene().name);

            metatron.SetActive(true);
            metratronChaos.SetActive(false);
     
        }
        else
        {
            // Chaos mode skips ColorManager and uses a fixed dark grey of 0.082 per channel.
            Camera.main.backgroundColor = new Color(0.082f, 0.082f, 0.082f, 1);
            metatron.SetActive(false);
            metratronChaos.SetActive(true);


            // Reading .material gives each renderer its own material instance, so these offsets do
            // not spread to other renderers. Chaos rods start at U offset 1, except rod 1 at 12,
            // and all take their V offset from palos[0].
            palosChaos[0].GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2(1, palos[0].GetComponent<MeshRenderer>().material.mainTextureOffset.y);
            palosChaos[1].GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2(1+11, palos[0].GetComponent<MeshRenderer>().material.mainTextureOffset.y);
            palosChaos[2].GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2(1, palos[0].GetComponent<MeshRenderer>().material.mainTextureOffset.y);
            palosChaos[3].GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2(1, palos[0].GetComponent<MeshRenderer>().material.mainTextureOffset.y);

            palosChaos[4].GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2(1, palos[0].GetComponent<MeshRenderer>().material.mainTextureOffset.y);
            palosChaos[5].GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2(1, palos[0].GetComponent<MeshRenderer>().material.mainTextureOffset.y);
            palosChaos[6].GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2(1, palos[0].GetComponent<MeshRenderer>().material.mainTextureOffset.y);

            palosChaos[7].GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2(1, palos[0].GetComponent<MeshRenderer>().material.mainTextureOffset.y);
            palosChaos[8].GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2(1, palos[0].GetComponent<MeshRenderer>().material.mainTextureOffset.y);
            palosChaos[9].GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2(1, palos[0].GetComponent<MeshRenderer>().material.mainTextureOffset.y);
            palosChaos[10].GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2(1, palos[0].GetComponent<MeshRenderer>().material.mainTextureOffset.y);
            palosChaos[11].GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2(1, palos[0].GetComponent<MeshRenderer>().material.mainTextureOffset.y);
        }

        // Chaos particles follow the mode. Lives, lostLives and blocks are then reset, and the
        // countdown starts with the ball live and no tutorial wait.
        chaosParticles.SetActive(MapManager.ChaosActive);
        livesManager.Initialize();
        lostLives = 0;


        RestoreBlocks();
        StartCountDown();
        ballManager.playing = true;

    }

    /// <summary>
    /// Timeline: a 1 s wait and Explotar, then 0.5 s sweeps of rods 0–3, 4–6 and 7–11 with 0.5 s
    /// pauses between them. After that it stops Vibrar, greys rod 12, waits 2 s, fades out, waits 1
    /// s, fades in and shows the win popup, about 6.5 s in all.
    /// </summary>
    public IEnumerator AnimarMeta()
    {
        yield return new WaitForSeconds(1.0f);
        metatron.GetComponent<Animator>().SetTrigger("Explotar");

        float tiempoinic = Time.time;
        while (tiempoinic + 0.5f > Time.time)
        {
            // U offset = elapsed × 2, so it climbs from 0 toward 1 over the 0.5 s loop; at 0.25 s
            // it reads 0.5. V is kept. The loop exits on time without a final set, so the last
            // value can stop just under 1.
            palos[0].GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2((Time.time - tiempoinic) * 2, palos[0].GetComponent<MeshRenderer>().material.mainTextureOffset.y);
            palos[1].GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2((Time.time - tiempoinic) * 2, palos[1].GetComponent<MeshRenderer>().material.mainTextureOffset.y);
            palos[2].GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2((Time.time - tiempoinic) * 2, palos[2].GetComponent<MeshRenderer>().material.mainTextureOffset.y);
            palos[3].GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2((Time.time - tiempoinic) * 2, palos[3].GetComponent<MeshRenderer>().material.mainTextureOffset.y);
            yield return null;
        }
        // The same wait-then-sweep pattern repeats for the next groups, each with its own restart
        // of tiempoinic.
        yield return new WaitForSeconds(0.5f);

        tiempoinic = Time.time;
        while (tiempoinic + 0.5f > Time.time)
        {
             palos[4].GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2((Time.time - tiempoinic) * 2, palos[4].GetComponent<MeshRenderer>().material.mainTextureOffset.y);
            palos[5].GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2((Time.time - tiempoinic) * 2, palos[5].GetComponent<MeshRenderer>().material.mainTextureOffset.y);
            palos[6].GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2((Time.time - tiempoinic) * 2, palos[6].GetComponent<MeshRenderer>().material.mainTextureOffset.y);
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        tiempoinic = Time.time;
        while (tiempoinic + 0.5f > Time.time)
        {
            palos[7].GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2((Time.time - tiempoinic) * 2 , palos[7].GetComponent<MeshRenderer>().material.mainTextureOffset.y);
            palos[8].GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2((Time.time - tiempoinic) * 2, palos[8].GetComponent<MeshRenderer>().material.mainTextureOffset.y);
            palos[9].GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2((Time.time - tiempoinic) * 2, palos[9].GetComponent<MeshRenderer>().material.mainTextureOffset.y);
            palos[10].GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2((Time.time - tiempoinic) * 2, palos[10].GetComponent<MeshRenderer>().material.mainTextureOffset.y);
            palos[11].GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2((Time.time - tiempoinic) * 2, palos[11].GetComponent<MeshRenderer>().material.mainTextureOffset.y);
            yield return null;
        }
        iTweenEvent.GetEvent(metatron, "Vibrar").Stop();
        // Only the normal figure swaps rod 12 to gris. The chaos coroutine has no such step.
        palos[12].GetComponent<MeshRenderer>().material = gris;
        yield return new WaitForSeconds(2f);
        fade.FadeOut();
        yield return new WaitForSeconds(1);
        fade.FadeIn();
        ShowWinPopUp();


    }
    /// <summary>
    /// Follows the same timeline as AnimarMeta, but U runs from 1 down toward 0 (1 − elapsed × 2),
    /// starting from the offset of 1 set in Start. V is read from the normal palos entry at the
    /// same index, not from the chaos rod.
    /// </summary>
    public IEnumerator AnimarMetaChaos()
    {
        yield return new WaitForSeconds(1.0f);
        metratronChaos.GetComponent<Animator>().SetTrigger("Explotar");

        float tiempoinic = Time.time;
        while (tiempoinic + 0.5f > Time.time)
        {
            palosChaos[0].GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2(1 - (Time.time - tiempoinic) * 2, palos[0].GetComponent<MeshRenderer>().material.mainTextureOffset.y);
            palosChaos[1].GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2(1 - (Time.time - tiempoinic) * 2, palos[1].GetComponent<MeshRenderer>().material.mainTextureOffset.y);
            palosChaos[2].GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2(1 - (Time.time - tiempoinic) * 2, palos[2].GetComponent<MeshRenderer>().material.mainTextureOffset.y);
            palosChaos[3].GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2(1 - (Time.time - tiempoinic) * 2, palos[3].GetComponent<MeshRenderer>().material.mainTextureOffset.y);
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);

        tiempoinic = Time.time;
        while (tiempoinic + 0.5f > Time.time)
        {
            palosChaos[4].GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2(1 - (Time.time - tiempoinic) * 2, palos[4].GetComponent<MeshRenderer>().material.mainTextureOffset.y);
            palosChaos[5].GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2(1 - (Time.time - tiempoinic) * 2, palos[5].GetComponent<MeshRenderer>().material.mainTextureOffset.y);
            palosChaos[6].GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2(1 - (Time.time - tiempoinic) * 2, palos[6].GetComponent<MeshRenderer>().material.mainTextureOffset.y);
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        tiempoinic = Time.time;
        while (tiempoinic + 0.5f > Time.time)
        {
            palosChaos[7].GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2(1 - (Time.time - tiempoinic) * 2, palos[7].GetComponent<MeshRenderer>().material.mainTextureOffset.y);
            palosChaos[8].GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2(1 - (Time.time - tiempoinic) * 2, palos[8].GetComponent<MeshRenderer>().material.mainTextureOffset.y);
            palosChaos[9].GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2(1 - (Time.time - tiempoinic) * 2, palos[9].GetComponent<MeshRenderer>().material.mainTextureOffset.y);
            palosChaos[10].GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2(1 - (Time.time - tiempoinic) * 2, palos[10].GetComponent<MeshRenderer>().material.mainTextureOffset.y);
            palosChaos[11].GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2(1 - (Time.time - tiempoinic) * 2, palos[11].GetComponent<MeshRenderer>().material.mainTextureOffset.y);
            yield return null;
        }
        iTweenEvent.GetEvent(metratronChaos, "Vibrar").Stop();

        yield return new WaitForSeconds(2f);
        fade.FadeOut();
        yield return new WaitForSeconds(1);
        fade.FadeIn();
        ShowWinPopUp();


    }


    /// <summary>
    /// Fades out, waits about 0.133 s, and then chooses the scene to load.
    /// </summary>
    public override IEnumerator ChangeSceneCoroutine(string scene)
    {

        fade.FadeOut();
        yield return new WaitForSeconds(0.1333336f);

        // The key is ScoreLevel96, or ScoreLevel96_Chaos in chaos. With a stored score above 0, a
        // request for Map loads EndText in chaos and MiddleText otherwise. Every other case,
        // including any scene name other than Map, loads Map.
        if (scene == "Map" && PlayerPrefs.GetInt("ScoreLevel96" + (IsChaos ? "_Chaos" : string.Empty), 0) > 0)
        {

        	if (IsChaos)
            {
                SceneManager.LoadScene("EndText");
            }
            else
            {
                SceneManager.LoadScene("MiddleText");
            }
        }
        else
        {
            SceneManager.LoadScene("Map");

        }



    }

}
