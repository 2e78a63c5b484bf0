/*
 * Shows the destination only when the saved TimeChallenge value is at least 1, placing it at
 * generatePoints[intialpoint].
 */
using UnityEngine;

public class TimeChallengeItemGenerator : MonoBehaviour
{
    public Transform[] generatePoints;
    public Transform[] generateItems;
    public Transform finalDest;
    public int intialpoint;
    public GameObject arrow;
    void Start()
    {
        if(PlayerPrefs.GetInt("TimeChallenge")<1)
        {
            finalDest.gameObject.SetActive(false);
            this.gameObject.SetActive(false);
            arrow.SetActive(false);
        }
        else
        {
            finalDest.position = generatePoints[intialpoint].position;
            finalDest.gameObject.SetActive(true);
        }
      
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void getItem()
    {
        // An integer Random.Range excludes its upper bound, so any index from 0 to Length-1 can be
        // picked, including the current one.
        finalDest.position = generatePoints[Random.Range(0, generatePoints.Length)].position;
    }
}
