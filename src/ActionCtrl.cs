using UnityEngine;

/// <summary>
/// The runner's actions. A spawned runner waits (game over, its body kinematic) until its run
/// starts; while it runs it moves on along x at runSpeed. A finger on one half of the screen jumps
/// (once more in the air), on the other half attacks (the attack half is the left one while
/// GameData.bLeftAttackOp, as the settings' operation toggle sets it); touches on GameGUI's pause and
/// power-up buttons, during the QTE or the countdown are not the runner's. An attack in the air glides,
/// and so does holding the jump after a double jump. What the runner meets: a road tells it which
/// track piece it has reached (a boss piece starts the boss stretch; leaving the tutorial's start
/// or a scripted piece shows the next tutorial step), a pill turns it into that form, an obstacle or
/// monster is destroyed while it attacks and hurts it otherwise. In the boss stretch (BossRange)
/// bossHits attacks beat the boss.
/// Running out of life or falling below failHeight fails the level once: taps stop, gravity is
/// switched off, the runner is Dead and GameReborn is raised (GameLogic pauses the run and offers
/// the revive, or goes on to the result once no revive is left). A revive undoes each of these
/// (PlatformGenerator.RunnerReborn).
/// </summary>
public class ActionCtrl : MonoBehaviour {

	public bool CanTap;
	public float failHeight = -1f;
	public float flashDuration = 2f;
	// Run speed and the take-off speed of a jump (units a second), the fall speed while gliding, how
	// long an attack lasts, the life a hit takes, how long the hit's red flash stays, and the attacks
	// that beat the boss.
	public float runSpeed = 5f;
	public float jumpSpeed = 6f;
	public float glideFallSpeed = 1f;
	public float attackDuration = 0.5f;
	public float hurtHP = 10f;
	public float redBloodDuration = 0.3f;
	public int bossHits = 5;

	// The form that each character (GameState.iCurrentCharacter) turns into by the shape-shift button.
	private static RunnerState[] ownForms = {RunnerState.Tiger, RunnerState.Crane, RunnerState.Monkey, RunnerState.Deer, RunnerState.Bear};

	private bool bGameOver = true;
	private bool bHandleFailLevel;
	private float flashTime;
	private Runner runner;
	private Rigidbody body;
	private GameGUI gui;
	private int jumpCount;
	private bool bHoldJump;
	private float attackTime;
	private AttackState attackState = AttackState.ShortRange;
	private int bossHitCount;
	private string currentPiece;

	void Awake(){
		runner = GetComponent<Runner>();
		body = GetComponent<Rigidbody>();
		body.isKinematic = true;
	}

	void Start(){
		GameEventManager.GameStart += StartRun;
		GameEventManager.ForceShapeShift += HandleForceShapeShift;
		GameEventManager.ClearFullScreenEnemy += HandleClearFullScreenEnemy;
	}

	void OnDestroy(){
		GameEventManager.GameStart -= StartRun;
		GameEventManager.ForceShapeShift -= HandleForceShapeShift;
		GameEventManager.ClearFullScreenEnemy -= HandleClearFullScreenEnemy;
	}

	public void StartRun(){
		bGameOver = false;
		CanTap = true;
		body.isKinematic = false;
	}

	public void SetGameOver(bool gameOver){
		bGameOver = gameOver;
	}

	public ActionState GetActionState(){
		return (bGameOver || bHandleFailLevel) ? ActionState.Idle : ActionState.Run;
	}

	// GameGUI switches to the boss's range for the boss stretch and back after it.
	public void SetAttackState(AttackState s){
		attackState = s;
		bossHitCount = 0;
	}

