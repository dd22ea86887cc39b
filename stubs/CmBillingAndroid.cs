// Stand-in for the China Mobile billing SDK (CmBillingAndroid), only reached on Android: it never pays and
// shows no dialog: music counts as enabled, and the exit with its dialog quits at once.
using UnityEngine;

public class CmBillingAndroid
{
	public static readonly CmBillingAndroid Instance = new CmBillingAndroid();

	public bool IsMusicEnabled()
	{
		return true;
	}

	public void ExitWithUI()
	{
		Debug.Log("CmBillingAndroid: exit");
		Application.Quit();
	}
}
