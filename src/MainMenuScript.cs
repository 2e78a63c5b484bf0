using UnityEngine;

/// <summary>
/// The garage's selection: the side (police or thief), the selected vehicle, and whether the
/// upgrade panel is open.
/// </summary>
public class MainMenuScript : MonoBehaviour
{
    public bool isPolice;
    public int vehicleCounter;
    public bool isModify;
}
