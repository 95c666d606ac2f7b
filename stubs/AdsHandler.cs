// Stand-in for the ad service: it shows no ad and only logs which one was asked for.
using UnityEngine;

public class AdsHandler : MonoBehaviour
{
    public static AdsHandler Instance;

    void Awake() { Instance = this; }

    public void showGameCompleteAd() { Debug.Log("ad asked for: game complete"); }

    public void showGameFailAd() { Debug.Log("ad asked for: game fail"); }
}
