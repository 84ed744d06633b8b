/*
 * Acts as a trigger zone that removes the ball when a collider tagged Player enters it. While the
 * round is playing, it shows the lose popup if no lives remain. Otherwise it restores the level's
 * blocks for another try.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DestroyBall : MonoBehaviour
{

    void OnTriggerEnter2D(Collider2D other)
    {

        if (other.tag == "Player")
        {
            LevelManager.instance.ballManager.DestroyPreviousBall();
            if (LevelManager.instance.ballManager.playing)
            {
                if (LevelManager.instance.livesManager.currentLives == 0)
                {
                    LevelManager.instance.ShowLosePopUp();
                }
                else
                {
                    LevelManager.instance.RestoreBlocks();

                }
            }


        }
    }


}
