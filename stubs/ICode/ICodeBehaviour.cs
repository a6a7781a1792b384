// Stand-in for the ICode state-machine kit's runner: StateAction, the named nodes (State) of a
// StateMachine, and ICodeBehaviour, the MonoBehaviour that enters nodes, exits the node it leaves
// and updates their actions.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ICode
{
	[Serializable]
	public abstract class StateAction
	{
		ICodeBehaviour owner;

		public StateMachine Root { get { return owner.stateMachine; } }
		public bool IsFinished { get; private set; }

		public virtual void OnEnter() {}
		public virtual void OnUpdate() {}
		public virtual void OnExit() {}

		public void Finish()
		{
			IsFinished = true;
		}

		internal void Enter(ICodeBehaviour behaviour)
		{
			owner = behaviour;
			IsFinished = false;
			OnEnter();
		}
	}

	[Serializable]
	public class State
	{
		public string Name;
		public List<StateAction> Actions = new List<StateAction>();
	}

	[Serializable]
	public class StateMachine
	{
		public List<State> Nodes = new List<State>();
		public ICodeBehaviour Owner;
	}

	// The first node is entered on Start unless SetNode has chosen one already.
	public class ICodeBehaviour : MonoBehaviour
	{
		public delegate void CustomEvent(string eventName, object parameter);
		public event CustomEvent onReceiveEvent;

		public StateMachine stateMachine;
		public State ActiveNode { get; private set; }

		void Start()
		{
			if (ActiveNode == null && stateMachine != null && stateMachine.Nodes.Count > 0) Enter(stateMachine.Nodes[0]);
		}

		public void SetNode(string name)
		{
			State node = stateMachine?.Nodes.Find(n => n.Name == name);
			if (node != null) Enter(node);
		}

		void Enter(State node)
		{
			stateMachine.Owner = this;
			if (ActiveNode != null) foreach (StateAction action in ActiveNode.Actions) action.OnExit();
			ActiveNode = node;
			foreach (StateAction action in node.Actions) {
				if (ActiveNode != node) return;
				action.Enter(this);
			}
		}

		void Update()
		{
			State node = ActiveNode;
			if (node == null) return;
			foreach (StateAction action in node.Actions) {
				if (ActiveNode == node && !action.IsFinished) action.OnUpdate();
			}
		}

		public void SendEvent(string eventName, object parameter)
		{
			onReceiveEvent?.Invoke(eventName, parameter);
		}
	}
}
