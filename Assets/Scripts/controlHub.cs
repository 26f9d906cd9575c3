using System;
using UnityEngine;

/// <summary>
/// The bike's control hub on "gameScenario": reads the player's input each frame. The bike writes
/// its speed text and crashed back here, which is where GameManager reads them.
/// </summary>
[Serializable]
public class controlHub:MonoBehaviour
{
	public float Horizontal;
	
	public float Vertical;
	
	public float HorizontalMassShift;
	
	public float VerticalMassShift;
	
	public bool restartBike;
	
	public string speed = "0";
	
	public bool crashed;

	public virtual void Update ()
	{
		Horizontal = Input.GetAxis("Horizontal");
		Vertical = Input.GetAxis("Vertical");
		HorizontalMassShift = Input.GetAxis("HorizontalMassShift");
		VerticalMassShift = Input.GetAxis("VerticalMassShift");
		restartBike = Input.GetButton("RestartBike");
	}
}
