/*
 * Drives level scenes frame by frame through EngineHost and checks gameplay: player movement and
 * slow motion, weapon pickups and levels, laser damage, enemy paths and firing choices, boss
 * damage stages, supply drops, ground enemies and the scrolling map. Each test starts from Load,
 * from Quiet (level 1 with no waves of its own) or from Map (a world rebuilt from scratch). It
 * then advances time with S and reads component state. Spawn, Pick and Mouse inject events. Fly
 * and Near turn a flight into a list of positions and check which points it passed.
 */
using System.Collections.Generic;
using System.Linq;
using DarkTonic.CoreGameKit;
using DarkTonic.MasterAudio;
using DG.Tweening;
using ICode;
using PathologicalGames;
using Thinksquirrel.CShake;
using UnityEngine;
using Xunit;
using static BossState;
using static EnemyType;
using static Supply_type;

public class LevelTests : EngineTest
{
	/// <summary>
	/// Time in these tests is counted in frames: at the 1/60 s frame time that MenuTests restores,
	/// S(60) is one second of play.
	/// </summary>
	static void S(int n) { EngineHost.Step(n); }
	/// <summary>
	/// Everything lives on the y = 0 plane, so tests give only x and z; the returned transform is
	/// the pooled clone, not the prefab.
	/// </summary>
	static Transform Spawn(GameObject p, float x, float z) { return PoolBoss.SpawnInPool(p.transform, new Vector3(x, 0, z), Quaternion.identity); }
	/// <summary>
	/// Converts a ground point to screen space through the main camera, so a press aims at a world
	/// position whatever the camera angle; on = false releases the pointer at that point.
	/// </summary>
	static void Mouse(bool on, float x, float z) { EngineHost.SetMouse(on, Camera.main.WorldToScreenPoint(new Vector3(x, 0, z))); }
	/// <summary>
	/// Transform.Find returns null for a missing child, so a misspelt name throws here rather than
	/// reading as inactive.
	/// </summary>
	static bool On(Component c, string n) { return c.transform.Find(n).gameObject.activeSelf; }
	/// <summary>
	/// A child that is active but whose UbhShotCtrl is still waiting to start counts as not firing.
	/// </summary>
	static bool Fires(Component c, string n) { return On(c, n) && c.transform.Find(n).GetComponent<UbhShotCtrl>().shooting; }
	static int Count<T>() where T : Object { return Object.FindObjectsOfType<T>().Length; }
	/// <summary>
	/// GetComponentsInChildren includes the pool's own transform, hence the minus one; only active
	/// children are counted.
	/// </summary>
	static int Booms() { return Find<SpawnPool>().GetComponentsInChildren<Transform>().Length - 1; }
	/// <summary>
	/// The match is a 0.3 square on x and z, not a circle, and y is ignored: (3.2, 0, 7.8) is near
	/// (3, 8).
	/// </summary>
	static bool Near(IEnumerable<Vector3> l, float x, float z) { return l.Any(p => Mathf.Abs(p.x - x) < .3f && Mathf.Abs(p.z - z) < .3f); }
	/// <summary>
	/// The waypoints come in x, z pairs, so xz must have even length. An odd count reads past the
	/// end on its last value. With no pairs the path is empty and serves only as a parent for stage
	/// paths.
	/// </summary>
	static DOTweenPath P(string n, Transform parent, params float[] xz)
	{
		var p = Scenes.Add<DOTweenPath>(n, parent);
		for (int i = 0; i < xz.Length; i += 2) p.wps.Add(new Vector3(xz[i], 0, xz[i + 1]));
		return p;
	}
	/// <summary>
	/// The position is recorded before each step. The list length is therefore the number of frames
	/// the object stayed active, capped at max (900 frames = 15 s). The last entry is its final
	/// active position.
	/// </summary>
	static List<Vector3> Fly(Transform t, int max = 900)
	{
		var l = new List<Vector3>();
		while (t.gameObject.activeSelf && l.Count < max) { l.Add(t.position); S(1); }
		return l;
	}
	// Level 1 with its waves held, for the enemies a test spawns itself.
	static MovePathControllerByDOTween Quiet()
	{
		Load("level1");
		Find<WaveSyncroPrefabSpawner>().gameObject.SetActive(false);
		// Enemies spawned before the spawner was held are returned to the pool, so counts and
		// targets include only what the test spawns.
		foreach (var e in Object.FindObjectsOfType<EnemyDefinition>()) PoolBoss.Despawn(e.transform);
		return Find<MovePathControllerByDOTween>();
	}
	/// <summary>
	/// Sends the trigger message straight to the pickup with the player's collider, so it is
	/// collected without any physics contact.
	/// </summary>
	static void Pick(GameObject s) { Spawn(s, 0, 8).SendMessage("OnTriggerEnter", Find<PlayerController>().GetComponent<Collider>()); }

