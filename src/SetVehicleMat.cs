/*
 * Sets a vehicle's paint, siren and visible driver shortly after the scene starts. Player vehicles
 * follow the saved isPoliceMode value, while other vehicles read the police flag of a VehicleAI
 * found in the scene. The police look writes policeMatBody and policeMatMatte into material slots
 * flipIndex and flipIndex1 of every body renderer, and optionally of the flip renderer.
 */
using UnityEngine;

public class SetVehicleMat : MonoBehaviour
{
    public Material policeMatBody;
    public Material policeMatBodyFlip;
    public Material policeMatMatte;
    public Renderer[] vehiclePartsBody;
    public Renderer flip;
    public bool isPoliceMode;
    public bool isThiefMode;
    VehicleAI vehicleAI;

    public bool isFilip;
    public int flipIndex;
    public int flipIndex1;
    public GameObject siran;
    public GameObject driverPolice;
    public GameObject driverThief;

    public bool isForPlayerMat;
    // Start is called before the first frame update
    void Start()
    {
        // SetMat runs through Invoke a hundredth of a second later instead of inside Start itself.
        Invoke("SetMat", 0.01f);
    }
    void SetMat()
    {
        if (isForPlayerMat)
        {
            // Any stored value above zero means police mode; a missing key reads as 0, which gives
            // the thief setup.
            if (PlayerPrefs.GetInt("isPoliceMode") > 0)
            {
                isPoliceMode = true;
            }
            else
            {
                isPoliceMode = false;
            }
            if (isPoliceMode)
            {
                foreach (var renderer in vehiclePartsBody)
                {
                    Material[] m;
                    // Edits to this array reach the renderer only when it is assigned back after
                    // both slots are set.
                    m = renderer.materials;
                    m[flipIndex] = policeMatBody;
                    m[flipIndex1] = policeMatMatte;
                    renderer.materials = m;
                }
                if (isFilip)
                {
                    Material[] flipMat = flip.materials;
                    flipMat[flipIndex] = policeMatBodyFlip;
                    flipMat[flipIndex1] = policeMatMatte;
                    flip.materials = flipMat;
                }
                siran.SetActive(true);
                driverPolice.SetActive(true);
                driverThief.SetActive(false);
            }
            else
            {
                siran.SetActive(false);
                driverPolice.SetActive(false);
                driverThief.SetActive(true);
            }
        }
        else
        
            {
                // Takes whichever VehicleAI Unity finds first; if there is none, vehicleAI is null
                // and the next line throws.
                vehicleAI = FindObjectOfType(typeof(VehicleAI)) as VehicleAI;
                // This branch applies the police body when that VehicleAI is not in police mode,
                // and changes only the flipIndex slot on the flip renderer.
                if (!vehicleAI.isPoliceMode)
                {
                    foreach (var renderer in vehiclePartsBody)
                    {
                        Material[] m;
                        m = renderer.materials;
                        m[flipIndex] = policeMatBody;
                        m[flipIndex1] = policeMatMatte;
                        renderer.materials = m;
                    }
                    if (isFilip)
                    {
                        Material[] flipMat = flip.materials;
                        flipMat[flipIndex] = policeMatBodyFlip;
                        flip.materials = flipMat;
                    }
                }
                // The siren and driver choice follow this component's own isThiefMode, not the
                // VehicleAI checked above.
                if (isThiefMode)
                {
                    siran.SetActive(false);
                    driverPolice.SetActive(false);
                    driverThief.SetActive(true);
                }
                else
                {
                    siran.SetActive(true);
                    driverPolice.SetActive(true);
                    driverThief.SetActive(false);
                }
            }
        }
       
       

  
}
