/*
 * Starts a shot on mouse press while playing, as long as the pointer isn't over an active UI
 * object tagged BlockRaycast while a UI object is selected. With lives left, it converts the
 * pointer to a world point, snaps it to punto when helps exist and it is within SNAPDISTANCE, and
 * spawns a ball only if no collider lies within SPHERERATIUS. At most one ball is kept referenced,
 * because DestroyPreviousBall runs before each CreateBall. With no lives, the lose popup is shown
 * instead.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

public class BallManager : MonoBehaviour {
	public GameObject ballPrefab;
	public GameObject ballChaosPrefab;
	public const float SPHERERATIUS = 0.4f;
	public const float FORCE = 700f;
	public const float SNAPDISTANCE = 1f;
	Ball ball;
    public bool playing = false;
	GameObject instanceBall;

    void Start()
    {
        if (MapManager.ChaosActive)
        {
            // The prefab is chosen once at Start from MapManager.ChaosActive.
            instanceBall = ballChaosPrefab;
        }
        else
        {
            instanceBall = ballPrefab;
        }
    }

    bool CheckRaycast()
    {
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = Input.mousePosition;
        List<RaycastResult> hits = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, hits);
        // Returns false only when some hit is an active object tagged BlockRaycast and a UI object
        // is currently selected.
        return !hits.Exists(x => x.gameObject.activeInHierarchy && x.gameObject.tag == "BlockRaycast" && EventSystem.current.currentSelectedGameObject != null);
    }

	void Update () 
	{
        if (playing && Input.GetMouseButtonDown(0) && CheckRaycast())
        {
            if (LevelManager.instance.livesManager.currentLives > 0)
            {
                    Vector3 startPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,
                                                            -Camera.main.transform.position.z));
                    // Snapping needs just one help here, whereas Ball's arrow snapping needs at
                    // least two.
                    if (Ayuda.NAyudas() > 0 && Vector3.Distance(startPos, LevelManager.instance.punto.transform.position) <= SNAPDISTANCE)
                    {
                        startPos = LevelManager.instance.punto.transform.position;
                    }
                // Refuses to start a shot where a collider lies within 0.4 units, so a ball is
                // never spawned overlapping a block.
                if (Physics2D.OverlapCircle(startPos, SPHERERATIUS) == null)
                {
                    DestroyPreviousBall();
                    CreateBall(startPos);
                    DisableTutorial();
                }
            }
            else
            {
                LevelManager.instance.ShowLosePopUp();
            }
        }
    }

	void CreateBall(Vector3 startPos)
	{
		LevelManager.instance.shotTime = Time.time;
        LevelManager.instance.RestoreBlocks();
		// The rotation comes from ballPrefab even when the chaos prefab is instantiated.
		GameObject ballObject = Instantiate(instanceBall, startPos, ballPrefab.transform.rotation) as GameObject;
		ball = ballObject.GetComponent<Ball>();
		// These fields are set immediately after instantiation, before the ball's first Update
		// reads ballManager.playing.
		ball.StartPos = startPos;
        ball.ballManager = this;
	}
	public void DisableTutorial()
	{
		if (GameObject.Find("Tutorial") != null)
		{
			GameObject.Find("Tutorial").SendMessage("DisableTutorial");
		}
	}

	public bool TutorialEnabled()
	{
		return GameObject.Find("Tutorial") != null && GameObject.Find("Tutorial").GetComponent<PopUpTutorial>() != null;
	}

	public void DestroyPreviousBall()
	{
		if (ball != null)
		{
			Destroy(ball.gameObject);
			// Clearing the reference keeps a later call from destroying the same object again.
			ball = null;
		}
	}
}