	[Fact]
	public void FlyingThePlane()
	{
		// The first two seconds let the intro finish; Weapons shows firing only begins between
		// frames 115 and 125.
		Load("level1"); S(120);
		var pc = Find<PlayerController>();
		var t = pc.transform;
		var bg = Find<GameUIController>().cullingBG.GetComponent<UISprite>();
		var set = Find<GameUIController>().settingPanel.GetComponent<SettingController>();
		// A press at z = 4 settles the plane at z = 8, four units further along z than the
		// pointer.
		Mouse(true, 0, 4); S(30);
		Assert.Equal(8, t.position.z, 3);
		Mouse(true, 3, 4); S(10);
		// Unity reports angles as 0..360, so 290..330 is a roll of −30 to −70 degrees while the
		// plane moves sideways.
		Assert.InRange(pc.playerPlane.eulerAngles.z, 290, 330);
		S(110);
		Assert.Equal(3, t.position.x, 1);
		Mouse(true, 30, -30); S(120);
		// A press far off screen leaves the plane at (5, 0, −5), the corner of the area it is held
		// within.
		Assert.Equal(new Vector3(5, 0, -5), t.position);
		Mouse(false, 30, -30); S(1);
		// Releasing the pointer drops the game into slow motion at time scale 0.2.
		Assert.Equal(.2f, Time.timeScale);
		// After switching to relative control, holding at the origin for 150 frames restores time
		// scale 1, hides the culling background and brings the plane to the origin. Releasing
		// fades the background back to alpha 1 within 40 frames.
		set.RelativeCtrlButton();
		Mouse(true, 0, 0); S(150);
		Assert.True(Time.timeScale == 1 && bg.alpha == 0 && t.position.magnitude < .1f);
		Mouse(false, 0, 0); S(40);
		Assert.Equal(1, bg.alpha);
		// Skips the first flame; the rest give their Z size multiplier.
		float[] Flames() => pc.flames.Skip(1).Select(f => f.main.startSizeZMultiplier).ToArray();
		Mouse(true, 0, -3); S(1);
		// Moving toward −z lights all eight remaining flames: the first two at 1.2, the rest at
		// 1.8.
		Assert.Equal(new[] { 1.2f, 1.2f, 1.8f, 1.8f, 1.8f, 1.8f, 1.8f, 1.8f }, Flames());
		S(60);
		Mouse(true, -3, -3); S(1);
		// Skip(2) leaves six flames. Moving toward −x keeps the first three at 1.8 and sets the
		// last three to 0; moving toward +x mirrors that.
		Assert.Equal(new[] { 1.8f, 1.8f, 1.8f, 0, 0, 0 }, Flames().Skip(2));
		Mouse(true, 3, -3); S(1);
		Assert.Equal(new[] { 0, 0, 0, 1.8f, 1.8f, 1.8f }, Flames().Skip(2));
	}

	[Fact]
	public void Weapons()
	{
		// BulletType 1 makes Sharp the starting weapon for this load.
		PlayerPrefs.SetInt("BulletType", 1);
		Load("level1");
		var p = Find<PlayerBulletController>();
		var g = Find<GameUIController>();
		S(115);
		Assert.False(p.isShotting || On(p, "Sharp0"));
		S(10);
		Assert.True(Fires(p, "Sharp0"));
		// A laser pickup swaps Sharp0 for Laser0 at the same level.
		Pick(Scenes.LaserSupply); S(2);
		Assert.True(On(p, "Laser0") && !On(p, "Sharp0"));
		Pick(Scenes.BombSupply);
		// A bomb pickup adds a second entry to boomList.
		Assert.Equal(new[] { 1, 1 }, Find<GameController>().boomList);
		Pick(Scenes.TopSupply); S(2);
		// The top pickup jumps the laser to level 2 and also starts homing missile 1.
		Assert.True(On(p, "Laser2") && Fires(p, "homingmissle1"));
		p.stopShoot();
		Assert.False(On(p, "Laser2") || On(p, "homingmissle1"));
		// The debug change goes from Laser2 to Scattering0, so the level drops back to 0 on a
		// change of type.
		g.Debug_changeBulletButton(); S(2);
		Assert.True(Fires(p, "Scattering0"));
		g.Debug_UpgradeBullet(); S(2);
		Assert.True(Fires(p, "Scattering1") && !On(p, "Scattering0"));
		g.Debug_DegreadeBullet(); S(2);
		Assert.True(Fires(p, "Scattering0") && !On(p, "Scattering1"));
	}

