/*
 * Builds a two-tab task screen. The daily tab lists daily tasks with an activeness bar and five
 * reward boxes, and the achievement tab lists achievements 1 to 18. Awake looks up the child
 * widgets, shows the daily tab and fills both grids, and UpdatePanel rebuilds them from
 * AchievementsConfig, DailyTaskConfig and GameData. Claim buttons, reward boxes and the one-click
 * button save the changed task state, open a Reward Panel V2 under uiRoot and deactivate this
 * panel, which OnDisable then destroys, so every claim closes the screen. Refresh spends five gold
 * eggs to reset the daily tasks.
 */
using UnityEngine;

public class AchievementPanelV2 : UIBasePanel
{
	private Transform dailyPanelTopBar;
	private Transform achievePanelTopBar;

	private Transform dailyTaskWidget;
	private Transform achieveWidget;

	private Transform activnessProgress;
	private Transform dailyGrid;

	private Transform achieveGrid;

	private Transform backBtn;

	/// <summary>
	/// True while the daily tab is shown; SwitchTab reads only this flag to decide which widgets
	/// and tab sprites are active.
	/// </summary>
	private bool bDailyFocus;

	private Transform refreshButton;
	private Transform oneClickButton;

	/// <summary>
	/// Reward boxes Box1 to Box5. Slot i pairs with ActivenessAttribute(i), and the click handler
	/// recovers the slot from the digit in the box's name.
	/// </summary>
	private Transform[] activnessbox = new Transform[5];

	void Awake()
	{
		base.Awake ();

		backBtn = transform.FindChild ("Back Button");

		dailyPanelTopBar = transform.FindChild ("Board/TopLeftFocus");
		achievePanelTopBar = transform.FindChild ("Board/TopRightFocus");

		dailyTaskWidget = transform.FindChild ("DailyTask Widget");
		dailyGrid = dailyTaskWidget.FindChild ("Scroll View/Grid");
		activnessProgress = dailyTaskWidget.FindChild ("Level Progress Bar");
		activnessbox [0] = dailyTaskWidget.FindChild ("Box1");
		activnessbox [1] = dailyTaskWidget.FindChild ("Box2");
		activnessbox [2] = dailyTaskWidget.FindChild ("Box3");
		activnessbox [3] = dailyTaskWidget.FindChild ("Box4");
		activnessbox [4] = dailyTaskWidget.FindChild ("Box5");

		achieveWidget = transform.FindChild ("Achievement Widget");
		achieveGrid = achieveWidget.FindChild ("Scroll View/Grid");

		refreshButton = transform.FindChild ("Board/Refresh Button");
		oneClickButton = transform.FindChild ("Board/Oneclick Button");
		
		// Every lookup above must have run before SwitchTab and UpdatePanel, since both use these
		// Transforms directly.
		bDailyFocus = true;
		
		SwitchTab ();
		
		UpdatePanel ();
		
		// Tabs, back, refresh and one-click all share OnButtonClick, which tells them apart by
		// GameObject name.
		UIEventListener.Get (dailyPanelTopBar.gameObject).onClick = OnButtonClick;
		UIEventListener.Get (achievePanelTopBar.gameObject).onClick = OnButtonClick;
		
		UIEventListener.Get (backBtn.gameObject).onClick = OnButtonClick;

		UIEventListener.Get (refreshButton.gameObject).onClick = OnButtonClick;
		UIEventListener.Get (oneClickButton.gameObject).onClick = OnButtonClick;
	}

	void OnEnable() {
		UpdateTopbar(); 
	}

	/// <summary>
	/// Rebuilds both grids from current saved state; called from Awake, after a refresh and after a
	/// one-click collection.
	/// </summary>
	public void UpdatePanel()
	{
		UpdateAchieveTaskGrid ();
		UpdateDailyTaskGrid ();
	}

