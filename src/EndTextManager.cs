/*
 * Runs the ending sequence. Over four seconds the ball rises from y -13 to y 13 while its
 * renderer's material blends from matStart to matEnd. Then the screen fades out and the Title
 * scene loads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class EndTextManager : MonoBehaviour {

	public Material matStart;
	public Material matEnd;
	public MeshRenderer mr;
	public Transform ball;
	public Fade fade;

	public void AnimateBall(){

		StartCoroutine (AnimateBallRoutine ());

	}

	IEnumerator AnimateBallRoutine(){
		
		float currentLerpTime = 0;
		float lerpTime = 4;
		Vector3 ballStartPos = new Vector3 (0, -13, 0);
		Vector3 ballEndPos = new Vector3 (0, 13, 0);

		Material m = mr.material;

		while(currentLerpTime < lerpTime)
		{
			currentLerpTime += Time.deltaTime;
			
			// The clamp makes the last frame use t of exactly 1, so the ball and material finish
			// on their end values.
			if(currentLerpTime > lerpTime)
			{
				currentLerpTime = lerpTime;
			}

			float t = currentLerpTime / lerpTime;

			ball.position = Vector3.Lerp(ballStartPos, ballEndPos, t);
			m.Lerp (matStart, matEnd, t);
			yield return null;
		}

		fade.FadeOut ();
		yield return new WaitForSeconds (0.1333336f);
		SceneManager.LoadScene ("Title");
	}

}
