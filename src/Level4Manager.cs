/*
 * Level manager for a level that can hold play behind a help step. Start turns off the lives and
 * diamonds buttons. In chaos mode it randomly mirrors the Blocks object and starts at once.
 * Otherwise it checks the stored UsadoAyudas flag. ActivarLevel is the shared start path: it hides
 * the help, reveals the level, re-enables diamonds, resets lives and blocks, and then either
 * starts the countdown or stops time for the tutorial.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Level4Manager : LevelManager
{



    public GameObject negro;
    public Animator vidas;
    public HelpTutorial haveHelp;
    public Ayuda ayuda;

    public GameObject pauseIcon;
    public string[] cadenas;

    public DiamondsManager dim;
    public override void Start()
    {
        livesManager.Initialize();

        // Both buttons stay locked until ActivarLevel, which re-enables only the diamonds button.
        livesManager.GetComponent<Button>().interactable = false;
        shop.diamonds.GetComponent<Button>().interactable = false;
        if (MapManager.ChaosActive)
        {
            // Integer Random.Range excludes the upper bound, so random is 0 to 3. With 0 the
            // layout is kept, 1 mirrors it left-right, 2 top-bottom, and 3 both ways.
            int random = Random.Range(0, 4);
            switch (random)
            {
                case 0:

                    break;
                case 1:
                    GameObject.FindWithTag("Blocks").transform.localScale = new Vector3(-1, 1, 1);
                    break;
                case 2:
                    GameObject.FindWithTag("Blocks").transform.localScale = new Vector3(1, -1, 1);
                    break;
                case 3:
                    GameObject.FindWithTag("Blocks").transform.localScale = new Vector3(-1, -1, 1);
                    break;
            }

            ballManager.DisableTutorial();


            ActivarLevel();
            chaosParticles.SetActive(true);
        }
        else
        {

            // A stored 0, which is also the default when the key is missing, leaves the countdown
            // off and the diamonds locked. Nothing here starts the level in that case.
            if (PlayerPrefs.GetInt("UsadoAyudas", 0) == 0)
            {
                countDown = false;
                shop.diamonds.GetComponent<Button>().interactable = false;
            }
            else
            {
                haveHelp.RefreshLevel();
                ActivarLevel();
            }
        }

    }

	public void HidePanel(){
		
		
	}

    /// <summary>
    /// Waits 1.2 seconds, then plays punchHelp from its first frame.
    /// </summary>
    public override IEnumerator ActivarPause()
    {

        yield return new WaitForSeconds(1.2f);
        
        Helps = Helps;
            // The branch depends on UsadoAyudas. With 0, only the fake help's animator is
            // re-enabled. Otherwise the lives animator is frozen and the shop and pause popups
            // appear instantly.
            if (PlayerPrefs.GetInt("UsadoAyudas", 0) == 0)
            {
                haveHelp.fakeHelp.anim.enabled = true;
                ayuda.GetComponent<Animator>().Play("punchHelp", 0, 0);
             

                
            }
            else
            {
                ayuda.GetComponent<Animator>().enabled = true;
                ayuda.GetComponent<Animator>().Play("punchHelp", 0, 0);

                livesManager.anim.enabled = false;

                shop.InstantShow(true);
                popupPause.InstantShow(true);
            }


	}  

    public void ActivarLevel()
    {
        haveHelp.Show(false);

        negro.SetActive(false);

        Camera.main.backgroundColor = ColorManager.LevelBackgroundColor(SceneManager.GetActiveScene().name);
        ayuda.ayudas.gameObject.SetActive(true);
        ayuda.imageAyudas.gameObject.SetActive(true);
        shop.diamonds.GetComponent<Button>().interactable = true;

        
        // Lives and lostLives are reset here even though Start already initialized lives, so
        // entering through the help flow starts a fresh attempt.
        livesManager.Initialize();
        lostLives = 0;
        countDown = true;

        RestoreBlocks();
        // Outside chaos, an enabled tutorial stops time instead of starting the countdown. In
        // chaos the tutorial is switched off and play begins normally.
        if (ballManager.TutorialEnabled())
        {
            if (MapManager.ChaosActive)
            {
                ballManager.DisableTutorial();
                StartCountDown(); 
                ballManager.playing = true;
            }
            else
             StopTime();
        }
        else

        {

            StartCountDown();
            ballManager.playing = true;

        }

    }
}
