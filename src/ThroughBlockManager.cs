/*
 * A block cleared by passing through it. Entering its trigger reports it through DecreaseBlock,
 * disables the collider so it cannot fire again, and plays the hide animation. RestoreBlock
 * re-enables both.
 */
using UnityEngine;

public class ThroughBlockManager : BlockManager
{
   
    #region METHODS
    public Collider2D col;
    public Animator anim;
    
    
    
    public void OnTriggerEnter2D(Collider2D other)
    {
        LevelManager.instance.DecreaseBlock();
        col.enabled = false;
        anim.SetBool("aparecer", false);
        SoundManager.instance.PlaySound(0);
    }

    public override void RestoreBlock()
    {
        col.enabled = true;
        anim.SetBool("aparecer", true);

    }

    #endregion
}
