/*
 * Drives the in-run HUD of the game scene as a single MonoBehaviour: Awake looks up the widgets
 * under "UI Root" by path, chooses either the adventure layout with gem and monster bars or the
 * distance and score layout, and zeroes the per-game counters in GameData. Start installs a
 * FingerGestures touch filter and subscribes handlers to GameEventManager's events, which
 * OnDestroy removes again. Each frame Update refreshes the counters and runs the cooldowns of the
 * bianshen and xueping buttons, while FixedUpdate re-finds the runner and feeds the life bar.
 * Pausing, resuming through a countdown, the reborn panel, QTE and boss panels, tutorial hand
 * hints and purchases are handled here. Purchases go out through AnyPaySDK with callback strings
 * naming OnPaySuccess or OnPayFail plus a code that those methods match.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Core.Easing;

public class GameGUI : MonoBehaviour
{
    /// <summary>
    /// Guide ids passed to SetShouzhi; each id is one more than its index into TipConfig.guide_tip,
    /// so id 1 reads entry 0.
    /// </summary>
    public static int GUIDE_ID_JUMP = 1;
    public static int GUIDE_ID_2JUMP_ONE = 2;
    public static int GUIDE_ID_2JUMP_TWO = 3;
    public static int GUIDE_ID_ATTACK = 4;
    public static int GUIDE_ID_JUMPATTACK_JUMP = 5;
    public static int GUIDE_ID_JUMPATTACK_ATTACK = 6;
    public static int GUIDE_ID_CLEARENEMY = 7;

    private string s = string.Empty;

    public GameObject pausePanel;
    public GameObject rebornPanel;
    public GameObject redBlood;
    public GameObject scoreGo;
    public GameObject scoreGroup;

    public GameObject pauseBtn;

    public GameObject bianshenJishiBtn;
    public GameObject xuepingJishiBtn;
    private GameObject jishiPowerPanel;
    private Transform bianshen_js_h;
    private Transform bianshen_js_g;
    private Transform bianshen_js_effect;
    private Transform bianshen_js_price_icon;
    private Transform bianshen_js_price_label;
    private Transform bianshen_js_count;
    private Transform xueping_js_h;
    private Transform xueping_js_g;
    private Transform xueping_js_effect;
    private Transform xueping_js_price_icon;
    private Transform xueping_js_price_label;
    private Transform xueping_js_count;

    private GameObject pausePanelBg;
    private GameObject continueBtn;
    private GameObject mainMenuBtn;
    private GameObject restartBtn;
    private GameObject soundBtn;
    private GameObject sfxBtn;

    private GameObject rebornPanelBg;
    private GameObject rebornBtn;
    private GameObject replayBtn;
    private GameObject rebornTitle;
    private GameObject rebornLibaoBtn;
    private GameObject rebornDesp;
    private GameObject rebornHistory;
    private GameObject rebornFreeContent;
    private GameObject rebornTrailContent;
    private GameObject rebornNormalContent;
    private GameObject rebornRenwu;

    /// <summary>
    /// Screen-space rectangles read by ShouldProcessTouch; rectPauseRect is built in InitPauseRect,
    /// and a touch inside any of the three is withheld from FingerGestures.
    /// </summary>
    private Rect rectPauseRect;
    private Rect rectBianshenRect;
    private Rect rectXuepingRect;

    private GameObject touxiang;
    
    private string distanceStr;
    private UILabel scoreUILabel;

    private Runner runner;
    private ActionCtrl actionCtrl;

    public UISprite attackBtn;
    public UISprite jumpBtn;
    public GameObject btnJump;
    public GameObject btnAttack;
    public GameObject lifeProgressBar;

    public GameObject distanceGo;
    private UILabel distanceLabel;

    private GameObject countdownPanel;
    private Transform countdownContent;
    private Transform countdownOutBorder;
    private Transform countdownInnerBorder;
    private Transform countdownNumber3;
    private Transform countdownNumber2;
    private Transform countdownNumber1;
    private Transform countdownSaoguang;


    private GameObject uiRoot;

    private GameObject btnPause;

    private Timer bianshenBtnTimer;
    private Timer xuepingBtnTimer;

    private int bianshenTimerId;
    private int xuepingTimerId;

    private Transform shouzhiNode;
    private Transform shouzhi;
    private Transform shouZhiAttackIcon;
    private Transform shouZhiJumpIcon;
    private Transform shouZhiClearIcon;
    private Transform shouzhiXuepingIcon;
    private Transform shouzhiTip;

    private Transform guideTipContainer;
    private Transform guideTipLabel;

    // guanka tip
    private Transform guankaTipContainer;
    private Transform guankaTipGemLabel;
    private Transform guankaTipMonsterLabel;
    private Transform guankaTipContentLabel;
    private Transform guankaTipNormalGroup;

    //tutorial related widgets
    private Transform tutorialTipWidget;

    //guanka related widgets
    private Transform gemBar;
    private Transform monsterBar;
    private UILabel gemBarLabel;
    private UILabel monsterBarLabel;
    private string strGemLevelCount;
    private string strMonsterLevelCount;

    // endless in adventure
    private Transform endlessAdventureLabelGroup;
    private Transform endlessAdventureLabel1;
    private Transform endlessAdventureLabel2;
    private Transform endlessAdventureLabel3;

    ///qte related widgets
    private GameObject qtePanel;
    ///StageBoss related widgets
    private GameObject shapeShiftButton;
    private GameObject bossPanel;
    /// <summary>
    /// Level handed to the next QTE panel; it starts at 4, rises by one per QTE and is clamped to 8
    /// in HandleEnterQteMode.
    /// </summary>
    private int qteCount = 4;
    //flag for bianshen & xueping
    private bool bEnableBianshen;
    private bool bEnableXueping;
    private bool bInBianshenCD;
    private bool bInXuepingCD;
    private float bianshenTime;
    private float xuepingTime;
    /// <summary>
    /// Cooldown length in seconds, shared by both jishi buttons; every path that starts a cooldown
    /// sets it to 10, so it has the same value for either button.
    /// </summary>
    private float coolTime;
    private float bianshenTimeOffset;
    private float xuepingTimeOffset;

    private Vector3 posButton;
    private bool bshowTouxiang;
    /// <summary>
    /// Set when a libao dialog has paused the game from a jishi button; DismissPausePanel reads it
    /// to skip shrinking four of the pause buttons.
    /// </summary>
    public bool bLibaoShowed;

    /// <summary>
    /// Time settings saved by OnShapeShiftBtnClick before it freezes time for the wuling purchase,
    /// and restored by the "123" branches of OnPaySuccess and OnPayFail.
    /// </summary>
    private float oldTimeScale;
    private float oldFixedDeltaTime;

    private bool bClearEnemyClick;
    private bool bXuepingClick;
    private Tweener shouzhiTween;

    /// <summary>
    /// Every lookup here goes through fixed hierarchy paths and object names; if a named child is
    /// missing, FindChild returns null and the .gameObject or GetComponent call after it throws,
    /// stopping Awake part-way.
    /// </summary>
    void Awake()
    {
        uiRoot = GameObject.Find("UI Root");

        pausePanelBg = uiRoot.transform.FindChild("PausePanel/PausePanelBg").gameObject;
        continueBtn = uiRoot.transform.FindChild("PausePanel/Continue Button").gameObject;
        mainMenuBtn = uiRoot.transform.FindChild("PausePanel/MainMenu Button").gameObject;
        restartBtn = uiRoot.transform.FindChild("PausePanel/Restart Button").gameObject;
        soundBtn = uiRoot.transform.FindChild("PausePanel/Sound Button").gameObject;
        sfxBtn = uiRoot.transform.FindChild("PausePanel/Sfx Button").gameObject;
        // The sound and sfx sprites are set from the saved SoundManager flags so the pause panel
        // starts out matching the current settings; OnSoundBtnClick and OnSfxBtnClick keep them in
        // step afterwards.
        if (SoundManager.bEnableMusic)
        {
            soundBtn.GetComponent<UISprite>().spriteName = "gameui_btn_sound_on";
        }
        else
        {
            soundBtn.GetComponent<UISprite>().spriteName = "gameui_btn_sound_off";
        }

        if (SoundManager.bEnableSfx)
        {
            sfxBtn.GetComponent<UISprite>().spriteName = "gameui_btn_sfx_on";
        }
        else
        {
            sfxBtn.GetComponent<UISprite>().spriteName = "gameui_btn_sfx_off";
        }

        rebornPanelBg = GameObject.Find("RebornPanelBg");
        rebornFreeContent = rebornPanel.transform.FindChild("FreeRebornContent").gameObject;
        rebornTrailContent = rebornPanel.transform.FindChild("TrailContent").gameObject;
        rebornNormalContent = rebornPanel.transform.FindChild("RebornContent").gameObject;
        rebornRenwu = rebornPanel.transform.FindChild("renwu").gameObject;

        jishiPowerPanel = uiRoot.transform.FindChild("Jishi Powerup Panel").gameObject;

        touxiang = GameObject.Find("Touxiang");


        // shouzhi
        this.shouzhiNode = GameObject.Find("ShouzhiWidget").transform;
        this.shouzhi = shouzhiNode.FindChild("shouzhi").transform;
        this.shouzhiNode.gameObject.SetActive(false);
        this.shouZhiAttackIcon = shouzhiNode.FindChild("attack icon").transform;
        this.shouZhiJumpIcon = shouzhiNode.FindChild("jump icon").transform;
        this.shouzhiTip = shouzhiNode.FindChild("tip").transform;
        this.shouZhiClearIcon = shouzhiNode.FindChild("clear icon").transform;
        this.shouzhiXuepingIcon = shouzhiNode.FindChild("xueping icon").transform;


        // guanka tip
        guankaTipContainer = GameObject.Find("Tip Container").transform;
        guankaTipGemLabel = guankaTipContainer.FindChild("NormalGroup/Gem/Label");
        guankaTipMonsterLabel = guankaTipContainer.FindChild("NormalGroup/Monster/Label");
        guankaTipContentLabel = guankaTipContainer.FindChild("Tip");
        guankaTipNormalGroup = guankaTipContainer.FindChild("NormalGroup");

        //endless tip
        endlessAdventureLabelGroup = guankaTipContainer.FindChild("LabelGroup");
        endlessAdventureLabel1 = endlessAdventureLabelGroup.FindChild("Label1");
        endlessAdventureLabel2 = endlessAdventureLabelGroup.FindChild("Label2");
        endlessAdventureLabel3 = endlessAdventureLabelGroup.FindChild("Label3");
        endlessAdventureLabelGroup.gameObject.SetActive(false);

        // Adventure mode shows the tip container: endless-in-adventure shows three goal labels, a
        // normal adventure level shows the gem and monster targets; outside adventure the
        // container is hidden and its scale tween disabled.
        if (GameState.isAdventureMode)
        {
            if (GameState.isEndlessInAdventrue)
            {
                guankaTipContainer.gameObject.SetActive(true);
                endlessAdventureLabelGroup.gameObject.SetActive(true);
                guankaTipNormalGroup.gameObject.SetActive(false);

                // Each goal label is d[0], the requirement in yellow and then d[1]; the
                // [ffff00]...[-] tags are NGUI color markup. With d = {A, B} and reqNum = {10, 20,
                // 30} the labels read A10B, A20B and A30B. d needs at least two entries and reqNum
                // at least three.
                string[] d = AdventureLevelData.getLevelDesp(AdventureLevelData.iCurrentLevel);
                int[] reqNum = AdventureLevelData.getLevelReqNum(AdventureLevelData.iCurrentLevel);

                endlessAdventureLabel1.GetComponent<UILabel>().text = d[0] + "[ffff00]" + reqNum[0].ToString() + "[-]" + d[1];
                endlessAdventureLabel2.GetComponent<UILabel>().text = d[0] + "[ffff00]" + reqNum[1].ToString() + "[-]" + d[1];
                endlessAdventureLabel3.GetComponent<UILabel>().text = d[0] + "[ffff00]" + reqNum[2].ToString() + "[-]" + d[1];
            }
            else
            {
                guankaTipContainer.gameObject.SetActive(true);
                endlessAdventureLabelGroup.gameObject.SetActive(false);
                guankaTipNormalGroup.gameObject.SetActive(true);
                // Level numbers start at 1, so iCurrentLevel - 1 indexes the requirement arrays;
                // level 1 reads entry 0.
                guankaTipGemLabel.GetComponent<UILabel>().text = "[b]收集[ffff00]" + AdventureLevelData.levelStarReq[AdventureLevelData.iCurrentLevel - 1] + "个[-]宝石[/b]";
                guankaTipMonsterLabel.GetComponent<UILabel>().text = "[b]击杀[ffff00]" + AdventureLevelData.levelMonsterReq[AdventureLevelData.iCurrentLevel - 1] + "只[-]怪物[/b]";
                guankaTipContentLabel.GetComponent<TweenScale>().enabled = true;
            }            
        }
        else
        {
            guankaTipContainer.gameObject.SetActive(false);
            guankaTipContentLabel.GetComponent<TweenScale>().enabled = false;
        }

        // Reassigns these public fields by hierarchy path, so whatever was set on them in the
        // scene is overwritten.
        bianshenJishiBtn = GameObject.Find("UI Root/Jishi Powerup Panel/bianshenNode");
        xuepingJishiBtn = GameObject.Find("UI Root/Jishi Powerup Panel/xuepingNode");
        bianshen_js_h = bianshenJishiBtn.transform.FindChild("highlight");
        bianshen_js_g = bianshenJishiBtn.transform.FindChild("gray");
        bianshen_js_effect = bianshenJishiBtn.transform.FindChild("effect");
        xueping_js_h = xuepingJishiBtn.transform.FindChild("highlight");
        xueping_js_g = xuepingJishiBtn.transform.FindChild("gray");
        xueping_js_effect = xuepingJishiBtn.transform.FindChild("effect");

        gemBar = uiRoot.transform.FindChild("Gem Bar");
        monsterBar = uiRoot.transform.FindChild("Monster Bar");

        gemBarLabel = gemBar.FindChild("Score").GetComponent<UILabel>();
        monsterBarLabel = monsterBar.FindChild("Score").GetComponent<UILabel>();

        shapeShiftButton = uiRoot.transform.FindChild("Shapeshift Button").gameObject;

        // Picks the shapeshift button sprite for characters 0 to 4; any other id keeps the
        // prefab's sprite. The Touxiang portrait at the end of Awake uses the same character
        // mapping.
        if (GameState.iCurrentCharacter == 0)
        {
            shapeShiftButton.GetComponent<UISprite>().spriteName = "wuling_ui_zzx";
        }
        else if (GameState.iCurrentCharacter == 1)
        {
            shapeShiftButton.GetComponent<UISprite>().spriteName = "wuling_ui_feifei";
        }
        else if (GameState.iCurrentCharacter == 2)
        {
            shapeShiftButton.GetComponent<UISprite>().spriteName = "wuling_ui_bobi";
        }
        else if (GameState.iCurrentCharacter == 3)
        {
            shapeShiftButton.GetComponent<UISprite>().spriteName = "wuling_ui_xdd";
        }
        else if (GameState.iCurrentCharacter == 4)
        {
            shapeShiftButton.GetComponent<UISprite>().spriteName = "wuling_ui_crq";
        }

        // A normal adventure level tracks gems and monsters against targets, so the gem and
        // monster bars replace distance and score; endless-in-adventure and other modes use the
        // distance and score layout. The shapeshift button starts hidden in every mode;
        // ExitBossPhase2 and HandleExitQteMode can show it later.
        if (GameState.isAdventureMode && !GameState.isEndlessInAdventrue)
        {
            lifeProgressBar.transform.localPosition = new Vector3(80, 232, 0);
            gemBar.gameObject.SetActive(true);
            monsterBar.gameObject.SetActive(true);

            // Targets are cached as strings because Update rebuilds the "count/target" text every
            // frame.
            strGemLevelCount = AdventureLevelData.levelStarReq[AdventureLevelData.iCurrentLevel - 1].ToString();
            strMonsterLevelCount = AdventureLevelData.levelMonsterReq[AdventureLevelData.iCurrentLevel - 1].ToString();
            gemBarLabel.text = "0/" + strGemLevelCount;
            monsterBarLabel.text = "0/" + strMonsterLevelCount;

            distanceGo.SetActive(false);
            lifeProgressBar.SetActive(true);
            scoreGroup.SetActive(false);

            shapeShiftButton.SetActive(false);
        }
        else
        {
            lifeProgressBar.transform.localPosition = new Vector3(80, 232, 0);
            scoreGroup.transform.localPosition = new Vector3(-45, 228, 0);
            distanceGo.transform.localPosition = new Vector3(-240, 228, 0);

            gemBar.gameObject.SetActive(false);
            monsterBar.gameObject.SetActive(false);
            distanceGo.SetActive(true);
            lifeProgressBar.SetActive(true);
            scoreGroup.SetActive(true);
            if (GameState.isEndlessInAdventrue)
            {
                shapeShiftButton.SetActive(false);
            }
            else
            {
                shapeShiftButton.SetActive(false);
            }
        }

        scoreUILabel = scoreGo.GetComponent<UILabel>();
        distanceLabel = distanceGo.transform.FindChild("Score").GetComponent<UILabel>();

        // New HOTween tweens ignore Time.timeScale from here on, so pause-panel and hand
        // animations still play while the game is paused with timeScale 0.
        HOTween.defUpdateType = UpdateType.TimeScaleIndependentUpdate;

        pausePanel.SetActive(false);
        rebornPanel.SetActive(false);

        if (GameState.isTutorialMode)
        {
            bianshenJishiBtn.SetActive(false);
            xuepingJishiBtn.SetActive(false);
        }

        // Per-game counters are zeroed whenever the HUD is created, so each run starts its
        // statistics from zero.
        GameData.clearUsePerGame = 0;
        GameData.xuepingUsePerGame = 0;
        GameData.rebornPurchasePerGame = 0;
        GameData.powerPackPurchasePerGame = 0;
        GameData.GoldSum = 0;
        GameData.LolipopPerGame = 0;
        GameData.GemPerGame = 0;
        GameData.MonsterNum = 0;
        GameData.jumpCountPerGame = 0;
        GameData.jump2CountPerGame = 0;
        GameData.powerupCollectPerGame = 0;

        if (GameState.iCurrentCharacter == 0)
        {
            touxiang.GetComponent<UISprite>().spriteName = "tanchu_zzx";
        }
        else if (GameState.iCurrentCharacter == 1)
        {
            touxiang.GetComponent<UISprite>().spriteName = "tanchu_feifei";
        }
        else if (GameState.iCurrentCharacter == 2)
        {
            touxiang.GetComponent<UISprite>().spriteName = "tanchu_bobi";
        }
        else if (GameState.iCurrentCharacter == 3)
        {
            touxiang.GetComponent<UISprite>().spriteName = "tanchu_xdd";
        }
        else if (GameState.iCurrentCharacter == 4)
        {
            touxiang.GetComponent<UISprite>().spriteName = "tanchu_crq";
        }
    }

    /// <summary>
    /// Loads a fresh copy of the countdown prefab under UI Root on each call and caches its parts;
    /// ResumeGame destroys it at the end of the countdown, so in normal flow only one exists at a
    /// time.
    /// </summary>
    private void InitCountdownPanel()
    {
        uiRoot = GameObject.Find("UI Root");

        countdownPanel = NGUITools.AddChild(uiRoot, Resources.Load("UI/Gamescene/CountDownPanel") as GameObject);
        countdownContent = countdownPanel.transform.FindChild("Content");
        countdownOutBorder = countdownContent.FindChild("OutBorder");
        countdownInnerBorder = countdownContent.FindChild("InnerBorder");
        countdownNumber3 = countdownContent.FindChild("Num3");
        countdownNumber2 = countdownContent.FindChild("Num2");
        countdownNumber1 = countdownContent.FindChild("Num1");
        countdownSaoguang = countdownContent.FindChild("Saoguang");
    }

    /// <summary>
    /// Called every frame from Update: first syncs the button visuals with bEnableBianshen and
    /// bEnableXueping, then advances any running cooldown. While a cooldown runs, the gray sprite's
    /// fillAmount drops by deltaTime/10 per frame, so from 1 it reaches 0 after about 10 seconds,
    /// matching coolTime; at 60 fps each frame removes about 0.0017. When the timer passes coolTime
    /// the button is re-enabled only if at least one of that powerup is still owned.
    /// </summary>
    private void UpdateJishiPanel()
    {
        if (bEnableBianshen)
        {
            bianshen_js_g.gameObject.SetActive(false);
            bianshen_js_h.gameObject.SetActive(true);
            bianshen_js_effect.gameObject.SetActive(true);
            // Play is issued on every frame the button is enabled, which keeps the effect
            // rotating.
            bianshen_js_effect.GetComponent<TweenRotation>().Play();
        }
        else
        {
            bianshen_js_g.gameObject.SetActive(true);
            bianshen_js_h.gameObject.SetActive(true);
            bianshen_js_effect.gameObject.SetActive(false);
        }
        if (bEnableXueping)
        {
            xueping_js_g.gameObject.SetActive(false);
            xueping_js_h.gameObject.SetActive(true);
            xueping_js_effect.gameObject.SetActive(true);
            xueping_js_effect.GetComponent<TweenRotation>().Play();
        }
        else
        {
            xueping_js_g.gameObject.SetActive(true);
            xueping_js_h.gameObject.SetActive(true);
            xueping_js_effect.gameObject.SetActive(false);
        }

        if (bInBianshenCD)
        {
            if (bianshenTime < coolTime)
            {
                bianshenTime += Time.deltaTime;
                bianshen_js_g.GetComponent<UISprite>().fillAmount -= Time.deltaTime / 10;
            }
            else
            {
                bInBianshenCD = false;
                // After its cooldown, bianshen stays disabled when none are owned or while the
                // runner is in any of the five animal states.
                PowerupItemAttribute p = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_CLEARENEMY);
                if (p.count > 0)
                {
                    bEnableBianshen = true;
                }
                else
                {
                    bEnableBianshen = false;
                }

                if (runner.IsStated(RunnerState.Tiger) || runner.IsStated(RunnerState.Bear) ||
                    runner.IsStated(RunnerState.Crane) || runner.IsStated(RunnerState.Monkey) ||
                    runner.IsStated(RunnerState.Deer))
                {
                    bEnableBianshen = false;
                }
            }
        }
        if (bInXuepingCD)
        {
            if (xuepingTime < coolTime)
            {
                xuepingTime += Time.deltaTime;
                xueping_js_g.GetComponent<UISprite>().fillAmount -= Time.deltaTime / 10;
            }
            else
            {
                bInXuepingCD = false;
                PowerupItemAttribute p = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_XUEPING);
                if (p.count > 0)
                {
                    bEnableXueping = true;
                }
                else
                {
                    bEnableXueping = false;
                }
            }
        }
    }

    /// <summary>
    /// Update only rewrites text and runs UpdateJishiPanel; the runner reference and life bar are
    /// refreshed in FixedUpdate.
    /// </summary>
    void Update()
    {
        if (GameState.isAdventureMode && !GameState.isEndlessInAdventrue)
        {
            gemBarLabel.text = GameData.GemPerGame.ToString() + "/" + strGemLevelCount;
            monsterBarLabel.text = GameData.MonsterNum.ToString() + "/" + strMonsterLevelCount;
        }
        else
        {
            // Distance is rounded to whole units, multiplied by 10 and padded to at least three
            // digits: 3.6 becomes 4, then 40, shown as "040 m"; 12.4 gives "120 m". Longer numbers
            // are not cut by PadLeft.
            int distance = Mathf.RoundToInt(GameData.distancePerGame) * 10;
            distanceLabel.text = distance.ToString().PadLeft(3, '0') + " m";

            // Gold is truncated toward zero and padded to six digits: 1234.7 is shown as "001234".
            scoreUILabel.text = ((int)GameData.GoldSum).ToString().PadLeft(6, '0');
        }

        UpdateJishiPanel();
    }

    /// <summary>
    /// Re-finds the runner by tag every physics step, so runner follows a replaced runner object;
    /// actionCtrl is fetched only once, the first time a runner exists. The bianshen, xueping and
    /// shapeshift click handlers dereference runner, so they rely on this having found one.
    /// </summary>
    void FixedUpdate()
    {
        GameObject runnerGameObject = GameObject.FindWithTag(TagManager.Runner);

        if (actionCtrl == null && runnerGameObject != null)
        {
            actionCtrl = runnerGameObject.GetComponent<ActionCtrl>();
        }
        if (runnerGameObject != null)
        {
            runner = runnerGameObject.GetComponent<Runner>();

            if (runner != null)
            {
                // The slider value is the ratio of the runner's lifeHP to GameData.MaxLifeHP.
                lifeProgressBar.GetComponent<UISlider>().value = runner.lifeHP / GameData.MaxLifeHP;
            }
        }
    }

    /// <summary>
    /// Start runs after Awake, so InitPauseRect measures the pause button after layout setup; every
    /// handler added here is removed in OnDestroy.
    /// </summary>
    void Start()
    {
        AndroidPlugin.SetScreenRotation();

        // FingerGestures consults ShouldProcessTouch for each touch, which keeps gestures from
        // firing under the pause button.
        FingerGestures.GlobalTouchFilter = ShouldProcessTouch;

        InitPauseRect();

        if (!GameState.isTutorialMode)
        {
            pauseBtn.SetActive(true);
        }
        else
        {
            pauseBtn.SetActive(false);
        }
        // Both jishi buttons start enabled with no cooldown, whatever the owned counts;
        // UpdateJishiPanel checks counts only when a cooldown ends.
        bEnableBianshen = true;
        bEnableXueping = true;
        bInBianshenCD = false;
        bInXuepingCD = false;

        GameEventManager.ShowTutorial += HandleShowTutorial;
        GameEventManager.EnterQteMode += HandleEnterQteMode;
        GameEventManager.ExitQteMode += HandleExitQteMode;
        GameEventManager.EnterBossMode += HandleEnterBossMode;
        GameEventManager.ExitBossMode += HandleExitBossMode;
        GameEventManager.BuyGiftPack += BuyLibao;
    }

    /// <summary>
    /// Boss exit runs in two steps: the boss panel's ShowHideWhite(0) starts first, and
    /// ExitBossPhase2 restores the normal controls 1.8 s later. Invoke uses scaled time, so the
    /// delay stalls while Time.timeScale is 0.
    /// </summary>
    void HandleExitBossMode()
    {
        if (bossPanel != null)
        {
            bossPanel.GetComponent<BossPanel>().ShowHideWhite(0);
        }

        Invoke("ExitBossPhase2", 1.8f);
    }

    private void ExitBossPhase2()
    {
        jishiPowerPanel.SetActive(true);

        jumpBtn.gameObject.SetActive(true);
        attackBtn.gameObject.SetActive(true);

        // The shapeshift button returns only outside adventure mode and only if it has not been
        // used this run; bShapeShiftOnce is set in OnShapeShiftBtnClick.
        if (!bShapeShiftOnce && !GameState.isAdventureMode)
        {
            shapeShiftButton.SetActive(true);
        }

        Destroy(bossPanel);
        bossPanel = null;

        if (actionCtrl != null)
        {
            // Undoes the BossRange attack state that ChangeAttackState set during ShowBossPanel.
            actionCtrl.SetAttackState(AttackState.ShortRange);
        }

        // ShowBossPanel hid the pause button, so it is shown again here.
        pauseBtn.SetActive(true);
    }

    void HandleEnterBossMode()
    {
        ShowBossPanel();
    }

    /// <summary>
    /// Undoes ShowQtePanel: the jishi panel and the jump and attack buttons return and the QTE
    /// panel is destroyed; qtePanel is nulled so IsQtePanelShow and the shapeshift guard see no
    /// panel.
    /// </summary>
    void HandleExitQteMode()
    {
        jishiPowerPanel.SetActive(true);

        jumpBtn.gameObject.SetActive(true);
        attackBtn.gameObject.SetActive(true);

        if (!bShapeShiftOnce && !GameState.isAdventureMode)
        {
            shapeShiftButton.SetActive(true);
        }

        Destroy(qtePanel);
        qtePanel = null;
    }

    /// <summary>
    /// Each QTE gets a harder level: the first uses 4, then 5, 6, 7, 8, and every later one stays
    /// at 8, because qteCount is clamped before use and incremented after.
    /// </summary>
    void HandleEnterQteMode()
    {
        if (qteCount > 8)
        {
            qteCount = 8;
        }
        ShowQtePanel(qteCount);
        qteCount++;
    }

    /// <summary>
    /// The GameEventManager events are reached through the class itself, so without unsubscribing
    /// they would keep calling handlers on this object after it is destroyed.
    /// </summary>
    void OnDestroy()
    {
        GameEventManager.ShowTutorial -= HandleShowTutorial;
        GameEventManager.EnterQteMode -= HandleEnterQteMode;
        GameEventManager.ExitQteMode -= HandleExitQteMode;
        GameEventManager.EnterBossMode -= HandleEnterBossMode;
        GameEventManager.ExitBossMode -= HandleExitBossMode;
        GameEventManager.BuyGiftPack -= BuyLibao;
    }

    void HandleShowTutorial(int param)
    {
        ShowTutorialTip(param);
    }

    /// <summary>
    /// Builds the screen rectangle used by ShouldProcessTouch. The sprite's UI size is scaled by
    /// Screen.height over UIRoot.activeHeight: on a 1080-pixel screen with activeHeight 720 the
    /// ratio is 1.5, so a 60×60 sprite covers 90×90 pixels. The rect starts half a width left of
    /// the button center at the center's height, and is 1.5 times the scaled size, so it reaches a
    /// full width right of center and 1.5 heights upward, screen y growing upward.
    /// </summary>
    private void InitPauseRect()
    {
        btnPause = GameObject.Find("Pause Button");
        Camera cam = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("NGUILayer"));
        float ratio = (float)Screen.height / (float)btnPause.GetComponentInParent<UIRoot>().activeHeight;

        float width = btnPause.GetComponent<UISprite>().width * ratio;
        float height = btnPause.GetComponent<UISprite>().height * ratio;

        Vector2 btnPoint = cam.WorldToScreenPoint(btnPause.transform.position);

        float x = btnPoint.x - width * 0.5f;
        float y = btnPoint.y;

        rectPauseRect = new Rect(x, y, width * 1.5f, height * 1.5f);
    }

    /// <summary>
    /// Returns false, telling FingerGestures to ignore the touch, when the position lies inside any
    /// of the three rectangles, edges included; every other touch is processed.
    /// </summary>
    private bool ShouldProcessTouch(int fingerIdx, Vector2 position)
    {
        bool filtered = false;
        if ((position.x >= rectPauseRect.xMin && position.x <= rectPauseRect.xMax && position.y <= rectPauseRect.yMax && position.y >= rectPauseRect.yMin) ||
            (position.x >= rectBianshenRect.xMin && position.x <= rectBianshenRect.xMax && position.y <= rectBianshenRect.yMax && position.y >= rectBianshenRect.yMin) ||
            (position.x >= rectXuepingRect.xMin && position.x <= rectXuepingRect.xMax && position.y <= rectXuepingRect.yMax && position.y >= rectXuepingRect.yMin))
        {
            filtered = true;
        }

        return !filtered;
    }

    /// <summary>
    /// Hit test of a finger-down event against one button: 0 is pause, 1 bianshen, 2 xueping, 3
    /// shapeshift; types 1 to 3 always fail in adventure mode. The button center is projected to
    /// screen space and the touch must lie within width/2.8 and height/2.8 of it, a box about 71%
    /// of the widget size; a 145-wide widget accepts about 51.8 either side of center. An unknown
    /// type keeps a zero center and size, so only a touch exactly at (0, 0) passes.
    /// </summary>
    public bool IsInButtonRect(int buttonType, FingerDownEvent e)
    {
        Camera cam = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("NGUILayer"));

        // A destroyed or unassigned button makes the test return false instead of throwing.
        if (pauseBtn == null || pauseBtn.transform == null ||
            bianshenJishiBtn == null || bianshenJishiBtn.transform == null ||
            xuepingJishiBtn == null || xuepingJishiBtn.transform == null ||
            shapeShiftButton == null || shapeShiftButton.transform == null)
        {
            return false;
        }

        Vector2 btnPoint = Vector2.zero;
        int buttonWidth = 0;
        int buttonHeight = 0;
        if (buttonType == 0)
        {
            btnPoint = cam.WorldToScreenPoint(pauseBtn.transform.position);
            buttonWidth = pauseBtn.GetComponent<UIWidget>().width;
            buttonHeight = pauseBtn.GetComponent<UIWidget>().height;
        }
        else if (buttonType == 1)
        {
            if (GameState.isAdventureMode)
            {
                return false;
            }            
            btnPoint = cam.WorldToScreenPoint(bianshenJishiBtn.transform.position);
            buttonWidth = bianshenJishiBtn.GetComponent<UIWidget>().width;
            buttonHeight = bianshenJishiBtn.GetComponent<UIWidget>().height;
        }
        else if (buttonType == 2)
        {
            if (GameState.isAdventureMode)
            {
                return false;
            }            
            btnPoint = cam.WorldToScreenPoint(xuepingJishiBtn.transform.position);
            buttonWidth = xuepingJishiBtn.GetComponent<UIWidget>().width;
            buttonHeight = xuepingJishiBtn.GetComponent<UIWidget>().height;
        }
        else if (buttonType == 3)
        {
            if (GameState.isAdventureMode)
            {
                return false;
            }
            btnPoint = cam.WorldToScreenPoint(shapeShiftButton.transform.position);
            buttonWidth = shapeShiftButton.GetComponent<UIWidget>().width;
            buttonHeight = shapeShiftButton.GetComponent<UIWidget>().height;
        }
        if (e.Position.x >= btnPoint.x - buttonWidth / 2.8f && e.Position.x <= btnPoint.x + buttonWidth / 2.8f)
        {
            if (e.Position.y >= btnPoint.y - buttonHeight / 2.8f && e.Position.y <= btnPoint.y + buttonHeight / 2.8f)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// A QTE panel counts only while it exists and is active.
    /// </summary>
    public bool IsQtePanelShow()
    {
        if (qtePanel != null && qtePanel.activeSelf)
        {
            return true;
        }
        return false;
    }

    public bool IsCountDownPanelShow()
    {
        if (countdownPanel != null && countdownPanel.activeSelf)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Picks 1, 2 or 3 with about 40%, 40% and 20% chance; Random.value can return 1.0, which lands
    /// in the 3 branch, and the final else also returns 3.
    /// </summary>
    private int GetRebornType()
    {
        float rand = Random.value;
        if (rand < 0.4f)
        {
            return 1;
        }
        else if (rand >= 0.4f && rand < 0.8f)
        {
            return 2;
        }
        else if (rand >= 0.8f)
        {
            return 3;
        }
        else
        {
            return 3;
        }
    }

    /// <summary>
    /// Instantiates a model for the reborn panel under parent: ids 0 to 4 load PreviewCharacters
    /// models placed at the parent's origin with their own rotation, id 5 loads RebornCharacter/wlw
    /// at a fixed offset turned 90 degrees. Any other id leaves gameObj null, so the transform
    /// access after the branches throws.
    /// </summary>
    private void LoadRebornCharacter(int id, GameObject parent)
    {
        GameObject gameObj = null;
        if (id == 0)
        {
            Object prefab = Resources.Load("PreviewCharacters/zhuzhuxia");
            gameObj = (GameObject)Instantiate(prefab);
            prefab = null;
        }
        else if (id == 1)
        {
            Object prefab = Resources.Load("PreviewCharacters/feifei");
            gameObj = (GameObject)Instantiate(prefab);
            prefab = null;
        }
        else if (id == 2)
        {
            Object prefab = Resources.Load("PreviewCharacters/bobi");
            gameObj = (GameObject)Instantiate(prefab);
            prefab = null;
        }
        else if (id == 3)
        {
            Object prefab = Resources.Load("PreviewCharacters/xdd");
            gameObj = (GameObject)Instantiate(prefab);
            prefab = null;
        }
        else if (id == 4)
        {
            Object prefab = Resources.Load("PreviewCharacters/crq");
            gameObj = (GameObject)Instantiate(prefab);
            prefab = null;
        }
        else if (id == 5)
        {
            Object prefab = Resources.Load("RebornCharacter/wlw");
            gameObj = (GameObject)Instantiate(prefab);
            prefab = null;

            Vector3 oldPosition = gameObj.transform.localPosition;
            Vector3 oldScale = gameObj.transform.localScale;
            Vector3 oldRotation = gameObj.transform.localEulerAngles;
            // Setting transform.parent keeps the world transform, which changes local values; the
            // local scale is written back afterwards so the model keeps the prefab's own scale
            // under its new parent.
            gameObj.transform.parent = parent.transform;
            gameObj.transform.localPosition = new Vector3(-8, 0, -30);
            gameObj.transform.localScale = oldScale;
            gameObj.transform.localEulerAngles = new Vector3(0, 90, 0);
            return;
        }

        Vector3 originalPosition = gameObj.transform.localPosition;
        Vector3 originalScale = gameObj.transform.localScale;
        Vector3 originalRotation = gameObj.transform.localEulerAngles;
        gameObj.transform.parent = parent.transform;
        gameObj.transform.localPosition = Vector3.zero;
        gameObj.transform.localScale = originalScale;
        gameObj.transform.localEulerAngles = originalRotation;

    }

    /// <summary>
    /// Trial plays and free-reborn plays skip the panel and restart at once, and the free-reborn
    /// flag is cleared so it covers one death only. Otherwise two one-time flags in GameData choose
    /// the content: trail content with the wlw model on its first showing, free content on its
    /// first showing, normal content once both were shown. If both flags are still 0, the second
    /// block runs last, so the free content ends up visible while the wlw model is already loaded
    /// and both flags are saved as 1.
    /// </summary>
    public void ShowRebornPanel()
    {
        if (GameState.isTrailPlay)
        {
            this.OnRestartBtnClick();
            return;
        }

        if (GameState.isFreeRebornPlay)
        {
            this.OnRestartBtnClick();
            GameState.isFreeRebornPlay = false;
            return;
        }

        rebornPanel.SetActive(true);

        int showType = 3;

        if (GameData.iShowFreeWuling == 0)
        {
            showType = 1;
            rebornTrailContent.SetActive(true);
            rebornFreeContent.SetActive(false);
            rebornNormalContent.SetActive(false);

            LoadRebornCharacter(5, rebornRenwu);

            GameData.iShowFreeWuling = 1;
            GameData.SaveFreeShowInfo();
        }

        if (GameData.iShowFreeReborn == 0)
        {
            showType = 2;
            rebornTrailContent.SetActive(false);
            rebornFreeContent.SetActive(true);
            rebornNormalContent.SetActive(false);
            GameData.iShowFreeReborn = 1;
            GameData.SaveFreeShowInfo();
        }

        if (showType == 3)
        {
            rebornTrailContent.SetActive(false);
            rebornFreeContent.SetActive(false);
            rebornNormalContent.SetActive(true);
        }

        rebornPanelBg.GetComponent<TweenAlpha>().Play();
        
        // Reports the showing of the panel to TalkingData as the "showreborn" event.
        Dictionary<string, System.Object> d = new Dictionary<string, System.Object>();
        d.Add("reborn", "reborn");

        TalkingDataGA.OnEvent("showreborn", d);
    }

    /// <summary>
    /// Only fades the background out; the panel stays active until DisableRebornPanel is called.
    /// </summary>
    public void DismissRebornPanel()
    {
        rebornPanelBg.GetComponent<TweenAlpha>().PlayReverse();
    }

    public void DisableRebornPanel()
    {
        rebornPanel.SetActive(false);
    }

    /// <summary>
    /// Activates the panel and pops each button from its current scale to 1 with an elastic ease
    /// over 0.4 s, staggered by delay: continue at 0.2 s, restart 0.4 s, main menu 0.6 s, sound and
    /// sfx together at 0.8 s. The false argument makes the target absolute. DismissPausePanel
    /// shrinks them to 0, so each later showing grows them from nothing.
    /// </summary>
    public void ShowPausePanel()
    {
        pausePanel.SetActive(true);

        TweenParms parms = new TweenParms();
        parms.Prop("localScale", new Vector3(1.0f, 1.0f, 1.0f), false).Ease(EaseType.EaseOutElastic, 0.2f, 0.22f).Delay(0.2f);
        HOTween.To(continueBtn.transform, 0.4f, parms);
        TweenParms parms2 = new TweenParms();
        parms2.Prop("localScale", new Vector3(1.0f, 1.0f, 1.0f), false).Ease(EaseType.EaseOutElastic, 0.2f, 0.24f).Delay(0.4f);
        HOTween.To(restartBtn.transform, 0.4f, parms2);
        TweenParms parms3 = new TweenParms();
        parms3.Prop("localScale", new Vector3(1.0f, 1.0f, 1.0f), false).Ease(EaseType.EaseOutElastic, 0.2f, 0.22f).Delay(0.6f);
        HOTween.To(mainMenuBtn.transform, 0.4f, parms3);
        TweenParms parms4 = new TweenParms();
        parms4.Prop("localScale", new Vector3(1.0f, 1.0f, 1.0f), false).Ease(EaseType.EaseOutElastic, 0.2f, 0.23f).Delay(0.8f);
        HOTween.To(soundBtn.transform, 0.4f, parms4);
        TweenParms parms5 = new TweenParms();
        parms5.Prop("localScale", new Vector3(1.0f, 1.0f, 1.0f), false).Ease(EaseType.EaseOutElastic, 0.2f, 0.23f).Delay(0.8f);
        HOTween.To(sfxBtn.transform, 0.4f, parms5);
    }

    /// <summary>
    /// Called by OnContinueBtnClick. HOTween.Kill with no arguments stops every running HOTween
    /// tween, including looping ones such as the breath and hand tweens, so unfinished pause tweens
    /// cannot fight the new ones. The panel itself is hidden at the end of this method; the tweens
    /// only return the buttons to scale 0. When a libao dialog caused the pause, four of the
    /// buttons are left at their scale.
    /// </summary>
    public void DismissPausePanel()
    {
        HOTween.Kill();
        HOTween.Restart();
        if (bLibaoShowed)
        {

        }
        else
        {
            TweenParms parms = new TweenParms();
            parms.Prop("localScale", new Vector3(0.0f, 0.0f, 0.0f), false).Ease(EaseType.EaseInBack);
            HOTween.To(continueBtn.transform, 0.3f, parms);
            TweenParms parms2 = new TweenParms();
            parms2.Prop("localScale", new Vector3(0.0f, 0.0f, 0.0f), false).Ease(EaseType.EaseInBack);
            HOTween.To(restartBtn.transform, 0.3f, parms2);
            TweenParms parms3 = new TweenParms();
            parms3.Prop("localScale", new Vector3(0.0f, 0.0f, 0.0f), false).Ease(EaseType.EaseInBack);
            HOTween.To(mainMenuBtn.transform, 0.3f, parms3);
            TweenParms parms4 = new TweenParms();
            parms4.Prop("localScale", new Vector3(0.0f, 0.0f, 0.0f), false).Ease(EaseType.EaseInBack);
            HOTween.To(soundBtn.transform, 0.3f, parms4);

            bLibaoShowed = false;
        }
        // The sfx button tween runs in every case because its completion, 0.3 s later, is what
        // starts the countdown; without it the game would not go through the resume countdown.
        TweenParms parms5 = new TweenParms();
        parms5.Prop("localScale", new Vector3(0.0f, 0.0f, 0.0f), false)
              .Ease(EaseType.EaseInBack)
              .OnComplete(ShowCountDownPanel);
        HOTween.To(sfxBtn.transform, 0.3f, parms5);
        pausePanel.SetActive(false);
    }

    /// <summary>
    /// Makes the continue button pulse forever between its current scale and 1.05 × 1.02, each half
    /// taking 0.6 s.
    /// </summary>
    void ButtonBreath()
    {
        TweenParms parmsBack = new TweenParms();
        parmsBack.Prop("localScale", new Vector3(1.05f, 1.02f, 1.0f), false).Ease(EaseType.Linear).Loops(-1, LoopType.YoyoInverse);
        HOTween.To(continueBtn.transform, 0.6f, parmsBack);
    }

    /// <summary>
    /// Restart and main menu go through the object named "GameLogic", which must exist in the
    /// scene.
    /// </summary>
    public void OnRestartBtnClick()
    {
        GameLogic gl = GameObject.Find("GameLogic").GetComponent<GameLogic>();
        gl.OnGameSceneReplayClick();
    }

    public void OnMainBtnClick()
    {
        GameLogic gl = GameObject.Find("GameLogic").GetComponent<GameLogic>();
        gl.OnGameSceneMenuBtnClick();
    }

    /// <summary>
    /// Toggles music, saves the setting at once, starts or stops the music to match, then swaps the
    /// button sprite.
    /// </summary>
    public void OnSoundBtnClick()
    {
        SoundManager.bEnableMusic = !SoundManager.bEnableMusic;
        GameData.SaveSettings();
        if (SoundManager.bEnableMusic)
        {
            SoundManager.PlayMainSceneMusic();
        }
        else
        {
            AudioController.StopMusic();
        }

        if (SoundManager.bEnableMusic)
        {
            soundBtn.GetComponent<UISprite>().spriteName = "gameui_btn_sound_on";
        }
        else
        {
            soundBtn.GetComponent<UISprite>().spriteName = "gameui_btn_sound_off";
        }
    }

    public void OnSfxBtnClick()
    {
        SoundManager.bEnableSfx = !SoundManager.bEnableSfx;
        GameData.SaveSettings();

        if (SoundManager.bEnableSfx)
        {
            sfxBtn.GetComponent<UISprite>().spriteName = "gameui_btn_sfx_on";
        }
        else
        {
            sfxBtn.GetComponent<UISprite>().spriteName = "gameui_btn_sfx_off";
        }
    }

    public void ShowHideCharactorPanel(bool bShow)
    {
        return;
    }

    /// <summary>
    /// Slides the Touxiang portrait right by its sprite width, holds, then slides it back by the
    /// same amount so it ends where it started: a 120-wide sprite moves +120 then −120. Calls made
    /// while the sequence runs are ignored through bshowTouxiang, which CompleteShowTouxiang clears
    /// when the return move finishes.
    /// </summary>
    public void ShowTouxiang()
    {
        if (bshowTouxiang)
        {
            return;
        }
        bshowTouxiang = true;

        float dis = touxiang.GetComponent<UISprite>().GetAtlasSprite().width / 2f;
        TweenParms parms = new TweenParms();
        parms.Prop("localPosition", new Vector3(dis * 2, 0, 0), true).Ease(EaseType.EaseInOutExpo);
        TweenParms parmsBack = new TweenParms();
        parmsBack.Prop("localPosition", new Vector3(-dis * 2, 0, 0), true).Ease(EaseType.EaseInOutExpo).Delay(1f).OnComplete(CompleteShowTouxiang);

        Sequence s = new Sequence();
        s.Append(HOTween.To(touxiang.transform, 0.8f, parms));
        s.AppendInterval(0.3f);
        s.Append(HOTween.To(touxiang.transform, 0.4f, parmsBack));
        s.Play();
    }

    private void CompleteShowTouxiang()
    {
        bshowTouxiang = false;
    }

    public void ShowWarningTip()
    {
    }

    /// <summary>
    /// Shows or hides the red overlay; an unassigned redBlood is skipped.
    /// </summary>
    public void EnableRedBlood(bool enable)
    {
        if (redBlood != null)
        {
            redBlood.SetActive(enable);
        }
    }

    /// <summary>
    /// Pressed uses the jump2 sprite at 136×136, released the jump sprite at 145×145; the state is
    /// mirrored to the boss panel's own buttons while that panel is active.
    /// </summary>
    public void ChangeJumpBtnState(bool bPressed)
    {
        if (bPressed)
        {
            jumpBtn.spriteName = "jump2";
            jumpBtn.SetDimensions(136, 136);
        }
        else
        {
            jumpBtn.spriteName = "jump";
            jumpBtn.SetDimensions(145, 145);
        }
        if (bossPanel != null && bossPanel.activeSelf)
        {
            bossPanel.GetComponent<BossPanel>().ChangeJumpBtnState(bPressed);
        }
    }

    /// <summary>
    /// Same scheme as ChangeJumpBtnState with the attack sprites.
    /// </summary>
    public void ChangeAttackBtnState(bool bPressed)
    {
        if (bPressed)
        {
            attackBtn.spriteName = "attack2";
            attackBtn.SetDimensions(136, 136);
        }
        else
        {
            attackBtn.spriteName = "attack";
            attackBtn.SetDimensions(145, 145);
        }
        if (bossPanel != null && bossPanel.activeSelf)
        {
            bossPanel.GetComponent<BossPanel>().ChangeAttackBtnState(bPressed);
        }
    }

    public void ChangeAttackBtnPos(Vector3 pos)
    {
        btnAttack.transform.position = pos;
    }

    public void ChangeJumpBtnPos(Vector3 pos)
    {
        btnJump.transform.position = pos;
    }

    /// <summary>
    /// Swaps the world positions of the two buttons through a temporary copy.
    /// </summary>
    public void SwapAttackAndJumpBtns()
    {
        Vector3 tempPos = btnJump.transform.position;
        btnJump.transform.position = btnAttack.transform.position;
        btnAttack.transform.position = tempPos;
    }

    /// <summary>
    /// Owners of the super libao are offered the pet libao instead; everyone else is offered the
    /// super libao. Each call adds a new Libao Panel under UI Root that is linked back to this
    /// object through SetGameUIScene.
    /// </summary>
    public void OnSuperUnlockBtnsClick()
    {
        SoundManager.PlaySfxClickButton();
        if (LibaoConfig.GetLibao(LibaoAttribute.LIBAO_SUPER).owned)
        {
            GameObject libaoPanel = NGUITools.AddChild(uiRoot, Resources.Load("UI/Libao Panel") as GameObject);
            LibaoPanel p = libaoPanel.GetComponent<LibaoPanel>();
            p.SetGameUIScene(this);
            int[] id = { LibaoConfig.GetPetLibaoID() };
            p.SetContent(id);
        }
        else
        {
            GameObject libaoPanel = NGUITools.AddChild(uiRoot, Resources.Load("UI/Libao Panel") as GameObject);
            LibaoPanel p = libaoPanel.GetComponent<LibaoPanel>();
            p.SetGameUIScene(this);
            int[] id = { LibaoConfig.GetSuperLibaoID() };
            p.SetContent(id);
        }
    }

    public void OnLibaoResBtnClick()
    {
        SoundManager.PlaySfxClickButton();

        GameObject libaoPanel = NGUITools.AddChild(uiRoot, Resources.Load("UI/Libao Panel") as GameObject);
        LibaoPanel p = libaoPanel.GetComponent<LibaoPanel>();
        p.SetGameUIScene(this);
        int[] id = { LibaoConfig.GetResLibaoID() };
        p.SetContent(id);
    }

    /// <summary>
    /// The pause panel is dismissed, which starts the countdown after its 0.3 s tween, while the
    /// resumed state and the resume event are set straight away; GameLogic.OnPauseDismissFinished
    /// runs only when the countdown ends. OnPowerLibaoClose and the "120" payment branch reuse this
    /// path.
    /// </summary>
    public void OnContinueBtnClick()
    {
        DismissPausePanel();
        GameState.iCurrentState = GameState.GAMESTATE_RESUMED;

        GameEventManager.TriggerGameResume();
        SoundManager.PlaySfxClickButton();
    }

    /// <summary>
    /// Runs the resume countdown: the outer and inner rings and the Saoguang part rotate for 3 s
    /// after a 0.6 s delay in unscaled time, and Num3, Num2 and Num1 fade in with delays of 1.4,
    /// 2.4 and 3.4 s. When the content fade, also delayed 3.4 s, finishes,
    /// GameLogic.OnPauseDismissFinished runs and then ResumeGame destroys the panel, in the order
    /// they were added. Until then IsCountDownPanelShow is true and jishi and shapeshift clicks are
    /// ignored.
    /// </summary>
    private void ShowCountDownPanel()
    {
        Debug.Log("ShowCountDownPanel");
        SoundManager.PlaySfxCountdown();
        InitCountdownPanel();

        TweenParms parms = new TweenParms();
        parms.Prop("localRotation", new Vector3(0, 0, -135), false).Ease(EaseType.Linear).UpdateType(UpdateType.TimeScaleIndependentUpdate).Delay(0.6f);
        HOTween.To(countdownOutBorder, 3f, parms);

        parms = new TweenParms();
        parms.Prop("localRotation", new Vector3(0, 0, 180), false).Ease(EaseType.Linear).UpdateType(UpdateType.TimeScaleIndependentUpdate).Delay(0.6f);
        HOTween.To(countdownInnerBorder, 3f, parms);

        parms = new TweenParms();
        parms.Prop("localRotation", new Vector3(0, 0, -360 * 4), false).Ease(EaseType.Linear).UpdateType(UpdateType.TimeScaleIndependentUpdate).Delay(0.6f);
        HOTween.To(countdownSaoguang, 3f, parms);

        // Number 3
        TweenAlpha countDownNumber3Tween = countdownNumber3.GetComponent<TweenAlpha>();
        countDownNumber3Tween.delay = 1.4f;
        countDownNumber3Tween.ResetToBeginning();
        countDownNumber3Tween.PlayForward();
        // When Num3's fade finishes Num2's object is activated, and Num2's finish in turn
        // activates Num1.
        EventDelegate.Add(countDownNumber3Tween.onFinished, ShowNumber2);

        // Number 2
        TweenAlpha countdDownNumber2Tween = countdownNumber2.GetComponent<TweenAlpha>();
        countdDownNumber2Tween.delay = 2.4f;
        countdDownNumber2Tween.ResetToBeginning();
        countdDownNumber2Tween.PlayForward();
        EventDelegate.Add(countdDownNumber2Tween.onFinished, ShowNumber1);

        // Number 1
        TweenAlpha countdDownNumber1Tween = countdownNumber1.GetComponent<TweenAlpha>();
        countdDownNumber1Tween.delay = 3.4f;
        countdDownNumber1Tween.ResetToBeginning();
        countdDownNumber1Tween.PlayForward();

        GameLogic gl = GameObject.Find("GameLogic").GetComponent<GameLogic>();

        TweenAlpha tween = countdownContent.GetComponent<TweenAlpha>();
        tween.delay = 3.4f;
        tween.ResetToBeginning();
        tween.PlayForward();
        EventDelegate.Add(tween.onFinished, gl.OnPauseDismissFinished);
        EventDelegate.Add(tween.onFinished, ResumeGame);
    }

    public void ShowNumber2()
    {
        countdownNumber2.gameObject.SetActive(true);
    }

    public void ShowNumber1()
    {
        countdownNumber1.gameObject.SetActive(true);
    }

    /// <summary>
    /// Destroys the countdown panel; its cached Transform fields then refer to destroyed objects
    /// until InitCountdownPanel runs again.
    /// </summary>
    public void ResumeGame()
    {
        Debug.Log("Resume game");

        GameObject.Destroy(countdownPanel);
    }

    /// <summary>
    /// Payment success callback; id carries the code appended in BuyLibao or OnShapeShiftBtnClick.
    /// The branches are tried in order with Contains, so the first code found anywhere in the
    /// string wins. Each purchased libao is delivered through its OnLibaoRecieved.
    /// </summary>
    void OnPaySuccess(string id)
    {
        if (id.Contains("107"))
        {
            GameLogic gl = GameObject.Find("GameLogic").GetComponent<GameLogic>();
            // A reborn payment is handed to GameLogic and adds one to the reborn-times
            // achievement, saved at once.
            gl.OnRebornPaySucess();

            AchievementsAttribute a = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_REBORN_TIMES);
            a.currentCount++;
            a.SaveAttribute();
        }
        else if (id.Contains("120"))
        {
            LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_POWERUPS);
            libao.OnLibaoRecieved();
            // After the powerup pack arrives, the pause started by the jishi button ends through
            // the normal continue path, and the purchase is counted for this run.
            OnContinueBtnClick();
            GameData.powerPackPurchasePerGame++;
        }
        else if (id.Contains("116"))
        {
            LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_RES);
            libao.OnLibaoRecieved();

            // The shop panel is refreshed only when it is currently present under UI Root.
            if (uiRoot.transform.FindChild("Kaiju Shop Panel") != null)
            {
                KaijuShopPanel k = uiRoot.transform.FindChild("Kaiju Shop Panel").GetComponent<KaijuShopPanel>();
                k.UpdateButton();
            }
        }
        else if (id.Contains("115"))
        {
            LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_SUPER);
            libao.OnLibaoRecieved();
        }
        else if (id.Contains("119"))
        {
            LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_PETS);
            libao.OnLibaoRecieved();
        }
        else if (id.Contains("123"))
        {
            // Restores the time settings frozen in OnShapeShiftBtnClick, then unlocks the wuling
            // for the current character, saves, and starts the forced shapeshift.
            Time.timeScale = oldTimeScale;
            Time.fixedDeltaTime = oldFixedDeltaTime;

            CharacterAttribute c = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
            c.isWulingUnLock = true;
            PlayerConfig.SaveCharactersConfig();
            // start force shape shift
            GameEventManager.TriggerForceShapeShift();
        }
    }

    /// <summary>
    /// BuyLibao and OnShapeShiftBtnClick send a failure callback only with codes 120 and 123; a
    /// failed powerup pack purchase resumes the game as if the dialog were closed, and a failed
    /// wuling purchase unfreezes time.
    /// </summary>
    void OnPayFail(string id)
    {
        if (id.Contains("120"))
        {
            OnPowerLibaoClose();
        }
        else if (id.Contains("123"))
        {
            Time.timeScale = oldTimeScale;
            Time.fixedDeltaTime = oldFixedDeltaTime;
        }
    }

    /// <summary>
    /// Ignored while the runner cannot tap, while the countdown shows, or during cooldown.
    /// Adventure levels below 5 use the powerup for free: cooldown and enemy clear happen without
    /// touching the owned count. Otherwise a count of 0 opens the powerup libao dialog and pauses
    /// the game, and a positive count is reduced by one before the same cooldown and clear. With 3
    /// owned, one click leaves 2 and locks the button for 10 s.
    /// </summary>
    public void OnBianshenBtnClick()
    {
        if (!runner.GetComponent<ActionCtrl>().CanTap || (countdownPanel != null && countdownPanel.activeSelf))
        {
            return;
        }
        
        Debug.Log("OnBianshenBtnClick...... ");
        if (bInBianshenCD)
        {
            return;
        }

        if (GameState.isAdventureMode && AdventureLevelData.iCurrentLevel < 5)
        {
            bInBianshenCD = true;
            bEnableBianshen = false;
            bianshenTime = 0;
            coolTime = 10f;
            bianshenTimeOffset = Time.fixedDeltaTime / 10f;

            // A fill of 1 marks a full cooldown; UpdateJishiPanel drains it toward 0 over
            // coolTime.
            bianshen_js_g.GetComponent<UISprite>().fillAmount = 1;
            SoundManager.PlaySfxClearFullEnemy();
            GameEventManager.TriggerClearFullScreenEnemy();
            return;
        }

        // judge if leftover is zero
        PowerupItemAttribute p = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_CLEARENEMY);
        if (p.count == 0)
        {
            // show dialog first and show
            GameObject powerLibaoPanel = NGUITools.AddChild(uiRoot, Resources.Load("UI/Libao Power Panel") as GameObject);
            LibaoPanel panel = powerLibaoPanel.GetComponent<LibaoPanel>();
            panel.SetGameUIScene(this);
            panel.SetContent(new int[] { LibaoAttribute.LIBAO_POWERUPS });

            // Tells DismissPausePanel that this pause came from a libao dialog.
            bLibaoShowed = true;

            // then pause
            GameLogic gl = GameObject.Find("GameLogic").GetComponent<GameLogic>();
            gl.OnPauseButtonClick();

            bClearEnemyClick = true;

            return;
        }
        int count = p.count - 1;

        PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_CLEARENEMY, count);

        bInBianshenCD = true;
        bEnableBianshen = false;
        bianshenTime = 0;
        coolTime = 10f;
        bianshenTimeOffset = Time.fixedDeltaTime / 10f;

        bianshen_js_g.GetComponent<UISprite>().fillAmount = 1;
        SoundManager.PlaySfxClearFullEnemy();
        GameEventManager.TriggerClearFullScreenEnemy();
        // Only paid uses add to clearUsePerGame; the free adventure path above does not.
        GameData.clearUsePerGame++;
    }

    // delay to clear enemies
    private IEnumerator ClearEnemy()
    {
        // One tenth of a second after being started as a coroutine, starts the bianshen cooldown
        // and clears enemies, without checking or reducing the owned count.
        yield return new WaitForSeconds(0.1f);
        bInBianshenCD = true;
        bEnableBianshen = false;
        bianshenTime = 0;
        coolTime = 10f;
        bianshenTimeOffset = Time.fixedDeltaTime / 10f;

        bianshen_js_g.GetComponent<UISprite>().fillAmount = 1;
        SoundManager.PlaySfxClearFullEnemy();
        GameEventManager.TriggerClearFullScreenEnemy();
    }

    /// <summary>
    /// Same gating and payment scheme as OnBianshenBtnClick, using the xueping powerup; the effect
    /// is ActionCtrl.AddXuePing on the runner. Unlike the bianshen path, the free adventure path
    /// here also counts the use in xuepingUsePerGame.
    /// </summary>
    public void OnXuepingBtnClick()
    {
        if (!runner.GetComponent<ActionCtrl>().CanTap || (countdownPanel != null && countdownPanel.activeSelf))
        {
            return;
        }

        Debug.Log("OnXuepingBtnClick...... ");
        if (bInXuepingCD)
        {
            return;
        }

        if (GameState.isAdventureMode && AdventureLevelData.iCurrentLevel < 5)
        {
            bInXuepingCD = true;
            bEnableXueping = false;
            xuepingTime = 0;
            coolTime = 10f;
            xuepingTimeOffset = Time.fixedDeltaTime / 10f;

            xueping_js_g.GetComponent<UISprite>().fillAmount = 1;

            if (runner != null)
            {
                runner.transform.GetComponent<ActionCtrl>().AddXuePing();
                GameData.xuepingUsePerGame++;
            }

            return;
        }

        // judge if leftover is zero
        PowerupItemAttribute p = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_XUEPING);
        if (p.count == 0)
        {
            // show dialog first and show
            GameObject powerLibaoPanel = NGUITools.AddChild(uiRoot, Resources.Load("UI/Libao Power Panel") as GameObject);
            LibaoPanel panel = powerLibaoPanel.GetComponent<LibaoPanel>();
            panel.SetGameUIScene(this);
            panel.SetContent(new int[] { LibaoAttribute.LIBAO_POWERUPS });

            bLibaoShowed = true;

            // then pause
            GameLogic gl = GameObject.Find("GameLogic").GetComponent<GameLogic>();
            gl.OnPauseButtonClick();

            bXuepingClick = true;

            return;
        }
        int count = p.count - 1;
        
        PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_XUEPING, count);

        bInXuepingCD = true;
        bEnableXueping = false;
        xuepingTime = 0;
        coolTime = 10f;
        xuepingTimeOffset = Time.fixedDeltaTime / 10f;

        xueping_js_g.GetComponent<UISprite>().fillAmount = 1;

        if (runner != null)
        {
            runner.transform.GetComponent<ActionCtrl>().AddXuePing();
            GameData.xuepingUsePerGame++;
        }
    }

    /// <summary>
    /// Coroutine form of a free xueping use: after 0.1 s it starts the cooldown and calls
    /// AddXuePing, without reducing the count or adding to xuepingUsePerGame.
    /// </summary>
    private IEnumerator Xueping()
    {
        yield return new WaitForSeconds(0.1f);
        bInXuepingCD = true;
        bEnableXueping = false;
        xuepingTime = 0;
        coolTime = 10f;
        xuepingTimeOffset = Time.fixedDeltaTime / 10f;

        xueping_js_g.GetComponent<UISprite>().fillAmount = 1;

        if (runner != null)
        {
            runner.transform.GetComponent<ActionCtrl>().AddXuePing();
        }
    }

    /// <summary>
    /// Subscribed to the BuyGiftPack event in Start. Each libao index maps to an AnyPaySDK product
    /// and a callback code that OnPaySuccess matches; only the powerup pack passes a failure
    /// callback, the others pass an empty string. An unknown index starts no payment.
    /// </summary>
    public void BuyLibao(int index)
    {
        SoundManager.PlaySfxClickButton();
        Debug.Log("Buy libao " + index);
        string onSuccess = "GameGUI|OnPaySuccess|";
        string onFail = "GameGUI|OnPayFail|";

        if (index == LibaoAttribute.LIBAO_POWERUPS)
        {
            AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.PowerBags, onSuccess + "120", onFail + "120");
        }
        else if (index == LibaoAttribute.LIBAO_RES)
        {
            AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.ResourceBags, onSuccess + "116", string.Empty);
        }
        else if (index == LibaoAttribute.LIBAO_SUPER)
        {
            AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.SuperUnlockBags, onSuccess + "115", string.Empty);
        }
        else if (index == LibaoAttribute.LIBAO_PETS)
        {
            AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.PetsBags, onSuccess + "119", string.Empty);
        }
    }

    /// <summary>
    /// Closing the powerup libao dialog resumes the game through the same countdown as the continue
    /// button.
    /// </summary>
    public void OnPowerLibaoClose()
    {
        OnContinueBtnClick();
    }

    /// <summary>
    /// Opens the V2 libao panel for the resource libao, hands it the Kaiju Shop Panel as the panel
    /// to return to and hides the shop meanwhile; the shop panel must exist under UI Root or
    /// FindChild returns null and the call throws.
    /// </summary>
    public void OnKaijuShopClick()
    {
        GameObject g = NGUITools.AddChild(uiRoot, Resources.Load("UI/MainsceneV2/Libao Panel V2") as GameObject);
        GiftPanelV2 libaoPanel = g.GetComponent<GiftPanelV2>();
        libaoPanel.SetLibao(LibaoAttribute.LIBAO_RES);
        KaijuShopPanel prevPanel = uiRoot.transform.FindChild("Kaiju Shop Panel").GetComponent<KaijuShopPanel>();
        libaoPanel.SetPrePanel(prevPanel.gameObject);
        prevPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Same hand-off, with the reborn panel as the panel to return to.
    /// </summary>
    public void OnRebornLibaoClick()
    {
        GameObject g = NGUITools.AddChild(uiRoot, Resources.Load("UI/MainsceneV2/Libao Panel V2") as GameObject);
        GiftPanelV2 libaoPanel = g.GetComponent<GiftPanelV2>();
        libaoPanel.SetLibao(LibaoAttribute.LIBAO_RES);
        libaoPanel.SetPrePanel(rebornPanel);
        rebornPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Clears both cooldowns and refills both gray overlays, then keeps each button enabled only if
    /// its currency suffices: xueping needs GoldEggNum of at least 5 and bianshen LolipopNum of at
    /// least 500. With 4 gold eggs and 600 lollipops only bianshen stays enabled.
    /// </summary>
    public void ResetJishi()
    {
        bInXuepingCD = false;
        bEnableXueping = true;
        bInBianshenCD = false;
        bEnableBianshen = true;

        if (GameData.GoldEggNum < 5)
        {
            bEnableXueping = false;
        }
        if (GameData.LolipopNum < 500)
        {
            bEnableBianshen = false;
        }

        xuepingTime = 0;
        coolTime = 10f;
        xuepingTimeOffset = Time.fixedDeltaTime / 10f;

        xueping_js_g.GetComponent<UISprite>().fillAmount = 1;

        bianshenTime = 0;
        coolTime = 10f;
        bianshenTimeOffset = Time.fixedDeltaTime / 10f;

        bianshen_js_g.GetComponent<UISprite>().fillAmount = 1;
    }

    /// <summary>
    /// Shows the tutorial hand for a guide id: ids 1, 2, 3 and 5 point at the jump button with the
    /// tip 400 units to its left, 4 and 6 at the attack button with the tip 400 to its right, and 7
    /// at the bianshen button with the tip 500 to its right. Ids outside 1 to 7 change nothing. The
    /// tip text is TipConfig.guide_tip[guideId - 1].
    /// </summary>
    public void SetShouzhi(int guideId)
    {
        if (guideId == GUIDE_ID_JUMP || guideId == GUIDE_ID_2JUMP_ONE || guideId == GUIDE_ID_2JUMP_TWO || guideId == GUIDE_ID_JUMPATTACK_JUMP)
        {
            // The previous looping hand tween is killed first so only one tween moves the hand.
            if (shouzhiTween != null)
            {
                shouzhiTween.Kill();
            }

            shouzhiTip.GetComponent<UILabel>().text = TipConfig.guide_tip[guideId - 1];
            shouzhiTip.localPosition = new Vector3(btnJump.transform.localPosition.x - 400, btnJump.transform.localPosition.y, 0);
            shouzhi.localPosition = new Vector3(btnJump.transform.localPosition.x + 60, btnJump.transform.localPosition.y - 60, btnJump.transform.position.z);

            TweenParms parmsHand = new TweenParms();
            // Relative yoyo loop: starting 60 right and 60 below the button, the hand bobs 20
            // units left and up and back every 0.3 s, forever.
            parmsHand.Prop("localPosition", new Vector3(-20, 20, 0), true).Loops(-1, LoopType.Yoyo);
            shouzhiTween = HOTween.To(shouzhi.transform, 0.3f, parmsHand);

            shouzhiNode.gameObject.SetActive(true);
            shouZhiAttackIcon.gameObject.SetActive(false);
            shouZhiJumpIcon.gameObject.SetActive(true);
            shouZhiClearIcon.gameObject.SetActive(false);
            shouzhiXuepingIcon.gameObject.SetActive(false);
        }
        else if (guideId == GUIDE_ID_ATTACK || guideId == GUIDE_ID_JUMPATTACK_ATTACK)
        {
            if (shouzhiTween != null)
            {
                shouzhiTween.Kill();
            }

            shouzhiTip.GetComponent<UILabel>().text = TipConfig.guide_tip[guideId - 1];
            shouzhiTip.localPosition = new Vector3(btnAttack.transform.localPosition.x + 400, btnAttack.transform.localPosition.y, 0);
            shouzhi.localPosition = new Vector3(btnAttack.transform.localPosition.x + 60, btnAttack.transform.localPosition.y - 60, btnAttack.transform.position.z);

            TweenParms parmsHand = new TweenParms();
            parmsHand.Prop("localPosition", new Vector3(-20, 20, 0), true).Loops(-1, LoopType.Yoyo);
            shouzhiTween = HOTween.To(shouzhi.transform, 0.3f, parmsHand);

            shouzhiNode.gameObject.SetActive(true);
            shouZhiAttackIcon.gameObject.SetActive(true);
            shouZhiJumpIcon.gameObject.SetActive(false);
            shouZhiClearIcon.gameObject.SetActive(false);
            shouzhiXuepingIcon.gameObject.SetActive(false);
        }
        else if (guideId == GUIDE_ID_CLEARENEMY)
        {
            if (shouzhiTween != null)
            {
                shouzhiTween.Kill();
            }

            shouzhiTip.GetComponent<UILabel>().text = TipConfig.guide_tip[guideId - 1];
            shouzhiTip.localPosition = new Vector3(bianshenJishiBtn.transform.localPosition.x + 500, bianshenJishiBtn.transform.localPosition.y, 0);
            shouzhi.localPosition = new Vector3(bianshenJishiBtn.transform.localPosition.x + 60, bianshenJishiBtn.transform.localPosition.y - 60, btnAttack.transform.position.z);

            TweenParms parmsHand = new TweenParms();
            parmsHand.Prop("localPosition", new Vector3(-20, 20, 0), true).Loops(-1, LoopType.Yoyo);
            shouzhiTween = HOTween.To(shouzhi.transform, 0.3f, parmsHand);

            shouzhiNode.gameObject.SetActive(true);
            shouZhiAttackIcon.gameObject.SetActive(false);
            shouZhiJumpIcon.gameObject.SetActive(false);
            shouZhiClearIcon.gameObject.SetActive(true);
            shouzhiXuepingIcon.gameObject.SetActive(false);

            // The jishi buttons that Awake hides in tutorial mode are shown so the hand has a
            // button to point at.
            bianshenJishiBtn.SetActive(true);
            xuepingJishiBtn.SetActive(true);
        }
    }

    public void HideShouZhi()
    {
        shouzhiNode.gameObject.SetActive(false);
    }

    public void ShowGuideTip(string s)
    {
        guideTipContainer.gameObject.SetActive(true);
        guideTipLabel.GetComponent<UILabel>().text = s;
    }

    public void HideGuideTip()
    {
        guideTipContainer.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the tip container and stops its scale tween, the same state Awake leaves outside
    /// adventure mode.
    /// </summary>
    public void HideGuankaTip()
    {
        guankaTipContainer.gameObject.SetActive(false);
        guankaTipContentLabel.GetComponent<TweenScale>().enabled = false;
    }

    /// <summary>
    /// Each call adds a new tip widget under UI Root filled with TutorialConfig.GetTips(id).
    /// </summary>
    public void ShowTutorialTip(int id)
    {
        GameObject tutorialTipGo = NGUITools.AddChild(uiRoot, Resources.Load("UI/Tutorial Tip Widget") as GameObject);
        TutorialTipWidget widget = tutorialTipGo.GetComponent<TutorialTipWidget>();
        widget.SetContent(TutorialConfig.GetTips(id), id);
    }

    /// <summary>
    /// Adds a QTE panel at the given level and hides the jishi panel and the jump, attack and
    /// shapeshift buttons until HandleExitQteMode; IsQtePanelShow reports the panel while it is
    /// active.
    /// </summary>
    public void ShowQtePanel(int level)
    {
        Object prefab = Resources.Load("UI/Qte/Qte Panel");
        this.qtePanel = NGUITools.AddChild(uiRoot, prefab as GameObject);
        QtePanel panel = qtePanel.GetComponent<QtePanel>();
        panel.setQteLevel(level);
        prefab = null;

        panel.ShowTitleAnimation();

        jishiPowerPanel.SetActive(false);

        jumpBtn.gameObject.SetActive(false);

        attackBtn.gameObject.SetActive(false);

        shapeShiftButton.SetActive(false);
    }

    /// <summary>
    /// Adds the boss panel and hides the jishi panel and the jump, attack, shapeshift and pause
    /// buttons; 3.5 s later, in scaled time, ChangeAttackState switches the runner to BossRange.
    /// HandleExitBossMode and ExitBossPhase2 undo all of this.
    /// </summary>
    public void ShowBossPanel()
    {
        Object prefab = Resources.Load("UI/Gamescene/Boss Panel");
        this.bossPanel = NGUITools.AddChild(uiRoot, prefab as GameObject);
        BossPanel panel = bossPanel.GetComponent<BossPanel>();

        prefab = null;

        panel.ShowTitleAnimation();

        jishiPowerPanel.SetActive(false);

        jumpBtn.gameObject.SetActive(false);

        attackBtn.gameObject.SetActive(false);

        shapeShiftButton.SetActive(false);

        pauseBtn.SetActive(false);

        Invoke("ChangeAttackState", 3.5f);
    }

    /// <summary>
    /// Runs through Invoke 3.5 s after the boss panel appears and does nothing if no ActionCtrl has
    /// been cached yet.
    /// </summary>
    private void ChangeAttackState()
    {
        if (actionCtrl != null)
        {
            actionCtrl.SetAttackState(AttackState.BossRange);
        }
    }

    /// <summary>
    /// Shapeshift is refused unless the runner's z position is between 0.8 and 1.3, no QTE or
    /// countdown panel shows, the runner is in Normal state and its action state is Run. With the
    /// wuling unlocked, or under the SDK's test_pay flag, it starts at once; otherwise the purchase
    /// starts and time stays frozen until a payment callback restores it.
    /// </summary>
    public void OnShapeShiftBtnClick()
    {
        if (runner.transform.position.z > 1.3f
            || runner.transform.position.z < 0.8f
            || (qtePanel != null && qtePanel.activeSelf)
            || !runner.IsStated(RunnerState.Normal)
            || (actionCtrl != null && actionCtrl.GetActionState() != ActionState.Run) 
            || (countdownPanel != null && countdownPanel.activeSelf))
        {
            return;
        }

        CharacterAttribute c = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
        if (c.isWulingUnLock || AnyPaySDK.PayToolkit.GetInstance().test_pay)
        {
            // aim camera at platform
            iTween.Stop(Camera.main.gameObject);
            // Camera iTweens are stopped and every HOTween tween is completed so nothing moves the
            // camera after it is snapped to a 0.1° pitch and a 30° field of view.
            HOTween.Complete();
            Camera.main.transform.localEulerAngles = new Vector3(0.1f, 0, 0);
            Camera.main.fieldOfView = 30f;

            GameEventManager.TriggerForceShapeShift();

            bForceShapeShift = true;
            // Platform replacement follows the shapeshift event after 2 s of scaled time;
            // bShapeShiftOnce keeps the button hidden for the rest of the run.
            Invoke("ShapeShiftReplacePlatform", 2f);

            shapeShiftButton.SetActive(false);

            bShapeShiftOnce = true;
        }
        else
        {
            string onSuccess = "GameGUI|OnPaySuccess|";
            string onFail = "GameGUI|OnPayFail|";
            AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.WulingSuo, onSuccess + "123", onFail + "123");

            oldTimeScale = Time.timeScale;
            oldFixedDeltaTime = Time.fixedDeltaTime;

            // With timeScale now 0, the multiplication sets fixedDeltaTime to 0 as well; both
            // values saved above are restored by the "123" branch of OnPaySuccess or OnPayFail.
            Time.timeScale = 0;
            Time.fixedDeltaTime *= Time.timeScale;
        }
    }

    /// <summary>
    /// bForceShapeShift is set when a shapeshift starts and is read through IsForceShapeShift.
    /// </summary>
    private bool bForceShapeShift;
    private bool bShapeShiftOnce;
    public bool IsForceShapeShift()
    {
        return bForceShapeShift;
    }

    /// <summary>
    /// Runs through Invoke from OnShapeShiftBtnClick.
    /// </summary>
    private void ShapeShiftReplacePlatform()
    {
        GameEventManager.TriggerForceShapeShiftReplacePlatform();
    }
}
