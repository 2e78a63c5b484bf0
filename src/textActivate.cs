/*
 * Toggles the text object each time a Player-tagged collider enters this trigger: the first entry
 * shows it, the next one hides it.
 */
using UnityEngine;

public class textActivate : MonoBehaviour
{
    public GameObject text;
    bool activate;
    void Start()
    {
        activate = true;
    }

    // Update is called once per frame
    void Update()
    {
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {

            if (activate)
            {
                text.SetActive(true);
                activate = !activate;
            }
            else if (!activate)
            {
                text.SetActive(false);
                activate = !activate;
            }
        }
    }

}
