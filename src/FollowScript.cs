using UnityEngine;

/// <summary>
/// Keeps this object (a shadow) on the followed transform, turning with it where asked.
/// </summary>
public class FollowScript : MonoBehaviour
{
    public Transform followTransform;
    public bool followRotation;

    public void followObject(Transform target, bool withRotation)
    {
        followTransform = target;
        followRotation = withRotation;
    }

    void Update()
    {
        if (followTransform)
        {
            transform.position = followTransform.position;
            if (followRotation)
            {
                transform.rotation = followTransform.rotation;
            }
        }
    }
}
