/*
 * Shared string keys for PlayerPrefs and scene names, plus an enum of three selection screens.
 */
using UnityEngine;
public sealed class PrefsConstants
{
	public static readonly string MAIN_MENU_SCENE_NAME = "MainMenu";
	public static readonly string LOADING_SCENE_NAME = "Loading";
	public static readonly string GAMEPLAY_SCENE_NAME = "GamePlay";
	public static readonly string LEVEL_SELECTION_SCENE_NAME = "LevelSelection";
	public static readonly string FREE_MODE_SCENE_NAME = "FreeMode";

	/// <summary>
	/// Changing any PlayerPrefs key string leaves values saved under the old key unread, so saved
	/// progress, selections and coins would read as defaults.
	/// </summary>
	public static readonly string UNLOCKED_LEVELS_COUNT = "UnlockedLevelsCount";
    public static readonly string SELECTED_LEVEL = "SelectedLevel";
	public static readonly string TOTAL_LEVELS = "TotalLevels";
    public static readonly string AFTER_LOADING_SCENE_NAME = "SceneToLoad";
    public static readonly string SELECTED_VEHICLE = "SelectedVehicle";
    public static readonly string TOTAL_COINS = "TotalCoins";
}
    public enum SELECTION_SCREENS_ENUM
    {
        LEVEL_SELECTION,
        GAME_MODE,
        CAR_SELECTION
    }
