// Stand-in for the mines kit's GameManager: on waking it publishes its AudioSource, the object
// tagged Player and the play field the scene gives it.
using UnityEngine;

namespace MinesEvader
{
	public class GameManager : MonoBehaviour
	{
		public static AudioSource audioSource;
		public static GameObject player;
		public static Rect gameField;

		[Tooltip("the area the player is kept inside, in world units")]
		public Rect GameField;

		void Awake()
		{
			audioSource = GetComponent<AudioSource>();
			player = GameObject.FindGameObjectWithTag("Player");
			gameField = GameField;
		}
	}
}
