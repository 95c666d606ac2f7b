/*
 * Sets up a gameplay level from saved choices and handles how it ends. Start reads the selected
 * level and vehicle indexes from PlayerPrefs and shows only the chosen vehicle. It then moves that
 * vehicle to the level's start transform, starts the level timer and activates the level.
 * LevelCompleted and levelFailed pause time, show the matching screen and request an ad, and
 * completing the newest unlocked level raises the saved unlock count.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
	public static GameController Instance;
	private int currentLevelNo = 0;

	[Header ("Levels Array")]
	public LevelInfo[] levelInfo;


	[Header ("Vehicles")]
	public GameObject[] vehicleArray;
	private GameObject currentVehicle;

	[Header ("Game Screens")]
	public GameObject gameCompleteScreen;
	public GameObject gameFailedScreen;
	public bool showObjectiveScreen = false;
	public GameObject objectiveScreen;
	// Use this for initialization
	void Awake ()
	{
		// Set in Awake so other scripts can reach the controller from their own Start.
		Instance = this;
	}

	void Start ()
	{
		currentLevelNo = PlayerPrefs.GetInt (PrefsConstants.SELECTED_LEVEL, 0);
		// initVehicles must run first because initLevel positions currentVehicle, which stays null
		// when vehicleArray is empty.
		initVehicles ();
		initLevel ();

		if (showObjectiveScreen) {
			objectiveScreen.SetActive (true);
			Time.timeScale = GameSettings.Instance.pausedTimeScale;
		}
	}


	void initVehicles ()
	{
		if (vehicleArray.Length == 0) {
            return;
        }
        int index = PlayerPrefs.GetInt (PrefsConstants.SELECTED_VEHICLE, 0);
        currentVehicle = vehicleArray [index];
		for (int i = 0; i < vehicleArray.Length; i++) {
			vehicleArray [i].SetActive (index == i);
		}
	}

    public void initLevel ()
    {
        for (int i = 0; i < levelInfo.Length; i++) {
            if (i == currentLevelNo) {
                Transform carPosition = levelInfo [i].vehiclePosition;
                if (currentVehicle) {
                    currentVehicle.transform.position = new Vector3 (carPosition.position.x, carPosition.position.y, carPosition.position.z);
                    currentVehicle.transform.eulerAngles = new Vector3 (carPosition.eulerAngles.x, carPosition.eulerAngles.y, carPosition.eulerAngles.z);
                }
                Timer.Instance.StartTimer (levelInfo [i].levelTime);
                levelInfo [i].parentLevelObject.SetActive (true);
            } else
                levelInfo [i].parentLevelObject.SetActive (false);
        }
        // These run after the loop, so these lists override the parent activation done above for
        // the current level.
        for (int j = 0; j < levelInfo [currentLevelNo].objectsToEnable.Length; j++)
            levelInfo [currentLevelNo].objectsToEnable [j].SetActive (true);
        for (int k = 0; k < levelInfo [currentLevelNo].objectsToDisable.Length; k++)
            levelInfo [currentLevelNo].objectsToDisable [k].SetActive (false);
    }







	public void LevelCompleted ()
	{
		Time.timeScale = GameSettings.Instance.pausedTimeScale;
		
		int unlockedLevels = PlayerPrefs.GetInt (PrefsConstants.UNLOCKED_LEVELS_COUNT, 0);
		
		// Only finishing the highest unlocked level advances progress, and the count is capped at
		// TOTAL_LEVELS. With 2 unlocked and 5 total, finishing level 2 saves 3. With 5 unlocked
		// and 5 total, the count rises to 6 and drops back to 5. Replaying level 0 saves nothing.
		if (currentLevelNo == unlockedLevels) {
			unlockedLevels++;
			int totalLevels = PlayerPrefs.GetInt (PrefsConstants.TOTAL_LEVELS, 0);
			if (unlockedLevels > totalLevels) {
				unlockedLevels--;
			}
			PlayerPrefs.SetInt (PrefsConstants.UNLOCKED_LEVELS_COUNT, unlockedLevels);
		}
		gameCompleteScreen.SetActive (true);
		AdsHandler.Instance.showGameCompleteAd ();
	}

	public void levelFailed ()
	{
		Time.timeScale = GameSettings.Instance.pausedTimeScale;
		gameFailedScreen.SetActive (true);
		AdsHandler.Instance.showGameFailAd ();
	}

	public void objectiveOkButton ()
	{
		objectiveScreen.SetActive (false);
		Time.timeScale = GameSettings.Instance.resumedTimeScale;
	}


	public void resetCar()
	{
		currentVehicle.transform.rotation = Quaternion.identity;
		// Clears the rotation and lifts the car 3 units, keeping x and z.
		currentVehicle.transform.position = new Vector3(currentVehicle.transform.position.x,currentVehicle.transform.position.y+3,currentVehicle.transform.position.z);
	}

}
