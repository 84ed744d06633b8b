/*
 * Waits a random whole number of seconds from 0 to 6, then enables the Animator.
 */
using UnityEngine;
using System.Collections;

public class SecondsDelay : MonoBehaviour
{
    private IEnumerator Start()
    {
        yield return new WaitForSeconds(Random.Range(0, 7));
        gameObject.GetComponent<Animator>().enabled = true;
    }
}