	void UpdateAchieveTaskGrid()
	{
		UIGrid grid = achieveGrid.GetComponent<UIGrid>();
		
		// DestroyImmediate is needed here because Destroy is deferred to the end of the frame, so
		// childCount would not drop and this loop would not finish.
		while (grid.transform.childCount > 0) {
			DestroyImmediate(grid.transform.GetChild(0).gameObject);
		}
		
		// Achievement ids 1 through 18 get one row each, named "achievement item<id>" so that
		// OnButtonClick can read the id back.
		for(int i=1; i<19; i++)
		{
			AchievementsAttribute achievement = AchievementsConfig.GetAchievement(i);
			
			achievement.SetDesp();
			
			GameObject item = NGUITools.AddChild(achieveGrid.gameObject, Resources.Load("UI/MainsceneV2/AchieveTask Item") as GameObject);
			item.name = "achievement item" + i;
			
			item.transform.FindChild("Task Name").GetComponent<UILabel>().text = "[b]" + achievement.desp + "[/b]";
			// Tiers are indexed 0 to 2. A level above 2 means every tier is claimed, so the index
			// is clamped to 2 and progress shows the last target over itself; for example, level 3
			// with totalCount[2] = 50 shows 50/50.
			int nLevel = achievement.level;
			if(nLevel>2) {
				nLevel = 2;
				item.transform.FindChild("ProgressLabel").GetComponent<UILabel>().text = "[b]" + achievement.totalCount[nLevel].ToString() + "/" + achievement.totalCount[nLevel].ToString() + "[/b]";
			}
			else {
				item.transform.FindChild("ProgressLabel").GetComponent<UILabel>().text = "[b]" + achievement.currentCount.ToString() + "/" + achievement.totalCount[nLevel].ToString() + "[/b]";
			}
			item.transform.FindChild("Gold/Num").GetComponent<UILabel>().text = "[b]x" + achievement.price[nLevel] +"[/b]";
			
			GameObject buttonObj = item.transform.FindChild("Button").gameObject;
			// Wired on every row before the state checks; the claimable branch relies on the
			// handler being set here.
			UIEventListener.Get(buttonObj).onClick = this.OnButtonClick;
			
			// Three display states: all tiers claimed (claimed sprite), not yet satisfied
			// (in-progress marker instead of a button), or claimable (active button).
			if (achievement.level >= 3) {
				item.transform.FindChild("Button").gameObject.SetActive(true);
				
				item.transform.FindChild("Button").GetComponent<UIButton>().enabled = false;
				item.transform.FindChild("Button").GetComponent<UISprite>().spriteName = "main_achieve_yilingqu";
				// every tier is claimed: the button only shows it, a click pays nothing
				UIEventListener.Get(buttonObj).onClick = null;
				item.transform.FindChild("Doing").gameObject.SetActive(false);
			}
			else if(!achievement.IsSatisfied()) {
				item.transform.FindChild("Button").gameObject.SetActive(false);
				item.transform.FindChild("Doing").gameObject.SetActive(true);
			}
			else {
				item.transform.FindChild("Button").gameObject.SetActive(true);
				item.transform.FindChild("Doing").gameObject.SetActive(false);
			}
		}

		// Asks the grid to lay out its new children on its next update.
		grid.repositionNow = true;
	}

	void UpdateActivenessPart()
	{
		// The float cast avoids integer division; 80 activeness fills the bar, so a total of 40
		// shows 0.5.
		activnessProgress.GetComponent<UISlider>().value = (float)GameData.ActivenessNum/80;
		Debug.Log("GameData.ActivenessNum" + GameData.ActivenessNum);
		for(int i=0; i<5; i++)
		{
			// Each box is gated by the activeness total. Reachable, unopened boxes pulse and take
			// clicks, opened boxes show the open sprite, and unreachable boxes stay closed and
			// inert.
			ActivenessAttribute att = new ActivenessAttribute(i);
			if(att.IsEnableOpen(GameData.ActivenessNum))
			{
				if(att.IsBoxOpened())
				{
					activnessbox[i].GetComponent<TweenScale>().enabled = false;
					activnessbox[i].GetComponent<UISprite>().spriteName = "main_achieve_box" + (i+1) + "_open";
					activnessbox[i].GetComponent<UIButton>().enabled = false;
				}
				else
				{
					activnessbox[i].GetComponent<TweenScale>().enabled = true;
					activnessbox[i].GetComponent<TweenScale>().Play();
					activnessbox[i].GetComponent<UISprite>().spriteName = "main_achieve_box" + (i+1);
					activnessbox[i].GetComponent<UIButton>().enabled = true;

					UIEventListener.Get(activnessbox[i].gameObject).onClick = OnActiveBoxClick;
				}
			}
			else
			{
				activnessbox[i].GetComponent<TweenScale>().enabled = false;
				activnessbox[i].GetComponent<UISprite>().spriteName = "main_achieve_box" + (i+1);
				activnessbox[i].GetComponent<UIButton>().enabled = false;
			}
		}
	}

