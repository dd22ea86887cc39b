using UnityEngine;

/// <summary>
/// The run scene's shop panel ("Kaiju Shop Panel" under the UI Root). Its Libao Button offers the
/// resource pack (GameGUI.OnKaijuShopClick, which hides this panel until the offer closes);
/// UpdateButton takes that button away once the pack is owned, as after its purchase.
/// </summary>
public class KaijuShopPanel : MonoBehaviour
{
	private Transform libaoBtn;

	void Awake()
	{
		libaoBtn = transform.FindChild("Libao Button");
		UIEventListener.Get(libaoBtn.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(transform.FindChild("Close Button").gameObject).onClick = OnButtonClick;
		UpdateButton();
	}

	public void UpdateButton()
	{
		libaoBtn.gameObject.SetActive(!LibaoConfig.GetLibao(LibaoAttribute.LIBAO_RES).owned);
	}

	void OnButtonClick(GameObject button)
	{
		SoundManager.PlaySfxClickButton();
		if (button.name.Equals(libaoBtn.name))
		{
			GameObject.Find("/GameGUI").GetComponent<GameGUI>().OnKaijuShopClick();
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
