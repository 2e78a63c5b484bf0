using System.Collections.Generic;
using UnityEngine;

public class WaypointsHelperContainer : MonoBehaviour
{
	public List<Transform>waypoints=new List<Transform>();

    void OnDrawGizmos ()
    {
	    for (int i=0; i<waypoints.Count; i++)
	    {
		    if (waypoints[i] == false) continue;
		    Gizmos.color = new Color(0f, 1f, 1f, 0.3f);
		    Gizmos.DrawSphere(waypoints[i].transform.position, 2f);
		    Gizmos.DrawWireSphere(waypoints[i].transform.position, 20f);

		    // Spheres and lines are drawn only for existing waypoints; destroyed or missing entries
		    // compare equal to false and are skipped.
		    if (i < waypoints.Count - 1 && waypoints[i] != false && waypoints[i + 1] != false && waypoints.Count > 0)
		    {
			    Gizmos.color =Color.blue;
			    if (i < waypoints.Count - 1) { Gizmos.DrawLine (waypoints [i].position, waypoints [i + 1].position); }
			    // With three or more waypoints a closing line from last to first shows the loop.
			    if (i < waypoints.Count - 2 && waypoints[waypoints.Count - 1] != false && waypoints[0] != false) { Gizmos.DrawLine (waypoints [waypoints.Count - 1].position, waypoints [0].position); }
		    }
	    }
    }
}
