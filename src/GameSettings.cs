using UnityEngine;

/// <summary>
/// The time scales that GameController gives Time.timeScale to pause and resume the game.
/// </summary>
public class GameSettings : MonoBehaviour
{
    public static GameSettings Instance;
    public float pausedTimeScale = 0;
    public float resumedTimeScale = 1;

    void Awake() { Instance = this; }
}
