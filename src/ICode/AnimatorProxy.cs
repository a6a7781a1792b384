/*
 * Re-raises Unity's OnAnimatorIK and OnAnimatorMove callbacks as C# events, so subscribers
 * elsewhere can react to them.
 */
using System;
using UnityEngine;
namespace ICode
{
    public class AnimatorIKProxy : MonoBehaviour
    {
        public event Action<int> onAnimatorIK;
        void OnAnimatorIK(int layer)
        {
            // The layer index comes straight from Unity; nothing is raised when no handler has
            // subscribed.
            onAnimatorIK?.Invoke(layer);
        }
    }

    public class AnimatorMoveProxy : MonoBehaviour
    {
        public event Action onAnimatorMove;
        void OnAnimatorMove()
        {
            onAnimatorMove?.Invoke();
        }
    }
}
