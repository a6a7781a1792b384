/*
 * Starts an enemy on the path set for its type by handing the matching DOTweenPath array to its
 * EnemyDefinition.
 */
using UnityEngine;
using DG.Tweening;

public class MovePathControllerByDOTween : MonoBehaviour {


	public DOTweenPath[] SmallEnemyPaths;

	public DOTweenPath[] MiddleEnemyPaths;

	public DOTweenPath[] BossEnemyPaths;

    public bool isSmallPlaneShoot = true;

	public void StartMove(EnemyType enemyType,Transform enemy,int itemIndex){

		// All three types receive the same isSmallPlaneShoot flag; any other type is not started.
		switch (enemyType) {
		case EnemyType.SMALLPLANE:
            enemy.GetComponent<EnemyDefinition>().StartMove(SmallEnemyPaths,isSmallPlaneShoot,itemIndex);
			break;
		case EnemyType.MIDDLEPLANE:
            enemy.GetComponent<EnemyDefinition>().StartMove(MiddleEnemyPaths,isSmallPlaneShoot,itemIndex);
			break;
		case EnemyType.BOSS:
            enemy.GetComponent<EnemyDefinition>().StartMove(BossEnemyPaths,isSmallPlaneShoot,itemIndex);
			break;
		default:
			break;
		}
	}
}
