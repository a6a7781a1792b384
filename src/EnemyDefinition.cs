/*
 * Drives an enemy's flight once it is spawned. StartMove picks a movement plan by enemy type and
 * chains DOTween tweens along waypoints taken from DOTweenPath components; a plan ends in a pooled
 * despawn, an endless boss loop, or a hand-off to the ICode state machine's "AI" node. Waypoint
 * callbacks tilt ChildTransform, and on named small-plane paths they start InvokeRepeating ramps
 * that lower and then restore MyTween's timeScale through the shared SetTime and TargetTime
 * fields. The state machine calls back through ICodeEventReceiver to fire shots or leave along
 * secondPath. Awake and OnEnable cache what the rest needs, so StartMove has to run after the
 * object is enabled.
 */
using UnityEngine;
using DG.Tweening;
using DarkTonic.CoreGameKit;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class EnemyDefinition : MonoBehaviour {

	/// <summary>
	/// Selects the branch StartMove takes and is passed to every EnemyBulletChoice call, so it
	/// picks both the movement plan and the shot pattern.
	/// </summary>
	public EnemyType enmeyType;
    //boss移动速度
	public float MoveSpeed = 10;
    //boss个性化状态
    public BossState bossState;
    //需要修改的背景音乐
    public string bossBGM;
    // Boss 其他的图片的Transform
    public Transform ChildTransform;
    //自身的Transform
    private Transform myTransform;
    //控制敌机关卡之间的变化的
    private GameUIController guc;
    /// <summary>
    /// Fetched in Awake; the movement methods fetch it again if it is still null before they call
    /// ChoiceShot or stopShoot.
    /// </summary>
    private EnemyBulletChoice ebc;
    //最后的位置
    [HideInInspector]
    public float  lastposition;

    /// <summary>
    /// Scratch vector that the rotation and waypoint code reuses; its value only means something
    /// right after the Set call before it.
    /// </summary>
    private Vector3 tempVector3 = Vector3.zero;

    private Vector3 randomEndPos1 = Vector3.zero;
    private Vector3 randomEndPos2 = Vector3.zero;
    /// <summary>
    /// Holds the two candidate exit points for the special small-plane paths; one of them is picked
    /// at random and appended to the path.
    /// </summary>
    private Vector3[] randomEndPos = new Vector3[2];
    private Vector3 finallyEndPos = Vector3.zero;

    /// <summary>
    /// Waypoints actually tweened by a small plane: the path's own waypoints, plus one random exit
    /// point on the special paths.
    /// </summary>
    private Vector3[] smallplanepath;
    //关卡中的判断是否进行变化的控制
    public bool isChangeBGM = true;

    //shadow
    private ShadowProjector shadowProjector;

    //修改speed的比例
    private float SetTime = 1.0f;
    /// <summary>
    /// Floor that SetSlowRotate lowers the tween's timeScale towards; some paths raise it to 0.9 or
    /// 0.95 so they slow down less.
    /// </summary>
    private float TargetTime = 0.85f;

    /// <summary>
    /// Name of the current small-plane path; StartMove and OnSmallPlaneWayPointChange compare it
    /// with fixed names to choose hit points, exit points and banking.
    /// </summary>
    private string PathName;

    /// <summary>
    /// Set only for ordinary small-plane paths and by doLeave; the timeScale ramps and the
    /// small-plane waypoint handler do nothing while it is null.
    /// </summary>
    private Tween MyTween;

    //设定的路径
    private DOTweenPath currentPath;
    //上升状态的路径
    private DOTweenPath secondPath;

    /// <summary>
    /// Target of the bobbing move in changeToNextState: the current position lowered by 0.5 units.
    /// </summary>
    private Vector3 updonwPosition = Vector3.zero;

    private ICode.ICodeBehaviour behaviour;

    //伤害控制
    private Killable enemyKillable;
    //当前的关卡数
    private int currentindex;

    /// <summary>
    /// Hit points the prefab starts with. StartMove restores them on ordinary paths, because a
    /// pooled instance may still carry the 30 set for a special path.
    /// </summary>
    private int defaultHitPoint;

    private Vector3 lastPoint;
    /// <summary>
    /// Copy of the special path's waypoints, so adding the exit point leaves the DOTweenPath's own
    /// list untouched.
    /// </summary>
    private List<Vector3> tempVectorList;
    void Awake() {
        // Needs an object tagged UIRoot that carries a GameUIController; otherwise GetComponent is
        // called on null and Awake throws.
        guc = GameObject.FindGameObjectWithTag("UIRoot").GetComponent<GameUIController>();
        ebc = GetComponent<EnemyBulletChoice>();

        //设置阴影
        if ((SceneManager.GetActiveScene().name == "level6"
            || SceneManager.GetActiveScene().name == "level7" || SceneManager.GetActiveScene().name == "level8")) {
            // In the level6, level7 and level8 scenes the enemy's ShadowProjector, if it has one,
            // is destroyed so no shadow is cast there.
            shadowProjector = GetComponent<ShadowProjector>();
            if (shadowProjector != null) {
                Destroy(shadowProjector);
            }
        }

        enemyKillable = GetComponent<Killable>();

        // Read in Awake, before StartMove can overwrite hitPoints, so it holds the value the
        // instance was created with.
        defaultHitPoint = enemyKillable.hitPoints.Value;
    }
    void Start() {
        // Only bosses touch the music: the boss track replaces guc.BGMName when isChangeBGM is
        // set, then the playlist plays it or stops, depending on the saved music setting.
        if (enmeyType == EnemyType.BOSS) {
            
            if (isChangeBGM) {
                guc.BGMName = bossBGM;
            }

            if (Singleton<GameDataManager>.Instance.getMusicStatus()) {
                // 播放背景音乐
                DarkTonic.MasterAudio.MasterAudio.TriggerPlaylistClip(guc.BGMName);
            } else {
                DarkTonic.MasterAudio.MasterAudio.StopPlaylist();
            }
        }
    }

    /// <summary>
    /// Transform and FSM behaviour are cached on the first enable and reused by later enables of
    /// the same pooled instance.
    /// </summary>
    void OnEnable() { 
        if(myTransform == null) {
            myTransform = transform;
        }
        if(behaviour == null) {
            behaviour = ICode.FsmUtility.GetBehaviour(gameObject);
        }

        if(behaviour != null) {
            // Paired with the unsubscribe in OnDisable, so a pooled instance that is enabled again
            // holds one handler, not several.
            behaviour.onReceiveEvent += ICodeEventReceiver;
        }
    }

    void OnDisable() {
        if(behaviour != null) {
            //处理
            behaviour.SetNode("Idle");
            behaviour.onReceiveEvent -= ICodeEventReceiver;
        }
        if(ChildTransform != null) {
            // Clears any bank left on the child visuals by the rotation tweens.
            ChildTransform.SetLocalEulerAngles(0,0,0);
        }
    }

    private void ICodeEventReceiver(string parm, object parm2) {
		// "leave" turns the enemy towards secondPath's transform over half a second and then flies
		// that path; secondPath is assigned only by StartMove, for a small plane given more than
		// one path.
		if(parm == "leave") {
            myTransform.DOLookAt(secondPath.transform.position, 0.5f)
                .SetEase(Ease.Linear)
                .OnComplete(doLeave)
                .SetAutoKill();
		} else if (parm == "EnemyShot") {
            // Shot pattern 0 is used for FSM-requested shots; StartMove's opening volleys use
            // pattern 1.
            ebc.ChoiceShot(0, this.enmeyType);
        }
    }

    private void doLeave() {
        // Speed-based, so MoveSpeed is units per second, not a duration; the enemy goes back to
        // the pool when the path ends.
        MyTween = myTransform.DOPath(secondPath.wps.ToArray(), MoveSpeed).
                   SetLookAt(0.01f).
                   SetSpeedBased()
                  .SetEase(Ease.Linear).OnComplete(DespawnedEnemy).SetAutoKill();
    }

    /// <summary>
    /// enemyPath[0] is the main path; small planes also take enemyPath[1] as the exit path for
    /// "leave". itemIndex is the plane's place in its group and spreads the random exit points
    /// apart.
    /// </summary>
    public void StartMove(DOTweenPath[] enemyPath, bool isShoot, int itemIndex) {
        currentindex = itemIndex;
        switch (enmeyType) { 
            case EnemyType.SMALLPLANE:
                if(ebc == null) {
                    ebc = this.GetComponent<EnemyBulletChoice>();
                }

                currentPath = enemyPath[0];
                if (enemyPath.Length > 1) {
                    secondPath = enemyPath[1];
                }
                PathName = currentPath.name;
                // These two paths end in hovering AI behaviour: hit points become 30 and a random
                // exit point past the last waypoint is appended.
                if (PathName == "EnemyPath1_1_1" || PathName == "EnemyPath4_1_1") {
                    enemyKillable.hitPoints.Value = 30;
                    //从改路径中的最后退出
                    tempVectorList = new List<Vector3>(currentPath.wps.ToArray());
                    lastPoint = tempVectorList[tempVectorList.Count - 1];
                    if(PathName == "EnemyPath1_1_1") {
                        // Worked example for EnemyPath1_1_1 with currentindex 2 and lastPoint at x
                        // 0, z 0: the first candidate gets x between 1 and 3 and z between 0 and
                        // -3, the second x between 0 and 3 and z between -1 and -3; y stays at the
                        // last waypoint's height.
                        randomEndPos1.Set(Random.Range(lastPoint.x + (currentindex -1 ), lastPoint.x + currentindex + 1), lastPoint.y, Random.Range(lastPoint.z, lastPoint.z - currentindex - 1));
                        randomEndPos2.Set(Random.Range(lastPoint.x, lastPoint.x + currentindex + 1), lastPoint.y, Random.Range(lastPoint.z - (currentindex - 1), lastPoint.z - currentindex - 1));
                    } else if(PathName == "EnemyPath4_1_1") {
                        // Mirror of the EnemyPath1_1_1 case: the x offsets are subtracted, so the
                        // exit lands on the other side of the last waypoint.
                        randomEndPos1.Set(Random.Range(lastPoint.x - (currentindex - 1), lastPoint.x - (currentindex + 1) ), lastPoint.y, Random.Range(lastPoint.z, lastPoint.z - currentindex - 1));
                        randomEndPos2.Set(Random.Range(lastPoint.x, lastPoint.x - (currentindex + 1)), lastPoint.y, Random.Range(lastPoint.z - (currentindex - 1), lastPoint.z - currentindex - 1));
                    }
                    randomEndPos[0] = randomEndPos1;
                    randomEndPos[1] = randomEndPos2;
                    // The integer overload of Random.Range leaves out its upper bound, so the
                    // index is 0 or 1.
                    finallyEndPos = randomEndPos[Random.Range(0, 2)];
                    tempVectorList.Add(finallyEndPos);
                    smallplanepath = tempVectorList.ToArray();

                    myTransform.DORestart();
                    // Eases out towards the exit point with Z rotation locked and hands over to
                    // changeToNextState instead of despawning; MyTween is not set here, so no
                    // waypoint ramps run.
                    myTransform.DOPath(smallplanepath, MoveSpeed).
                    SetLookAt(0.01f).
                    SetSpeedBased()
                   .SetEase(Ease.OutQuad).SetOptions(false, AxisConstraint.None, AxisConstraint.Z)
                   .OnComplete(changeToNextState).SetAutoKill();
                } else {
                    // Undoes the 30 hit points that a pooled instance may keep from a special
                    // path.
                    enemyKillable.hitPoints.Value = defaultHitPoint;
                    // Each path starts at full speed with the default slowdown target, whatever a
                    // pooled instance's last path left.
                    SetTime = 1.0f;
                    TargetTime = 0.85f;
                    if (isShoot) {
                        ebc.ChoiceShot(1, this.enmeyType);
                    }

                    smallplanepath = currentPath.wps.ToArray();
                    myTransform.DORestart();
                    // Keeping the tween in MyTween lets the waypoint handler and the timeScale
                    // ramps change its speed mid-flight.
                    MyTween = myTransform.DOPath(smallplanepath, MoveSpeed).
                        SetLookAt(0.01f).
                        SetSpeedBased()
                       .SetEase(Ease.Linear).OnComplete(DespawnedEnemy).SetAutoKill().OnWaypointChange(OnSmallPlaneWayPointChange);
                }

			break;
			case EnemyType.MIDDLEPLANE:
                //如果是需要动态变化的move
                if(enemyPath[0].wps.Count == 0) {
                    myTransform.DORestart();
                    // Keeps only the yaw, dropping pitch and roll a pooled instance may have kept,
                    // before the stage starts.
                    tempVector3.Set(0, myTransform.eulerAngles.y, 0);
                    myTransform.eulerAngles = tempVector3;
                    // First stage runs at a fixed 4 units per second without shooting; on
                    // completion the second stage starts with the same container.
                    myTransform.DOPath(enemyPath[0].GetComponentsInChildren<DOTweenPath>()[1].wps.ToArray(), 4)
                   .SetEase(Ease.Linear).OnComplete(delegate () {
                       MiddlePlaneSecondPath(enemyPath[0]);
                   }).SetSpeedBased().SetAutoKill();
                } else {
                    if (ebc == null) {
                        ebc = this.GetComponent<EnemyBulletChoice>();
                    }
                    // Middle planes on a plain path shoot at once and despawn at its end.
                    ebc.ChoiceShot(1, this.enmeyType);
                    myTransform.DORestart();
                    tempVector3.Set(0, myTransform.eulerAngles.y, 0);
                    myTransform.eulerAngles = tempVector3;
                    myTransform.DOPath(enemyPath[0].wps.ToArray(), MoveSpeed).
                        SetLookAt(0.01f).
                        SetSpeedBased()
                       .SetEase(Ease.Linear).OnComplete(DespawnedEnemy).SetAutoKill();
                }

            break;
            case EnemyType.BOSS:
                // Kept in currentPath because moveTo3Path, moveTo4Path and moveTo5Path later read
                // child paths 3 to 5 from it.
                currentPath = enemyPath[0];
                myTransform.DORestart();
                // Boss entry: child path 1 at 6 units per second, then child path 2 loops until
                // one of the moveTo methods replaces it.
                myTransform
                    .DOPath(currentPath.GetComponentsInChildren<DOTweenPath>()[1].wps.ToArray(),
                        6)
                    .SetEase(Ease.Linear).OnComplete(delegate () {
                        SecondPathStartMove(currentPath.GetComponentsInChildren<DOTweenPath>()[2].wps.ToArray());
                    })
                    .SetSpeedBased().SetAutoKill();
            break;
            case EnemyType.SATELLITE:
                myTransform.DORestart();
                // Moves straight down the world Z axis to -6 at 4 units per second, then despawns.
                myTransform.DOMoveZ(-6,4)
                    .SetEase(Ease.Linear)
                    .SetSpeedBased()
                    .OnComplete(DespawnedEnemy).SetAutoKill();
            break;
			// Chain mines get no movement here.
			case EnemyType.CHAINMINE:
			break;
		} 
	}

    /// <summary>
    /// Second middle-plane stage: shoots, flies child path 2 at twice MoveSpeed, banks at waypoints
    /// 0 to 2, then starts stage three.
    /// </summary>
    private void MiddlePlaneSecondPath(DOTweenPath enemyPath) {
        Vector3[] secondpath = enemyPath.GetComponentsInChildren<DOTweenPath>()[2].wps.ToArray();
        if (ebc == null) {
            ebc = this.GetComponent<EnemyBulletChoice>();
        }
        ebc.ChoiceShot(1, this.enmeyType);
        myTransform.DOPath(secondpath, MoveSpeed * 2)
                   .SetEase(Ease.Linear).OnComplete(delegate () {
                       MiddlePlaneThirdPath(enemyPath);
                   }).SetSpeedBased().SetAutoKill().OnWaypointChange(OnMiddlePlaneWayPointChange);
    }

    /// <summary>
    /// Third stage levels the visuals, stops shooting and flies child path 3 at three times
    /// MoveSpeed.
    /// </summary>
    private void MiddlePlaneThirdPath(DOTweenPath enemyPath) {
        Vector3[] thirddpath = enemyPath.GetComponentsInChildren<DOTweenPath>()[3].wps.ToArray();
        if (ebc == null) {
            ebc = this.GetComponent<EnemyBulletChoice>();
        }
        ChildTransform.DOLocalRotate(Vector3.zero, 0.5f);
        ebc.stopShoot(this.enmeyType);
        myTransform.DOPath(thirddpath, MoveSpeed * 3)
                   .SetEase(Ease.Linear).OnComplete(delegate () {
                       MiddlePlaneFourthPath(enemyPath);
                   }).SetSpeedBased().SetAutoKill();
    }

    /// <summary>
    /// Last stage faces along child path 4 at three times MoveSpeed and despawns at its end.
    /// </summary>
    private void MiddlePlaneFourthPath(DOTweenPath enemyPath) {
        Vector3[] fourthpath = enemyPath.GetComponentsInChildren<DOTweenPath>()[4].wps.ToArray();
        if (ebc == null) {
            ebc = this.GetComponent<EnemyBulletChoice>();
        }
        myTransform.DOPath(fourthpath, MoveSpeed * 3).SetLookAt(0.01f)
                   .SetEase(Ease.Linear).OnComplete(DespawnedEnemy).SetSpeedBased().SetAutoKill();
    }

    /// <summary>
    /// Loops with Restart and no end, so the boss keeps circling its second path and shooting
    /// pattern 0 until a moveTo method kills the tween.
    /// </summary>
    private void SecondPathStartMove(Vector3[] secondPath) {
        if (ebc == null) {
            ebc = this.GetComponent<EnemyBulletChoice>();
        }
        ebc.ChoiceShot(0, this.enmeyType);

        myTransform.
                DOPath(secondPath, MoveSpeed)
                .SetEase(Ease.Linear)
                .SetLoops(-1, LoopType.Restart)
                .SetSpeedBased()
                .OnWaypointChange(OnBossWayPointChange).SetAutoKill();
    }

    //其他 Boss
    public void moveTo3Path() {
        // Killing the looping tween first keeps it from fighting the new move; the boss flies to
        // the path's first waypoint at 4 units per second before it starts looping.
        myTransform.DOKill();
        myTransform
                    .DOMove(currentPath.GetComponentsInChildren<DOTweenPath>()[3].wps.ToArray()[0],
                        4)
                    .SetEase(Ease.Linear)
                    .SetSpeedBased()
                    .OnComplete(doBoss3Path).SetAutoKill();
    }

    private void doBoss3Path() {
        myTransform
                    .DOPath(currentPath.GetComponentsInChildren<DOTweenPath>()[3].wps.ToArray(),
                        MoveSpeed * 2)
                    .SetEase(Ease.Linear)
                    .SetLoops(-1, LoopType.Restart)
                    .SetSpeedBased()
                    .OnWaypointChange(OnBossWayPointChange).SetAutoKill();
    }

    /// <summary>
    /// Same two-step switch as moveTo3Path, to child path 4, whose loop keeps the visuals level
    /// instead of banking.
    /// </summary>
    public void moveTo4Path() {
        myTransform.DOKill();
        myTransform
                    .DOMove(currentPath.GetComponentsInChildren<DOTweenPath>()[4].wps.ToArray()[0],
                        4)
                    .SetEase(Ease.Linear)
                    .SetSpeedBased()
                    .OnComplete(doBoss4Path).SetAutoKill();
    }

    private void doBoss4Path() {
        myTransform.DOKill();
        myTransform
                    .DOPath(currentPath.GetComponentsInChildren<DOTweenPath>()[4].wps.ToArray(),
                        MoveSpeed * 2)
                    .SetEase(Ease.Linear)
                    .SetLoops(-1, LoopType.Restart)
                    .SetSpeedBased()
                    .OnWaypointChange(OnBossPlaneWayPointNoRotate).SetAutoKill();
    }

    /// <summary>
    /// Same two-step switch, to child path 5, with the banking waypoint handler.
    /// </summary>
    public void moveTo5Path() {
        myTransform.DOKill();
        myTransform
                    .DOMove(currentPath.GetComponentsInChildren<DOTweenPath>()[5].wps.ToArray()[0],
                        4)
                    .SetEase(Ease.Linear)
                    .SetSpeedBased()
                    .OnComplete(doBoss5Path).SetAutoKill();
    }

    private void doBoss5Path() {
        myTransform.DOKill();
        myTransform
                    .DOPath(currentPath.GetComponentsInChildren<DOTweenPath>()[5].wps.ToArray(),
                        MoveSpeed * 2)
                    .SetEase(Ease.Linear)
                    .SetLoops(-1, LoopType.Restart)
                    .SetSpeedBased()
                    .OnWaypointChange(OnBossWayPointChange).SetAutoKill();
    }

    /// <summary>
    /// Hands the transform back to the pool and levels the child visuals so the next spawn starts
    /// upright.
    /// </summary>
    private void DespawnedEnemy() {
        PoolBoss.Despawn(myTransform);

        ChildTransform.localRotation = Quaternion.Euler(Vector3.zero);
    }

    /// <summary>
    /// Runs only when an ICode behaviour was found. Six one-second yoyo loops bob the plane 0.5
    /// units down and back three times; the child rolls to 30 degrees and back, then rotateOther
    /// rolls it to -30 and back, while the FSM switches to its AI node.
    /// </summary>
    private void changeToNextState() {
        if (behaviour != null) {
            updonwPosition = myTransform.position;
            updonwPosition.y = updonwPosition.y - 0.5f;
            myTransform.DOMove(updonwPosition, 1.0f).SetEase(Ease.InOutBack).SetLoops(6, LoopType.Yoyo);
            ChildTransform.DOLocalRotate(new Vector3(0, 0, 30), 0.5f, RotateMode.Fast)
                .SetEase(Ease.Linear).OnComplete(rotateOther)
                .SetLoops(2, LoopType.Yoyo).SetAutoKill();
            behaviour.SetNode("AI");
        }
    }

    private void rotateOther() {
        ChildTransform.DOLocalRotate(new Vector3(0, 0, -30), 0.5f, RotateMode.Fast)
                .SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo).SetAutoKill();
    }

    /// <summary>
    /// i is the waypoint just reached; the middle plane banks left, right, left over waypoints 0 to
    /// 2 and ignores later ones.
    /// </summary>
    private void OnMiddlePlaneWayPointChange(int i) {
        if (i == 0) {
            tempVector3.Set(0, 0, -15);
            ChildTransform.DOLocalRotate(tempVector3, 1, RotateMode.Fast);
        } else if (i == 1) {
            tempVector3.Set(0, 0, 15);
            ChildTransform.DOLocalRotate(tempVector3, 2, RotateMode.Fast);
        } else if (i == 2) {
            tempVector3.Set(0, 0, -15);
            ChildTransform.DOLocalRotate(tempVector3, 2, RotateMode.Fast);
        }
    }

    /// <summary>
    /// Boss banking is the mirror of the middle plane's: right, left, right over waypoints 0 to 2.
    /// </summary>
    private void OnBossWayPointChange(int i) {
        if (i == 0) {
            tempVector3.Set(0, 0, 15);
            ChildTransform.DOLocalRotate(tempVector3, 1, RotateMode.Fast);
        } else if (i == 1) {
            tempVector3.Set(0, 0, -15);
            ChildTransform.DOLocalRotate(tempVector3, 2, RotateMode.Fast);
        } else if (i == 2) {
            tempVector3.Set(0, 0, 15);
            ChildTransform.DOLocalRotate(tempVector3, 2, RotateMode.Fast);
        }
    }

    /// <summary>
    /// Used on boss path 4 to keep the visuals level at waypoints 0 to 2.
    /// </summary>
    private void OnBossPlaneWayPointNoRotate(int i) {
        if (i == 0) {
            tempVector3.Set(0, 0, 0);
            ChildTransform.DOLocalRotate(tempVector3, 1, RotateMode.Fast);
        } else if (i == 1) {
            tempVector3.Set(0, 0, 0);
            ChildTransform.DOLocalRotate(tempVector3, 2, RotateMode.Fast);
        } else if (i == 2) {
            tempVector3.Set(0, 0, 0);
            ChildTransform.DOLocalRotate(tempVector3, 2, RotateMode.Fast);
        }
    }

    private void OnSmallPlaneWayPointChange(int i) {

        // The ramps change MyTween's timeScale, so nothing starts without a tween to act on.
        if(MyTween == null) {
            return;
        }
        // Each named path pairs a slowdown with a bank at one waypoint and a level-out with a
        // speed-up at a later one; path names not listed here get no effect.
        if(PathName == "EnemyPath3_1") {
            if(i == 1) {
                InvokeRepeating("SetSlowRotate", 0, 0.02f);
                tempVector3.Set(0, 0, -40);
                ChildTransform.DOLocalRotate(tempVector3, 2, RotateMode.Fast).SetAutoKill();
            } else if(i == 4) {
                tempVector3.Set(0, 0, -40);
                ChildTransform.DOLocalRotate(tempVector3, 2.0f, RotateMode.Fast).SetAutoKill();
            } else if(i == 5) {
                InvokeRepeating("SetUpRotate", 0, 0.01f);
            }
        } else if(PathName == "EnemyPath1_5") {
            if (i == 1) {
                InvokeRepeating("SetSlowRotate", 0, 0.02f);
                tempVector3.Set(0, 0, 50);
                ChildTransform.DOLocalRotate(tempVector3, 2f, RotateMode.Fast).SetAutoKill();
            } else if (i == 7) {
                tempVector3.Set(0, 0, 0);
                ChildTransform.DOLocalRotate(tempVector3, 1.2f, RotateMode.Fast).SetAutoKill();
                InvokeRepeating("SetUpRotate", 0, 0.01f);
            }
        } else if(PathName == "EnemyPath5_1") {
            // These two paths bank a fixed 15 degrees one way or the other at every waypoint, with
            // no speed change.
            tempVector3.Set(0,0,15);
            ChildTransform.DOLocalRotate(tempVector3, 1f, RotateMode.Fast).SetAutoKill();
        } else if(PathName == "EnemyPath6_1") {
            tempVector3.Set(0, 0, -15);
            ChildTransform.DOLocalRotate(tempVector3, 1f, RotateMode.Fast).SetAutoKill();
        } else if(PathName == "EnemyPath2_1") {
            if(i == 2) {
                InvokeRepeating("SetSlowRotate", 0, 0.02f);
                tempVector3.Set(0, 0, 50);
                ChildTransform.DOLocalRotate(tempVector3, 2, RotateMode.Fast).SetAutoKill();
            } else if(i == 4) {
                tempVector3.Set(0, 0, -20);
                ChildTransform.DOLocalRotate(tempVector3, 1, RotateMode.Fast).SetAutoKill();
            } else if(i == 5) {
                tempVector3.Set(0, 0, 0);
                ChildTransform.DOLocalRotate(tempVector3, 0.8f, RotateMode.Fast).SetAutoKill();
                InvokeRepeating("SetUpRotate", 0, 0.01f);
            }
        } else if(PathName == "EnemyPath2_2") {
            if(i == 2) {
                InvokeRepeating("SetSlowRotate", 0, 0.02f);
                tempVector3.Set(0, 0, -50);
                ChildTransform.DOLocalRotate(tempVector3, 2, RotateMode.Fast).SetAutoKill();
            } else if(i == 4) {
                tempVector3.Set(0, 0, 0);
                ChildTransform.DOLocalRotate(tempVector3, 1.5f, RotateMode.Fast).SetAutoKill();
                InvokeRepeating("SetUpRotate", 0, 0.01f);
            }
        } else if(PathName == "EnemyPath3_2") {
            if(i == 2) {
                InvokeRepeating("SetSlowRotate", 0, 0.02f);
                tempVector3.Set(0, 0, 50);
                ChildTransform.DOLocalRotate(tempVector3, 1.5f, RotateMode.Fast).SetAutoKill();
            } else if(i == 4) {
                tempVector3.Set(0, 0, 0);
                ChildTransform.DOLocalRotate(tempVector3, 1f, RotateMode.Fast).SetAutoKill();
                InvokeRepeating("SetUpRotate", 0, 0.01f);
            }
        } else if(PathName == "EnemyPath5_2") {
            if(i == 0) {
                // A higher floor than the default 0.85, so this turn slows down less.
                TargetTime = 0.9f;
                InvokeRepeating("SetSlowRotate", 0, 0.02f);
                tempVector3.Set(0, 0, -30);
                ChildTransform.DOLocalRotate(tempVector3, 2, RotateMode.Fast).SetAutoKill();
            } else if(i == 2) {
                tempVector3.Set(0, 0, 0);
                ChildTransform.DOLocalRotate(tempVector3, 2.5f, RotateMode.Fast).SetAutoKill();
                InvokeRepeating("SetUpRotate", 0, 0.01f);
            }
        } else if(PathName == "EnemyPath5_3") {
            if(i == 2) {
                TargetTime = 0.9f;
                InvokeRepeating("SetSlowRotate", 0, 0.02f);
                tempVector3.Set(0, 0, -25);
                ChildTransform.DOLocalRotate(tempVector3, 2, RotateMode.Fast).SetAutoKill();
            } else if(i == 5) {
                // Kills the tweens on ChildTransform before the new roll, cutting short the -25
                // degree bank started at waypoint 2.
                DOTween.Kill(ChildTransform);
                tempVector3.Set(0, 0, 30);
                ChildTransform.DOLocalRotate(tempVector3, 0.8f, RotateMode.Fast).SetAutoKill();
            } else if(i == 7) {
                tempVector3.Set(0, 0, 0);
                ChildTransform.DOLocalRotate(tempVector3, 0.6f, RotateMode.Fast).SetAutoKill();
                InvokeRepeating("SetUpRotate", 0, 0.01f);
            }
        } else if(PathName == "EnemyPath6_2") {
            if(i == 0) {
                TargetTime = 0.9f;
                InvokeRepeating("SetSlowRotate", 0, 0.02f);
                tempVector3.Set(0, 0, 30);
                ChildTransform.DOLocalRotate(tempVector3, 2, RotateMode.Fast).SetAutoKill();
            } else if(i == 2) {
                tempVector3.Set(0, 0, 0);
                ChildTransform.DOLocalRotate(tempVector3, 2.5f, RotateMode.Fast).SetAutoKill();
                InvokeRepeating("SetUpRotate", 0, 0.01f);
            }
        } else if(PathName == "EnemyPath6_3") {
            if(i == 0) {
                TargetTime = 0.95f;
                InvokeRepeating("SetSlowRotate", 0, 0.02f);
                tempVector3.Set(0, 0, 30);
                ChildTransform.DOLocalRotate(tempVector3, 2, RotateMode.Fast).SetAutoKill();
            } else if(i == 8) {
                tempVector3.Set(0, 0, 0);
                ChildTransform.DOLocalRotate(tempVector3, 1.5f, RotateMode.Fast).SetAutoKill();
                InvokeRepeating("SetUpRotate", 0, 0.01f);
            }
        }
    }

    /// <summary>
    /// Every 0.02 s SetTime drops by 0.01. From 1.0 towards 0.85 that is about 15 steps, roughly
    /// 0.3 s; the step that reaches the floor cancels instead of applying, so timeScale stays near
    /// 0.86.
    /// </summary>
    private void SetSlowRotate() {

        if(MyTween == null) {
            CancelInvoke("SetSlowRotate");
            return;
        }
        // SetTime is shared by both ramps and is reset to 1 when StartMove begins a path.
        SetTime -= 0.01f;
        if(SetTime <= TargetTime) {
            CancelInvoke("SetSlowRotate");
        } else {
            MyTween.timeScale = SetTime;
        }
    }

    /// <summary>
    /// Every 0.01 s SetTime rises by 0.01 and is applied until it passes 1, so from about 0.85 the
    /// tween gets back to about full speed in roughly 0.15 s.
    /// </summary>
    private void SetUpRotate() {
        if (MyTween == null) {
            CancelInvoke("SetUpRotate");
            return;
        }
        SetTime += 0.01f;
        if(SetTime > 1) {
            CancelInvoke("SetUpRotate");
        } else {
            MyTween.timeScale = SetTime;
        }
    }
}
