using UnityEngine;

public class TestScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Time.timeScale carries over between scene loads, so this resets it to normal speed.
        Time.timeScale = 1;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
