// Stand-in for Fast Shadow Projector's ShadowProjector component: it draws nothing.
using UnityEngine;

public class ShadowProjector : MonoBehaviour {
}
