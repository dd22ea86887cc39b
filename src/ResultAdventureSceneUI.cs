/*
 * Runs the result screen shown after an adventure level. Start restores the played character, adds
 * this run's counts to achievements and daily tasks, and then opens one of two panels: the victory
 * panel, where stars are rated, saved and animated, or the failure panel, which lists the level's
 * requirements. Each panel first looks up its named child transforms in InitVsPanel or
 * InitFsPanel, and later steps use those fields. A score counter, shared through the score and
 * scorechars fields, is advanced by Update after CountNumber starts it, and each step redraws a
 * centred row of digit sprites. Button handlers advance the level, retry it or open the shop, and
 * gift packs go from the BuyGiftPack event through BuyLibao to payment, with OnPaySuccess granting
 * the pack whose code comes back in the callback id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class ResultAdventureSceneUI : MonoBehaviour
{
    public Transform victoryPanel;
    public Transform failPanel;

    private GameObject uiRoot;

    public GameObject caidaiParticle;
    public GameObject starParticle;
    public GameObject guangshuParticle;
    /// <summary>
    /// digits draw the failure score and vdigits the victory score, one sprite per character, so
    /// each array needs at least as many entries as score can have characters.
    /// </summary>
    public UISprite[] digits;
    public UISprite[] vdigits;
    /// <summary>
    /// A value of -1 means no count is running. Update only advances the counter while this is 0 or
    /// more, and CountNumber sets it to 0 to start a count.
    /// </summary>
    private int countNumberStepIdx = -1;

    private Transform vLolipopBg;
    private Transform vLeftStar;
    private Transform vMidStar;
    private Transform vRightStar;
    private Transform vTitle;
    private Transform vCloud;
    private Transform vFinalScore;
    private Transform vEggContainer;
    private Transform vLolipopContainer;
    private Transform vReplayBtn;
    private Transform vNextBtn;
    private Transform vHead;

    private Transform fTitle;
    private Transform fTips;
    private Transform fContinueBtn;
    private Transform fUpgradeBtn;
    private Transform fRequestLabel1;
    private Transform fRequestLabel2;
    private Transform fRequestLabel27;
    private Transform fLevelLabel;

    /// <summary>
    /// The layout methods take digit characters from scorechars but the digit count from score, so
    /// scorechars must be rebuilt from score before each redraw.
    /// </summary>
    private string score;

    public char[] scorechars;
    private int iScoreNum;
    private bool bHDresolution = false;
    private Transform boomParticle1;
    private Transform boomParticle2;
    private Transform boomParticle3;

    /// <summary>
    /// Created on the first upgrade click and reused after that, with Reset and UpgradeBtnClickEx
    /// toggling it.
    /// </summary>
    Transform shopPanel;


	// Use this for initialization
    void Start()
    {
        // A switched or trial character lasts for one run only: on reaching the results, the
        // character saved before the switch becomes current again.
        if (GameState.isSwitchCharacter)
        {
            GameState.iCurrentCharacter = GameState.iCharacterBeforeSwitch;
            GameState.isSwitchCharacter = false;
        }

        if (GameState.isTrailPlay)
        {
            GameState.iCurrentCharacter = GameState.iCharacterBeforeSwitch;
            GameState.isTrailPlay = false;
        }

        // Character 5 is kept only if the player owns it; otherwise the current character falls
        // back to 0.
        if (PlayerConfig.bPlayerOwned[5] == false && GameState.iCurrentCharacter == 5)
        {
            GameState.iCurrentCharacter = 0;
        }
        uiRoot = GameObject.Find("UI Root");
        // A UIRoot manual height of exactly 1080 marks the HD layout; any other height clears the
        // flag.
        if (uiRoot.GetComponent<UIRoot>().manualHeight == 1080)
        {
            bHDresolution = true;
        }
        else
        {
            bHDresolution = false;
        }
        float result = GameData.GoldSum * 1f;

        // The int cast drops any fractional part of the product.
        iScoreNum = (int)result;
        // "000" has three characters, so three digit slots are filled until a count replaces the
        // text.
        score = "000";
        scorechars = score.ToCharArray();

        int starnum = 1;

        int iStar = Random.Range(1, 4);
        iStar = 1;
        // From level 33 on, the rating comes from GetEndlessAdventureStar, and the gem and monster
        // checks further down are skipped because they only run below 33.
        if (AdventureLevelData.iCurrentLevel >= 33)
        {
            iStar = AdventureLevelData.GetEndlessAdventureStar(AdventureLevelData.iCurrentLevel);
        }
        // Per-run counters from GameData are added to running totals and saved at once, each time
        // this scene starts, whether the level was won or lost.
        AchievementsAttribute item = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_DO_2JUMP);
        item.currentCount += GameData.jump2CountPerGame;
        item.SaveAttribute();

        //achi_2pet 装备双宠的情况下玩游戏
        PetAttribute curPet = PlayerConfig.GetPet(PlayerConfig.iCurUsedPet);
        // Playing with a pet of level 2 or higher adds one to the daily task for this run.
        if (curPet.level >= 2)
        {
            DailyTaskAttribute pet2Task = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_USEPET2_PLAY);
            // If GetDailyTask returns null the task is skipped, and the same guard is used for the
            // gem and power-up tasks below.
            if (pet2Task != null)
            {
                pet2Task.currentCount += 1;
                pet2Task.SaveAttribute();
            }
        }

        //每日任务 一局游戏中吃了400+的钻石
        DailyTaskAttribute gemTask = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_COLLECT_400_GEM);
        if (gemTask != null)
        {
            gemTask.currentCount += GameData.GemPerGame;
            gemTask.SaveAttribute();
        }

        //每日任务 一局游戏中吃了6+符文
        DailyTaskAttribute powerTask = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_COLLECT_6_POWER);
        if (powerTask != null)
        {
            powerTask.currentCount += GameData.powerupCollectPerGame;
            powerTask.SaveAttribute();
        }

        // A won level and a lost one take separate paths: each sends its own analytics event,
        // builds its own panel and sets the particles differently.
        if (GameState.isAdventrueLevelDone)
        {
            // The mission id is "GK" followed by the level number, e.g. "GK12" for level 12.
            TDGAUtils.GetInstance().OnMissionCompleted("GK" + AdventureLevelData.iCurrentLevel.ToString());
            InitVsPanel();
            caidaiParticle.SetActive(true);
            starParticle.SetActive(true);
            victoryPanel.gameObject.SetActive(true);
            failPanel.gameObject.SetActive(false);
            starnum = 1;
            int iAttachMonster = 0;

            Debug.Log("icurrentlevel = " + AdventureLevelData.iCurrentLevel);
            if (AdventureLevelData.iCurrentLevel < 33)
            {

                // Both requirement arrays are indexed from zero, so level 1 reads entry 0.
                // Example: with a gem requirement of 100, collecting 120 gems raises the rating to
                // 2.
                if (GameData.GemPerGame >= AdventureLevelData.levelStarReq[AdventureLevelData.iCurrentLevel - 1])
                {
                    iStar = 2;
                }
                // This check does not depend on the gem check, so meeting the monster requirement
                // gives 3 stars even when the gem requirement was missed.
                if (GameData.MonsterNum >= AdventureLevelData.levelMonsterReq[AdventureLevelData.iCurrentLevel - 1])
                {
                    iStar = 3;
                }
            }
            // The stars are saved before the animation starts, so leaving the scene early does not
            // lose them. The level keeps its best, and the star achievement counts only the stars
            // above it, so a replay counts no star twice.
            int iSavedStar = Mathf.Max(0, AdventureLevelData.LoadLevelStar(AdventureLevelData.iCurrentLevel));
            AdventureLevelData.SaveLevelStar(AdventureLevelData.iCurrentLevel, Mathf.Max(iSavedStar, iStar));
            StartCoroutine(ShowVictoryPanel(iStar));

            //评价所有关卡 评价3星关卡数量总数
            AchievementsAttribute starAchi = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_RATE_STARS);
            // Example: a stored 2 and a new 3 adds 1; a stored 3 and a new 1 adds 0. A negative
            // stored value counts as 0 through the Mathf.Max above.
            starAchi.currentCount += Mathf.Max(0, iStar - iSavedStar);
            starAchi.SaveAttribute();


        }
        else
        {
            // strDieCause is passed along as the failure reason for this level's mission id.
            TDGAUtils.GetInstance().OnMissionFailed("GK" + AdventureLevelData.iCurrentLevel.ToString(), GameState.strDieCause);
            InitFsPanel();
            caidaiParticle.SetActive(false);
            starParticle.SetActive(true);
            guangshuParticle.SetActive(false);
            victoryPanel.gameObject.SetActive(false);
            failPanel.gameObject.SetActive(true);
            starnum = 0;
            // GameObject.Find returns null when no object has this name, and the GetComponent call
            // would then throw, so the scene needs this object.
            LogClientConnect log = GameObject.Find("StatsForCompany").GetComponent<LogClientConnect>();
            log.LogStage(AdventureLevelData.iCurrentLevel, 0, 0, 0, GameData.RMBPayed, GameState.iCurrentCharacter, PlayerConfig.iCurUsedPet);


        }

        int finalscore = Random.Range(20, 300);
        int extra = Random.Range(3, 30);
        int advscore = Random.Range(20, 300);
        int jpscore = Random.Range(20, 300);
        int surscore = Random.Range(20, 300);

        starnum = Random.Range(1, 4);

        // The handler is removed in OnDestroy, so the subscription lasts only as long as this
        // component does.
        GameEventManager.BuyGiftPack += this.BuyLibao;

    }

    // Update is called once per frame
    void Update()
    {
        if (countNumberStepIdx >= 0)
        {
            float dt = Time.deltaTime;
            countNumberTick += dt;
            // The tick is reset to zero, not reduced by the interval, so any overshoot is dropped
            // and a step never comes sooner than the interval.
            if (countNumberTick >= countNumberInterval)
            {
                countNumberTick = 0f;
                countNumberStepIdx++;
                if (countNumberStepIdx <= countNumberStep)
                {
                    // Example: start 0, end 100, step 4 gives 25, 50, 75 and 100 at step indices 1
                    // to 4. Index 5 then takes the else branch, so the count takes (step + 1)
                    // intervals in all.
                    score = Mathf.RoundToInt(Mathf.Lerp(countNumberStart, countNumberEnd, ((float)countNumberStepIdx / countNumberStep)) ).ToString();
                }
                else
                {
                    // When the count ends, the exact end value is shown, the counter goes idle and
                    // the win or fail sound plays once.
                    countNumberStepIdx = -1;
                    score = countNumberEnd.ToString();
                    if (GameState.isAdventrueLevelDone)
                    {
                        SoundManager.PlaySfxAdventureSuccess();
                    }
                    else
                    {
                        SoundManager.PlaySfxAdventureFail();
                    }
                }
                // The row for the current outcome is redrawn after every step, including the last
                // one.
                scorechars = score.ToCharArray();
                if (GameState.isAdventrueLevelDone)
                {
                    InitVsScore();
                }
                else
                {
                    InitFailScore();
                }
            }
        }
    }

    /// <summary>
    /// Set by CountNumber and read by Update. countNumberInterval is the time between steps in
    /// seconds.
    /// </summary>
    private int countNumberStart;
    private int countNumberEnd;
    private int countNumberStep;
    private float countNumberTick;
    private float countNumberInterval;
    /// <summary>
    /// Stays false until ShowVictoryPanel finishes its waits after a won level, and the Next and
    /// Replay handlers ignore clicks until then.
    /// </summary>
    private bool bEnableBtnClick;
    /// <summary>
    /// Starts a count from start to end in step equal parts, drawing the start value at once. If
    /// start equals end, no count runs and only the text is set.
    /// </summary>
    public void CountNumber(int start, int end, int step)
    {
        countNumberStart = start;
        countNumberEnd = end;
        countNumberStep = step;
        if (start != end)
        {
            countNumberStepIdx = 0;
            countNumberTick = 0f;
            countNumberInterval = 0.05f;
            score = start.ToString();
            scorechars = score.ToCharArray();
            if (GameState.isAdventrueLevelDone)
            {
                InitVsScore();
            }
            else
            {
                InitFailScore();
            }
        }
        else
        {
            // This branch does not redraw the digits, so the new scorechars appear only at the
            // next InitVsScore or InitFailScore call.
            countNumberStepIdx = -1;
            score = end.ToString();
            scorechars = score.ToCharArray();
        }
    }

    /// <summary>
    /// Removes the handler added in Start, so the static event no longer calls this destroyed
    /// component.
    /// </summary>
    void OnDestroy()
    {
        GameEventManager.BuyGiftPack -= this.BuyLibao;
    }

    /// <summary>
    /// Looks up the victory panel's parts by child path. The star callbacks and ShowVictoryPanel
    /// use these fields, so this must run before the coroutine starts.
    /// </summary>
    private void InitVsPanel()
    {
        vTitle = victoryPanel.FindChild("Title");
        vLeftStar = victoryPanel.FindChild("Title/LeftYellowStar");
        vMidStar = victoryPanel.FindChild("Title/MidYellowStar");
        vRightStar = victoryPanel.FindChild("Title/RightYellowStar");
        vEggContainer = victoryPanel.FindChild("Egg Container");
        vLolipopContainer = victoryPanel.FindChild("Lolipop Container");
        vReplayBtn = victoryPanel.FindChild("Button Panel/Replay Button");
        vNextBtn = victoryPanel.FindChild("Button Panel/Next Button");

        boomParticle1 = victoryPanel.FindChild("Title/LeftYellowStar/baodian_one");
        boomParticle2 = victoryPanel.FindChild("Title/MidYellowStar/baodian_one");
        boomParticle3 = victoryPanel.FindChild("Title/RightYellowStar/baodian_one");

        // The burst effects start hidden, and each star's tween callback shows its own burst when
        // that star lands.
        boomParticle1.gameObject.SetActive(false);
        boomParticle2.gameObject.SetActive(false);
        boomParticle3.gameObject.SetActive(false);

        ParticleSystem[] bp1 = boomParticle1.GetComponentsInChildren<ParticleSystem>();
        ParticleSystem[] bp2 = boomParticle2.GetComponentsInChildren<ParticleSystem>();
        ParticleSystem[] bp3 = boomParticle3.GetComponentsInChildren<ParticleSystem>();

        // Render queue 3200 is higher than the default transparent queue of 3000, so these
        // particles draw after anything in a lower queue. Setting it on sharedMaterial changes the
        // material for every renderer that uses it.
        foreach (ParticleSystem p1 in bp1)
        {
            p1.renderer.sharedMaterial.renderQueue = 3200;
        }

        foreach (ParticleSystem p1 in bp2)
        {
            p1.renderer.sharedMaterial.renderQueue = 3200;
        }

        foreach (ParticleSystem p1 in bp3)
        {
            p1.renderer.sharedMaterial.renderQueue = 3200;
        }
    }

    /// <summary>
    /// Looks up the failure panel's parts, fills in the level and requirement labels, and starts
    /// the failure sound coroutine.
    /// </summary>
    private void InitFsPanel()
    {
        fTitle = failPanel.FindChild("Fail Title");
        fTips = failPanel.FindChild("Tips");
        fContinueBtn = failPanel.FindChild("Continue Button");
        fUpgradeBtn = failPanel.FindChild("Upgrade Button");
        fRequestLabel1 = failPanel.FindChild("PassRequest/Label1");
        fRequestLabel2 = failPanel.FindChild("PassRequest/Label2");
        fRequestLabel27 = failPanel.FindChild("PassRequest/Level27Label");
        fLevelLabel = failPanel.FindChild("Title/Level Label");
        // The level number is wrapped in NGUI bold markup within the label text.
        fLevelLabel.GetComponent<UILabel>().text = "第[b]" + AdventureLevelData.iCurrentLevel.ToString() + "[/b]关";
        // An endless run inside adventure mode shows one requirement line; otherwise two lines
        // show the gem and monster goals.
        if (GameState.isEndlessInAdventrue)
        {
            fRequestLabel1.gameObject.SetActive(false);
            fRequestLabel2.gameObject.SetActive(false);
            fRequestLabel27.gameObject.SetActive(true);
            string[] zhtextToDisplay = AdventureLevelData.getLevelDesp(AdventureLevelData.iCurrentLevel);
            int[] sizetoDisplay = AdventureLevelData.getLevelReqNum(AdventureLevelData.iCurrentLevel);
            // NGUI markup sets the number and unit in yellow ([ffff00]) and [-] restores the
            // colour. getLevelDesp must return at least two strings and getLevelReqNum at least
            // one number.
            fRequestLabel27.GetComponent<UILabel>().text = "[b]" + zhtextToDisplay[0] + " [ffff00]" + sizetoDisplay[0].ToString() + zhtextToDisplay[1] + "[-][/b]";
        }
        else
        {
            fRequestLabel1.gameObject.SetActive(true);
            fRequestLabel2.gameObject.SetActive(true);
            fRequestLabel27.gameObject.SetActive(false);


            // As in the star rating, the requirement arrays are read at index level - 1.
            fRequestLabel1.GetComponent<UILabel>().text = "[b]收集[ffff00]" + AdventureLevelData.levelStarReq[AdventureLevelData.iCurrentLevel - 1] + "颗宝石[-][/b]";
            fRequestLabel2.GetComponent<UILabel>().text = "[b]击杀[ffff00]" + AdventureLevelData.levelMonsterReq[AdventureLevelData.iCurrentLevel - 1] + "个怪物[-][/b]";
        }
        StartCoroutine(ShowFailpanel());
    }

    /// <summary>
    /// Lays out the failure score as a row of digit sprites centred on x = 0. Slots past the end of
    /// score are hidden, and neighbouring digits overlap by 5 pixels.
    /// </summary>
    private void InitFailScore()
    {
        int totalwidth = 0;
        for (int i = 0; i < digits.Length; i++)
        {
            digits[i].transform.gameObject.SetActive(true);
            if (i < score.Length)
            {
                digits[i].spriteName = "num_" + scorechars[i].ToString();
                int curwidth = digits[i].GetAtlasSprite().width;
                int curheight = digits[i].GetAtlasSprite().height;
                digits[i].SetDimensions(curwidth, curheight);
                totalwidth += curwidth;
                totalwidth -= 5;

            }
            else
            {
                if (i == score.Length - 1)
                {
                    digits[i].spriteName = "num_" + scorechars[i].ToString();
                    int curwidth = digits[i].GetAtlasSprite().width;
                    int curheight = digits[i].GetAtlasSprite().height;
                    digits[i].SetDimensions(curwidth, curheight);
                    totalwidth += curwidth;
                }
                else
                {
                    digits[i].gameObject.SetActive(false);
                }
            }
        }
        // Integer division rounds the half widths. Example: three digits 40 wide give totalwidth 3
        // × (40 - 5) = 105, so startX = -52 + 20 = -32, and the next digits sit at 3 and 38, each
        // 35 further on.
        float startX = -totalwidth / 2 + digits[0].GetAtlasSprite().width / 2;
        float lastX = startX;
        for (int i = 0; i < score.Length; i++)
        {
            // enabled is the sprite component's flag, not the object's active state, so a hidden
            // slot with an enabled component still gets a position.
            if (digits[i].enabled)
            {
                if (i == 0)
                {
                    Vector3 p = digits[i].transform.localPosition;
                    p.x = lastX;
                    digits[i].transform.localPosition = p;
                    lastX = p.x;
                }
                else
                {
                    Vector3 p = digits[i].transform.localPosition;
                    p.x = lastX + digits[i - 1].GetAtlasSprite().width / 2 - 5 + digits[i].GetAtlasSprite().width / 2;
                    digits[i].transform.localPosition = p;
                    lastX = p.x;
                }

            }
        }
    }

    /// <summary>
    /// Same layout as InitFailScore for the victory row, but with no overlap between neighbouring
    /// digits.
    /// </summary>
    private void InitVsScore()
    {
        int totalwidth = 0;
        for (int i = 0; i < vdigits.Length; i++)
        {
            vdigits[i].transform.gameObject.SetActive(true);
            if (i < score.Length)
            {
                vdigits[i].spriteName = "num_" + scorechars[i].ToString();
                int curwidth = vdigits[i].GetAtlasSprite().width;
                int curheight = vdigits[i].GetAtlasSprite().height;
                vdigits[i].SetDimensions(curwidth, curheight);
                totalwidth += curwidth;
            }
            else
            {
                if (i == score.Length - 1)
                {
                    vdigits[i].spriteName = "num_" + scorechars[i].ToString();
                    int curwidth = vdigits[i].GetAtlasSprite().width;
                    int curheight = vdigits[i].GetAtlasSprite().height;
                    vdigits[i].SetDimensions(curwidth, curheight);
                    totalwidth += curwidth;
                }
                else
                {
                    vdigits[i].gameObject.SetActive(false);
                }
            }
        }
        // Example: three digits 40 wide give totalwidth 120, so startX = -60 + 20 = -40, and the
        // digits sit at -40, 0 and 40.
        float startX = -totalwidth / 2 + vdigits[0].GetAtlasSprite().width / 2;
        float lastX = startX;
        for (int i = 0; i < score.Length; i++)
        {
            if (vdigits[i].enabled)
            {
                if (i == 0)
                {
                    Vector3 p = vdigits[i].transform.localPosition;
                    p.x = lastX;
                    vdigits[i].transform.localPosition = p;
                    lastX = p.x;
                }
                else
                {
                    Vector3 p = vdigits[i].transform.localPosition;
                    p.x = lastX + vdigits[i - 1].GetAtlasSprite().width / 2 + vdigits[i].GetAtlasSprite().width / 2;
                    vdigits[i].transform.localPosition = p;
                    lastX = p.x;
                }

            }
        }
    }

    /// <summary>
    /// Shows the stars one at a time up to star, then plays the result sounds, unlocks the buttons
    /// and adds the Fanpai panel. For 3 stars the waits add up to 2.6 s before the buttons respond.
    /// </summary>
    private IEnumerator ShowVictoryPanel(int star)
    {
        yield return new WaitForSeconds(0.2f);
        if (star > 0)
        {
            yield return new WaitForSeconds(0.2f);
            vLeftStar.gameObject.SetActive(true);
            // Scales the star to 1 and, because the rotation is marked relative, turns it a
            // further 360 degrees over 0.4 s. EaseOutBack overshoots slightly before it settles,
            // and the callback fires when the tween ends.
            TweenParms p = new TweenParms().Prop("localScale", new Vector3(1.0f, 1.0f, 1.0f)).Prop("localEulerAngles", new Vector3(0, 0, 360), true).Ease(EaseType.EaseOutBack).OnComplete(this.LeftStarShowed);
            HOTween.To(vLeftStar, 0.4f, p);

        }
        if (star > 1)
        {
            // This 0.3 s wait is shorter than the 0.4 s tween, so the next star starts before the
            // previous one lands.
            yield return new WaitForSeconds(0.3f);
            vMidStar.gameObject.SetActive(true);
            TweenParms p = new TweenParms().Prop("localScale", new Vector3(1.0f, 1.0f, 1.0f)).Prop("localEulerAngles", new Vector3(0, 0, 360), true).Ease(EaseType.EaseOutBack).OnComplete(this.MidStarShowed);
            HOTween.To(vMidStar, 0.4f, p);
        }
        if (star > 2)
        {
            yield return new WaitForSeconds(0.3f);
            vRightStar.gameObject.SetActive(true);
            TweenParms p = new TweenParms().Prop("localScale", new Vector3(1.0f, 1.0f, 1.0f)).Prop("localEulerAngles", new Vector3(0, 0, 360), true).Ease(EaseType.EaseOutBack).OnComplete(this.RightStarShowed);
            HOTween.To(vRightStar, 0.4f, p);
        }
        yield return new WaitForSeconds(0.8f);
        if (GameState.isAdventrueLevelDone)
        {
            SoundManager.PlaySfxAdventureSuccess();
            SoundManager.PlayAdventureVicSound();
        }
        else
        {
            SoundManager.PlaySfxAdventureFail();

        }
        yield return new WaitForSeconds(0.8f);
        // Only a won level enables the Next and Replay buttons here.
        if (GameState.isAdventrueLevelDone)
        {
            bEnableBtnClick = true;
        }
        uiRoot = GameObject.Find("UI Root");
        NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/AdventureResultScene/Fanpai Panel"));
    }

    /// <summary>
    /// Runs when the left star's tween ends: it shows that star's burst, plays a hit sound and
    /// shakes the UI camera. MidStarShowed and RightStarShowed do the same for their stars.
    /// </summary>
    private void LeftStarShowed()
    {
        boomParticle1.gameObject.SetActive(true);
        SoundManager.PlaySfxHitContact();
        // UI Root needs a child named Camera with a PeriodicShake component, or this line throws.
        uiRoot.transform.FindChild("Camera").GetComponent<PeriodicShake>().PlayShake(true, true, false);
    }

    private void MidStarShowed()
    {
        boomParticle2.gameObject.SetActive(true);
        SoundManager.PlaySfxHitContact();
        uiRoot.transform.FindChild("Camera").GetComponent<PeriodicShake>().PlayShake(true, true, false);
    }

    private void RightStarShowed()
    {
        boomParticle3.gameObject.SetActive(true);
        SoundManager.PlaySfxHitContact();
        uiRoot.transform.FindChild("Camera").GetComponent<PeriodicShake>().PlayShake(true, true, false);
    }

    /// <summary>
    /// Plays the failure jingle after 0.2 s, then a win or fail effect 0.8 s later, depending on
    /// the shared level-done flag at that moment.
    /// </summary>
    private IEnumerator ShowFailpanel()
    {
        yield return new WaitForSeconds(0.2f);
        SoundManager.PlayAdventureFailSound();
        yield return new WaitForSeconds(0.8f);
        if (GameState.isAdventrueLevelDone)
        {
            SoundManager.PlaySfxAdventureSuccess();

        }
        else
        {
            SoundManager.PlaySfxAdventureFail();
        }
    }

    /// <summary>
    /// Opens the gift pack panel over the failure panel. The failure panel is passed in as the
    /// previous panel, so the gift panel has it to return to, and is hidden meanwhile.
    /// </summary>
    private void ShowLibao()
    {
        if (uiRoot == null)
            uiRoot = GameObject.Find("UI Root");
        GameObject child = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/MainsceneV2/Libao Panel V2"));
        GiftPanelV2 gp = child.GetComponent<GiftPanelV2>();

        gp.SetLibao(LibaoConfig.GetLibaoIDForMainPanel());
        gp.SetPrePanel(failPanel.gameObject);

        failPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Starts a payment for the pack index that BuyGiftPack delivers. An index that matches none of
    /// the known packs does nothing.
    /// </summary>
    public void BuyLibao(int index)
    {
        SoundManager.PlaySfxClickButton();
        Debug.Log("Buy libao " + index);

        // Each product's callback text is this prefix plus a three-digit code, and OnPaySuccess
        // finds the pack by that same code.
        string postevent = "GameGUI|OnPaySuccess|";

        if (index == LibaoAttribute.LIBAO_SUPER)
        {
            AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.SuperUnlockBags, postevent + "115", string.Empty);
        }
        else if (index == LibaoAttribute.LIBAO_RES)
        {
            AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.ResourceBags, postevent + "116", string.Empty);
        }
        else if (index == LibaoAttribute.LIBAO_XINSHOU)
        {
            AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.XinShouBags, postevent + "117", string.Empty);
        }
        else if (index == LibaoAttribute.LIBAO_SHOUCHONG)
        {
            AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.ShouChongBags, postevent + "118", string.Empty);
        }
        else if (index == LibaoAttribute.LIBAO_PETS)
        {
            AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.PetsBags, postevent + "119", string.Empty);
        }
        else if (index == LibaoAttribute.LIBAO_POWERUPS)
        {
            AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.PowerBags, postevent + "120", string.Empty);
        }
        else if (index == LibaoAttribute.LIBAO_DAIMENG)
        {
            AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.DaimengBags, postevent + "121", string.Empty);
        }
        else if (index == LibaoAttribute.LIBAO_ZHUANGB)
        {
            AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.ZhuangbBags, postevent + "122", string.Empty);
        }
    }

    /// <summary>
    /// Grants whichever pack's code the payment id contains. The checks run in order and the first
    /// match wins, so an id containing more than one code only gets the earlier one.
    /// </summary>
    private void OnPaySuccess(string id)
    {
        Debug.Log("OnPaySuccess " + id);
        if (id.Contains("115"))
        {
            LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_SUPER);
            libao.OnLibaoRecieved();


        }
        else if (id.Contains("116"))
        {
            LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_RES);
            libao.OnLibaoRecieved();

        }
        else if (id.Contains("117"))
        {
            LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_XINSHOU);
            libao.OnLibaoRecieved();
        }
        else if (id.Contains("118"))
        {
            LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_SHOUCHONG);
            libao.OnLibaoRecieved();
        }
        else if (id.Contains("119"))
        {
            LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_PETS);
            libao.OnLibaoRecieved();
        }
        else if (id.Contains("120"))
        {
            LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_POWERUPS);
            libao.OnLibaoRecieved();
        }
        else if (id.Contains("111"))
        {
            // Code 111 unlocks the current character at its top level, saves the character config
            // and goes back through the Loading scene.
            CharacterAttribute item = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
            item.isLocked = false;
            item.curLevel = item.maxLevel;
            PlayerConfig.GetCharacterAttribute(GameState.iCurrentCharacter, item.maxLevel);
            PlayerConfig.SaveCharactersConfig();
            Application.LoadLevel("Loading");
            // Writing preloadLevelName right after the load request still works, because Unity
            // does not load the scene until the next frame.
            GameState.preloadLevelName = "NewGuanka";
        }
        else if (id.Contains("121"))
        {
            LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_DAIMENG);
            libao.OnLibaoRecieved();
        }
        else if (id.Contains("122"))
        {
            LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_ZHUANGB);
            libao.OnLibaoRecieved();
        }

    }

    /// <summary>
    /// Retries the same level after a short delay and returns through the Loading scene to
    /// NewGuanka.
    /// </summary>
    public void OnContinueBtnClick()
    {
        SoundManager.PlaySfxClickButton();
        StartCoroutine(ContinueBtnClickEx());
    }

    IEnumerator ContinueBtnClickEx()
    {
        // The click sound starts before this wait, so it plays before the scene is replaced.
        yield return new WaitForSeconds(0.3f);
        // Sets the level again with the current level and scene, so the retry starts the same
        // level.
        AdventureLevelData.SetLevel(AdventureLevelData.iCurrentLevel, AdventureLevelData.iCurrentScene);

        Application.LoadLevel("Loading");
        GameState.preloadLevelName = "NewGuanka";
    }

    public void OnUpgradeBtnClick()
    {
        SoundManager.PlaySfxClickButton();
        StartCoroutine(UpgradeBtnClickEx());
    }
    /// <summary>
    /// Hides the failure panel and shows the shop. The shop is created once and given this
    /// component, and later clicks only reactivate it.
    /// </summary>
    IEnumerator UpgradeBtnClickEx()
    {
        yield return new WaitForSeconds(0.05f);
        failPanel.gameObject.SetActive(false);
        if (shopPanel == null)
        {
            shopPanel = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/MainsceneV2/Shop Panel V2")).transform;
            shopPanel.GetComponent<ShopPanelV2>().SetAdventResultUI(this);
        }
        else
        {
            shopPanel.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Advances iCurrentLevel by one and unlocks it, then returns to NewGuanka through the Loading
    /// scene. At the last level the level stays at MaxGuanka.
    /// </summary>
    public void OnVsReplayBtnClick()
    {
        if (!bEnableBtnClick)
        {
            return;
        }
        int maxlevel = GameData.MaxGuanka;
        // The prefix increment changes the shared current level before the range check. Example:
        // with MaxGuanka 40 and level 40, nextLevel is 41, so the level is set back to 40 and
        // nothing is unlocked.
        int nextLevel = ++AdventureLevelData.iCurrentLevel;

        if (nextLevel > maxlevel)
        {
            AdventureLevelData.iCurrentLevel = maxlevel;
        }
        else
        {
            // The saved progress only moves up, and it is saved only when the new level passes it.
            if (GameData.iCurrentMaxGuanka < nextLevel)
            {
                GameData.iCurrentMaxGuanka = nextLevel;
                GameData.SavePlayerInfo();
            }
        }

        SoundManager.PlaySfxClickButton();
        StartCoroutine(VsReplayBtnClickEx());
    }

    IEnumerator VsReplayBtnClickEx()
    {
        yield return new WaitForSeconds(0.3f);
        Application.LoadLevel("Loading");
        GameState.preloadLevelName = "NewGuanka";
    }

    /// <summary>
    /// Moves on to the next level and its scene, unlocks it and loads EndlessScene through the
    /// Loading scene.
    /// </summary>
    public void OnVsNextBtnClick()
    {
        if (!bEnableBtnClick)
        {
            return;
        }
        int maxlevel = GameData.MaxGuanka;
        // Levels are grouped in blocks of 4, and each block uses the scene id at its place in this
        // array, which starts again past its end. Example: level 9 gives index 8, so trunkIdx is 2
        // and the scene is 2; level 25 gives trunkIdx 6 and the scene 1.
        int[] trunkids = { 1, 6, 2, 5, 3, 4 };
        int nextLevel = ++AdventureLevelData.iCurrentLevel;

        if (nextLevel > maxlevel)
        {
            AdventureLevelData.iCurrentLevel = maxlevel;
            OnVsReplayBtnClick();
            return;
        }

        // Converts the 1-based level into a 0-based index before it is grouped in blocks of four.
        int index = nextLevel - 1;
        int trunkIdx = index / 4;
        AdventureLevelData.SetLevel(nextLevel, trunkids[trunkIdx % trunkids.Length]);

        SoundManager.PlaySfxClickButton();

        if (GameData.iCurrentMaxGuanka < nextLevel)
        {
            GameData.iCurrentMaxGuanka = nextLevel;
            GameData.SavePlayerInfo();
        }

        StartCoroutine(VsNextBtnClickEx());
    }

    /// <summary>
    /// After the click sound has had 0.3 s, the Loading scene opens and then goes on to
    /// EndlessScene.
    /// </summary>
    IEnumerator VsNextBtnClickEx()
    {
        yield return new WaitForSeconds(0.3f);
        Application.LoadLevel("Loading");
        GameState.preloadLevelName = "EndlessScene";
    }

    /// <summary>
    /// Shows the failure panel again and hides the shop. shopPanel is set only by
    /// UpgradeBtnClickEx, so this needs an earlier upgrade click.
    /// </summary>
    public void Reset()
    {
        failPanel.gameObject.SetActive(true);
        shopPanel.gameObject.SetActive(false);
    }
}
