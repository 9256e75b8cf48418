/*
 * Wraps the ball's Rigidbody with kinematic and constraint toggles and forwards collisions to the
 * linked TargetBall. Each frame it strips upward velocity, and once sleep checking is armed, halts
 * a slow ball and notifies the TargetBall.
 */
using UnityEngine;

public class TargetBallPhysicsController : MonoBehaviour
{
	Rigidbody rb; 
	public  bool startCheckingSleep{ get; set; }
	public TargetBall targetBallInstance;
	public bool hitByBomb { get; set; }
	float thresholdToStopBall = 0.18f;

	void Awake () {
		rb = GetComponent<Rigidbody> ();
	}

	public void MakeBallStatic()
	{
		// Fetches the Rigidbody here in case this runs before Awake.
		if(rb == null)
		{
			rb = GetComponent<Rigidbody>();
		}
		rb.isKinematic = true;
	}

	public void AllowGravityImpact()
	{
		rb.isKinematic = false;
	}
		
	void OnCollisionEnter(Collision other)
	{
		targetBallInstance.CollideWith (other.gameObject);
	}

	public float GetMagnitude()
	{
		return rb.velocity.magnitude;
	}

	public void Kinematic()
	{
		rb.isKinematic = true;
	}

	public void NonKinematic()
	{
		rb.isKinematic = false;
	}


	public void FreezeAll()
	{
		rb.constraints = RigidbodyConstraints.FreezeAll;
	}

	public void UnFreeze()
	{
		rb.constraints = RigidbodyConstraints.None;
	}
	void Update () {

		#region PUT ON FLOOR
		// Only upward motion is removed, so the ball can fall but never rise.
		if(rb.velocity.y>0f)
		{
			rb.velocity = new Vector3(rb.velocity.x,0f,rb.velocity.z);
		}
		#endregion


		#region SLEEP  HANDLE
		if(startCheckingSleep==true)
		{
			// A speed of 0.15 is under 0.18, so the ball is halted; clearing startCheckingSleep
			// makes this run once per arming.
			if(rb.velocity.magnitude<thresholdToStopBall)
			{
				rb.velocity = new Vector3(0f,0f,0f);
				rb.angularVelocity = Vector3.zero;
				startCheckingSleep =false;
				hitByBomb = false;
				targetBallInstance.RemoveMeFromCheck();
				targetBallInstance.ExtraActionOnSleep();
				if(!targetBallInstance.isVisible)
				{
					// Stops Update entirely until the component is re-enabled.
					this.enabled = false;
				}
			}
		}
		#endregion
	}
}
