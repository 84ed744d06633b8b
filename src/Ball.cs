/*
 * Lets the player aim by dragging from StartPos to the pointer while the mouse button is held,
 * drawing either a straight line or a line with one bounce. On release it launches the rigidbody
 * along the normalized drag with BallManager.FORCE, or cancels if the drag is under 0.4 units.
 * Before launch, any contact or trigger destroys the ball and calls LevelManager.RestoreBlocks.
 * Update reads ballManager, which BallManager.CreateBall assigns right after instantiating the
 * ball.
 */
using UnityEngine;

public class Ball : MonoBehaviour {
    /// <summary>
    /// Tolerance in degrees within which the drag snaps onto the arrow's direction.
    /// </summary>
    public const float HELPSNAPANGLE = 5f;
	/// <summary>
	/// Once set, later mouse-ups are ignored and OnCollision no longer destroys the ball.
	/// </summary>
	bool released = false;

    public Vector3 StartPos { get; set; }
	public Vector3 EndPos { get; set; }
	public Vector2 Direction { get; set; }
	public bool hasRebounderRay = false;
	public LineRenderer trajectory;
	public Rigidbody2D rigidBody;
    public BallManager ballManager;
	void Update () {
        if (ballManager.playing)
        {
            if (Input.GetMouseButton(0))
            {//Linea mientras elegimos la trayectoria
                // Using the negated camera z as depth places the point on the world z = 0 plane
                // when the camera sits at negative z.
                EndPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,
                                                                       -Camera.main.transform.position.z));
                // Arrow snapping takes priority; axis snapping only runs if it did not apply.
                if (!SnapToHelp())
                    SnapAngle();
                if (hasRebounderRay)
                {
                    DrawRebounceRay();
                }
                else
                {
                    DrawTrajectory();
                }
            }
            if (Input.GetMouseButtonUp(0) && !released)
            {//Lanzamos la bola
                trajectory.enabled = false;
                // A drag of, say, 0.3 units counts as a cancel rather than a shot.
                if (Vector3.Distance(StartPos, EndPos) >= 0.4f)
                {
                    released = true;
                    LevelManager.instance.PauseCountDown();
                    // Normalizing makes the launch strength independent of drag length, e.g. a
                    // drag of (3,4) gives (0.6,0.8) and a force of (420,560).
                    Direction = EndPos - StartPos;
                    Direction = Direction.normalized;
                    PrintAngleAndPosition();
                    rigidBody.AddForce(Direction * BallManager.FORCE);
                    LevelManager.instance.LoseLife(false);
                }
                else
                {
                    Destroy(this.gameObject);
                    LevelManager.instance.RestoreBlocks();
                }
            }
        }
	}

    private bool SnapToHelp()
    {
		// Exact equality works because BallManager copies punto's position into StartPos when it
		// snaps the start.
		if (Ayuda.NAyudas() >= 2 && StartPos == LevelManager.instance.punto.transform.position)
		{
	        Direction = EndPos - StartPos;
	        Direction = Direction.normalized;
	        // Angle counter-clockwise from straight down, in the range 0 to 360.
	        float angleDir = GetAngle(Vector2.down, EndPos - StartPos);
	        float arrowAngle = LevelManager.instance.flecha.transform.rotation.eulerAngles.z;
	        Vector3 scale = LevelManager.instance.blocksTransform.localScale;
	        // A flipped blocksTransform mirrors the arrow: a negative y scale maps a to 180 - a,
	        // and a negative x scale negates it.
	        if (scale.y < 0)
	            arrowAngle = 180f - arrowAngle;
	        if (scale.x < 0)
	            arrowAngle = -arrowAngle;

	        // The arrow angle may be negative here, which DistanceBetweenAngles tolerates:
	        // arrowAngle -30 and angleDir 331 give a distance of 1.
	        if (DistanceBetweenAngles(angleDir, arrowAngle) <= HELPSNAPANGLE)
	        {
	            // Projects the drag onto the arrow's scaled up axis, so EndPos lies on the arrow's
	            // line and keeps only the drag's component along it.
	            EndPos = Vector3.Project(EndPos - StartPos,
	                 new Vector3(
	                     LevelManager.instance.flecha.transform.up.x * scale.x,
	                     LevelManager.instance.flecha.transform.up.y * scale.y)) + StartPos;
	            return true;
	        }
		}
        return false;
    }

	private static float GetAngle(Vector2 v1, Vector2 v2)
	{
	    // Sign of the 2D cross product: from down, right gives +1 (90) and left gives -1 (-90,
	    // wrapped to 270).
	    float dot = Mathf.Sign(v1.x * v2.y - v1.y * v2.x);
	    float angle = Vector2.Angle(v1, v2) * dot;
	    if (angle < 0f)
	        angle += 360f;
	    return angle;
	}

    private static float DistanceBetweenAngles(float angle1, float angle2)
    {
        // Shortest gap with wrap-around, e.g. 355 and 5 give min(350, 10, 710) = 10.
        return Mathf.Min(Mathf.Abs(angle1 - angle2),
                                Mathf.Min(Mathf.Abs(angle1 - 360 - angle2),
                                Mathf.Abs(angle1 + 360 - angle2)));
    }

	private void PrintAngleAndPosition()
	{
        float angleDir = Vector2.Angle(Vector2.right, EndPos - StartPos);
	}

	void OnCollisionEnter2D(Collision2D c)
	{
		OnCollision(c.collider);
	}
	void OnTriggerEnter2D(Collider2D c)
	{
		OnCollision(c);
	}
	void OnCollision(Collider2D c) 
	{
		// While still aiming, touching anything cancels the shot.
		if (!released)
		{
			BlockManager blockManager = c.GetComponent<BlockManager>();
			if (blockManager != null)
			{
				Instantiate(blockManager.impactParticlesPrefab, transform.position, Quaternion.identity);
				iTweenEvent.GetEvent(Camera.main.gameObject, "Shake").Play();
			}
			Destroy(this.gameObject);
			LevelManager.instance.RestoreBlocks();
		}
	}

	private void SnapAngle()
	{
	    // Vector2.Angle is unsigned (0 to 180), so up and down drags both fall in the 88 to 92
	    // band and are made vertical; within 2 degrees of either horizontal direction, the drag is
	    // made horizontal.
	    float angleDir = Vector2.Angle(Vector2.right, EndPos - StartPos);
	    if (angleDir > 88f && angleDir < 92f)
	    {
	        EndPos = new Vector3(StartPos.x, EndPos.y, EndPos.z);
	    }
	    else if (angleDir < 2f || angleDir > 178f)
	    {
	        EndPos = new Vector3(EndPos.x, StartPos.y, EndPos.z);
	    }
	}

	private void DrawTrajectory()
	{
		trajectory.SetVertexCount(2);
		// Both points are shifted by -0.1 on z.
		trajectory.SetPosition(0, StartPos + new Vector3(0, 0, -0.1f));
		trajectory.SetPosition(1, EndPos + new Vector3(0, 0, -0.1f));
	}


	private void DrawRebounceRay()
	{
		RaycastHit2D hit = Physics2D.Linecast(StartPos, EndPos);
		Debug.DrawLine(StartPos, EndPos, Color.red);
		if (hit.collider != null)
		{
			// Reflects the whole drag vector, so the bounce segment is as long as the drag; for
			// example, a drag of (2,0) against a normal of (-1,0) gives (-2,0).
			Vector3 reflect = Vector3.Reflect(EndPos - StartPos, new Vector3(hit.normal.x, hit.normal.y, 0));
			trajectory.SetVertexCount(3);
			trajectory.SetPosition(0, StartPos);
			trajectory.SetPosition(1, hit.point);
			trajectory.SetPosition(2, (Vector3)hit.point + reflect);
		}
		else
		{
			trajectory.SetVertexCount(2);
			trajectory.SetPosition(0, StartPos);
			trajectory.SetPosition(1, EndPos);
		}
	}
}
