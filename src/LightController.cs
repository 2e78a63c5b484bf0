using UnityEngine;

/// <summary>
/// The player's vehicle lights and sounds: blinking indicators, one side or both at a time, and
/// the clips of the sound buttons on the vehicle's AudioSource.
/// </summary>
public class LightController : MonoBehaviour
{
    public GameObject[] leftIndicators;
    public GameObject[] rightIndicators;
    public float blinkTime = 0.5f;

    public AudioSource vehicleAudio;
    public AudioClip reverseSound;
    public AudioClip brakeSound;
    public AudioClip wiperSound;
    public AudioClip hornSound;
    public AudioClip radioChatter;

    bool isLeft;
    bool isRight;
    bool isLit;

    /// <summary>
    /// Pressed again, each indicator button stops what it started.
    /// </summary>
    public void leftIndOn()
    {
        setIndicators(!(isLeft && !isRight), false);
    }

    public void rightIndOn()
    {
        setIndicators(false, !(isRight && !isLeft));
    }

    public void doubleIndicators()
    {
        bool on = !(isLeft && isRight);
        setIndicators(on, on);
    }

    void setIndicators(bool left, bool right)
    {
        isLeft = left;
        isRight = right;
        isLit = false;
        CancelInvoke("blink");
        blink();
        if (left || right)
        {
            InvokeRepeating("blink", blinkTime, blinkTime);
        }
    }

    void blink()
    {
        isLit = !isLit;
        foreach (GameObject go in leftIndicators)
        {
            go.SetActive(isLeft && isLit);
        }
        foreach (GameObject go in rightIndicators)
        {
            go.SetActive(isRight && isLit);
        }
    }

    public void playReverseSound() { vehicleAudio.PlayOneShot(reverseSound); }
    public void playBrakeSound() { vehicleAudio.PlayOneShot(brakeSound); }
    public void playWiperSound() { vehicleAudio.PlayOneShot(wiperSound); }
    public void playHornSound() { vehicleAudio.PlayOneShot(hornSound); }
    public void playRadioChatter() { vehicleAudio.PlayOneShot(radioChatter); }
}
