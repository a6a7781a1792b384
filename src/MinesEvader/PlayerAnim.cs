using UnityEngine;


namespace MinesEvader
{
    /// <summary>
    /// PlayerAnim script is the same as Player script but has the TurnLeftParameter and a TurnRightParameter to be Set in the Animator component
    /// also it add an animation turning effect when it turns left or right 
    /// </summary>
    [RequireComponent(typeof(Rigidbody2D))]
    public class PlayerAnim : Player
    {
        /// <summary>
        /// optional reference to the Animator ,it should be assign for faster instantiate for the player
        /// </summary> 
        [Tooltip("optional reference to the Animator ,it should be assign for faster instantiate for the player")]
        [Space]
        public Animator MyAnimator;

        /// <summary>
        /// turn left animator parameter
        /// </summary>
        [Space]
        public string TurnLeftParmeter = "TurningLeft";
        /// <summary>
        /// turn right animator parameter
        /// </summary>
        public string TurnRightParmeter = "TurningRight";

        /// <summary>
        /// the turn left animation hash value, taken from TurnLeftParmeter in Start
        /// </summary>
        int turnLeft_Anim;
        /// <summary>
        /// the turn right animation hash value, taken from TurnRightParmeter in Start
        /// </summary>
        int turnRight_Anim;

        /// <summary>
        /// Init the Player settings and components
        /// </summary>
        protected override void Start()
        {
            // Health restarts at MaxHealth; this override does not call the base Start, so any
            // setup there is skipped.
            currentHealth = MaxHealth;
            // An assigned Rigidbody2D skips the lookup; RequireComponent ensures the component
            // exists to be found.
            if (MyRigidbody == null)
            {
                MyRigidbody = gameObject.GetComponent<Rigidbody2D>();
            }
            // MyAnimator may remain null when no Animator is attached; every animation call below
            // checks for that.
            if (MyAnimator == null)
            {
                MyAnimator = GetComponent<Animator>();
            }
            turnLeft_Anim = Animator.StringToHash(TurnLeftParmeter);
            turnRight_Anim = Animator.StringToHash(TurnRightParmeter);
        }

        /// <summary>
        /// Called at every physic frame to give limited velocity and rotation and  to stop the player when it gets out of the borders
        /// </summary>
        protected override void FixedUpdate()
        {
            // Changing the current velocity if it is reached the max velocity
            if (MyRigidbody.velocity.magnitude >= Speed)
            {
                // Keeps the direction but caps the length, e.g. a velocity of (6, 8) with Speed 5
                // becomes (3, 4).
                MyRigidbody.velocity = (MyRigidbody.velocity.normalized * Speed);
            }
            // Changing the current rotation velocity if it is reached the max rotation velocity 
            if (MyRigidbody.angularVelocity >= RotationSpeed)
            {
                // Angular velocity is capped to the range -RotationSpeed to RotationSpeed in both
                // turning directions.
                MyRigidbody.angularVelocity = RotationSpeed;
            }
            if (MyRigidbody.angularVelocity <= -RotationSpeed)
            {
                MyRigidbody.angularVelocity = -RotationSpeed;
            }
            // Clamping the position after the velocity caps keeps the player inside gameField even
            // when forces push past its edge.
            MyRigidbody.position = new Vector3
                (
                Mathf.Clamp(MyRigidbody.position.x, GameManager.gameField.xMin,
                            GameManager.gameField.xMax),
                Mathf.Clamp(MyRigidbody.position.y, GameManager.gameField.yMin,
                            GameManager.gameField.yMax)
                );
        }

        /// <summary>
        /// move the player forward by adding a force to it and if there is an animator component it stop the Turning animation
        /// </summary>
        public override void Forward()
        {
            // The force scales with Speed every call, and FixedUpdate caps the resulting velocity.
            MyRigidbody.AddForce(transform.forward * Speed);
            if (MyAnimator != null)
            {
                // Moving forward or backward clears both turn flags, so the animator shows
                // straight movement.
                StopTurningAnimation();
            }
        }

        /// <summary>
        /// move the player backward by adding a force to it and if there is an animator component it stop the Turning animation
        /// </summary>
        public override void BackWard()
        {
            MyRigidbody.AddForce(-transform.forward * Speed);
            if (MyAnimator != null)
            {
                StopTurningAnimation();
            }
        }

        /// <summary>
        /// turn the player Right by adding a torque to it and if there is an animator component it start the turn Right animation
        /// </summary>
        public override void TurnRight()
        {
            // Negative torque turns the body clockwise in 2D, which is a right turn.
            MyRigidbody.AddTorque(-RotationSpeed);
            if (MyAnimator != null)
            {
                TurnRightAnimation();
            }
        }

        /// <summary>
        ///  turn the player Left by adding a torque to it and if there is an animator component it start the turn Left animation
        /// </summary>
        public override void TurnLeft()
        {
            // Positive torque turns the body counterclockwise, a left turn, matching the clamp
            // signs in FixedUpdate.
            MyRigidbody.AddTorque(RotationSpeed);

            if (MyAnimator != null)
            {
                TurnLeftAnimation();
            }

        }

        /// <summary>
        /// setting the turn left and turn right boolean parameters in the animator component to false
        /// </summary>
        void StopTurningAnimation()
        {
            MyAnimator.SetBool(turnRight_Anim, false);
            MyAnimator.SetBool(turnLeft_Anim, false);
        }

        /// <summary>
        /// setting the turn left boolean parameter in the animator component to true and the turn right boolean parameter to false
        /// </summary>
        void TurnLeftAnimation()
        {
            // The opposite flag is cleared first so both turn flags are never true together.
            MyAnimator.SetBool(turnRight_Anim, false);
            MyAnimator.SetBool(turnLeft_Anim, true);
        }

        /// <summary>
        /// setting the turn right boolean parameter in the animator component to true and the turn left boolean parameter to false
        /// </summary>
        void TurnRightAnimation()
        {
            MyAnimator.SetBool(turnLeft_Anim, false);
            MyAnimator.SetBool(turnRight_Anim, true);
        }
    }
}