	[Fact] // pickups: same type raises, other type keeps the level, top maxes; missile none → switch
	public void WeaponPickupRules()
	{
		Load("level1"); S(125);
		var p = Find<PlayerBulletController>();
		// Applies one pickup, waits two frames, then asserts that the named child fires; the name
		// doubles as the failure message.
		void Up(Supply_type t, int kind, string on) { p.UpLevelPlayerBullet(t, kind); S(2); Assert.True(Fires(p, on), on); }
		// With no BulletType set, the start weapon is Scattering0, so the same type raises it to
		// 1.
		Up(Supply_bullet, 0, "Scattering1");
		Up(Supply_bullet, 1, "Sharp1");
		Up(Supply_missle, 0, "homingmissle0");
		Up(Supply_missle, 0, "homingmissle1");
		// A second missile kind keeps the missile level (1) and removes homing missile 1, as the
		// next assert checks.
		Up(Supply_missle, 1, "missle1");
		Assert.False(On(p, "homingmissle1") || On(p, "Scattering1"));
		Up(Supply_weaponTop, 0, "Sharp2");
		Up(Supply_bullet, 1, "Sharp2");
		// The level already at Sharp2 stays there, while bulletLevel reads 3: the child suffix is
		// bulletLevel − 1.
		Assert.Equal(3, p.bulletLevel);
	}

	[Fact]
	public void Laser()
	{
		// BulletType 2 starts with the laser.
		PlayerPrefs.SetInt("BulletType", 2);
		Quiet(); S(125);
		var near = Spawn(Scenes.SmallPlane, 2, 0).GetComponent<Killable>();
		var far = Spawn(Scenes.SmallPlane, -5, 0).GetComponent<Killable>();
		S(2);
		// After two frames the plane at x = 2 has lost 5 of its 20 HP, and the one at x = −5, out
		// of reach, has lost none.
		Assert.Equal(new[] { 15, 20 }, new[] { near.currentHitPoints, far.currentHitPoints });
		var arc = Find<ArcReactor_Arc>();
		// The arc's fourth shape point follows the current target, also after the target is moved.
		Assert.Equal(near.transform.position, arc.shapePoints[3]);
		near.transform.position = new Vector3(1, 0, -2); S(2);
		Assert.Equal(near.transform.position, arc.shapePoints[3]);
		// A press and release enters slow motion; the next two frames then take exactly one point.
		Mouse(true, 0, 8); S(1);
		Mouse(false, 0, 8); S(1);
		int hp = near.currentHitPoints;
		S(2);
		Assert.Equal(hp - 1, near.currentHitPoints);
	}

	[Fact] // laser: reach |dx| < 4; slow-motion damage set on entering it, at least 1
	public void LaserReachAndSlowMotionDamage()
	{
		Quiet();
		var laser = Find<PlayerBulletController>().transform.Find("Laser0").GetComponent<MyLaser>();
		// Laser reach is |dx| < 4, so 3.9 is hit and −4 is not.
		var a = Spawn(Scenes.SmallPlane, 3.9f, 0);
		var b = Spawn(Scenes.SmallPlane, -4, 0);
		var hp = new List<int>();
		foreach (var scale in new[] { 1, .1f, .5f, 1, .5f })
		{
			Time.timeScale = scale;
			laser.checkBullet(new List<Transform> { a, b });
			hp.Add(a.GetComponent<Killable>().currentHitPoints);
		}
		// Trace from 20 HP. Scale 1 deals 5 (15). Entering 0.1 sets the damage to max(1, 0.5) = 1
		// (14). Staying in slow motion at 0.5 keeps 1 (13). Scale 1 deals 5 again (8). Entering
		// 0.5 sets 2.5, taken as 2 (6).
		Assert.Equal(new[] { 15, 14, 13, 8, 6 }, hp);
		Assert.Equal(20, b.GetComponent<Killable>().currentHitPoints);
	}

