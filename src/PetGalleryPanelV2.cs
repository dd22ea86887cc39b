/*
 * Shows a pet gallery with one grid item for every pet in PlayerConfig.pets and a detail area for
 * the pet chosen by iPetId. Clicking a grid item parses the pet id from the item's name and
 * refreshes both the grid highlight and the details. The details offer an obtain button for locked
 * pets and a max stamp for pets at top level. Other pets get a paid level-up button and a button
 * that buys a jump to max level. Level-ups and currency changes are written to PlayerConfig,
 * GameData and the achievement and daily-task configs.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetGalleryPanelV2 : UIBasePanel
{
	private Transform gachaBtn;
	private Transform petGrid;
	private Transform backBtn;
	
	/// <summary>
	/// Id of the pet shown in the detail area. Grid item names end in "_" plus this id, and both
	/// the highlight and the click handling read it back from there.
	/// </summary>
	private int iPetId;
	
	//detail panel
	private Transform petContent;
	private Transform petContentClass;
	private Transform petContentName;
	private Transform petContentLevelProgress;
	private Transform petContentLevelLabel;
	private Transform petContentSkillProgress;
	private Transform petContentSkillLabel;
	private Transform petContentSkillDesp;
	private Transform petContentUpgradeBtn;
	private Transform petContentMaxUpgradeBtn;
	private Transform petContentUseBtn;
	private Transform petContentHuoquBtn;
	private Transform petContentMaxStamp;
	
	
	private ParticleSystem[] particles;
	private GameObject shengjiParticle;
	
	/// <summary>
	/// Starts with pet id 0, so the first build highlights and shows that pet.
	/// </summary>
	void Awake()
	{
		base.Awake();
		iPetId = 0;
	}
	
	// Use this for initialization
	void Start () {
		// Every lookup and click binding happens here, and only then are the grid and details
		// built, because InitPetGrid and UpdateContent use these fields.
		gachaBtn = transform.FindChild("Choujiang");
		petGrid = transform.FindChild("Scroll View/Grid");
		backBtn = transform.FindChild("Back Button");
		
		petContent = transform.FindChild("Content");
		petContentClass = petContent.FindChild("Class");
		petContentName = petContent.FindChild("Name");
		petContentLevelProgress = petContent.FindChild("Level Container/Level Progress Bar");
		petContentLevelLabel = petContent.FindChild("Level Container/Level Text");
		petContentSkillProgress = petContent.FindChild("Skill Container/Skill Progress Bar");
		petContentSkillLabel = petContent.FindChild("Skill Container/Skill Text");
		petContentSkillDesp = petContent.FindChild("Skill Desp");
		petContentUpgradeBtn = petContent.FindChild("Upgrade Button");
		petContentMaxUpgradeBtn = petContent.FindChild("Max Button");
		petContentUseBtn = petContent.FindChild("Use Button");
		petContentHuoquBtn = petContent.FindChild("Choujiang Button");
		petContentMaxStamp = petContent.FindChild("Max Stamp");
		
		UIEventListener.Get(backBtn.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(gachaBtn.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(petContentUpgradeBtn.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(petContentMaxUpgradeBtn.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(petContentUseBtn.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(petContentHuoquBtn.gameObject).onClick = OnButtonClick;
		
		InitPetGrid();
		UpdateContent();
		
		// The effect is first found by name and then switched off until a paid upgrade turns it
		// on. Setting renderQueue on sharedMaterial changes the material for every renderer that
		// shares it, and 3000 is Unity's Transparent queue.
		particles = petContent.FindChild("chongwushengji_fx").GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem particle in particles)
		{
			particle.renderer.sharedMaterial.renderQueue = 3000;
		}
		
		shengjiParticle = petContent.FindChild("chongwushengji_fx").gameObject;
		shengjiParticle.SetActive(false);
	}
	
	void OnEnable()
	{
		UpdateTopbar();
	}
	
	/// <summary>
	/// Disabling the panel destroys it, so its built grid and lookups are not kept after it is
	/// hidden.
	/// </summary>
	void OnDisable()
	{
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Builds one item per pet from a Resources prefab and names it "Pet Gallery Item_&lt;id&gt;",
	/// which OnButtonClick and UpdatePetGrid parse. Only the item whose id equals iPetId gets the
	/// "on" background. Setting repositionNow asks the UIGrid to lay the new children out.
	/// </summary>
	private void InitPetGrid()
	{
		UIGrid grid = petGrid.GetComponent<UIGrid>();
		foreach(PetAttribute attribute in PlayerConfig.pets)
		{
				//add the pet gallery item
				GameObject petGalleryItem = NGUITools.AddChild(petGrid.gameObject, Resources.Load("UI/MainsceneV2/Pet Gallery Item") as GameObject);
				petGalleryItem.name = "Pet Gallery Item_" + attribute.id;
				if(iPetId == attribute.id)
				{
					petGalleryItem.transform.FindChild("Bg").GetComponent<UISprite>().spriteName = "chongwu_gallery_item_on";
				}
				else
				{
					petGalleryItem.transform.FindChild("Bg").GetComponent<UISprite>().spriteName = "chongwu_gallery_item_off";
				}
				petGalleryItem.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "reward_" + attribute.imagename;
				petGalleryItem.transform.FindChild("Level").GetComponent<UISprite>().spriteName = attribute.GetClassStr();
				petGalleryItem.transform.FindChild("Name").GetComponent<UILabel>().text = attribute.displayName;
				
				UIEventListener.Get(petGalleryItem).onClick = OnButtonClick;
		}
		grid.repositionNow = true;
	}
	
	/*
	 * nur update pet grid bg
	 * */
	private void UpdatePetGrid()
	{
		UIGrid grid = petGrid.GetComponent<UIGrid>();
		// Takes the text after the last '_' as the id, so "Pet Gallery Item_7" gives 7. A name
		// that does not parse leaves id at 0 and is treated as pet 0.
		List<Transform> childs = grid.GetChildListEx();
		foreach(Transform child in childs)
		{
			string name = child.name;
			string[] split = name.Split('_');
			int id = 0;
			int.TryParse(split[split.Length - 1], out id);
			if(iPetId == id)
			{
				child.transform.FindChild("Bg").GetComponent<UISprite>().spriteName = "chongwu_gallery_item_on";
			}
			else
			{
				child.transform.FindChild("Bg").GetComponent<UISprite>().spriteName = "chongwu_gallery_item_off";
			}
		}
	}
	
	private void UpdateContent()
	{
		// Walks pet ids 0 to 12 and activates only the Content child named after the current pet's
		// imagename, hiding the rest.
		for(int i = 0; i < 13; i++)
		{
			PetAttribute attribute = PlayerConfig.GetPet(i);
			string str = "Content/" + attribute.imagename;
			if(i == iPetId)
			{
					transform.FindChild(str).gameObject.SetActive(true);
			}
			else
			{
				transform.FindChild(str).gameObject.SetActive(false);
			}
		}
		
		PetAttribute curAttribute = PlayerConfig.GetPet(iPetId);
		//set title class and name
		petContentClass.GetComponent<UISprite>().spriteName = curAttribute.GetClassStr();
		petContentName.GetComponent<UILabel>().text = "[b]" + curAttribute.displayName + "[/b]";
		// Level fill is level/maxLevel, so level 3 of 10 gives 0.3.
		petContentLevelProgress.GetComponent<UISlider>().value = (float)curAttribute.level / (float)(curAttribute.maxLevel);
		petContentLevelLabel.GetComponent<UILabel>().text = "Lv " + curAttribute.level + "/" + curAttribute.maxLevel;
		float petskillpro = curAttribute.getcurBufValue(curAttribute.bufType);
		// Values below 1 are shown as percentages, so 0.15 with maxbuf 0.3 reads "15%/30%". Values
		// of 1 or more are shown raw. The slider takes cur/maxbuf in both cases.
		if(petskillpro < 1.0f)
		{
			petContentSkillLabel.GetComponent<UILabel>().text = (curAttribute.getcurBufValue(curAttribute.bufType) * 100.0f) + "%/" + curAttribute.maxbuf * 100.0f + "%";
		}
		else
		{
			petContentSkillLabel.GetComponent<UILabel>().text = curAttribute.getcurBufValue(curAttribute.bufType) + "/" + curAttribute.maxbuf;
		}
		petContentSkillProgress.GetComponent<UISlider>().value = curAttribute.getcurBufValue(curAttribute.bufType) / curAttribute.maxbuf;
		petContentSkillDesp.GetComponent<UILabel>().text = "技能描述: " + curAttribute.bufDesp;
		// Exactly one button set is shown: the obtain button for a locked pet, the max stamp for a
		// pet at or above maxLevel, or else both upgrade buttons. The Use button stays hidden in
		// every branch.
		if(curAttribute.isLocked)
		{
			petContentUpgradeBtn.gameObject.SetActive(false);
			petContentMaxUpgradeBtn.gameObject.SetActive(false);
			petContentMaxStamp.gameObject.SetActive(false);
			petContentUseBtn.gameObject.SetActive(false);
			petContentHuoquBtn.gameObject.SetActive(true);
		}
		else if(curAttribute.level >= curAttribute.maxLevel)
		{
			petContentUpgradeBtn.gameObject.SetActive(false);
			petContentMaxUpgradeBtn.gameObject.SetActive(false);
			petContentMaxStamp.gameObject.SetActive(true);
			petContentUseBtn.gameObject.SetActive(false);
			petContentHuoquBtn.gameObject.SetActive(false);
		}
		else
		{
			petContentUpgradeBtn.gameObject.SetActive(true);
			petContentMaxUpgradeBtn.gameObject.SetActive(true);
			petContentMaxStamp.gameObject.SetActive(false);
			petContentUseBtn.gameObject.SetActive(false);
			petContentHuoquBtn.gameObject.SetActive(false);
			
			petContentUpgradeBtn.GetComponent<UIButton>().enabled = true;
			// The button's normal sprite and its current sprite are both set, so hover and press
			// states come back to the right currency art.
			if(curAttribute.upgradePriceType == ConsumeType.LOLIPOP)
			{
				petContentUpgradeBtn.GetComponent<UIButton>().normalSprite = "chongwu_gallery_upgrade_lolipop";
				petContentUpgradeBtn.GetComponent<UISprite>().spriteName = "chongwu_gallery_upgrade_lolipop";
				petContentUpgradeBtn.FindChild("Price").GetComponent<UILabel>().text = curAttribute.upgradPrice.ToString();
			}
			else if(curAttribute.upgradePriceType == ConsumeType.GOLDEGG)
			{
				petContentUpgradeBtn.GetComponent<UIButton>().normalSprite = "chongwu_gallery_upgrade_goldegg";
				petContentUpgradeBtn.GetComponent<UISprite>().spriteName = "chongwu_gallery_upgrade_goldegg";
				petContentUpgradeBtn.FindChild("Price").GetComponent<UILabel>().text = curAttribute.upgradPrice.ToString();
			}
			petContentUpgradeBtn.FindChild("Price").gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// The gallery item branch cuts off the first 17 characters, the length of "Pet Gallery Item_",
	/// so "Pet Gallery Item_5" selects pet 5. A failed parse selects pet 0.
	/// </summary>
	private void OnButtonClick(GameObject button)
	{
		SoundManager.PlaySfxClickButton();
		base.OnButtonClick(button);
		
		if(button.name.Equals(backBtn.name))
		{
			mainscene.ShowPanel(MainScene.PANEL_PET, MainSceneV2.PRE_PANEL);
		}
		else if(button.name.Equals(gachaBtn.name))
		{
			mainscene.ShowPanel(MainScene.PANEL_GACHA, MainSceneV2.PRE_PANEL);
		}
		else if(button.name.StartsWith("Pet Gallery Item"))
		{
			Debug.Log("pet gallery item click " + button.name);
			string idStr = button.name.Substring(17);
			int id = 0;
			int.TryParse(idStr, out id);
			iPetId = id;
			UpdatePetGrid();
			UpdateContent();
			
		}
		else if(button.name.Equals(petContentUpgradeBtn.name))
		{
			OnPetUpgradeBtnClick(button);
		}
		else if(button.name.Equals(petContentMaxUpgradeBtn.name))
		{
			// The success string joins the panel's hierarchy path, the method name OnPaySuccess
			// and the tag "112" with '|'. OnPaySuccess checks for that tag. No failure string is
			// passed.
			string strFrom = "UI Root/Pet Gallery Panel V2(Clone)|OnPaySuccess|";
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.MaxUpgrade, strFrom + "112", string.Empty);
		}
		else if(button.name.Equals(petContentHuoquBtn.name))
		{
			mainscene.ShowPanel(MainScene.PANEL_GACHA, MainSceneV2.PRE_PANEL);		
		}
	}
	
	/// <summary>
	/// On a reply carrying tag 112, sets the current pet straight to maxLevel, redraws the details
	/// and saves PlayerConfig.
	/// </summary>
	void OnPaySuccess(string id)
	{
		if(id.Contains("112"))
		{
			PetAttribute pet = PlayerConfig.GetPet(iPetId);
			pet.level = pet.maxLevel;
			PetAttribute newPet = PlayerConfig.GetPetAttribute(pet.id, pet.level);
			
			UpdateContent();
			PlayerConfig.SavePlayerConfig();
		}
	}
		
	/// <summary>
	/// A pet already at or above maxLevel is clamped and redrawn with nothing charged. Otherwise
	/// funds are checked against the price for its currency. Lollipop upgrades subtract the price
	/// and record it via OnPurchase as price/50, so 500 becomes 10.0. They also add the price to
	/// the lollipop achievement and, if present, to the daily consume task. Gold-egg upgrades
	/// subtract and record the raw price. Too few funds shows a tip and returns before the level
	/// changes. The level is raised only after payment, and UpdateContent then shows the new level
	/// before the save.
	/// </summary>
	private void OnPetUpgradeBtnClick(GameObject button)
	{
		SoundManager.PlaySfxClickButton();
		PetAttribute pet = PlayerConfig.GetPet(iPetId);
		Debug.Log("pet attribut " + pet.level);
		if(pet.level >= pet.maxLevel)
		{
			pet.level = pet.maxLevel;
			
			UpdateContent();
			UpdatePetGrid();
			return;
		}
		bool hasEnough = true;
		if(pet.upgradePriceType == ConsumeType.LOLIPOP)
		{
			if(pet.upgradPrice > GameData.LolipopNum)
			{
				hasEnough = false;
			}
		}
		else if(pet.upgradePriceType == ConsumeType.GOLDEGG)
		{
			if(pet.upgradPrice > GameData.GoldEggNum)
			{
				hasEnough = false;
			}
		}
		
		if(hasEnough)
		{
			if(pet.upgradePriceType == ConsumeType.LOLIPOP)
			{
				GameData.LolipopNum -= pet.upgradPrice;
				TDGAUtils.GetInstance().OnPurchase("pet upgrade", 1, pet.upgradPrice / 50d);
				
				AchievementsAttribute consumeLuoliAch = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_CONSUME_LOLIPOP);
				consumeLuoliAch.currentCount += pet.upgradPrice;
				consumeLuoliAch.SaveAttribute();
				
				DailyTaskAttribute consumeDtTask = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_CONSUME_1000_LOLIPOP);
				if(consumeDtTask != null)
				{
					consumeDtTask.currentCount += pet.upgradPrice;
					consumeDtTask.SaveAttribute();
				}
				shengjiParticle.SetActive(true);
			}
			else if(pet.upgradePriceType == ConsumeType.GOLDEGG)
			{
				GameData.GoldEggNum -= pet.upgradPrice;
				TDGAUtils.GetInstance().OnPurchase("pet upgrade", 1, pet.upgradPrice);
				shengjiParticle.SetActive(true);
			}
			UpdateTopbar();
			SoundManager.PlaySfxPetUpgrade();
			
			DailyTaskAttribute task = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_UPGRADE_PET);
			if(task != null)
			{
				task.currentCount++;
				task.SaveAttribute();
			}
		}
		else
		{
			ShowTipPopup(pet.upgradePriceType == ConsumeType.GOLDEGG ? "您的金蛋不足，请购买。" : "您的棒棒糖不足，请到商店购买。", 0);
			return;
		}
		
		pet.level++;
		PetAttribute newPet = PlayerConfig.GetPetAttribute(pet.id, pet.level);
		
		UpdateContent();
		PlayerConfig.SavePlayerConfig();
	}
	

}
