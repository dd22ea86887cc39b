/*
 * Holds game status as static fields that persist across scene loads: numeric codes for run states
 * and screens, the current character, mode flags and revival flags, read and written by GameLogic.
 */
using UnityEngine;

public class GameState : MonoBehaviour {
    public static bool bShowIntro = true;
    /// <summary>
    /// The run-state codes 0 to 4 are static ints, not const, so they cannot serve as switch case
    /// labels, and comparisons go through if chains.
    /// </summary>
    public static int GAMESTATE_STARTED = 0;
    public static int GAMESTATE_PAUSED = 1;
    public static int GAMESTATE_RESUMED = 2;
    public static int GAMESTATE_OVER = 3;
    public static int GAMESTATE_RESTART = 4;

    /// <summary>
    /// Screen codes; GameLogic.Awake treats 4 to 7 as gameplay screens.
    /// </summary>
    public static int GAMESCREEN_MAIN = 0;
    public static int GAMESCREEN_GAME = 1;
    public static int GAMESCREEN_REWARD = 2;
    public static int GAMESCREEN_RESULT = 3;
    public static int GAMESCREEN_STREET = 4;
    public static int GAMESCREEN_FOREST = 5;
    public static int GAMESCREEN_DESERT = 6;
    public static int GAMESCREEN_DUNGEON = 7;
    public static int GAMESCREEN_CASTLE = 8;
    public static int GAMESCREEN_LEVEL = 9;


    public static int iCurrentState;

    //not current screen id but last game scene id
    public static int iCurrentGameScene;
    /// <summary>
    /// GameLogic.Awake overwrites this from its Inspector value in each scene that has one.
    /// </summary>
    public static int iCurrentScreenId;
	public static string preloadLevelName;

	/// <summary>
	/// Starts true; OnMainScenePlayClick clears it.
	/// </summary>
	public static bool isAdventureMode = true;

	public static int iCurrentCharacter;
	public static int iPreCharacter;
	
	public static float iGlobalTimeScale;
	public static float iGloabalFixedDeltaTime;
	
	public static string strDieCause = "LessHP";
	
	/**
	 * Archived current level flag, used to decide whether to accomplish level in result scene
	 */
	public static bool isAdventrueLevelDone = false;

	public static bool isTutorialMode = false;
	public static bool isTutorialShowed = false;
	public static bool bEnableWulingGuide = false;

	public static bool isPKMode = false;
	public static bool isInBossMode = false;

	public static bool isEndlessInAdventrue = false;
	
	public static bool isXiaomiBuild = true;
	
	public static bool isPlatformBuild = true;
	
	public static bool isSwitchCharacter=false;
	
	/// <summary>
	/// Set by GameLogic's trial revival before it switches to character 5.
	/// </summary>
	public static int iCharacterBeforeSwitch;
	
	public static bool isPkEnabled=false;

	public static bool isFirstShowReborn = true;
	public static bool isTrailPlay = false;
	
	public static bool isFreeRebornPlay = false;
}
