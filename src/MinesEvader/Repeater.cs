using UnityEngine;

namespace MinesEvader
{
    /// <summary>
    /// the mover always repeat his movement depending on the speed and moving distance
    /// </summary>
    public class Repeater : MonoBehaviour
    {
        /// <summary>
        /// how fast the mover will move
        /// </summary>
        public float Speed;

        /// <summary>
        /// after reaching this distance the mover will get back from where it begins
        /// </summary>
        [Tooltip("after reaching this distance the mover will get back from where it begins")]
        public float RepeatDistancs;

        /// <summary>
        /// Each cycle starts again from this position, captured once in Start.
        /// </summary>
        Vector3 startPosition;
        /// <summary>
        /// the direction of the mover
        /// </summary>
        Vector3 direction;

        void Start()
        {
            startPosition = transform.position;
            // The local right axis comes from the z angle alone, e.g. 90 degrees gives (0, 1).
            direction = new Vector3(Mathf.Cos(transform.eulerAngles.z * Mathf.Deg2Rad), Mathf.Sin(transform.eulerAngles.z * Mathf.Deg2Rad));
        }

        /// <summary>
        /// cycling the input floats into a given range,  so the mover will always repeating his moving
        /// </summary>
        void Update()
        {
            // Wraps into the range 0 up to the distance, which scales with localScale.x; a speed
            // of 2 over a span of 5 gives 4 at 2 seconds and 1 at 3 seconds, then snaps back.
            float distance = Mathf.Repeat(Time.time * Speed, RepeatDistancs * transform.localScale.x);// cycle the value into the given range
            transform.position = startPosition + (direction * distance);
        }
    }
}