	void UpdateDailyTaskGrid()
	{
		// The activeness bar and boxes are refreshed whenever the daily rows are rebuilt.
		UpdateActivenessPart();

		UIGrid grid = dailyGrid.GetComponent<UIGrid>();
		
		while (grid.transform.childCount > 0) {
			DestroyImmediate(grid.transform.GetChild(0).gameObject);
		}

		// Rows are named "daily item<id>" by default; only claimable rows are renamed below.
		int[] taskIDs = DailyTaskConfig.GetDailyTaskIDs();
		for(int i=0; i<taskIDs.Length; i++)
		{
			DailyTaskAttribute daily = DailyTaskConfig.GetDailyTask(taskIDs[i]);
			
			daily.SetDesp();
			
			GameObject item = NGUITools.AddChild(dailyGrid.gameObject, Resources.Load("UI/MainsceneV2/DailyTask Item") as GameObject);
			item.name = "daily item" + taskIDs[i];
			
			item.transform.FindChild("Task Name").GetComponent<UILabel>().text = "[b]" + daily.desp + "[/b]";
			item.transform.FindChild("Huoyuedu/Num").GetComponent<UILabel>().text = "[b]x" + daily.activeness + "[/b]";
			item.transform.FindChild("Exp/Num").GetComponent<UILabel>().text = "[b]x" + daily.exp + "[/b]";
			item.transform.FindChild("ProgressLabel").GetComponent<UILabel>().text = "[b]" + daily.currentCount.ToString() + "/" + daily.totalCount.ToString() + "[/b]";
			
			// Unsatisfied rows hide the button. Satisfied rows show it, either as an inert claimed
			// sprite or as an active claim button.
			if(!daily.IsSatisfied()) {
				item.transform.FindChild("Button").gameObject.SetActive(false);
				item.transform.FindChild("Doing").gameObject.SetActive(true);
			}
			else
			{
				if(daily.IsCollected())
				{
					// disable button and change bg
					item.transform.FindChild("Button").GetComponent<UIButton>().enabled = false;
					item.transform.FindChild("Button").GetComponent<UISprite>().spriteName = "main_achieve_yilingqu";
				}
				else {
					// A claimable task is renamed with a leading "A" so alphabetic sorting puts it
					// ahead of "daily item" rows. OnDailyTaskButtonClick pays only rows named
					// "Adaily item", and reads the id after that prefix's 11 characters.
					item.name = "Adaily item" + taskIDs[i];
					item.transform.FindChild("Button").GetComponent<UIButton>().enabled = true;
					item.transform.FindChild("Button").GetComponent<UISprite>().spriteName = "main_achieve_btn_lingqu";
				}

				// Resizes the button to the atlas size of whichever sprite was just chosen, so
				// each sprite draws at its own dimensions.
				int width = item.transform.FindChild("Button").GetComponent<UISprite>().GetAtlasSprite().width;
				int height = item.transform.FindChild("Button").GetComponent<UISprite>().GetAtlasSprite().height;
				item.transform.FindChild("Button").GetComponent<UISprite>().SetDimensions(width,height);

				item.transform.FindChild("Doing").gameObject.SetActive(false);
				item.transform.FindChild("Button").gameObject.SetActive(true);
				
				// add click event
				UIEventListener.Get(item.transform.FindChild("Button").gameObject).onClick = OnDailyTaskButtonClick;
			}
		}
		// Sorting is set after every row exists, so the reposition places the claimable "Adaily
		// item" rows first.
		grid.sorting = UIGrid.Sorting.Alphabetic;
		grid.repositionNow = true;
	}
	
