/*
 * Moves the player ship by mouse or first touch, keeps it inside a rectangle, banks its model and
 * scales its engine flames. It drops time to a fifth whenever the pointer is released. Start
 * registers the ship and, except in the scene level9, activates the game and starts shooting after
 * two seconds. Update reads input only while the game state is Active, forwards the pointer's
 * screen position to ControllerMove, then clamps the rigidbody to the boundary. A control setting
 * chooses whether the ship keeps the gap between finger and ship from the first press.
 */
using UnityEngine;
using DG.Tweening;
/// <summary>
/// World-space limits on x and z, applied in every active frame.
/// </summary>
[System.Serializable]
public class Boundary
{
    public float xMin, xMax, zMin, zMax;
}
public class PlayerController : MonoBehaviour
{
    public Boundary boundary;
    public float dampingRadius;

    public float speed;
    public float tilt;
    public float velocityLag;
    public float flameTilt = 0.5f;
    public ParticleSystem[] flames;
    public string customEventName = string.Empty;
    private Vector3 target;

    public Transform playerPlane;
    /// <summary>
    /// Offset from ship to finger at the first press. It stays zero in the other control mode.
    /// </summary>
    private Vector3 firstPressPosition;
    private bool isFirstPress = true;
    private Vector3 finallyPosition = Vector3.zero;
    /// <summary>
    /// Reference screen size. Only the height is used, to scale zMin in Start.
    /// </summary>
    private float defaultWidth = 480;
    private float defaultHeight = 800;

    private GameUIController gum;
    private Rigidbody playerRigibody;
    private Transform myTransform;

    private PlayerBulletController pbc;
    /// <summary>
    /// Control mode read from GameDataManager. When false, the first press records
    /// firstPressPosition.
    /// </summary>
    bool isRelatively = false;

    private Vector3 offsetmovement = new Vector3(0, 0, 0);
    private Vector3 offsetAngle = new Vector3(0, 0, 0);


