/*
 * UI click handlers that forward each action to the current LevelManager singleton and then play
 * sound 1. Most call a LevelManager method of the same name. _UnPaused and _UnShop work directly
 * on its ball manager, countdown and popups instead.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelButton : MonoBehaviour
{

    public void _RetryLevel()
    {
        // Passes the active scene's own name, so the level's ChangeSceneCoroutine decides what is
        // loaded. In Level96 that is Map.
        LevelManager.instance._ChangeScene(SceneManager.GetActiveScene().name);
        SoundManager.instance.PlaySound(1);
    }

    public void _GoToMap()
    {
        LevelManager.instance._ChangeScene("Map");
        SoundManager.instance.PlaySound(1);
    }
    public void _PurchasePremium()
    {
        LevelManager.instance._PurchasePremium();
        SoundManager.instance.PlaySound(1);
    }

    public void _WatchVideo()
    {
        LevelManager.instance._WatchVideo();
        SoundManager.instance.PlaySound(1);
    }

    /// <summary>
    /// Leaves pause by setting the ball manager to playing, resuming the countdown and hiding the
    /// pause popup without animation arguments beyond false.
    /// </summary>
    public void _UnPaused()
    {
        LevelManager.instance.ballManager.playing = true;
        LevelManager.instance.ResumeCountDown();
        LevelManager.instance.popupPause.Show(false);
        SoundManager.instance.PlaySound(1);
    }

    public void _Get3Stars()
    {
        LevelManager.instance._Get3Stars();
        SoundManager.instance.PlaySound(1);
    }

    public void _SkipLevel()
    {
        LevelManager.instance._SkipLevel();
        SoundManager.instance.PlaySound(1);
    }

    public void _Get20Lives()
    {
        LevelManager.instance._Get20Lives();
        SoundManager.instance.PlaySound(1);
    }

    public void _UnShop()
    {
        LevelManager.instance.shop.Show(false);
        SoundManager.instance.PlaySound(1);
    }

    public void _ShareFacebook()
    {
        LevelManager.instance._ShareFB();
        SoundManager.instance.PlaySound(1);
    }
    public void _ShareTwitter()
    {
        LevelManager.instance._ShareTW();
        SoundManager.instance.PlaySound(1);

    }

    

}
