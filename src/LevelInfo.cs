/*
 * Per-level data: a camera position, a time value and score values.
 */
using UnityEngine;

public class LevelInfo : MonoBehaviour
{
    public Vector3 posCam;
    public int time;
    public int[] scores;
}
