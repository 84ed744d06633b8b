/*
 * Each time the component is enabled, it fades an image and its glow overlay in, then fades the
 * glow and its material's illumination and contrast back out, each phase eased with smoothstep.
 * After the first run, the base image stays fully opaque. Once the shared loop flag is set, Update
 * pulses the glow alpha between 0 and 0.8 every two seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GlowEffect : MonoBehaviour {

	public Image image;
	public Image glow;
	Material mat;
	public bool enabledbefore = false;

	//loop
	public bool up = true;
	/// <summary>
	/// Static, so one assignment starts or stops the pulse on every instance; Awake clears it only
	/// while enabledbefore is false.
	/// </summary>
	public static bool loop;
	float loopStart;

	private void Awake () {
		mat = glow.material;
		if (!enabledbefore) {
			loop = false;
		}
	}

	private void OnEnable () {
		StartCoroutine (Glow ());
	}

	IEnumerator Glow () {

		if (!enabledbefore) {
			image.color = new Color (1, 1, 1, 0);
		}
		glow.color = new Color (1, 1, 1, 0);

		mat.SetFloat ("_IlluminationPower", 0f);
		mat.SetFloat ("_Contrast", 0f);

		float currentLerpTime = 0;
		// 0.8 / 1.2 gives about 0.667 seconds per phase.
		float lerpTime = 0.8f / 1.2f;

		while (currentLerpTime < lerpTime) {
			currentLerpTime += Time.deltaTime;
			if (currentLerpTime > lerpTime) {
				currentLerpTime = lerpTime;
			}

			float t = currentLerpTime / lerpTime;
			// Smoothstep: t = 0.5 stays 0.5, and t = 0.25 becomes 0.15625.
			t = t * t * (3f - 2f * t);

			if (!enabledbefore) {
				image.color = new Color (1, 1, 1, Mathf.Lerp (0, 1f, t));
			} else {
				image.color = new Color (1, 1, 1, 1);
			}
			glow.color = new Color (1, 1, 1, Mathf.Lerp (0, 1f, t));
			mat.SetFloat ("_IlluminationPower", Mathf.Lerp (0f, 1f, t));
			mat.SetFloat ("_Contrast", Mathf.Lerp (0f, 1f, t));

			yield return null;
		}

		enabledbefore = true;

		currentLerpTime = 0;
		lerpTime = 0.8f / 1.2f;
		while (currentLerpTime < lerpTime) {
			currentLerpTime += Time.deltaTime;
			if (currentLerpTime > lerpTime) {
				currentLerpTime = lerpTime;
			}

			float t = currentLerpTime / lerpTime;
			t = t * t * (3f - 2f * t);

			mat.SetFloat ("_IlluminationPower", Mathf.Lerp (1f, 0, t));
			mat.SetFloat ("_Contrast", Mathf.Lerp (1f, 0, t));

			glow.color = new Color (1, 1, 1, Mathf.Lerp (1f, 0, t));

			yield return null;
		}

		enabledbefore = true;
	}

	void Update() {
		if (loop) {
			if (up) {
				if (Time.time - loopStart < 2f) {
					float x = Time.time - loopStart;
					float t = x / 2f;
					t = t * t * (3f - 2f * t);
					glow.color = new Color (1, 1, 1, Mathf.Lerp (0f, 0.8f, t));
				} else {
					loopStart = Time.time;
					up = false;
				}
			} else {
				if (Time.time - loopStart < 2f) {
					float x = Time.time - loopStart;
					float t = x / 2f;
					t = t * t * (3f - 2f * t);
					glow.color = new Color (1, 1, 1, Mathf.Lerp (0.8f, 0f, t));
				} else {
					loopStart = Time.time;
					up = true;
				}
			}
		} else {
			// While not looping, loopStart follows the clock, so the pulse begins at zero alpha on
			// the frame loop turns on.
			loopStart = Time.time;
		}
	}
}