	public void UseGravity(bool use){
		body.useGravity = use;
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

	private GameGUI Gui(){
		if(gui == null){
			GameGUI[] found = FindObjectsOfType<GameGUI>();
			gui = found.Length > 0 ? found[0] : null;
		}
		return gui;
	}

	void OnFingerDown(FingerDownEvent e){
		GameGUI g = Gui();
		if(!CanTap || GetActionState() != ActionState.Run || g == null || g.IsQtePanelShow() || g.IsCountDownPanelShow()){
			return;
		}
		for(int button = 0; button < 4; button++){
			if(g.IsInButtonRect(button, e)){
				return;
			}
		}
		if((e.Position.x < Screen.width / 2) == GameData.bLeftAttackOp){
			g.ChangeAttackBtnState(true);
			Attack();
		}else{
			g.ChangeJumpBtnState(true);
			Jump();
		}
	}

	void OnFingerUp(FingerUpEvent e){
		bHoldJump = false;
		if(Gui() != null){
			gui.ChangeJumpBtnState(false);
			gui.ChangeAttackBtnState(false);
		}
	}

	private void Jump(){
		if(jumpCount >= 2){
			return;
		}
		if(++jumpCount == 1){
			GameData.jumpCountPerGame++;
		}else{
			GameData.jump2CountPerGame++;
		}
		Vector3 v = body.velocity;
		v.y = jumpSpeed;
		body.velocity = v;
		bHoldJump = true;
	}

	private void Attack(){
		attackTime = attackDuration;
		if(attackState == AttackState.BossRange && ++bossHitCount >= bossHits){
			SetAttackState(AttackState.ShortRange);
			GameEventManager.TriggerExitBossMode();
		}
	}

	void FixedUpdate(){
		Vector3 v = body.velocity;
		// Standing (the physics zeroes the fall on landing): jumps may start again.
		if(v.y == 0){
			jumpCount = 0;
		}
		v.x = GetActionState() == ActionState.Run ? runSpeed : 0;
		if(v.y < -glideFallSpeed && (attackTime > 0 || bHoldJump && jumpCount == 2)){
			v.y = -glideFallSpeed;
		}
		body.velocity = v;
		attackTime -= Time.deltaTime;
	}

	void OnTriggerEnter(Collider other){
		Meet(other);
	}

	void OnCollisionEnter(Collision collision){
		Meet(collision.collider);
	}

	private void Meet(Collider other){
		if(GetActionState() != ActionState.Run){
			return;
		}
		if(other.CompareTag(TagManager.Ground) && other.transform.parent != null){
			ReachPiece(other.transform.parent.name.Replace("(Clone)", ""));
		}else if(other.GetComponentInParent<BearPill>() != null){
			runner.ShapeShift(RunnerState.Bear);
		}else if(other.GetComponentInParent<CranePill>() != null){
			runner.ShapeShift(RunnerState.Crane);
		}else if(other.GetComponentInParent<DeerPill>() != null){
			runner.ShapeShift(RunnerState.Deer);
		}else{
			MonoBehaviour enemy = Enemy(other);
			if(enemy != null && attackTime > 0){
				Kill(enemy);
			}else if(enemy != null){
				Hurt();
			}
		}
	}

	// An obstacle (RoadBlock, Missle) or a monster (SimpleMonster, Roach), else null.
	private static MonoBehaviour Enemy(Component part){
		MonoBehaviour enemy = part.GetComponentInParent<SimpleMonster>();
		if(enemy == null){
			enemy = part.GetComponentInParent<RoadBlock>();
		}
		if(enemy == null){
			enemy = part.GetComponentInParent<Missle>();
		}
		return enemy;
	}

	// Through its own HandleDestroyBlock; a monster counts for the run.
	private static void Kill(MonoBehaviour enemy){
		enemy.gameObject.SendMessage("HandleDestroyBlock", null, SendMessageOptions.DontRequireReceiver);
		if(enemy is SimpleMonster){
			GameData.MonsterNum++;
		}
	}

	private void Hurt(){
		runner.lifeHP -= hurtHP;
		OnTriggerFlash();
		if(GameState.isAdventureMode){
			GameData.bHurtInAdventure = true;
		}
		if(Gui() != null){
			gui.EnableRedBlood(true);
			Invoke("HideRedBlood", redBloodDuration);
		}
	}

	private void HideRedBlood(){
		gui.EnableRedBlood(false);
	}

	private void ReachPiece(string piece){
		if(piece == currentPiece){
			return;
		}
		int id;
		if(piece.StartsWith("endless") && int.TryParse(piece.Substring(7), out id) && id >= PlatformGenerator.endless_boss_min_id && id <= PlatformGenerator.endless_boss_max_id){
			GameEventManager.TriggerReplaceBossPlatform();
			GameEventManager.TriggerEnterBossMode();
		}
		// The tutorial's start piece is followed by step 1, its scripted piece tutor_N by step N+1.
		if(GameState.isTutorialMode && currentPiece != null){
			if(currentPiece == "start"){
				GameEventManager.TriggerShowTutorial(1);
			}else if(currentPiece.StartsWith("tutor_") && int.TryParse(currentPiece.Substring(6), out id)){
				GameEventManager.TriggerShowTutorial(id + 1);
			}
		}
		currentPiece = piece;
	}

	void HandleForceShapeShift(){
		if(GameState.iCurrentCharacter < ownForms.Length){
			runner.ShapeShift(ownForms[GameState.iCurrentCharacter]);
		}
	}

	// The obstacles and monsters ahead of the runner, as far as the camera sees.
	void HandleClearFullScreenEnemy(){
		foreach(MonoBehaviour script in FindObjectsOfType<MonoBehaviour>()){
			MonoBehaviour enemy = Enemy(script);
			if(enemy == script && script.transform.position.x > transform.position.x
			   && (Camera.main == null || Camera.main.WorldToViewportPoint(script.transform.position).x <= 1)){
				Kill(enemy);
			}
		}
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
