/*
 * Cycles vehicle steering input through three modes, showing one of three icons and setting the
 * two RCC steering flags to match each mode.
 */
using UnityEngine;

public class CarControls : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it holds the last instance to wake and is unset before any Awake runs.
    /// </summary>
    public static    CarControls Instance;
    [SerializeField] private        GameObject  steerIcon;
    [SerializeField] private        GameObject  tiltIcon;
    [SerializeField] private        GameObject  arrowIcon;

    private int currentControl;

    private void Awake() { Instance = this; }

    /// <summary>
    /// Applies the button mode without touching currentControl, which starts at 0 and so already
    /// matches this mode.
    /// </summary>
    private void Start() { setSimpleButtonsControls(); }

    private void setAccelerometerControls()
    {
        arrowIcon.SetActive(true);
        steerIcon.SetActive(false);
        tiltIcon.SetActive(false);

        RCC_Settings.Instance.useAccelerometerForSteering  = true;
        RCC_Settings.Instance.useSteeringWheelForSteering = false;
    }

    private void setSteeringControls()
    {
        arrowIcon.SetActive(false);
        steerIcon.SetActive(false);
        tiltIcon.SetActive(true);

        RCC_Settings.Instance.useSteeringWheelForSteering  = true;
        RCC_Settings.Instance.useAccelerometerForSteering = false;
    }

    private void setSimpleButtonsControls()
    {
        arrowIcon.SetActive(false);
        steerIcon.SetActive(true);
        tiltIcon.SetActive(false);

        RCC_Settings.Instance.useSteeringWheelForSteering  = false;
        RCC_Settings.Instance.useAccelerometerForSteering = false;
    }

    public void changeControls()
    {
        currentControl++;
        // Wraps after the third mode: from 2 the increment gives 3, which resets to 0, so
        // successive presses go 1, 2, 0.
        currentControl = currentControl > 2 ? 0 : currentControl;
        Debug.Log("current control : " + currentControl);
        switch (currentControl)
        {
            case 0:
                setSimpleButtonsControls();
                break;
            case 1:
                setSteeringControls();
                break;
            case 2:
                setAccelerometerControls();
                break;
        }
    }
}
