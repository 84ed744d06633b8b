/*
 * Component holding one GameObject reference, hijo, set from outside.
 */
using UnityEngine;

public class MovingBlock : MonoBehaviour
{
    public GameObject hijo;
}
