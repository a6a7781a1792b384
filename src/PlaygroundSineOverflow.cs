using ParticlePlayground;
using UnityEngine;

/// <summary>
/// change the particles overflow depending on sin and cos functions of the time
/// </summary>
public class PlaygroundSineOverflow : MonoBehaviour
{

    // reference to the particle playground
    PlaygroundParticlesC particles;
    /// <summary>
    /// the initial overflow of the playground
    /// </summary>
    Vector3 initialOverflow;
    /// <summary>
    /// The offset sways up to this far from its starting value on each axis.
    /// </summary>
    float amount = 0.1f;

    /// <summary>
    /// Init the particle and initial overflow
    /// </summary>
    void Start()
    {
        particles = GetComponent<PlaygroundParticlesC>();
        // Reading this stored value lets the sway centre on the configured offset instead of
        // drifting.
        initialOverflow = particles.overflowOffset;
    }

    /// <summary>
    /// changing the particle overflow around its initial value
    /// </summary>
    void Update()
    {
        // Each axis stays within plus or minus amount; x and z move together because both use the
        // cosine.
        particles.overflowOffset = initialOverflow + new Vector3(Mathf.Cos(Time.time) * amount, Mathf.Sin(Time.time) * amount, Mathf.Cos(Time.time) * amount);
    }
}
