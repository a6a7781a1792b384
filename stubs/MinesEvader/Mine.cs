// Stand-in for the mines kit's Mine: the common base of ChainMine and TrackMine.
using UnityEngine;

namespace NotComponent
{
	public abstract class Mine : MonoBehaviour
	{
	}
}
