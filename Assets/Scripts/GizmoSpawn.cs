/*
 * Draws a sphere gizmo with a radius of half a unit at this object's position in the editor.
 */
using UnityEngine;

public class GizmoSpawn : MonoBehaviour {

    void OnDrawGizmos()
    {
        Gizmos.DrawSphere(transform.position, 0.5f);
    }
	
}