	void Start () {
	
	}
	
	void OnActiveBoxClick(GameObject box)
	{
		// Box names are "Box1" to "Box5", so the text after the first three characters is 1 to 5,
		// and index-1 gives slot 0 to 4, matching UpdateActivenessPart.
		string strInt = box.name.Substring(3);
		int index = System.Convert.ToInt32(strInt);
		
		ActivenessAttribute activeness = new ActivenessAttribute(index-1);
		// The box is marked open before the reward panel is built; each reward then becomes one
		// Gacha_Return entry.
		activeness.OpenBox();
		
		GameObject panelObj = NGUITools.AddChild(uiRoot, Resources.Load("UI/MainsceneV2/Reward Panel V2") as GameObject);
		RewardPanelV2 panel = panelObj.GetComponent<RewardPanelV2>();
		
		
		// treasure rewards
		
		System.Collections.Generic.List<RewardItemAttribute> rewards = activeness.GetRewards();
		foreach(RewardItemAttribute reward in rewards)
		{
			Gacha_Return temp = new Gacha_Return();
			temp.gacha_type = reward.rewardType;
			temp.gacha_value = reward.rewardCount;
			
			panel.AddData(temp);
		}
		
		panel.UpdatePanel(5);
		// Deactivating triggers OnDisable, which destroys this panel; the reward panel is parented
		// under uiRoot, so it stays.
		gameObject.SetActive(false);
	}

	void OnDailyTaskButtonClick(GameObject button)
	{
		// The handler sits on the Button child, so the row's name is read from its parent.
		string buttonName = button.transform.parent.gameObject.name;
		
		if(buttonName.StartsWith("Adaily item"))
		{
			string strInt = buttonName.Substring(11);
			Debug.Log("button " + strInt);
			int index = System.Convert.ToInt32(strInt);
			
			DailyTaskAttribute daily = DailyTaskConfig.GetDailyTask(index);
			
			
			Gacha_Return reward1 = new Gacha_Return();
			reward1.gacha_type = RewardItemAttribute.DT_REWARD_EXP;
			reward1.gacha_value = daily.exp;
			
			Gacha_Return reward2 = new Gacha_Return();
			reward2.gacha_type = RewardItemAttribute.DT_REWARD_ACTIVENESS;
			reward2.gacha_value = daily.activeness;

			// Marks the task collected and saves it before rebuilding, so the rebuilt row shows
			// the claimed sprite.
			daily.iCollect = 1;
			daily.SaveAttribute();

			UpdateDailyTaskGrid();
			// Destroy runs at frame end, so the code below still runs after this deactivation and
			// OnDisable.
			gameObject.SetActive(false);

			
			// task complete
			GameObject panelObj = NGUITools.AddChild(uiRoot, Resources.Load("UI/MainsceneV2/Reward Panel V2") as GameObject);
			RewardPanelV2 panel = panelObj.GetComponent<RewardPanelV2>();
			panel.AddData(reward1);
			panel.AddData(reward2);

			panel.UpdatePanel(5);
			
			// talkingdata
			System.Collections.Generic.Dictionary<string, object> dict = new System.Collections.Generic.Dictionary<string, object>();
			dict.Add("taskname", daily.desp);
			TalkingDataGA.OnEvent ("DailyTaskReward", dict);
		}
	}
	
