// Stand-in for the engine (UnityEngine): Animator, its state-machine behaviours and ScriptableObject.
// Plain: the animator keeps its parameters, update mode and playback/recording state for a run to read.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace UnityEngine {
	public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }
	public enum AnimatorRecorderMode { Offline, Playback, Record }
	public struct AnimatorStateInfo { }

	public class Animator : Behaviour {
		public AnimatorUpdateMode updateMode;
		public AnimatorRecorderMode recorderMode { get; private set; }
		public float recorderStartTime = -1, recorderStopTime = -1;
		readonly Dictionary<int, object> parameters = new Dictionary<int, object>();

		// CRC32 of the name, as Unity hashes parameter and state names.
		public static int StringToHash(string name) {
			uint c = 0xFFFFFFFF;
			foreach (byte b in Encoding.UTF8.GetBytes(name)) {
				c ^= b;
				for (int k = 0; k < 8; k++) c = (c >> 1) ^ (0xEDB88320u & (uint)-(int)(c & 1));
			}
			return (int)~c;
		}
		public void SetBool(int id, bool value) { parameters[id] = value; }
		public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
		public bool GetBool(int id) { return parameters.TryGetValue(id, out object v) && (bool)v; }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }
		public void SetInteger(string name, int value) { parameters[StringToHash(name)] = value; }
		public void StartPlayback() { recorderMode = AnimatorRecorderMode.Playback; }
		public void StopPlayback() { if (recorderMode == AnimatorRecorderMode.Playback) recorderMode = AnimatorRecorderMode.Offline; }
		public void StopRecording() { if (recorderMode == AnimatorRecorderMode.Record) recorderMode = AnimatorRecorderMode.Offline; }
	}

	public class ScriptableObject : Object {
		// As in Unity, the new instance gets its Awake message.
		public static T CreateInstance<T>() where T : ScriptableObject {
			T o = (T)Activator.CreateInstance(typeof(T), true);
			typeof(T).GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(o, null);
			return o;
		}
	}

	public abstract class StateMachineBehaviour : ScriptableObject {
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}
}
