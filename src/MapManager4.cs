using UnityEngine;

public class MapManager4 : MonoBehaviour
{
    public GameObject hijo;
}
