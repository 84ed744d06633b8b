/*
 * Relays an animation-end callback to the assigned PieceManager, which then shows its pop-up.
 */
using UnityEngine;

public class PieceAnimator : MonoBehaviour
{
    public PieceManager pm;

    public void AnimationEnded()
    {
        pm.ShowPopUp ();
    }
}
