using UnityEngine;
using UnityEngine.Events;
using NotComponent;
using UnityEngine.Serialization;
namespace MinesEvader
{
	/// <summary>
	/// mine that will expload arround the player to gave him much time to escape
	/// </summary>
	[RequireComponent(typeof(Rigidbody2D))]
	public class TrackMine : Mine {
		[Tooltip("for the mine to get close to the player where ever it respawn")]
		[Space]
		public float NormalSpeed =.3f;
  
        /// <summary>
        /// if the player fall in this radius the mine will force itself to player position
        /// </summary>
		[Tooltip("if the player fall in this radius the mine will force itself to player position")]
      
		[Space(8)]
		public float DetectRadius = 8;

		/// <summary>
		/// distance from the player for the mine to start detonate itself
		/// </summary>
		[Space(8)]
		[Tooltip("minimum distance from the player in world unit for the mine to get in the detonate mode")]
		public float	DistanceToDetonation = 1.5f;

		/// <summary>
		/// time for the mine to get explode after the detonate phase
		/// </summary>
		[Tooltip("time for the mine to get explode after the detonate phase")]
		public float DetonationDuration = 2;

        /// <summary>
        /// radius of the mine explosion to evaluate if the will the player get damages if the bomb explode on player
        /// </summary>
		[Space(8)]
		[Tooltip("radius of the mine explosion")]

        public float ExplosionRadius = 2;

		/// <summary>
		/// when the player is near and start to detect till...
		/// </summary>
		[Space(8)]
		[Tooltip("the speed the mine will have when it first detects the player")]
		public float StartSpeed = 4;

		/// <summary>
		/// when the player is enter detonate distance
		/// </summary>
		[Tooltip("the speed the mine will have when it get close to the player")]
		public float EndSpeed = 2;

		#region event
		[Tooltip("your functions will get called when the mine or its explosion hit the player")]
		public UnityEvent OnHittingPlayer;
		[Tooltip("your functions will get called when mine enters the detonate mode")]
		public UnityEvent OnDetonationStart;
		[Tooltip("your functions will get called when the mine explodes")]
		public UnityEvent OnDestroy;
		#endregion

		/// <summary>
		/// reference to the mine rigidbody to optimize in the late update also to chanage its velocity
		/// just described above
		/// </summary>
		#region common
		[Tooltip("optional reference to the Rigidbody2D ,it should be assign for faster instantiate of the mine")]
		[Space]
		public Rigidbody2D MyRigidbody;
        #endregion


        [Tooltip("Audio Clip to be played when Mine enter detonate phase")]
        public AudioClip DetonationClip;

		#region Tweaks
		/// <summary>
		/// if true the mine will detonate on the player when touching it
		/// </summary>
		[Tooltip("invoke OnHittingTarget event when the mine hit the player")]
		[Space]
		public bool  AllowCollisionDamage;

		/// <summary>
		/// miscelaneous
		/// </summary>
		[Tooltip("make the mine rotate by its speed at random rotation axis")]
		[Space]
		public bool DisableMineRotation;


		/// <summary>
		/// display the detction circle and expload in the edit nmode
		/// </summary>
		[Tooltip("draw a circles for the (DetectRadius, DistanceToDetonate, ExplosionRadius)")]
		[Space]
		public bool DrawGizmo = true;

		#endregion

		//local variables to optmize the late update function and avoid unnecesary allocations in garbage collector
		#region variables
		private float speed;
		private float distance;
		private Vector3 direction;
		private bool DetonationMode;

		#endregion


		// Use this for initialization
		void Start () {
			//get reference to the rigidbody
			if (MyRigidbody == null)
			{
				MyRigidbody = gameObject.GetComponent<Rigidbody2D>();
			}
			//random rotation
			if (!DisableMineRotation)
			{
				transform.rotation = Random.rotation;
			}
			else
			{
				// Keeps collisions from spinning the mine when rotation is off.
				MyRigidbody.constraints = RigidbodyConstraints2D.FreezeRotation;
			}
			//set rigidbody propreties
			MyRigidbody.gravityScale = 0;
		}

		#region Core
		void FixedUpdate () {
			//we need to wait for gaem manager to finish load the level
			if (!GameManager.player)
				return;
			//player is loaded now we can do our job
			direction = GameManager.player.transform.position - transform.position;
			//distance between player and the mine determine the speed of the mine
			distance = direction.magnitude;
			// Normalized after the magnitude is read, so distance keeps world units. A mine
			// sitting exactly on the player gets a zero direction and stops.
			direction.Normalize();
			//lerp between end speed and start speed where normzlized distance is the speed
			if (distance <= this.DetectRadius)
			{
                // Speed scales with distance inside DetectRadius: StartSpeed at the edge, EndSpeed
                // at contact. With radius 8, start 4 and end 2, a distance of 4 gives t 0.5 and
                // speed 3.
                speed = Mathf.Lerp(this.EndSpeed, this.StartSpeed, distance / DetectRadius);
				MyRigidbody.velocity = direction * speed;
				//rotate the mine
				if (!DisableMineRotation)
				{
					// Degrees per second, so speed 3 spins at 300.
					MyRigidbody.angularVelocity = speed * 100;
				}
				//start detonation
				if (distance <= this.DistanceToDetonation && !this.DetonationMode)
				{
                    GameManager.audioSource.PlayOneShot(DetonationClip);
					// Called by name, so renaming Destroy() breaks this without a compile error.
					// Once scheduled, it fires after DetonationDuration even if the player
					// escapes.
					Invoke("Destroy",this.DetonationDuration);
					this.OnDetonationStart.Invoke();
					// Set after scheduling so the sound, timer and event run only once per mine.
					this.DetonationMode = true;
				}
			}
			else
			{
				// Outside DetectRadius the mine drifts at a constant speed that does not depend on
				// distance.
				MyRigidbody.velocity = direction * NormalSpeed;
			}

		}
		#endregion

		/// <summary>
		/// Uses the distance from the last FixedUpdate rather than measuring again at explosion
		/// time.
		/// </summary>
		void Destroy()
		{
			//play our event 
			this.OnDestroy.Invoke();
			//if we ccan get the player by our explosion
			if (distance <= this.ExplosionRadius)
			{
				//invoke the event 
				OnHittingPlayer.Invoke();
			}
			//destroy this Mine Object
			Destroy(this.gameObject);
		}

		private void OnCollisionEnter2D(Collision2D col)
		{
			if(!AllowCollisionDamage)
			{
				return;
			}
			// Can fire on every new contact, and also in addition to the explosion hit.
			if (col.gameObject.tag == "Player")
			{
				OnHittingPlayer.Invoke();
			}
		}

		/// <summary>
		/// most to test the mine behaviour in the edit mine
		/// </summary>
		private void OnDrawGizmos()
		{
			if(!DrawGizmo)
			{
				return;
			}
			// Colors match the radii: green for detect, red for explosion, blue for detonation.
			Gizmos.color = Color.green;
			GizmosExtension.DrawCircle(this.transform.position, this.DetectRadius);
			Gizmos.color = Color.red;
			GizmosExtension.DrawCircle(this.transform.position, this.ExplosionRadius);
			Gizmos.color = Color.blue;
			GizmosExtension.DrawCircle(transform.position,DistanceToDetonation);
		}
	}


}