	[Fact]
	public void EnemyFlight()
	{
		Load("level1");
		// The first SmallPlane the level 1 wave spawned, flying its own scripted path.
		var e = PoolBoss.PoolItemInfoByName("SmallPlane").SpawnedClones[0];
		var body = e.GetComponent<EnemyDefinition>().ChildTransform;
		float bank = 0, last = 0;
		var l = new List<Vector3>();
		// Euler z above 180 is turned negative so that bank is the largest signed roll; last keeps
		// the roll on the final active frame.
		while (e.gameObject.activeSelf && l.Count < 900) { l.Add(e.position); last = body.localRotation.eulerAngles.z; bank = Mathf.Max(bank, last = last > 180 ? last - 360 : last); S(1); }
		Assert.True(Near(l, -3, -10) && Near(l, 0, 0) && Near(l, 3, 8) && Near(l, 3, 16));
		// 500..560 frames is about 8.3 to 9.3 seconds on screen.
		Assert.InRange(l.Count, 500, 560);
		Assert.InRange(bank, 45, 50.1f);
		Assert.Equal(0, last, 2);
		// The last step's length times 60 frames gives the cruise speed, 4 units per second.
		Assert.Equal(4, (l[^1] - l[^2]).magnitude * 60, 2);
	}

	[Fact] // scripted paths: 30 HP, random exit, then the state machine
	public void ScriptedPathHandOver()
	{
		Load("level1");
		var mp = Find<MovePathControllerByDOTween>();
		// The state machine is added to the prefab before spawning, so the pooled clone carries
		// it.
		Scenes.SmallPlane.AddComponent<ICodeBehaviour>().stateMachine = new StateMachine { Nodes = { new State { Name = "Idle" }, new State { Name = "AI" } } };
		mp.SmallEnemyPaths = new[] { P("EnemyPath1_1_1", null, 0, -10, 0, -5), P("Leave", null, 5, -10, 8, -20) };
		var e = Spawn(Scenes.SmallPlane, 0, -14);
		var ai = e.GetComponent<ICodeBehaviour>();
		mp.StartMove(SMALLPLANE, e, 1); S(200);
		// At the end of the path the plane has 30 HP and the machine has moved to AI, about where
		// the path ends at (0, −5).
		Assert.True(e.GetComponent<Killable>().hitPoints.Value == 30 && ai.ActiveNode.Name == "AI");
		Assert.InRange(e.position.x, 0, 2);
		Assert.InRange(e.position.z, -7, -5);
		Assert.False(On(e, "SmallShot0"));
		// The shot starts after a delay, so 70 frames are waited before checking.
		ai.SendEvent("EnemyShot", null); S(70);
		Assert.True(Fires(e, "SmallShot0"));
		S(300);
		// "leave" sends the plane along the Leave path's points. It despawns at the end, and the
		// machine returns to Idle.
		ai.SendEvent("leave", null);
		var l = Fly(e);
		Assert.True(Near(l, 5, -10) && Near(l, 8, -20) && !e.gameObject.activeSelf);
		Assert.Equal("Idle", ai.ActiveNode.Name);
	}

