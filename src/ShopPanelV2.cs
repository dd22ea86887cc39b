/*
 * Runs a tabbed shop panel. Awake looks up the tab buttons, tab pages and buy buttons by hierarchy
 * path and sends all their clicks to the single OnButtonClick handler, which tells buttons apart
 * by GameObject name. Lolipop and energy packs are bought at once with gold eggs, with amounts and
 * prices parsed from the labels on screen. Gold eggs and bundle packs go through the AnyPay SDK
 * and are credited in OnPaySuccess, keyed by a numeric code in the pay id. ResetPanel stores the
 * current tab and redraws the tab strip and top bar, and deactivating the panel destroys it.
 */
using UnityEngine;

public class ShopPanelV2 : UIBasePanel {
	Transform topBar;
	Transform lolipopBar;
	Transform goldeggBar;
	Transform energyBar;
	Transform lolipopTabBtn;
	Transform goldeggTabBtn;
	Transform energyTabBtn;
	Transform libaoTabBtn;
	Transform lolipopPanel;
	Transform goldeggPanel;
	Transform energyPanel;
	Transform powerupPanel;
	Transform libaoPanel;
	Transform backBtn;
	/// <summary>
	/// Selected tab: 1 lolipop, 2 gold egg, 3 energy, 4 bundle. UpdateTabButtons reads it and
	/// changes nothing for any other value.
	/// </summary>
	int iCurrentTab;
	Transform lolipopbuyBtn1;
	Transform lolipopbuyBtn2;
	Transform lolipopbuyBtn3;
	Transform lolipopbuyBtn4;
	Transform goldeggbuyBtn1;
	Transform goldeggbuyBtn2;
	Transform goldeggbuyBtn3;
	Transform goldeggbuyBtn4;
	Transform energybuyBtn1;
	Transform energybuyBtn2;
	Transform energybuyBtn3;
	Transform energybuyBtn4;
	Transform powerupbuyBtn1;
	Transform powerupbuyBtn2;
	Transform powerupbuyBtn3;
	Transform libaoBuyBtn1;
	Transform libaoBuyBtn2;
	Transform libaoBuyBtn3;
	Transform libaoBuyBtn4;
	Transform choujiangBtn;
	Transform choujiang10Btn;
	/// <summary>
	/// Optional screens handed in by the opener. When set, each is reset once a click leaves this
	/// panel inactive.
	/// </summary>
	ResultUI resultScene;
	ResultAdventureSceneUI adventScene;

