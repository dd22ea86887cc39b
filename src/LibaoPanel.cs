using UnityEngine;

/// <summary>
/// A gift-pack offer in a run, added by GameGUI, which hands itself over and names the packs. Buying
/// pays for them through GameGUI.BuyLibao. The power-up pack is offered over a paused run (GameGUI
/// has set bLibaoShowed): closing it resumes the run, and after a purchase the payment's answer
/// does. Either way the panel goes away.
/// </summary>
public class LibaoPanel : MonoBehaviour
{
	private GameGUI gameUI;
	private int[] libaoIds;
	private Transform buyBtn;

	void Awake()
	{
		buyBtn = transform.FindChild("Buy Button");
		UIEventListener.Get(buyBtn.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(transform.FindChild("Close Button").gameObject).onClick = OnButtonClick;
	}

	public void SetGameUIScene(GameGUI ui)
	{
		gameUI = ui;
	}

	/// <summary>
	/// ids are LibaoAttribute.LIBAO_* values; each pack's picture is named after it.
	/// </summary>
	public void SetContent(int[] ids)
	{
		libaoIds = ids;
		for (int i = 0; i < ids.Length; i++)
		{
			transform.FindChild("Libao " + i).GetComponent<UISprite>().spriteName = "libao_" + ids[i];
		}
	}

	void OnButtonClick(GameObject button)
	{
		if (button.name.Equals(buyBtn.name))
		{
			foreach (int id in libaoIds)
			{
				gameUI.BuyLibao(id);
			}
		}
		else if (gameUI.bLibaoShowed)
		{
			gameUI.OnPowerLibaoClose();
		}
		else
		{
			SoundManager.PlaySfxClickButton();
		}
		gameUI.bLibaoShowed = false;
		Destroy(gameObject);
	}
}
