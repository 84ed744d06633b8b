using UnityEngine;
using UnityEngine.UI;

public class BCPicker : MonoBehaviour {

	public Image i;

	// Update is called once per frame
	void Update () {
		Color c = ColorManager.bc;
		// Alpha forced to 1 so the image stays opaque whatever the alpha of bc.
		c.a = 1;
		i.color = c;
	}
}