	[Fact] // middle plane stages, boss entry/loop/music, satellite
	public void MiddleBossSatelliteFlights()
	{
		var mp = Quiet();
		// An empty parent path whose children S1..S4 are the middle plane's stages.
		var m = P("Middle", null);
		P("S1", m.transform, 0, -10);
		P("S2", m.transform, 4, -10, -4, -10, -4, -6);
		P("S3", m.transform, -4, 0);
		P("S4", m.transform, -4, 10);
		mp.MiddleEnemyPaths = new[] { m };
		var e = Spawn(Scenes.SmallPlane, 0, -14);
		e.GetComponent<EnemyDefinition>().enmeyType = MIDDLEPLANE;
		mp.StartMove(MIDDLEPLANE, e, 0);
		// Within 150 frames it has passed S2's points and fires one of its two middle patterns.
		var l = Fly(e, 150);
		Assert.True(Near(l, 4, -10) && Near(l, -4, -10));
		Assert.True(Fires(e, "MiddleShot0") || Fires(e, "MiddleShot1"));
		l = Fly(e);
		// The remaining stages take under 120 frames, and the shots stop once they are done.
		Assert.True(Near(l, -4, -6) && Near(l, -4, 0) && Near(l, -4, 10) && l.Count < 120);
		Assert.False(On(e, "MiddleShot0") || On(e, "MiddleShot1"));

		var boss = Spawn(Scenes.Boss, 0, -14);
		mp.StartMove(BOSS, boss, 0);
		l = Fly(boss, 600);
		// The boss is still active at the 600-frame cap. After frame 80 it stays between z −8 and
		// −7, and it swings to x = 2 in the later frames.
		Assert.True(l.Count == 600 && Near(l, 0, -7) && Near(l, 0, -8) && Near(l.Skip(400), 2, -7));
		Assert.True(l.Skip(80).All(p => p.z > -8.01f && p.z < -6.99f));
		Assert.True(MasterAudio.playlistClip == "boss" && Fires(boss, "BossShot0"));

		var sat = Spawn(Scenes.Satellite, 2, -12);
		// With no path the satellite flies on from (2, −12) with x unchanged and despawns once z
		// reaches about −6.
		sat.GetComponent<EnemyDefinition>().StartMove(null, false, 0);
		var end = Fly(sat).Last();
		Assert.True(!sat.gameObject.activeSelf && end.x == 2 && end.z > -6.1f && end.z <= -6);
	}

	[Fact]
	public void EnemyFire()
	{
		Quiet();
		var c = Spawn(Scenes.SmallPlane, 0, -5).GetComponent<EnemyBulletChoice>();
		c.ChoiceShot(0, SMALLPLANE);
		c.ChoiceShot(2, BOSS);
		// Each ChoiceShot starts its pattern after a delay between 55 and 65 frames; the middle
		// plane picks exactly one of its two patterns.
		c.ChoiceShot(0, MIDDLEPLANE); S(55);
		Assert.False(On(c, "SmallShot0") || On(c, "BossShot2"));
		S(10);
		Assert.True(Fires(c, "SmallShot0") && Fires(c, "BossShot2"));
		Assert.True(Fires(c, "MiddleShot0") ^ Fires(c, "MiddleShot1"));
		c.ChoiceShot(1, BOSS);
		// A new boss choice turns the previous boss pattern off at once, before its own delay
		// ends.
		Assert.False(On(c, "BossShot2"));
		S(65);
		Assert.True(Fires(c, "BossShot1"));
		foreach (var t in new[] { SMALLPLANE, MIDDLEPLANE, BOSS }) c.stopShoot(t);
		Assert.DoesNotContain(c.GetComponentsInChildren<UbhShotCtrl>(true), s => s.gameObject.activeSelf || s.shooting);
		// Cancelling before the delay ends: BossShot1 never appears after BossShot3 is chosen, and
		// stopShoot stops SmallShot0 from ever starting.
		c.ChoiceShot(0, SMALLPLANE);
		c.ChoiceShot(1, BOSS); S(30);
		c.ChoiceShot(3, BOSS);
		c.stopShoot(SMALLPLANE); S(65);
		Assert.True(!On(c, "SmallShot0") && !On(c, "BossShot1") && Fires(c, "BossShot3"));
	}

	[Fact] // small odds: slot 0 = no shot, slot n = pattern n-1; boss wrap
	public void SmallOddsAndBossWrap()
	{
		Quiet();
		var c = Spawn(Scenes.SmallPlane, 0, -5).GetComponent<EnemyBulletChoice>();
		// Slot 0 takes all the weight, so 20 tries never start a small shot.
		c.smallProbability = new[] { 100, 0 };
		for (int i = 0; i < 20; i++) c.ChoiceShot(1, SMALLPLANE);
		// Boss patterns run 0..3, so index 4 wraps to BossShot0.
		c.ChoiceShot(4, BOSS); S(65);
		Assert.False(On(c, "SmallShot0") || On(c, "SmallShot1"));
		Assert.True(Fires(c, "BossShot0"));
		// Slot 2 holds all the weight, which starts pattern 1, SmallShot1.
		c.smallProbability = new[] { 0, 0, 100 };
		for (int i = 0; i < 5; i++) c.ChoiceShot(1, SMALLPLANE);
		c.ChoiceShot(3, BOSS); S(65);
		Assert.True(Fires(c, "SmallShot1") && !On(c, "SmallShot0") && Fires(c, "BossShot3") && !On(c, "BossShot0"));
	}

