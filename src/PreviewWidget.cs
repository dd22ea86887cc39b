/*
 * Shows a preview model of the currently selected character as a child of this object and loops it
 * through a fixed attack sequence, spawning a pooled particle effect with each step. LoadCharacter
 * replaces the model and sets lastAnim. Update watches that clip, and once it stops playing it
 * calls PlayAnimation. PlayAnimation cross-fades the next clip, spawns the matching effect through
 * ShortAttackParticle and advances animIdx. The effect lists and model paths are both chosen by
 * GameState.iCurrentCharacter.
 */
using UnityEngine;
using PathologicalGames;

public partial class PreviewWidget : MonoBehaviour {

	private GameObject character;
	private AnimationState[] animations;
	/// <summary>
	/// Position in animStr, and in the effect list of the same length, for the next clip to play;
	/// it cycles 0..3.
	/// </summary>
	private int animIdx;
	/// <summary>
	/// Name of the clip Update polls; null until LoadCharacter first runs, which keeps Update idle.
	/// </summary>
	private string lastAnim;
	private AnimationState idled;
	/// <summary>
	/// Four steps per cycle; the fourth replays the first clip but is paired with the fourth effect
	/// entry.
	/// </summary>
	private string[] animStr = {
		"short attack01", 
		"short attack02", 
		"short attack03", 
		"short attack01",
		};
		
	private GameObject[] chars = new GameObject[5];
	
	// Use this for initialization
	void Start () {
		
		LoadCharacter();
	}
	
	// Update is called once per frame
	void Update () {
		if(lastAnim != null)
		if(character != null)
		{
			if(!character.animation.IsPlaying( lastAnim ))
			{
				PlayAnimation();
			}
		}
	}
	
	public void LoadCharacter(){
		// Clears every pooled effect so particles spawned for the previous model do not stay on
		// screen.
		PoolManager.Pools["ParticlePool"].DespawnAll();	
		
		DestroyImmediate(character);
		
		character = null;
		
		// GameState.iCurrentCharacter is expected to be 0..5; any other value leaves character
		// null before the transform reads below.
		if(GameState.iCurrentCharacter == 0)
		{
			Object obj = Resources.Load("PreviewCharacters/zhuzhuxia");
			character = (GameObject)Instantiate(obj);
			obj = null;
		}
		else if(GameState.iCurrentCharacter == 1)
		{ //feifei
			Object obj = Resources.Load("PreviewCharacters/feifei");
			character = (GameObject)Instantiate(obj);
			obj = null;
		}
		else if(GameState.iCurrentCharacter == 2)
		{ //bobi
			Object obj = Resources.Load("PreviewCharacters/bobi");
			character = (GameObject)Instantiate(obj);
			obj = null;
		}
		else if(GameState.iCurrentCharacter == 3)
		{
			Object obj = Resources.Load("PreviewCharacters/xdd");
			character = (GameObject)Instantiate(obj);
			obj = null;
		}
		else if(GameState.iCurrentCharacter == 4)
		{
			Object obj = Resources.Load("PreviewCharacters/crq");
			character = (GameObject)Instantiate(obj);
			obj = null;
		}
		else if(GameState.iCurrentCharacter == 5)
		{
			Object obj = Resources.Load("PreviewCharacters/wlw");
			character = (GameObject)Instantiate(obj);
			obj = null;
		}
		
		
		// Prefab local values are read before reparenting; assigning transform.parent keeps the
		// world pose, so they are written back afterwards to place the model relative to this
		// widget.
		Vector3 localPos = character.transform.localPosition;		
		Vector3 localScale = character.transform.localScale;
		Vector3 localAngles = character.transform.localEulerAngles;
		
		character.transform.parent = transform;
		if(GameState.iCurrentCharacter == 5)
		{
		    // Character 5 ignores its prefab position and rotation and uses a fixed offset, turned
		    // -90 degrees about Y.
		    character.transform.localPosition = new Vector3(60,0,-300);
		    character.transform.localScale = localScale;			
			character.transform.localEulerAngles = new Vector3(0,-90,0);
	    }
		else
		{
		    character.transform.localPosition = localPos;
		    character.transform.localScale = localScale;
	    }
		
		// animIdx is not reset, so a newly loaded model continues the cycle where the previous one
		// stopped.
		lastAnim = animStr[animIdx];
	}
	
	void PlayAnimation(){
		if(character!=null){
			lastAnim = animStr[animIdx];
			// Speed is reset to 1 each time before the cross-fade.
			character.animation[lastAnim].speed=1.0f;
			character.animation.CrossFade( lastAnim );
			
			string[] fxStr = new string[] {"gongji_1","gongji_2","gongji_3","baoji"};
			
			if(GameState.iCurrentCharacter == 1)
			{
			    fxStr = null;
			    fxStr = new string[] {"ffei_attact_01","ffei_attact_02","ffei_attact_03","ffei_baoji_fx"};		
			}
			else if(GameState.iCurrentCharacter == 2)
			{
			    fxStr = null;
			    fxStr = new string[] {"short_attact_01_fx","short_attact_02_fx","short_attact_03_fx","bobi_baoji_fx"};						
			}
			else if(GameState.iCurrentCharacter == 3)
			{
			    fxStr = null;
			    fxStr = new string[] {"xdd_attact_01","xdd_attact_02","xdd_attact_03","xdd_baoji_fx"};						
			}
			else if(GameState.iCurrentCharacter == 4)
			{
			    fxStr = null;
			    fxStr = new string[] {"FireStrikeEffect","FireStrikeEffect","FireStrikeEffect","crq_baoji_fx"};						
			}
			else if(GameState.iCurrentCharacter == 5)
			{
			    fxStr = null;
			    fxStr = new string[] {"wlw_attact_fx_001","wlw_attact_fx_001","wlw_attact_fx_002","wlw_baoji_fx"};						
			}
			
			// The effect is picked with the same index as the clip, e.g. animIdx 3 plays "short
			// attack01" with the fourth entry, the one ending in "baoji" for character 0.
			ShortAttackParticle(fxStr[animIdx], animIdx, GameState.iCurrentCharacter);
			
			animIdx += 1;
			// Wraps after the last entry: 3 becomes 0, giving the cycle 0,1,2,3,0.
			if(animIdx>animStr.Length-1){
				animIdx=0;
			}
		}
	}
	
	void ShortAttackParticle(string fxName, int idx, int characterId){
		// The effect comes from the "ParticlePool" pool and is placed at the model's world
		// position, so LoadCharacter's DespawnAll can clear it later.
		Transform particle = PoolManager.Pools["ParticlePool"].Spawn(fxName);
		particle.position = character.transform.position;
		// The whole effect hierarchy is given this widget's layer.
		SetLayerRecursively(particle.gameObject, gameObject.layer);
	}
	
	/// <summary>
	/// Depth-first; enumerating a Transform yields only its direct children, so recursion reaches
	/// every descendant.
	/// </summary>
	void SetLayerRecursively(GameObject root, int layer)
	{
		root.layer = layer;
		foreach(Transform child in root.transform){
			SetLayerRecursively(child.gameObject, layer);
		}
	}
}
