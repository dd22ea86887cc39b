using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Loading screen: shows one random tip and animates a progress bar and effect while the scene
/// named by GameState.preloadLevelName loads in the background.
/// </summary>
public class LoadLevelAsync : MonoBehaviour
{
	public UILabel tipsLabel;
	public UISlider progressBar;
	public UITexture bg;
	
	public UILabel tipProgress;
	UnityEngine.GameObject uiroot;
	public static string[] tipscontent = new string[]
	{
        "闯关模式下，只有无伤通关才有可能得到三星评价",
        "跳起来按攻击键，可以滑翔一段距离",
        "二段跳后再长按跳跃键，可以继续在空中滑行",
        "跑动时体力会随时间持续减少哦",
        "首次购买金蛋即可获得超值大礼包！极品宠物狸狸带回家！",
        "想要获得极品宠物？快去抽奖界面用金蛋抽取吧",
        "体力不够用？试试带上鲨鱼队长吧",
        "羊年吉祥，购买咩咩享受超长体力的奔跑快感",
		"满级企鹅每日登录最高可领20金蛋哦",
		"拥有超人强，拥有超高战斗力！",
	};
	
	AsyncOperation async;
	
	public GameObject loadingFx;
	
	// Use this for initialization
	void Start ()
	{
        
		// The integer overload of Random.Range excludes the upper bound, so any index from 0 to
		// Length-1 can be picked.
		var rndTipId = UnityEngine.Random.Range(0, tipscontent.Length);
		tipsLabel.text = "贴士：" + tipscontent[rndTipId];	
		uiroot = GameObject.Find("UI Root");	
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
			progressBar.value = 0;
			StartCoroutine(LoadLevel());
        }
        else
        {
			progressBar.value = 0;
			StartCoroutine(LoadLevel());
		}
        
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	void OnDestroy()
	{
		Debug.Log("Destory LoadLevelAsync");
	}
	
	IEnumerator LoadLevel()
	{
		int t = UnityEngine.Random.Range(1,3);
		
		Debug.Log("t " + t);
		
		yield return new WaitForSeconds(0.5f);
		
		async = Application.LoadLevelAsync(GameState.preloadLevelName);
		//阻止当加载完成自动切换
		async.allowSceneActivation = false;
		// With activation held, Unity stops progress at 0.9 and isDone stays false, so this loop
		// ends through the break at 0.8.
		while (!async.isDone)
		{
            // The bar only advances while it trails the reported progress, or while that progress
            // still reads zero.
            if (progressBar.value < async.progress || Mathf.Approximately(async.progress, 0.0f))
            {
                progressBar.value += Time.fixedDeltaTime;
                int percent = (int)(progressBar.value * 100f);
                tipProgress.text = "努力加载中..." + percent.ToString() + "%";
                Vector3 pos = loadingFx.transform.localPosition;
                // Integer arithmetic: at 40 percent, 939*40/75 is 500, so x is 7; at 75 percent x
                // reaches 446.
                pos.x = -493 + (939 * percent / 75);
                loadingFx.transform.localPosition = pos;
                             
                if (progressBar.value > 0.8f || Mathf.Approximately(progressBar.value, 0.8f))
				{
			         break;
				}
			}
			yield return null;
		}
		
		if (progressBar.value < 1.0f)
		{
			float delta = 0.01f;
			// Nothing in this loop yields, so within one frame it adds 0.01 until reaching 0.9,
			// then fills the bar and allows activation, which ends the loop.
			while (!async.allowSceneActivation)
			{
				progressBar.value += delta;
				int percent = (int)(progressBar.value * 100f);
				tipProgress.text = "努力加载中..." + percent.ToString() + "%";
				if (progressBar.value > 0.9f || Mathf.Approximately(progressBar.value, 0.9f))
				{
					percent = (int)(progressBar.value * 100f);
					tipProgress.text = "努力加载中..." + percent.ToString() + "%";
					progressBar.value = 1.0f;
					async.allowSceneActivation = true;
				}
			}
		}
		// Resumes once the scene has finished loading and activating.
		yield return async;
	}
}