	// Use this for initialization
	void Awake () {
		// Runs UIBasePanel's setup before the lookups below.
		base.Awake();

		// Transform.FindChild returns null for a missing path, so a renamed child makes the
		// .gameObject access in the listener lines throw here in Awake.
		backBtn=transform.FindChild("Back Button");
		UIEventListener.Get(backBtn.gameObject).onClick=OnButtonClick;
		lolipopTabBtn=transform.FindChild("Tab Button Group/Lolipop Button");
		goldeggTabBtn=transform.FindChild("Tab Button Group/Goldegg Button");
		energyTabBtn=transform.FindChild("Tab Button Group/Energy Button");
		libaoTabBtn=transform.FindChild("Tab Button Group/Libao Button");

		lolipopPanel=transform.FindChild("Lolipop Tab");
		goldeggPanel=transform.FindChild("Goldegg Tab");
		energyPanel=transform.FindChild("Energy Tab");
		libaoPanel=transform.FindChild("Libao Tab");

		// Buy buttons are found under their page, so each path is relative to its tab, e.g.
		// "Lolipop Tab/Item 0/Buy Button Lolipop0".
		lolipopbuyBtn1=lolipopPanel.FindChild("Item 0/Buy Button Lolipop0");
		lolipopbuyBtn2=lolipopPanel.FindChild("Item 1/Buy Button Lolipop1");
		lolipopbuyBtn3=lolipopPanel.FindChild("Item 2/Buy Button Lolipop2");
		lolipopbuyBtn4=lolipopPanel.FindChild("Item 3/Buy Button Lolipop3");

		goldeggbuyBtn1=goldeggPanel.FindChild("Item 0/Buy Button Gold0");
		goldeggbuyBtn2=goldeggPanel.FindChild("Item 1/Buy Button Gold1");
		goldeggbuyBtn3=goldeggPanel.FindChild("Item 2/Buy Button Gold2");
		goldeggbuyBtn4=goldeggPanel.FindChild("Item 3/Buy Button Gold3");

		energybuyBtn1=energyPanel.FindChild("Item 0/Buy Button Energy0");
		energybuyBtn2=energyPanel.FindChild("Item 1/Buy Button Energy1");
		energybuyBtn3=energyPanel.FindChild("Item 2/Buy Button Energy2");
		energybuyBtn4=energyPanel.FindChild("Item 3/Buy Button Energy3");

		libaoBuyBtn1=libaoPanel.FindChild("Item 0/Buy Button libao0");
		libaoBuyBtn2=libaoPanel.FindChild("Item 1/Buy Button libao1");
		libaoBuyBtn3=libaoPanel.FindChild("Item 2/Buy Button libao2");
		libaoBuyBtn4=libaoPanel.FindChild("Item 3/Buy Button libao3");
		choujiangBtn=transform.FindChild("Choujiang");
		choujiang10Btn=transform.FindChild("Choujiang10");

		UIEventListener.Get(lolipopTabBtn.gameObject).onClick=OnButtonClick;
		UIEventListener.Get(goldeggTabBtn.gameObject).onClick=OnButtonClick;
		UIEventListener.Get(energyTabBtn.gameObject).onClick=OnButtonClick;
		UIEventListener.Get(libaoTabBtn.gameObject).onClick=OnButtonClick;

		UIEventListener.Get(lolipopbuyBtn1.gameObject).onClick=OnButtonClick;
		UIEventListener.Get(lolipopbuyBtn2.gameObject).onClick=OnButtonClick;
		UIEventListener.Get(lolipopbuyBtn3.gameObject).onClick=OnButtonClick;
		UIEventListener.Get(lolipopbuyBtn4.gameObject).onClick=OnButtonClick;

		UIEventListener.Get(goldeggbuyBtn1.gameObject).onClick=OnButtonClick;
		UIEventListener.Get(goldeggbuyBtn2.gameObject).onClick=OnButtonClick;
		UIEventListener.Get(goldeggbuyBtn3.gameObject).onClick=OnButtonClick;
		UIEventListener.Get(goldeggbuyBtn4.gameObject).onClick=OnButtonClick;

		UIEventListener.Get(energybuyBtn1.gameObject).onClick=OnButtonClick;
		UIEventListener.Get(energybuyBtn2.gameObject).onClick=OnButtonClick;
		UIEventListener.Get(energybuyBtn3.gameObject).onClick=OnButtonClick;
		UIEventListener.Get(energybuyBtn4.gameObject).onClick=OnButtonClick;

		// Only bundle buttons 1 and 4 are wired unconditionally. Buttons 2 and 3 get a listener
		// below only when the two characters each one grants are not both owned.
		UIEventListener.Get(libaoBuyBtn1.gameObject).onClick=OnButtonClick;
		UIEventListener.Get(libaoBuyBtn4.gameObject).onClick=OnButtonClick;

		UIEventListener.Get(choujiangBtn.gameObject).onClick=OnButtonClick;
		UIEventListener.Get(choujiang10Btn.gameObject).onClick=OnButtonClick;

		// Opens on the bundle tab (4) and fills the top bar before the first frame.
		ResetPanel(4);

		// Ownership is checked only here, so after a bundle is bought its button stays clickable
		// until a new panel is created. A grayed button gets the gray sprite and a disabled
		// UIButton, and no click listener is attached.
		if(PlayerConfig.bPlayerOwned[2]==true && PlayerConfig.bPlayerOwned[4]==true){
			libaoBuyBtn2.GetComponent<UISprite>().spriteName="shop_buy_libao_gray_button";
			libaoBuyBtn2.GetComponent<UIButton>().enabled=false;
		}else{
			UIEventListener.Get(libaoBuyBtn2.gameObject).onClick=OnButtonClick;
		}

		if(PlayerConfig.bPlayerOwned[3]==true && PlayerConfig.bPlayerOwned[1]==true){
			libaoBuyBtn3.GetComponent<UISprite>().spriteName="shop_buy_libao_gray_button";
			libaoBuyBtn3.GetComponent<UIButton>().enabled=false;
		}else{
			UIEventListener.Get(libaoBuyBtn3.gameObject).onClick=OnButtonClick;
		}
	}
	
