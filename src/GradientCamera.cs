using UnityEngine;
using UnityEngine.UI;

public class GradientCamera : MonoBehaviour {

    public Canvas c;

	// Use this for initialization
	void Start () {
        c.worldCamera = Camera.main;
	}
	
	
}
