/*
 * Chooses and starts enemy bullet patterns for small planes, middle planes and bosses from three
 * lists of pattern objects, each carrying a UbhShotCtrl. ChoiceShot picks an index by enemy type
 * and wave, then runs StartShot. StartShot waits about a second, activates the chosen object,
 * waits its start delay and starts its shot routine. Each started coroutine is kept per list so
 * the matching Init method can stop it while it is still waiting, then deactivate and stop every
 * active pattern in that list. Awake clears all three lists before any shot is chosen.
 */
using UnityEngine;
using System.Collections;

public class EnemyBulletChoice : MonoBehaviour
{
    [SerializeField]
    private GameObject[] _smallShotCtrList;
    [SerializeField]
    private GameObject[] _middleShotCtrList;
    [SerializeField]
    private GameObject[] _bossShotCtrList;

    /// <summary>
    /// Used only by RandomGetEnemyBullet for the small-plane roll; middle planes use
    /// UnityEngine.Random instead.
    /// </summary>
    System.Random rnd = new System.Random();
    /// <summary>
    /// One weight per slot out of 100 rolls; rolls beyond the weights' total fall through to slot
    /// 0, which means no shot.
    /// </summary>
    public int[] smallProbability = { 80, 20};
    // The last StartShot of each list, stopped when that list is cleared so a shot still in its
    // wait never starts afterwards.
    Coroutine smallShot, middleShot, bossShot;

    void Awake()
    {
        InitSmallBullet();
        InitMiddleBullet();
        InitBossBullet();
    }

    public void InitSmallBullet()
    {
        if (smallShot != null) { StopCoroutine(smallShot); }
        for (int i = 0; i < _smallShotCtrList.Length; i++)
        {
            // Only objects still active are switched off and told to stop, so patterns that are
            // already idle are left as they are.
            if (_smallShotCtrList[i].activeSelf)
            {
                _smallShotCtrList[i].SetActive(false);
                _smallShotCtrList[i].GetComponent<UbhShotCtrl>().StopShotRoutine();
            }
        }
    }

    public void InitMiddleBullet()
    {
        if (middleShot != null) { StopCoroutine(middleShot); }
        for (int i = 0; i < _middleShotCtrList.Length; i++)
        {
            if (_middleShotCtrList[i].activeSelf)
            {
                _middleShotCtrList[i].SetActive(false);
                _middleShotCtrList[i].GetComponent<UbhShotCtrl>().StopShotRoutine();
            }
        }
    }

    public void InitBossBullet()
    {
        if (bossShot != null) { StopCoroutine(bossShot); }
        for (int i = 0; i < _bossShotCtrList.Length; i++)
        {
            if (_bossShotCtrList[i].activeSelf)
            {
                _bossShotCtrList[i].SetActive(false);
                _bossShotCtrList[i].GetComponent<UbhShotCtrl>().StopShotRoutine();
            }
        }
    }

    /// <summary>
    /// Maps an enemy type to the Init method that clears its list; any other type does nothing.
    /// </summary>
    public void stopShoot(EnemyType enmeyType)
    {
        switch (enmeyType)
        {
            case EnemyType.SMALLPLANE:
                InitSmallBullet();
                break;
            case EnemyType.MIDDLEPLANE:
                InitMiddleBullet();
                break;
            case EnemyType.BOSS:
                InitBossBullet();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 弾幕発射の開始
    /// </summary>
    public void ChoiceShot(int wavenumber, EnemyType enmeyType)
    {
        if (_smallShotCtrList == null) { return; }
        if (_middleShotCtrList == null) { return; }

        switch (enmeyType)
        {
            case EnemyType.SMALLPLANE:
                // The first wave always fires pattern 0 without a random roll.
                if (wavenumber == 0)
                {
                    smallShot = StartCoroutine(StartShot(_smallShotCtrList, 0));
                }
                else
                {
                    // Slot 0 means no shot and slot n fires pattern n - 1. With the default
                    // weights, 80 of 100 rolls fire nothing and 20 fire pattern 0.
                    int i = RandomGetEnemyBullet(smallProbability);
                    if (i <= 0)
                    {
                        return;
                    }
                    smallShot = StartCoroutine(StartShot(_smallShotCtrList, i - 1));
                }
                break;
            case EnemyType.MIDDLEPLANE:
                // The int overload of Range excludes its upper bound, so any index of the middle
                // list can be chosen.
                int j = UnityEngine.Random.Range(0, _middleShotCtrList.Length);
                middleShot = StartCoroutine(StartShot(_middleShotCtrList, j));
                break;
            case EnemyType.BOSS:
                // A wave past the end of the boss list falls back to pattern 0; with 3 boss
                // patterns, wave 5 fires pattern 0.
                if (wavenumber >= _bossShotCtrList.Length) { wavenumber = 0; }
                // Clears any running or waiting boss pattern so only the new one fires.
                InitBossBullet();
                bossShot = StartCoroutine(StartShot(_bossShotCtrList, wavenumber));
                break;
            default:
                break;
        }
    }

    IEnumerator StartShot(GameObject[] bulletGroup, int _NowIndex)
    {
        float cntTimer = 0f;
        // Counts UbhTimer's delta time until at least one second has passed, then waits one more
        // frame before firing.
        while (cntTimer < 1)
        {
            cntTimer += UbhSingletonMonoBehavior<UbhTimer>.Instance.DeltaTime;
            yield return 0;
        }
        yield return 0;

        // オブジェクトの切り替え
        bulletGroup[_NowIndex].SetActive(true);

        // スクリプト使ってショットのルーチン開始
        var shotCtrl = bulletGroup[_NowIndex].GetComponent<UbhShotCtrl>();

        // StartOnAwakeDelayプロパティの秒数分処理を止める.
        yield return StartCoroutine(UbhUtil.WaitForSeconds(shotCtrl._StartOnAwakeDelay));

        // 弾発射開始
        if (shotCtrl != null)
        {
            shotCtrl.StartShotRoutine();
        }

    }

    /// <summary>
    /// Probabilityから発射する弾の番号を返します。
    /// </summary>
    int RandomGetEnemyBullet(int[] probability)
    {
        // Next(100) yields 0 to 99. With {80, 20}, 0 to 79 returns 0 (80 values) and 80 to 99
        // returns 1 (20 values).
        var keyHit = rnd.Next(100);
        int sunKeyHit = 0;
        for (int i = 0; i < probability.Length; i++)
        {
            // Each slot owns a range that follows on from the ones before it; with {80, 20}, slot
            // 1 owns rolls 80 to 99.
            if (keyHit >= sunKeyHit && keyHit < sunKeyHit + probability[i])
            {
                return i;
            }
            sunKeyHit += probability[i];
        }
        // Reached when the roll lies beyond the weights' total, and that is treated as slot 0.
        return 0;
    }
}