	void OnButtonClick(GameObject button)
	{
		// Back, the tabs, achievement claim buttons, refresh and one-click all arrive here and are
		// routed by the clicked GameObject's name.
		SoundManager.PlaySfxClickButton ();

		base.OnButtonClick(button);

		if(button.name.Equals(backBtn.name))
		{
			mainscene.ShowPanel(MainScene.PANEL_MAINMENU, MainSceneV2.PRE_PANEL);
		}
		else if(button.name.Equals(dailyPanelTopBar.name))
		{
			bDailyFocus = true;
			
			SwitchTab();
		}
		else if(button.name.Equals(achievePanelTopBar.name))
		{
			bDailyFocus = false;
			
			SwitchTab();
		}
		else if(button.name.Equals("Button"))
		{
			Debug.Log("button" + button.name);
			
			GameObject item = button.transform.parent.gameObject;
			Debug.Log("button parent " + item.name);
			if(item.name.Contains("achievement item"))
			{
				// "achievement item" is 16 characters long, so "achievement item7" yields 7.
				string strInt = item.name.Substring(16);
				Debug.Log("button " + strInt);


				int index = System.Convert.ToInt32(strInt);
				
				AchievementsAttribute achievement = AchievementsConfig.GetAchievement(index);
				
				Gacha_Return reward = new Gacha_Return();
				reward.gacha_type = RewardItemAttribute.DT_REWARD_GOLD;
				// The reward is read at the current tier before level is raised, and currentCount
				// restarts at 0 for the next tier.
				reward.gacha_value = achievement.price[achievement.level];

				achievement.level++;
				achievement.currentCount = 0;
				achievement.SaveAttribute();
				
				UpdateAchieveTaskGrid();


				// add complete achtask count
				AchievementsAttribute achieveAch = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_COMPLETE_ACHTASK);
				// Each claimed tier also counts toward the achievement that tracks completed
				// achievement claims.
				achieveAch.currentCount++;
				achieveAch.SaveAttribute();
				
				
				// task complete
				
				gameObject.SetActive(false);
				
				GameObject panelObj = NGUITools.AddChild(uiRoot, Resources.Load("UI/MainsceneV2/Reward Panel V2") as GameObject);
				RewardPanelV2 panel = panelObj.GetComponent<RewardPanelV2>();
				panel.AddData(reward);
				panel.UpdatePanel(5);
				
				// talkingdata
				System.Collections.Generic.Dictionary<string, object> dict = new System.Collections.Generic.Dictionary<string, object>();
				dict.Add("achievename", achievement.desp);
				TalkingDataGA.OnEvent ("AchievementskReward", dict);
			}
		}
		else if(button.name.Equals(refreshButton.name))
		{
			// Refresh costs five gold eggs, so 7 leaves 2; with fewer, a tip popup appears and
			// nothing changes.
			if(GameData.GoldEggNum >= 5)
			{
				GameData.GoldEggNum -= 5;
				UpdateTopbar();
				
				DailyTaskConfig.ResetDailyTasks();
				
				UpdatePanel();
			}
			else
			{
				ShowTipPopup("您的金蛋不足，请购买。", 0);
			}
		}
		else if(button.name.Equals(oneClickButton.name))
		{
			// Runs only if some achievement or daily task is ready; otherwise a tip popup is
			// shown.
			if(AchievementsConfig.hasCompleteTasks()||(DailyTaskConfig.HasCompleteTasks()))
			{
				System.Collections.Generic.List<AchievementsAttribute> achievement = AchievementsConfig.GetCompleteAchievemtns();
				System.Collections.Generic.List<DailyTaskAttribute> dailyTask = DailyTaskConfig.GetCompleteTask();
				
				GameObject panelObj = NGUITools.AddChild(uiRoot, Resources.Load("UI/MainsceneV2/Reward Panel V2") as GameObject);
				RewardPanelV2 panel = panelObj.GetComponent<RewardPanelV2>();
				
				System.Collections.Generic.Dictionary<string, object> dict = new System.Collections.Generic.Dictionary<string, object>();
				
				if(achievement.Count > 0)
				{
					foreach(AchievementsAttribute achieve in achievement)
					{
						Gacha_Return reward = new Gacha_Return();
						reward.gacha_type = RewardItemAttribute.DT_REWARD_GOLD;
						reward.gacha_value = achieve.price[achieve.level];
						
						achieve.level++;
						achieve.currentCount = 0;
						achieve.SaveAttribute();
						panel.AddData(reward);
						
						// Keys carry the id because Dictionary.Add throws on a repeated key, and
						// several entries share the same prefix.
						dict.Add("achievename" + achieve.id, achieve.desp);
					}
					// add complete achtask count, one for each achievement collected
					AchievementsAttribute achieveAch = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_COMPLETE_ACHTASK);
					// Adds one per collected achievement, so three claims add 3, matching the
					// single-claim path's increment.
					achieveAch.currentCount += achievement.Count;
					achieveAch.SaveAttribute();
				}
				
				if(dailyTask.Count > 0)
				{
					foreach(DailyTaskAttribute daily in dailyTask)
					{
						Gacha_Return reward1 = new Gacha_Return();
						reward1.gacha_type = RewardItemAttribute.DT_REWARD_EXP;
						reward1.gacha_value = daily.exp;
						
						Gacha_Return reward2 = new Gacha_Return();
						reward2.gacha_type = RewardItemAttribute.DT_REWARD_ACTIVENESS;
						reward2.gacha_value = daily.activeness;
						
						daily.iCollect = 1;
						daily.SaveAttribute();

						panel.AddData(reward1);
						panel.AddData(reward2);
					
						dict.Add("taskname" + daily.id, daily.desp);
					}
					
					if(dict.Count > 0)
					{
						TalkingDataGA.OnEvent ("OneClickAchieve", dict);
					}
				}
				// Grids are rebuilt after every save, before the panel is deactivated and the
				// rewards are shown.
				UpdatePanel();
				gameObject.SetActive(false);
				
				panel.UpdatePanel(5);
			}
			else
			{
				ShowTipPopup("您还没有完成一项任务，加油哦！", 0);
			}
		}
		else if(button.name.Contains("box"))
		{
			string strInt = button.name.Substring(3);
			int index = System.Convert.ToInt32(strInt);
		}
	}

	void SwitchTab()
	{
		// The focused tab gets the on sprite and title with its UIButton disabled, and the other
		// tab gets the off state; the refresh button is shown only on the daily tab.
		if(bDailyFocus)
		{
			dailyPanelTopBar.GetComponent<UIButton>().enabled = false;
			dailyPanelTopBar.GetComponent<UISprite>().spriteName = "main_achieve_panel_top_focus_on";
			dailyPanelTopBar.FindChild("TitleOn").gameObject.SetActive(true);
			dailyPanelTopBar.FindChild("TitleOff").gameObject.SetActive(false);

			achievePanelTopBar.GetComponent<UIButton>().enabled = true;
			achievePanelTopBar.GetComponent<UISprite>().spriteName = "main_achieve_panel_top_focus_off";
			achievePanelTopBar.FindChild("TitleOn").gameObject.SetActive(false);
			achievePanelTopBar.FindChild("TitleOff").gameObject.SetActive(true);

			dailyTaskWidget.gameObject.SetActive(true);
			achieveWidget.gameObject.SetActive(false);

			refreshButton.gameObject.SetActive(true);

		}
		else
		{
			dailyPanelTopBar.GetComponent<UIButton>().enabled = true;
			dailyPanelTopBar.GetComponent<UISprite>().spriteName = "main_achieve_panel_top_focus_off";
			dailyPanelTopBar.FindChild("TitleOn").gameObject.SetActive(false);
			dailyPanelTopBar.FindChild("TitleOff").gameObject.SetActive(true);

			achievePanelTopBar.GetComponent<UIButton>().enabled = false;
			achievePanelTopBar.GetComponent<UISprite>().spriteName = "main_achieve_panel_top_focus_on";
			achievePanelTopBar.FindChild("TitleOn").gameObject.SetActive(true);
			achievePanelTopBar.FindChild("TitleOff").gameObject.SetActive(false);
			
			dailyTaskWidget.gameObject.SetActive(false);
			achieveWidget.gameObject.SetActive(true);

			refreshButton.gameObject.SetActive(false);
		}
	}

	void OnDisable()
	{
		// Any deactivation destroys the panel, so reopening it needs a new instance.
		Destroy(gameObject);
	}
}
