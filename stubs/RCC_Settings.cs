// Stand-in for the car-controller asset's settings: only the steering flags that CarControls sets.
// Not the asset: nothing here steers a car.
public class RCC_Settings
{
    public static readonly RCC_Settings Instance = new RCC_Settings();

    public bool useAccelerometerForSteering;
    public bool useSteeringWheelForSteering;
}
