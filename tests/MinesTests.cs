/*
 * Runs mine, weapon, mover and player-control behaviours frame by frame through EngineHost and
 * checks their motion, timers, events and sounds. Each test builds its objects inside
 * EngineHost.Build, advances whole frames with Step and asserts on positions, velocities and
 * recorded event times. At the 60 frames per second these times bear out, 60 steps make one
 * second. The helpers make the objects, a GameManager with its play field and audio source, one
 * shared list of event timestamps, and a Collision2D carrying a chosen collider.
 */
using System.Collections.Generic;
using System.Linq;
using DarkTonic.CoreGameKit;
using DarkTonic.MasterAudio;
using MinesEvader;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class MinesTests : EngineTest
{
	/// <summary>
	/// Every helper object sits on the x axis at the given x with y and z zero, so distances in the
	/// tests are plain x differences.
	/// </summary>
	static GameObject Go(string name, float x, params System.Type[] types)
	{
		var g = new GameObject(name, types);
		g.transform.position = new Vector3(x, 0, 0);
		return g;
	}

	/// <summary>
	/// GameField is the rectangle that bounds the player, and the AudioSource on the same object is
	/// where the tests later read played clips through GameManager.audioSource.
	/// </summary>
	static void Manager(Rect field) { Go("GM", 0, typeof(AudioSource)).AddComponent<GameManager>().GameField = field; }

	/// <summary>
	/// All listed events feed one list, so it records when each fired but not which one fired; the
	/// tests rely on the first entry being the detonation start and the second the destroy.
	/// </summary>
	static List<float> Times(params UnityEvent[] events)
	{
		var times = new List<float>();
		foreach (var e in events) e.AddListener(() => times.Add(Time.time));
		return times;
	}

	/// <summary>
	/// Builds a collision whose only content is the other object's Collider2D, which is all the
	/// mine's contact handler is given here.
	/// </summary>
	static Collision2D Hit(GameObject g) { return new Collision2D { collider = g.GetComponent<Collider2D>() }; }

	[Fact]
	public void ChainMineDriftsLungesTicksAndBlastsThePlayer()
	{
		// playedSounds is static and outlives a test, so it is emptied before the MineTick counts
		// below.
		MasterAudio.playedSounds.Clear();
		Killable player = null;
		Transform prefab = null;
		EngineHost.Build(() =>
		{
			player = Go("Ship", 0).AddComponent<Killable>();
			player.tag = "PlayerParent";
			player.hitPoints = new KillerInt(3);
			// Registering the mine as a prefab lets PoolBoss spawn it and later take it back for
			// reuse.
			var p = EngineHost.Prefab(new GameObject("ChainMine", typeof(Rigidbody), typeof(Killable)));
			p.AddComponent<ChainMine>().NormalForce = 3;
			prefab = p.transform;
		});
		var mine = PoolBoss.Spawn(prefab, new Vector3(4, 0, 0), Quaternion.identity, null).GetComponent<ChainMine>();
		var body = mine.GetComponent<Rigidbody>();
		var times = Times(mine.OnDetonationStart, mine.OnDestroy);
		// Half a second in, the mine only drifts at -0.2 along x, which carries it about 0.1 from
		// its spawn at x = 4.
		EngineHost.Step(30);
		Assert.Equal(-0.2f, body.velocity.x, 3);
		Assert.InRange(mine.transform.position.x, 3.85f, 3.95f);
		// After 130 more frames it has lunged at the ship at -3.2 along x, yet no detonation has
		// started.
		EngineHost.Step(130);
		Assert.Equal(-3.2f, body.velocity.x, 3);
		Assert.Empty(times);
		// The detonation starts within the next half second and plays the MineTick sound.
		EngineHost.Step(30);
		Assert.Single(times);
		Assert.Contains("MineTick", MasterAudio.playedSounds);
		// The blast comes about one second after the start and costs the ship one of its 3 hit
		// points; the mine stays active until roughly half a second later.
		EngineHost.Step(60);
		Assert.Equal(2, times.Count);
		Assert.InRange(times[1] - times[0], 0.99f, 1.02f);
		Assert.Equal(2, player.currentHitPoints);
		Assert.True(mine.gameObject.activeSelf);
		EngineHost.Step(31);
		Assert.False(mine.gameObject.activeSelf);
		// Spawning again returns the same despawned transform, so the listeners from Times are
		// still attached; placed at x = 1 beside the ship, it detonates again within 62 frames,
		// adding two times and a second MineTick.
		Assert.Same(mine.transform, PoolBoss.Spawn(prefab, new Vector3(1, 0, 0), Quaternion.identity, null));
		EngineHost.Step(62);
		Assert.Equal(4, times.Count);
		Assert.Equal(2, MasterAudio.playedSounds.Count(s => s == "MineTick"));
	}

	[Fact] // the mine waits for a PlayerParent, and spares a player who left the blast
	public void ChainMineWaitsForThePlayerAndMissesWhenItLeft()
	{
		ChainMine mine = null;
		Killable player = null;
		// No PlayerParent exists yet, so over 10 frames the mine stays at x = 1.
		EngineHost.Build(() => mine = Go("Mine", 1, typeof(Rigidbody), typeof(Killable)).AddComponent<ChainMine>());
		EngineHost.Step(10);
		Assert.Equal(1, mine.transform.position.x, 3);
		EngineHost.Build(() =>
		{
			player = Go("Ship", 0).AddComponent<Killable>();
			player.tag = "PlayerParent";
			player.hitPoints = new KillerInt(3);
		});
		var times = Times(mine.OnDetonationStart);
		// Once the ship exists one unit away, the mine starts detonating within two frames and
		// rushes at -5 along x.
		EngineHost.Step(2);
		Assert.Single(times);
		Assert.Equal(-5f, mine.GetComponent<Rigidbody>().velocity.x, 3);
		// Moving the ship to x = 30 before the blast leaves its 3 hit points untouched, although
		// the mine still finishes and deactivates.
		player.transform.position = new Vector3(30, 0, 0);
		EngineHost.Step(100);
		Assert.Equal(3, player.currentHitPoints);
		Assert.False(mine.gameObject.activeSelf);
	}

	[Fact]
	public void PlayerAnimMovesAndTurnsCappedInsideTheField()
	{
		PlayerAnim p = null;
		EngineHost.Build(() =>
		{
			// The field spans -5 to 5 on both axes, and that top edge caps the climb below.
			Manager(new Rect(-5, -5, 10, 10));
			p = Go("Player", 0, typeof(Rigidbody2D), typeof(Animator)).AddComponent<PlayerAnim>();
			p.transform.rotation = Quaternion.Euler(-90, 0, 0);
			p.TurnLeftParmeter = "Left";
			p.TurnRightParmeter = "Right";
		});
		var body = p.GetComponent<Rigidbody2D>();
		var anim = p.GetComponent<Animator>();
		// Half a second of Down gives a downward speed above 2.
		EngineHost.PressKey(KeyCode.DownArrow);
		EngineHost.Step(30);
		Assert.True(body.velocity.y < -2);
		EngineHost.ReleaseKey(KeyCode.DownArrow);
		// After three seconds of Up, the speed levels off at about 5 and the position stops at the
		// field's top edge, y = 5.
		EngineHost.PressKey(KeyCode.UpArrow);
		EngineHost.Step(180);
		Assert.Equal(0, body.velocity.x, 3);
		Assert.InRange(body.velocity.y, 5f, 5.21f);
		Assert.InRange(p.transform.position.y, 4.89f, 5.11f);
		EngineHost.ReleaseKey(KeyCode.UpArrow);
		// Holding Left for a second spins the body at about 200 degrees per second, swings forward
		// towards -x and sets only the Left animator flag.
		EngineHost.PressKey(KeyCode.LeftArrow);
		EngineHost.Step(60);
		Assert.InRange(body.angularVelocity, 200f, 208.1f);
		Assert.True(p.transform.forward.x < -0.5f);
		Assert.True(anim.GetBool("Left") && !anim.GetBool("Right"));
		EngineHost.ReleaseKey(KeyCode.LeftArrow);
		// Switching to Right flips the flags within one frame, and Up with no turn key clears
		// both.
		EngineHost.PressKey(KeyCode.RightArrow);
		EngineHost.Step();
		Assert.True(anim.GetBool("Right") && !anim.GetBool("Left"));
		EngineHost.PressKey(KeyCode.UpArrow);
		EngineHost.ReleaseKey(KeyCode.RightArrow);
		EngineHost.Step();
		Assert.False(anim.GetBool("Right") || anim.GetBool("Left"));
	}

	/// <summary>
	/// Builds a mine x units from a Player-tagged collider at the origin; the mine plays
	/// DetonationClip through the GameManager's audio source, which is why a manager is built even
	/// with an empty field.
	/// </summary>
	static TrackMine Track(float x, out GameObject player)
	{
		TrackMine mine = null;
		GameObject pl = null;
		EngineHost.Build(() =>
		{
			Manager(new Rect());
			pl = Go("Player", 0, typeof(Collider2D));
			pl.tag = "Player";
			mine = Go("Mine", x, typeof(Rigidbody2D)).AddComponent<TrackMine>();
			mine.DetonationClip = new AudioClip();
		});
		// An out parameter can't be assigned inside the lambda, so the player passes through a
		// local.
		player = pl;
		return mine;
	}

	[Fact]
	public void TrackMineClosesInDetonatesAndHitsThePlayer()
	{
		var mine = Track(6, out _);
		var body = mine.GetComponent<Rigidbody2D>();
		int hits = 0;
		mine.OnHittingPlayer.AddListener(() => hits++);
		var times = Times(mine.OnDetonationStart, mine.OnDestroy);
		// From six units out the mine closes in at 3.5 along -x, then within a second settles to a
		// speed between 2.1 and 3.3.
		EngineHost.Step(2);
		Assert.Equal(-3.5f, body.velocity.x, 3);
		EngineHost.Step(60);
		Assert.InRange(body.velocity.magnitude, 2.1f, 3.3f);
		Assert.Empty(times);
		// It starts detonating during the third second, and the destroy follows 2 s after the
		// start; the player, still at the origin, is hit once and the mine is destroyed, which
		// Unity's == null reports.
		EngineHost.Step(60);
		Assert.Single(times);
		Assert.Contains(GameManager.audioSource.oneShots, s => s.clip == mine.DetonationClip);
		EngineHost.Step(120);
		Assert.Equal(2, times.Count);
		Assert.InRange(times[1] - times[0], 1.99f, 2.02f);
		Assert.Equal(1, hits);
		Assert.True(mine == null);
	}

	[Fact] // contact damage only when allowed and only on the Player; an escaped player is missed by the blast
	public void TrackMineContactAndEscape()
	{
		var mine = Track(1, out var player);
		var rock = Go("Rock", 3, typeof(Collider2D));
		int hits = 0;
		mine.OnHittingPlayer.AddListener(() => hits++);
		// With AllowCollisionDamage off, touching the player raises nothing; once it is on, a
		// non-Player rock is ignored and the player is hit once.
		mine.SendMessage("OnCollisionEnter2D", Hit(player));
		Assert.Equal(0, hits);
		mine.AllowCollisionDamage = true;
		mine.SendMessage("OnCollisionEnter2D", Hit(rock));
		Assert.Equal(0, hits);
		mine.SendMessage("OnCollisionEnter2D", Hit(player));
		Assert.Equal(1, hits);
		// Two frames on, exactly one one-shot has played; the player then flees to x = 30, the
		// mine slows to 0.3, and when it is destroyed the hit count is still 1, so the blast
		// missed.
		EngineHost.Step(2);
		Assert.Single(GameManager.audioSource.oneShots);
		player.transform.position = new Vector3(30, 0, 0);
		EngineHost.Step(2);
		Assert.Equal(0.3f, mine.GetComponent<Rigidbody2D>().velocity.magnitude, 3);
		EngineHost.Step(120);
		Assert.True(mine == null);
		Assert.Equal(1, hits);
	}

	static BulletBurst Burst(out ParticleSystem ps)
	{
		BulletBurst b = null;
		EngineHost.Build(() =>
		{
			Manager(new Rect());
			b = Go("Weapon", 2, typeof(ParticleSystem)).AddComponent<BulletBurst>();
			b.transform.rotation = Quaternion.Euler(0, 0, 40);
			b.FireClip = new AudioClip();
			b.Number = 8;
			b.Speed = 8;
		});
		// One step lets the new components start before a test fires.
		EngineHost.Step();
		ps = b.GetComponent<ParticleSystem>();
		return b;
	}

	[Fact]
	public void BulletBurstFiresARingAndHitsThePlayer()
	{
		var b = Burst(out var ps);
		int hits = 0;
		b.OnBulletPlayer.AddListener(() => hits++);
		// Fire emits 8 bullets with a 2.5 s lifetime and resets the 40 degree tilt to identity;
		// the third bullet moving (0, 8, 0) fits 45 degree spacing, and the first starts at (0.6,
		// 0, 0).
		b.Fire();
		Assert.Equal(8, ps.emitted.Count);
		Assert.Equal(2.5f, ps.main.startLifetime, 3);
		Assert.Equal(Quaternion.identity, b.transform.rotation);
		Assert.Equal(new Vector3(0.6f, 0, 0), ps.emitted[0].position);
		Assert.Equal(0, Vector3.Distance(new Vector3(0, 8, 0), ps.emitted[2].velocity), 3);
		Assert.All(ps.emitted, e => Assert.Equal(8f, e.velocity.magnitude, 3));
		Assert.Equal(b.FireClip, Assert.Single(GameManager.audioSource.oneShots).clip);
		// A particle collision with an object carrying Player raises OnBulletPlayer once.
		b.SendMessage("OnParticleCollision", Go("Ship", 5, typeof(Rigidbody2D), typeof(Player)));
		Assert.Equal(1, hits);
	}

	[Fact] // FireAndDestroy detaches, fires and goes after the bullets' lifetime; a non-player hit raises nothing
	public void BulletBurstFireAndDestroyAndMiss()
	{
		var b = Burst(out var ps);
		b.transform.parent = new GameObject("Parent").transform;
		// With Distance 4 at Speed 8 the bullets last 0.5 s, so the weapon still exists after 29
		// frames and is gone after 31.
		b.Distance = 4;
		int hits = 0;
		b.OnBulletPlayer.AddListener(() => hits++);
		b.FireAndDestroy();
		Assert.Null(b.transform.parent);
		Assert.Equal(8, ps.emitted.Count);
		Assert.Single(GameManager.audioSource.oneShots);
		// A plain object without Player counts as a miss.
		b.SendMessage("OnParticleCollision", Go("Rock", 5));
		Assert.Equal(0, hits);
		EngineHost.Step(29);
		Assert.True(b != null);
		EngineHost.Step(2);
		Assert.True(b == null);
	}

	[Fact]
	public void RepeaterSnapsBackEveryRepeatDistance()
	{
		Repeater r = null;
		EngineHost.Build(() =>
		{
			// Turned 90 degrees about z, the mover travels along +y at Speed 2; the positions fit
			// a repeat span of 2.5 times the x scale 2, that is 5: at 2 s it has gone 4 and sits
			// at y = 4, at 3 s it has gone 6 and snaps back by 5 to y = 1.
			r = Go("Mover", 1).AddComponent<Repeater>();
			r.transform.rotation = Quaternion.Euler(0, 0, 90);
			r.transform.localScale = new Vector3(2, 1, 1);
			r.Speed = 2;
			r.RepeatDistancs = 2.5f;
		});
		EngineHost.Step(120);
		Assert.Equal(0, Vector3.Distance(new Vector3(1, 4, 0), r.transform.position), 2);
		EngineHost.Step(60);
		Assert.Equal(0, Vector3.Distance(new Vector3(1, 1, 0), r.transform.position), 2);
	}
}
