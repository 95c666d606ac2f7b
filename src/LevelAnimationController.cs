/*
 * Runs a timed camera sequence: Start hides every listed camera, and startAnimation schedules one
 * changeCamera call per entry at that entry's timeToActive.
 */
using UnityEngine;

public class LevelAnimationController : MonoBehaviour{

    public GameObject workingPerson;
    public GameObject wavingPerson;
    public CameraWithProps[] camerasManagement;
    public GameObject rccCamera;
    private int currentCameraId;

    public float startWorkingTime = 1;
    public float startWavingTime = 3;

    void Start()
    {
        for (int k = 0; k < camerasManagement.Length; k++) camerasManagement[k].cameraObj.SetActive(false);
    }


    static class Hash
    {
        public static int workingId = Animator.StringToHash("Working");
        public static int wavingId = Animator.StringToHash("Waving");
    }

    public void startAnimation()
    {
        // Each Invoke runs the same parameterless changeCamera, so the calls fire in delay order
        // and step through the array by currentCameraId, not by which entry scheduled them.
        for (int i = 0; i < camerasManagement.Length; i++) Invoke("changeCamera", camerasManagement[i].timeToActive);
    }

    void changeCamera()
    {
        if (currentCameraId == 0) rccCamera.SetActive(false);
        // With three entries, the first call hides rccCamera, turns camera 0 off and turns camera
        // 1 on; each later call hides camera 1 and shows rccCamera.
        if (currentCameraId < camerasManagement.Length - 2)
        {
            camerasManagement[currentCameraId++].cameraObj.SetActive(false);
            camerasManagement[currentCameraId].cameraObj.SetActive(true);
        }
        else if (currentCameraId < camerasManagement.Length - 1)
        {
            camerasManagement[currentCameraId].cameraObj.SetActive(false);
            rccCamera.SetActive(true);
        }
    }
}
