using UnityEngine;
using UnityEngine.Events;
using DarkTonic.CoreGameKit;

namespace MinesEvader
{
    /// <summary>
    /// This is the minimal functionality of chainmine with opitpmized number of its components.
    /// attach it to a GameObject with rigidbody and collider component and then apply changes
    /// </summary>
    public class ChainMine : NotComponent.Mine
    {
        [Tooltip("your functions will get called when mine enters the detonate mode")]
        public UnityEvent OnDetonationStart;//a UnityEvent that is called when mine enter the detonation mode

        [Tooltip("your functions will get called when the mine explodes")]
        public UnityEvent OnDestroy;//a UnityEvent that is called when mine explodes

        [Tooltip("optional reference to the Rigidbody2D ,it should be assign for faster instantiate of the mine")]
        [Space]
        public Rigidbody MyRigidbody;//reference to the Rigidbody2D component

        [Tooltip("for the mine to get close to the player where ever it respawn")]
        [Space]
        public float NormalSpeed = 0.2f; //for the mine to get close to the player where ever it respawn

        [Tooltip("if the player fall in this radius the mine will force itself to player position")]
        [Space]
        public float DetectRadius = 3.5f;//if the player fall in this radius the mine will force itself to player position

        [Tooltip("minimum distance from the player in world unit for the mine to get in the detonate mode")]
        [Space]
        public float DistanceToDetonation = 2;//minimum distance from the player in world unit for the mine to get in the detonate mode

        [Tooltip("time for the mine to get explode after the detonate phase")]
        public float DetonationDuration = 1;//time for the mine to get explode after the detonate phase

        [Tooltip("radius of the mine explosion")]
        [Space]
        public float ExplosionRadius = 2;//radius of the mine explosion

        [Tooltip("force the mine will apply when its detect the player")]
        [Space]
        public float NormalForce = 5;//force the mine will apply when its detect the player

        [Tooltip("force the mine will apply when the mine collide with other mine of same type")]
        public float ChainForce = 8;//force the mine will apply when the mine collide with other mine of same type

        [Tooltip("prevent the mine from impulse again until it reach the speed treshold")]
        [Space]
        public float SpeedThreshHold = 1;//prevent the mine from impulse again until it reach the speed treshold

        [Tooltip("make the mine rotate by its speed at random rotation axis")]
        [Space]
        public bool DisableMineRotation;//make the mine rotate by its speed at random rotation axis

        [Tooltip("draw a circles for the (DetectRadius, DistanceToDetonate, ExplosionRadius)")]
        [Space]
        public bool DrawGizmo = true;//draw a circles for the (DetectRadius, DistanceToDetonate, ExplosionRadius)

        /// <summary>
        /// direction and distance are refreshed every FixedUpdate. ImpulseToTatget and DelayDestroy
        /// use whatever values the last step left.
        /// </summary>
        Vector3 direction;
        float distance;
        bool DetonateMode;
        GameObject PlayerSet;

        // Use this for initialization
        void Start()
        {
            if (MyRigidbody == null)
            {
                MyRigidbody = gameObject.GetComponent<Rigidbody>();
            }

            // Rotation is either frozen on all axes, or the mine starts at a random rotation and
            // physics is free to spin it.
            if (DisableMineRotation)
            {
                MyRigidbody.constraints = RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX;
            }
            else
            {
                 
                transform.rotation = Random.rotation;
            }
        }

        /// <summary>
        /// OnEnable runs again each time a pooled mine is respawned: the mine may detonate again. The
        /// player lookup is repeated only if the reference was lost.
        /// </summary>
        private void OnEnable()
        {
            DetonateMode = false;
            if (PlayerSet == null)
            {
                PlayerSet = GameObject.FindGameObjectWithTag("PlayerParent"); //setting the player

            }
        }

        void FixedUpdate()
        {

            // The lookup is retried every physics step until an object tagged PlayerParent exists.
            // Until then the mine is not steered.
            if (PlayerSet == null)
            {
                PlayerSet = GameObject.FindGameObjectWithTag("PlayerParent"); //setting the player

            }

            if (!PlayerSet)
            {
                return;
            }


            direction = PlayerSet.transform.position - transform.position;
            // distance is taken before normalizing, so it stays in world units.
            distance = direction.magnitude;

            direction = direction.normalized;


            if (distance <= DetectRadius)
            {

                // The mine lunges only while slow. With the defaults that means at or below 1 +
                // 0.2 = 1.2 units per second, so each lunge must slow down before the next one.
                if (MyRigidbody.velocity.magnitude <= SpeedThreshHold + NormalSpeed)
                {
                    ImpulseToTatget(NormalForce);
                }
            }
            else
            {
                //moving the mine slowly toward the player
                MyRigidbody.velocity = direction * NormalSpeed;
            }


            // DetonateMode ensures the tick sound, the timer and OnDetonationStart happen only
            // once per spawn.
            if (distance <= DistanceToDetonation && !DetonateMode)
            {
                DarkTonic.MasterAudio.MasterAudio.PlaySound("MineTick");
                // Invoke takes the method name as a string, so renaming DelayDestroy stops it from
                // running without any error.
                Invoke("DelayDestroy", DetonationDuration);
                //if the mine is in the DistanceToDetonate then wait for seconds then explode
                //delay destroy is seperated in case for some reason the mine got destroy while waiting for the seconds and invoke.

                OnDetonationStart.Invoke();//calling the UnityEvent
                DetonateMode = true;
            }

        }


        /// <summary>
        /// applying a force to the rigidbody
        /// </summary>
        public void ImpulseToTatget(float force)
        {
            //shoot toward the player
            MyRigidbody.AddForce(direction * force, ForceMode.Impulse);

        }

        /// <summary>
        /// Damage uses the distance from the last FixedUpdate, not the position at the moment of
        /// the explosion. The player takes 1 damage only when both the player and this mine have a
        /// Killable.
        /// </summary>
        void DelayDestroy()
        {
            OnDestroy.Invoke();//calling the UnityEvent

            if (distance <= ExplosionRadius)
            {
                if (PlayerSet != null)
                {
                    Killable player = PlayerSet.GetComponent<Killable>();
                    Killable mine = GetComponent<Killable>();

                    if (player && mine)
                    {
                        player.TakeDamage(1, mine);

                    }
                }
            }

            // The mine goes back to the pool half a second after the explosion events have run.
            Invoke("DelayDeSpawn", 0.5f);
        }

        void DelayDeSpawn()
        {
            DarkTonic.CoreGameKit.PoolBoss.Despawn(transform);
        }
    }
}
