/*
 * Holds the static per-level tables for adventure mode and tracks which level is currently
 * selected. SetLevel stores the chosen level and scene in static fields and points
 * iCurrentChunkOrder at that level's chunk array. For levels 27 to 32, GetEndlessAdventureStar
 * compares a per-run counter in GameData with three ascending thresholds, sets
 * GameState.isAdventrueLevelDone and returns 0 to 3 stars. Star results are saved in PlayerPrefs
 * through SaveLevelStar and read back through LoadLevelStar. All state is static and shared, so
 * the most recent SetLevel call decides what every reader sees.
 */
using UnityEngine;

public class AdventureLevelData
{
	/// <summary>
	/// Star keys are this prefix plus the level number, so level 12 is stored under "levelstar_12".
	/// </summary>
	private static string LEVELSTAR_PREFIX="levelstar_";
	
	/// <summary>
	/// Both start at 1 and are overwritten on every SetLevel call.
	/// </summary>
	public static int iCurrentScene = 1;
	public static int iCurrentLevel = 1;
	
	public static int[] tutorialChunkOrder = new int[]{1,2,3,4,5};

	/// <summary>
	/// Each level from 1 to 32 has its own array object, even though all of them hold the same two
	/// values, so SetLevel can hand out a per-level reference.
	/// </summary>
	public static int[] level1ChunkOrder = new int[]{1, 2};
	public static int[] level2ChunkOrder = new int[]{1, 2};
	public static int[] level3ChunkOrder = new int[]{1, 2};
	public static int[] level4ChunkOrder = new int[]{1, 2};
	public static int[] level5ChunkOrder = new int[]{1, 2};
	
	public static int[] level6ChunkOrder = new int[]{1, 2};
	public static int[] level7ChunkOrder = new int[]{1, 2};
	public static int[] level8ChunkOrder = new int[]{1, 2};
	public static int[] level9ChunkOrder = new int[]{1, 2};
	public static int[] level10ChunkOrder = new int[]{1, 2};
	
	public static int[] level11ChunkOrder = new int[]{1, 2};
	public static int[] level12ChunkOrder = new int[]{1, 2};
	public static int[] level13ChunkOrder = new int[]{1, 2};
	public static int[] level14ChunkOrder = new int[]{1, 2};
	public static int[] level15ChunkOrder = new int[]{1, 2};

	public static int[] level16ChunkOrder = new int[]{1, 2};
	public static int[] level17ChunkOrder = new int[]{1, 2};
	public static int[] level18ChunkOrder = new int[]{1, 2};
	public static int[] level19ChunkOrder = new int[]{1, 2};
	public static int[] level20ChunkOrder = new int[]{1, 2};

	public static int[] level21ChunkOrder = new int[]{1, 2};
	public static int[] level22ChunkOrder = new int[]{1, 2};
	public static int[] level23ChunkOrder = new int[]{1, 2};
	public static int[] level24ChunkOrder = new int[]{1, 2};
	public static int[] level25ChunkOrder = new int[]{1, 2};

	public static int[] level26ChunkOrder = new int[]{1, 2};
	public static int[] level27ChunkOrder = new int[]{1, 2};
	public static int[] level28ChunkOrder = new int[]{1, 2};
	public static int[] level29ChunkOrder = new int[]{1, 2};
	public static int[] level30ChunkOrder = new int[]{1, 2};

	public static int[] level31ChunkOrder = new int[]{1, 2};
	public static int[] level32ChunkOrder = new int[]{1, 2};
	
	/// <summary>
	/// Stays null until SetLevel is called with a level from 1 to 32; SetLevel never assigns
	/// tutorialChunkOrder here.
	/// </summary>
	public static int[] iCurrentChunkOrder;

	/// <summary>
	/// Holds 32 entries, the same count as the per-level chunk arrays.
	/// </summary>
	public static int[] levelStarReq = new int[]{  150,  180,  200,  220,  350,  460,  180,  400,  360,  400,  
		                                           360,  460,  340,  280,  280,  260,  280,  200,  300,  360, 
		                                           350,  260,  220,  300,  230,  200,  200,  286,  206,  280, 
		                                           310,  285 };
	/// <summary>
	/// Also holds 32 entries, one of which is 0.
	/// </summary>
	public static int[] levelMonsterReq = new int[]{ 5, 8, 18, 8, 12, 10, 10, 10, 6, 10, 
		                                       16, 7, 6, 12, 6, 16, 6, 6, 5, 15, 16, 
		                                       7, 24, 4, 16, 8, 5, 5, 5, 0, 11, 6 };
	
