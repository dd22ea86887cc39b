/*
 * Fires a single volley of missiles when the runner enters the trigger. When bShowWarning is set,
 * it first shows a warning banner and plays a sound. After 1.5 seconds it spawns one missile per
 * array slot as a child, at heights chosen by misslemodes, then starts each moving along -x at
 * moveSpeed, interval seconds apart. bFired blocks any further volley. Update also looks up the
 * runner through the platform manager until it is found.
 */
using System.Collections;
using UnityEngine;
public class MissleGroup : MonoBehaviour 
{
    public GameObject misslePrefab;
    public int misslecount;
    public float moveSpeed;
    private Missle[] missles;
    public int[] misslemodes;
    public float interval;
	
	private Transform runner;
	
	private bool bGenerated;
    private bool bFired;

    public bool bShowWarning;
    void Awake()
    {
        // The array is sized from misslecount here, and Fire fills every slot; misslemodes needs
        // at least as many entries, since Fire reads misslemodes[i] for each slot.
        missles = new Missle[misslecount];
        bGenerated = false;
        bFired = false;
    }
	// Use this for initialization
	void Start () 
    {
        Debug.Log("Misslegoupe awake");
	}
	
	// Update is called once per frame
	void Update () 
    {
		// Retried every frame until a PlatformGenerator is found.
		if (runner == null)
		{
			FindRunner();
		}
	}
	
	private void FindRunner()
	{
		GameObject platformManager = GameObject.FindWithTag(TagManager.PlatformManager);
		// A missing tagged object or a missing component both leave runner null, so the lookup
		// runs again next frame.
		PlatformGenerator platformGenerator = platformManager == null ? null : platformManager.GetComponent<PlatformGenerator>();
		if (platformGenerator != null)
		{
			runner = platformGenerator.GetRunner().transform;
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.tag == TagManager.Runner)
		{
            // The warning banner and sound appear when bShowWarning is set, once, before the
            // group's only volley.
            if (bShowWarning && !bFired)
            {
                GameObject uiRoot = GameObject.Find("UI Root");
                // The banner is created under the object named UI Root, turned 180 degrees about y
                // and scaled up 500 times.
                GameObject warning = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/wenzi/warning"));
                warning.transform.localPosition = Vector3.zero;
                warning.transform.localEulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
                warning.transform.localScale = new Vector3(500.0f, 500.0f, 500.0f);
                SoundManager.PlayWarningSound();
            }

		    HandleFireMissles();
		}
	}
    private void HandleFireMissles()
    {
        Debug.Log("handleFireMissles");
	
		// bFired is set before the coroutine starts, so another entry during the 1.5 second wait
		// cannot start a second volley.
		if (!bFired)
        {
			bFired = true;
			StartCoroutine(Fire());
		}
	}
	
	IEnumerator Fire()
	{	
		yield return new WaitForSeconds(1.5f);	
		Debug.Log("Fire missles ");
		for (int i = 0; i < missles.Length; ++i)
		{
			Debug.Log("generate missles "+i);
			GameObject gomissle = (GameObject)Instantiate(misslePrefab);
			// Each missile starts at the group origin, turned -180 about y at 0.8 scale, before
			// its mode picks a height.
			missles[i] = (Missle)gomissle.GetComponent("Missle");
			missles[i].transform.parent = this.transform;
			missles[i].transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
			missles[i].transform.localEulerAngles = new Vector3(0.0f,-180.0f,0.0f);
            missles[i].transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            missles[i].iShowPosMode = misslemodes[i];
            // Modes 0 to 3 give local y 0, 0.2, 0.4 or 0.6; any other mode leaves it at the
            // origin.
            if(missles[i].iShowPosMode == Missle.MODE_LOW)
            {
                missles[i].transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            }
            else if (missles[i].iShowPosMode == Missle.MODE_MIDE)
            {
                missles[i].transform.localPosition = new Vector3(0.0f, 0.2f, 0.0f);
            }
            else if (missles[i].iShowPosMode == Missle.MODE_HIGH)
            {
                missles[i].transform.localPosition = new Vector3(0.0f, 0.4f, 0.0f);
            }
            else if (missles[i].iShowPosMode == Missle.MODE_SHIGH)
            {
                missles[i].transform.localPosition = new Vector3(0.0f, 0.6f, 0.0f);
            }
            missles[i].iShowTimeOffset = interval;
        }

        for (int i = 0; i < missles.Length; ++i)
        {
            // Waits add up, so with interval 0.5 three missiles start at 0.5, 1.0 and 1.5 seconds
            // after spawning.
            yield return new WaitForSeconds(missles[i].iShowTimeOffset);
            // Missle stores this destination, but its Update moves along -x at the speed without
            // stopping there.
            missles[i].StartMove(missles[i].transform.localPosition - new Vector3(5.0f, 0.0f, 0.0f), moveSpeed);
        }

        bFired = true;
		
	}
	void OnDestroy()
	{
		
	}
}
