/*
 * Drives the map's switch between the Normal and Chaos worlds through animator parameters.
 * SwitchWorlds sets the Normal flag and marks a switch in progress. Changed then flips the player
 * ball, clears that mark, and shows the switch button only when MapManager.CanChaos is set. On
 * every call except the first, Changed also reinitialises and redraws the map.
 */
using UnityEngine;

public class WorldManager : MonoBehaviour
{
    public Animator anim;
    public GameObject button;
    public MapManager mapManager;
    public Transform player;
    public bool switching;
    private bool inicial = true;

    private void Start()
    {
        SoundManager.instance.RefreshMusic();

        anim.SetBool("Normal", !MapManager.ChaosActive);
        if (MapManager.ChaosActive)
        {
            anim.SetTrigger("ToChaos");
        }
        else
        {
            anim.SetTrigger("ToNormal");
        }
    }

    public void Changed()
    {
        player.GetComponent<MapBall>().Switch();
        switching = false;
        button.SetActive(MapManager.CanChaos);
        if (inicial)
        {
            inicial = false;
        }
        else
        {
            mapManager.Initialize();
            mapManager.DrawPlayer();
        }

        SoundManager.instance.RefreshMusic();
    }

    public void SwitchWorlds()
    {
        anim.SetBool("Normal", !MapManager.ChaosActive);
        switching = true;
    }
}
