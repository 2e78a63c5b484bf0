/*
 * Ends the game when the player enters this trigger: it mutes the camera's AudioListener and calls
 * GameOverInWater on the controller found in Start.
 */
using UnityEngine;

public class WaterGameOver : MonoBehaviour {

    public GameControllerScript gameControllerScript;
    public AudioListener audioListener;

    void Start()
    {
        audioListener = GameObject.FindWithTag("MainCamera").GetComponent<AudioListener>();
        gameControllerScript = GameObject.Find("GameController").GetComponent<GameControllerScript>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            audioListener.enabled = false;
            // call some game over
            gameControllerScript.GameOverInWater();
        }
    }
}