    void Awake()
    {
        playerRigibody = GetComponent<Rigidbody>();
        pbc = GetComponentInChildren<PlayerBulletController>();
        myTransform = transform;
    }
    void Start()
    {
        GameDataManager.Instance.setPlayerInstance(gameObject);
        gum = GameObject.FindGameObjectWithTag("UIRoot").GetComponent<GameUIController>();
        if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name!= "level9"){
            Invoke("InitPlayerStatus", 2f);
        }
        // Scales the lower z limit by 800 over the screen height, so on a 1600-pixel-high screen
        // zMin is halved.
        boundary.zMin *= defaultHeight / Screen.height;
        isRelatively = GameDataManager.Instance.getCtrlType();
        // Keeps the control mode in sync with the settings. OnDestroy removes the handler.
        SettingController.changeCtrl += setCtrlType;
    }
    void OnDestroy()
    {
        SettingController.changeCtrl -= setCtrlType;
    }

    void InitPlayerStatus()
    {
        GameDataManager.Instance.setGameState(GameState.Active);
        pbc.startShoot();
    }

    void setCtrlType()
    {
        isRelatively = GameDataManager.Instance.getCtrlType();
    }

    void Update()
    {
        if (GameDataManager.Instance.getGameState() == GameState.Active)
        {
            Vector3 touchPos = Vector3.zero;
            Vector3 wordScreenpoint = Camera.main.WorldToScreenPoint(myTransform.position);

            if (Input.mousePresent && Input.GetMouseButton(0))
            {
                // Pressing while in slow motion restores normal speed and fades the UI back in.
                if (Time.timeScale == 0.2f)
                {
                    gum.CullingBGfadein();
                    Time.timeScale = 1.0f;
                }
                // Uses the ship's own screen depth so that ScreenToWorldPoint lands on the ship's
                // plane.
                touchPos.Set(Input.mousePosition.x, Input.mousePosition.y, wordScreenpoint.z);
                ControllerMove(touchPos);
            }
            else if (Input.touchCount > 0)
            {
                Touch myTouch = Input.GetTouch(0);
                if (Time.timeScale == 0.2f)
                {
                    gum.CullingBGfadein();
                    Time.timeScale = 1.0f;
                }
                touchPos.Set(myTouch.position.x, myTouch.position.y, wordScreenpoint.z);
                ControllerMove(touchPos);
            }

            // Release puts the game into slow motion, levels the model over half a second and arms
            // the next first press.
            if (Input.mousePresent && Input.GetMouseButtonUp(0))
            {
                if (Time.timeScale == 1.0f)
                {
                    gum.CullingBGfadeOut();
                    Time.timeScale = 0.2f;
                }
                firstPressPosition = Vector3.zero;
                playerPlane.DORotate(Vector3.zero, 0.5f);
                isFirstPress = true;
            }
            else if (Input.touchCount > 0)
            {
                Touch myTouch = Input.GetTouch(0);
                if (myTouch.phase == TouchPhase.Ended)
                {
                    if (Time.timeScale == 1.0f)
                    {
                        gum.CullingBGfadeOut();
                        Time.timeScale = 0.2f;
                    }
                    firstPressPosition = Vector3.zero;
                    playerPlane.DORotate(Vector3.zero, 0.5f);
                    isFirstPress = true;
                }
            }

            // Clamps the rigidbody inside the boundary and pins y to 0, after any movement made
            // this frame.
            finallyPosition.Set(Mathf.Clamp(playerRigibody.position.x, boundary.xMin, boundary.xMax), 0,
            Mathf.Clamp(playerRigibody.position.z, boundary.zMin, boundary.zMax));
            playerRigibody.position = finallyPosition;
        }
        else
        {
            // Outside the Active state the ship is halted and its model is levelled at once.
            playerRigibody.velocity = Vector3.zero;

            playerPlane.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
        }
    }
    /// <summary>
    /// Scratch values reused by ControllerMove.
    /// </summary>
    Vector3 offset;
    float magnitude;
    float dampening;
    Vector3 desiredVelocity;
    float angle;

    private void ControllerMove(Vector3 touchPos)
    {
        target = Camera.main.ScreenToWorldPoint(touchPos);
        // Copying the ship's height keeps the offset flat.
        target.y = playerRigibody.position.y;
        if (isFirstPress && !isRelatively)
        {
            // Remembers where the finger landed relative to the ship, so that dragging keeps that
            // gap instead of snapping the ship under the finger.
            firstPressPosition = target - playerRigibody.position;
            isFirstPress = false;
        }
        offset = target - playerRigibody.position - firstPressPosition;

        // Each frame the ship covers offset × speed × deltaTime, so it eases toward the target:
        // offset.x 2, speed 10 and deltaTime 0.02 move it 0.4. This writes the transform directly,
        // and Update clamps the rigidbody afterwards.
        offsetmovement.Set(offset.x * speed * Time.deltaTime, 0, offset.z * speed * Time.deltaTime);
        transform.position += offsetmovement;
        // The flames follow the move's velocity in the plane's own frame, where up the screen is +z.
        flamesChange(myTransform.InverseTransformDirection(offset * speed));

        // Banks toward -80 degrees when moving right and 80 when moving left, and stays level
        // while the offset is within ±0.5, easing at tilt × deltaTime.
        angle = 0f;
        if (offset.x > 0.5f)
        {
            angle = -80f;
        }
        if (offset.x < -0.5f)
        {
            angle = 80f;
        }
        offsetAngle.Set(0.0f, 0.0f, Mathf.LerpAngle(playerPlane.eulerAngles.z, angle, tilt * Time.deltaTime));
        playerPlane.eulerAngles = offsetAngle;
    }

    private void SetFlameSizeZ(ParticleSystem flame, float size)
    {
        // MainModule is a struct, but its setters write through to the particle system.
        ParticleSystem.MainModule main = flame.main;
        main.startSizeZMultiplier = size;
    }

    /// <summary>
    /// Needs at least nine flames; index 0 is never changed. Moving up fast (z over 2.5) sets every
    /// side flame to 1.8 and flames 1 and 2 to 1.2. Otherwise flames 1 and 2 follow z, capped at
    /// 1.2. Flames 3 to 5 light for positive x and 6 to 8 for negative x, sized by |x| capped at
    /// 1.8, while the other side is zeroed; x of -3 sets flames 6 to 8 to 1.8.
    /// </summary>
    public void flamesChange(Vector3 _velocity)
    {
        if (_velocity.z > 2.5f)
        {
            SetFlameSizeZ(flames[3], 1.8f);
            SetFlameSizeZ(flames[4], 1.8f);
            SetFlameSizeZ(flames[5], 1.8f);
            SetFlameSizeZ(flames[6], 1.8f);
            SetFlameSizeZ(flames[7], 1.8f);
            SetFlameSizeZ(flames[8], 1.8f);
            SetFlameSizeZ(flames[1], _velocity.z > 1.2f ? 1.2f : _velocity.z);
            SetFlameSizeZ(flames[2], _velocity.z > 1.2f ? 1.2f : _velocity.z);

        }
        else
        {
            SetFlameSizeZ(flames[1], _velocity.z > 1.2f ? 1.2f : _velocity.z);
            SetFlameSizeZ(flames[2], _velocity.z > 1.2f ? 1.2f : _velocity.z);
            if (_velocity.x > 0)
            {
                SetFlameSizeZ(flames[3], _velocity.x > 1.8f ? 1.8f : _velocity.x);
                SetFlameSizeZ(flames[4], _velocity.x > 1.8f ? 1.8f : _velocity.x);
                SetFlameSizeZ(flames[5], _velocity.x > 1.8f ? 1.8f : _velocity.x);
                SetFlameSizeZ(flames[6], 0);
                SetFlameSizeZ(flames[7], 0);
                SetFlameSizeZ(flames[8], 0);
            }
            else if (_velocity.x < 0)
            {
                SetFlameSizeZ(flames[3], 0);
                SetFlameSizeZ(flames[4], 0);
                SetFlameSizeZ(flames[5], 0);
                SetFlameSizeZ(flames[6], Mathf.Abs(_velocity.x) > 1.8f ? 1.8f : Mathf.Abs(_velocity.x));
                SetFlameSizeZ(flames[7], Mathf.Abs(_velocity.x) > 1.8f ? 1.8f : Mathf.Abs(_velocity.x));
                SetFlameSizeZ(flames[8], Mathf.Abs(_velocity.x) > 1.8f ? 1.8f : Mathf.Abs(_velocity.x));
            }
            else
            {
                SetFlameSizeZ(flames[3], 0);
                SetFlameSizeZ(flames[4], 0);
                SetFlameSizeZ(flames[5], 0);
                SetFlameSizeZ(flames[6], 0);
                SetFlameSizeZ(flames[7], 0);
                SetFlameSizeZ(flames[8], 0);
            }
        }
    }

}