	[Fact]
	public void EnemyHitAndDeath()
	{
		var mp = Quiet();
		var ekl = Scenes.Boss.GetComponent<EnemyKillableListener>();
		// These textures are read from the prefab so they can be compared with the clone's
		// materials.
		Texture blink = ekl.blinkTexture, broken = ekl.brokenMat;
		var b = Spawn(Scenes.Boss, 0, -14);
		mp.StartMove(BOSS, b, 0); S(200);
		var k = b.GetComponent<Killable>();
		var ed = b.GetComponent<EnemyDefinition>();
		var parts = b.GetComponent<EnemyKillableListener>().plane_parts;
		var mats = parts.Select(p => p.GetComponent<Renderer>().materials).ToArray();
		var skin = mats[0][1].mainTexture;
		// The baseline, as the kill count persists in GameDataManager across tests in a run.
		int kills = GameDataManager.Instance.getKillEnemiesCount();
		k.TakeDamage(50);
		// The first 50 damage flashes the blink texture and cracks the first part. It moves the
		// boss to stage 2, shakes the camera once and drops one supply.
		Assert.True(mats[0][1].mainTexture == blink && mats[0][0].mainTexture == broken && ed.bossState == BossState2);
		Assert.True(CameraShake.shakeCount == 1 && Count<SupplyController>() == 1);
		S(70);
		// 70 frames later the skin is restored, stage 2's pattern fires, three effects are active
		// and the boss has moved to z = −6.
		Assert.True(mats[0][1].mainTexture == skin && Fires(b, "BossShot1") && Booms() == 3);
		Assert.Equal(-6, b.position.z, 3);
		k.TakeDamage(50); S(70);
		Assert.True(ed.bossState == BossState3 && !parts[0].activeSelf && Fires(b, "BossShot2"));
		Assert.Equal(-8, b.position.z, 3);
		k.TakeDamage(50); S(70);
		Assert.True(ed.bossState == BossState4 && Fires(b, "BossShot3") && mats[1][0].mainTexture == broken);
		// By stage 4 three supplies have dropped in all and the boss is back on x = 0.
		Assert.True(b.position.x == 0 && Count<SupplyController>() == 3);
		int booms = Booms();
		k.TakeDamage(50);
		// The final hit adds two effects, despawns the boss, hides the second part and makes the
		// fourth shake.
		Assert.True(Booms() == booms + 2 && !b.gameObject.activeSelf && !parts[1].activeSelf && CameraShake.shakeCount == 4);
		Assert.Equal(Vector3.zero, b.position);
		// A boss kill scores 5000 and counts as a single kill.
		Assert.Equal("5000", Find<GameUIController>().ScoreLabel.text);
		Assert.Equal(kills + 1, GameDataManager.Instance.getKillEnemiesCount());
	}

	[Fact] // boss bands include their top; a hit skipping bands runs each stage it passed, then death
	public void BossBandSkipRunsEachStage()
	{
		var mp = Quiet();
		var b = Spawn(Scenes.Boss, 0, -7);
		mp.StartMove(BOSS, b, 0); S(1);
		var states = new List<BossState>();
		// The damages add up to 199 and one more point kills the boss, so it has 200 HP. 49 leaves
		// 151, still stage 1. 1 leaves 150, the top of stage 2's band. 110 leaves 40, skipping
		// stage 3 into stage 4. 39 leaves 1.
		foreach (int d in new[] { 49, 1, 110, 39 }) { b.GetComponent<Killable>().TakeDamage(d); states.Add(b.GetComponent<EnemyDefinition>().bossState); }
		Assert.Equal(new[] { BossState1, BossState2, BossState4, BossState4 }, states);
		var parts = b.GetComponent<EnemyKillableListener>().plane_parts;
		// Skipping a band still ran stage 3, hiding part 0, and made one shake per stage reached:
		// 2, 3 and 4.
		Assert.True(!parts[0].activeSelf && parts[1].activeSelf && CameraShake.shakeCount == 3);
		b.GetComponent<Killable>().TakeDamage(1);
		Assert.True(!parts[1].activeSelf && CameraShake.shakeCount == 4);
	}

