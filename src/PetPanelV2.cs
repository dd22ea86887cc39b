/*
 * Lists the player's unlocked pets in a scrolling grid, marks the pet in use, and lets a click on
 * an item make that pet the one in use. Other buttons open the gacha or gallery panel, or open a
 * gift-pack panel for the pet pack. A gift-pack purchase reaches the panel through
 * GameEventManager.BuyGiftPack, which is subscribed only while the panel is enabled, and the pay
 * success reply rebuilds the list.
 */
using UnityEngine;

public class PetPanelV2 : UIBasePanel
{
	private Transform backBtn;
	private Transform libaoBtn;
	private Transform huoquBtn;
	private Transform gachaBtn;
	private Transform galleryBtn;
	private Transform buyInstantBtn;
	
	private Transform petGrid;
	
	private Transform scorllView;
	
	void Awake()
	{
		base.Awake();
		
	}
	
	// Use this for initialization
	void Start () {
		backBtn = transform.FindChild("Back Button");
		libaoBtn = transform.FindChild("Libao Button");
		huoquBtn = transform.FindChild("Chongwu Button");
		gachaBtn = transform.FindChild("Choujiang");
		galleryBtn = transform.FindChild("Gallery Button");
		buyInstantBtn = transform.FindChild("Buy Instant");
		
		petGrid = transform.FindChild("Scroll View/Grid");
		scorllView = transform.FindChild("Scroll View");
		
		UIEventListener.Get(backBtn.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(libaoBtn.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(huoquBtn.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(gachaBtn.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(galleryBtn.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(buyInstantBtn.gameObject).onClick = OnButtonClick;
		
		InitPetList();
	}
	
	/// <summary>
	/// Removing a freshly made delegate in OnDisable works because C# delegates are equal when they
	/// share target and method. Hiding the panel, as the gift-pack buttons do, therefore also stops
	/// it from hearing BuyGiftPack.
	/// </summary>
	void OnEnable()
	{
		UpdateTopbar();
		GameEventManager.BuyGiftPack += new GameEventManager.GameEventWithInt(BuyLibao);
	}
	
	void OnDisable()
	{
		GameEventManager.BuyGiftPack -= new GameEventManager.GameEventWithInt(BuyLibao);
	}
	
	/// <summary>
	/// Starts a payment only for the pet pack. Any other index just plays the click sound and logs.
	/// </summary>
	public void BuyLibao(int index)
	{
		SoundManager.PlaySfxClickButton();
		Debug.Log("Buy libao " + index);
		string strFrom = "UI Root/Pet Panel V2(Clone)|OnPaySuccess|";
		string strFail = "UI Root/Pet Panel V2(Clone)|OnPayFail|";
		
		if(index == LibaoAttribute.LIBAO_PETS)
		{
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.PetsBags, strFrom + "119", strFail + "119");
		}
	}
	
	/// <summary>
	/// Tag "119" matches the string passed to Pay in BuyLibao. The pack is applied, and the list is
	/// rebuilt so that newly unlocked pets appear.
	/// </summary>
	void OnPaySuccess(string id)
	{
		if(id.Contains("119"))
		{
			LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_PETS);
			libao.OnLibaoRecieved();
			
			InitPetList();
		}
	}
	
	private void OnButtonClick(GameObject button)
	{
		SoundManager.PlaySfxClickButton();
		base.OnButtonClick(button);
		
		if(button.name.Equals(backBtn.name))
		{
			mainscene.ShowPanel(MainScene.PANEL_MAINMENU, MainSceneV2.PRE_PANEL);
		}
		else if(button.name.Equals(libaoBtn.name))
		{
			// The gift panel is given this panel as its previous panel, and this panel is
			// deactivated while the gift panel is open.
			GameObject libaoPanel = NGUITools.AddChild(uiRoot, Resources.Load("UI/MainsceneV2/Libao Panel V2") as GameObject);
			GiftPanelV2 libaoScript = libaoPanel.GetComponent<GiftPanelV2>();
			libaoScript.SetLibao(LibaoAttribute.LIBAO_PETS);
			libaoScript.SetPrePanel(gameObject);
			
			gameObject.SetActive(false);
		}
		else if(button.name.Equals(huoquBtn.name))
		{
			// Unlike the other targets, both gacha buttons pass MainScene.PANEL_PET rather than
			// PRE_PANEL as the second argument.
			mainscene.ShowPanel(MainScene.PANEL_GACHA, MainScene.PANEL_PET);
		}
		else if(button.name.Equals(gachaBtn.name))
		{
			mainscene.ShowPanel(MainScene.PANEL_GACHA, MainScene.PANEL_PET);
		}
		else if(button.name.Equals(galleryBtn.name))
		{
			mainscene.ShowPanel(MainScene.PANEL_GALLERY, MainSceneV2.PRE_PANEL);
		}
		else if(button.name.Equals(buyInstantBtn.name))
		{
			GameObject libaoPanel = NGUITools.AddChild(uiRoot, Resources.Load("UI/MainsceneV2/Libao Panel V2") as GameObject);
			GiftPanelV2 libaoScript = libaoPanel.GetComponent<GiftPanelV2>();
			libaoScript.SetLibao(LibaoAttribute.LIBAO_PETS);
			libaoScript.SetPrePanel(gameObject);
			
			gameObject.SetActive(false);
		}
		else if(button.name.Equals("Upgrade Button"))
		{
			mainscene.ShowPanel(MainScene.PANEL_GALLERY, MainSceneV2.PRE_PANEL);
		}
	}
	
	/// <summary>
	/// Locked pets get no item. Each item is named "PetItem_&lt;imagename&gt;_&lt;id&gt;" so that
	/// OnPetItemClick can read the id from the last '_' piece, even if imagename itself contains
	/// '_'. The buff label multiplies by 100, so 0.15 shows "15%". Only the pet equal to
	/// iCurUsedPet shows its Ticker. Setting the pivot to Left and resetting the position scrolls
	/// the view back to its start.
	/// </summary>
	public void InitPetList()
	{
		UIGrid grid = petGrid.GetComponent<UIGrid>();
		foreach(Transform child in grid.GetChildListEx())
		{
			// Destroy is deferred to frame end, so old children are taken off the grid first,
			// lest they count when the grid repositions in the same frame.
			child.parent = null;
			Destroy(child.gameObject);
		}
		
		foreach(PetAttribute attribute in PlayerConfig.pets)
		{
			if(!attribute.isLocked)
			{
				GameObject tbnPetItem = NGUITools.AddChild(petGrid.gameObject, Resources.Load("UI/MainsceneV2/Pet Item") as GameObject);
				tbnPetItem.name = "PetItem_" + attribute.imagename+ "_" + attribute.id;
				string spriteName = "fc_" + attribute.imagename;
				tbnPetItem.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "reward_" + attribute.imagename;
				tbnPetItem.transform.FindChild("Name").GetComponent<UILabel>().text = attribute.displayName;
				tbnPetItem.transform.FindChild("Level").GetComponent<UILabel>().text = "Lv " + attribute.level + "/" + attribute.maxLevel;
				tbnPetItem.transform.FindChild("Desp").GetComponent<UILabel>().text = attribute.bufDesp;
				tbnPetItem.transform.FindChild("Buf").GetComponent<UILabel>().text = "当前数值: " + attribute.getcurBufValue(attribute.bufType)*100 + "%";
				tbnPetItem.transform.FindChild("Class").GetComponent<UISprite>().spriteName = attribute.GetClassStr();
				tbnPetItem.transform.FindChild("Progress Bar").GetComponent<UISlider>().value = (float)attribute.level / (float)attribute.maxLevel;
				
				GameObject upgradeBtn = tbnPetItem.transform.FindChild("Upgrade Button").gameObject;
				UIEventListener.Get(upgradeBtn).onClick = OnButtonClick;
				UIEventListener.Get(tbnPetItem).onClick = OnPetItemClick;
				
				if(PlayerConfig.iCurUsedPet == attribute.id)
				{
					tbnPetItem.transform.FindChild("Ticker").gameObject.SetActive(true);
				}
				else
				{
					tbnPetItem.transform.FindChild("Ticker").gameObject.SetActive(false);
				}
			}
		}
		
		grid.repositionNow = true;
		scorllView.GetComponent<UIScrollView>().contentPivot = UIWidget.Pivot.Left;
		scorllView.GetComponent<UIScrollView>().ResetPosition();
	}
	
	private void UpdatePetList()
	{
		UIGrid grid = petGrid.GetComponent<UIGrid>();
	}
	
	/// <summary>
	/// Convert.ToInt32 throws a FormatException if the last name piece is not a number. The chosen
	/// pet is saved and the whole list is rebuilt, which moves the Ticker to the new pet.
	/// </summary>
	private void OnPetItemClick(GameObject button)
	{
		string petItemName = button.name;
		string[] nameSplited = petItemName.Split('_');
		string petIdStr = nameSplited[nameSplited.Length - 1];
		int id = System.Convert.ToInt32(petIdStr);
		
		PlayerConfig.iCurUsedPet = id;
		PlayerConfig.SavePetConfig();
		InitPetList();
	}
}
