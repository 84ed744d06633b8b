/*
 * Plays one sound on start and a second sound 4.5 seconds later through a coroutine.
 */
using UnityEngine;
using System.Collections;

public class MetatronAnim : MonoBehaviour {

	void Start () {
        SoundManager.instance.PlaySound(5);
        StartCoroutine(Explosion());
	}

    private IEnumerator Explosion()
    {
        yield return new WaitForSeconds(4.5f);
        SoundManager.instance.PlaySound(7);
    }
}
