using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Obstacles, pickups and effects of a run, each built as its prefab holds it and touched as the
/// engine's physics does it: by the runner (a character prefab, tag "runner"), the ground or an animal.
/// </summary>
public class ObstacleTests : GameTest
{
	static GameObject SpawnRunner(string id = "Panda")
	{
		// The id is set first, because Awake of the new instance runs during Instantiate.
		Runner.id = id;
		return (GameObject)Object.Instantiate(Resources.Load("Characters/" + id));
	}

	static GameObject Tagged(string tag)
	{
		GameObject go = new GameObject(tag);
		// Unity throws when the tag is not defined; the object is named after its tag.
		go.tag = tag;
		return go;
	}

	static GameObject New(string name, Vector3 pos = default(Vector3), Component parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.position = pos;
		return go;
	}

	static void Touch(Component target, GameObject other)
	{
		// DontRequireReceiver lets objects without the handler ignore it. The frame that follows
		// lets Destroy, which Unity defers to the end of the frame, show in == null checks.
		target.gameObject.SendMessage("OnTriggerEnter", other.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
		EngineLoop.Frame();
	}

	static void Hit(Component target, GameObject other)
	{
		// Only the collider is set on this hand-made Collision.
		target.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = other.GetComponent<Collider>() }, SendMessageOptions.DontRequireReceiver);
		EngineLoop.Frame();
	}

	static void Near(float expected, float actual, float tolerance = 1e-3f)
	{
		Assert.InRange(actual, expected - tolerance, expected + tolerance);
	}

	[Theory]
	[InlineData("BearPill", "Panda_zzx", true)]
	[InlineData("CranePill", "Feifei", true)]
	[InlineData("DeerPill", "Slowpoke", true)]
	[InlineData("DeerPill", "Panda_bfx", false)]
	public void PillShowsOnlyForItsRunnersSpinsAndGoesWhenTaken(string pill, string id, bool shown)
	{
		GameObject runner = SpawnRunner(id);
		GameObject parent = New("pickup");
		GameObject go = New(pill, default(Vector3), parent.transform);
		go.GetComponent(pill); // the pill's script, as its prefab holds it
		EngineLoop.Run(1);
		Assert.Equal(shown, go.activeSelf);
		Assert.Equal(shown, parent.activeSelf);
		if (!shown) return;
		// After 1 s the pill has turned 50°, so it spins at 50° a second.
		Near(50, go.transform.localEulerAngles.y, 0.01f);
		Touch(go.transform, runner);
		// Taking the pill removes its parent with it.
		Assert.True(parent == null);
	}

	[Fact]
	public void LolipopTakenByRunnerGoesToWalletAndRunWithTheCharactersBonusAndIsReported()
	{
		// zzx at level 1: 5% more lollipops (one more for each 20 of a run) and 5% more score.
		GameState.iCurrentCharacter = 0;
		GameData.LolipopPerGame = 19;
		Lolipop lolipop = New("lolipop").AddComponent<Lolipop>();
		int wallet = GameData.LolipopNum;
		float gold = GameData.GoldSum;
		string got = null;
		GameEventManager.CoinEvent handler = (type, coin, count) => got = type + " " + coin.name + " " + count;
		GameEventManager.CollectCoin += handler;
		// A ground touch must do nothing; only the runner collects.
		Touch(lolipop, Tagged(TagManager.Ground));
		Assert.Null(got);
		Touch(lolipop, SpawnRunner());
		GameEventManager.CollectCoin -= handler;
		Assert.Equal(RewardItemAttribute.DT_REWARD_LOLIPOP + " lolipop 1", got);
		// Two lollipops: one for the pickup, plus one because it is the run's 20th (LolipopPerGame
		// 19→20).
		Assert.Equal(wallet + 2, GameData.LolipopNum);
		Assert.Equal(20, GameData.LolipopPerGame);
		// The pickup's 100 score plus zzx's 5% gives 100 × 1.05 = 105.
		Assert.Equal(gold + 105, GameData.GoldSum);
		Assert.True(lolipop == null);
	}

	[Fact]
	public void CandyGroupGivesItsBonusOnTheRunnerOnceItsCandiesAreTaken()
	{
		GameObject runner = SpawnRunner();
		CandyGroup group = New("candies").AddComponent<CandyGroup>();
		// coincount matches the two child lolipops. The one outside the group does not count
		// towards the bonus.
		group.coincount = 2;
		Lolipop a = New("a", default(Vector3), group).AddComponent<Lolipop>();
		Lolipop b = New("b", default(Vector3), group).AddComponent<Lolipop>();
		Lolipop elsewhere = New("elsewhere").AddComponent<Lolipop>();
		int lively = 0;
		GameEventManager.GameEvent handler = () => lively++;
		GameEventManager.InsertLivelyRun += handler;
		// This frame lets the new scripts start before the first touch.
		EngineLoop.Frame();
		Touch(elsewhere, runner);
		Touch(a, runner);
		Assert.Equal(0, lively);
		string log = Log(() => Touch(b, runner));
		GameEventManager.InsertLivelyRun -= handler;
		Assert.Equal(1, lively);
		Assert.Contains("play sfx_coin_bonus", log);
		// The bonus effect is parented to the runner at local zero.
		Assert.Equal(Vector3.zero, Obj("Panda(Clone)/bao(Clone)").transform.localPosition);
	}

	[Fact]
	public void BonusBoxesPulseInTwoAlternatingGroups()
	{
		BonusBoxes group = New("boxes").AddComponent<BonusBoxes>();
		group.boxes = new[] { New("b0", default(Vector3), group).transform, New("b1", default(Vector3), group).transform };
		EngineLoop.Run(0.5f);
		// At 0.5 s the first box is 5% larger and 0.01 higher while the second is 5% smaller and
		// 0.01 lower. By 1 s both are back.
		Near(1.05f, group.boxes[0].localScale.x);
		Near(0.01f, group.boxes[0].position.y);
		Near(0.95f, group.boxes[1].localScale.y);
		Near(-0.01f, group.boxes[1].position.y);
		EngineLoop.Run(0.5f);
		Near(1, group.boxes[0].localScale.z);
		Near(0, group.boxes[1].position.y);
	}

	[Fact]
	public void DeathGateOpensOnceAfterItsDelay()
	{
		DeathGate gate = New("gate").AddComponent<DeathGate>();
		gate.moveUp = New("up", default(Vector3), gate).transform;
		gate.moveDown = New("down", default(Vector3), gate).transform;
		gate.moveDuration = 0.5f;
		// A ground touch must not start the gate.
		Touch(gate, Tagged(TagManager.Ground));
		GameObject runner = SpawnRunner();
		Touch(gate, runner);
		EngineLoop.Run(0.4f);
		Assert.Equal(0, gate.moveUp.position.y);
		EngineLoop.Run(0.7f);
		// This second runner touch after opening must not move the parts again: each ends 1 unit
		// from where it started.
		Touch(gate, runner);
		EngineLoop.Run(1.2f);
		Assert.Equal(new Vector3(0, 1, 0), gate.moveUp.position);
		Assert.Equal(new Vector3(0, -1, 0), gate.moveDown.position);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void DesertStatueJittersAndLeavesViewWhenItTouchesGround(bool collision)
	{
		DesertStatue statue = New("statue", new Vector3(1, 2, 3)).AddComponent<DesertStatue>();
		EngineLoop.Frame();
		// The statue jitters along z by 0.001 on alternate frames.
		Near(2.999f, statue.transform.position.z, 1e-4f);
		EngineLoop.Frame();
		Near(3, statue.transform.position.z, 1e-4f);
		Action<string> touch = tag => { if (collision) Hit(statue, Tagged(tag)); else Touch(statue, Tagged(tag)); };
		touch(TagManager.Runner);
		// The runner leaves it in place. Ground lifts it 10000 up, out of view.
		Assert.Equal(2f, statue.transform.position.y);
		touch(TagManager.Ground);
		Assert.Equal(10002f, statue.transform.position.y);
	}

	[Fact]
	public void DestroyAnimationRemovesObjectOnceItsClipHasPlayed()
	{
		DestroyAnimation played = New("played").AddComponent<DestroyAnimation>();
		DestroyAnimation idle = New("idle").AddComponent<DestroyAnimation>();
		// Both share one clip but only one plays it. That one is gone between 0.9 and 1.1 s; the
		// idle one stays.
		played.targetAnim = idle.targetAnim = new AnimationClip { name = "boom" };
		played.animation.Play("boom");
		EngineLoop.Run(0.9f);
		Assert.True(played != null);
		EngineLoop.Run(0.2f);
		Assert.True(played == null);
		Assert.True(idle != null);
	}

	/// <summary>
	/// Time 0 waits for the particles: the restarted system started 0.3 s late, so the last ends at
	/// 0.3 + 1.0 = 1.3 s.
	/// </summary>
	[Theory]
	[InlineData(0f, false, 1.3f)]
	[InlineData(0f, true, 1.3f)]
	[InlineData(2f, false, 1.5f)]
	public void DestroyParticleEndsEffectWhenItsParticlesEndOrAfterItsTime(float time, bool justDisactive, float end)
	{
		DestroyParticle effect = New("effect").AddComponent<DestroyParticle>();
		effect.time = time;
		effect.justDisactive = justDisactive;
		// The list is left empty, and the effect still waits on its child systems.
		effect.particles = new ParticleSystem[0];
		New("sparks", default(Vector3), effect).AddComponent<ParticleSystem>();
		GameObject late = New("late sparks", default(Vector3), effect);
		late.AddComponent<ParticleSystem>();
		EngineLoop.Run(0.3f);
		late.SetActive(false);
		late.SetActive(true);	// restarted: it ends 0.3 s after the first
		EngineLoop.Run(end - 0.4f);
		Assert.True(effect != null && effect.gameObject.activeSelf);
		EngineLoop.Run(0.2f);
		// With justDisactive set the object only deactivates; otherwise it is destroyed.
		Assert.Equal(justDisactive, effect != null);
		Assert.False(effect != null && effect.gameObject.activeSelf);
	}

	[Fact]
	public void DropPlatformShakesThenSinksWhenRunnerStepsOn()
	{
		DropPlatform platform = New("platform", new Vector3(3, 1, 0)).AddComponent<DropPlatform>();
		Touch(platform, SpawnRunner());
		EngineLoop.Run(0.2f);
		// It holds its height for the first 0.2 s while shaking.
		Assert.Equal(1, platform.transform.position.y);
		EngineLoop.Run(1.1f);
		// It ends 3 units below where it started.
		Assert.Equal(new Vector3(3, -2, 0), platform.transform.position);
		Assert.True(platform.animation.IsPlaying("shake"));
	}

	[Fact]
	public void FloatMoveRoadShowsItsRoadAndSlidesItWhenRunnerEnters()
	{
		FloatMoveRoad mover = New("mover").AddComponent<FloatMoveRoad>();
		mover.road = New("road", new Vector3(1, 0, 0), mover);
		mover.road.SetActive(false);
		mover.deltaDist = new Vector3(2, 1, 0);
		EngineLoop.Frame();
		Touch(mover, SpawnRunner());
		Assert.True(mover.road.activeSelf);
		EngineLoop.Run(0.6f);
		// The road slides by deltaDist: (1,0,0) + (2,1,0) = (3,1,0) within 0.6 s.
		Assert.Equal(new Vector3(3, 1, 0), mover.road.transform.position);
	}

	[Fact]
	public void FloatUpRoadHidesItsRoadBelowAndRaisesItWhenRunnerEnters()
	{
		FloatUpRoad riser = New("riser").AddComponent<FloatUpRoad>();
		riser.road = New("road", new Vector3(1, 2, 0), riser);
		EngineLoop.Frame();
		Assert.False(riser.road.activeSelf);
		// The road is hidden 1 unit below its place and rises back to it once the runner enters.
		Assert.Equal(new Vector3(1, 1, 0), riser.road.transform.position);
		Touch(riser, SpawnRunner());
		Assert.True(riser.road.activeSelf);
		EngineLoop.Run(0.6f);
		Assert.Equal(new Vector3(1, 2, 0), riser.road.transform.position);
	}

	[Fact]
	public void FloatPropGroupBobsItsLolipopsOneAfterAnother()
	{
		FloatPropGroup group = New("props").AddComponent<FloatPropGroup>();
		Transform[] props = Enumerable.Range(0, 3).Select(i => New("p" + i, new Vector3(i, 0, 0), group).AddComponent<Lolipop>().transform).ToArray();
		EngineLoop.Run(0.5f);
		// Each prop lags the one before it. At 0.5 s the heights are 0.05, 0.04, 0.03; at 1.5 s
		// they are 0.05, 0.06, 0.07. x never moves.
		for (int i = 0; i < 3; i++) Near(0.05f - 0.01f * i, props[i].position.y, 0.004f);
		EngineLoop.Run(1);
		for (int i = 0; i < 3; i++) Near(0.05f + 0.01f * i, props[i].position.y, 0.004f);
		Assert.Equal(2, props[2].position.x);
	}

	[Fact]
	public void FlyingItemFliesRightFromItsPlaceBobbingAndEasingToSpeedOne()
	{
		FlyingItem bird = New("bird", new Vector3(5, 2, 0)).AddComponent<FlyingItem>();
		bird.speed = 2;
		bird.amplitude = 0.1f;
		bird.omega = 1;
		EngineLoop.Run(3);
		float x = bird.transform.position.x;
		// It starts at speed 2 and eases to 1, so 3 s cover between 4 and 6 units, and each second
		// after that covers 1.
		Assert.InRange(x, 9f, 11f);
		EngineLoop.Run(1);
		Near(x + 1, bird.transform.position.x);
		Assert.InRange(bird.transform.position.y, 1.7f, 2.3f);
		Assert.True(bird.animation.IsPlaying("fly"));
	}

	[Fact]
	public void GoldProducerPutsOneOfItsGoldsOrRemovesItself()
	{
		Transform[] golds = { ((GameObject)Resources.Load("Gold/g0")).transform, ((GameObject)Resources.Load("Gold/g1")).transform };
		// Keeping or removing is random; 60 producers make both outcomes near certain, hence the
		// range 1 to 59.
		GoldProducer[] producers = Enumerable.Range(0, 60).Select(i => New("producer", new Vector3(i, 1, 0)).AddComponent<GoldProducer>()).ToArray();
		foreach (GoldProducer p in producers) p.prefabs = golds;
		EngineLoop.Frame();
		GoldProducer[] kept = producers.Where(p => p != null).ToArray();
		Assert.InRange(kept.Length, 1, 59);
		foreach (GoldProducer p in kept)
		{
			Transform gold = p.transform.GetChild(0);
			Assert.Contains(gold.name, new[] { "g0(Clone)", "g1(Clone)" });
			Assert.Equal(Vector3.zero, gold.localPosition);
		}
	}

	[Fact]
	public void ObstacleProducerPutsOneOfItsObstaclesLoweringTheSecondAndSeventh()
	{
		GameObject[] obstacles = Enumerable.Range(0, 7).Select(i => (GameObject)Resources.Load("Obstacles/o" + i)).ToArray();
		ObstacleProducer[] producers = Enumerable.Range(0, 40).Select(i => New("producer", new Vector3(i, 1, 0)).AddComponent<ObstacleProducer>()).ToArray();
		foreach (ObstacleProducer p in producers) p.objects = obstacles;
		EngineLoop.Frame();
		foreach (ObstacleProducer p in producers)
		{
			Transform o = p.transform.GetChild(0);
			// Obstacles o1 and o6 (the second and seventh) sit 0.1 lower; all the others sit at 0.
			Assert.Equal(o.name == "o1(Clone)" || o.name == "o6(Clone)" ? -0.1f : 0f, o.localPosition.y);
		}
	}

	[Fact]
	public void MissleGroupWarnsThenLaunchesItsMissilesOneAfterAnother()
	{
		Load("EndlessScene");
		GameObject go = New("missles");
		// While the object is inactive Awake has not run, so the fields set here are in place when
		// it does.
		go.SetActive(false);
		MissleGroup group = go.AddComponent<MissleGroup>();
		group.misslePrefab = (GameObject)Resources.Load("Obstacles/missle");
		group.misslecount = 3;
		group.misslemodes = new[] { Missle.MODE_LOW, Missle.MODE_HIGH, Missle.MODE_SHIGH };
		group.interval = 0.5f;
		group.moveSpeed = 2;
		group.bShowWarning = true;
		go.SetActive(true);
		string log = Log(() => Touch(group, GameObject.FindWithTag(TagManager.Runner)));
		Assert.Contains("play sfx_warning", log);
		Assert.Equal(new Vector3(500, 500, 500), Obj("UI Root/warning(Clone)").transform.localScale);
		EngineLoop.Run(1.4f);
		Assert.Equal(0, group.transform.childCount);
		EngineLoop.Run(0.85f);
		Transform[] m = group.GetComponentsInChildren<Missle>().Select(x => x.transform).ToArray();
		// Heights follow the three modes. The first missile is already moving left, and the second
		// was just launched at x 0.
		Assert.Equal(new[] { 0f, 0.4f, 0.6f }, m.Select(x => (float)Math.Round(x.localPosition.y, 3)));
		Assert.True(m[0].position.x < 0);
		Assert.Equal(0, m[1].position.x);
		EngineLoop.Run(1);
		// The spacing is interval × speed = 0.5 × 2 = 1 unit.
		Near(1, m[1].position.x - m[0].position.x, 0.07f);
		Near(1, m[2].position.x - m[1].position.x, 0.07f);
	}

	[Theory]
	[InlineData("RoadBlock", "baozha(Clone)")]
	[InlineData("Missle", "ParticlePool/baozha")]
	[InlineData("SimpleMonster", "ParticlePool/baozha")]
	[InlineData("Roach", null)]
	public void BlockHitExplodesAtItsFrontAndGoes(string script, string explosion)
	{
		GameObject block = New("block", new Vector3(2, 0, 0));
		block.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
		block.GetComponent(script);
		EngineLoop.Frame();
		string log = Log(() => Call("block", "HandleDestroyBlock"));
		// A Roach is not destroyed and gives no explosion; the other blocks go and explode at
		// their front.
		Assert.Equal(explosion == null, block != null);
		Assert.Equal(explosion != null, log.Contains("play sfx_explosion"));
		if (explosion != null) Assert.Equal(new Vector3(2, 0.1f, -0.5f), Obj(explosion).transform.position);
	}

	[Fact]
	public void OilTankHitByRunnerExplodesAndGoesAfterItsClip()
	{
		GameObject go = New("tank", new Vector3(4, 0, 0));
		BoxCollider box = go.AddComponent<BoxCollider>();
		OilTank tank = go.AddComponent<OilTank>();
		EngineLoop.Frame();
		Hit(tank, Tagged(TagManager.Ground));
		// A ground hit must change nothing.
		Assert.True(box.enabled);
		string log = Log(() => Hit(tank, SpawnRunner()));
		// The box is disabled at once on the runner's hit, so no further collision comes from it.
		Assert.False(box.enabled);
		Assert.Contains("play sfx_explosion", log);
		Assert.Equal(new Vector3(4, 0, -0.5f), Obj("baozha(Clone)").transform.position);
		Assert.True(tank.animation.IsPlaying("bomb"));
		// The tank goes between 0.7 and 0.9 s after the hit.
		EngineLoop.Run(0.7f);
		Assert.True(tank != null);
		EngineLoop.Run(0.2f);
		Assert.True(tank == null);
	}

	[Fact]
	public void RebornLightBurstsOnTheRunnerWhenItLands()
	{
		GameObject runner = SpawnRunner();
		runner.transform.position = new Vector3(3, 1, 0);
		RebornLight light = New("plane_guangsu", default(Vector3), runner.transform).AddComponent<RebornLight>();
		light.runner = runner.transform;
		Touch(light, runner);
		Assert.True(light != null);
		Touch(light, Tagged(TagManager.Ground));
		// Only the ground touch bursts it; the runner's touch does not.
		Assert.True(light == null);
		// The burst sits at the runner's position offset by (0.1, 0.1, 0).
		Assert.Equal(new Vector3(3.1f, 1.1f, 0), Obj("Panda(Clone)/luodi_baozha(Clone)").transform.position);
	}

	[Fact]
	public void RoachCrawlsToItsPointAndStays()
	{
		Roach roach = New("roach", new Vector3(2, 0, 0)).AddComponent<Roach>();
		EngineLoop.Frame();
		roach.StartMoving(Vector3.zero, 2);
		EngineLoop.Run(0.5f);
		// 2 units at speed 2 put it halfway at 0.5 s, there by 1 s, and then it stays.
		Near(1, roach.transform.position.x, 0.01f);
		EngineLoop.Run(1);
		Assert.Equal(Vector3.zero, roach.transform.position);
		Assert.True(roach.animation.IsPlaying("run"));
	}

	[Fact]
	public void MonsterWalksAtTheRunnerOnceItIsInRange()
	{
		SimpleMonster monster = New("monster", new Vector3(5, 0, 0)).AddComponent<SimpleMonster>();
		monster.moveForward = true;
		EngineLoop.Run(0.5f);
		// Before the runner is in range it does not move.
		Assert.Equal(5, monster.transform.position.x);
		Touch(monster, SpawnRunner());
		Assert.True(monster.animation.IsPlaying("run"));
		float x = monster.transform.position.x;
		EngineLoop.Run(1);
		// It walks toward −x at 0.5 units a second.
		Near(x - 0.5f, monster.transform.position.x, 0.011f);
	}

	[Theory]
	[InlineData("Deer")]
	[InlineData("Monkey")]
	public void MonsterTouchedByAnAnimalIsAmazedTurnsAndRunsAway(string animal)
	{
		SimpleMonster monster = New("monster", new Vector3(5, 0, 0)).AddComponent<SimpleMonster>();
		GameObject mark = New("amazed", default(Vector3), monster);
		mark.SetActive(false);
		mark.AddComponent<AmazedMark>();
		monster.amazedMark = mark;
		EngineLoop.Frame();
		Touch(monster, Tagged(animal));
		EngineLoop.Run(0.4f);
		// The mark shows by 0.4 s and is hidden again by 0.6 s.
		Assert.True(mark.activeSelf);
		EngineLoop.Run(0.2f);
		Assert.False(mark.activeSelf);
		EngineLoop.Run(0.35f);
		// By 0.95 s it has turned to 90° and then runs toward +x at 0.5 units a second.
		Near(90, monster.transform.localEulerAngles.y, 0.01f);
		float x = monster.transform.position.x;
		EngineLoop.Run(1);
		Near(x + 0.5f, monster.transform.position.x, 0.011f);
	}

	[Fact]
	public void BuildingLinesUpItsBuildingsSideBySide()
	{
		Building street = New("street").AddComponent<Building>();
		street.count = 7;
		street.space = 1;
		street.isThirdPartyBuilding = true;
		street.defaultIds = new int[0];
		Building given = New("given").AddComponent<Building>();
		given.count = 2;
		given.defaultIds = new[] { 4, 0 };
		EngineLoop.Frame();
		Transform[] built = street.transform.Cast<Transform>().ToArray();
		Assert.Equal(Enumerable.Range(1, 7).Select(i => "xBuilding" + i + "(Clone)"), built.Select(t => t.name).OrderBy(n => n));
		// Buildings come in random order, so names are sorted; positions are spaced by space = 1.
		Assert.Equal(new float[] { 0, 1, 2, 3, 4, 5, 6 }, built.Select(t => t.localPosition.x));
		// Given ids are used in order, and id n builds zBuilding(n + 1): 4→5, 0→1.
		Assert.Equal(new[] { "zBuilding5(Clone)", "zBuilding1(Clone)" }, given.transform.Cast<Transform>().Select(t => t.name));
	}

	[Fact]
	public void ScrollPictureScrollsItsTextureAsTheCameraTravelsOnceEnabled()
	{
		GameObject camera = New("Main Camera");
		ScrollPicture picture = New("far", default(Vector3), camera.transform).AddComponent<ScrollPicture>();
		picture.enabled = false;
		camera.transform.position = new Vector3(10, 0, 0);
		EngineLoop.Frame();
		picture.enabled = true;
		camera.transform.position = new Vector3(30, 0, 0);
		EngineLoop.Frame();
		// Only travel while enabled counts: 20 units gives 0.2, which is 0.01 per unit. The first
		// 10 units, made while disabled, add nothing.
		Near(0.2f, picture.GetComponent<Renderer>().material.mainTextureOffset.x);
	}
}
