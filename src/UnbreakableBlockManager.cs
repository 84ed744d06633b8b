/*
 * A block that never breaks. Each collision exit only spawns impact particles facing the contact,
 * shakes the camera and plays sound 0.
 */
using UnityEngine;

public class UnbreakableBlockManager : BlockManager
{
    #region METHODS

    public override void OnCollisionExit2D(Collision2D other)
    {
        var impact = (GameObject)GameObject.Instantiate(impactParticlesPrefab, other.contacts[0].point, Quaternion.identity);
        impact.transform.forward = -other.contacts[0].normal;
        iTweenEvent.GetEvent(Camera.main.gameObject, "Shake").Play();
        SoundManager.instance.PlaySound(0);
    }

    /// <summary>
    /// Restoring leaves the block as it is and only calls DecreaseBlock on the level manager, each
    /// time it runs.
    /// </summary>
    public override void RestoreBlock()
    {
        LevelManager.instance.DecreaseBlock();
    }

    #endregion
}
