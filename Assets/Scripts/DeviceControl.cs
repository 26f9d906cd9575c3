/*
 * Exposes a low-device test flag and a list of GameObjects to the Inspector, while Awake does
 * nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeviceControl : MonoBehaviour { 

    public bool lowDeviceTest = false;

    public List<GameObject> closeThisObjectsOnLowerDevices = new List<GameObject>();

    int quality = 0;

	void Awake() {
	}
}
