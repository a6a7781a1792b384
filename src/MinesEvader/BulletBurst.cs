using UnityEngine;
using UnityEngine.Events;

namespace MinesEvader
{
    [RequireComponent(typeof(ParticleSystem))]
    public class BulletBurst : MonoBehaviour
    {
        [Tooltip("your functions will get called when a bullet hit the player")]
        public UnityEvent OnBulletPlayer;//a UnityEvent to be called when a bullet hit the player

        [Tooltip("optional reference to the ParticleSystem ,it should be assign for faster instantiate of the Weapon")]
        [Space]
        public ParticleSystem MyParticleSystem;

        [Tooltip("Audio Clip to be played with each shot")]
        [Space]
        public AudioClip FireClip;//Audio Clip to be played with each shot

        [Tooltip("distance that bullets travel in world unit")]
        [Space]
        public float Distance = 20;//distance that bullets travel in world unit

        [Tooltip("speed of the bullets (Unit/Sec)")]
        public float Speed = 6;//speed of the bullets

        [Tooltip("number of the bullets")]
        public int Number = 16;//number of the bullets

        [Tooltip("use this value if you want to shift the fire point from  the center")]
        public float EmitDistance = 0.6f;//use this value if you want to shift the fire point from  the center

        /// <summary>
        /// Bullet lifetime in seconds. With Distance 20 and Speed 6 it is about 3.33, so each
        /// bullet dies once it has covered Distance.
        /// </summary>
        float Time;//number of seconds that bullets reach the Distance from the fire point

        [Tooltip("draw the path that the bullets will take")]
        [Space]
        public bool DrawGizmo = true;//default value //draw the path that the bullets will take

        // Use this for initialization
        void Start()
        {

            if (MyParticleSystem == null)
            {
                MyParticleSystem = gameObject.GetComponent<ParticleSystem>(); //setting the MyParticleSystem
            }

        }

        /// <summary>
        /// call this function for the weapon to fire the bullets
        /// </summary>
        public void Fire()
        {
            // Speed must not be zero. This is recomputed on every shot, so changes to Distance or
            // Speed apply to the next shot.
            Time = Distance / Speed;

            // Rotation is reset before emitting so every shot starts from the same orientation.
            transform.rotation = Quaternion.identity;

            ParticleSystem.MainModule main = MyParticleSystem.main;
            main.startLifetime = Time;

            // This is the angle between neighbouring bullets. Number 16 gives 22.5 degrees, about
            // 0.393 radians. Number 0 emits nothing but still plays the clip, and a negative
            // Number throws when the array is created.
            float OneRad = (360f / Number) * Mathf.Deg2Rad;

            ParticleSystem.EmitParams[] myEmits = new ParticleSystem.EmitParams[Number];

            for (int i = 0; i < Number; i++)
            {
                // Bullets lie in the XY plane. The first one points along +X and the rest follow
                // counter-clockwise.
                Vector3 dir = new Vector3(Mathf.Cos(i * OneRad), Mathf.Sin(i * OneRad), 0);

                // Each bullet starts EmitDistance from the centre and moves outward at Speed.
                myEmits[i].position = dir * EmitDistance;
                myEmits[i].velocity = dir * Speed;

            }

            GameManager.audioSource.PlayOneShot(FireClip);

            for (int i = 0; i < myEmits.Length; i++)
            {
                MyParticleSystem.Emit(myEmits[i], 1);
            }

        }

        /// <summary>
        /// call this function if you use this Weapon as instance and want to destroy it after fire
        /// </summary>
        public void FireAndDestroy()
        {
            Time = Distance / Speed;

            // The weapon is detached so that moving or destroying the parent does not affect it
            // before its own delayed Destroy.
            transform.parent = null;

            transform.rotation = Quaternion.identity;

            ParticleSystem.MainModule main = MyParticleSystem.main;
            main.startLifetime = Time;

            float OneRad = (360f / Number) * Mathf.Deg2Rad;

            ParticleSystem.EmitParams[] myEmits = new ParticleSystem.EmitParams[Number];

            for (int i = 0; i < Number; i++)
            {
                Vector3 dir = new Vector3(Mathf.Cos(i * OneRad), Mathf.Sin(i * OneRad), 0);

                myEmits[i].position = dir * EmitDistance;
                myEmits[i].velocity = dir * Speed;

            }


            GameManager.audioSource.PlayOneShot(FireClip);

            for (int i = 0; i < myEmits.Length; i++)
            {
                MyParticleSystem.Emit(myEmits[i], 1);
            }

            // The weapon is destroyed only after Time has passed, so the last bullets reach
            // Distance first.
            Destroy(gameObject, Time);
        }


        /// <summary>
        /// Unity calls this only when the particle system's collision module has collision messages
        /// enabled.
        /// </summary>
        private void OnParticleCollision(GameObject other)
        {
            //check if the collision are with the player
            if (other.GetComponent<Player>() != null)
            {
                //this bullet hit the player
                OnBulletPlayer.Invoke();
            }
        }



        private void OnDrawGizmos()
        {
            // Checking Number > 0 avoids dividing by zero in DrawBulletsPaths.
            if (DrawGizmo && Number > 0)
            {
                Gizmos.color = Color.yellow;

                DrawBulletsPaths();

                GizmosExtension.DrawCircle((Vector2)transform.position, EmitDistance);
            }
        }

        void DrawBulletsPaths()
        {
            float OneRad = (360f / Number) * Mathf.Deg2Rad;

            for (int i = 0; i < Number; i++)
            {
                Vector3 dir = new Vector3(Mathf.Cos(i * OneRad), Mathf.Sin(i * OneRad), 0);

                // Each line runs from the emit point to Distance beyond it, which is where a
                // bullet's lifetime ends.
                Gizmos.DrawLine(dir * EmitDistance + transform.position, dir * (Distance + EmitDistance) + transform.position);
            }
        }
    }
}
