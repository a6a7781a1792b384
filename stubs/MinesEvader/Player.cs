// Stand-in for the mines kit's Player: arrow-key input moves it by force and turns it by torque,
// with speed and turn capped and the position kept inside GameManager.gameField.
using UnityEngine;

namespace MinesEvader
{
	[RequireComponent(typeof(Rigidbody2D))]
	public class Player : MonoBehaviour
	{
		public int MaxHealth = 3;
		public int currentHealth;
		public Rigidbody2D MyRigidbody;
		public float Speed = 5;
		public float RotationSpeed = 200;

		protected virtual void Start()
		{
			currentHealth = MaxHealth;
			if (MyRigidbody == null)
			{
				MyRigidbody = GetComponent<Rigidbody2D>();
			}
		}

		void Update()
		{
			if (Input.GetKey(KeyCode.UpArrow)) Forward();
			if (Input.GetKey(KeyCode.DownArrow)) BackWard();
			if (Input.GetKey(KeyCode.RightArrow)) TurnRight();
			if (Input.GetKey(KeyCode.LeftArrow)) TurnLeft();
		}

		protected virtual void FixedUpdate()
		{
			if (MyRigidbody.velocity.magnitude >= Speed)
			{
				MyRigidbody.velocity = MyRigidbody.velocity.normalized * Speed;
			}
			MyRigidbody.angularVelocity = Mathf.Clamp(MyRigidbody.angularVelocity, -RotationSpeed, RotationSpeed);
			Rect field = GameManager.gameField;
			MyRigidbody.position = new Vector2(Mathf.Clamp(MyRigidbody.position.x, field.xMin, field.xMax),
				Mathf.Clamp(MyRigidbody.position.y, field.yMin, field.yMax));
		}

		public virtual void Forward()
		{
			MyRigidbody.AddForce(transform.forward * Speed);
		}

		public virtual void BackWard()
		{
			MyRigidbody.AddForce(-transform.forward * Speed);
		}

		public virtual void TurnRight()
		{
			MyRigidbody.AddTorque(-RotationSpeed);
		}

		public virtual void TurnLeft()
		{
			MyRigidbody.AddTorque(RotationSpeed);
		}
	}
}
