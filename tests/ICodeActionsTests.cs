using System;
using System.Collections.Generic;
using System.Linq;
using ICode;
using ICode.Actions;
using ICode.Actions.Array;
using ICode.Actions.UnityAnimator;
using ICode.Actions.UnityApplication;
using ICode.Actions.UnityAudioSource;
using ICode.Actions.UnityBehaviour;
using ICode.Actions.UnityCamera;
using UnityEngine;
using Xunit;

public class ICodeActionsTests : EngineTest
{
	/// <summary>
	/// The name is the key that SetNode later takes to enter this state.
	/// </summary>
	static State Node(string name, params StateAction[] actions) { return new State { Name = name, Actions = actions.ToList() }; }
	static FsmGameObject Go(GameObject go) { return new FsmGameObject { Value = go }; }
	static FsmBool True() { return new FsmBool { Value = true }; }

	static ICodeBehaviour Machine(GameObject go, params State[] nodes)
	{
		ICodeBehaviour b = null;
		EngineHost.Build(() => { b = go.AddComponent<ICodeBehaviour>(); b.stateMachine = new StateMachine { Nodes = nodes.ToList() }; });
		return b;
	}

	// Array actions
	[Fact]
	public void ArrayActionsEditAndReadTheArray()
	{
		var a = new FsmArray { Value = new object[] { 1, 2, 3 } };
		// r starts at -1, which the array never holds, so the Contains assert proves
		// GetRandomElement wrote to it.
		FsmInt e = new FsmInt(), r = new FsmInt { Value = -1 }, len = new FsmInt();
		// Trace of the edit state: {1,2,3} gains 4, then 0 at index 0 giving {0,1,2,3,4}, loses
		// index 2 giving {0,1,3,4}, and reverses to {4,3,1,0}; index 1 then reads 3 and the length
		// is 4.
		var m = Machine(new GameObject(), Node("edit", new Add { array = a, variable = new FsmInt { Value = 4 } },
			new Insert { array = a, index = new FsmInt(), element = new FsmInt() },
			new RemoveAt { array = a, index = new FsmInt { Value = 2 } }, new Reverse { array = a },
			new GetElement { array = a, index = new FsmInt { Value = 1 }, element = e },
			new GetRandomElement { array = a, element = r }, new GetLength { array = a, store = len, everyFrame = true }),
			Node("clear", new Clear { array = a }));
		m.SetNode("edit");
		Assert.Equal(new object[] { 4, 3, 1, 0 }, a.Value);
		Assert.Equal(3, e.Value);
		Assert.Contains(r.Value, a.Value);
		Assert.Equal(4, len.Value);
		a.Value = new object[] { 5, 6, 7, 8, 9 };
		// GetLength has everyFrame set, so one frame later it reads the new five-element array.
		EngineHost.Step();
		Assert.Equal(5, len.Value);
		m.SetNode("clear");
		// Clear keeps the length and nulls every slot, so five nulls are expected, not an empty
		// array.
		Assert.Equal(new object[5], a.Value);
	}

	// GetLength without everyFrame keeps the length at entry; GetElement out of range throws
	[Fact]
	public void ArrayLengthOnceAndIndexOutOfRange()
	{
		var a = new FsmArray { Value = new object[] { 1, 2, 3 } };
		var len = new FsmInt();
		var m = Machine(new GameObject(), Node("once", new GetLength { array = a, store = len }),
			Node("bad", new GetElement { array = a, index = new FsmInt { Value = 3 }, element = new FsmInt() }));
		m.SetNode("once");
		a.Value = new object[1];
		// Without everyFrame the length read on entry, 3, survives a frame even though the array
		// now has one element.
		EngineHost.Step();
		Assert.Equal(3, len.Value);
		// Back to three elements, so index 3 is one past the end; the exception comes straight out
		// of SetNode.
		a.Value = new object[3];
		Assert.Throws<IndexOutOfRangeException>(() => m.SetNode("bad"));
	}

