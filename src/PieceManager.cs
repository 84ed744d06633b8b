/*
 * Shows one piece, picked by the static currentPiece, which must be set before this scene starts.
 * Start tints the camera and lightbeam per piece, then MapManager.ChaosActive overrides the beam
 * color, selects the chaos variant and toggles chaos particles. It also plays a delayed sound and
 * records the piece's first visit in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PieceManager : MonoBehaviour {

	public static int    currentPiece;
	/// <summary>
	/// Laid out as five normal pieces followed by their five chaos variants.
	/// </summary>
	public GameObject[]  pieces;
	public Camera        cam;
    public Material      lightbeamMat;
    public GameObject    particlesChaos;
	public PopUpPiece    popUpPiece;

	void Start () {

		switch (currentPiece) {
			
		case 0:
			cam.backgroundColor = ColorManager.LevelBackgroundColor("1");
            lightbeamMat.color = ColorManager.l1lbc;
			break;

		case 1:
			cam.backgroundColor = ColorManager.LevelBackgroundColor("31");
            lightbeamMat.color = ColorManager.l2lbc;
			break;
			
		case 2:
			cam.backgroundColor = ColorManager.LevelBackgroundColor("51");
            lightbeamMat.color = ColorManager.l3lbc;
			break;

		case 3:
			cam.backgroundColor = ColorManager.LevelBackgroundColor("66");
            lightbeamMat.color = ColorManager.l4lbc;
			break;

		case 4:
			cam.backgroundColor = ColorManager.LevelBackgroundColor("76");
            lightbeamMat.color = ColorManager.l5lbc;
			break;


		}
        int chaosIndex = 0;

        particlesChaos.SetActive(MapManager.ChaosActive);

        if (MapManager.ChaosActive)
        {
            chaosIndex = 1;
            // Replaces the color the switch chose, so in chaos mode every piece gets this beam
            // color.
            lightbeamMat.color = new Color(90/255f,116/255f,0.52444446f);
        }

        // Chaos adds 5 to reach the second half, e.g. piece 2 in chaos mode activates pieces[7].
        pieces[currentPiece+5*chaosIndex].SetActive(true);

		string chaosSufix = string.Empty;

		if (MapManager.ChaosActive) {
			chaosSufix = "_Chaos";
		} else {
				
		}

        StartCoroutine(Sonar());

        // The key is e.g. DiamondsPiece2 or DiamondsPiece_Chaos2, so normal and chaos visits are
        // tracked apart and both flags are set only on the first visit.
        if (PlayerPrefs.GetInt("DiamondsPiece" + chaosSufix + currentPiece, 0) == 0)
        {
            PlayerPrefs.SetInt("DiamondsPiece" + chaosSufix + currentPiece, 1);
            PlayerPrefs.SetInt("MapDiamondFree", 1);
            PlayerPrefs.Save();
        }
        
    }// END of FUNCT Start
	
	public IEnumerator Sonar()
	{
		// The sound waits half a second after Start.
		yield return new WaitForSeconds(0.5f);

        if (MapManager.ChaosActive)
        {
            SoundManager.instance.PlaySound(4);
        }
        else
        {
            SoundManager.instance.PlaySound(5);
        }
    }

	public void ShowPopUp() {

		popUpPiece.Show(true);
	}
	
}// END of CLASS