	/// <summary>
	/// These six codes follow the same order as the target arrays for levels 27 to 32: star,
	/// distance, monster, jump count, magnet and time.
	/// </summary>
	public static int LEVEL_REQTYPE_STAR = 1;
	public static int LEVEL_REQTYPE_DISTANCE = 2;
	public static int LEVEL_REQTYPE_MONSTER = 3;
	public static int LEVEL_REQTYPE_JUMPCOUNT = 4;
	public static int LEVEL_REQTYPE_MAGNET = 5;
	public static int LEVEL_REQTYPE_TIME = 6;
	
	 
	/// <summary>
	/// Each target array for levels 27 to 32 holds three ascending thresholds for one, two and
	/// three stars.
	/// </summary>
	private static int[] level27Star ={500,800,1200};
	
	private static int[] level28Distance ={3000,4000,5000};
	private static int[] level29Monster ={80,150,300};
	private static int[] level30JumpCount ={100,150,240};
	private static int[] level31MagnetCount ={3,5,8};
	/// <summary>
	/// Minutes, as the description text says; compared against the elapsed realtimeSinceStartup
	/// seconds turned into minutes.
	/// </summary>
	private static int[] level32Time ={6,7,8};
	/// <summary>
	/// Each level's text is a pair of strings, in the same 27 to 32 order as the target arrays.
	/// </summary>
	private static string[] level27desp ={"收集", "个宝石"};
	private static string[] level28desp ={"奔跑", "米"};
	private static string[] level29desp ={"打败", "只怪物"};
	private static string[] level30desp ={"完成", "次跳跃"};
	private static string[] level31desp ={"拾取到", "个磁铁道具"};
	private static string[] level32desp ={"单局游戏时间超过","分钟"};
	
	/// <summary>
	/// Returns the shared array itself rather than a copy, so writing into the result changes the
	/// thresholds that GetEndlessAdventureStar uses. Any level other than 27 to 32 gives null.
	/// </summary>
	public static int[] getLevelReqNum (int level){
		if(level==27)
		{
			return level27Star;
		}
		if(level==28)
		{
			return level28Distance;
		}
		if(level==29)
		{
			return level29Monster;
		}
		if(level==30)
		{
			return level30JumpCount;
		}
		if(level==31)
		{
			return level31MagnetCount;
		}
		if(level==32)
		{
			return level32Time;
		}
		return null;
	}
	/// <summary>
	/// Returns null for any level other than 27 to 32, so callers must check before indexing.
	/// </summary>
	public static string[] getLevelDesp (int level){
		if(level==27)
		{
			return level27desp;
		}
		if(level==28)
		{
			return level28desp;
		}
		if(level==29)
		{
			return level29desp;
		}
		if(level==30)
		{
			return level30desp;
		}
		if(level==31)
		{
			return level31desp;
		}
		if(level==32)
		{
			return level32desp;
		}
		return null;
	}
	
	/// <summary>
	/// Gives the same result as getLevelReqNum but needs an instance, because it is not static.
	/// </summary>
	public int[] getLevelRequest(int level)
	{
		if(level==27)
		{
			return level27Star;
		}
		if(level==28)
		{
			return level28Distance;
		}
		if(level==29)
		{
			return level29Monster;
		}
		if(level==30)
		{
			return level30JumpCount;
		}
		if(level==31)
		{
			return level31MagnetCount;
		}
		if(level==32)
		{
			return level32Time;
		}
		return null;
	}
	