	// Animator actions and proxies
	[Fact]
	public void AnimatorActionsSetModeAndPlaybackAndProxiesPassCallbacks()
	{
		var go = new GameObject();
		var an = go.AddComponent<Animator>();
		// StopRecording in the stop state reads these two times back into s and t.
		an.recorderStartTime = 1; an.recorderStopTime = 2;
		FsmFloat s = new FsmFloat(), t = new FsmFloat();
		var m = Machine(go, Node("play", new SetUpdateMode { gameObject = Go(go), mode = AnimatorUpdateMode.UnscaledTime }, new StartPlayback { gameObject = Go(go) }),
			Node("stop", new StopPlayback { gameObject = Go(go) }, new StopRecording { gameObject = Go(go), recorderStartTime = s, recorderStopTime = t }));
		m.SetNode("play");
		Assert.Equal(AnimatorUpdateMode.UnscaledTime, an.updateMode);
		Assert.Equal(AnimatorRecorderMode.Playback, an.recorderMode);
		m.SetNode("stop");
		Assert.Equal(AnimatorRecorderMode.Offline, an.recorderMode);
		Assert.Equal((1f, 2f), (s.Value, t.Value));
		int layer = -1; bool moved = false;
		// Proxies added after the machine turn the OnAnimatorIK and OnAnimatorMove messages sent
		// below into their events, the IK one passing on the layer, 2.
		go.AddComponent<AnimatorIKProxy>().onAnimatorIK += l => layer = l;
		go.AddComponent<AnimatorMoveProxy>().onAnimatorMove += () => moved = true;
		go.SendMessage("OnAnimatorIK", 2);
		go.SendMessage("OnAnimatorMove");
		Assert.Equal(2, layer);
		Assert.True(moved);
	}

	// Application actions
	[Fact]
	public void ApplicationActionsStoreNoProLicenseAndOpenUrl()
	{
		var pro = True();
		Machine(new GameObject(), Node("app", new HasProLicense { store = pro }, new OpenURL { url = new FsmString { Value = "market://details?id=x" } })).SetNode("app");
		Assert.False(pro.Value);
		Assert.Equal(new[] { "market://details?id=x" }, Application.openedURLs);
	}

	// AudioSource actions
	[Fact]
	public void AudioSourceActionsChangeTheSource()
	{
		var go = new GameObject();
		var src = go.AddComponent<AudioSource>();
		AudioClip c1 = new AudioClip(), c2 = new AudioClip();
		var m = Machine(go, Node("set", new IgnoreListenerPause { gameObject = Go(go), value = True() },
			new IgnoreListenerVolume { gameObject = Go(go), value = True() }, new SetLoop { gameObject = Go(go), value = True() },
			new SetRolloffMode { gameObject = Go(go), mode = AudioRolloffMode.Linear }, new Play { gameObject = Go(go), delay = new FsmFloat { Value = .5f } },
			new PlayOneShot { gameObject = Go(go), clip = new FsmObject { Value = c1 }, volumeScale = new FsmFloat { Value = .3f } },
			new PlayClipAtPoint { clip = new FsmObject { Value = c1 }, target = new FsmGameObject(), position = new FsmVector3 { Value = new Vector3(1, 2, 3) }, volume = new FsmFloat { Value = .7f } }),
			Node("pause", new Pause { gameObject = Go(go) }),
			Node("random", new PlayRandom { gameObject = Go(go), clips = new List<AudioClip> { c2 }, delay = new FsmFloat() }),
			Node("stop", new Stop { gameObject = Go(go) }));
		m.SetNode("set");
		Assert.True(src.ignoreListenerPause && src.ignoreListenerVolume && src.loop);
		Assert.Equal(AudioRolloffMode.Linear, src.rolloffMode);
		Assert.True(src.isPlaying);
		Assert.Equal(.5f, src.playDelay);
		Assert.Equal((c1, .3f), src.oneShots.Single());
		// PlayClipAtPoint makes a separate object named "One shot audio" that holds the clip,
		// position and volume; with the target left empty, the given position is used.
		var shot = GameObject.Find("One shot audio").GetComponent<AudioSource>();
		Assert.Equal((new Vector3(1, 2, 3), c1, .7f), (shot.transform.position, shot.clip, shot.volume));
		m.SetNode("pause");
		Assert.False(src.isPlaying);
		// With a single clip in the list, the random pick is always c2.
		m.SetNode("random");
		Assert.Same(c2, src.clip);
		Assert.True(src.isPlaying);
		m.SetNode("stop");
		Assert.False(src.isPlaying);
	}

