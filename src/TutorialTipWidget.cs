using UnityEngine;

/// <summary>
/// The tutorial's dialogue box, added by GameGUI for one tutorial step. The run holds while it is
/// up (GameLogic.OnTutorialPause); each click shows the next line. After the last line the run goes
/// on (OnTutorialResume), the tutorial moves past the step (GameEventManager.EndTutorialLoop with
/// its id; step 5 ends the tutorial) and the box goes away.
/// </summary>
public class TutorialTipWidget : MonoBehaviour
{
	private string[] tips;
	private int id;
	private int index;

	/// <summary>
	/// tips are the step's lines (TutorialConfig.GetTips), null for an unknown step: then the box
	/// goes away at once.
	/// </summary>
	public void SetContent(string[] tips, int id)
	{
		if (tips == null)
		{
			Destroy(gameObject);
			return;
		}
		this.tips = tips;
		this.id = id;
		index = 0;
		transform.FindChild("Label").GetComponent<UILabel>().text = tips[0];
		GameObject.Find("GameLogic").GetComponent<GameLogic>().OnTutorialPause();
	}

	void OnClick()
	{
		if (tips == null)
		{
			return;
		}
		index++;
		if (index < tips.Length)
		{
			transform.FindChild("Label").GetComponent<UILabel>().text = tips[index];
			return;
		}
		tips = null;
		GameObject.Find("GameLogic").GetComponent<GameLogic>().OnTutorialResume();
		GameEventManager.TriggerEndTutorialLoop(id);
		Destroy(gameObject);
	}
}
