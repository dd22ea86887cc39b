using UnityEngine;

/// <summary>
/// The runner character: which character runs (id), its life and its states. Once the game has
/// started, life drains while it runs (as a loading tip tells the player) and the distance is
/// measured from the start position; both stop while it is dead. ActionCtrl ends the run when
/// life is gone. A form (a pill, the shape-shift button) takes the place of Normal for formDuration.
/// </summary>
public class Runner : MonoBehaviour {

	public static string id;

	public float lifeHP = GameData.MaxLifeHP;
	// Life lost per second of running: a full bar lasts 50 seconds, a blood bottle 15 more.
	public float lifeLossPerSecond = 2f;
	// How long a form lasts, in seconds.
	public float formDuration = 10f;

	private const RunnerState forms = RunnerState.Tiger | RunnerState.Bear | RunnerState.Crane | RunnerState.Monkey | RunnerState.Deer;
	private RunnerState state = RunnerState.Normal;
	private bool bStarted;
	private float formTime;

	void Start(){
		GameEventManager.GameStart += CallGamestart;
	}

	void OnDestroy(){
		GameEventManager.GameStart -= CallGamestart;
	}

	// Called through the GameStart event, or directly for a runner spawned after the game started.
	public void CallGamestart(){
		bStarted = true;
	}

	void Update(){
		if(formTime > 0 && (formTime -= Time.deltaTime) <= 0){
			SubState(forms);
			AddState(RunnerState.Normal);
		}
		if(!bStarted || IsStated(RunnerState.Dead)){
			return;
		}
		lifeHP = Mathf.Max(0f, lifeHP - lifeLossPerSecond * Time.deltaTime);
		GameData.distancePerGame = transform.position.x - RunnerPosConfig.dungeonStartPos.x;
	}

	public bool IsStated(RunnerState s){
		return (state & s) != 0;
	}

	public void AddState(RunnerState s){
		state |= s;
	}

	public void SubState(RunnerState s){
		state &= ~s;
	}

	public void ShapeShift(RunnerState form){
		SubState(forms | RunnerState.Normal);
		AddState(form);
		formTime = formDuration;
	}
}
