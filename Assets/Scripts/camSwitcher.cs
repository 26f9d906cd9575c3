using System;
using UnityEngine;

/// <summary>
/// On the camera tagged "MainCamera": follows cameraTarget from behind and above, turned with it.
/// </summary>
[Serializable]
public class camSwitcher:MonoBehaviour
{
	public Transform cameraTarget;
	
	public Vector3 offset = new Vector3(0f, 2f, -5f);

	public virtual void LateUpdate ()
	{
		transform.position = cameraTarget.position + cameraTarget.rotation * offset;
		transform.rotation = cameraTarget.rotation;
	}
}
