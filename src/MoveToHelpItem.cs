/*
 * Help item that, while playing, moves its object from initTransform to destinationTransform along
 * a curve in x and y only. Play snapshots both positions and restarts the motion. Each leg lasts
 * movementTime seconds and then restarts from the start or, in pong mode, runs back.
 */
using UnityEngine;

public class MoveToHelpItem : BasicHelpItem
{
	[RedNull]
	public Transform initTransform;
	[RedNull]
	public Transform destinationTransform;
	[RedNull]
	public AnimationCurve curve;
	public float movementTime = 2f;
	public bool pongMode;
	public bool rotateTowardsDestination;
	
	private bool move;
	private float rate = 1f;
	private float timer;
	private float totalTimer;
	private Vector3 initPos;
	private Vector3 destPos;
	private bool inverseMovement;

	protected override void OnSceneInit (com.CYNORIX.GameManagerFramework.BaseScene scene)
	{
		base.OnSceneInit(scene);
		// This is the curve input per second: with movementTime 2, rate is 0.5, so timer goes from
		// 0 to 1 over one leg.
		rate = 1 / movementTime;
		if(rotateTowardsDestination)
		{
			RotateTowardsDestination();
		}
	}	

	void Update()
	{
		if(move)
		{
			Move(initPos, destPos);
		}
	}

	public override void Play ()
	{
		base.Play();
		initPos = new Vector3(initTransform.position.x, initTransform.position.y, transform.position.z);
		destPos = new Vector3(destinationTransform.position.x, destinationTransform.position.y, transform.position.z);
		transform.position = initPos;
		timer = 0f;
		totalTimer = 0f;
		inverseMovement = false;
		move = true;
	}

	public override void Stop ()
	{
		base.Stop();
		move = false;
	}

	private void Move(Vector3 initPosition, Vector3 destinationPosition)
	{		
		if(!inverseMovement)
			timer+= Time.deltaTime * rate;
		else
			timer-= Time.deltaTime * rate;
		transform.position = Vector3.Lerp (initPosition, destinationPosition, curve.Evaluate(timer));
		totalTimer += Time.deltaTime;
		if(totalTimer >= movementTime)
		{
			ResetMovement();
		}
	}
	
	private void ResetMovement()
	{
		if(!pongMode)
		{
			timer = 0f;
		}
		else
		{
			// In pong mode timer is not reset, so it counts back from about 1 toward 0 on the next
			// leg.
			inverseMovement = !inverseMovement;
		}
		totalTimer = 0f;
	}
	

	private void RotateTowardsDestination()
	{
		Vector3 dirVec = destinationTransform.position - initTransform.position;
		// Signed angle from up to the path, negative when the path turns clockwise in the xy
		// plane; a path straight to the right gives -90.
		float angle = Vector3.Angle(Vector3.up, dirVec) * Mathf.Sign( Vector3.Cross(Vector3.up, dirVec).z );
		transform.Rotate(0f, 0f, angle);
	}
}
