using System;
using UnityEngine;

/// <summary>
/// Rides the bike with controlHub's input: the throttle speeds it up along its heading, the brake
/// slows it and at a stop reverses it slowly, steering turns it. Tipped past crashAngle, the bike
/// has fallen and stays crashed until restartBike stands it up.
/// </summary>
[Serializable]
public class bicycle_code:MonoBehaviour
{
	// Shared with the rider's animation: speed in km/h to one decimal, and rolling backwards.
	public static float bikeSpeed;
	
	public static bool isReverseOn;
	
	// Top speeds in km/h, rates in m/s².
	public float maxSpeed = 60f;
	
	public float maxReverseSpeed = 5f;
	
	public float acceleration = 4f;
	
	public float brakeForce = 8f;
	
	// Degrees a second at full steering and from 1 m/s.
	public float turnSpeed = 60f;
	
	// Roll or pitch, in degrees from upright, past which the bike falls.
	public float crashAngle = 60f;
	
	public bool crashed;
	
	private Rigidbody body;
	
	private controlHub outsideControls;

	public virtual void Start ()
	{
		body = GetComponent<Rigidbody>();
		outsideControls = GameObject.Find("gameScenario").GetComponent<controlHub>();
	}

	public virtual void Update ()
	{
		if (outsideControls.restartBike)
		{
			// Stood up where it lies, facing the same way, at rest.
			transform.rotation = Quaternion.Euler(0f, transform.eulerAngles.y, 0f);
			body.velocity = Vector3.zero;
			crashed = false;
		}
		if (Mathf.Abs(Mathf.DeltaAngle(0f, transform.eulerAngles.z)) > crashAngle || Mathf.Abs(Mathf.DeltaAngle(0f, transform.eulerAngles.x)) > crashAngle)
		{
			crashed = true;
		}
		float along = Vector3.Dot(body.velocity, transform.forward);
		if (crashed)
		{
			along = 0f;
		}
		else if (outsideControls.Vertical > 0)
		{
			along = Mathf.Min(along + acceleration * outsideControls.Vertical * Time.deltaTime, maxSpeed / 3.6f);
		}
		else if (outsideControls.Vertical < 0 && along > 0)
		{
			along = Mathf.Max(along + brakeForce * outsideControls.Vertical * Time.deltaTime, 0f);
		}
		else if (outsideControls.Vertical < 0)
		{
			along = Mathf.Max(along + acceleration * outsideControls.Vertical * Time.deltaTime, -maxReverseSpeed / 3.6f);
		}
		isReverseOn = along < 0;
		// Steering turns about the upright axis, the other way when rolling backwards, and not at all at a standstill.
		transform.rotation = Quaternion.Euler(0f, outsideControls.Horizontal * turnSpeed * Mathf.Clamp(along, -1f, 1f) * Time.deltaTime, 0f) * transform.rotation;
		body.velocity = transform.forward * along;
		bikeSpeed = Mathf.Round(Mathf.Abs(along) * 3.6f * 10) * 0.1f;
		outsideControls.speed = Mathf.Round(bikeSpeed).ToString();
		outsideControls.crashed = crashed;
	}
}
