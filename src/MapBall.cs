/*
 * Swaps the map ball between its normal and chaos looks, chosen by MapManager.ChaosActive. Chaos
 * uses index 1 of materials and particles, and normal uses index 0.
 */
using UnityEngine;
using System.Collections;

public class MapBall : MonoBehaviour
{
    public Material[] materials;
    public GameObject[] particles;
    public MeshRenderer mr;

    public CSHighlighterController highlighter;

    // Use this for initialization
    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
    }

    public void Switch()
    {
        StartCoroutine(SwitchRoutine());
    }

    IEnumerator SwitchRoutine()
    {
        if (MapManager.ChaosActive)
        {
            highlighter.Enabled(false);
            mr.material = materials[1];
            particles[1].SetActive(true);
            particles[0].SetActive(false);
            // The highlighter comes back one frame after the swap; in normal mode it stays off.
            yield return null;
            highlighter.Enabled(true);
        }
        else
        {
            highlighter.Enabled(false);
            mr.material = materials[0];
            particles[1].SetActive(false);
            particles[0].SetActive(true);
        }
    }
}
