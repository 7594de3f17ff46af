/*
 * Publishes this object's child transforms as a shared static waypoint list and draws editor
 * gizmos at each one.
 */
using UnityEngine;

public class WaypointCam : MonoBehaviour {
	public Color WaypointsColor = new Color(1f,0f,0f,1f);
	public bool draw = true;
	public static Transform[] waypoints;
	
	void Awake () {
		// GetComponentsInChildren includes this object's own transform, so element 0 is the parent
		// itself.
		waypoints = gameObject.GetComponentsInChildren<Transform>();
	}
	
	void OnDrawGizmos () {
		if(draw) {
			waypoints = gameObject.GetComponentsInChildren<Transform>();
			foreach (Transform wcp in waypoints) {
				Gizmos.color = WaypointsColor;
				Gizmos.DrawSphere(wcp.position,1);
				Gizmos.color = WaypointsColor;
				Gizmos.DrawWireSphere(wcp.position,6);
			}
		}
	}
}
