// Stand-in for the ads manager: no ad network, each request is logged.
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    public void callPauseAd() { Debug.Log("ad: pause"); }
    public void callLevelClearAd() { Debug.Log("ad: level clear"); }
    public void callGameOverAd() { Debug.Log("ad: game over"); }
}
