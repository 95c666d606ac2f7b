using UnityEngine;

/// <summary>
/// Counts the level's time down in game time, so it stands still while time is paused, and fails
/// the level once when it runs out.
/// </summary>
public class Timer : MonoBehaviour
{
    public static Timer Instance;
    private float timeLeft;
    private bool isRunning;

    void Awake() { Instance = this; }

    public void StartTimer(float seconds)
    {
        timeLeft = seconds;
        isRunning = true;
    }

    void Update()
    {
        if (!isRunning)
            return;
        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0)
        {
            isRunning = false;
            GameController.Instance.levelFailed();
        }
    }
}