	void Start () {
	

	}

	/// <summary>
	/// Refreshes the top bar each time the panel is shown, so balances changed elsewhere appear.
	/// </summary>
	void OnEnable(){
		UpdateTopbar();
	}

	void OnDisable(){
		// Any deactivation destroys the panel, including the back button's SetActive(false), so
		// the opener has to create a fresh instance each time. Unity defers destruction to the end
		// of the frame, so code after SetActive(false) in OnButtonClick still runs.
		GameObject.Destroy(gameObject);
	}

	public void SetResultUI(ResultUI ui){
		resultScene=ui;
	}

	public void SetAdventResultUI(ResultAdventureSceneUI ui){
		adventScene=ui;
	}

	/// <summary>
	/// Lets the opener choose the starting tab after Awake has already selected tab 4.
	/// </summary>
	public void SetPanel(int id){
		ResetPanel(id);
	}

	/// <summary>
	/// Dispatches on button.name against the cached transforms' names, so every listened button
	/// needs a distinct name; if two names were equal, the first matching branch in this chain
	/// would win. The click sound and the base handler run for every click before dispatch.
	/// </summary>
	void OnButtonClick(GameObject button){
		SoundManager.PlaySfxClickButton();

		base.OnButtonClick(button);

		if(button.name.Equals(backBtn.name)){//back button
			if(mainscene!=null){
				// Asks the main scene, when present, to show the main menu before this panel hides
				// itself.
				mainscene.ShowPanel(MainScene.PANEL_MAINMENU, MainSceneV2.PRE_PANEL);
			}
			gameObject.SetActive(false);

		}else if(button.name.Equals(lolipopTabBtn.name)){//lolipop tab button
			ResetPanel(1);

		}else if(button.name.Equals(goldeggTabBtn.name)){//goldegg tab button
			ResetPanel(2);

		}else if(button.name.Equals(energyTabBtn.name)){//energy tab button
			ResetPanel(3);

		}else if(button.name.Equals(libaoTabBtn.name)){//libao tab button
			ResetPanel(4);

		}else if(button.name.Equals(lolipopbuyBtn1.name) || 
				 button.name.Equals(lolipopbuyBtn2.name) || 
				 button.name.Equals(lolipopbuyBtn3.name) || 
				 button.name.Equals(lolipopbuyBtn4.name)){//buy lilipop button
			// The pack's amount sits in a "Num" label on the item row (the button's parent), while
			// the price sits in a "Price" label under the button itself.
			GameObject parentPanel=button.transform.parent.gameObject;
			UILabel lolipopAmountLabel=parentPanel.transform.FindChild("Num").GetComponent<UILabel>();
			UILabel priceLabel=button.transform.FindChild("Price").GetComponent<UILabel>();
			// Substring(3, Length-7) drops the first 3 and last 4 characters of the label text;
			// e.g. a 9-character text keeps only characters 3 and 4. Texts shorter than 7
			// characters throw, and a non-numeric middle makes Convert.ToInt32 throw
			// FormatException.
			string amountText=lolipopAmountLabel.text.Substring(3,lolipopAmountLabel.text.Length-7);//x 00
			string priceText=priceLabel.text.Substring(3,priceLabel.text.Length-7);//x 00
			int lolipopAmount=System.Convert.ToInt32(amountText);
			int price=System.Convert.ToInt32(priceText);

			//check if goldegg is enough
			if(GameData.GoldEggNum>=price){
				// Lolipops are added and gold eggs deducted only after the balance check, so this
				// branch never takes the balance below zero. A price of 0 always passes.
				GameData.LolipopNum+=lolipopAmount;

				//deduct goldegg
				GameData.GoldEggNum-=price;

				// Saves the changed balances before the analytics, log, achievement and daily-task
				// updates that follow.
				GameData.SavePropsInfo();
				
				TDGAUtils.GetInstance().OnPurchase("lolipop",lolipopAmount,price);
				UpdateTopbar();

				LogClientConnect.GetInstance().LogBuy(8,lolipopAmount);

				// The gold-egg spending achievement grows by the price and the lolipop collecting
				// achievement by the amount; e.g. 20 lolipops for 30 eggs adds 30 to the first and
				// 20 to the second.
				AchievementsAttribute ach_goldegg=AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_CONSUME_GOLDEGG);
				ach_goldegg.currentCount+=price;
				ach_goldegg.SaveAttribute();

				AchievementsAttribute ach_lolipop=AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_COLLECT_LOLIPOP);
				ach_lolipop.currentCount+=lolipopAmount;
				ach_lolipop.SaveAttribute();

				// The daily task may be absent, hence the null check. It counts purchases, not
				// lolipops, so it rises by one per purchase whatever the pack size.
				DailyTaskAttribute dt_buy_lilipop=DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_BUY_LOLIPOP_ONCE);
				if(dt_buy_lilipop!=null){
					dt_buy_lilipop.currentCount++;
					dt_buy_lilipop.SaveAttribute();
				}

			}else{
				//show popup
				ShowTipPopup("您的金蛋不足，请购买。");
			}

		}else if(button.name.Equals(energybuyBtn1.name) || 
				 button.name.Equals(energybuyBtn2.name) || 
				 button.name.Equals(energybuyBtn3.name) || 
				 button.name.Equals(energybuyBtn4.name)){//buy energy button
			// Uses the same parsing and balance check as the lolipop branch, but updates only the
			// gold-egg spending achievement and no daily task.
			GameObject parentPanel=button.transform.parent.gameObject;
			UILabel energyAmountLabel=parentPanel.transform.FindChild("Num").GetComponent<UILabel>();
			UILabel priceLabel=button.transform.FindChild("Price").GetComponent<UILabel>();
			string amountText=energyAmountLabel.text.Substring(3,energyAmountLabel.text.Length-7);//x 00
			string priceText=priceLabel.text.Substring(3,priceLabel.text.Length-7);//x 00
			int energyAmount=System.Convert.ToInt32(amountText);
			int price=System.Convert.ToInt32(priceText);

			//check if goldegg is enough
			if(GameData.GoldEggNum>=price){
				GameData.EnergyNum+=energyAmount;
				
				//deduct goldegg
				GameData.GoldEggNum-=price;

				GameData.SavePropsInfo();
				
				TDGAUtils.GetInstance().OnPurchase("energy",energyAmount,price);
				UpdateTopbar();

				LogClientConnect.GetInstance().LogBuy(8,energyAmount);

				AchievementsAttribute ach_goldegg=AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_CONSUME_GOLDEGG);
				ach_goldegg.currentCount+=price;
				ach_goldegg.SaveAttribute();
			}else{
				//show popup
				ShowTipPopup("您的金蛋不足，请购买。");
			}
			
		}else if(button.name.Equals(goldeggbuyBtn1.name) || 
		         button.name.Equals(goldeggbuyBtn2.name) || 
		         button.name.Equals(goldeggbuyBtn3.name) || 
		         button.name.Equals(goldeggbuyBtn4.name)){//buy goldegg button
			// No price is read and no balance is checked here. Only the amount label is parsed,
			// with the same 3-and-4 trim, to choose the SDK product.
			GameObject parentPanel=button.transform.parent.gameObject;
			UILabel goldegglAmountLabel=parentPanel.transform.FindChild("Num").GetComponent<UILabel>();

			// The pay id carries this GameObject's name and the handler name, and each product
			// appends a code that OnPaySuccess matches to decide what to credit: 101 to 104 here,
			// 116 to 119 for bundles.
			string pay_id=gameObject.name+"|OnPaySuccess|";

			string text=goldegglAmountLabel.text.Substring(3,goldegglAmountLabel.text.Length-7);
			// Only the amounts 68, 158, 268 and 468 start a payment; any other label text does
			// nothing.
			if(text.Equals("68")){
				
				AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.GoldEggs01,pay_id+"101",string.Empty);
				
			}else if(text.Equals("158")){
				
				AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.GoldEggs02,pay_id+"102",string.Empty);
				
			}else if(text.Equals("268")){
				
				AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.GoldEggs03,pay_id+"103",string.Empty);
				
			}else if(text.Equals("468")){
				
				AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.GoldEggs04,pay_id+"104",string.Empty);
			}

		}else if(powerupbuyBtn1!=null && powerupbuyBtn2!=null && powerupbuyBtn3 
		         && (button.name.Equals(powerupbuyBtn1.name) || 
		    		 button.name.Equals(powerupbuyBtn2.name) || 
		    		 button.name.Equals(powerupbuyBtn3.name))){//buy powerup button
			GameObject parentPanel=button.transform.parent.gameObject;
			UILabel powerupAmountLabel=parentPanel.transform.FindChild("Num").GetComponent<UILabel>();
			UILabel priceLabel=button.transform.FindChild("Price").GetComponent<UILabel>();
			string powerIDstr=parentPanel.name.Substring(4,parentPanel.name.Length-4);
			string amountText=powerupAmountLabel.text.Substring(3,powerupAmountLabel.text.Length-7);//x 00
			string priceText=priceLabel.text.Substring(3,priceLabel.text.Length-7);//x 00
			int powerupAmount=System.Convert.ToInt32(amountText);
			int price=System.Convert.ToInt32(priceText);
			int pID=System.Convert.ToInt32(powerIDstr);

			//check if lolipop is enough
			if(GameData.LolipopNum>=price){
				//deduct lolipos
				GameData.LolipopNum-=price;

				AchievementsAttribute ach_lolipop=AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_CONSUME_LOLIPOP);
				ach_lolipop.currentCount+=price;
				ach_lolipop.SaveAttribute();

				if(pID==0){
					PowerupItemAttribute piKJCC=PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_KAIJUCHONGCI);
					int piKJCCCount=piKJCC.count+1;
					PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_KAIJUCHONGCI,piKJCCCount);

				}else if(pID==1){
					PowerupItemAttribute piSWCC=PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_SIWANGCHONGCI);
					int piSWCCCount=piSWCC.count+1;
					PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_SIWANGCHONGCI,piSWCCCount);

				}else if(pID==2){
					PowerupItemAttribute pi3=PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_EXTRABLOOD);
					int pi3Count=pi3.count+1;
					PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_EXTRABLOOD,pi3Count);
				}
				
				UpdateTopbar();

				AchievementsAttribute ach=AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_BUY_PWOERUP_BEFORE_GAME);
				ach.currentCount++;
				ach.SaveAttribute();

			}else{
				//show popup
				ShowTipPopup("您的棒棒糖不足，请购买。");
			}
			
		}else if(button.name.Equals(choujiangBtn.name)){//choujiang button
			OnChoujiangBtnClick();

		}else if(button.name.Equals(choujiang10Btn.name)){//choujiang10 button
			OnChoujiang10BtnClick();

		}else if(button.name.Equals(libaoBuyBtn1.name) ||
				 button.name.Equals(libaoBuyBtn2.name) ||
				 button.name.Equals(libaoBuyBtn3.name) ||
				 button.name.Equals(libaoBuyBtn4.name)){//libao buy button
			// Each bundle button maps to its own product and code, matched again by name inside
			// this branch.
			string pay_id=gameObject.name+"|OnPaySuccess|";
			string pay_fail_id=gameObject.name+"|OnPayFail|";

			if(button.name.Equals(libaoBuyBtn1.name)){
				AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.ResourceBags,pay_id+"116",string.Empty);
			}else if(button.name.Equals(libaoBuyBtn2.name)){
				AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.ZhuangbBags,pay_id+"117",string.Empty);
			}else if(button.name.Equals(libaoBuyBtn3.name)){
				AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.DaimengBags,pay_id+"118",string.Empty);
			}else if(button.name.Equals(libaoBuyBtn4.name)){
				AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.XinShouBags,pay_id+"119",string.Empty);
			}
		}

		//the shop has gone (back, or a draw showing its reward): a result screen under it comes back
		if(!gameObject.activeSelf){
			if(resultScene!=null){
				resultScene.Reset();
			}
			if(adventScene!=null){
				adventScene.Reset();
			}
		}
	}

	/// <summary>
	/// Credits a completed payment by searching the id for a product code. The first match wins, in
	/// the order written, and an id holding none of the codes only refreshes the top bar.
	/// </summary>
	void OnPaySuccess(string id){
		if(id.Contains("101")){
			// The amounts credited repeat the label amounts matched in OnButtonClick, so changing
			// a pack size means changing both places.
			GameData.GoldEggNum+=68;

		}else if(id.Contains("102")){
			GameData.GoldEggNum+=158;

		}else if(id.Contains("103")){
			GameData.GoldEggNum+=268;

		}else if(id.Contains("104")){
			GameData.GoldEggNum+=468;

		}else if(id.Contains("116")){//libao buy
			// OnLibaoRecieved is called on the bundle's config entry, and the top bar is refreshed
			// here and again at the end.
			LibaoAttribute res=LibaoConfig.GetLibao(LibaoAttribute.LIBAO_RES);
			res.OnLibaoRecieved();
			UpdateTopbar();

		}else if(id.Contains("117")){//libao zhuangb
			LibaoAttribute zhuangb=LibaoConfig.GetLibao(LibaoAttribute.LIBAO_ZHUANGB);
			zhuangb.OnLibaoRecieved();
			// Sets the same two ownership flags that Awake checks to gray out bundle button 2,
			// then saves the character config. Code 118 below does the same for the pair behind
			// button 3.
			PlayerConfig.bPlayerOwned[2]=true;
			PlayerConfig.bPlayerOwned[4]=true;
			PlayerConfig.SaveCharactersConfig();
			UpdateTopbar();

		}else if(id.Contains("118")){//libao daimeng
			LibaoAttribute daimeng=LibaoConfig.GetLibao(LibaoAttribute.LIBAO_DAIMENG);
			daimeng.OnLibaoRecieved();
			PlayerConfig.bPlayerOwned[3]=true;
			PlayerConfig.bPlayerOwned[1]=true;
			PlayerConfig.SaveCharactersConfig();
			UpdateTopbar();

		}else if(id.Contains("119")){//libao xinshou
			LibaoAttribute xinshou=LibaoConfig.GetLibao(LibaoAttribute.LIBAO_XINSHOU);
			xinshou.OnLibaoRecieved();

		}

		// Runs for every id, so gold-egg purchases and bundle 119 also reach the top bar.
		UpdateTopbar();
	}

	
	/// <summary>
	/// The tab is stored first because UpdateTabButtons reads iCurrentTab.
	/// </summary>
	public void ResetPanel(int id){
		iCurrentTab=id;

		UpdateTabButtons();
		UpdateTopbar();
	}

	/// <summary>
	/// For the selected tab, disables its UIButton and shows its "on" sprite, enables the other
	/// three with "off" sprites, and activates only the matching page. The four branches differ
	/// only in which tab is selected.
	/// </summary>
	void UpdateTabButtons(){
		if(iCurrentTab==1){
			lolipopTabBtn.GetComponent<UIButton>().enabled=false;
			lolipopTabBtn.GetComponent<UISprite>().spriteName="shop_tab_lolipop_button_on";

			goldeggTabBtn.GetComponent<UIButton>().enabled=true;
			goldeggTabBtn.GetComponent<UISprite>().spriteName="shop_tab_egg_button_off";

			energyTabBtn.GetComponent<UIButton>().enabled=true;
			energyTabBtn.GetComponent<UISprite>().spriteName="shop_tab_energy_button_off";

			libaoTabBtn.GetComponent<UIButton>().enabled=true;
			libaoTabBtn.GetComponent<UISprite>().spriteName="shop_tab_libao_button_off";
			
			lolipopPanel.gameObject.SetActive(true);
			goldeggPanel.gameObject.SetActive(false);
			energyPanel.gameObject.SetActive(false);
			libaoPanel.gameObject.SetActive(false);

			// Invalidate(true) marks each sprite for rebuild so the swapped sprite names are
			// drawn.
			lolipopTabBtn.GetComponent<UISprite>().Invalidate(true);
			goldeggTabBtn.GetComponent<UISprite>().Invalidate(true);
			energyTabBtn.GetComponent<UISprite>().Invalidate(true);
			libaoTabBtn.GetComponent<UISprite>().Invalidate(true);

		}else if(iCurrentTab==2){
			lolipopTabBtn.GetComponent<UIButton>().enabled=true;
			lolipopTabBtn.GetComponent<UISprite>().spriteName="shop_tab_lolipop_button_off";
			
			goldeggTabBtn.GetComponent<UIButton>().enabled=false;
			goldeggTabBtn.GetComponent<UISprite>().spriteName="shop_tab_egg_button_on";
			
			energyTabBtn.GetComponent<UIButton>().enabled=true;
			energyTabBtn.GetComponent<UISprite>().spriteName="shop_tab_energy_button_off";

			libaoTabBtn.GetComponent<UIButton>().enabled=true;
			libaoTabBtn.GetComponent<UISprite>().spriteName="shop_tab_libao_button_off";
			
			lolipopPanel.gameObject.SetActive(false);
			goldeggPanel.gameObject.SetActive(true);
			energyPanel.gameObject.SetActive(false);
			libaoPanel.gameObject.SetActive(false);

			lolipopTabBtn.GetComponent<UISprite>().Invalidate(true);
			goldeggTabBtn.GetComponent<UISprite>().Invalidate(true);
			energyTabBtn.GetComponent<UISprite>().Invalidate(true);
			libaoTabBtn.GetComponent<UISprite>().Invalidate(true);

		}else if(iCurrentTab==3){
			lolipopTabBtn.GetComponent<UIButton>().enabled=true;
			lolipopTabBtn.GetComponent<UISprite>().spriteName="shop_tab_lolipop_button_off";
			
			goldeggTabBtn.GetComponent<UIButton>().enabled=true;
			goldeggTabBtn.GetComponent<UISprite>().spriteName="shop_tab_egg_button_off";
			
			energyTabBtn.GetComponent<UIButton>().enabled=false;
			energyTabBtn.GetComponent<UISprite>().spriteName="shop_tab_energy_button_on";
			
			libaoTabBtn.GetComponent<UIButton>().enabled=true;
			libaoTabBtn.GetComponent<UISprite>().spriteName="shop_tab_libao_button_off";
			
			lolipopPanel.gameObject.SetActive(false);
			goldeggPanel.gameObject.SetActive(false);
			energyPanel.gameObject.SetActive(true);
			libaoPanel.gameObject.SetActive(false);

			lolipopTabBtn.GetComponent<UISprite>().Invalidate(true);
			goldeggTabBtn.GetComponent<UISprite>().Invalidate(true);
			energyTabBtn.GetComponent<UISprite>().Invalidate(true);
			libaoTabBtn.GetComponent<UISprite>().Invalidate(true);

		}else if(iCurrentTab==4){
			lolipopTabBtn.GetComponent<UIButton>().enabled=true;
			lolipopTabBtn.GetComponent<UISprite>().spriteName="shop_tab_lolipop_button_off";
			
			goldeggTabBtn.GetComponent<UIButton>().enabled=true;
			goldeggTabBtn.GetComponent<UISprite>().spriteName="shop_tab_egg_button_off";
			
			energyTabBtn.GetComponent<UIButton>().enabled=true;
			energyTabBtn.GetComponent<UISprite>().spriteName="shop_tab_energy_button_off";
			
			libaoTabBtn.GetComponent<UIButton>().enabled=false;
			libaoTabBtn.GetComponent<UISprite>().spriteName="shop_tab_libao_button_on";
			
			lolipopPanel.gameObject.SetActive(false);
			goldeggPanel.gameObject.SetActive(false);
			energyPanel.gameObject.SetActive(false);
			libaoPanel.gameObject.SetActive(true);

			lolipopTabBtn.GetComponent<UISprite>().Invalidate(true);
			goldeggTabBtn.GetComponent<UISprite>().Invalidate(true);
			energyTabBtn.GetComponent<UISprite>().Invalidate(true);
			libaoTabBtn.GetComponent<UISprite>().Invalidate(true);

		}
	}
	
}
