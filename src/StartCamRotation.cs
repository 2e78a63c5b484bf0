/*
 * Moves the camera through a series of child points at a fixed speed, turning it smoothly each
 * frame to face a matching look-at point. A coroutine advances the shared index after each wait
 * taken from MoveTwordsTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StartCamRotation : MonoBehaviour
{
    public Transform[] movePoints;
    public Transform[] lookAtPoints;
    public Transform movePointsParents;
    public Transform lookAtPointsParents;
    public float[] MoveTwordsTime;
    public float speed;
    public int index;
    public int jump;
    bool isContinue;
    public float damping = 6.0f;

    void Start()
    {
        // Both arrays are sized from movePointsParents, so lookAtPointsParents needs at least as
        // many children.
        lookAtPoints = new Transform[movePointsParents.childCount];
        movePoints = new Transform[movePointsParents.childCount];
        for (int i = 0; i < lookAtPoints.Length; i++)
        {
            movePoints[i] = movePointsParents.GetChild(i);
            lookAtPoints[i] = lookAtPointsParents.GetChild(i);
        }
        StartCoroutine(startCameMove());
        transform.position = movePoints[0].position;
    }

    // Update is called once per frame
    void Update()
    {
        float step = speed * Time.deltaTime;
        transform.position = Vector3.MoveTowards(transform.position, movePoints[index].position, step);

        var lookPos = lookAtPoints[index].position - transform.position;
        var rotation = Quaternion.LookRotation(lookPos);
        // At damping 6 and 60 fps, each frame turns about a tenth of the remaining angle.
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * damping);
    }

    /// <summary>
    /// Moves index forward at most three times. With jump 2, index goes 0, 1, 2 and then stays
    /// there, so MoveTwordsTime needs an entry for each index reached.
    /// </summary>
    IEnumerator startCameMove()
    {
        yield return new WaitForSeconds(MoveTwordsTime[index]);
        if (!isContinue)
        {
            index++;
        }
        if (index == jump)
        {
            isContinue = true;
        }

        yield return new WaitForSeconds(MoveTwordsTime[index]);
        if (!isContinue)
        {
            index++;
        }
        if (index == jump)
        {
            isContinue = true;
        }

        yield return new WaitForSeconds(MoveTwordsTime[index]);
        if (!isContinue)
        {
            index++;
        }
        if (index == jump)
        {
            isContinue = true;
        }

        yield return new WaitForSeconds(MoveTwordsTime[index]);

        StopCoroutine(startCameMove());
   
    }
}
