/*
 * Keeps the player's game-wide state in static fields and saves it to Unity PlayerPrefs. Every key
 * starts with storeKeyPrefix, which the userId setter derives, so userId has to be set before
 * LoadPlayerInfo or any save for values to go under that player's keys. LoadPlayerInfo fills the
 * backing fields, then runs the character, transformation, settings and gift-toggle loaders.
 * SavePlayerInfo writes the counters and calls the matching save methods. The currency-style
 * properties save themselves on every accepted change, while the per-run counters and the lookup
 * tables for characters, prices and rewards live only in memory.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameData 
{
		//debug
		public static bool bXMEanble = false;

		//debug
		public static bool bResetDailyTask = false;
		public static bool bResetDailyAward = false;
		public static bool bShowDailyAward = false;

		public static bool bShowComboLibao = false;

		public static float XuepingHP = 30f;
		public static float MaxLifeHP = 100f;
		public static float ratioScoreCandy = 0.005f;
		
		public static float distancePerGame;
		public static float timePerEndlessGame;
		public static float timeperAdventureGame;
		/// <summary>
		/// Starts at 1, and LoadPlayerInfo reloads it with 1 as the default; SaveMaxGuanKa and
		/// SavePlayerInfo write it back.
		/// </summary>
		public static int iCurrentMaxGuanka = 1;
        public static int MaxGuanka = 32;
		public static int jumpCountPerGame;
		public static int jump2CountPerGame;
		public static int magnetperGame;
		public static int powerupCollectPerGame;

		public static bool bLeftAttackOp = true;
		
		public static int LolipopPerGame = 0;
		public static int GemPerGame = 0;
		public static int clearUsePerGame = 0;
		public static int xuepingUsePerGame = 0;
		public static int powerPackPurchasePerGame = 0;
		public static int rebornPurchasePerGame = 0;
		public static int MonsterNum = 0;
		public static float GoldValue = 100;
		public static float MonsterValue = 500;
		public static float GoldSum = 0;
		public static int HP = 5;

		public static bool bHurtInAdventure= false;
		
		/// <summary>
		/// This starting value lasts only until LoadPlayerInfo, which replaces it with the stored
		/// "history_score", defaulting to 0.
		/// </summary>
		public static int historyScore = 1000000;

		/// <summary>
		/// The getCurrent* lookups, LoadPlayerInfo and SavePlayerInfo read and write
		/// GameState.iCurrentCharacter, not this field.
		/// </summary>
		public static int iCurrentCharacter;
		
		public static int iCurrentCharacterLevel =1;
		
		/// <summary>
		/// Four slots filled from '|'-separated text by LoadLibaoSetting and SetLibaoSetting; each
		/// slot is "1" when nothing is stored.
		/// </summary>
		public static string[] sLibaoToggle = new string[4];

		/// <summary>
		/// LoadPlayerInfo reloads both flags with a default of 0 and SaveFreeShowInfo stores them,
		/// so the initial 1 of iShowFreeWuling holds only until loading.
		/// </summary>
		public static int iShowFreeReborn = 0;
		public static int iShowFreeWuling = 1;
		
		public static int[] zzxBonus = new int[]{
		};

		public static int[] feifeiBonus = new int[]{
		};

		public static int[] xddBonus = new int[] {
		};

		public static int[] bobeBonus = new int[] {
		};

		public static int[] crqBonus = new int[] {
		};

		/// <summary>
		/// Each per-character table has five entries. The getCurrent* methods choose a row by
		/// character index: 0 zzx, 1 feifei, 2 crq, 3 bobi, 4 xdd. That order differs from the
		/// order these fields are declared in.
		/// </summary>
		public static int[] zzxLolipopBonus = new int[]{5, 20, 40, 60, 100};
		public static int[] feifeiLolipopBonus = new int[]{5, 30, 40, 60, 80};
		public static int[] xddLolipopBonus = new int[]{5, 20, 40, 60, 90};
		public static int[] bobiLolipopBonus = new int[]{5, 30, 40, 50, 70};
		public static int[] crqLolipopBonus = new int[]{5, 30, 50, 80, 120};

		public static int[] zzxHP = new int[]{2,2,2,2,3};
		public static int[] feifeiHP = new int[]{1,2,3,3,4};
		public static int[] xddHP = new int[]{1,2,2,3,4};
		public static int[] bobiHP = new int[]{1,1,2,3,4};
		public static int[] crqHP = new int[]{1,2,3,4,5};

		public static int[] zzxScoreBonus = new int[]{5, 10, 30, 50, 80};
		public static int[] feifeiScoreBonus = new int[]{5, 20, 30, 50, 80};
		public static int[] xddScoreBonus = new int[]{5, 20, 40, 60, 90};
		public static int[] bobiScoreBonus = new int[]{5, 30, 40, 50, 70};
		public static int[] crqScoreBonus = new int[]{5, 20, 40, 60, 100};

		/// <summary>
		/// One entry per character index, replaced by LoadCharacterInfo. When no "character" key is
		/// stored, its default string sets all five to 1, so the leading 4 here survives only until
		/// loading.
		/// </summary>
		public static int[] characterOwned = new int[]{4, 1, 1, 1, 1};

		/// <summary>
		/// Loaded from and saved to the "bianshen" key as five '|'-separated levels, defaulting to
		/// 1 each.
		/// </summary>
		public static int[] iCurrentBianshenLevels = new int[]{1, 1, 1, 1, 1};
		
		/// <summary>
		/// Five rows of four numbers, one row per character index.
		/// </summary>
		public static int[,] upgradePrice = new int[,]{{3000, 15000, 30000, 50}, {2000, 6000, 15000, 25}, {2000, 6000, 12000, 30},
			{3000, 8000, 18000, 30}, {2000, 6000, 12000, 40}};

		/// <summary>
		/// Five rows of five numbers; every row holds the same values.
		/// </summary>
		public static int[,] daojuPrice = new int[,] {{500,1500,5000,20000, 30}, {500,1500,5000,20000, 30}, {500,1500,5000,20000, 30},
		{500,1500,5000,20000, 30},{500,1500,5000,20000, 30}};
		
		public static string[] jueseDesp = new string[]{"虽然看起来喜欢偷懒、耍小聪明、油腔滑调、玩世不恭，内心深处却很有正义感。", "美丽善良、温柔又勇敢。最怕看到别人不幸福。", "高傲霸道，容易冲动，但极具正义感，梦想成为一个大英雄。", "胆小又爱拍马屁，总拍到马蹄上，虽然出身富豪家族，却甘愿做超人强的小跟班。", "单纯天真，积极乐观，擅长发明，整天忙于清洁城市，甘愿做一名无私的自愿者。"};
		public static string[] bianshenDesp = new string[]{"铁拳虎变身分数加成", "火焰鹤变身分数加成", "石甲熊变身分数加成", "冰封鹿变身分数加成", "神木猿变身分数加成"};
		/// <summary>
		/// Five rows of five values, with the same 10-to-50 steps in every row.
		/// </summary>
		public static int[,] bianshenBonus = new int[,] {{10,20,30,40,50},{10,20,30,40,50},{10,20,30,40,50},{10,20,30,40,50},{10,20,30,40,50}};

		//[,0] reward amount
		public static int[,] dailyAwardBonus = new int[,] {{388,RewardItemAttribute.DT_REWARD_GOLD}, {4, PowerupItemAttribute.POWERUP_CLEARENEMY}, 
		{58,RewardItemAttribute.DT_REWARD_GOLD}, {6, PowerupItemAttribute.POWERUP_KAIJUCHONGCI}, {88,RewardItemAttribute.DT_REWARD_GOLD}, 
		{8, PowerupItemAttribute.POWERUP_XUEPING}, {4, RewardItemAttribute.DT_REWARD_CHARACTER}};

		/// <summary>
		/// Rising experience thresholds. From the third entry on, each gap grows by 200: 1200→2000
		/// is 800, 2000→3000 is 1000, 3000→4200 is 1200.
		/// </summary>
		public static int[] userlevelExpNeed = new int[]{300, 1200, 2000, 3000, 4200, 5600, 7200, 9000, 11000, 13200, 15600, 18200, 21000, 24000, 27200, 30600, 34200, 38000, 42000, 46200, 50600, 55200, 60000, 65000, 70200, 75600, 81200, 87000, 93000, 99200, 105600, 112200, 119000, 126000, 133200,140600,148200,156000,164000,172200,180600,189200,198000, 207000, 216200, 225600 , 235200, 245000, 255000, 265200, 275600, 286200, 297000, 308000, 319200, 330600, 342200, 354000, 366000};

		/// <summary>
		/// A per-run amount; unlike RMBPayed, nothing here saves it.
		/// </summary>
		public static float iRMBPayedPerGame = 0;

		private static int _GoldEggNum = 20;
		public static int GoldEggNum
		{
			 get 
			{
				return _GoldEggNum;
			}
			set 
			{
				// Negative values and values equal to the current one are dropped silently, so a
				// write happens only on a real change. With 20 eggs, setting 20 writes nothing and
				// setting -5 leaves 20.
				if(value >=0 && value !=_GoldEggNum)
				{
					_GoldEggNum = value;
					PlayerPrefs.SetInt(storeKeyPrefix+"goldNum",_GoldEggNum );
					PlayerPrefs.Save();
				}
			}
		}
		
		private static int _LolipopNum = 3000;
		
		public static int LolipopNum
		{
			 	get 
				{
					return _LolipopNum;
				}
				set 
				{
					// Same rule as GoldEggNum. With 100 lollipops, LolipopNum -= 150 computes -50,
					// which is ignored, so the count stays 100 rather than dropping to 0.
					if(value>=0 && value != _LolipopNum)
					{
						_LolipopNum = value;
						PlayerPrefs.SetInt(storeKeyPrefix+"lolipopNum",_LolipopNum );
						PlayerPrefs.Save();
					}
				}
		}
		
		private static int _EnergyNum = 10;
		public static int EnergyNum
		{
			 get 
			{
				return _EnergyNum;
			}
			set 
			{
				// Same guard: negative or unchanged values are dropped; accepted ones are saved at
				// once under "energyNum".
				if(value>=0 && value!=_EnergyNum)
				{
					_EnergyNum = value;
					PlayerPrefs.SetInt(storeKeyPrefix+"energyNum",_EnergyNum );
					PlayerPrefs.Save();
				}
			}
		}
		
		
		private static int _Hudiejie = 0;
		
		public static int HudiejieNum
		{
			 get 
			{
				return _Hudiejie;
			}
			set 
			{
				// Same guard, saved under "hudiejieNum".
				if(value>=0 && value != _Hudiejie)
				{
					_Hudiejie = value;
					PlayerPrefs.SetInt(storeKeyPrefix+"hudiejieNum",_Hudiejie );
					PlayerPrefs.Save();
				}
			}
		}

		private static int _Exp = 0;
		public static int ExpNum
		{
			get 
			{
				return _Exp;
			}
			set
			{
				// Same guard, saved under "expNum". SavePlayerInfo does not write experience, so
				// this setter is what keeps it stored.
				if(value>=0 && value != _Exp)
				{
					_Exp = value;
					PlayerPrefs.SetInt(storeKeyPrefix+"expNum", _Exp);
					PlayerPrefs.Save();
				}
			}
		}

		private static int _Activeness = 0;
		public static int ActivenessNum
		{
			get 
			{
				return _Activeness;
			}
			set
			{
				// Same guard, saved under "activenessNum" and written only here.
				if(value>=0 && value != _Activeness)
				{
					_Activeness = value;
					PlayerPrefs.SetInt(storeKeyPrefix+"activenessNum", _Activeness);
					PlayerPrefs.Save();
				}
			}
		}

		private static float _RMBPayed = 0;
		public static float RMBPayed
		{
			get 
			{
				return _RMBPayed;
			}
			set
			{
				// A float compared exactly, stored with SetFloat under "rmbpayed"; any change that
				// is not negative is saved.
				if(value>=0 && value != _RMBPayed)
				{
					_RMBPayed = value;
					PlayerPrefs.SetFloat(storeKeyPrefix+"rmbpayed", _RMBPayed);
					PlayerPrefs.Save();
				}
			}
		}

		/// <summary>
		/// Prepended to every PlayerPrefs key in this class; only the userId setter changes it.
		/// </summary>
		public static string storeKeyPrefix = string.Empty;
		private static string _userId = string.Empty;
		public static string userId
		{
			get {
				return _userId;
			}
			// An empty id gives an empty prefix, so keys such as "goldNum" are used unchanged. The
			// id "abc" gives "abc_", so the same value goes under "abc_goldNum".
			set {
				_userId = value;
				if(_userId.Equals(string.Empty))
				{
					storeKeyPrefix = string.Empty;
				}
				else
				{
					storeKeyPrefix = _userId+"_";
				}
			}
		}
		
		/// <summary>
		/// Picks a table by GameState.iCurrentCharacter and returns the shared array itself, not a
		/// copy. Any index outside 0–4 returns null.
		/// </summary>
		public static int[] getCurrentLolipopBonus()
		{
			if(GameState.iCurrentCharacter == 0)
			{
				return zzxLolipopBonus;
			}
			else if(GameState.iCurrentCharacter == 1)
			{
				return feifeiLolipopBonus;
			}
			else if(GameState.iCurrentCharacter == 2)
			{
				return crqLolipopBonus;
			}
			else if(GameState.iCurrentCharacter == 3)
			{
				return bobiLolipopBonus;
			}
			else if(GameState.iCurrentCharacter ==4)
			{
				return xddLolipopBonus;
			}
			return null;
		}
		
		/// <summary>
		/// Same index mapping and null result as getCurrentLolipopBonus, applied to the HP tables.
		/// </summary>
		public static int[] getCurrentHPArray()
		{
			if(GameState.iCurrentCharacter == 0)
			{
				return zzxHP;
			}
			else if(GameState.iCurrentCharacter == 1)
			{
				return feifeiHP;
			}
			else if(GameState.iCurrentCharacter == 2)
			{
				return crqHP;
			}
			else if(GameState.iCurrentCharacter == 3)
			{
				return bobiHP;
			}
			else if(GameState.iCurrentCharacter ==4)
			{
				return xddHP;
			}
			return null;
		}
		/// <summary>
		/// Same index mapping and null result, applied to the score-bonus tables.
		/// </summary>
		public static int[] getCurrentScoreArray()
		{
			if(GameState.iCurrentCharacter == 0)
			{
				return zzxScoreBonus;
			}
			else if(GameState.iCurrentCharacter == 1)
			{
				return feifeiScoreBonus;
			}
			else if(GameState.iCurrentCharacter == 2)
			{
				return crqScoreBonus;
			}
			else if(GameState.iCurrentCharacter == 3)
			{
				return bobiScoreBonus;
			}
			else if(GameState.iCurrentCharacter ==4)
			{
				return xddScoreBonus;
			}
			return null;
		}

		public static bool IsDailyAwardCollected(int day)
		{
			// The key joins the prefix, the day number and "dayaward": day 3 with prefix "abc_"
			// reads "abc_3dayaward". A missing key counts as not collected.
			int iCompleted = PlayerPrefs.GetInt(storeKeyPrefix+day+"dayaward",0);
			if(iCompleted!=0)
				return true;
			return false;
		}

		public static void CollectDailyAward(int day)
		{
			// Sets the flag to 1 without calling PlayerPrefs.Save.
			PlayerPrefs.SetInt(storeKeyPrefix+day+"dayaward",1);
		}

		public static void ResetDailyAwardCollected(int day)
		{
			PlayerPrefs.SetInt(storeKeyPrefix+day+"dayaward",0);
		}

		/// <summary>
		/// Tracks a seven-day login cycle. interval.Days counts whole days and drops the remainder.
		/// Under 24 hours returns -1 and changes nothing. Exactly one whole day (30 hours, say)
		/// advances the day. Two or more whole days (50 hours, say) restart at 0.
		/// </summary>
		public static int GetDay()
		{
			string strLoginTime = PlayerPrefs.GetString(storeKeyPrefix+"logintime",string.Empty);
			// The day returned is stored as currentday, which the next day moves on from.
			int iDay = PlayerPrefs.GetInt(storeKeyPrefix+"currentday",0);
			// First call: the current time is stored as DateTime.ToBinary text and day 0 is
			// returned.
			if(strLoginTime.Length ==0)
			{
				PlayerPrefs.SetString(storeKeyPrefix+"logintime", System.DateTime.Now.ToBinary().ToString());
				PlayerPrefs.SetInt(storeKeyPrefix+"currentday",0);
				return 0;
			}
			System.DateTime loginTime = System.DateTime.FromBinary(long.Parse(strLoginTime));
			System.TimeSpan interval = System.DateTime.Now - loginTime;
			// A gap of two or more days resets both the stored time and the day to 0.
			if(interval.Days>1)
			{
				PlayerPrefs.SetString(storeKeyPrefix+"logintime", System.DateTime.Now.ToBinary().ToString());
				PlayerPrefs.SetInt(storeKeyPrefix+"currentday",0);
				return 0;
			}
			else if(interval.Days == 1)
			{
				// Only a change of day stores a new login time, so repeated calls within a day
				// keep measuring from the same moment.
				PlayerPrefs.SetString(storeKeyPrefix+"logintime", System.DateTime.Now.ToBinary().ToString());
				iDay ++;
				// Wraps after 6, giving days 0–6, the same range as the seven rows of
				// dailyAwardBonus.
				if(iDay>6)
					iDay = 0;
				PlayerPrefs.SetInt(storeKeyPrefix+"currentday",iDay);
				return iDay;
			}
			else
				return -1;
		}

		/// <summary>
		/// Returns true only on the first call for this prefix, because that call also stores the
		/// marker; every later call returns false.
		/// </summary>
		public static bool IsFirstLogin()
		{
			int iResult = PlayerPrefs.GetInt(storeKeyPrefix+"firstlogin",-1);
			if(iResult ==- 1)
			{
				PlayerPrefs.SetInt(storeKeyPrefix+"firstlogin",1);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Same once-only pattern as IsFirstLogin, with its own key.
		/// </summary>
		public static bool IsFirstShowWulingGuide()
		{
			int iResult = PlayerPrefs.GetInt(storeKeyPrefix+"firstwuling",-1);
			if(iResult ==- 1)
			{
				PlayerPrefs.SetInt(storeKeyPrefix+"firstwuling",1);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Writes the backing fields directly, so loading does not trigger the setters'
		/// save-on-change.
		/// </summary>
		public static void LoadPlayerInfo()
		{
			// Defaults used when nothing is stored: 3000 lollipops, 50 gold eggs, 30 energy. The
			// egg and energy defaults differ from the field initializers.
			_LolipopNum = PlayerPrefs.GetInt(storeKeyPrefix+"lolipopNum",3000);
			_GoldEggNum = PlayerPrefs.GetInt(storeKeyPrefix+"goldNum",50);
			_EnergyNum = PlayerPrefs.GetInt (storeKeyPrefix+"energyNum",30);
			_Hudiejie = PlayerPrefs.GetInt(storeKeyPrefix+"hudiejieNum",0);
			_RMBPayed = PlayerPrefs.GetFloat(storeKeyPrefix+"rmbpayed",0);
			_Exp = PlayerPrefs.GetInt(storeKeyPrefix+"expNum",0);
			_Activeness = PlayerPrefs.GetInt(storeKeyPrefix+"activenessNum",0);
			if(bXMEanble)
				GameState.iCurrentCharacter = PlayerPrefs.GetInt (storeKeyPrefix+"currentcharacter",0);
			else
				GameState.iCurrentCharacter = PlayerPrefs.GetInt (storeKeyPrefix+"currentcharacter",0);
			// A missing key gives 0 here, replacing the initial 1000000.
			historyScore = PlayerPrefs.GetInt(storeKeyPrefix+"history_score",0);
			// These fill characterOwned and iCurrentBianshenLevels in place from their stored
			// strings.
			LoadCharacterInfo();
			LoadBianshenInfo();
			iCurrentMaxGuanka = PlayerPrefs.GetInt(storeKeyPrefix+"currentmaxguanka",1);
			// Sound and left-attack flags are set into SoundManager and bLeftAttackOp from stored
			// or channel-based defaults.
			LoadSettings();
			LoadLibaoSetting();
			iShowFreeReborn = PlayerPrefs.GetInt(storeKeyPrefix+"freereborn_showed",0);
			iShowFreeWuling = PlayerPrefs.GetInt(storeKeyPrefix+"freewuling_showed",0);
		}
		
		public static void LoadLibaoSetting()
		{
			// With nothing stored, all four slots become "1".
			string strLibaoSwitch = PlayerPrefs.GetString(storeKeyPrefix+"LibaoSwitch","1|1|1|1");
			string[] s = strLibaoSwitch.Split('|');
			// Extra parts of a stored string (SetLibaoSetting saves it whole) are ignored, as
			// SetLibaoSetting ignores them.
			for(int i=0;i<s.Length && i<sLibaoToggle.Length;i++)
			{
				sLibaoToggle[i] = s[i];
			}
		}
		
		public static void SetLibaoSetting(string s)
		{
			string[] split = s.Split('|');
			if(split!=null && split.Length>0)
			{
				// Copies exactly four parts, and then stores the whole string as given, so
				// LoadLibaoSetting reads back the same first four.
				for(int i=0;i<4;i++)
				{
					sLibaoToggle[i] = split[i];
				}
				PlayerPrefs.SetString(storeKeyPrefix+"LibaoSwitch",s);
			}
		}
		
		public static void LoadSettings()
		{
			int defaultSettingValue = 1;
			// On the BasePay channel, stored music and sfx toggles are ignored. Both flags follow
			// one value: the Android billing music setting on Android, or 1 on any other platform.
			if(AnyPaySDK.PayToolkit.GetInstance().ChannelID == AnyPaySDK.ChannelID.BasePay)
			{
				if(Application.platform == RuntimePlatform.Android)
				{
					Debug.Log("bmusic base " + CmBillingAndroid.Instance.IsMusicEnabled());
					if(CmBillingAndroid.Instance.IsMusicEnabled())
					{
						defaultSettingValue = 1;
					}
					else
					{
						defaultSettingValue = 0;
					}
				}
				if(defaultSettingValue == 1)
				{
					SoundManager.bEnableMusic =true;
					SoundManager.bEnableSfx = true;
				}
				else
				{
					SoundManager.bEnableMusic =false;
					SoundManager.bEnableSfx = false;
				}
			}
			else
			{
				// On any other channel, music and sfx each come from their stored toggle. Only a
				// stored 1 enables one; a missing key uses the default of 1.
				int iMusicToggle = PlayerPrefs.GetInt(storeKeyPrefix+"musictoggle",defaultSettingValue);
				if(iMusicToggle == 1)
				{
					SoundManager.bEnableMusic = true;
				}
				else
				{
					SoundManager.bEnableMusic = false;
				}
				int iSFXToggle = PlayerPrefs.GetInt(storeKeyPrefix+"sfxtoggle",defaultSettingValue);
				if(iSFXToggle == 1)
				{
					SoundManager.bEnableSfx = true;
				}
				else
				{
					SoundManager.bEnableSfx = false;
				}
			}
			
			// Defaults to 1, so left attack is on unless 0 or another value was stored.
			int iLeftAttack = PlayerPrefs.GetInt(storeKeyPrefix+"leftattack",1);
			if(iLeftAttack == 1)
				bLeftAttackOp = true;
			else
				bLeftAttackOp = false;
		}
		
		public static void LoadCharacterInfo()
		{
			// With nothing stored, all five characters read as 1. Each part goes through
			// Convert.ToInt32, which throws FormatException if a part is not a number.
			string currentCharacterString = PlayerPrefs.GetString(storeKeyPrefix+"character","1|1|1|1|1");
			string[] s = currentCharacterString.Split('|');
			for(int i=0;i<characterOwned.Length;i++)
			{
				characterOwned[i] = System.Convert.ToInt32(s[i]);
			}
		}
		
		public static void LoadBianshenInfo()
		{
			// Same parsing and default as LoadCharacterInfo, filling the five transformation
			// levels.
			string bianshenString = PlayerPrefs.GetString(storeKeyPrefix+"bianshen","1|1|1|1|1");
			string[] s = bianshenString.Split('|');
			for(int i=0;i<iCurrentBianshenLevels.Length;i++)
			{
				iCurrentBianshenLevels[i] = System.Convert.ToInt32(s[i]);
			}
		}

		public static void SavePlayerInfo()
		{
			// Writes the counters that have no save of their own. Experience, activeness and the
			// payment total are left to their setters, and historyScore to SaveHistoryScore.
			PlayerPrefs.SetInt (storeKeyPrefix+"lolipopNum", _LolipopNum);
			PlayerPrefs.SetInt (storeKeyPrefix+"goldNum", _GoldEggNum);
			PlayerPrefs.SetInt (storeKeyPrefix+"energyNum", _EnergyNum);
			PlayerPrefs.SetInt (storeKeyPrefix+"hudiejieNum", _Hudiejie);
			PlayerPrefs.SetInt(storeKeyPrefix+"currentcharacter",GameState.iCurrentCharacter);
			PlayerPrefs.SetInt(storeKeyPrefix+"currentmaxguanka",iCurrentMaxGuanka);
			PlayerPrefs.Save();
			// SaveBianshenInfo does not call Save, and SaveSettings, which runs after it, flushes
			// its write.
			SaveCharacterInfo();
			SaveBianshenInfo();
			SaveSettings();
			SaveFreeShowInfo();
		}

		public static void SaveFreeShowInfo()
		{
			PlayerPrefs.SetInt(storeKeyPrefix+"freereborn_showed",iShowFreeReborn);
			PlayerPrefs.SetInt(storeKeyPrefix+"freewuling_showed",iShowFreeWuling);
			PlayerPrefs.Save();
		}
		
		/// <summary>
		/// Writes only historyScore and flushes; LoadPlayerInfo reads it back.
		/// </summary>
		public static void SaveHistoryScore()
		{
			PlayerPrefs.SetInt(storeKeyPrefix+"history_score",historyScore);
			PlayerPrefs.Save();
		}

		public static void SaveMaxGuanKa()
		{
			PlayerPrefs.SetInt(storeKeyPrefix+"currentmaxguanka",iCurrentMaxGuanka);
			PlayerPrefs.Save();
		}
		
		/// <summary>
		/// Writes just the lollipop, gold egg and energy counters and flushes, without touching
		/// characters or settings.
		/// </summary>
		public static void SavePropsInfo()
		{
			PlayerPrefs.SetInt(storeKeyPrefix+"lolipopNum",_LolipopNum);
			PlayerPrefs.SetInt(storeKeyPrefix+"goldNum",_GoldEggNum);
			PlayerPrefs.SetInt(storeKeyPrefix+"energyNum",EnergyNum);
			PlayerPrefs.Save();
		}
		
		/// <summary>
		/// Each flag is stored as 1 or 0, the values LoadSettings checks; on the BasePay channel
		/// LoadSettings ignores the saved sound toggles.
		/// </summary>
		public static void SaveSettings()
		{
			if(SoundManager.bEnableMusic)
			{
				PlayerPrefs.SetInt(storeKeyPrefix+"musictoggle",1);
			}
			else
			{
				PlayerPrefs.SetInt(storeKeyPrefix+"musictoggle",0);
			}
			if(SoundManager.bEnableSfx)
			{
				PlayerPrefs.SetInt(storeKeyPrefix+"sfxtoggle",1);
			}
			else
			{
				PlayerPrefs.SetInt(storeKeyPrefix+"sfxtoggle",0);
			}
			if(bLeftAttackOp)
			{
				PlayerPrefs.SetInt(storeKeyPrefix+"leftattack",1);
			}
			else
			{
				PlayerPrefs.SetInt(storeKeyPrefix+"leftattack",0);
			}
			PlayerPrefs.Save();
		}
		
		/// <summary>
		/// Joins the entries with '|' and no trailing separator. The initial {4,1,1,1,1} is stored
		/// as "4|1|1|1|1", the form LoadCharacterInfo splits.
		/// </summary>
		public static void SaveCharacterInfo()
		{
			string currentCharacterSTring = string.Empty;
			for(int i=0;i<characterOwned.Length;i++)
			{
				currentCharacterSTring = currentCharacterSTring+characterOwned[i];
				if(i!=characterOwned.Length-1)
					currentCharacterSTring = currentCharacterSTring+"|";
			}
			PlayerPrefs.SetString(storeKeyPrefix+"character",currentCharacterSTring);
			PlayerPrefs.Save();
		}
		/// <summary>
		/// Builds the same '|'-joined form as SaveCharacterInfo but calls no Save itself.
		/// </summary>
		public static void SaveBianshenInfo()
		{
			string bianshenString = string.Empty;
			for(int i=0;i<iCurrentBianshenLevels.Length;i++)
			{
				bianshenString = bianshenString+iCurrentBianshenLevels[i];
				if(i!=iCurrentBianshenLevels.Length-1)
					bianshenString = bianshenString+"|";
			}
			PlayerPrefs.SetString(storeKeyPrefix+"bianshen",bianshenString);
		}
		public static bool IsTutorialShowed(int id)
		{
			// Tutorial 3 uses the key prefix + "tutorial3"; a missing key reads as not shown.
			string key = "tutorial"+id;
			int iTutorialShowed = PlayerPrefs.GetInt(storeKeyPrefix+key, 0);
			if(iTutorialShowed == 0)
				return false;
			return true;
		}
		public static void SetTutorialShowed(int id)
		{
			string key = "tutorial"+id;
			PlayerPrefs.SetInt(storeKeyPrefix+key, 1);
			PlayerPrefs.Save();
		}
		
		public static bool IsRankInfoUpdated()
		{
			// A missing key counts as not updated.
			int iUpdated = PlayerPrefs.GetInt(storeKeyPrefix+"rankinfoupdated",0);
			if(iUpdated ==0)
				return false;
			return true;
		}
		
		public static void UpdatedRankInfo()
		{
			// Stores the marker without calling PlayerPrefs.Save.
			PlayerPrefs.SetInt(storeKeyPrefix+"rankinfoupdated",1);
		}
		
		/// <summary>
		/// With bdefault set, returns a single placeholder entry at rank 1 with score 0. Otherwise
		/// it builds 30 entries ranked 1–30, each filled by Rank_info.DeserializeInfo.
		/// </summary>
		public static List<Rank_info> LoadRankInfo(bool bdefault)
		{
			List<Rank_info> list = new List<Rank_info>();
			if(bdefault)
			{
				Rank_info info1 = new Rank_info();
				info1.rank = 1;
				info1.nick_name = "小灰机";
				info1.week_charactor_id = 0;
				info1.week_charactor_lv = 1;
				info1.week_score = 0;
				list.Add(info1);
			}
			else
			{
				for(int i=0;i<30;i++)
				{
					Rank_info info1 = new Rank_info();
					info1.rank = i+1;
					info1.DeserializeInfo();
					list.Add(info1);
				}
			}
			return list;
		}
		
		/// <summary>
		/// Calls SerializeInfo on each entry in list order; an empty list stores nothing.
		/// </summary>
		public static void SaveRankInfo(List<Rank_info> list)
		{
			foreach(Rank_info info in list)
			{
				info.SerializeInfo();
			}
		}

		public static int GetFirstPass()
		{
			// Returns 0 until SaveFirstPass has stored 1.
			int i = PlayerPrefs.GetInt(storeKeyPrefix+"firstPassAdventure",0);
			return i;
		}
		
		public static void SaveFirstPass()
		{
			PlayerPrefs.SetInt(storeKeyPrefix+"firstPassAdventure",1);
			PlayerPrefs.Save();
		}
		
		/// <summary>
		/// Adds the code to a '|'-separated list: stored "A" plus "B" becomes "A|B", and an empty
		/// store becomes just "B". Save is not called here.
		/// </summary>
		public static void SaveGameCode(string code)
		{
			string codes =PlayerPrefs.GetString (storeKeyPrefix+"gamegiftcode",string.Empty);
			string[] s = codes.Split('|');
			if(codes.Length > 0)
			{
				codes += "|";
				codes += code;
			}
			else
				codes += code;
			
			PlayerPrefs.SetString(storeKeyPrefix+"gamegiftcode",codes);
				
		}
		/// <summary>
		/// Splits the stored list and reports true only for a part that equals the code exactly,
		/// case included.
		/// </summary>
		public static bool IsGameCodeUsed(string code)
		{
			string codes =PlayerPrefs.GetString (storeKeyPrefix+"gamegiftcode",string.Empty);
			string[] s = codes.Split('|');
			for(int i=0;i<s.Length;i++)
			{
			 	if(s[i].Equals(code))
				return true;
			}
			return false;
		}


}
