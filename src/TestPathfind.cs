/*
 * Each frame casts a ray along current's forward, which turns toward the Player root after
 * getTarget runs at three seconds, and logs when an obsMask obstacle lies ahead. The first time
 * nothing is hit, it adds one waypoint under helperPoints.
 */
using UnityEngine;

public class TestPathfind : MonoBehaviour
{
    public Vector3 helperPointsRot;
    public LayerMask obsMask;
    public Transform current;
    public Transform helperPoints, prefeb;
    public Transform target;
    bool once;

    void Start()
    {
        Invoke("getTarget", 3f);
        current = this.transform;
        helperPoints.position = this.transform.position;
        helperPoints.eulerAngles = this.transform.eulerAngles;
    }

    // Update is called once per frame
    void Update()
    {
        helperPoints.position = this.transform.position;
        helperPoints.eulerAngles = helperPointsRot;
        if (target)
        {
            current.LookAt(target);
        }
        findPath();
    }

    public void findPath()
    {
        // Ray normalizes its direction, so the factor 10 only lengthens the debug line.
        Ray forwardRay = new Ray(this.transform.position, (current.forward * 10));
        Debug.DrawRay(this.transform.position, current.forward * 10, Color.blue);
        if (Physics.Raycast(forwardRay, out RaycastHit hit, 10000, obsMask))
        {
            if (hit.collider)
            {
                Debug.Log("path not empty");
            }
            else
            {
                Debug.Log("path empty");
            }
        }
        else if (!once)
        {
            // From here on, current is the new waypoint, and its local position is reset to 10
            // units behind helperPoints.
            current = Instantiate(prefeb, current.forward * 10, Quaternion.identity);
            current.parent = helperPoints;
            current.localPosition = -(helperPoints.forward * 10);
            helperPoints.GetComponent<WaypointsHelperContainer>().waypoints.Add(current);
            once = true;
        }
    }
    void getTarget()
    {
        target = GameObject.FindWithTag("Player").transform;
        target = target.root;
    }

}
