/*
 * Reacts to damage, death and despawn for pooled enemy planes through Core GameKit listener
 * callbacks. Awake caches the controllers, reads the level number from the active scene name and
 * keeps the blink materials, and Start turns the starting hit points into boss stage thresholds.
 * TakingDamage flashes a blink texture and moves a boss through four stages, each of which changes
 * its path, firing pattern and skin, drops supplies, and at the last stage schedules
 * DestroyBossParent. Supply drops first take queued values from GameController and otherwise roll
 * weighted odds to choose a prefab from supplys. Despawned resets tweens, textures, counters and
 * the transform so the pooled object can be used again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.CoreGameKit;
using DG.Tweening;

public class EnemyKillableListener : KillableListener
{
    /// <summary>
    /// When non-empty, Awake reads elements 0 and 1, so this needs at least two entries, each with
    /// a renderer carrying at least two materials; boss stages 2 and 4 hide them in that order.
    /// </summary>
    public GameObject[] plane_parts;
    /// <summary>
    /// SpawnSupply spawns from indexes 0, 2 and 3, so this needs at least four entries.
    /// </summary>
    public Transform[] supplys;
    /// <summary>
    /// Texture that changeSkin puts on a damaged boss part.
    /// </summary>
    public Texture brokenMat;

    /// <summary>
    /// Despawned into the smallexploder pool on death if set, and cleared on despawn.
    /// </summary>
    GameObject current_healthBar;
    private Transform BarPanel;
    public GameObject bloodBar;
    public GameObject ExplosionPrefab;

    /// <summary>
    /// Reused buffer for the rotation Despawned builds.
    /// </summary>
    private Vector3 tempVector3 = Vector3.zero;
    Transform myTransform;
    Renderer[] rend;

    int currentLevel = 0;
    /// <summary>
    /// Last value chosen by getSupplyLevel; 0 lets SpawnSupply drop something.
    /// </summary>
    int _suppplyLevel = 0;
    System.Random rnd = new System.Random();
    /// <summary>
    /// Percent weights by supply index, 80, 20 and 0, summing to 100 so every roll from 0 to 99
    /// lands in a band; index 2 can never be picked with these weights.
    /// </summary>
    int[] BulletBoomTopWeapon = new int[] { 80, 20, 0 };
    /// <summary>
    /// Weights of 70, 20 and 10, where the third band (rolls 90..99) spawns supplys[3] and clears
    /// the top weapon flag.
    /// </summary>
    int[] TopWaponSpecial = new int[] { 70, 20, 10 };
    /// <summary>
    /// Levels on which TopWaponSpecial may replace the base weights.
    /// </summary>
    List<int> canSupplyTopWeaponLevel = new List<int> { 3, 4, 5, 6, 7, 8 };

    /// <summary>
    /// When set, DestroyingKillable calls SpawnSupply on death.
    /// </summary>
    public bool isSupplyPlane = false;
    public Renderer plane_blink;
    public Texture blinkTexture;

    Killable thisKillable;
    EnemyBulletChoice enemyBulletChoice;
    GameUIController gameUIController;
    GameController gameController;

    string thisname;
    EnemyDefinition ed;
    int currentHitPoints;
    int totalHitPoints;
    /// <summary>
    /// Stage thresholds, filled in Start as fractions of the starting hit points.
    /// </summary>
    float bossState1HP;
    float bossState2HP;
    float bossState3HP;
    float bossState4HP;
    /// <summary>
    /// Guards the final boss stage so its explosion and DestroyBossParent run only once.
    /// </summary>
    bool isBossDeath = false;
    PathologicalGames.SpawnPool _poolManager;
    Material Plane_blink_mat;
    Material[] boss_blink_mat;
    Texture baseTextrue;
    /// <summary>
    /// True while a PlaneBlink coroutine runs, so extra hits do not start overlapping blinks.
    /// </summary>
    bool isBlinking = false;
    public float blinkSpeed = 0.1f;
    /// <summary>
    /// Built once in Awake from blinkSpeed, so changing blinkSpeed later has no effect on the blink
    /// length.
    /// </summary>
    WaitForSeconds blinkWait;

    Transform exploade;

    void Awake()
    {
        // Needs objects tagged GameController and UIRoot in the scene; if either is missing, the
        // GetComponent call fails with a NullReferenceException.
        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
        gameUIController = GameObject.FindGameObjectWithTag("UIRoot").GetComponent<GameUIController>();
        // Parses everything from index 5 of the scene name, so a name whose characters from index
        // 5 on are "3" gives level 3; a non-numeric tail makes int.Parse throw.
        currentLevel = int.Parse(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Substring(5));

        ed = GetComponent<EnemyDefinition>();

        if (ed.enmeyType == EnemyType.BOSS)
        {
            // A boss carries its own bullet component, while other enemies find it on themselves
            // or an ancestor.
            enemyBulletChoice = GetComponent<EnemyBulletChoice>();
        }
        else
        {
            enemyBulletChoice = GetComponentInParent<EnemyBulletChoice>();
        }
        blinkWait = new WaitForSeconds(blinkSpeed);
        if (plane_blink != null)
        {
            Plane_blink_mat = plane_blink.materials[0];
            // Keeps the original texture so blinking and Despawned can restore it.
            baseTextrue = Plane_blink_mat.mainTexture;
        }
            

        if (plane_parts.Length > 0)
        {
            // If both plane_blink and plane_parts are set, baseTextrue is overwritten here by the
            // boss part texture.
            rend = new Renderer[] { plane_parts[0].GetComponent<Renderer>(), plane_parts[1].GetComponent<Renderer>() };
            boss_blink_mat = new Material[] { rend[0].materials[1], rend[1].materials[1] };
            baseTextrue = boss_blink_mat[0].mainTexture;
        }

        thisKillable = GetComponent<Killable>();

    }
    void Start()
    {
        totalHitPoints = thisKillable.hitPoints.Value;
        // For 1000 hit points the thresholds come out as 750, 500, 250 and 0.
        bossState1HP = totalHitPoints * 0.75f;
        bossState2HP = totalHitPoints * 0.50f;
        bossState3HP = totalHitPoints * 0.25f;
        bossState4HP = totalHitPoints * 0f;

        // Health bars, explosions and the boss stage clears all go through this one pool.
        _poolManager = PathologicalGames.PoolManager.Pools["smallexploder"];
    }
    void OnEnable()
    {
        // Caches the transform once, before DestroyingKillable or Despawned use it.
        if (myTransform == null)
            myTransform = transform;
    }
    public override void DestroyingKillable(Killable deadKillable)
    {
        // Stops shooting first, then drops a supply, returns the health bar and spawns the
        // explosion at the current position.
        if (enemyBulletChoice != null)
        {
            enemyBulletChoice.stopShoot(ed.enmeyType);
        }
        if (isSupplyPlane)
            SpawnSupply();

        if (current_healthBar != null)
            _poolManager.Despawn(current_healthBar.transform);

        if (ExplosionPrefab != null)
        {
            exploade = _poolManager.Spawn(ExplosionPrefab, myTransform.position, Quaternion.identity);
            if (ed != null)
            {
                // Small plane explosions return to the pool after 2 seconds and all others after
                // 5.
                if (ed.enmeyType == EnemyType.SMALLPLANE)
                    _poolManager.Despawn(exploade, 2);
                else if (ed.enmeyType == EnemyType.MIDDLEPLANE)
                    _poolManager.Despawn(exploade, 5);
                else
                    _poolManager.Despawn(exploade, 5);
            }
        }
        // Resets rotation so a reused object does not start tilted.
        myTransform.rotation = Quaternion.Euler(0, 0, 0); 
    }
    void DestroyBossParent()
    {
        // Runs one second after the final boss stage through Invoke, then tells GameController the
        // clear is won.
        PoolBoss.Despawn(transform);
        gameController.WinClearEnemy();
    }
    public override void Despawned()
    {
        // Runs when the pool takes the object back and restores every piece of state the previous
        // life changed.
        current_healthBar = null;
        gameUIController.updateScoreLabel();
        // Rewind the running tweens first so the transform returns to their start values, then
        // kill them.
        myTransform.DORewind(true);
        myTransform.DOKill(false);
        if (plane_blink != null)
        {
            isBlinking = false;
            Plane_blink_mat.mainTexture = baseTextrue;
        }
        if (plane_parts.Length > 0)
        {
            isBlinking = false;
            boss_blink_mat[0].mainTexture = baseTextrue;
            boss_blink_mat[1].mainTexture = baseTextrue;
        }
        // Increments the kill count whenever this object despawns.
        Singleton<GameDataManager>.Instance.AddKillEnemiesCount();
        ed.lastposition = 0;
        if (ed.ChildTransform != null)
        {
            ed.ChildTransform.localRotation = Quaternion.Euler(Vector3.zero);
        }
        // Keeps only the Y rotation, setting X and Z to zero, then moves the object to the origin.
        tempVector3.Set(0, myTransform.eulerAngles.y, 0);
        myTransform.localRotation = Quaternion.Euler(tempVector3);
        myTransform.position = Vector3.zero;
    }
    IEnumerator PlaneBlink()
    {
        // Boss parts blink both second materials together; other planes blink the single material.
        if (plane_parts.Length > 0)
        {
            boss_blink_mat[0].mainTexture = blinkTexture;
            boss_blink_mat[1].mainTexture = blinkTexture;
        }
        else
        {
            Plane_blink_mat.mainTexture = blinkTexture;
        }

        yield return blinkWait;

        if (plane_parts.Length > 0)
        {
            boss_blink_mat[0].mainTexture = baseTextrue;
            boss_blink_mat[1].mainTexture = baseTextrue;
        }
        else
        {
            Plane_blink_mat.mainTexture = baseTextrue;
        }
        // Clearing the flag here lets the next hit start a new blink.
        isBlinking = false;
    }
    public override void TakingDamage(int pointsDamage, Killable enemyHitBy)
    {
        // Only planes with a blink target flash; the damage logic below runs either way.
        if (plane_blink != null || plane_parts.Length > 0)
        {
            if (!isBlinking)
            {
                isBlinking = true;
                StartCoroutine(PlaneBlink());
            }
        }

        // Reads the hit points now held by the Killable to compare with the stage thresholds.
        currentHitPoints = thisKillable.currentHitPoints;

        if (ed.enmeyType == EnemyType.BOSS)
        {
            if (ed.bossState == BossState.BossState1)
            {
                // Each stage advances once HP is at or below its threshold, and the stages are
                // checked in turn, so a single hit that skips past bands runs every stage it passed.
                if (currentHitPoints <= bossState1HP)
                {
                    // Stage 1 to 2: new path, shot pattern 1, supply drop, pool cleared, camera
                    // shake and a broken skin on part 0.
                    ed.moveTo3Path();
                    if (enemyBulletChoice != null)
                    {
                        enemyBulletChoice.ChoiceShot(1, ed.enmeyType);
                    }
                    SpawnSupply();
                    ed.bossState = BossState.BossState2;
                    GetComponent<BossExpoldeController>().playSmallExpolde();
                    // Despawns every instance in the smallexploder pool, including explosions and
                    // any health bars.
                    _poolManager.DespawnAll();
                    Camera.main.GetComponent<Thinksquirrel.CShake.CameraShake>().Shake();

                    changeSkin(rend[0]);
                }
            }
            if (ed.bossState == BossState.BossState2)
            {
                if (currentHitPoints <= bossState2HP)
                {
                    // Stage 2 to 3: shot pattern 2 and a supply drop, then part 0 explodes, with
                    // its effect returned after 3 seconds, and is hidden.
                    ed.moveTo4Path();
                    Camera.main.GetComponent<Thinksquirrel.CShake.CameraShake>().Shake();
                    _poolManager.DespawnAll();
                    if (enemyBulletChoice != null)
                    {
                        enemyBulletChoice.ChoiceShot(2, ed.enmeyType);
                    }
                    GetComponent<BossExpoldeController>().playSmallExpolde();
                    SpawnSupply();
                    ed.bossState = BossState.BossState3;
                    exploade = _poolManager.Spawn(ExplosionPrefab, plane_parts[0].transform.position, Quaternion.identity);
                    _poolManager.Despawn(exploade, 3);
                    plane_parts[0].SetActive(false);
                }
            }
            if (ed.bossState == BossState.BossState3)
            {
                if (currentHitPoints <= bossState3HP)
                {
                    // Stage 3 to 4 mirrors the first stage, with shot pattern 3 and a broken skin
                    // on part 1.
                    if (enemyBulletChoice != null)
                    {
                        enemyBulletChoice.ChoiceShot(3, ed.enmeyType);
                    }
                    ed.moveTo5Path();
                    SpawnSupply();
                    ed.bossState = BossState.BossState4;
                    GetComponent<BossExpoldeController>().playSmallExpolde();
                    _poolManager.DespawnAll();
                    Camera.main.GetComponent<Thinksquirrel.CShake.CameraShake>().Shake();
                    changeSkin(rend[1]);
                }
            }
            if (ed.bossState == BossState.BossState4)
            {
                // The last stage ends only at zero or below, when part 1 explodes and hides.
                if (currentHitPoints <= 0)
                {
                    if (!isBossDeath)
                    {
                        isBossDeath = true;
                        Camera.main.GetComponent<Thinksquirrel.CShake.CameraShake>().Shake();
                        GetComponent<BossExpoldeController>().playSmallExpolde();
                        exploade = _poolManager.Spawn(ExplosionPrefab, plane_parts[1].transform.position, Quaternion.identity);
                        _poolManager.Despawn(exploade, 3);
                        plane_parts[1].SetActive(false);
                        // Called by name after one second, so renaming DestroyBossParent would
                        // silently stop it from running.
                        Invoke("DestroyBossParent", 1);
                    }
                }
            }
        }
    }
    int[] getSupplyProbability(int level)
    {
        // Uses the richer weights only on levels 3 to 8 while GameDataManager still allows a top
        // weapon drop.
        if (canSupplyTopWeaponLevel.Contains(level)&&Singleton<GameDataManager>.Instance.getCanSupplyTopWeapon())
            return TopWaponSpecial;
        else
            return BulletBoomTopWeapon;
    }
    void SpawnSupply()
    {       
        // Dropping takes two steps: a 0 from getSupplyLevel allows a drop, then a second roll
        // picks the item. With an empty queue on level 1, the chance of supplys[0] is 0.8 × 0.8 =
        // 64% and of supplys[2] is 0.8 × 0.2 = 16%.
        int result = getSupplyLevel(currentLevel);
        if (result == 0)
        {
            switch (RandomSupplyType(getSupplyProbability(currentLevel)))
            {
                case 0:
                    PoolBoss.SpawnInPool(supplys[0], myTransform.position, Quaternion.identity);
                    break;
                case 1:
                    PoolBoss.SpawnInPool(supplys[2], myTransform.position, Quaternion.identity);
                    break;
                case 2:
                    // Clears the flag, so later drops use the base weights until something sets it
                    // again.
                    Singleton<GameDataManager>.Instance.setCanSupplyTopWeapon(false);
                    PoolBoss.SpawnInPool(supplys[3], myTransform.position, Quaternion.identity);
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// Takes the next queued value for levels 1 to 8 from the matching list on gameController and
    /// consumes it, so each kill uses the next entry. Once a list is empty, or the level is outside
    /// 1 to 8, it rolls the base odds instead, which give 0 on 80 rolls in 100.
    /// </summary>
    int getSupplyLevel(int level)
    {
        // A queued value other than 0 means no drop for that kill in SpawnSupply.
        switch (level)
        {
            case 1:
                if (gameController.supply_levle1.Count > 0)
                {
                    _suppplyLevel = gameController.supply_levle1[0];
                    gameController.supply_levle1.RemoveAt(0);
                }
                else
                    _suppplyLevel = RandomSupplyType(BulletBoomTopWeapon);
                return _suppplyLevel;
            case 2:
                if (gameController.supply_levle2.Count > 0)
                {
                    _suppplyLevel = gameController.supply_levle2[0];
                    gameController.supply_levle2.RemoveAt(0);
                }
                else
                    _suppplyLevel = RandomSupplyType(BulletBoomTopWeapon);
                return _suppplyLevel;
            case 3:
                if (gameController.supply_levle3.Count > 0)
                {
                    _suppplyLevel = gameController.supply_levle3[0];
                    gameController.supply_levle3.RemoveAt(0);
                }
                else
                    _suppplyLevel = RandomSupplyType(BulletBoomTopWeapon);
                return _suppplyLevel;
            case 4:
                if (gameController.supply_levle4.Count > 0)
                {
                    _suppplyLevel = gameController.supply_levle4[0];
                    gameController.supply_levle4.RemoveAt(0);
                }
                else
                    _suppplyLevel = RandomSupplyType(BulletBoomTopWeapon);
                return _suppplyLevel;
            case 5:
                if (gameController.supply_levle5.Count > 0)
                {
                    _suppplyLevel = gameController.supply_levle5[0];
                    gameController.supply_levle5.RemoveAt(0);
                }
                else
                    _suppplyLevel = RandomSupplyType(BulletBoomTopWeapon);
                return _suppplyLevel;
            case 6:
                if (gameController.supply_levle6.Count > 0)
                {
                    _suppplyLevel = gameController.supply_levle6[0];
                    gameController.supply_levle6.RemoveAt(0);
                }
                else
                    _suppplyLevel = RandomSupplyType(BulletBoomTopWeapon);
                return _suppplyLevel;
            case 7:
                if (gameController.supply_levle7.Count > 0)
                {
                    _suppplyLevel = gameController.supply_levle7[0];
                    gameController.supply_levle7.RemoveAt(0);
                }
                else
                    _suppplyLevel = RandomSupplyType(BulletBoomTopWeapon);
                return _suppplyLevel;
            case 8:
                if (gameController.supply_levle8.Count > 0)
                {
                    _suppplyLevel = gameController.supply_levle8[0];
                    gameController.supply_levle8.RemoveAt(0);
                }
                else
                    _suppplyLevel = RandomSupplyType(BulletBoomTopWeapon);
                return _suppplyLevel;
            default:
                _suppplyLevel = RandomSupplyType(BulletBoomTopWeapon);
                return _suppplyLevel;
        }
    }
    /// <summary>
    /// Picks an index by cumulative percent bands over rnd.Next(100). With { 80, 20, 0 } the bands
    /// are 0..79 and 80..99. If no band matches, index 0 is returned.
    /// </summary>
    int RandomSupplyType(int[] probability)
    {
        // Rolls from 0 to 99 inclusive.
        int randomResult = rnd.Next(100);
        int result = 0;
        for (int i = 0; i < probability.Length; i++)
        {
            // For a roll of 85 against { 70, 20, 10 }: band 0..69 misses and result becomes 70;
            // band 70..89 matches, giving 1. A weight of 0 makes an empty band that never matches.
            if (randomResult >= result && randomResult < probability[i] + result)
            {
                return i;
            }
            result += probability[i];
        }
        // Reached only when the weights sum to less than 100 and the roll falls past the last
        // band.
        return 0;

    }

    void changeSkin(Renderer _rend)
    {
        // Sets brokenMat on the first material, and only when the renderer has more than one
        // material.
        Material[] rend_For_changeSkin = _rend.materials;
        if (rend_For_changeSkin.Length > 1)
        {
            rend_For_changeSkin[0].mainTexture = brokenMat;
        }
    }
}
