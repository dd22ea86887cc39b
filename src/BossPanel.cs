using System.Collections;
using UnityEngine;

/// <summary>
/// The boss stretch's panel, added by GameGUI. While it is up GameGUI hides the usual jump and
/// attack buttons, and this panel's own pair shows their pressed state.
/// </summary>
public class BossPanel : MonoBehaviour
{
	private UISprite jumpBtn;
	private UISprite attackBtn;

	void Awake()
	{
		jumpBtn = transform.FindChild("Jump Button").GetComponent<UISprite>();
		attackBtn = transform.FindChild("Attack Button").GetComponent<UISprite>();
	}

	/// <summary>
	/// Plays the title's tween, as the panel's prefab sets it up.
	/// </summary>
	public void ShowTitleAnimation()
	{
		transform.FindChild("Title").GetComponent<TweenScale>().Play();
	}

	/// <summary>
	/// Flashes the white cover: it fades in, stays stay seconds and fades out again.
	/// </summary>
	public void ShowHideWhite(int stay)
	{
		StartCoroutine(FlashWhite(stay));
	}

	private IEnumerator FlashWhite(float stay)
	{
		TweenAlpha tween = transform.FindChild("White").GetComponent<TweenAlpha>();
		tween.PlayForward();
		yield return new WaitForSeconds(tween.duration + stay);
		tween.PlayReverse();
	}

	public void ChangeJumpBtnState(bool bPressed)
	{
		SetPressed(jumpBtn, "jump", bPressed);
	}

	public void ChangeAttackBtnState(bool bPressed)
	{
		SetPressed(attackBtn, "attack", bPressed);
	}

	/// <summary>
	/// The sprites and sizes of GameGUI's own buttons: "jump2"/"attack2" at 136 while pressed, else
	/// "jump"/"attack" at 145.
	/// </summary>
	private void SetPressed(UISprite button, string sprite, bool bPressed)
	{
		button.spriteName = bPressed ? sprite + "2" : sprite;
		int size = bPressed ? 136 : 145;
		button.SetDimensions(size, size);
	}
}