	[Fact] // drops: the queue (0 rolls the odds, else none), then the odds
	public void SupplyQueueThenOdds()
	{
		Quiet();
		var gc = Find<GameController>();
		// Entries are used one per kill. 1 gives no drop; 0 rolls the odds, and the next assert
		// expects that roll to drop.
		gc.supply_levle1 = new List<int> { 1, 0 };
		int Drops(int n)
		{
			// Each SupplyPlane dies to 20 damage one frame after spawning; drops stay on screen,
			// so the count is cumulative.
			for (int i = 0; i < n; i++) { var e = Spawn(Scenes.SupplyPlane, 0, -5); S(1); e.GetComponent<Killable>().TakeDamage(20); }
			return Count<SupplyController>();
		}
		Assert.Equal(0, Drops(1));
		Assert.Equal(1, Drops(1));
		Assert.Empty(gc.supply_levle1);
		// With the queue empty, 100 kills plus the earlier drop should give 66..96 supplies from
		// the odds.
		Assert.InRange(Drops(100), 66, 96);
		Assert.Equal(new[] { "BombSupply", "LaserSupply" }, Object.FindObjectsOfType<SupplyController>().Select(s => s.name).Distinct().OrderBy(n => n));
	}

	[Fact]
	public void GroundEnemies()
	{
		Load("level1");
		Transform piece = null;
		// Builds the boat prefab, a gun child and a ground piece at z = −20. The piece's mover
		// spawns the boat and runs it once along a two-point path local to the piece.
		EngineHost.Build(() =>
		{
			var boat = EngineHost.Prefab(new GameObject("Boat", typeof(Renderer), typeof(Killable), typeof(ICodeBehaviour)));
			var d = boat.AddComponent<GroundEnemyDefinition>();
			d.parent = boat;
			d.killable = new[] { boat.GetComponent<Killable>() };
			d.boatShots = new[] { Scenes.Add<BoatShotBullet>("Gun", boat.transform) };
			d.boatShots[0].gameObject.AddComponent<UbhShotCtrl>();
			piece = Scenes.Obj("Piece").transform;
			piece.position = new Vector3(0, 0, -20);
			var m = Scenes.Add<GroundEnemyMove>("Mover", piece);
			m.prefab = boat.transform;
			m.loop = 1;
			m.path = P("BoatPath", piece, 0, 2, 0, 6);
		});
		S(30);
		var e = PoolBoss.PoolItemInfoByName("Boat").SpawnedClones[0];
		var k = e.GetComponent<Killable>();
		var gun = e.GetComponentInChildren<UbhShotCtrl>();
		// The boat spawns at the piece with its Killable off.
		Assert.True(e.position.z == -20 && !k.enabled);
		// Moving the piece to −8: the Killable stays off for 80 frames and is on by frame 100.
		piece.position = new Vector3(0, 0, -8); S(80);
		Assert.False(k.enabled);
		S(20);
		Assert.True(k.enabled);
		Assert.InRange(e.position.z, -7, -6);
		var r = e.GetComponent<Renderer>();
		r.enabled = false; S(1);
		r.enabled = true; S(1);
		// A one-frame flicker does not matter, but 95 frames with the renderer off turn the
		// Killable off again.
		r.enabled = false; S(95);
		Assert.False(k.enabled);
		r.enabled = true; S(1);
		// Sends one state-machine event and reports whether the gun shoots afterwards.
		bool Shoots(string ev) { e.GetComponent<ICodeBehaviour>().SendEvent(ev, null); return gun.shooting; }
		Assert.True(Shoots("inRange") && !Shoots("leaveRange") && Shoots("inRangePause"));
		float z = e.position.z;
		S(30);
		// inRangePause holds the boat still for 30 frames, and leaveRangePlay stops the gun.
		Assert.True(e.position.z == z && !Shoots("leaveRangePlay"));
		// The boat despawns near z = −2, the piece's −8 plus the path's last local z of 6.
		Assert.Equal(-2, Fly(e).Last().z, 1);
		Assert.False(e.gameObject.activeSelf);
	}

