/*
 * Spins the wheel about its x axis each physics step by the parent NavMeshAgent's speed, which is
 * refreshed every half second.
 */
using UnityEngine;
using UnityEngine.AI;
public class WheelRotation : MonoBehaviour
{

    private float speed;

    void UpdateSpeed()
    {
        speed = transform.parent.GetComponent<NavMeshAgent>().speed;
    }
    void Start()
    {
        InvokeRepeating("UpdateSpeed", 2f, 0.5f);
    }

    void FixedUpdate()
    {
        transform.Rotate((Vector3.right * speed));
    }
}
