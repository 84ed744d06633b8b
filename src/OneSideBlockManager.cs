/*
 * A block that starts as a pass-through trigger on layer 2. The first time a collider leaves its
 * trigger, it turns solid, moves to layer 8, plays its appear animation, stops the parent animator
 * if there is one, and reports itself through DecreaseBlock. After that, hits only shake the
 * camera and play sound 0.
 */
using UnityEngine;

public class OneSideBlockManager : BlockManager
{

    #region PROPERTIES   

    private bool activado = false;
    public Animator anim;
    public Animator padre;

    #endregion

    #region METHODS

    private void OnTriggerExit2D(Collider2D other)
    {
        anim.SetBool("aparecer",true);
        gameObject.GetComponent<PolygonCollider2D>().isTrigger = false;
        activado = true;
        gameObject.layer = 8;
        LevelManager.instance.DecreaseBlock();
        if (padre != null)
            padre.enabled = false;
    }

    public override void OnCollisionExit2D(Collision2D other)
    {
        // Before activation, collisions fall through to BlockManager's handling.
        if (!activado)
        {
            base.OnCollisionExit2D(other);
        }
        else
        {
            iTweenEvent.GetEvent(Camera.main.gameObject, "Shake").Play();
            SoundManager.instance.PlaySound(0);
        }
    }

    /// <summary>
    /// Undoes every change OnTriggerExit2D made, without calling base.RestoreBlock.
    /// </summary>
    public override void RestoreBlock()
    {
        gameObject.layer = 2;
        gameObject.GetComponent<PolygonCollider2D>().isTrigger = true;
        activado = false;
        anim.SetBool("aparecer", false);
        if (padre != null)
            padre.enabled = true;
    }

    #endregion

}
