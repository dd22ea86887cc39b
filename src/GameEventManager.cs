/*
 * Keeps the run's events as static fields, so a handler added in one scene stays attached until it
 * is removed or UnregisterAll clears it. Each Trigger method tests its event for null before
 * calling it, so raising an event with no handlers does nothing instead of throwing
 * NullReferenceException. Handlers run in the order they were added, on the caller's thread,
 * before Trigger returns.
 */
using UnityEngine;

/// <summary>
/// The run's static events. Scripts add their handlers as they start and remove them as they go;
/// each Trigger call raises its event for the handlers added at that moment, and an event with
/// no handler is skipped.
/// </summary>
public static class GameEventManager {

	public delegate void GameEvent();
	public delegate void GameEventWithInt(int param);
	/// <summary>
	/// type is a RewardItemAttribute.DT_REWARD_* kind, coin is the collected object and count is
	/// how much it is worth; Lolipop sends its own kind, itself and 1.
	/// </summary>
	public delegate void CoinEvent(int type, GameObject coin, int count);

	/// <summary>
	/// As field-like events declared here, these can be raised or set to null only inside this
	/// class; other scripts can only add and remove handlers.
	/// </summary>
	public static event GameEvent GameStart, GameOver, GameReborn, GamePause, GameResume, GotoRewardScene,
		FireMissles, GameTransitionComplete, InsertLivelyRun, ForceShapeShift, ClearFullScreenEnemy,
		EnterQteMode, ExitQteMode, EnterBossMode, ExitBossMode, ReplacePlatform, ReplaceBossPlatform,
		ShapeShiftReplacePlatform, ShowGameCodeGift, ShowGameCodeError;
	public static event GameEventWithInt ShowTutorial, EndTutorialLoop, TransformIntoOther, BuyGiftPack;
	public static event CoinEvent CollectCoin;

	public static void TriggerGameStart(){ if(GameStart != null) GameStart(); }
	public static void TriggerGameOver(){ if(GameOver != null) GameOver(); }
	public static void TriggerGameReborn(){ if(GameReborn != null) GameReborn(); }
	public static void TriggerGamePause(){ if(GamePause != null) GamePause(); }
	public static void TriggerGameResume(){ if(GameResume != null) GameResume(); }
	public static void TriggerGotoRewardScene(){ if(GotoRewardScene != null) GotoRewardScene(); }
	public static void TriggerFireMissles(){ if(FireMissles != null) FireMissles(); }
	public static void TriggerGameTransitionComplete(){ if(GameTransitionComplete != null) GameTransitionComplete(); }
	public static void TriggerInsertLivelyRun(){ if(InsertLivelyRun != null) InsertLivelyRun(); }
	/// <summary>
	/// Raises ForceShapeShift only; the track rebuild is the separate ShapeShiftReplacePlatform
	/// event, which has its own Trigger.
	/// </summary>
	public static void TriggerForceShapeShift(){ if(ForceShapeShift != null) ForceShapeShift(); }
	public static void TriggerClearFullScreenEnemy(){ if(ClearFullScreenEnemy != null) ClearFullScreenEnemy(); }
	public static void TriggerEnterQteMode(){ if(EnterQteMode != null) EnterQteMode(); }
	public static void TriggerExitQteMode(){ if(ExitQteMode != null) ExitQteMode(); }
	public static void TriggerEnterBossMode(){ if(EnterBossMode != null) EnterBossMode(); }
	public static void TriggerExitBossMode(){ if(ExitBossMode != null) ExitBossMode(); }
	public static void TriggerReplacePlatform(){ if(ReplacePlatform != null) ReplacePlatform(); }
	public static void TriggerReplaceBossPlatform(){ if(ReplaceBossPlatform != null) ReplaceBossPlatform(); }
	// The forced shape-shift rebuilds the track from the shape-shift pieces.
	public static void TriggerForceShapeShiftReplacePlatform(){ if(ShapeShiftReplacePlatform != null) ShapeShiftReplacePlatform(); }
	public static void TriggerShowGameCodeGift(){ if(ShowGameCodeGift != null) ShowGameCodeGift(); }
	public static void TriggerShowGameCodeError(){ if(ShowGameCodeError != null) ShowGameCodeError(); }
	public static void TriggerShowTutorial(int id){ if(ShowTutorial != null) ShowTutorial(id); }
	public static void TriggerEndTutorialLoop(int step){ if(EndTutorialLoop != null) EndTutorialLoop(step); }
	public static void TriggerTransformIntoOther(int id){ if(TransformIntoOther != null) TransformIntoOther(id); }
	/// <summary>
	/// index is the LibaoAttribute id that GiftPanelV2 passes when its Buy Button is pressed.
	/// </summary>
	public static void TriggerBuyGiftPack(int index){ if(BuyGiftPack != null) BuyGiftPack(index); }
	/// <summary>
	/// Lolipop calls this before Destroy, and Unity destroys objects at the end of the frame, so
	/// handlers can still read the coin object.
	/// </summary>
	public static void TriggerCollectCoin(int type, GameObject coin, int count){ if(CollectCoin != null) CollectCoin(type, coin, count); }

	/// <summary>
	/// Drops every handler, so the next scene's scripts start with fresh subscriptions.
	/// </summary>
	public static void UnregisterAll(){
		// Each chained assignment sets every listed event to null; an event left out of these
		// lines would keep its handlers through UnregisterAll.
		GameStart = GameOver = GameReborn = GamePause = GameResume = GotoRewardScene = FireMissles = null;
		GameTransitionComplete = InsertLivelyRun = ForceShapeShift = ClearFullScreenEnemy = null;
		EnterQteMode = ExitQteMode = EnterBossMode = ExitBossMode = null;
		ReplacePlatform = ReplaceBossPlatform = ShapeShiftReplacePlatform = ShowGameCodeGift = ShowGameCodeError = null;
		ShowTutorial = EndTutorialLoop = TransformIntoOther = BuyGiftPack = null;
		CollectCoin = null;
	}
}
