/*
 * Settings panel that binds every button to one click handler, which tells the buttons apart by
 * their GameObject name. Toggle buttons flip a static flag on SoundManager or GameData, persist it
 * with GameData.SaveSettings and call UpdateContent so the sprites match the new state. Navigation
 * buttons show another panel, start the tutorial or switch scene. The panel destroys itself when
 * it navigates away or is disabled. Start must run before any click, because it finds the buttons
 * the handler compares against.
 */
using System;
using UnityEngine;

public class SettingPanelV2 : UIBasePanel
{
    private Transform backBtn;
    private Transform sfxBtn;
    private Transform musicBtn;
    private Transform operationBtn;
    private Transform tutorialBtn;
    private Transform exchangeBtn;
    private Transform choujiangBtn;

    // Constructors
    public SettingPanelV2 ()
    {

    }

    private void Awake ()
    {
        base.Awake ();
    }

    private void Start ()
    {
        // Child paths must match the prefab; a missing child makes the listener binding below
        // fail.
        backBtn = this.transform.FindChild ("Back Button");

        sfxBtn = this.transform.FindChild ("Board/Sfx Part/sfx button");
        musicBtn = this.transform.FindChild ("Board/Music Part/music button");
        operationBtn = this.transform.FindChild ("Board/Operation Part/operation button");
        tutorialBtn = this.transform.FindChild ("Board/Bottom Part/tutorial button");
        exchangeBtn = this.transform.FindChild ("Board/Bottom Part/exchange button");
        
        choujiangBtn = this.transform.FindChild("Choujiang");

        UIEventListener.Get (this.backBtn.gameObject).onClick = OnButtonClick;
        UIEventListener.Get (this.sfxBtn.gameObject).onClick = OnButtonClick;
        UIEventListener.Get (this.musicBtn.gameObject).onClick = OnButtonClick;
        UIEventListener.Get (this.operationBtn.gameObject).onClick = OnButtonClick;
        UIEventListener.Get (this.tutorialBtn.gameObject).onClick = OnButtonClick;
        UIEventListener.Get (this.exchangeBtn.gameObject).onClick = OnButtonClick;
        UIEventListener.Get (this.choujiangBtn.gameObject).onClick = OnButtonClick;
        UpdateContent ();
        
    }
    
    /// <summary>
    /// Disabling the panel destroys it, so it is rebuilt each time it is shown.
    /// </summary>
    private void OnDisable()
    {
        GameObject.Destroy (gameObject);
    }
    
    private void OnButtonClick(GameObject button)
    {
        // Matching is by name, so each button needs a distinct name; the first matching branch
        // wins.
        if (button.name.Equals(backBtn.name))
        {
            mainscene.ShowPanel(MainScene.PANEL_MAINMENU, MainSceneV2.PRE_PANEL);
            GameObject.Destroy (gameObject);
        }
        else if(button.name.Equals(sfxBtn.name))
        {
            SoundManager.bEnableSfx = !SoundManager.bEnableSfx;
            GameData.SaveSettings();
            UpdateContent();
        }
        else if(button.name.Equals(musicBtn.name))
        {
            SoundManager.bEnableMusic = !SoundManager.bEnableMusic;
            GameData.SaveSettings ();
            UpdateContent ();
            // Music is started or stopped right away to match the new setting.
            if(SoundManager.bEnableMusic)
            {
                SoundManager.PlayMainSceneMusic();
            }
            else
                AudioController.StopMusic();
        }
        else if(button.name.Equals(operationBtn.name))
        {
            GameData.bLeftAttackOp = !GameData.bLeftAttackOp;
            GameData.SaveSettings();
            UpdateContent ();            
        }
        else if(button.name.Equals(choujiangBtn.name))
        {
            mainscene.ShowPanel(MainScene.PANEL_GACHA, MainSceneV2.PRE_PANEL);
            GameObject.Destroy (gameObject);
        }
        else if(button.name.Equals(tutorialBtn.name)){
            // Each of the two powerups is raised to 1 only when below 1: a count of 0 becomes 1,
            // while a count of 3 stays 3.
            PowerupItemAttribute powerupItem = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_CLEARENEMY);
            if(powerupItem.count < 1)
                PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_CLEARENEMY, 1);
            powerupItem = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_XUEPING);
            if(powerupItem.count < 1)
                PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_XUEPING, 1);
            
            GameState.isTutorialMode = true;
            GameState.isTutorialShowed = true;    
            GameState.isAdventureMode = true;
            // The loading scene is loaded next, with preloadLevelName naming the scene it is to
            // open.
            GameState.preloadLevelName = "EndlessScene";
            Application.LoadLevel("Loading");
            
        }
        else if(button.name.Equals(exchangeBtn.name)){
            Debug.Log("exchangeBtn click!");
            Application.LoadLevel("TestAssetBundle_tencent");
            // The stored user id is cleared along with the scene switch.
            GameData.userId = string.Empty;
            
      
            // Calls "Logout" on the current Android activity; the using blocks release the Java
            // references afterwards.
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call( "Logout" );
                }
            }
            
        }
    }
    
    private void UpdateContent()
    {
        if (GameData.bLeftAttackOp)
        {        
            // Both fields are set because setting only spriteName would be reverted when the
            // button returns to its normal state and restores normalSprite.
            operationBtn.GetComponent<UIButton>().normalSprite = "main_setting_operation2";
            operationBtn.GetComponent<UISprite>().spriteName = "main_setting_operation2";
        }
        else
        {
            operationBtn.GetComponent<UIButton>().normalSprite = "main_setting_operation1";
            operationBtn.GetComponent<UISprite>().spriteName = "main_setting_operation1";
        }
        
        // Called from Start and after each toggle, so the music, sfx and operation sprites always
        // follow the current flags.
        if(SoundManager.bEnableMusic)
        {
            musicBtn.GetComponent<UIButton>().normalSprite = "main_setting_music_on";
            musicBtn.GetComponent<UISprite>().spriteName = "main_setting_music_on";            
        }
        else
        {
            musicBtn.GetComponent<UIButton>().normalSprite = "main_setting_music_off";
            musicBtn.GetComponent<UISprite>().spriteName = "main_setting_music_off";            
        }

        if(SoundManager.bEnableSfx)
        {
            sfxBtn.GetComponent<UIButton> ().normalSprite = "main_setting_sfx_on";
            sfxBtn.GetComponent<UISprite>().spriteName = "main_setting_sfx_on";            
        }
        else
        {
            sfxBtn.GetComponent<UIButton> ().normalSprite = "main_setting_sfx_off";
            sfxBtn.GetComponent<UISprite>().spriteName = "main_setting_sfx_off";            
        }
    }
}
