/*
 * Collects rewards from gacha results, daily tasks or achievements, lists them in a scrollable
 * grid, and grants them to the player when the button is clicked. Awake must run first, since it
 * finds the grid and button and creates the list that the AddData overloads append to. UpdatePanel
 * then rebuilds the grid from that list and stores the panel to return to. OnButtonClick applies
 * each entry to GameData, PlayerConfig or achievement counters, shows the stored panel and
 * destroys this panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RewardPanelV2 : UIBasePanel
{
    /// <summary>
    /// Filled only by AddData and cleared only in Awake, so entries accumulate until the panel is
    /// destroyed.
    /// </summary>
    private List<RewardItemAttribute> itemList;

    /// <summary>
    /// Set by UpdatePanel; OnButtonClick returns to this panel.
    /// </summary>
    private int iPrePanelId;

    private Transform rewardGrid;

    private Transform button;


    // Constructors
    public RewardPanelV2 ()
    {

    }    

    private void Awake ()
    {
        base.Awake ();
        rewardGrid = this.transform.FindChild ("Scroll View/Grid");
        button = this.transform.FindChild ("Button");

        UIEventListener.Get (this.button.gameObject).onClick = OnButtonClick;

        itemList = new List<RewardItemAttribute> ();
        itemList.Clear ();
    }

    public void AddData (Gacha_Return o)
    {
        RewardItemAttribute ria = new RewardItemAttribute (o.gacha_type, o.gacha_value);
        itemList.Add (ria);
    }

    /// <summary>
    /// Adds two entries per task, activeness first and experience second, so both appear and are
    /// granted together.
    /// </summary>
    public void AddData (DailyTaskAttribute dta)
    {
        RewardItemAttribute ria = new RewardItemAttribute (RewardItemAttribute.DT_REWARD_ACTIVENESS, dta.activeness);
        itemList.Add (ria);
        ria = new RewardItemAttribute (DailyTaskAttribute.DT_REWARD_EXP, dta.exp);
        itemList.Add (ria);
    }

    public void AddData (AchievementsAttribute at)
    {
        // The gold amount is the price entry at the achievement's current level, so at.level must
        // be a valid index into at.price.
        RewardItemAttribute ria = new RewardItemAttribute (DailyTaskAttribute.DT_REWARD_GOLD, at.price [at.level]);
        itemList.Add (ria);
    }

    public void UpdatePanel (int iPanel)
    {
        iPrePanelId = iPanel;

        UIGrid grid = rewardGrid.GetComponent<UIGrid> ();
        List<Transform> children = grid.GetChildList ();
        // Object.Destroy takes effect at the end of the frame, so childCount stays constant during
        // the loop and indexing by i reaches every old child.
        for (int i = 0; i < rewardGrid.childCount; ++i)
        {
            GameObject go = rewardGrid.GetChild (i).gameObject;
            UnityEngine.Object.Destroy (go);
            grid.Reposition ();
        }

        foreach (RewardItemAttribute ria in itemList)
        {
            if(ria.rewardType == RewardItemAttribute.DT_REWARD_GOLD)
            {
                GameObject item = NGUITools.AddChild(rewardGrid.gameObject, (GameObject)Resources.Load("UI/MainsceneV2/Reward Item"));
                // More than 10 switches to the larger icon: 11 shows "reward_goldegg_more", 10
                // shows "reward_goldegg".
                if(ria.rewardCount > 10)
                    item.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "reward_goldegg_more";
                else
                    item.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "reward_goldegg";
                item.transform.FindChild("Name").GetComponent<UILabel>().text = "金蛋";
                item.transform.FindChild("Count").GetComponent<UILabel>().text = "[b]X" + ria.rewardCount + "[/b]"; 
            }
            else if(ria.rewardType == RewardItemAttribute.DT_REWARD_LOLIPOP)
            {
                GameObject item = NGUITools.AddChild(rewardGrid.gameObject, (GameObject)Resources.Load("UI/MainsceneV2/Reward Item"));
                // The lolipop icon switches above 4000, so 4001 shows the "more" sprite.
                if(ria.rewardCount > 4000)
                    item.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "reward_lolipop_more";
                else
                    item.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "reward_lolipop";
                item.transform.FindChild("Name").GetComponent<UILabel>().text = "棒棒糖";
                item.transform.FindChild("Count").GetComponent<UILabel>().text = "[b]X" + ria.rewardCount + "[/b]";                
            }
            else if(ria.rewardType == RewardItemAttribute.DT_REWARD_POWERUP)
            {
                GameObject item = NGUITools.AddChild(rewardGrid.gameObject, (GameObject)Resources.Load("UI/MainsceneV2/Reward Item"));
                // For powerups rewardCount holds the item id, not a quantity, so the label is
                // always "X1".
                PowerupItemAttribute powerItem = PlayerConfig.GetPowerupItem(ria.rewardCount);
                item.transform.FindChild("Name").GetComponent<UILabel>().text = powerItem.name;
                item.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "reward_" + powerItem.imageName;
                item.transform.FindChild("Count").GetComponent<UILabel>().text = "[b]X1[/b]";                   
            }
            else if(ria.rewardType == RewardItemAttribute.DT_REWARD_PET)
            {
                GameObject item = NGUITools.AddChild(rewardGrid.gameObject, (GameObject)Resources.Load("UI/MainsceneV2/Reward Item"));
                // Here rewardCount is a pet id; the pet's current id and level select the
                // attribute that supplies the display name and image.
                PetAttribute attr = PlayerConfig.GetPet(ria.rewardCount);
                PetAttribute petItem = PlayerConfig.GetPetAttribute(attr.id, attr.level);
                item.transform.FindChild("Name").GetComponent<UILabel>().text = petItem.displayName;
                item.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "reward_" + petItem.imagename;
                item.transform.FindChild("Count").GetComponent<UILabel>().text = "[b]X1[/b]";  
            }
            else if(ria.rewardType == RewardItemAttribute.DT_REWARD_HUDIEJIE)
            {
                GameObject item = NGUITools.AddChild(rewardGrid.gameObject, (GameObject)Resources.Load("UI/MainsceneV2/Reward Item"));
                item.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "reward_hudijie";
                item.transform.FindChild("Name").GetComponent<UILabel>().text = "蝴蝶结";
                item.transform.FindChild("Count").GetComponent<UILabel>().text = "[b]X" + ria.rewardCount + "[/b]";  
            }
            else if(ria.rewardType == RewardItemAttribute.DT_REWARD_EXP)
            {
                GameObject item = NGUITools.AddChild(rewardGrid.gameObject, (GameObject)Resources.Load("UI/MainsceneV2/Reward Item"));
                item.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "reward_exp";
                item.transform.FindChild("Name").GetComponent<UILabel>().text = "经验";
                item.transform.FindChild("Count").GetComponent<UILabel>().text = "[b]X" + ria.rewardCount + "[/b]";                  
            }
            else if(ria.rewardType == RewardItemAttribute.DT_REWARD_ACTIVENESS)
            {
                GameObject item = NGUITools.AddChild(rewardGrid.gameObject, (GameObject)Resources.Load("UI/MainsceneV2/Reward Item"));
                item.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "reward_exp";
                item.transform.FindChild("Name").GetComponent<UILabel>().text = "活跃值";
                item.transform.FindChild("Count").GetComponent<UILabel>().text = "[b]X" + ria.rewardCount + "[/b]";                  
            }
        }

        // Entries whose type matches no branch add no row, and the final Reposition lays out the
        // rows just added.
        grid.Reposition ();
    }

    private void Start ()
    {
    }

    private void OnButtonClick(GameObject button)
    {
        SoundManager.PlaySfxClickButton ();

        foreach (RewardItemAttribute ria in itemList)
        {
            if(ria.rewardType == RewardItemAttribute.DT_REWARD_GOLD)
            {
                GameData.GoldEggNum += ria.rewardCount;
            }
            else if(ria.rewardType == RewardItemAttribute.DT_REWARD_LOLIPOP)
            {
                GameData.LolipopNum += ria.rewardCount;     
                // The lolipop collection achievement is advanced by the same amount and saved
                // immediately.
                AchievementsAttribute at = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_COLLECT_LOLIPOP);
                at.currentCount += ria.rewardCount;
                at.SaveAttribute();                  
            }
            else if(ria.rewardType == RewardItemAttribute.DT_REWARD_POWERUP)
            {
                PowerupItemAttribute powerItem = PlayerConfig.GetPowerupItem(ria.rewardCount);
                // One powerup of the id held in rewardCount is added to the stored count.
                int iCount = powerItem.count + 1;
                PlayerConfig.UpdatePowerupItem(ria.rewardCount, iCount);
            }
            else if(ria.rewardType == RewardItemAttribute.DT_REWARD_PET)
            {
                PetAttribute attr = PlayerConfig.GetPet(ria.rewardCount);
                // Each pet reward unlocks the pet, raises its level by one and counts one more pet
                // for the collection achievement.
                attr.isLocked = false;
                attr.level++;
                PlayerConfig.SavePetConfig();
                AchievementsAttribute at = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_COLLECT_PETS);
                at.currentCount++;
                at.SaveAttribute();
            }
            else if (ria.rewardType == RewardItemAttribute.DT_REWARD_HUDIEJIE)
            {
                GameData.HudiejieNum += ria.rewardCount;
            }
            else if(ria.rewardType == RewardItemAttribute.DT_REWARD_EXP)
            {
                GameData.ExpNum += ria.rewardCount;  
                // Experience counts within the level: each level whose need (the entry at level-1)
                // is met is passed, keeping the rest, up to level 60.
                for (int i = PlayerConfig.iUserLevel - 1; i < 59 && GameData.userlevelExpNeed[i] <= GameData.ExpNum; i++)
                {
                    // With iUserLevel 3, ExpNum 150 and an entry of 120 at index 2, the level
                    // becomes 4 and ExpNum 30; if index 3 needs more than 30 the loop stops. Since
                    // i stops below 59, the highest level set is 60.
                    PlayerConfig.iUserLevel = i + 2;
                    PlayerConfig.SavePlayerConfig();
                    GameData.ExpNum -= GameData.userlevelExpNeed[i];
                }
            }
            else if (ria.rewardType == RewardItemAttribute.DT_REWARD_ACTIVENESS)
            {
                GameData.ActivenessNum += ria.rewardCount;
                Debug.Log("Reward active " + ria.rewardCount);
            }
        }

        // jump to prepanel
        if (mainscene != null)
            mainscene.ShowPanel(iPrePanelId, MainSceneV2.PRE_PANEL);

        // The list dies with the panel, so these rewards are granted once per panel.
        GameObject.Destroy (gameObject);
    }
}
