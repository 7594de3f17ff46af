using UnityEngine;

/// <summary>
/// Steers toward each WaypointCam waypoint in turn, looping back to the first after the last.
/// </summary>
public class FlyCam : MonoBehaviour {
	
	private int currentWaypoint = 0;
	
	public float rotateSpeed = 1.0f;
	public float moveSpeed = 10.0f;
	public float magnitudeMax = 10.0f;
	
	void Update () {
		
		if(WaypointCam.waypoints.Length > 0) {
			
			// This offset is taken before this frame's turn and move, so the reached-check below
			// uses the start-of-frame position.
			Vector3 relativePos = transform.InverseTransformPoint(WaypointCam.waypoints[currentWaypoint].position);
			
			// Rotate towards waypoint
			Vector3 targetDir = WaypointCam.waypoints[currentWaypoint].position - transform.position;
			Quaternion targetRotation = Quaternion.LookRotation(targetDir);
			
			// Slerp covers only a deltaTime * rotateSpeed share of the remaining angle each frame.
			// At 60 fps and speed 1 that is about 1/60, so turning eases off near the target.
			transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * rotateSpeed);
			
			// Move forward
			Vector3 forward = transform.TransformDirection(Vector3.forward);
			// Moves along its own facing, not straight at the waypoint, so the path arcs. A
			// moveSpeed of 10 covers 10 units per second.
			transform.position += forward * moveSpeed * Time.deltaTime;
			
			// Check for the distance from the waypoint set in editor vs the actual game object
			if(relativePos.magnitude < magnitudeMax) {
				currentWaypoint++;
				
				// If we have reached out destination we set current way point back to 0 and cause the movement to loop
				if(currentWaypoint >= WaypointCam.waypoints.Length) {
					currentWaypoint = 0;
				}
			}
		}
	}
	
}
