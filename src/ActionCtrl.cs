using UnityEngine;

/// <summary>
/// The runner's actions. A spawned runner waits (game over) until its run starts; while it runs,
/// running out of life or falling below failHeight fails the level once: taps stop, gravity is
/// switched off, the runner is Dead and GameReborn is raised (GameLogic pauses the run and offers
/// the revive, or goes on to the result once no revive is left). A revive undoes each of these
/// (PlatformGenerator.RunnerReborn).
/// </summary>
public class ActionCtrl : MonoBehaviour {

	public bool CanTap;
	public float failHeight = -1f;
	public float flashDuration = 2f;

	private bool bGameOver = true;
	private bool bHandleFailLevel;
	private float flashTime;
	private Runner runner;

	void Awake(){
		runner = GetComponent<Runner>();
	}

	void Start(){
		GameEventManager.GameStart += StartRun;
	}

	void OnDestroy(){
		GameEventManager.GameStart -= StartRun;
	}

	public void StartRun(){
		bGameOver = false;
		CanTap = true;
	}

	public void SetGameOver(bool gameOver){
		bGameOver = gameOver;
	}

	public ActionState GetActionState(){
		return (bGameOver || bHandleFailLevel) ? ActionState.Idle : ActionState.Run;
	}

	// GameGUI switches to the boss's range and back; nothing here attacks by range.
	public void SetAttackState(AttackState s){
	}

	public void UseGravity(bool use){
		GetComponent<Rigidbody>().useGravity = use;
	}

	public void EnableHandleFailLevel(bool enable){
		bHandleFailLevel = enable;
	}

	// The blood bottle gives back GameData.XuepingHP of life, up to the full bar.
	public void AddXuePing(){
		runner.lifeHP = Mathf.Min(runner.lifeHP + GameData.XuepingHP, GameData.MaxLifeHP);
	}

	// Blinks the runner for flashDuration. Only a timer is set here, as the runner may still be
	// inactive; Update does the blinking.
	public void OnTriggerFlash(){
		flashTime = flashDuration;
	}

	// The tutorial is over: on to the current adventure level, through the loading scene.
	public void GotoLevelScene(){
		AdventureLevelData.SetLevel(AdventureLevelData.iCurrentLevel, AdventureLevelData.iCurrentScene);
		GameState.iCurrentScreenId = GameState.GAMESCREEN_LEVEL;
		Application.LoadLevel("Loading");
		GameState.preloadLevelName = "NewGuanka";
	}

	void Update(){
		if(flashTime > 0){
			flashTime -= Time.deltaTime;
			bool show = flashTime <= 0 || Mathf.Repeat(flashTime, 0.2f) < 0.1f;
			foreach(Renderer r in GetComponentsInChildren<Renderer>()){
				r.enabled = show;
			}
		}
		if(bGameOver || bHandleFailLevel){
			return;
		}
		bool noLife = runner.lifeHP <= 0;
		if(noLife || transform.position.y < failHeight){
			EnableHandleFailLevel(true);
			CanTap = false;
			UseGravity(false);
			runner.AddState(RunnerState.Dead);
			GameState.strDieCause = noLife ? "LessHP" : "Fall";
			GameEventManager.TriggerGameReborn();
		}
	}
}
