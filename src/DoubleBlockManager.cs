/*
 * A block that absorbs its first hit. That collision exit spawns impact particles facing the
 * contact, shakes the camera, plays sound 0, spends the single toques charge and starts the
 * disappear animation. Later hits go to BlockManager's own handling.
 */
using UnityEngine;

public class DoubleBlockManager : BlockManager
{
    public Animator anim;
    public int toques = 1;
    #region METHODS

    public override void OnCollisionExit2D(Collision2D other)
    {
        if (toques > 0)
        {
            var impact = (GameObject)GameObject.Instantiate(impactParticlesPrefab, other.contacts[0].point, Quaternion.identity);
            impact.transform.forward = -other.contacts[0].normal;
            iTweenEvent.GetEvent(Camera.main.gameObject, "Shake").Play();
            SoundManager.instance.PlaySound(0);
            toques--;
            anim.SetBool("desaparecer", true);
        }
        else
        {
            base.OnCollisionExit2D(other);
        }
    }


    /// <summary>
    /// Recharges toques and clears the animation flag before the base restore, so the next hit is
    /// absorbed again.
    /// </summary>
    public override void RestoreBlock()
    {
        toques = 1;
        anim.SetBool("desaparecer", false);
        base.RestoreBlock();
    }

    #endregion
}
