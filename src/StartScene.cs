/*
 * Runs the intro: it lowers the music while a spoken instruction plays and raises it again when
 * the clip ends. aiActive later swaps the intro camera for the vehicle camera, shows the arrow and
 * starts every listed VehicleAI.
 */
using EVP;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StartScene : MonoBehaviour
{
    [Header("Start scene ref")]
    public VehicleCameraController vehicleCameraController;
    public VehicleAI[] vehicleAI;
    public StartCamRotation startCamRotation;


    public AudioSource audioSourceMain;
    public AudioSource audioSourceSub;
    public AudioClip startInstruction;
    GameObject arrow;
    void Start()
    {
        // An object tagged Arrow must exist at start; it stays hidden until aiActive.
        arrow = GameObject.FindWithTag("Arrow");
        arrow.SetActive(false);
        audioSourceMain.volume = 0.2f;
        audioSourceSub.PlayOneShot(startInstruction,1f);
        StartCoroutine(mainSound());
    }
    public void aiActive()
    {
        startCamRotation.enabled = false;
        vehicleCameraController.enabled = true;
        arrow.SetActive(true);
        foreach (var item in vehicleAI)
        {
            item.isActive = true;
            item.runVehicleReverse();
        }
    }

    IEnumerator mainSound()
    {
        // The wait lasts the clip's length, so the music returns to 0.7 as the instruction ends.
        yield return new WaitForSeconds(startInstruction.length);
        audioSourceMain.volume = 0.7f;
    }
}
