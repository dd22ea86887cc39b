/*
 * Builds the running track as a chain of prefab chunks loaded from Resources, each placed so its
 * leftend marker meets the previous chunk's rightend, with currentRightMost holding the track's
 * right edge. OnGameStartState finds the runner, picks the scene and chunk order for tutorial,
 * adventure or endless play and places the first chunk; after that FixedUpdate appends a chunk
 * whenever the runner comes within forwardOffset of the edge and destroys chunks left more than
 * removeDistance behind. Which chunk comes next depends on iPlatformType, which event handlers
 * registered in Start switch among tutorial, adventure, endless, QTE, boss and shape-shift
 * spawning, returning to iPlatformMode afterwards. Endless play raises difficulty and changes
 * scene each time an order runs out, retexturing chunks and crossfading the camera-parented
 * background. The class also swaps the runner's character and finds a point to respawn the runner
 * after death.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PlatformGenerator : MonoBehaviour {
	int[] forestEasyTrunks = {2, 3, 5, 9, 12};
	int[] forestNormalTrunks = {9, 11, 12, 13};
	int[] forestHardTrunks = {3, 6, 7, 8, 10, 11};
	int[] forestBianshenTrunks = {4};
	int[] forestXuepingTrunks = {13};
	/// <summary>
	/// Each TrunkOrder array is a play sequence of chunk numbers for one scene and difficulty;
	/// GenerateRandomTrunkOrder picks one of each pair by a coin flip, pads each number to two
	/// digits and matches it against the scene's name array, so 7 selects ForestTrunk07 and 12
	/// selects both ForestTrunk12-1 and ForestTrunk12-2.
	/// </summary>
	int[] iceworldEasyTrunkOrder1 = {13, 5, 6, 2, 11};
	int[] iceworldEasyTrunkOrder2 = {12, 2, 3, 7, 11};
	int[] forestNormalTrunkOrder1 = {9, 12, 11, 13};
	int[] forestNormalTrunkOrder2 = {11, 13, 9, 12};
	int[] desertNormalTrunkOrder2 = {22, 23, 9, 8, 21, 4, 14, 21};
	int[] forestHardTrunkOrder1 = {7, 11, 12, 8};
	int[] foresthardTrunkOrder2 = {7, 11, 13, 12};
	int[] iceworldHardTrunkOrder1 = {7, 12, 9, 6, 12, 9, 10};
	int[] iceworldHardTrunkOrder2 = {12, 6, 7, 9, 8, 10};
	int[] desertEasyTrunks = {2, 4, 6, 7, 11, 13, 15, 19, 22};
	int[] desertNormalTrunks = {2, 5, 12, 15, 7};
	int[] desertHardTrunks = {3, 5, 9, 10, 12, 14, 16, 17, 18, 21};
	int[] desertBianshenTrunks = {8, 20};
	int[] desertXuepingTrunks = {23};

	int[] dungeonEasyTrunks = {2, 4, 9, 14, 18};
	int[] dungeonNormalTrunks = {2, 4, 8};
	int[] dungeonHardTrunks = {3, 5, 6, 7, 8, 11, 12, 13, 15, 17};
	int[] dungeonBianshenTrunks = {10, 16};
	int[] dungeonXuepingTrunks = {19};

	int[] palaceEasyTrunks = {2, 4, 6, 9, 12, 17};
	int[] palaceNormalTrunks = {1, 2, 7, 10};
	int[] palaceHardTrunks = {3, 5, 7, 10, 11, 13, 14, 15, 16, 18};
	int[] palaceBianshenTrunks = {8, 19};
	int[] palaceXuepingTrunks = {20};

	int[] palaceOutEasyTrunks = {2, 4, 8, 9, 12, 16, 17, 18};
	int[] palaceOutNormalTrunks = {2, 5, 6, 8};
	int[] palaceOutHardTrunks = {3, 5, 7, 10, 11, 13, 14, 15, 19, 21};
	int[] palaceOutBianshenTrunks = {6, 20};
	int[] palaceOutXuepingTrunks = {22};

	int[] iceworldEasyTrunks = {2, 3, 4, 11, 14};
	int[] iceworldNormalTrunks = {1, 2, 4, 5};
	int[] iceworldHardTrunks = {6, 7, 8, 9, 10, 12};
	int[] iceworldBianshenTrunks = {5, 13};
	int[] iceworldXuepingTrunks = {15};

	int[] forestEasyTrunkOrder1 = {2, 13, 3, 5, 4, 6};
	int[] forestEasyTrunkOrder2 = {7, 13, 8, 9, 4, 12};

	int[] desertEasyTrunkOrder1 = {7, 23, 15, 24, 8, 3};
	int[] desertEasyTrunkOrder2 = {6, 23 , 26, 2, 20, 19};

	int[] dungeonEasyTrunkOrder1 = {23, 19, 18, 10};
	int[] dungeonEasyTrunkOrder2 = {21, 19, 20, 16};

	int[] palaceOutEasyTrunkOrder1 = {2, 22, 4, 6, 15};
	int[] palaceOutEasyTrunkOrder2 = {16, 22, 10, 20, 16, 18};

	int[] palaceEasyTrunkOrder1 = {12, 20, 2, 8, 17};
	int[] palaceEasyTrunkOrder2 = {2, 20, 6, 19, 17};

	int[] desertNormalTrunkOrder1 = {22, 23, 21, 9, 8, 10, 4, 14};

	int[] dungeonNormalTrunkOrder1 = {2, 19, 5, 6, 10, 9, 17};
	int[] dungeonNormalTrunkOrder2 = {5, 19, 14, 16, 17, 2, 6};

	int[] palaceOutNormalTrunkOrder1 = {8, 22, 19, 6, 3};
	int[] palaceOutNormalTrunkOrder2 = {9, 22, 21, 20, 17, 8, 13};

	int[] palaceNormalTrunkOrder1 = {15, 20, 3, 8, 4, 9};
	int[] palaceNormalTrunkOrder2 = {18, 20, 4, 19, 11, 15};

	int[] iceWorldNormalTrunkOrder1 = {4, 15, 7, 8, 5, 10, 11};
	int[] iceWorldNormalTrunkOrder2 = {9, 15, 10, 13, 4, 7, 8};

	int[] desertHardTrunkOrder1 = {23, 5, 16, 8, 12};
	int[] desertHardTrunkOrder2 = {23, 13, 11, 20, 17, 18};

	int[] dungeonHardTrunkOrder1 = {19, 3, 8, 10, 7, 11};
	int[] dungeonHardTrunkOrder2 = {19, 12, 16, 13, 15};

	int[] palaceOutHardTrunkOrder1 = {22, 5, 6, 11, 7, 14};
	int[] palaceOutHardTrunkOrder2 = {22, 13, 20, 12, 13};

	int[] palaceHardTrunkOrder1 = {20, 5, 7, 8, 16};
	int[] palaceHardTrunkOrder2 = {20, 10, 13, 19, 14, 5, 7};	
	
	/// <summary>
	/// First chunk of each adventure level, indexed by level minus one in OnGameStartState; level 1
	/// starts on guankav3/guanqia01-1.
	/// </summary>
	string[] strAdventureDefaultTrunks = {"guanqia01-1",
		"guanqia02-1",
		"guanqia03-1",
		"guanqia04-1",
		"guanqia05-1",
		"guanqia06-1",
		"guanqia07-1",
		"guanqia08-1",
		"guanqia09-1",
		"guanqia10-1",
		"guanqia11-1",
		"guanqia12-1",
		"guanqia13-1",
		"guanqia14-1",
		"guanqia15-1",
		"guanqia16-1",
		"guanqia17-1",
		"guanqia18-1",
		"guanqia19-1",
		"guanqia20-1",
		"guanqia21-1",
		"guanqia22-1",
		"guanqia23-1",
		"guanqia24-1",
		"guanqia25-1",
		"guanqia26-1",
		"guanqia27-1",
		"guanqia28-1",
		"guanqia29-1",
		"guanqia30-1",
		"guanqia31-1",
		"guanqia32-1"
	};
	/// <summary>
	/// Tutorial chunk names under guankav3; entry 0 opens the tutorial and later entries are picked
	/// by index through AdventureLevelData.tutorialChunkOrder.
	/// </summary>
	string[] strTutorialTrunks = {
		"start",
		"tutor_1",
		"tutor_2",
		"tutor_3",
		"tutor_4",
		"tutor_5"
	};
	/// <summary>
	/// Filler chunks repeated between tutorial steps; GenerateTutorialPlatform draws one of these
	/// five at random while bNeedLoopPlatform is set.
	/// </summary>
	string[] strTutorialLoopTrunks = {
		"xunhuan_1",
		"xunhuan_2",
		"xunhuan_21",
		"xunhuan_22",
		"xunhuan_23"
	};

	string[] strQteLoopTrunks = {
		"Forest_qte",
		"Desert_qte",
		"Dungeon_qte",
		"Palace_qte",
		"Palaceoutside_qte",
		"Snow_qte"
	};
	/// <summary>
	/// One chunk per scene for the shape-shift phase, loaded from bianshenroads/; because each
	/// array holds a single name, that phase builds one chunk and then returns to the previous
	/// mode.
	/// </summary>
	string[] strShapeShiftDesertTrunks = {
		"DesertTrunk"
	};
	string[] strShapeShiftForestTrunks = {
		"ForestTrunk"
	};
	string[] strShapeShiftDungeonTrunks = {
		"DungeonTrunk"
	};

	string[] strShapeShiftPalaceTrunks = {
		"PalaceTrunk"
	};

	string[] strShapeShiftPalaceOutTrunks = {
		"PalaceoutsideTrunk"
	};

	string[] strShapeShiftIceTrunks = {
		"SnowTrunk"
	};
	/// <summary>
	/// Points at one of the six single-name arrays above, chosen from iCurrentGameScene by
	/// GetShapeShiftReplacePlatform.
	/// </summary>
	string[] strShapeShiftTrunks; 
	/// <summary>
	/// Name table for the current adventure level or tutorial; iCurrentTrunkOrder holds indices
	/// into it.
	/// </summary>
	string[] strCurrentAdventureTrunkArray;
	/// <summary>
	/// Per-level chunk names under guankav3, returned by GetCurrentLevelTrunk for levels 1 to 32.
	/// </summary>
	string[] strAdventureLevel1Trunks={"guanqia01-1","guanqia01-2","guanqia01-3"};
	string[] strAdventureLevel2Trunks={"guanqia02-1","guanqia02-2","guanqia02-3"};
	string[] strAdventureLevel3Trunks={"guanqia03-1","guanqia03-2","guanqia03-3","guanqia03-4","guanqia03-5"};
	string[] strAdventureLevel4Trunks={"guanqia04-1","guanqia04-2","guanqia04-3","guanqia04-4","guanqia04-5"};
	string[] strAdventureLevel5Trunks={"guanqia05-1","guanqia05-2","guanqia05-3","guanqia05-4","guanqia05-5"};
	string[] strAdventureLevel6Trunks={"guanqia06-1","guanqia06-2","guanqia06-3","guanqia06-4"};
	string[] strAdventureLevel7Trunks={"guanqia07-1","guanqia07-2","guanqia07-3","guanqia07-4","guanqia07-5"};
	string[] strAdventureLevel8Trunks={"guanqia08-1","guanqia08-2","guanqia08-3","guanqia08-4","guanqia08-5","guanqia08-6"};
	string[] strAdventureLevel9Trunks={"guanqia09-1","guanqia09-2","guanqia09-3","guanqia09-4","guanqia09-5"};
	string[] strAdventureLevel10Trunks={"guanqia10-1","guanqia10-2","guanqia10-3","guanqia10-4","guanqia10-5","guanqia10-6","guanqia10-7"};
	string[] strAdventureLevel11Trunks={"guanqia11-1","guanqia11-2","guanqia11-3","guanqia11-4","guanqia11-5","guanqia11-6","guanqia11-7"};
	string[] strAdventureLevel12Trunks={"guanqia12-1","guanqia12-2","guanqia12-3","guanqia12-4","guanqia12-5"};
	string[] strAdventureLevel13Trunks={"guanqia13-1","guanqia13-2","guanqia13-3","guanqia13-4","guanqia13-5","guanqia13-6","guanqia13-7"};
	string[] strAdventureLevel14Trunks={"guanqia14-1","guanqia14-2","guanqia14-3","guanqia14-4","guanqia14-5","guanqia14-6","guanqia14-7","guanqia14-8"};
	string[] strAdventureLevel15Trunks={"guanqia15-1","guanqia15-2","guanqia15-3","guanqia15-4","guanqia15-5","guanqia15-6","guanqia15-7","guanqia15-8"};
	string[] strAdventureLevel16Trunks={"guanqia16-1","guanqia16-2","guanqia16-3","guanqia16-4","guanqia16-5","guanqia16-6","guanqia16-7"};
	string[] strAdventureLevel17Trunks={"guanqia17-1","guanqia17-2","guanqia17-3","guanqia17-4","guanqia17-5","guanqia17-6"};
	string[] strAdventureLevel18Trunks={"guanqia18-1","guanqia18-2","guanqia18-3","guanqia18-4","guanqia18-5","guanqia18-6"};
	string[] strAdventureLevel19Trunks={"guanqia19-1","guanqia19-2","guanqia19-3","guanqia19-4","guanqia19-5","guanqia19-6"};
	string[] strAdventureLevel20Trunks={"guanqia20-1","guanqia20-2","guanqia20-3","guanqia20-4","guanqia20-5","guanqia20-6","guanqia20-7"};
	string[] strAdventureLevel21Trunks={"guanqia21-1","guanqia21-2","guanqia21-3","guanqia21-4","guanqia21-5","guanqia21-6","guanqia21-7","guanqia21-8"};
	string[] strAdventureLevel22Trunks={"guanqia22-1","guanqia22-2","guanqia22-3","guanqia22-4","guanqia22-5","guanqia22-6","guanqia22-7","guanqia22-8","guanqia22-9"};
	string[] strAdventureLevel23Trunks={"guanqia23-1","guanqia23-2","guanqia23-3","guanqia23-4","guanqia23-5","guanqia23-6"};
	string[] strAdventureLevel24Trunks={"guanqia24-1","guanqia24-2","guanqia24-3","guanqia24-4","guanqia24-5","guanqia24-6","guanqia24-7"};
	string[] strAdventureLevel25Trunks={"guanqia25-1","guanqia25-2","guanqia25-3","guanqia25-4","guanqia25-5"};
	string[] strAdventureLevel26Trunks={"guanqia26-1","guanqia26-2","guanqia26-3","guanqia26-4","guanqia26-5"};
	string[] strAdventureLevel27Trunks={"guanqia27-1","guanqia27-2","guanqia27-3","guanqia26-4","guanqia26-5"};
	string[] strAdventureLevel28Trunks={"guanqia28-1","guanqia28-2","guanqia28-3","guanqia26-4","guanqia26-5"};
	string[] strAdventureLevel29Trunks={"guanqia29-1","guanqia29-2","guanqia29-3","guanqia26-4","guanqia26-5"};
	string[] strAdventureLevel30Trunks={"guanqia30-1","guanqia30-2","guanqia30-3","guanqia26-4","guanqia26-5"};
	string[] strAdventureLevel31Trunks={"guanqia31-1","guanqia31-2","guanqia31-3","guanqia26-4","guanqia26-5"};
	string[] strAdventureLevel32Trunks={"guanqia32-1","guanqia32-2","guanqia32-3","guanqia26-4","guanqia26-5"};
	/// <summary>
	/// Scene name tables searched by GenerateRandomTrunkOrder; a -1, -2 suffix marks pieces sharing
	/// one chunk number, which IsRebornTrunk treats as one group that a respawn must not split.
	/// </summary>
	string[] strForestTrunkArray = {"ForestTrunk01", "ForestTrunk02", "ForestTrunk03", "ForestTrunk04", "ForestTrunk05",
		"ForestTrunk06", "ForestTrunk07", "ForestTrunk08", "ForestTrunk09", "ForestTrunk10",
		"ForestTrunk11-1", "ForestTrunk11-2", "ForestTrunk12-1", "ForestTrunk12-2", "ForestTrunk13"};

	string[] strDesertTrunkArray = {"DesertTrunk01", "DesertTrunk02", "DesertTrunk03", "DesertTrunk04", "DesertTrunk05",
		"DesertTrunk06", "DesertTrunk07", "DesertTrunk08-1", "DesertTrunk08-2", "DesertTrunk09",
		"DesertTrunk10", "DesertTrunk11", "DesertTrunk12-1", "DesertTrunk12-2", "DesertTrunk13",
		"DesertTrunk14", "DesertTrunk15", "DesertTrunk16", "DesertTrunk17", "DesertTrunk18",
		"DesertTrunk19", "DesertTrunk20", "DesertTrunk21", "DesertTrunk22", "DesertTrunk23",
		"DesertTrunk24", "DesertTrunk25", "DesertTrunk26",};

	string[] strDungeonTrunkArray = {"DungeonTrunk01", "DungeonTrunk02", "DungeonTrunk03", "DungeonTrunk04", "DungeonTrunk05", "DungeonTrunk06",
		"DungeonTrunk07-1", "DungeonTrunk07-3", "DungeonTrunk08", "DungeonTrunk09", "DungeonTrunk10-1", "DungeonTrunk10-2",
		"DungeonTrunk11", "DungeonTrunk12-1", "DungeonTrunk12-2", "DungeonTrunk13", "DungeonTrunk14-1", "DungeonTrunk14-2",
		"DungeonTrunk15-1", "DungeonTrunk15-2", "DungeonTrunk16", "DungeonTrunk17", "DungeonTrunk18-1", "DungeonTrunk18-2",
		"DungeonTrunk18-3", "DungeonTrunk19", "DungeonTrunk20-1", "DungeonTrunk20-2", "DungeonTrunk20-3",
		"DungeonTrunk21-1", "DungeonTrunk21-2", "DungeonTrunk22-1", "DungeonTrunk22-2", "DungeonTrunk23"};

	string[] strPalaceTrunkArray = {"PalaceTrunk01", "PalaceTrunk02-1", "PalaceTrunk02-2",
		"PalaceTrunk03-1", "PalaceTrunk03-2", "PalaceTrunk04-1", "PalaceTrunk04-2", "PalaceTrunk05", "PalaceTrunk06-1",
		"PalaceTrunk06-2", "PalaceTrunk07-1", "PalaceTrunk07-2", "PalaceTrunk07-3", "PalaceTrunk08", "PalaceTrunk09-1",
		"PalaceTrunk09-2", "PalaceTrunk10", "PalaceTrunk11-1", "PalaceTrunk11-2", "PalaceTrunk12", "PalaceTrunk13",
		"PalaceTrunk14", "PalaceTrunk15", "PalaceTrunk16-1", "PalaceTrunk16-2", "PalaceTrunk16-3", "PalaceTrunk17",
		"PalaceTrunk18", "PalaceTrunk19", "PalaceTrunk20", "PalaceTrunk21-1", "PalaceTrunk21-2", "PalaceTrunk22-1",
		"PalaceTrunk22-2"};

	string[] strPalaceoutTrunkArray = {"PalaceoutsideTrunk01", "PalaceoutsideTrunk02",
		"PalaceoutsideTrunk03-1", "PalaceoutsideTrunk03-2", "PalaceoutsideTrunk03-3",
		"PalaceoutsideTrunk04-1", "PalaceoutsideTrunk04-2",
		"PalaceoutsideTrunk05-1", "PalaceoutsideTrunk05-2", "PalaceoutsideTrunk06",
		"PalaceoutsideTrunk07", "PalaceoutsideTrunk08", "PalaceoutsideTrunk09",
		"PalaceoutsideTrunk10-1", "PalaceoutsideTrunk10-2", "PalaceoutsideTrunk11",
		"PalaceoutsideTrunk12", "PalaceoutsideTrunk13-1", "PalaceoutsideTrunk13-2",
		"PalaceoutsideTrunk14", "PalaceoutsideTrunk15", "PalaceoutsideTrunk16",
		"PalaceoutsideTrunk17", "PalaceoutsideTrunk18", "PalaceoutsideTrunk19-1",
		"PalaceoutsideTrunk19-2", "PalaceoutsideTrunk20", "PalaceoutsideTrunk21-1",
		"PalaceoutsideTrunk21-2", "PalaceoutsideTrunk22"};

	string[] strIceworldTrunkArray = {"SnowTrunk01", "SnowTrunk02", "SnowTrunk03-1", "SnowTrunk03-2", "SnowTrunk04", "SnowTrunk05", 
		"SnowTrunk06", "SnowTrunk07", "SnowTrunk08", "SnowTrunk09", "SnowTrunk10-1", "SnowTrunk10-2", "SnowTrunk11",
		"SnowTrunk12-1", "SnowTrunk12-2", "SnowTrunk12-3", "SnowTrunk12-4", "SnowTrunk13", "SnowTrunk14", "SnowTrunk15"};
	/// <summary>
	/// Live chunks in the order they were spawned, so list order runs left to right along x;
	/// FixedUpdate removes chunks that fall behind and GetRebornPoint compacts out destroyed ones.
	/// </summary>
	private List<GameObject> platformList = new List<GameObject>();

	private List<GameObject> qtePlatformList = new List<GameObject>();
	/// <summary>
	/// Set to 2 or 3 at random in Start, since the integer Random.Range excludes its upper bound.
	/// </summary>
	int iCongraIndex = 2;
	/// <summary>
	/// Scene ids for endless play; OnGameStartState takes its first entry as the opening scene,
	/// while GeneratePlatform draws later scenes itself.
	/// </summary>
	private Int32[] iCurrentSceneOrder;
	/// <summary>
	/// Scene 1 to 6 (forest, desert, dungeon, palace, palace outside, snow, matching the prefab and
	/// texture names each value selects); drives textures, backgrounds, music and the shape-shift
	/// chunk.
	/// </summary>
	private int iCurrentGameScene;
	private int iCurrentGameScendIndex;
	/// <summary>
	/// Position within iCurrentTrunkOrder of the next chunk to spawn; FixedUpdate increments it
	/// after each adventure or endless spawn.
	/// </summary>
	private int iCurrentTrunkIndex;
	private GameObject[] iCurrentTrunkArray;
	/// <summary>
	/// Chunk ids for the current run: indices into strCurrentAdventureTrunkArray in adventure and
	/// tutorial play, endless prefab numbers in endless play.
	/// </summary>
	private int[] iCurrentTrunkOrder;
	
	public GameObject dungeonDefaultTrunk;
	
	/// <summary>
	/// Set by OnGameStartState, SetRunner or a character swap; FixedUpdate does nothing while it is
	/// null.
	/// </summary>
	private GameObject runner;
	public Vector3 startPoint;
	Vector3 runnerPosition;
	private GameObject currentPlatform;
	/// <summary>
	/// World x of the right end of the last spawned chunk; each spawn places the new chunk's left
	/// end here and then moves this value to the new right end.
	/// </summary>
	private float currentRightMost;
	/// <summary>
	/// Lead distance: a new chunk is spawned once runner x plus this exceeds currentRightMost.
	/// </summary>
	public float forwardOffset;
	public float spaceOffset;
	/// <summary>
	/// A chunk is destroyed once its right end is more than this far behind the runner.
	/// </summary>
	public float removeDistance;
	private Runner runnerClass;
	
	/// <summary>
	/// Background under the camera that is showing now; ChangeBackground fades it out while iNextBg
	/// fades in, and OnComplete makes the new one current.
	/// </summary>
	private GameObject iCurrentBg;
	private GameObject iNextBg;
	
	public GameObject[] bgPrefabs;
	/// <summary>
	/// Renderers of the outgoing and incoming backgrounds, captured by ChangeBackground for
	/// UpdateAlpha to fade.
	/// </summary>
	private Renderer[] oldBgs;
	private Renderer[] newBgs;
	
	public GameObject water;
	
	private GameLogic gameLogic;
	
	public GameObject desertBuldings;
	
	int iCurrentDifficulty;
    /// <summary>
    /// Number of QTE chunks built since the last HandleReplacePlatform, which sets it to 1;
    /// GenerateQtePlatform uses it to tell the first piece from later ones.
    /// </summary>
    int iQteRoadCount;

	bool bInForceShapeShife = false;
	/// <summary>
	/// Shape-shift chunks built so far; 0 makes the next FixedUpdate clear the track and build the
	/// first one.
	/// </summary>
	int iShapeShiftPlatformCount = 0;
	GameObject shiftGo;

	private float qteforwardoffset = 2.5f;
	
	/// <summary>
	/// iPlatformType chooses what FixedUpdate spawns now; iPlatformMode is the base mode, adventure
	/// or endless, that QTE, boss and shape-shift phases return to. The tutorial sets type TUTORIAL
	/// but mode ADVENTRUE.
	/// </summary>
	int iPlatformType = 0;
	int iPlatformMode = 0;
	const int PLATFORM_ENDLESS 		= 1;	
	static int PLATFORM_ADVENTRUE 	= 0;
	const int PLATFORM_TUTORIAL 	= 2;
	const int PLATFORM_FORCESHIFT 	= 3;
	const int PLATFORM_QTE 			= 4;
	const int PLATFORM_BOSS			= 5;

	bool bInBossMode = false;
	/// <summary>
	/// When true the tutorial spawns random filler chunks; HandleEndTutorialLoop or a finished boss
	/// clears it so the next spawn is the next tutorial step, after which GenerateTutorialPlatform
	/// sets it again.
	/// </summary>
	bool bNeedLoopPlatform = true; // for control player to repetitive 
	bool bInQteMode = false;
	/// <summary>
	/// Road collider of the opening tutorial chunk, widened leftward on each tutorial spawn.
	/// </summary>
	BoxCollider firstCollider;
	int testcount;

	BoxCollider qteBoxcollider;
	/// <summary>
	/// Scratch size and center used while resizing colliders.
	/// </summary>
	Vector3 boxsize = Vector3.zero;
	Vector3 offset = Vector3.zero;
	Vector3 qteBoxSize;
	Vector3 qteBoxoffset;
	/// <summary>
	/// Position of the first QTE chunk, set by HandleReplacePlatform and read through
	/// GetQtePlatformPos.
	/// </summary>
	Vector3 qteFirstPlatformPos;
	public void SetRunner(GameObject value)
	{
		runner = value;
	}

	public GameObject GetRunner()
	{
		return runner;
	}

	/// <summary>
	/// Endless difficulty levels; GeneratePlatform raises iCurrentDifficulty by one per finished
	/// order and stops at 5.
	/// </summary>
	static int ENDLESS_DIFFICULTY_1 = 1;
	static int ENDLESS_DIFFICULTY_2 = 2;
	static int ENDLESS_DIFFICULTY_3 = 3;
	static int ENDLESS_DIFFICULTY_4 = 4;
	static int ENDLESS_DIFFICULTY_5 = 5;

	/// <summary>
	/// Inclusive id ranges for endless chunks, loaded as endless/endless plus the id: easy 11 to
	/// 30, middle 31 to 50, hard 51 to 70, with separate ranges below for boss, bianshen and xue
	/// ids.
	/// </summary>
	static int endless_easy_trunk_min_id    = 11;
	static int endless_easy_trunk_max_id    = 30;
	 
	static int endless_middle_trunk_min_id  = 31;
	static int endless_middle_trunk_max_id  = 50;

	static int endless_hard_trunk_min_id    = 51;
	static int endless_hard_trunk_max_id    = 70;

	public static int endless_boss_min_id			= 1101;
	public static int endless_boss_max_id			= 1109;

	static int endless_bianshen_min_id		= 1201;
	static int endless_bianshen_max_id		= 1204;

	static int endless_xue_min_id		    = 1301;
	static int endless_xue_max_id			= 1302;
	int sceneLoopCount = 0;
	/// <summary>
	/// Registers nine event handlers, which OnDestroy removes again, and sets the starting type and
	/// mode from GameState; the tutorial check comes last so it overrides the adventure or endless
	/// choice.
	/// </summary>
	void Start() {
		iCongraIndex = UnityEngine.Random.Range(2, 4);
		GameEventManager.EndTutorialLoop += HandleEndTutorialLoop;
		GameEventManager.EnterQteMode += HandleEnterQteMode;
		GameEventManager.ExitQteMode += HandleExitQteMode;

		GameEventManager.ReplacePlatform += HandleReplacePlatform;
		GameEventManager.ShapeShiftReplacePlatform += HandleShapeShiftReplacePlatform;

		GameEventManager.EnterBossMode += HandleEnterBossMode;
		GameEventManager.ExitBossMode += HandleExitBossMode;
		GameEventManager.ReplaceBossPlatform += HandleReplaceBossPlatform;

		GameEventManager.TransformIntoOther += HandleTransformIntoOther;
		if(GameState.isAdventureMode && !GameState.isEndlessInAdventrue)
		{
			iPlatformType = PLATFORM_ADVENTRUE;
			iPlatformMode = PLATFORM_ADVENTRUE;
		}
		else
		{	
			iPlatformType = PLATFORM_ENDLESS;
			iPlatformMode = PLATFORM_ENDLESS;
		}
		
		if(GameState.isTutorialMode)
		{	
			iPlatformType 	= PLATFORM_TUTORIAL;
			iPlatformMode 	= PLATFORM_ADVENTRUE;
		}
	}
	
	/// <summary>
	/// Replaces the runner with another character prefab at the same position. Ids 1 to 4 set
	/// Runner.id to a fixed name; any other id keeps the current Runner.id, so the same character
	/// is reloaded.
	/// </summary>
	void HandleTransformIntoOther(int id)
	{
		if(id == 1)
		{
			Runner.id = "Feifei";
		}
		else if(id == 2)
		{
			Runner.id = "Bobe";
		}
		else if(id == 3)
		{
			Runner.id = "Slowpoke";
		}
		else if (id == 4)
		{
			Runner.id = "StrongPig";
		}
		Debug.Log("HandleTransformIntoOther "+id);
		// Read before Destroy so the new instance appears where the old one stood; Unity defers
		// the actual destruction to the end of the frame.
		Vector3 prevPosition = runner.transform.position;
	    Destroy(runner);
		runner = null;
		// Records the character in use before the swap, then stores the new id.
		GameState.iCharacterBeforeSwitch = GameState.iCurrentCharacter;
		GameState.iCurrentCharacter = id;
        UnityEngine.Object charactor = Resources.Load("Characters/"+Runner.id);
        if (charactor != null) {
			// The swapped-in runner is a fresh instance, so it is told to start running one
			// coroutine step later.
			runner = (GameObject) Instantiate(charactor);
            runner.transform.position = prevPosition;
            charactor = null;
			StartCoroutine(MakeRunnerStart());
        }
        else {
            Debug.LogWarning("Character prefab which is named " + this.name + " can be found.");
        }
	}
	/// <summary>
	/// Waiting 0.01 s moves the calls to a later frame, by which time Unity has initialised the
	/// newly instantiated runner's components.
	/// </summary>
	IEnumerator MakeRunnerStart()
	{

        yield return new WaitForSeconds(0.01f);
        runner.GetComponent<ActionCtrl>().StartRun();
		runner.GetComponent<Runner>().CallGamestart();
	}
	/// <summary>
	/// A boss replacement is the same reset as a QTE replacement: clear the track and put a QTE
	/// chunk under the runner.
	/// </summary>
	void HandleReplaceBossPlatform()
	{
		HandleReplacePlatform();
	}

	/// <summary>
	/// Ends a boss fight: restores the base mode and scene music, and counts one boss kill toward
	/// the kill-boss achievement and, when that daily task exists, toward the daily task.
	/// </summary>
	void HandleExitBossMode()
	{
		iPlatformType = iPlatformMode;
        SoundManager.PlayGameBgSound(iCurrentGameScene);
		bInBossMode = false;
        
        AchievementsAttribute achAttr = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_KILL_BOSS);
        achAttr.currentCount++;
        achAttr.SaveAttribute();

        DailyTaskAttribute dailyTaskAttr = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_KILL_6_BOSS);
        if(dailyTaskAttr != null)
        {
	        dailyTaskAttr.currentCount++;
	        dailyTaskAttr.SaveAttribute();
		}
		// iPlatformMode is ADVENTRUE in the tutorial, so the tutorial type is put back here, and
		// looping is switched off so the next spawn is the next tutorial step.
		if(GameState.isTutorialMode)
		{
			iPlatformType = PLATFORM_TUTORIAL;
			bNeedLoopPlatform = false;
		}
	}

	/// <summary>
	/// While in boss mode FixedUpdate extends the track with QTE chunks.
	/// </summary>
	void HandleEnterBossMode()
	{
		Debug.Log("HandleEnterBossMode");
		iPlatformType = PLATFORM_BOSS;
		bInBossMode = true;
	}

	/// <summary>
	/// Maps iCurrentGameScene 1 to 6 to that scene's shape-shift name array; any other value leaves
	/// the previous choice in place, or null if none was ever set.
	/// </summary>
	void GetShapeShiftReplacePlatform()
	{
		if(iCurrentGameScene == 1)
		{
			strShapeShiftTrunks = strShapeShiftForestTrunks;
		}
		else if(iCurrentGameScene == 2)
		{
			strShapeShiftTrunks = strShapeShiftDesertTrunks;
		}
		else if(iCurrentGameScene == 3)
		{
			strShapeShiftTrunks = strShapeShiftDungeonTrunks;
		}
		else if(iCurrentGameScene == 4)
		{
			strShapeShiftTrunks = strShapeShiftPalaceTrunks;
		}
		else if(iCurrentGameScene == 5)
		{
			strShapeShiftTrunks = strShapeShiftPalaceOutTrunks;
		}
		else if(iCurrentGameScene == 6)
		{
			strShapeShiftTrunks = strShapeShiftIceTrunks;
		}
	}

	/// <summary>
	/// Only flags the mode; the next FixedUpdate sees a count of 0 and rebuilds the track through
	/// GenerateFirstShapeShiftPlatform.
	/// </summary>
	void HandleShapeShiftReplacePlatform()
	{

		Debug.Log("HandleShapeShiftReplacePlatform");
		bInForceShapeShife = true;
		iShapeShiftPlatformCount = 0;
		iPlatformType = PLATFORM_FORCESHIFT;
	}

	/// <summary>
	/// Clears the whole track and builds the scene's shape-shift chunk with its left end 0.5 behind
	/// the runner.
	/// </summary>
	private void GenerateFirstShapeShiftPlatform()
	{
		iShapeShiftPlatformCount = 0;
		if(platformList != null)
		{
			// Zeroes the camera's yaw so the rebuilt track is seen straight on.
			UnityEngine.Vector3 tempV3 = UnityEngine.Camera.main.transform.localEulerAngles;
			tempV3.y = 0;
			UnityEngine.Camera.main.transform.localEulerAngles = tempV3;
			
			// Destroy is deferred to the end of the frame, so childCount stays fixed and every
			// child is visited; the list entries are then removed from the back.
			for (int i = 0; i < this.transform.childCount; i++)
			{
				var child = transform.GetChild(i).gameObject;
				Destroy(child);
				child = null;

			}
			for (int i = platformList.Count - 1; i >= 0; i--)
			{
				GameObject temp = platformList[i];
				platformList.RemoveAt(i);
				Destroy(temp);
				temp = null;
			}
			Debug.Log("GenerateFirstShapeShiftPlatform ");
			GetShapeShiftReplacePlatform();
			string path = "bianshenroads/"+strShapeShiftTrunks[iShapeShiftPlatformCount];

			GameObject go = null;
	            UnityEngine.Object trunk1 = Resources.Load(path);
	            go = (GameObject) Instantiate(trunk1);
	            trunk1 = null;
			go.transform.parent = this.transform;
			go.transform.position = Vector3.zero;
			go.transform.eulerAngles = new Vector3(0, 0, 0);
			go.transform.localScale = Vector3.one;
			
			Transform left = go.transform.FindChild("leftend");
			Transform right = go.transform.FindChild("rightend");
			
			Vector3 position = Vector3.zero;
			// With no rotation and unit scale the left end sits at chunk x plus
			// left.localPosition.x, so this puts it 0.5 behind the runner. Example: runner x 100
			// and leftend local -8 give chunk x 107.5 and a left end at 99.5.
			position.x = runner.transform.position.x-left.localPosition.x-0.5f;
			go.transform.position = position;
			
			// With rightend local 40, that example gives a right edge of 147.5.
			currentRightMost = go.transform.position.x + right.localPosition.x;
			Debug.Log(" HandleReplacePlatform runnerPosition x "+runnerPosition.x +" forward "+qteforwardoffset + " right most "+currentRightMost);
			platformList.Add(go);	
			// Count 1 makes the next FixedUpdate call GenerateShapeShiftPlatform, which ends the
			// phase once the single-entry array is used up.
			iShapeShiftPlatformCount++;
		}
	}

	/// <summary>
	/// Discards the whole track and lays one QTE chunk whose origin is at the runner's x, resetting
	/// the QTE counter so GenerateQtePlatform treats every later piece as a follow-on.
	/// </summary>
	void HandleReplacePlatform() {
		
		Debug.Log("HandleReplacePlatform");
		if(platformList != null)
		{
			UnityEngine.Vector3 tempV3 = UnityEngine.Camera.main.transform.localEulerAngles;
			tempV3.y = 0;
			UnityEngine.Camera.main.transform.localEulerAngles = tempV3;
			
			for (int i = 0; i < this.transform.childCount; i++)
			{
				var child = transform.GetChild(i).gameObject;
				Destroy(child);
				child = null;

			}
			for (int i = platformList.Count - 1; i >= 0; i--)
			{
				GameObject temp = platformList[i];
				platformList.RemoveAt(i);
				Destroy(temp);
				temp = null;
			}

			string path = "guankav3/qte";

			GameObject go = null;
	            UnityEngine.Object trunk1 = Resources.Load(path);
	            go = (GameObject) Instantiate(trunk1);
	            trunk1 = null;
			go.transform.parent = this.transform;
			go.transform.position = Vector3.zero;
			go.transform.eulerAngles = new Vector3(0, 0, 0);
			go.transform.localScale = Vector3.one;
			
			Transform left = go.transform.FindChild("leftend");
			Transform right = go.transform.FindChild("rightend");
			
			Vector3 position = Vector3.zero;
			// The chunk origin, not its left end, is put under the runner here.
			position.x = runner.transform.position.x;
			go.transform.position = position;
			
			// The edge is taken from the local right end, so chunks added by GenerateQtePlatform
			// start where this one ends.
			currentRightMost = position.x + right.localPosition.x;
			qteFirstPlatformPos = position;
			iQteRoadCount = 0;
			platformList.Add(go);	
			iQteRoadCount++;
			// Hands the runner back to physics so it is moved by the rigidbody again.
			runner.rigidbody.isKinematic = false;
		}
	}
	
	/// <summary>
	/// Returns to the base mode; in the tutorial that is ADVENTRUE, not TUTORIAL.
	/// </summary>
	void HandleExitQteMode() {
		bInQteMode = false;
		iPlatformType = iPlatformMode;
	}
	
	/// <summary>
	/// FixedUpdate then extends the track with QTE chunks instead of the mode's own chunks.
	/// </summary>
	void HandleEnterQteMode() {
		iPlatformType = PLATFORM_QTE;
	}
	/// <summary>
	/// Step 5 ends the tutorial: level 2 is unlocked if it was not already, the runner is sent to
	/// the level scene and the base mode restored. Any other step turns looping off so the next
	/// spawn is the next tutorial chunk, and moves and zooms the camera.
	/// </summary>
	void HandleEndTutorialLoop(int step)
	{
		
		if(step == 5) // 5 is the max tutorial trunk
		{
			if(GameData.iCurrentMaxGuanka < 2)
			{
				GameData.iCurrentMaxGuanka = 2;
			}
			runner.GetComponent<ActionCtrl>().GotoLevelScene();
			GameState.isTutorialMode = false;
			iPlatformType = iPlatformMode;
		}
		else
		{
			bNeedLoopPlatform = false;
			CameraTrack cameraTrack = Camera.main.GetComponent<CameraTrack>();
	        cameraTrack.RotateCamera(0.1f, 0, 0, 0.6f);
	        cameraTrack.MoveCameraY(0.9f, -2.5f, 0.6f, 0);
	        Camera.main.GetComponent<CameraTrick>().ZoomOut(0.6f, 20);
		}
	}
	
	/// <summary>
	/// GameEventManager's events are reached through the type, so without removing these handlers
	/// they would keep being called on this destroyed object.
	/// </summary>
	void OnDestroy(){
		GameEventManager.EndTutorialLoop -= HandleEndTutorialLoop;
		GameEventManager.EnterQteMode -= HandleEnterQteMode;
		GameEventManager.ExitQteMode -= HandleExitQteMode;
		GameEventManager.ReplacePlatform -= HandleReplacePlatform;
		GameEventManager.ShapeShiftReplacePlatform -= HandleShapeShiftReplacePlatform;
		GameEventManager.EnterBossMode -= HandleEnterBossMode;
		GameEventManager.ExitBossMode -= HandleExitBossMode;
		GameEventManager.ReplaceBossPlatform -= HandleReplaceBossPlatform;
		GameEventManager.TransformIntoOther -= HandleTransformIntoOther;

		// A tutorial left by destroying the generator is marked finished.
		if(GameState.isTutorialMode)
		{
			GameState.isTutorialMode = false;
		}
		for (int i = 0; i < platformList.Count; i++)
		{
			GameObject temp = platformList[i];
			platformList.Remove(temp);
			temp = null;
		}
	}

	/// <summary>
	/// Builds the next endless chunk id list for a difficulty: the first few ids of
	/// MathUitl.BuildRandomSequence over a difficulty-dependent range, then special ids drawn from
	/// the boss and bianshen ranges, with a xue id always last. Any other difficulty returns null.
	/// </summary>
	private int[] GenerateEndlessTrunkOrder(int diff_level)
	{
		int[] result = null;


		if (diff_level == ENDLESS_DIFFICULTY_1)
		{
			// Difficulty 1: three easy ids, a bianshen id from 1201 to 1204 and a xue id from 1301
			// to 1302; the +1 is needed because the integer Random.Range excludes its maximum.
			// Example result: {17, 24, 12, 1203, 1301}.
			int[] order = MathUitl.BuildRandomSequence(endless_easy_trunk_min_id, endless_easy_trunk_max_id);
			result = new int[5];
			result[0] = order[0];
			result[1] = order[1];
			result[2] = order[2];
			result[3] = UnityEngine.Random.Range(endless_bianshen_min_id,endless_bianshen_max_id+1);
			result[4] = UnityEngine.Random.Range(endless_xue_min_id,endless_xue_max_id+1);
		}
		else if (diff_level == ENDLESS_DIFFICULTY_2)
		{
			// Difficulty 2: three middle ids, a boss id from 1101 to 1109, and a xue id.
			int[] order = MathUitl.BuildRandomSequence(endless_middle_trunk_min_id, endless_middle_trunk_max_id);
			result = new int[5];
			result[0] = order[0];
			result[1] = order[1];
			result[2] = order[2];
			result[3] = UnityEngine.Random.Range(endless_boss_min_id,endless_boss_max_id+1);
			result[4] =  UnityEngine.Random.Range(endless_xue_min_id,endless_xue_max_id+1);
		}
		else if (diff_level == ENDLESS_DIFFICULTY_3)
		{
			// Difficulty 3: three ids from 11 to 50, then half the time a bianshen id before the
			// xue id, giving 4 or 5 entries.
			int[] order = MathUitl.BuildRandomSequence(endless_easy_trunk_min_id, endless_middle_trunk_max_id);
			float valueR = UnityEngine.Random.value;
			if(valueR < 0.5)
			{
				result = new int[4];
				result[0] = order[0];
				result[1] = order[1];
				result[2] = order[2];
				result[3] = UnityEngine.Random.Range(endless_xue_min_id,endless_xue_max_id+1);
			}
			else{
				result = new int[5];
				result[0] = order[0];
				result[1] = order[1];
				result[2] = order[2];
				result[3] = UnityEngine.Random.Range(endless_bianshen_min_id,endless_bianshen_max_id+1);
				result[4] =  UnityEngine.Random.Range(endless_xue_min_id,endless_xue_max_id+1);
			}
		}
		else if (diff_level == ENDLESS_DIFFICULTY_4)
		{
			// Difficulty 4: five ids from 31 to 70, then half the time a boss id before the xue
			// id, giving 6 or 7 entries.
			int[] order = MathUitl.BuildRandomSequence(endless_middle_trunk_min_id, endless_hard_trunk_max_id);
			float valueR = UnityEngine.Random.value;
			if(valueR < 0.5)
			{
				result = new int[6];
				result[0] = order[0];
				result[1] = order[1];
				result[2] = order[2];
				result[3] = order[3];
				result[4] = order[4];
				result[5] = UnityEngine.Random.Range(endless_xue_min_id,endless_xue_max_id+1);
			}
			else{
				result = new int[7];
				result[0] = order[0];
				result[1] = order[1];
				result[2] = order[2];
				result[3] = order[3];
				result[4] = order[4];
				result[5] = UnityEngine.Random.Range(endless_boss_min_id,endless_boss_max_id+1);
				result[6] = UnityEngine.Random.Range(endless_xue_min_id,endless_xue_max_id+1);
			}
		}
		else if (diff_level == ENDLESS_DIFFICULTY_5)
		{
			// Difficulty 5: always 8 entries, either seven ids then xue, or a bianshen id placed
			// fourth among six ids with xue last.
			int[] order = MathUitl.BuildRandomSequence(endless_middle_trunk_min_id, endless_hard_trunk_max_id);
			float valueR = UnityEngine.Random.value;
			if(valueR < 0.5)
			{
				result = new int[8];
				result[0] = order[0];
				result[1] = order[1];
				result[2] = order[2];
				result[3] = order[3];
				result[4] = order[4];
				result[5] = order[5];
				result[6] = order[6];
				result[7] = UnityEngine.Random.Range(endless_xue_min_id,endless_xue_max_id+1);
			}
			else{
				result = new int[8];
				result[0] = order[0];
				result[1] = order[1];
				result[2] = order[2];
				result[3] = UnityEngine.Random.Range(endless_bianshen_min_id,endless_bianshen_max_id+1);
				result[4] = order[3];
				result[5] = order[4];
				result[6] = order[5];
				result[7] = UnityEngine.Random.Range(endless_xue_min_id,endless_xue_max_id+1);
			}
		}

		return result;
	}

	/// <summary>
	/// Turns a scene's number order into indices of its name table. Three coin flips pick one of
	/// two easy, normal and hard orders (desert always uses its first normal order); bFirst or
	/// iSceneId 0 or 1 takes the easy one, 2 the normal one, anything else the hard one.
	/// </summary>
	private int[] GenerateRandomTrunkOrder(int iScene, int iSceneId, bool bFirst=false)
	{
		Debug.Log("GenerateRandomTrunkOrder called "+iScene + "  ");
		int[] combie = null;
		string[] currentArray = null;
		int[] easyOrder = null;
		int[] normalOrder = null;
		int[] hardOrder = null;
		
		float value1 = UnityEngine.Random.value;
		float value2 = UnityEngine.Random.value;
		float value3 = UnityEngine.Random.value;
		
		if(iScene == 1)
		{
			if (value1 < 0.5f)
			{
				easyOrder = forestEasyTrunkOrder1;
			}
			else
			{
				easyOrder = forestEasyTrunkOrder2;
			}
			
			if (value2 < 0.5f)
			{
				normalOrder = forestNormalTrunkOrder1;
			}
			else
			{
				normalOrder = forestNormalTrunkOrder2;
			}
			
			if (value3 < 0.5f)
			{
				hardOrder = forestHardTrunkOrder1;
			}
			else
			{
				hardOrder = foresthardTrunkOrder2;
			}
			currentArray = strForestTrunkArray;
		}
		else if(iScene ==2)
		{		
			if (value1 < 0.5f)
			{
				easyOrder = desertEasyTrunkOrder1;
			}
			else
			{
				easyOrder = desertEasyTrunkOrder2;
			}
			normalOrder = desertNormalTrunkOrder1;
			if (value3 < 0.5f)
			{
				hardOrder = desertHardTrunkOrder1;
			}
			else
			{
				hardOrder = desertHardTrunkOrder2;
			}
			currentArray = strDesertTrunkArray;
		}
		else if(iScene ==3)
		{		
			if (value1 < 0.5f)
			{
				easyOrder = dungeonEasyTrunkOrder1;
			}
			else
			{
				easyOrder = dungeonEasyTrunkOrder2;
			}
			
			if (value2 < 0.5f)
			{
				normalOrder = dungeonNormalTrunkOrder1;
			}
			else
			{
				normalOrder = dungeonNormalTrunkOrder2;
			}
			
			if (value3 < 0.5f)
			{
				hardOrder = dungeonHardTrunkOrder1;
			}
			else
			{
				hardOrder = dungeonHardTrunkOrder2;
			}
			currentArray = strDungeonTrunkArray;
		}
		else if(iScene ==4)
		{	
			
			if (value1 < 0.5f)
			{
				easyOrder = palaceEasyTrunkOrder1;
			}
			else
			{
				easyOrder = palaceEasyTrunkOrder2;
			}
			
			if (value2 < 0.5f)
			{
				normalOrder = palaceNormalTrunkOrder1;
			}
			else
			{
				normalOrder = palaceNormalTrunkOrder2;
			}
			
			if (value3 < 0.5f)
			{
				hardOrder = palaceHardTrunkOrder1;
			}
			else
			{
				hardOrder = palaceHardTrunkOrder2;
			}
			currentArray = strPalaceTrunkArray;
		}
		else if(iScene ==5)
		{	
			
			if (value1 < 0.5f)
			{
				easyOrder = palaceOutEasyTrunkOrder1;
			}
			else
			{
				easyOrder = palaceOutEasyTrunkOrder2;
			}
			
			if (value2 < 0.5f)
			{
				normalOrder = palaceOutNormalTrunkOrder1;
			}
			else
			{
				normalOrder = palaceOutNormalTrunkOrder2;
			}
			
			if (value3 < 0.5f)
			{
				hardOrder = palaceOutHardTrunkOrder1;
			}
			else
			{
				hardOrder = palaceOutHardTrunkOrder2;
			}
			currentArray = strPalaceoutTrunkArray;
		}
		else if(iScene ==6)
		{	
			
			if (value1 < 0.5f)
			{
				easyOrder = iceworldEasyTrunkOrder1;
			}
			else
			{
				easyOrder = iceworldEasyTrunkOrder2;
			}
			
			if (value2 < 0.5f)
			{
				normalOrder = iceWorldNormalTrunkOrder1;
			}
			else
			{
				normalOrder = iceWorldNormalTrunkOrder2;
			}
			
			if (value3 < 0.5f)
			{
				hardOrder = iceworldHardTrunkOrder1;
			}
			else
			{
				hardOrder = iceworldHardTrunkOrder2;
			}
			currentArray = strIceworldTrunkArray;
		}
		
		
		// For an iScene outside 1 to 6 no order is chosen, combie stays null and reading its
		// Length below throws.
		if (bFirst)
		{
			combie = easyOrder;
		}
		else
		{
			if(iSceneId == 1 || iSceneId == 0)
			{
				combie = easyOrder;
			}
			else if (iSceneId == 2)
			{
				combie = normalOrder;
			}
			else
			{
				combie = hardOrder;
			}
		}
		
		// Each number is padded to two digits and every name containing it adds its index, so one
		// number can add several indices and a number with no match adds none. Forest order {2,
		// 13, 3, ...} starts 1, 14, 2: 02 is ForestTrunk02 at index 1 and 13 is ForestTrunk13 at
		// index 14.
		List<int> resultArray = new List<int>();	
		for (int i = 0; i < combie.Length; i++)
		{
			string numberString = combie[i].ToString().PadLeft(2 , '0');
			for (int j = 0; j < currentArray.Length; j++)
			{
				if (currentArray[j].Contains(numberString))
				{
					resultArray.Add(j);
				}
			}
		}
		int[] theResult = resultArray.ToArray();
		return theResult;
	}
	
	

	// The level's last chunk is behind the runner: the level is won, and the result screen shows it.
	public void CompleteCurrentScene()
	{
		GameState.isAdventrueLevelDone = true;
		Application.LoadLevel("AdvenResultScene");
	}

	/// <summary>
	/// Runs the track once per physics step: spawn according to the current type, then cull chunks
	/// behind the runner.
	/// </summary>
	void FixedUpdate() {
		// Nothing happens until OnGameStartState or SetRunner supplies a runner, nor after
		// RemoveRunner.
		if(!runner)
		{
			return;
		}
		runnerPosition = runner.transform.position;
		if(iPlatformType == PLATFORM_TUTORIAL)
		{
			if(runnerPosition.x + forwardOffset > currentRightMost)
			{
				GenerateTutorialPlatform();
			}
		}
		else if(iPlatformType == PLATFORM_ADVENTRUE)
		{
			// Adventure spawns advance the index even after the order is used up, since
			// GenerateAdventurePlatform just returns then; the level counts as done once the index
			// is past the end, the runner has passed the last chunk's right end and is not dead.
			if(runnerPosition.x + forwardOffset > currentRightMost )
			{
			 	GenerateAdventurePlatform();
			 	iCurrentTrunkIndex++;
			}
			if(runnerPosition.x > currentRightMost && iCurrentTrunkIndex >= iCurrentTrunkOrder.Length && !runner.GetComponent<Runner>().IsStated(RunnerState.Dead))
			{
				CompleteCurrentScene();
			}
		}
		else if(iPlatformType == PLATFORM_ENDLESS)
		{
			// GeneratePlatform wraps the index back to 0 when the order runs out, so endless play
			// keeps spawning.
			if(runnerPosition.x + forwardOffset > currentRightMost )
			{
			 	GeneratePlatform();
			 	iCurrentTrunkIndex++;
			}
		}
		else if(iPlatformType == PLATFORM_QTE)
		{
			if(runnerPosition.x + forwardOffset > currentRightMost)
			{
				GenerateQtePlatform();
			}
		}
		else if(iPlatformType == PLATFORM_FORCESHIFT)
		{
			// Shape-shift spawning ignores distance: the first step rebuilds the track, and the
			// next one ends the phase once the names are used up.
			if(iShapeShiftPlatformCount == 0)
			{
				GenerateFirstShapeShiftPlatform();
			}
			else {
				GenerateShapeShiftPlatform();
			}
		}
		else if (iPlatformType == PLATFORM_BOSS)
		{
			// Boss fights run on the same QTE chunks.
			if(runnerPosition.x + forwardOffset > currentRightMost )
			{
				GenerateQtePlatform();
			}
		}				
		
		// Culling compares each chunk's right end with the runner; null entries are chunks already
		// destroyed elsewhere. In the tutorial only tutor and xunhuan chunks are removed, so the
		// start chunk and QTE chunks stay.
		for (int i = 0; i < platformList.Count; i++)
		{
			GameObject temp = platformList[i];

            if (temp == null)
            {
                continue;
            }
            
		    Transform right = temp.transform.FindChild("rightend");
			if(right.position.x + removeDistance < runnerPosition.x )
			{
				if(GameState.isTutorialMode)
				{
					if(temp.name.Contains("xunhuan")||temp.name.Contains("tutor") )
					{
						platformList.RemoveAt(i);
						Destroy(temp);
						temp = null;
					}
				}
				else {
					platformList.RemoveAt(i);
					Destroy(temp);
					temp = null;
				}
			}
		}
	}
	
	/// <summary>
	/// Adds one tutorial chunk: a random filler while bNeedLoopPlatform is set, otherwise the next
	/// step from iCurrentTrunkOrder, after which looping resumes. Nothing is added once the order
	/// is used up.
	/// </summary>
	private void GenerateTutorialPlatform()
	{
		if(iCurrentTrunkIndex > iCurrentTrunkOrder.Length - 1)
		{
			return;
		}

		GameObject go = null;
		if(bNeedLoopPlatform)
		{	
			// Random.Range(0, 5) yields 0 to 4, covering all five filler names.
			int rindex= UnityEngine.Random.Range(0,5);
			string path = "guankav3/"+strTutorialLoopTrunks[rindex];
			go = (GameObject) Instantiate(Resources.Load(path, typeof(GameObject)));

		}
		else
		{
			string path = "guankav3/"+strCurrentAdventureTrunkArray[iCurrentTrunkOrder[iCurrentTrunkIndex]];
			Debug.Log("GenerateTutorialPlatform "+path);
			go = (GameObject) Instantiate(Resources.Load(path, typeof(GameObject)));
			iCurrentTrunkIndex++;
			bNeedLoopPlatform = true;
		}

		// Each tutorial spawn stretches the opening chunk's road collider 40 units to the left:
		// size grows by 40 and the center moves by -20, so the left edge moves 40 left while the
		// right edge stays. Example: size 10, center 0 spans -5 to 5; after one spawn size 50,
		// center -20 spans -45 to 5.
		if(firstCollider != null)
		{
			if(firstCollider.size.x >0)
			{
				boxsize = firstCollider.size;
				offset  = firstCollider.center;
				
				boxsize.x +=40;
				offset.x -=20;
				
				firstCollider.size   = boxsize;
				firstCollider.center = offset;
			}
		}
		
		go.transform.parent = this.transform;
		go.transform.position = Vector3.zero;
		go.transform.eulerAngles = new Vector3(0, 0, 0);
		go.transform.localScale = Vector3.one;
		
		Transform left = go.transform.FindChild("leftend");
		Transform right = go.transform.FindChild("rightend");
		
		Vector3 position = Vector3.zero;
		// The chunk sits at the world origin first, so its left end's world x is its offset;
		// shifting by currentRightMost minus that puts the left end on the current edge. Example:
		// edge 50, leftend at -10 and rightend at 30 give chunk x 60 and a new edge of 90.
		position.x = currentRightMost-left.position.x;
		go.transform.position = position;
		
		// Both end markers have moved with the chunk, so their difference is the chunk's width.
		currentRightMost = currentRightMost + (right.position.x - left.position.x);
		
		platformList.Add(go);
	}
	/// <summary>
	/// Position of the first QTE chunk, as stored by HandleReplacePlatform or by a first-piece
	/// GenerateQtePlatform.
	/// </summary>
	public Vector3 GetQtePlatformPos()
	{
		return qteFirstPlatformPos;
	}
	/// <summary>
	/// Appends one QTE chunk at the track edge. For follow-on pieces it switches off the road1
	/// colliders of earlier QTE chunks and widens the new chunk's road1 collider to 30 along x,
	/// centered according to road1's yaw.
	/// </summary>
	public void GenerateQtePlatform()
	{
		string path = "guankav3/qte";
		GameObject go = null;
        UnityEngine.Object trunk1 = Resources.Load(path);
        go = (GameObject) Instantiate(trunk1);
        trunk1 = null;
		go.transform.parent = this.transform;
		go.transform.position = Vector3.zero;
		go.transform.eulerAngles = new Vector3(0, 0, 0);
		go.transform.localScale = Vector3.one;
		
		Transform left = go.transform.FindChild("leftend");
		Transform right = go.transform.FindChild("rightend");
		
		Vector3 position = Vector3.zero;
		position.x = currentRightMost - left.position.x;
		go.transform.position = position;
		
		currentRightMost = currentRightMost + (right.position.x - left.position.x);
		platformList.Add(go);	
		iQteRoadCount++;
		// The count has already been incremented at this point: 1 is the first piece. After a
		// replace, which builds the first piece and sets the count to 1, the else branch handles
		// every piece built after it.
		if(iQteRoadCount == 1)
		{
			qteBoxcollider = go.transform.FindChild("road1").GetComponent<BoxCollider>();
			boxsize = qteBoxcollider.size;
			offset  = qteBoxcollider.center;
			qteFirstPlatformPos = position;
		}
		else if(iQteRoadCount > 0)
		{
			//取消前一个平台的碰撞盒
			for (int i = 0; i < this.transform.childCount-1; i++)
			{
				// The loop stops before the last child, which is the chunk just parented, so only
				// earlier chunks lose their road1 collider; instances match on qte because they
				// are named qte(Clone).
				GameObject tempGo = this.transform.GetChild(i).gameObject;
				if(tempGo != null)
				{
					if(tempGo.name.Contains("qte")) 
					{
						BoxCollider tempCollider = tempGo.transform.FindChild("road1").GetComponent<BoxCollider>();
						tempCollider.enabled = false; 
					}
				}
			}
			BoxCollider boxCollider = go.transform.FindChild("road1").GetComponent<BoxCollider>();
			Transform road1 = go.transform.FindChild("road1");
			boxsize = boxCollider.size;
			offset  = boxCollider.center;
			boxsize.x = 30;
			// A road1 yaw of 180 centers the collider half a chunk width to the right; any other
			// yaw centers it half a width plus 2 to the left. Example: leftend -5 and rightend 15
			// give 10 or -12.
			float s = road1.transform.localEulerAngles.y;
			if (Mathf.Approximately(s, -180)) {
				offset.x = (right.localPosition.x - left.localPosition.x) / 2;
			}
			else if (Mathf.Approximately(s, 180)) {
				offset.x = (right.localPosition.x - left.localPosition.x) / 2;

			}else
			{
				offset.x = -((right.localPosition.x - left.localPosition.x) / 2 + 2);
			}
			
			boxCollider.size   = boxsize;
			boxCollider.center = offset;
		}
	}

	/// <summary>
	/// Appends the next shape-shift chunk at the track edge or, once the scene's names are used up,
	/// ends the phase and returns to the base mode. With one name per scene, the first call after
	/// GenerateFirstShapeShiftPlatform ends it.
	/// </summary>
	private void GenerateShapeShiftPlatform()
	{
		
		GetShapeShiftReplacePlatform();
		if((iShapeShiftPlatformCount) > strShapeShiftTrunks.Length-1)
		{
			bInForceShapeShife = false;
			iPlatformType = iPlatformMode;
			return;
		}
		string path = "bianshenroads/"+strShapeShiftTrunks[iShapeShiftPlatformCount];
		UnityEngine.Object trunk = Resources.Load(path);
        GameObject go = (GameObject)Instantiate(trunk);
        trunk = null;
		// Asks Unity to free loaded assets that nothing references any more; the local reference
		// to the prefab is dropped first.
		Resources.UnloadUnusedAssets();

		go.transform.parent = this.transform;
		go.transform.position = Vector3.zero;
		go.transform.eulerAngles = new Vector3(0, 0, 0);
		go.transform.localScale = Vector3.one;

		Transform left = go.transform.FindChild("leftend");
		Transform right = go.transform.FindChild("rightend");

		Vector3 position = Vector3.zero;
		position.x = currentRightMost-left.position.x;
		go.transform.position = position;
		

		currentRightMost = currentRightMost + (right.position.x - left.position.x);

		platformList.Add(go);
		iShapeShiftPlatformCount++;
	}
	
	/// <summary>
	/// Appends the chunk at iCurrentTrunkOrder[iCurrentTrunkIndex] from the level's name table, so
	/// an order entry of 2 on level 3 loads guankav3/guanqia03-3, then retextures its flat road and
	/// pillars for the scene. Returns without spawning once the order is used up; FixedUpdate
	/// advances the index.
	/// </summary>
	private void GenerateAdventurePlatform()
	{
		if(iCurrentTrunkIndex > iCurrentTrunkOrder.Length - 1)
		{
			return;
		}
		string path = "guankav3/"+strCurrentAdventureTrunkArray[iCurrentTrunkOrder[iCurrentTrunkIndex]];
		
		UnityEngine.Object trunk = Resources.Load(path);
        GameObject go = (GameObject)Instantiate(trunk);
        trunk = null;
		Resources.UnloadUnusedAssets();

		go.transform.parent = this.transform;
		go.transform.position = Vector3.zero;
		go.transform.eulerAngles = new Vector3(0, 0, 0);
		go.transform.localScale = Vector3.one;

		Transform left = go.transform.FindChild("leftend");
		Transform right = go.transform.FindChild("rightend");

		Vector3 position = Vector3.zero;
		position.x = currentRightMost-left.position.x;
		go.transform.position = position;
		
		currentRightMost = currentRightMost + (right.position.x - left.position.x);

		platformList.Add(go);

		if(platformList != null && platformList.Count > 0)
		{
			StartCoroutine(LoadFlatRoadTexture(go));	
			StartCoroutine(LoadBingzhuTexture(go));	
		}
	}

	/// <summary>
	/// Appends the next endless chunk. When the order is used up it starts a new one: difficulty up
	/// by one and capped at 5, a new scene, a fresh order from GenerateEndlessTrunkOrder,
	/// retexturing, a background crossfade and new music.
	/// </summary>
	private void GeneratePlatform()
	{	
		int sceneLoopId = 0;
		if(iCurrentTrunkOrder != null && iCurrentTrunkIndex > iCurrentTrunkOrder.Length - 1)
		{
			iCurrentTrunkIndex = 0;
			iCurrentDifficulty ++;
			if(iCurrentDifficulty > ENDLESS_DIFFICULTY_5) iCurrentDifficulty = ENDLESS_DIFFICULTY_5;
			
			// Range(1, 7) gives scenes 1 to 6; the empty loop redraws until the scene differs from
			// the current one.
			int rand = UnityEngine.Random.Range(1,7);
			
			for ( ; iCurrentGameScene == rand; rand = UnityEngine.Random.Range(1,7)){}
			
			iCurrentGameScene = rand;
			iCurrentTrunkOrder = GenerateEndlessTrunkOrder(iCurrentDifficulty);
			
			// platformList[0] is the oldest live chunk; LoadRoadTexture writes shared materials,
			// so its new textures reach every chunk using the same materials.
			if(platformList != null && platformList.Count > 0)
			{
				GameObject firstGo = platformList[0];
				StartCoroutine(LoadRoadTexture(firstGo));					
			}
			StartCoroutine(ChangeBackground());
			
			GameState.iCurrentGameScene = iCurrentGameScene;
            SoundManager.PlayGameBgSound(iCurrentGameScene);
		}
			
		
		
		sceneLoopId = sceneLoopCount%2;

		GameObject go = null;
		string path  = null;
		// Endless ids map directly to prefab names, so id 1203 loads endless/endless1203.
		path = "endless/endless"+iCurrentTrunkOrder[iCurrentTrunkIndex];
		go = (GameObject) Instantiate(Resources.Load(path, typeof(GameObject)));
		StartCoroutine(LoadFlatRoadTexture(go));	
		StartCoroutine(LoadBingzhuTexture(go));	

		go.transform.parent = this.transform;
		go.transform.position = Vector3.zero;
		go.transform.eulerAngles = new Vector3(0, 0, 0);
		go.transform.localScale = Vector3.one;

		Transform left = go.transform.FindChild("leftend");
		Transform right = go.transform.FindChild("rightend");

		Vector3 position = Vector3.zero;
		position.x = currentRightMost-left.position.x;
		go.transform.position = position;
		
		currentRightMost = currentRightMost + (right.position.x - left.position.x);

		platformList.Add(go);
	}
	
	/// <summary>
	/// Returns the name table for adventure levels 1 to 32, or null for any other level.
	/// </summary>
	private string[] GetCurrentLevelTrunk(int level)
	{
		if(level == 1)
		{
			return strAdventureLevel1Trunks;
		}
		else if(level == 2)
		{
			return strAdventureLevel2Trunks;
		}
		else if(level == 3)
		{
			return strAdventureLevel3Trunks;
		}
		else if(level == 4)
		{
			return strAdventureLevel4Trunks;
		}
		else if(level == 5)
		{
			return strAdventureLevel5Trunks;
		}
		else if(level == 6)
		{
			return strAdventureLevel6Trunks;
		}
		else if(level == 7)
		{
			return strAdventureLevel7Trunks;
		}
		else if(level == 8)
		{
			return strAdventureLevel8Trunks;
		}
		else if(level == 9)
		{
			return strAdventureLevel9Trunks;
		}
		else if(level == 10)
		{
			return strAdventureLevel10Trunks;
		}
		else if(level == 11)
		{
			return strAdventureLevel11Trunks;
		}
		else if(level == 12)
		{
			return strAdventureLevel12Trunks;
		}
		else if(level == 13)
		{
			return strAdventureLevel13Trunks;
		}
		else if(level == 14)
		{
			return strAdventureLevel14Trunks;
		}
		else if(level == 15)
		{
			return strAdventureLevel15Trunks;
		}
		else if(level == 16)
		{
			return strAdventureLevel16Trunks;
		}
		else if(level == 17)
		{
			return strAdventureLevel17Trunks;
		}
		else if(level == 18)
		{
			return strAdventureLevel18Trunks;
		}
		else if(level == 19)
		{
			return strAdventureLevel19Trunks;
		}
		else if(level == 20)
		{
			return strAdventureLevel20Trunks;
		}
		else if(level == 21)
		{
			return strAdventureLevel21Trunks;
		}
		else if(level == 22)
		{
			return strAdventureLevel22Trunks;
		}
		else if(level == 23)
		{
			return strAdventureLevel23Trunks;
		}
		else if(level == 24)
		{
			return strAdventureLevel24Trunks;
		}
		else if(level == 25)
		{
			return strAdventureLevel25Trunks;
		}
		else if(level == 26)
		{
			return strAdventureLevel26Trunks;
		}
		else if(level == 27)
		{
			return strAdventureLevel27Trunks;
		}
		else if(level == 28)
		{
			return strAdventureLevel28Trunks;
		}
		else if(level == 29)
		{
			return strAdventureLevel29Trunks;
		}
		else if(level == 30)
		{
			return strAdventureLevel30Trunks;
		}
		else if(level == 31)
		{
			return strAdventureLevel31Trunks;
		}
		else if(level == 32)
		{
			return strAdventureLevel32Trunks;
		}
		return null;
	}

	/// <summary>
	/// Builds the Resources path of the scene's background prefab under scene bg/. The integer
	/// Random.Range(0, 1) only returns 0, so the first name of each list is used.
	/// </summary>
	private string GetRandomBgPath()
	{
		string bgName = string.Empty;
		if(iCurrentGameScene == 1)
		{
			string[] arr = {"Forest Background", "Forest Background1", "Forest Background2", "Forest Background3"};
			int index = UnityEngine.Random.Range(0, 1);
			bgName = arr[index];
		}
		else if(iCurrentGameScene == 2)
		{
			string[] arr = {"Desert Background", "Desert Background1", "Desert Background2"};
			int index = UnityEngine.Random.Range(0, 1);
			bgName = arr[index];
		}
		else if(iCurrentGameScene == 3)
		{
			string[] arr = {"Dungeon Background", "Dungeon Background1", "Dungeon Background2"};
			int index = UnityEngine.Random.Range(0, 1);
			bgName = arr[index];
		}
		else if(iCurrentGameScene == 4)
		{
			string[] arr = {"Palace Background"};
			bgName = arr[0];
		}
		else if(iCurrentGameScene == 5)
		{
			string[] arr = {"PalaceOut Background", "PalaceOut Background1", "PalaceOut Background2"};
			int index = UnityEngine.Random.Range(0, 1);
			bgName = arr[index];
		}
		else if(iCurrentGameScene == 6)
		{
			string[] arr = {"Snow Background", "Snow Background1"};
			int index = UnityEngine.Random.Range(0, 1);
			bgName = arr[index];
		}
		string bgPath = "scene bg/" + bgName;
		return bgPath;
	}


	/// <summary>
	/// Sets up a run: finds the runner by tag, chooses scene and chunk order for tutorial,
	/// adventure or endless play, loads the background and places the first chunk at the
	/// generator's origin. Relies on Start having set the type and on a GameLogic object existing
	/// in the scene.
	/// </summary>
	public void OnGameStartState() {
		runner = GameObject.FindWithTag(TagManager.Runner);
		
		if(runner != null)
		{
			runnerClass = runner.GetComponent<Runner>();
		}
		
		runnerPosition = runner.transform.position;
		
		if(GameState.isAdventureMode && !GameState.isEndlessInAdventrue)
		{	
			if(GameState.isTutorialMode)
			{
				iCurrentGameScene = 1;
				// The tutorial's order indexes strTutorialTrunks, and looping starts on so filler
				// comes before the first step.
				iCurrentTrunkOrder = AdventureLevelData.tutorialChunkOrder;
				
				strCurrentAdventureTrunkArray = strTutorialTrunks;
				bNeedLoopPlatform = true;

			}
			else {
				iCurrentGameScene = AdventureLevelData.iCurrentScene;
				iCurrentTrunkOrder = AdventureLevelData.iCurrentChunkOrder;
				strCurrentAdventureTrunkArray = GetCurrentLevelTrunk(AdventureLevelData.iCurrentLevel);
			}
		}
		else
		{
			if (GameData.bXMEanble)
			{
				// Endless play starts in the first scene of this sequence, at difficulty 1.
				iCurrentSceneOrder = MathUitl.BuildRandomSequence(1, 6);
			}
			else
			{
				iCurrentSceneOrder = MathUitl.BuildRandomSequence(1, 6);
			}
			
			iCurrentGameScene = iCurrentSceneOrder[0];			
			iCurrentTrunkOrder = GenerateEndlessTrunkOrder (ENDLESS_DIFFICULTY_1); 
		}
		
		
		GameObject go = null;
		
		StartCoroutine(LoadBg());
		
		if(GameState.isAdventureMode && !GameState.isEndlessInAdventrue)
		{
			if(GameState.isTutorialMode)
			{
				UnityEngine.Object trunk = Resources.Load("guankav3/"+strTutorialTrunks[0]);
				go = (GameObject)Instantiate(trunk);
				trunk = null;
				
				// Kept so GenerateTutorialPlatform can stretch this chunk's road collider on each
				// spawn.
				firstCollider = go.transform.FindChild("lukuai").GetComponent<BoxCollider>();
				
				StartCoroutine(LoadRoadTexture(go));
			}
			else
			{
				// Level n opens with entry n-1 of strAdventureDefaultTrunks.
				go = (GameObject)Instantiate(Resources.Load("guankav3/"+strAdventureDefaultTrunks[AdventureLevelData.iCurrentLevel - 1]));
				StartCoroutine(LoadRoadTexture(go));
			}
		}
		else
		{
			string path = null;
			// Endless play opens on a random chunk endless1 to endless4, as Range(1, 5) excludes
			// 5.
			int index = UnityEngine.Random.Range(1,5);
			path = "endless/endless"+index;
			go = (GameObject) Instantiate(Resources.Load(path, typeof(GameObject)));
			StartCoroutine(LoadRoadTexture(go));
			iCurrentDifficulty = ENDLESS_DIFFICULTY_1;
		}
		
		go.transform.parent = this.transform;
		go.transform.position = Vector3.zero;
		go.transform.eulerAngles = new Vector3(0, 0, 0);
		go.transform.localScale = Vector3.one;
		
		Transform left = go.transform.FindChild("leftend");
		Transform right = go.transform.FindChild("rightend");
		// The first chunk sits at the origin, so the track edge is simply its right end.
		currentRightMost = right.position.x;
		
		GameState.iCurrentGameScene = iCurrentGameScene;
        SoundManager.PlayGameBgSound(iCurrentGameScene);
		gameLogic = GameObject.Find("GameLogic").GetComponent<GameLogic>();
		platformList.Add(go);

		// Desert buildings are shown only in scene 2; ChangeBackground repeats this on each scene
		// change.
		if(iCurrentGameScene == 2)
		{
			desertBuldings.gameObject.SetActive(true);
		}
		else
		{
			desertBuldings.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Shows the hudie object only in scene 1 and puts the scene's background under the camera at
	/// zero local offset, keeping it as iCurrentBg for later crossfades.
	/// </summary>
	private IEnumerator LoadBg() {
		string bgPath = GetRandomBgPath();
		if(iCurrentGameScene != 1)
		{
			GameObject.Find("/hudie").SetActive(false);
		}else
		{
			GameObject.Find("/hudie").SetActive(true);
		}
		if(!bgPath.Equals(string.Empty))
		{
			UnityEngine.Object o = Resources.Load(bgPath);
			GameObject bg = (GameObject) Instantiate(o);
			bg.transform.parent = Camera.main.transform;
			bg.transform.localPosition = Vector3.zero;
			iCurrentBg = bg;
			o = null;
			Resources.UnloadUnusedAssets();
			yield return null;
		}
	}
	
	/// <summary>
	/// After 0.1 s sets the scene's texture on the chunk's lu_kuai child, or on the newest chunk
	/// when none is given.
	/// </summary>
	private IEnumerator LoadFlatRoadTexture(GameObject p=null)
	{
		yield return new WaitForSeconds(0.1f);
		GameObject platform = null;
		if (p != null)
		{
			platform = p;
		}
		else {
			platform = platformList[platformList.Count-1];
		}
		Transform fp = platform.transform.FindChild("lu_kuai");
		Texture2D flatTexture = null;
		
		if(fp != null)
		{
			if(iCurrentGameScene == 1)
			{
				flatTexture = (Texture2D) Resources.Load("roadtexture/lu_kuai-mori", typeof(Texture2D));
			}
			else if (iCurrentGameScene == 2)
			{
				flatTexture = (Texture2D) Resources.Load("roadtexture/lu_kuai-mori-red", typeof(Texture2D));
			}
			else if (iCurrentGameScene == 3)
			{
				flatTexture = (Texture2D) Resources.Load("roadtexture/lu_kuai-mori-blue", typeof(Texture2D));
			}else if (iCurrentGameScene == 4)
			{
				flatTexture = (Texture2D) Resources.Load("roadtexture/lu_kuai-mori-blue", typeof(Texture2D));
			}else if (iCurrentGameScene == 5)
			{
				flatTexture = (Texture2D) Resources.Load("roadtexture/lu_kuai-mori-red", typeof(Texture2D));
			}else if (iCurrentGameScene == 6)
			{
				flatTexture = (Texture2D) Resources.Load("roadtexture/lu_kuai-mori-ice", typeof(Texture2D));
			}
			// The texture goes into sharedMaterial, so every renderer sharing that material
			// changes with it, earlier chunks included.
			fp.renderer.sharedMaterial.mainTexture = flatTexture;
		}	
		
	}
	
	/// <summary>
	/// Same delay and shared-material write for pillar models found either at bingzhu_group/bingzhu
	/// or directly at bingzhu, using each one's polySurface1 child.
	/// </summary>
	private IEnumerator LoadBingzhuTexture(GameObject p=null)
	{
		yield return new WaitForSeconds(0.1f);
		GameObject platform = null;
		if (p != null)
		{
			platform = p;
		}
		else {
			platform = platformList[platformList.Count-1];
		}
		
		Transform fp = platform.transform.Find("bingzhu_group/bingzhu");
		Transform fp1 = platform.transform.Find("bingzhu");

		Texture2D bingzhuTexture = null;
		if(fp != null || fp1 != null)
		{
			if(iCurrentGameScene == 1)
			{
				bingzhuTexture = (Texture2D) Resources.Load("snowscene/road models/zhuzi-green", typeof(Texture2D));
			}
			else if (iCurrentGameScene == 2)
			{
				bingzhuTexture = (Texture2D) Resources.Load("snowscene/road models/zhuzi-red", typeof(Texture2D));
			}
			else if (iCurrentGameScene == 3)
			{
				bingzhuTexture = (Texture2D) Resources.Load("snowscene/road models/zhuzi-blue", typeof(Texture2D));
			}else if (iCurrentGameScene == 4)
			{
				bingzhuTexture = (Texture2D) Resources.Load("snowscene/road models/zhuzi-blue", typeof(Texture2D));
			}else if (iCurrentGameScene == 5)
			{
				bingzhuTexture = (Texture2D) Resources.Load("snowscene/road models/zhuzi-red", typeof(Texture2D));
			}else if (iCurrentGameScene == 6)
			{
				bingzhuTexture = (Texture2D) Resources.Load("snowscene/road models/zhuzi-1", typeof(Texture2D));
			}

			if(fp != null)
			{
				fp.FindChild("polySurface1").renderer.sharedMaterial.mainTexture = bingzhuTexture;
			}
			if(fp1 != null)
			{
				fp1.FindChild("polySurface1").renderer.sharedMaterial.mainTexture = bingzhuTexture;
			}
		}
	}

	/// <summary>
	/// Sets the scene's road texture on lukuai and, only when lukuai exists, the flat texture on
	/// lu_kuai. For scene 4 it uses castle textures where LoadFlatRoadTexture uses blue, so
	/// whichever writes the shared material last decides what shows.
	/// </summary>
	private IEnumerator LoadRoadTexture(GameObject p=null)
	{
		yield return new WaitForSeconds(0.1f);
		GameObject platform = null;
		if (p != null)
		{
			platform = p;
		}
		else {
			platform = platformList[platformList.Count-1];
		}
		Transform t = platform.transform.FindChild("lukuai");
		Transform fp = platform.transform.FindChild("lu_kuai");
		if(t != null)
		{
			
			Texture2D roadTexture = null;
			if(iCurrentGameScene == 1)
			{
				roadTexture = (Texture2D) Resources.Load("roadtexture/lu_new-mori", typeof(Texture2D));
			}
			else if (iCurrentGameScene == 2)
			{
				roadTexture = (Texture2D) Resources.Load("roadtexture/lu_new-mori-red", typeof(Texture2D));
			}
			else if (iCurrentGameScene == 3)
			{
				roadTexture = (Texture2D) Resources.Load("roadtexture/lu_new-mori-blue", typeof(Texture2D));
			}else if (iCurrentGameScene == 4)
			{
				roadTexture = (Texture2D) Resources.Load("roadtexture/lu_new-mori-castle", typeof(Texture2D));
			}else if (iCurrentGameScene == 5)
			{
				roadTexture = (Texture2D) Resources.Load("roadtexture/lu_new-mori-red", typeof(Texture2D));
			}else if (iCurrentGameScene == 6)
			{
				roadTexture = (Texture2D) Resources.Load("roadtexture/lu_new-ice", typeof(Texture2D));
			}
			t.renderer.sharedMaterial.mainTexture = roadTexture;
			
			Texture2D flatTexture = null;
		
			if(fp != null)
			{
				if(iCurrentGameScene == 1)
				{
					flatTexture = (Texture2D) Resources.Load("roadtexture/lu_kuai-mori", typeof(Texture2D));
				}
				else if (iCurrentGameScene == 2)
				{
					flatTexture = (Texture2D) Resources.Load(
					"roadtexture/lu_kuai-mori-red", typeof(Texture2D));
				}
				else if (iCurrentGameScene == 3)
				{
					flatTexture = (Texture2D) Resources.Load("roadtexture/lu_kuai-mori-blue", typeof(Texture2D));
				}else if (iCurrentGameScene == 4)
				{
					flatTexture = (Texture2D) Resources.Load("roadtexture/lu_kuai-mori-castle", typeof(Texture2D));
				}else if (iCurrentGameScene == 5)
				{
					flatTexture = (Texture2D) Resources.Load("roadtexture/lu_kuai-mori-red", typeof(Texture2D));
				}else if (iCurrentGameScene == 6)
				{
					flatTexture = (Texture2D) Resources.Load("roadtexture/lu_kuai-mori-ice", typeof(Texture2D));
				}
				fp.renderer.sharedMaterial.mainTexture = flatTexture;
			}
		}
	}

	/// <summary>
	/// Builds a scene order: a head scene 1 to 5 with 20% each, a second from 1 to 4 unlike the
	/// head, a third from 2 to 5 unlike both, then the rest of MathUitl.BuildRandomSequence(2, 5)
	/// minus those three.
	/// </summary>
	private void GenerateSceneOrder()
	{
		float value = UnityEngine.Random.value;
		int headRndScendId = 1;
		if (value <0.2f)
		{
			headRndScendId = 1;
		}
		else if(value <0.4f)
		{
			headRndScendId = 2;
		}
		else if (value <0.6f)
		{
			headRndScendId = 3;
		}
		else if (value <0.8f)
		{
			headRndScendId = 4;
		}
		else 
		{
			headRndScendId = 5;
		}
		
		// Range(1, 5) gives 1 to 4 and the loop redraws on a match; the third draw has four values
		// with at most two excluded, so it also ends.
		int rand = UnityEngine.Random.Range(1,5);
		for ( ; rand == headRndScendId; rand = UnityEngine.Random.Range(1,5)){}
		
		int secondRandSceneId = rand;
		rand = UnityEngine.Random.Range(2,6);
		for ( ; rand == headRndScendId || rand == secondRandSceneId; rand = UnityEngine.Random.Range(2,6)){}
		
		int thirdRndSceneId = rand;
		
		int[] nSeq = MathUitl.BuildRandomSequence(2, 5);
		
		List<int> listTemp = new List<int>();
		
		for (int i=0; i<nSeq.Length; i++)
		{
			if (nSeq[i] != headRndScendId && nSeq[i] != thirdRndSceneId && nSeq[i] != secondRandSceneId)
			{
				listTemp.Add(nSeq[i]);
			}
		}
		int[] nSeqResult = listTemp.ToArray();
		
		int[] headSeq = new int[3+nSeqResult.Length];
		headSeq[0] = headRndScendId;
		headSeq[1] = secondRandSceneId;
		headSeq[2] = thirdRndSceneId;

		// Example: head 3, second 1, third 5 and a sequence 2, 4, 3, 5 leave 2 and 4, giving {3,
		// 1, 5, 2, 4}.
		for (int i=3; i<headSeq.Length; i++)
		{
			headSeq[i] = nSeqResult[i-3];
		}
		iCurrentSceneOrder = headSeq;
	}

	/// <summary>
	/// Starts a background crossfade for the new scene: collects the current background's
	/// renderers, adds the new background under the camera fully transparent, hides the water,
	/// toggles desert buildings, then tweens alpha. Needs iCurrentBg from LoadBg.
	/// </summary>
	private IEnumerator ChangeBackground()
	{	
		string bgPath =  GetRandomBgPath();
		
		Debug.Log(" ChangeBackground file path  "+bgPath);
		oldBgs = iCurrentBg.GetComponentsInChildren<Renderer>();
		
		UnityEngine.Object o = Resources.Load(bgPath);
		iNextBg = (GameObject) Instantiate(o);
		o = null;
		Resources.UnloadUnusedAssets();
		iNextBg.transform.parent = Camera.main.transform;
		iNextBg.transform.localPosition = Vector3.zero;
		iNextBg.transform.localEulerAngles = Vector3.zero;
		newBgs = iNextBg.GetComponentsInChildren<Renderer>();
		
		water.SetActive(false);
		
		if(iCurrentGameScene == 2)
		{
			desertBuldings.gameObject.SetActive(true);
		}
		else
		{
			desertBuldings.gameObject.SetActive(false);
		}
		
		// Only materials with a _Color property take part in the fade; reading Renderer.material
		// gives each renderer its own material instance, so the fade leaves other objects alone.
		foreach (Renderer rnd in newBgs)
		{
			if (rnd.material.HasProperty("_Color"))
			{
	            Color color = rnd.material.GetColor("_Color");
	            color.a = 0;
	            rnd.material.SetColor("_Color", color);
			}
		}
		TransformBackground();
		yield return null;
	}

	/// <summary>
	/// Tweens a value from 1 to 0 over 2 seconds, linearly, calling UpdateAlpha on this object each
	/// update and OnComplete at the end.
	/// </summary>
	private void TransformBackground()
	{
		iTween.ValueTo(gameObject, iTween.Hash("time", 2,
			"from", 1,
			"to", 0,
			"onupdatetarget", gameObject,
			"onupdate", "UpdateAlpha",
			"easetype", iTween.EaseType.linear,
			"oncomplete", "OnComplete"));
	}

	/// <summary>
	/// Crossfades: old backgrounds take alpha value and new ones 1 - value, so at 0.25 the old is
	/// at 0.25 and the new at 0.75.
	/// </summary>
	private void UpdateAlpha(float value)
	{
		foreach(Renderer rrnd in oldBgs)
		{
			if (rrnd.material.HasProperty("_Color"))
			{
	            Color color = rrnd.material.GetColor("_Color");
	            color.a = value;
	            rrnd.material.SetColor("_Color", color);
			}
		}

		foreach (Renderer rnd in newBgs)
		{
			if (rnd.material.HasProperty("_Color"))
			{
				Color color = rnd.material.GetColor("_Color");
	            color.a = 1 - value;
	            rnd.material.SetColor("_Color", color);
			}
		}

	}

	/// <summary>
	/// Destroys the faded-out background, turns on the new one's ScrollPicture components and makes
	/// it current for the next crossfade.
	/// </summary>
	private void OnComplete()
	{
		Destroy(iCurrentBg);
        ScrollPicture[] sp = iNextBg.GetComponentsInChildren<ScrollPicture>();
        foreach(ScrollPicture temp in sp) {
            temp.enabled = true;
        }
		iCurrentBg = iNextBg;
		iCurrentBg.transform.localEulerAngles = Vector3.zero;
	}

	private IEnumerator CongraArchieveEx()
	{
		yield return new WaitForSeconds(3f);
	}
	
	/// <summary>
	/// After this FixedUpdate stops at its null check until a runner is set again.
	/// </summary>
	public void RemoveRunner()
	{
		Destroy(runner);
		runner = null;
	}

	//复活主角改变的参数
	public IEnumerator RunnerReborn(string name = null)
	{
        // Runs as a coroutine: enemies are cleared 1.3 s in, the camera is paused, and the runner
        // is moved to a reborn point; a zero point, meaning none was found, leaves it where it is.
        Invoke("ClearEnemyAfterFreeReborn", 1.3f);
		Camera.main.GetComponent<CameraTrack>().GamePause();
		Vector3 pos = Vector3.zero;
		if(GameState.isAdventureMode){
			pos = GetGuankaRebornPoint();
		}else {
			pos = GetRebornPoint();
		}
		if(pos != Vector3.zero)
		{
			runner.transform.position = pos;
			runner.collider.enabled = true;
		}		
		int[] hparray = GameData.getCurrentHPArray();
		// Life restarts at 70% of the maximum.
		runner.GetComponent<Runner>().lifeHP =GameData.MaxLifeHP * 0.7f;
		// The runner is hidden for 0.8 s while a light effect parented to it plays.
		runner.SetActive(false);
		UnityEngine.Object light = Resources.Load("Animations/plane_guangsu");
		GameObject go = (GameObject)GameObject.Instantiate(light);
		go.transform.parent = runner.transform;
		go.transform.localPosition = new Vector3(0.1f, 0.1f, 0);
		go.GetComponent<RebornLight>().runner = runner.transform;
		light = null;
		yield return new WaitForSeconds(0.8f);
		runner.rigidbody.isKinematic = false;
		runner.rigidbody.velocity = Vector3.zero;
		runner.GetComponent<ActionCtrl>().OnTriggerFlash();
		runner.SetActive(true);
		// OR then XOR on one flag sets it and then clears it, so Y ends unfrozen whatever it was
		// before, while X stays frozen for the next 0.5 s; the same pair below frees X.
		runner.rigidbody.constraints |= RigidbodyConstraints.FreezePositionX;
		runner.rigidbody.constraints |= RigidbodyConstraints.FreezePositionY;
		runner.rigidbody.constraints ^= RigidbodyConstraints.FreezePositionY;
		runner.GetComponent<ActionCtrl>().UseGravity(true);
		runner.GetComponent<ActionCtrl>().EnableHandleFailLevel(false);
		runner.GetComponent<ActionCtrl>().CanTap = true;
		// Clearing the Dead state lets FixedUpdate's adventure completion check pass again.
		runner.GetComponent<Runner>().SubState(RunnerState.Dead);
		runner.animation.Play("run");
		SoundManager.PlaySfxRebornDrop();
		yield return new WaitForSeconds(0.5f);
		runner.rigidbody.constraints |= RigidbodyConstraints.FreezePositionX;
		runner.rigidbody.constraints ^= RigidbodyConstraints.FreezePositionX;
		Camera.main.GetComponent<CameraTrack>().GameResume();
		// Names containing Wlw also restart the run through MakeRunnerStart.
		if(name != null && name.Contains("Wlw"))
		{
			StartCoroutine(MakeRunnerStart());
		}
	}
	//free reborn clear the enemy on the screen
    private void ClearEnemyAfterFreeReborn()
    {
        SoundManager.PlaySfxClearFullEnemy();
        GameEventManager.TriggerClearFullScreenEnemy();
    }

	/// <summary>
	/// Returns the world position of the reborn marker nearest in x to the runner among live
	/// chunks, or Vector3.zero when no chunk has one within 1000 units.
	/// </summary>
	public Vector3 GetGuankaRebornPoint()
	{
		float firstX = 1000;
		Vector3 rebornPoint = Vector3.zero;
		if(platformList != null && platformList.Count> 0)
		{
			for (int i = 0; i < platformList.Count; i++)
			{
				GameObject go = platformList[i];
				if(go != null)
				{
					foreach (Transform child in go.transform)
					{
				    	if (child != null)
				    	{
				      		Transform reborn = go.transform.FindChild("reborn");
				      		if(reborn != null)
				      		{
				      			// runnerPosition is the value sampled by the last FixedUpdate, not
				      			// a fresh read.
				      			float tempx = Mathf.Abs(reborn.position.x - runnerPosition.x);
				      			if(tempx < firstX)
				      			{
				      				firstX = tempx;
				      				rebornPoint = reborn.position;
				      			}
				      		}
				    	}
				  	}
				}
			}
		}
		return rebornPoint;
	}
	
	/// <summary>
	/// Endless respawn: finds the chunk holding the runner, walks forward to the first chunk that
	/// does not split a numbered group, snaps the camera to its right end and returns a point 0.8
	/// before that end, high in the view. Returns Vector3.zero when there are no chunks.
	/// </summary>
	public Vector3 GetRebornPoint()
	{
		if(platformList != null && platformList.Count> 0)
		{
			float currentX = runnerPosition.x;
			int platformCount = platformList.Count;
			GameObject tempGO;
			Transform formerRight = null;

			GameObject[] temppArray = platformList.ToArray();
			
			// Destroyed chunks compare equal to null in Unity; rebuilding the list without them
			// keeps indices aligned with live chunks.
			platformList.Clear();
			for (int i = 0;  i< temppArray.Length; i++)
			{
				if(temppArray[i] != null)
				{
					platformList.Add(temppArray[i]);
				}
			}
			
			platformCount = platformList.Count;
			int injectionIndex = 0;
			// Picks the chunk spanning the runner's x, or the one whose gap before it holds the
			// runner; the last match wins and no match leaves index 0.
			for (int i=0; i<platformCount; i++)
			{
				tempGO = platformList[i];
				Transform left = tempGO.transform.FindChild("leftend");
				Transform right = tempGO.transform.FindChild("rightend");

				if ((left.position.x < currentX && right.position.x > currentX) || 
					(formerRight!=null && formerRight.position.x < currentX && left.position.x > currentX))
				{
					injectionIndex = i;
				}
				formerRight = right;
			}

			string roadName;
			// Each pass tests the chunk at injectionIndex with its successor, spawning a new
			// endless chunk when there is none, and moves one chunk on. The post-increment means
			// the accepted chunk sits at injectionIndex-1 after the loop.
			while (true)
			{
			   	if (injectionIndex<platformList.Count-1)
				{
					roadName = platformList[injectionIndex+1].name;
				}
				else {
					GeneratePlatform();
					iCurrentTrunkIndex++;
					roadName = platformList[platformList.Count-1].name;
				}
				if (IsRebornTrunk(platformList[injectionIndex++].name, roadName)) break;
			}

			tempGO = platformList[injectionIndex-1];
			
			Transform currentRight = tempGO.transform.FindChild("rightend");
			
			// Running camera tweens are stopped or finished first so they do not move the camera
			// off the position set next.
			iTween.Stop(Camera.main.gameObject);
			Holoville.HOTween.HOTween.Complete();
			Camera.main.transform.position = new Vector3(currentRight.position.x - 0.8f, 0.9f, -2.5f);
			Camera.main.transform.localEulerAngles = new Vector3(0.1f, 0, 0);
			Camera.main.fieldOfView = 30;
			// Depth of the z = 1 plane from the camera, about 3.5 with the camera at z -2.5
			// looking almost along +z; the y at three quarters of the view height on that plane
			// becomes the respawn height.
			float z = Camera.main.WorldToViewportPoint(new Vector3(0, 0, 1)).z;
			float viewpointy = Camera.main.ViewportToWorldPoint(new Vector3(0, 0.75f, z)).y;
			
			return new Vector3(currentRight.position.x - 0.8f, viewpointy, 1f);
		}
		return Vector3.zero;
	}
	
	/// <summary>
	/// True when respawning on trunkName would not split a group of numbered pieces: the name has
	/// no hyphen, the next has none, or their numbers before the hyphen differ.
	/// DesertTrunk12-1(Clone) then DesertTrunk12-2(Clone) share 12 and give false;
	/// DesertTrunk12-2(Clone) then DesertTrunk13(Clone) give true. Endless chunks, named like
	/// endless1203(Clone), have no hyphen and always pass.
	/// </summary>
	private bool IsRebornTrunk(string trunkName, string nextTrunkName = "")
	{
		bool isDifficultyTrunk = trunkName.Contains("-");
		if (!isDifficultyTrunk)
		{
			return true;
		}
		else
		{
			string str = "Trunk";
			int strLen = str.Length;
			string trunkSuffix = trunkName.Substring(trunkName.IndexOf(str) + strLen);
			
			// With an empty next name a hyphenated chunk is rejected.
			if (nextTrunkName != string.Empty)
			{
				bool isNextDifficult = nextTrunkName.Contains("-");
				if (!isNextDifficult)
				{
					return true;
				}
				else
				{
					string nextTrunkSuffix = nextTrunkName.Substring(nextTrunkName.IndexOf(str) + strLen);
					
					string trunkGroup = trunkSuffix.Substring(0, trunkSuffix.IndexOf("-"));
					string nextTrunkGroup = nextTrunkSuffix.Substring(0, nextTrunkSuffix.IndexOf("-"));
					if (trunkGroup != nextTrunkGroup)
					{
						return true;
					}
				}
			}
		}
		return false;
	}
}
