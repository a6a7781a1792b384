/*
 * Drives the player's weapons. It keeps one array of objects per bullet kind (Scattering, Sharp,
 * Laser) and per missile kind, with one object per level, and shows and fires one object from each
 * group at a time. Awake reads the saved levels. Start collects each object's shot controller and
 * hides the object, and startShoot then applies the saved kinds and levels. Pickups reach
 * UpLevelPlayerBullet, which either raises the level of the current kind or switches kind; each
 * change runs a coroutine that hides the whole group before activating one object. While a laser
 * is equipped, Update hands it the spawned enemies every other frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.CoreGameKit;

public class PlayerBulletController : MonoBehaviour
{
    /// <summary>
    /// Each weapon array is indexed by level: entry 0 is level 0, and the last entry is the top
    /// level, which the coroutines fall back to.
    /// </summary>
    [SerializeField]
    private GameObject[] Scattering;
    [SerializeField]
    private GameObject[] Sharp;
    [SerializeField]
    private GameObject[] Laser;
    [SerializeField]
    private GameObject[] homingmissle;
    [SerializeField]
    private GameObject[] missle;
    /// <summary>
    /// Level counters that pickups raise. Awake overwrites the inspector values with the saved
    /// levels. The Range limits apply only in the inspector, so the coroutines handle out-of-range
    /// levels themselves by using the last entry.
    /// </summary>
    [Range(0,4)]public int BulletLevelStart;
    [Range(0, 2)] public int MissleLevelStart;
    public Bullet_type bulletType;
    public Missle_type missleType;

    /// <summary>
    /// Current levels used by the debug methods. Pickups copy the start counters into them.
    /// </summary>
    public int bulletLevel;
    public int missleLevel;
    /// <summary>
    /// Set by startShoot so that repeated calls do not re-apply the saved weapons. Nothing in this
    /// class clears it.
    /// </summary>
    [HideInInspector]
    public bool isShotting;

    private GameController gameController;
    /// <summary>
    /// The laser currently equipped, or null. Update scans for enemies only while it is set, and
    /// stopBullet and stopShoot clear it.
    /// </summary>
    private MyLaser myLaser;

    /// <summary>
    /// Controllers gathered in Start, in array order. The stop methods index them by array
    /// position, so every array entry must have been active in the scene when Start ran.
    /// </summary>
    private List<UbhShotCtrl> ScatteringCtrl = new List<UbhShotCtrl>();
    private List<UbhShotCtrl> SharpCtrl = new List<UbhShotCtrl>();
    private List<MyLaser> LaserCtrl = new List<MyLaser>();
    private List<UbhShotCtrl> HomingMissleCtrl = new List<UbhShotCtrl>();
    private List<UbhShotCtrl> MissleCtrl = new List<UbhShotCtrl>();
    /// <summary>
    /// Index of the equipped kind: 0 Scattering, 1 Sharp, 2 laser; for missiles 0 homing, 1 plain,
    /// -1 none. A pickup's number is compared with it to choose between a level-up and a switch.
    /// The missile index starts at -1, so the first missile pickup only equips.
    /// </summary>
    private int current_bulletType;
    private int current_missleType = -1;

    /// <summary>
    /// Scratch fields that Update reuses on every scan.
    /// </summary>
    private List<Transform> spawnedEnemy = new List<Transform>();
    private List<PoolBossItem> pbis;
    private string categoryName;
    private Transform enemyTrans;

    void Awake()
    {
        // Both pairs start from the saved levels. The Start counters are the ones that pickups
        // increment.
        BulletLevelStart = GameDataManager.Instance.getBulletLevel();
        MissleLevelStart = GameDataManager.Instance.getMissleLevel();

        bulletLevel = GameDataManager.Instance.getBulletLevel();
        missleLevel = GameDataManager.Instance.getMissleLevel();

        // Looked up by tag and used only by the bomb pickup.
        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
    }
    void Start()
    {
        // Collects each weapon object's controller and hides the object, so nothing fires until a
        // kind is applied.
        InitBulletGroup();
        InitMissleGroup();
    }
    public void startShoot()
    {
        // Applies the saved kinds and levels only on the first call.
        if (!isShotting)
        {
            isShotting = true;
            ChangeBulletTypeAndLv(GameDataManager.Instance.getBulletType(), GameDataManager.Instance.getBulletLevel());
            ChangeMissleTypeAndLv(GameDataManager.Instance.getMisslyType(), GameDataManager.Instance.getMissleLevel());
        }
    }
    public void stopShoot()
    {
        // Stops and hides every bullet and missile object. Lasers are handled only when active,
        // and clearing myLaser stops Update's scans.
        for (int u = 0; u < Scattering.Length; u++)
        {
            ScatteringCtrl[u].StopShotRoutine();
            ScatteringCtrl[u].gameObject.SetActive(false);
        }
        for (int u = 0; u < Sharp.Length; u++)
        {
            SharpCtrl[u].StopShotRoutine();
            SharpCtrl[u].gameObject.SetActive(false);
        }
        for (int u = 0; u < Laser.Length; u++)
        {
            if (Laser[u].activeSelf == true)
            {
                Laser[u].SetActive(false);
                LaserCtrl[u].unequipWeapon();
                myLaser = null;
            }
        }
        for (int u = 0; u < homingmissle.Length; u++)
        {
            HomingMissleCtrl[u].StopShotRoutine();
            HomingMissleCtrl[u].gameObject.SetActive(false);
        }
        for (int u = 0; u < missle.Length; u++)
        {
            MissleCtrl[u].StopShotRoutine();
            MissleCtrl[u].gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Stops and hides all bullet objects and leaves missiles alone. The bullet coroutines call it
    /// before activating the new object.
    /// </summary>
    public void stopBullet()
    {
        for (int u = 0; u < Scattering.Length; u++)
        {
            ScatteringCtrl[u].StopShotRoutine();
            ScatteringCtrl[u].gameObject.SetActive(false);
        }
        for (int u = 0; u < Sharp.Length; u++)
        {
            SharpCtrl[u].StopShotRoutine();
            SharpCtrl[u].gameObject.SetActive(false);
        }
        for (int u = 0; u < Laser.Length; u++)
        {
            if (Laser[u].activeSelf == true)
            {
                LaserCtrl[u].unequipWeapon();
                Laser[u].SetActive(false);
                myLaser = null;
            }
        }
    }
    /// <summary>
    /// Missile counterpart of stopBullet, called before a new missile object is activated.
    /// </summary>
    public void stopMissle()
    {
        for (int u = 0; u < homingmissle.Length; u++)
        {
            HomingMissleCtrl[u].StopShotRoutine();
            HomingMissleCtrl[u].gameObject.SetActive(false);
        }
        for (int u = 0; u < missle.Length; u++)
        {
            MissleCtrl[u].StopShotRoutine();
            MissleCtrl[u].gameObject.SetActive(false);
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Runs only on even frames, which halves the scan cost. It also skips while time is paused
        // or when no laser is equipped.
        if(Time.frameCount%2==0 &&Time.timeScale!=0 && myLaser!=null)
        {
            spawnedEnemy.Clear();
            // Gathers the live clones of every Core GameKit pool item in the category named Enemy
            // into one list.
            pbis = PoolBoss.Instance.poolItems;

            for (int i = 0; i < pbis.Count;i++)
            {
                categoryName = pbis[i].categoryName;
                 if(categoryName== "Enemy")
                {
                    enemyTrans = pbis[i].prefabTransform;
                    PoolBoss.PoolItemInstanceList _enemyList = PoolBoss.PoolItemInfoByName(enemyTrans.name);
                    // If any enemy prefab has no pool info, this frame's scan ends here and the
                    // laser gets no list this frame.
                    if (_enemyList != null)
                    {
                        spawnedEnemy.AddRange(_enemyList.SpawnedClones.ToArray());
                    }
                    else
                    {
                        Debug.Log("enemys == null");
                        return;
                    }
                }
            }
            myLaser.checkBullet(spawnedEnemy);
        }
    }
    /// <summary>
    /// Registers only objects that are active at Start, then hides them. For lasers, LaserCtrl is
    /// indexed by array position, so the earlier laser entries must also have been active.
    /// </summary>
    public void InitBulletGroup()
    {
        for (int Bullet = 0; Bullet < Scattering.Length; Bullet++)
        {
            if (Scattering[Bullet].activeSelf == true)
            {
                ScatteringCtrl.Add(Scattering[Bullet].GetComponent<UbhShotCtrl>());
                Scattering[Bullet].SetActive(false);
            }
        }
        for (int Bullet = 0; Bullet < Sharp.Length; Bullet++)
        {
            if (Sharp[Bullet].activeSelf == true)
            {
                SharpCtrl.Add(Sharp[Bullet].GetComponent<UbhShotCtrl>());
                Sharp[Bullet].SetActive(false);
            }
        }
        for (int Bullet = 0; Bullet < Laser.Length; Bullet++)
        {
            if (Laser[Bullet].activeSelf == true)
            {
                LaserCtrl.Add(Laser[Bullet].GetComponent<MyLaser>());
                Laser[Bullet].SetActive(false);
                LaserCtrl[Bullet].unequipWeapon();
                myLaser = null;
            }
        }
    }
    /// <summary>
    /// Same collection and hiding, for both missile arrays.
    /// </summary>
    void InitMissleGroup()
    {
        for (int Missle = 0; Missle < homingmissle.Length; Missle++)
        {
            if (homingmissle[Missle].activeSelf == true)
            {
                HomingMissleCtrl.Add(homingmissle[Missle].GetComponent<UbhShotCtrl>());
                homingmissle[Missle].SetActive(false);
            }
        }
        for (int Missle = 0; Missle < missle.Length; Missle++)
        {
            if (missle[Missle].activeSelf == true)
            {
                MissleCtrl.Add(missle[Missle].GetComponent<UbhShotCtrl>());
                missle[Missle].SetActive(false);
            }
        }
    }
    /// <summary>
    /// Handles a pickup. For bullets and missiles, supplylevel is the kind's index, and picking the
    /// kind already equipped raises its level by one before re-equipping. Example: with Sharp (1)
    /// at start level 2, a Sharp pickup fires Sharp level 3, while a Scattering (0) pickup fires
    /// Scattering at level 2.
    /// </summary>
    public void UpLevelPlayerBullet(Supply_type supply_type , int supplylevel)
    {
        switch (supply_type)
        {
            case Supply_type.Supply_bullet:

                if (current_bulletType == supplylevel)
                {
                    BulletLevelStart+=1;
                    bulletLevel = BulletLevelStart;
                }
                current_bulletType = supplylevel;
                if (supplylevel == 0)
                {
                    ChangeBulletTypeAndLv(Bullet_type.Scattering, BulletLevelStart);
                }
                else if (supplylevel == 1)
                {
                    ChangeBulletTypeAndLv(Bullet_type.Sharp, BulletLevelStart);
                }
                else if (supplylevel == 2)
                {
                    ChangeBulletTypeAndLv(Bullet_type.laser, BulletLevelStart);
                }
                else
                {
                    // Any number other than 0 to 2 falls back to Scattering.
                    ChangeBulletTypeAndLv(Bullet_type.Scattering, BulletLevelStart);
                }
                break;
            case Supply_type.Supply_missle:
                if (current_missleType == supplylevel)
                {
                    MissleLevelStart+=1;
                    missleLevel = MissleLevelStart;
                }
                // Numbers other than 0 and 1 are recorded as the index but equip nothing.
                current_missleType = supplylevel;
                if (supplylevel == 0)
                {
                    ChangeMissleTypeAndLv(Missle_type.homingmissle, MissleLevelStart);
                }
                else if (supplylevel == 1)
                {
                    ChangeMissleTypeAndLv(Missle_type.missle, MissleLevelStart);
                }
                break;
            case Supply_type.Supply_boom:
                // The bomb list receives the pickup number plus one, so 0 becomes 1.
                supplylevel += 1;
                gameController.AddBoomToList(supplylevel);
                break;
            case Supply_type.Supply_weaponTop:
                // Raises the current bullet and missile kinds to their top level. A missile kind
                // of none falls back to homing missiles.
                if (bulletType == Bullet_type.Scattering)
                {
                    ChangeBulletToMaxLevel(Bullet_type.Scattering);
                }
                else if (bulletType == Bullet_type.Sharp)
                {
                    ChangeBulletToMaxLevel(Bullet_type.Sharp);
                }
                else if (bulletType == Bullet_type.laser)
                {
                    ChangeBulletToMaxLevel(Bullet_type.laser);
                }
                else
                {
                    ChangeBulletToMaxLevel(Bullet_type.Scattering);
                }
                if (missleType == Missle_type.homingmissle)
                {
                    ChangeMissleToMaxLevel(Missle_type.homingmissle);
                }
                else if (missleType == Missle_type.missle)
                {
                    ChangeMissleToMaxLevel(Missle_type.missle);
                }
                else
                {
                    ChangeMissleToMaxLevel(Missle_type.homingmissle);
                }
                break;
            default:
                break;
        }
        
    }
    /// <summary>
    /// Records the kind and its index, then starts StartShot, which waits a frame before swapping
    /// objects. The parameter hides the bulletLevel field, so the field is not updated here.
    /// </summary>
    public void ChangeBulletTypeAndLv(Bullet_type bullet_type, int bulletLevel)
    {
        bulletType = bullet_type;
        switch (bullet_type)
        {
            case Bullet_type.Scattering:
                current_bulletType = 0;
                StartCoroutine(StartShot(bullet_type, Scattering, bulletLevel));
                break;
            case Bullet_type.Sharp:
                current_bulletType = 1;
                StartCoroutine(StartShot(bullet_type, Sharp, bulletLevel));
                break;
            case Bullet_type.laser:
                current_bulletType = 2;
                StartCoroutine(StartShot(bullet_type, Laser, bulletLevel));
                break;
            default:
                break;
        }

    }
    /// <summary>
    /// Missile counterpart. For none it only resets the index to -1 and starts no coroutine, so any
    /// active missile object is left as it is.
    /// </summary>
    public void ChangeMissleTypeAndLv(Missle_type missle_type, int missleLevel)
    {
        missleType = missle_type;
        switch (missle_type)
        {
            case Missle_type.homingmissle:
                current_missleType = 0;
                StartCoroutine(StartMissleShot(homingmissle, missleLevel));
                break;
            case Missle_type.missle:
                current_missleType = 1;
                StartCoroutine(StartMissleShot(missle, missleLevel));
                break;
            case Missle_type.none:
                current_missleType = -1;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Switches to the kind's top level without changing current_bulletType. StartShotMaxLevel also
    /// moves BulletLevelStart to the top.
    /// </summary>
    public void ChangeBulletToMaxLevel(Bullet_type bullet_type)
    {
        bulletType = bullet_type;
        switch (bullet_type)
        {
            case Bullet_type.Scattering:
                StartCoroutine(StartShotMaxLevel(bullet_type, Scattering));
                break;
            case Bullet_type.Sharp:
                StartCoroutine(StartShotMaxLevel(bullet_type, Sharp));
                break;
            case Bullet_type.laser:
                StartCoroutine(StartShotMaxLevel(bullet_type, Laser));
                break;
            default:
                break;
        }
    }
    public void ChangeMissleToMaxLevel(Missle_type missle_type)
    {
        missleType = missle_type;
        switch (missle_type)
        {
            case Missle_type.homingmissle:
                StartCoroutine(StartMaxMissleShot(homingmissle));
                break;
            case Missle_type.missle:
                StartCoroutine(StartMaxMissleShot(missle));
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Raises bulletLevel by one, capped at the last index of the current kind's array. With five
    /// Sharp objects, level 4 stays 4.
    /// </summary>
    public void Debug_UpgradeBullet()
    {
        switch (bulletType)
        {
            case Bullet_type.Scattering:
                bulletLevel += 1;
                bulletLevel = bulletLevel >= Scattering.Length ? Scattering.Length - 1 : bulletLevel;
                break;
            case Bullet_type.Sharp:
                bulletLevel += 1;
                bulletLevel = bulletLevel >= Sharp.Length ? Sharp.Length - 1 : bulletLevel;
                break;
            case Bullet_type.laser:
                bulletLevel += 1;
                bulletLevel = bulletLevel >= Laser.Length ? Laser.Length - 1 : bulletLevel;
                break;
            default:
                break;
        }
        ChangeBulletTypeAndLv(bulletType, bulletLevel);
    }
    /// <summary>
    /// Lowers bulletLevel by one, with a floor of 0.
    /// </summary>
    public void Debug_DegradeBullet()
    {
        bulletLevel -= 1;
        bulletLevel = bulletLevel < 0 ? 0 : bulletLevel;
        ChangeBulletTypeAndLv(bulletType, bulletLevel);
    }

    /// <summary>
    /// Cycles Scattering, Sharp, laser and back to Scattering, keeping the level.
    /// </summary>
    public void Debug_ChangePlayerBullet()
    {
        if (bulletType == Bullet_type.Scattering)
        {
            ChangeBulletTypeAndLv(Bullet_type.Sharp, bulletLevel);
        }
        else if (bulletType == Bullet_type.Sharp)
        {
            ChangeBulletTypeAndLv(Bullet_type.laser, bulletLevel);
        }
        else if (bulletType == Bullet_type.laser)
        {
            ChangeBulletTypeAndLv(Bullet_type.Scattering, bulletLevel);
        }
    }

    /// <summary>
    /// Waits one frame, stops every bullet object, then activates the object for the level; levels
    /// below 0 or past the array end use the last entry. A laser is only stored in myLaser, which
    /// turns on Update's scans, while other kinds start their shot routine.
    /// </summary>
    IEnumerator StartShot(Bullet_type bullet_type, GameObject[] bulletGroup, int bulletLevel)
    {
        yield return 0;
        stopBullet();
        if (bulletLevel < bulletGroup.Length && bulletLevel >= 0)
        {

            bulletGroup[bulletLevel].SetActive(true);
            if (bullet_type == Bullet_type.laser)
            {
                myLaser = bulletGroup[bulletLevel].GetComponent<MyLaser>();
            }
            else
            {
                UbhShotCtrl shotCtrl = bulletGroup[bulletLevel].GetComponent<UbhShotCtrl>();
                if (shotCtrl != null)
                {
                    shotCtrl.StartShotRoutine();
                }
            }
        }
        else
        {
            bulletGroup[bulletGroup.Length - 1].SetActive(true);
            if (bullet_type == Bullet_type.laser)
            {
                myLaser = bulletGroup[bulletGroup.Length - 1].GetComponent<MyLaser>();
            }
            else
            {
                UbhShotCtrl shotCtrl = bulletGroup[bulletGroup.Length - 1].GetComponent<UbhShotCtrl>();
                if (shotCtrl != null)
                {
                    shotCtrl.StartShotRoutine();
                }
            }
        }

    }

    /// <summary>
    /// Stops first and then waits a frame, the reverse order of StartShot. It sets BulletLevelStart
    /// to the top index so that a later pickup of the same kind counts up from there; with five
    /// objects that index is 4.
    /// </summary>
    IEnumerator StartShotMaxLevel(Bullet_type bullet_type, GameObject[] bulletGroup)
    {
        stopBullet();
        yield return 0;
        bulletGroup[bulletGroup.Length - 1].SetActive(true);
        BulletLevelStart = bulletGroup.Length - 1;
        if (bullet_type == Bullet_type.laser)
        {
            myLaser = bulletGroup[bulletGroup.Length - 1].GetComponent<MyLaser>();
        }
        else
        {
            UbhShotCtrl shotCtrl = bulletGroup[bulletGroup.Length - 1].GetComponent<UbhShotCtrl>();
            if (shotCtrl != null)
            {
                shotCtrl.StartShotRoutine();
            }
        }


    }

    /// <summary>
    /// Levels at or past the array end use the last missile object.
    /// </summary>
    IEnumerator StartMissleShot(GameObject[] missleGroup, int missleLevel)
    {
        yield return 0;
        stopMissle();
        if (missleLevel < missleGroup.Length)
        {
            missleGroup[missleLevel].SetActive(true);
            UbhShotCtrl shotCtrl = missleGroup[missleLevel].GetComponent<UbhShotCtrl>();
            if (shotCtrl != null)
            {
                shotCtrl.StartShotRoutine();
            }
        }
        else
        {
            missleGroup[missleGroup.Length - 1].SetActive(true);
            UbhShotCtrl shotCtrl = missleGroup[missleGroup.Length - 1].GetComponent<UbhShotCtrl>();
            if (shotCtrl != null)
            {
                shotCtrl.StartShotRoutine();
            }
        }
    }

    /// <summary>
    /// Activates the top missile object and sets MissleLevelStart to its index, so that later
    /// pickups of the same kind count up from the top.
    /// </summary>
    IEnumerator StartMaxMissleShot(GameObject[] missleGroup)
    {
        yield return 0;
        stopMissle();
        missleGroup[missleGroup.Length - 1].SetActive(true);
        MissleLevelStart = missleGroup.Length - 1;
        UbhShotCtrl shotCtrl = missleGroup[missleGroup.Length - 1].GetComponent<UbhShotCtrl>();
        if (shotCtrl != null)
        {
            shotCtrl.StartShotRoutine();
        }
    }
}
