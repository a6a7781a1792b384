using UnityEngine;

/// <summary>
/// Keeps the thruster emitting at all times except while the animator is in the state this
/// behaviour is attached to.
/// </summary>
public class AfterBurner : StateMachineBehaviour
{
    [Tooltip("the name of the GameObject that have the Particle System")]
    public string ThrusterName; //the name of the object that have the Particle System component
    private ParticleSystem MyParticleSystem;

    void Awake()
    {
        // If no object is named ThrusterName, or it has no ParticleSystem, every callback below
        // does nothing.
        GameObject MyGameObject = GameObject.Find(ThrusterName); //setting the Particle System

        if (MyGameObject)
        {
            MyParticleSystem = MyGameObject.GetComponent<ParticleSystem>();
        }

        if (MyParticleSystem == null)
        {
            return;
        }

        // The emission module is a handle, so setting enabled on it changes the live particle
        // system.
        ParticleSystem.EmissionModule em = MyParticleSystem.emission; //setting the Emission

        em.enabled = true;
    }

    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (MyParticleSystem == null)
        {
            return;
        }

        ParticleSystem.EmissionModule em = MyParticleSystem.emission;

        em.enabled = false;
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (MyParticleSystem == null)
        {
            return;
        }

        ParticleSystem.EmissionModule em = MyParticleSystem.emission;

        em.enabled = true;
    }
}
