/*
 * Ends the game through the referenced GameControllerScript when a Player-tagged collider enters
 * this trigger.
 */
using UnityEngine;

public class waterDestroy : MonoBehaviour
{
    public GameControllerScript s;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            s.gameOver();
        }

    }
}
