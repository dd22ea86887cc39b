using System.Collections;
using UnityEngine;

/// <summary>
/// The quick-time stretch's panel, added by GameGUI when the stretch starts. After the title, its
/// button comes up level times (GameGUI raises the level from 4 to 8, one per stretch), each time
/// for promptTime seconds of game time; a tap on it while it is up scores as much as a lollipop.
/// After the last one the stretch ends (GameEventManager.ExitQteMode), and GameGUI removes the panel.
/// </summary>
public class QtePanel : MonoBehaviour
{
	public float promptTime = 1f;

	private int level;
	private Transform title;
	private Transform button;

	void Awake()
	{
		title = transform.FindChild("Title");
		button = transform.FindChild("Qte Button");
		button.gameObject.SetActive(false);
		UIEventListener.Get(button.gameObject).onClick = OnButtonClick;
	}

	public void setQteLevel(int level)
	{
		this.level = level;
	}

	/// <summary>
	/// Plays the title's tween, then starts the prompts.
	/// </summary>
	public void ShowTitleAnimation()
	{
		TweenScale tween = title.GetComponent<TweenScale>();
		tween.Play();
		StartCoroutine(Prompt(tween.delay + tween.duration));
	}

	private IEnumerator Prompt(float titleTime)
	{
		yield return new WaitForSeconds(titleTime);
		title.gameObject.SetActive(false);
		for (int i = 0; i < level; i++)
		{
			button.gameObject.SetActive(true);
			yield return new WaitForSeconds(promptTime);
			button.gameObject.SetActive(false);
		}
		GameEventManager.TriggerExitQteMode();
	}

	void OnButtonClick(GameObject go)
	{
		if (!button.gameObject.activeSelf)
		{
			return;
		}
		SoundManager.PlaySfxHitContact();
		GameData.GoldSum += GameData.GoldValue;
		button.gameObject.SetActive(false);
	}
}