	/// <summary>
	/// Levels 27 to 32 each test one GameData counter against their three thresholds, and any other
	/// level returns 0 without touching isAdventrueLevelDone. A value below the first threshold
	/// leaves star at 0 and marks the level not done.
	/// </summary>
	public static int GetEndlessAdventureStar(int level)
	{
		int star=0;
		if(level==27)
		{
			Debug.Log("GameData.GemPerGame " + GameData.GemPerGame);
			// Worked example: with GemPerGame 900, the value is at least 800 and below 1200, so
			// the level counts as done with 2 stars. With 1200 or more it gets 3 stars.
			if(GameData.GemPerGame < level27Star[0])
			{
				GameState.isAdventrueLevelDone = false;
			}
			else if(GameData.GemPerGame >= level27Star[0] && GameData.GemPerGame < level27Star[1])
			{
				GameState.isAdventrueLevelDone = true;
				star = 1;
			}
			else if(GameData.GemPerGame >= level27Star[1] && GameData.GemPerGame < level27Star[2])
			{
				GameState.isAdventrueLevelDone = true;
				star = 2;
			}
			else if(GameData.GemPerGame >= level27Star[2])
			{
				GameState.isAdventrueLevelDone = true;
				star = 3;
			}
		}
		else if(level==28)
		{
			// A run of 4500 metres is at least 4000 and below 5000, so it gives 2 stars.
			if(GameData.distancePerGame < level28Distance[0])
			{
				GameState.isAdventrueLevelDone = false;
			}
			else if(GameData.distancePerGame >= level28Distance[0] && GameData.distancePerGame < level28Distance[1])
			{
				GameState.isAdventrueLevelDone = true;
				star = 1;
			}
			else if(GameData.distancePerGame >= level28Distance[1] && GameData.distancePerGame < level28Distance[2])
			{
				GameState.isAdventrueLevelDone = true;
				star = 2;
			}
			else if(GameData.distancePerGame >= level28Distance[2])
			{
				GameState.isAdventrueLevelDone = true;
				star = 3;
			}
		}
		
		else if(level==29)
		{
			// Defeating exactly 80 monsters reaches the first threshold, so it gives 1 star.
			if(GameData.MonsterNum < level29Monster[0])
			{
				GameState.isAdventrueLevelDone = false;
			}
			else if(GameData.MonsterNum >= level29Monster[0] && GameData.MonsterNum < level29Monster[1])
			{
				GameState.isAdventrueLevelDone = true;
				star = 1;
			}
			else if(GameData.MonsterNum >= level29Monster[1] && GameData.MonsterNum < level29Monster[2])
			{
				GameState.isAdventrueLevelDone = true;
				star = 2;
			}
			else if(GameData.MonsterNum >= level29Monster[2])
			{
				GameState.isAdventrueLevelDone = true;
				star = 3;
			}
		}
		
		else if(level==30)
		{
			// At 240 jumps or more, the last branch gives 3 stars.
			if(GameData.jumpCountPerGame < level30JumpCount[0])
			{
				GameState.isAdventrueLevelDone = false;
			}
			else if(GameData.jumpCountPerGame >= level30JumpCount[0] && GameData.jumpCountPerGame < level30JumpCount[1])
			{
				GameState.isAdventrueLevelDone = true;
				star = 1;
			}
			else if(GameData.jumpCountPerGame >= level30JumpCount[1] && GameData.jumpCountPerGame < level30JumpCount[2])
			{
				GameState.isAdventrueLevelDone = true;
				star = 2;
			}
			else if(GameData.jumpCountPerGame >= level30JumpCount[2])
			{
				GameState.isAdventrueLevelDone = true;
				star = 3;
			}
		}
		
		else if(level==31)
		{
			// Collecting only 2 magnets stays below 3, so the level is not done and 0 stars are
			// returned.
			if(GameData.magnetperGame < level31MagnetCount[0])
			{
				GameState.isAdventrueLevelDone = false;
			}
			else if(GameData.magnetperGame >= level31MagnetCount[0] && GameData.magnetperGame < level31MagnetCount[1])
			{
				GameState.isAdventrueLevelDone = true;
				star = 1;
			}
			else if(GameData.magnetperGame >= level31MagnetCount[1] && GameData.magnetperGame < level31MagnetCount[2])
			{
				GameState.isAdventrueLevelDone = true;
				star = 2;
			}
			else if(GameData.magnetperGame >= level31MagnetCount[2])
			{
				GameState.isAdventrueLevelDone = true;
				star = 3;
			}
		}
		else if(level==32)
		{
			//record the time, in minutes
			GameData.timeperAdventureGame =  (Time.realtimeSinceStartup - GameData.timeperAdventureGame) / 60;
			// The line above overwrites the stored start time with the elapsed time, so
			// calling this again for level 32 in the same run gives a wrong result.
			if(GameData.timeperAdventureGame < level32Time[0])
			{
				// The elapsed-minutes calculation assumes timeperAdventureGame held the
				// realtimeSinceStartup value from when the run began. Starting at 100 s and ending
				// at 520 s gives 7 minutes, which reaches the second branch for 2 stars; ending at
				// 400 s gives 5 minutes and lands here.
				GameState.isAdventrueLevelDone = false;
			}
			else if(GameData.timeperAdventureGame >= level32Time[0] && GameData.timeperAdventureGame < level32Time[1])
			{
				GameState.isAdventrueLevelDone = true;
				star = 1;
			}
			else if(GameData.timeperAdventureGame >= level32Time[1] && GameData.timeperAdventureGame < level32Time[2])
			{
				GameState.isAdventrueLevelDone = true;
				star = 2;
			}
			else if(GameData.timeperAdventureGame >= level32Time[2])
			{
				GameState.isAdventrueLevelDone = true;
				star = 3;
			}
		}
		// Stays 0 when the level is outside 27 to 32 or the first threshold was not met.
		return star;
	}
	
