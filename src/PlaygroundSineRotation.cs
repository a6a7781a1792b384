using ParticlePlayground;
using UnityEngine;


/// <summary>
/// rotating the transform depending on sin and cos functions of the time
/// </summary>
public class PlaygroundSineRotation : MonoBehaviour
{
    /// <summary>
	/// reference to the transform component.
	/// </summary> 
    Transform thisTransform;


    /// <summary>
    /// get the transform component
    /// </summary>
    void Start()
    {
        thisTransform = transform;
    }

    /// <summary>
    /// rotation transform component
    /// </summary>
    void Update()
    {
        // Rotate adds to the current rotation every frame, so the sway depends on frame rate and
        // each step stays under one degree per axis.
        thisTransform.Rotate(new Vector3(Mathf.Sin(Time.time), Mathf.Cos(Time.time), Mathf.Sin(Time.time)));
    }
}