	// SetEnabled, DestroyChildren, GetMainCamera, FadeIn
	[Fact]
	public void BehaviourGameObjectAndCameraActions()
	{
		var go = new GameObject();
		var au = go.AddComponent<AudioSource>();
		// go holds parent, which holds two active kids and the inactive off.
		var parent = new GameObject();
		parent.transform.SetParent(go.transform);
		var kids = new[] { new GameObject(), new GameObject() };
		foreach (var k in kids) k.transform.SetParent(parent.transform);
		var off = new GameObject();
		off.transform.SetParent(parent.transform);
		off.SetActive(false);
		// An untagged camera comes first, so GetMainCamera must pick the one tagged MainCamera
		// rather than any camera.
		new GameObject().AddComponent<Camera>();
		var camGo = new GameObject { tag = "MainCamera" };
		var cam = camGo.AddComponent<Camera>();
		FsmObject camVar = new FsmObject();
		FsmGameObject camGoVar = new FsmGameObject();
		var events = new List<string>();
		// _enabled is left false, so SetEnabled turns off the AudioSource found by its type name.
		var m = Machine(go, Node("do", new SetEnabled { gameObject = Go(go), component = new FsmString { Value = "AudioSource" }, _enabled = new FsmBool() },
			new DestroyChildren { gameObject = Go(parent), includeInactive = new FsmBool() }, new GetMainCamera { camera = camVar, gameObject = camGoVar }),
			Node("fade", new FadeIn { color = new FsmColor { Value = Color.red }, time = new FsmFloat { Value = .4f }, delay = new FsmFloat { Value = .2f }, finishEvent = new FsmString { Value = "faded" } }), Node("off"));
		m.onReceiveEvent += (n, p) => events.Add(n);
		m.SetNode("do");
		Assert.False(au.enabled);
		Assert.Same(cam, camVar.Value);
		Assert.Same(camGo, camGoVar.Value);
		EngineHost.Step();
		// A destroyed object equals null only through the engine's == operator, so k == null is
		// asserted instead of Assert.Null.
		Assert.All(kids, k => Assert.True(k == null));
		// off survives because includeInactive is false, and the parent itself is kept.
		Assert.True(parent != null && off != null);
		m.SetNode("fade");
		EngineHost.Step(6);
		var d = GUI.drawn.Single();
		Assert.Equal((Color.red, (float)Screen.width, (float)Screen.height), (d.color, d.position.width, d.position.height));
		// At 24 frames alpha is down to 0.5 and no event has come; at 39 frames it is 0 and
		// "faded" has arrived.
		EngineHost.Step(18);
		Assert.Equal(.5f, GUI.drawn.Single().color.a, 2);
		Assert.Empty(events);
		EngineHost.Step(15);
		Assert.Equal(0f, GUI.drawn.Single().color.a);
		Assert.Equal("faded", events.First());
		// Leaving and re-entering the state restarts the fade from the full color.
		m.SetNode("off");
		m.SetNode("fade");
		EngineHost.Step();
		Assert.Equal(Color.red, GUI.drawn.Single().color);
		m.SetNode("off");
		EngineHost.Step();
		Assert.Empty(GUI.drawn);
	}

	// GetMainCamera skips an IsNone store and stores null without a MainCamera; SetEnabled without the component
	[Fact]
	public void MainCameraNoneAndMissingComponent()
	{
		var go = new GameObject();
		// With IsNone set, GetMainCamera leaves Value at go.
		var camVar = new FsmObject { Value = go, IsNone = true };
		var camGoVar = Go(go);
		// The fresh world has no MainCamera-tagged object, so the GameObject store gets null, and
		// SetEnabled on go without a Camera must not throw.
		Machine(go, Node("none", new GetMainCamera { camera = camVar, gameObject = camGoVar },
			new SetEnabled { gameObject = Go(go), component = new FsmString { Value = "Camera" }, _enabled = new FsmBool() })).SetNode("none");
		Assert.Same(go, camVar.Value);
		Assert.Null(camGoVar.Value);
	}
}
