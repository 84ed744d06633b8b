/*
 * Plays sound 9 once when the transition object starts.
 */
using UnityEngine;

public class TransitionManager : MonoBehaviour
{
    void Start()
    {
        SoundManager.instance.PlaySound(9);
    }
}