	/// <summary>
	/// Returns -1 when nothing has been saved for the level, so a level that has never been
	/// recorded can be told apart from a stored score of 0.
	/// </summary>
	public static int LoadLevelStar(int level)
	{
		int star=-1;
		star=PlayerPrefs.GetInt(LEVELSTAR_PREFIX+level.ToString(),-1);
		return star;
	}
	
	/// <summary>
	/// PlayerPrefs buffers the write; it reaches disk on PlayerPrefs.Save or a normal application
	/// exit.
	/// </summary>
	public static void SaveLevelStar(int level,int star)
	{
		PlayerPrefs.SetInt(LEVELSTAR_PREFIX+level.ToString(),star);
	}
	
	/// <summary>
	/// Always switches the game into adventure mode, even when the level number matches no chunk
	/// array.
	/// </summary>
	public static void SetLevel(int level,int sceneId)
	{
		GameState.isAdventureMode = true;
		
		AdventureLevelData.iCurrentLevel = level;
		AdventureLevelData.iCurrentScene = sceneId;
		// Scene id 0 marks an endless run inside adventure mode, and every other id clears that
		// flag.
		if(sceneId==0)
		{
			GameState.isEndlessInAdventrue = true;
		}
		else
		{
			GameState.isEndlessInAdventrue = false;
		}
		
		// For a level outside 1 to 32, none of the branches match, so iCurrentChunkOrder keeps its
		// previous array, which may still be null.
		if(level==1)
		{
			iCurrentChunkOrder = level1ChunkOrder;
		}
		else if(level==2)
		{
			iCurrentChunkOrder = level2ChunkOrder;
		}
		else if(level==3)
		{
			iCurrentChunkOrder = level3ChunkOrder;
		}
		else if(level==4)
		{
			iCurrentChunkOrder = level4ChunkOrder;
		}
		else if(level==5)
		{
			iCurrentChunkOrder = level5ChunkOrder;
		}
		else if(level==6)
		{
			iCurrentChunkOrder = level6ChunkOrder;
		}
		else if(level==7)
		{
			iCurrentChunkOrder = level7ChunkOrder;
		}
		else if(level==8)
		{
			iCurrentChunkOrder = level8ChunkOrder;
		}
		else if(level==9)
		{
			iCurrentChunkOrder = level9ChunkOrder;
		}
		else if(level==10)
		{
			iCurrentChunkOrder = level10ChunkOrder;
		}
		else if(level==11)
		{
			iCurrentChunkOrder = level11ChunkOrder;
		}
		else if(level==12)
		{
			iCurrentChunkOrder = level12ChunkOrder;
		}
		else if(level==13)
		{
			iCurrentChunkOrder = level13ChunkOrder;
		}
		else if(level==14)
		{
			iCurrentChunkOrder = level14ChunkOrder;
		}
		else if(level==15)
		{
			iCurrentChunkOrder = level15ChunkOrder;
		}
		else if(level==16)
		{
			iCurrentChunkOrder = level16ChunkOrder;
		}
		else if(level==17)
		{
			iCurrentChunkOrder = level17ChunkOrder;
		}
		else if(level==18)
		{
			iCurrentChunkOrder = level18ChunkOrder;
		}
		else if(level==19)
		{
			iCurrentChunkOrder = level19ChunkOrder;
		}
		else if(level==20)
		{
			iCurrentChunkOrder = level20ChunkOrder;
		}
		else if(level==21)
		{
			iCurrentChunkOrder = level21ChunkOrder;
		}
		else if(level==22)
		{
			iCurrentChunkOrder = level22ChunkOrder;
		}
		else if(level==23)
		{
			iCurrentChunkOrder = level23ChunkOrder;
		}
		else if(level==24)
		{
			iCurrentChunkOrder = level24ChunkOrder;
		}
		else if(level==25)
		{
			iCurrentChunkOrder = level25ChunkOrder;
		}
		else if(level==26)
		{
			iCurrentChunkOrder = level26ChunkOrder;
		}
		else if(level==27)
		{
			iCurrentChunkOrder = level27ChunkOrder;
		}
		else if(level==28)
		{
			iCurrentChunkOrder = level28ChunkOrder;
		}
		else if(level==29)
		{
			iCurrentChunkOrder = level29ChunkOrder;
		}
		else if(level==30)
		{
			iCurrentChunkOrder = level30ChunkOrder;
		}
		else if(level==31)
		{
			iCurrentChunkOrder = level31ChunkOrder;
		}
		else if(level==32)
		{
			iCurrentChunkOrder = level32ChunkOrder;
		}
		
	}
	
}
