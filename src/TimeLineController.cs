using UnityEngine;

public class TimeLineController : MonoBehaviour {
	private bool yaActivado;
	// Update is called once per frame
	void Update () {
		if( transform.localScale.x < 0.4 && !yaActivado ){
			yaActivado = true;
			gameObject.GetComponent<Animator>().enabled = true;
		}
	}
}
