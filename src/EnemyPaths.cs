/*
 * Holds a list of transforms, meant as waypoints for an enemy path.
 */
using UnityEngine;

public class EnemyPaths : MonoBehaviour
{
    public Transform[] pointPath;
}
