using UnityEngine;

/// <summary>
/// Calls into the game's Android activity; on any other platform there is nothing to call.
/// </summary>
public static class AndroidPlugin {

	public static void SetScreenRotation(){
		if(Application.platform == RuntimePlatform.Android){
			using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
				using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
					jo.Call("SetScreenRotation");
				}
			}
		}
	}
}