	[Fact]
	public void TheGround()
	{
		Load("level1");
		var way = Find<MapScroller>().transform;
		S(115);
		Assert.Equal(0, way.position.z);
		S(10);
		// The map starts scrolling between frames 115 and 125, with the player's first shots.
		Assert.True(way.position.z > 0);
		Load("level9");
		Assert.Equal(.1f, Find<MapScroller>().transform.position.z, 3);
		var map = Map(false);
		// startMapPoint −20 and a half length of 10 put the first centres at −10, 10 and 30.
		Assert.Equal(new[] { -10f, 10, 30 }, map.currentMap.Select(m => m.localPosition.z));
		S(184);
		// After 184 frames the list reads 50, 70, 30, 50, 70.
		Assert.Equal(new[] { 50f, 70, 30, 50, 70 }, map.currentMap.Select(m => m.localPosition.z));
		Assert.Equal(3, Count<groundDestroyer>());
		map = Map(true);
		for (int i = 0; i < 1200; i++, S(1))
			Assert.Contains(map.currentLongMap, m => m.gameObject.activeSelf && Mathf.Abs(m.position.z) <= 15);
		Assert.True(map.currentLongMap.Count > 6);
	}

	[Fact] // chaining of boss pieces (by up point z), normal after boss, long pieces
	public void BossAndLongPiecesChain()
	{
		var map = Map(true);
		map.CreateNewWay(MapType.BossMap);
		map.CreateNewWay(MapType.NormalMap);
		map.CreateNewWay(MapType.LongMap);
		// A boss piece of half length 20 follows the normal pieces at 20, then a normal piece at
		// 50.
		Assert.Equal(new[] { -10f, 10, 30, 20, 50 }, map.currentMap.Select(m => m.localPosition.z));
		Assert.Equal("BossGround", map.currentMap[3].name);
		// Long pieces have half length 15, so their centres step by 30 from −15.
		Assert.Equal(new[] { -15f, -45, -75, -105 }, map.currentLongMap.Select(m => m.localPosition.z));
	}

	// A fresh world with ground pieces whose up ends point up the screen (-z), on a WayMap turned round.
	static MapController Map(bool withLong)
	{
		EngineHost.Reset();
		MapController map = null;
		EngineHost.Build(() =>
		{
			// The camera looks straight down from y = 20, turned 180 degrees about y to match the
			// turned WayMap.
			var cam = Scenes.Obj("Cam", null, "MainCamera");
			cam.AddComponent<Camera>();
			cam.transform.position = new Vector3(0, 20, 0);
			cam.transform.rotation = Quaternion.Euler(90, 180, 0);
			Scenes.Add<PoolBoss>("PoolBoss");
			map = Scenes.Add<MapController>("Map");
			map.WayMap = Scenes.Add<MapScroller>("WayMap").transform;
			map.WayMap.GetComponent<MapScroller>().scrollSpeed = 5;
			map.WayMap.rotation = Quaternion.Euler(0, 180, 0);
			// The first piece starts here; with a half length of 10 its centre is at −10.
			map.startMapPoint = -20;
			map.normalMap.Add(Piece("Ground", 10));
			map.bossMap.Add(Piece("BossGround", 20));
			if (withLong)
			{
				var longParent = Scenes.Add<MapScroller>("LongParent");
				longParent.scrollSpeed = 5;
				(map.LongMap = Piece("Long", 15, longParent.transform)).localPosition = new Vector3(0, -6, 0);
				map.LongMap.GetComponent<MapInfo>().maptype = MapType.LongMap;
			}
		});
		// One step runs Start, so the first pieces exist before the caller reads currentMap.
		S(1);
		return map;
	}
	static Transform Piece(string name, float half, Transform parent = null)
	{
		// Only parentless pieces become prefabs; the long piece is a scene object under its
		// scroller.
		var g = Scenes.Obj(name, parent, null, parent == null);
		if (parent == null) EngineHost.Prefab(g);
		var info = g.AddComponent<MapInfo>();
		(info.upPoint = Scenes.Obj("Up", g.transform).transform).localPosition = new Vector3(0, 0, -half);
		(info.downPoint = Scenes.Obj("Down", g.transform).transform).localPosition = new Vector3(0, 0, half);
		g.AddComponent<groundDestroyer>();
		return g.transform;
	}
}
