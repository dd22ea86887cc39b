using UnityEngine;

/// <summary>
/// Offers one gift pack over the panel that opened it. Buying hands the pack to whoever listens
/// to GameEventManager.BuyGiftPack (the opener starts the payment); buying or closing brings the
/// opener back first, so the payment's callback finds it active.
/// </summary>
public class GiftPanelV2 : UIBasePanel
{
	private int iLibaoID;
	private GameObject prePanel;
	private Transform buyBtn;

	void Awake()
	{
		base.Awake();
		buyBtn = transform.FindChild("Buy Button");
		UIEventListener.Get(buyBtn.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(transform.FindChild("Close Button").gameObject).onClick = OnButtonClick;
	}

	/// <summary>
	/// id is a LibaoAttribute.LIBAO_* value; the pack's picture is named after it.
	/// </summary>
	public void SetLibao(int id)
	{
		iLibaoID = id;
		transform.FindChild("Libao").GetComponent<UISprite>().spriteName = "libao_" + id;
	}

	public void SetPrePanel(GameObject panel)
	{
		prePanel = panel;
	}

	void OnButtonClick(GameObject button)
	{
		base.OnButtonClick(button);
		prePanel.SetActive(true);
		if(button.name.Equals(buyBtn.name))
			GameEventManager.TriggerBuyGiftPack(iLibaoID);
		else
			SoundManager.PlaySfxClickButton();
		Destroy(gameObject);
	}
}
