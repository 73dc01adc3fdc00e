/*
 * Aims and fires balls from EasyTouch input. A touch start during the Game state enables
 * rotateCannon, and Update then aims every frame from the mouse position. On touch end the cannon
 * aims at the release point and, if canShoot is set and a ball is loaded, fires it Moving along
 * the cannon's rotation. ReloadRoutine then promotes the next ball and draws a new one from
 * BP_Pool. canShoot is restored by Init or by BP_Ball when a shot leaves above y 20. Init needs
 * BP_Grid's walls and BP_Pool ready, and ResetCannon returns every held ball to the pool.
 */
using System.Collections;
using UnityEngine;

public class BP_Cannon : BP_Singleton<BP_Cannon> {
    /// <summary>
    /// Last fired ball, kept so ResetCannon can return it to the pool.
    /// </summary>
    public BP_Ball shotBall;
    public bool canShoot = true;
    private Vector3 currentBallPosition;
    private Vector3 nextBallPosition;
    private Vector3 leftWallPos;
    private Vector3 rightWallPos;
    private bool touchStartInGame;
    private bool rotateCannon;

    private Touch curTouch;

    /// <summary>
    /// Reused gesture that Update fills with the mouse position for aiming.
    /// </summary>
    private Gesture customGesture;

    private BP_Ball _currentBall;
    /// <summary>
    /// Setting a ball stops it colliding with the cannon's capsule, places it in the firing slot,
    /// marks it Cannon and activates it. Setting null only clears the field.
    /// </summary>
    public BP_Ball currentBall {
        get { return _currentBall; }
        set { _currentBall = value;
            if (_currentBall) {
                Physics.IgnoreCollision(GetComponent<CapsuleCollider>(), _currentBall.GetComponent<SphereCollider>(), true);
                _currentBall.transform.position = currentBallPosition;
                _currentBall.ballState = BP_Ball.BallState.Cannon;
                _currentBall.gameObject.SetActive(true);
            }
        }
    }

    private BP_Ball _nextBall;
    public BP_Ball nextBall {
        get { return _nextBall; }
        set {
            _nextBall = value;
            if (_nextBall) {
                Physics.IgnoreCollision(GetComponent<CapsuleCollider>(), _nextBall.GetComponent<SphereCollider>(), true);
                _nextBall.transform.position = nextBallPosition;
                _nextBall.ballState = BP_Ball.BallState.Cannon;
                _nextBall.gameObject.SetActive(true);
            }
        }
    }

    private void OnEnable() {
        EasyTouch.On_TouchStart += EasyTouch_On_TouchStart;
        EasyTouch.On_TouchUp += EasyTouch_On_TouchEnd;
        customGesture = new Gesture();
    }

    private void OnDisable() {
        EasyTouch.On_TouchStart -= EasyTouch_On_TouchStart;
        EasyTouch.On_TouchUp -= EasyTouch_On_TouchEnd;
    }

    public void Init() {
        currentBallPosition = transform.position;
        nextBallPosition = transform.position - new Vector3(4.5665f,0.25f,0);
        leftWallPos = BP_Grid.Instance.leftWall.transform.position;
        rightWallPos = BP_Grid.Instance.rightWall.transform.position;
        currentBall = BP_Pool.Instance.GetBall();
        nextBall = BP_Pool.Instance.GetBall();
        canShoot = true;
    }

    private void EasyTouch_On_TouchStart(Gesture gesture) {
        // Records whether the touch began in the Game state, so a release from a touch that
        // started elsewhere is ignored.
        if (BP_GameManager.g_state == BP_GameManager.GameState.Game) {//Do not allow touch outside the game start
            touchStartInGame = true;
        }
        else { touchStartInGame = false; return; }
        rotateCannon = true;
    }

    private void EasyTouch_On_TouchEnd(Gesture gesture) {
        if (!touchStartInGame) { return; }//Ignore if the touch did not start in game
        rotateCannon = false;
        // A release outside the walls stops rotation but does not aim or fire.
        if (gesture.GetTouchToWorldPoint(10.0f).x < leftWallPos.x || gesture.GetTouchToWorldPoint(10.0f).x > rightWallPos.x) { return; }//Only shoot if in wall boundaries
        float angle = CalculateCannonAngle(gesture);
        // The atan2 angle is 90 straight up. On the right, z is clamped to [-max, 0], so a touch
        // at 45 degrees gives z = -45. Below the cannon on the left, z = max. Otherwise z is
        // clamped to [0, max], so 135 degrees gives 45.
        if (gesture.NormalizedPosition().x >= Camera.main.WorldToViewportPoint(transform.position).x) {
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, Mathf.Clamp(angle, -BP_Constants.Instance.cannonMaxAngle + 90, 90) - 90);
        }
        else if(angle < 0) {
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, BP_Constants.Instance.cannonMaxAngle);
        }
        else {
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, Mathf.Clamp(angle, 90, BP_Constants.Instance.cannonMaxAngle + 90) - 90);
        }
        if (canShoot && currentBall != null) {
            canShoot = false;
            FireBall();
        }
    }

    private float CalculateCannonAngle(Gesture gesture) {
        //Local angle calc works better than model, drawn from cannon to touch position
        Vector3 directionVector = gesture.GetTouchToWorldPoint(10.0f) - transform.position;
        directionVector.Normalize();
        float angle = Mathf.Atan2(directionVector.y, directionVector.x)  * Mathf.Rad2Deg;
        return angle;
    }

    private void FireBall() {
        // Plays one release sound picked at random.
        BP_AudioManager.Instance.releaseBall[Random.Range(0, BP_AudioManager.Instance.releaseBall.Count)].Play();
        BP_Grid.Instance.gameIsRunning = true;
        if (BP_UIManager.Instance.touchAnywhereText.gameObject.activeInHierarchy) {
            BP_UIManager.Instance.touchAnywhereText.gameObject.SetActive(false);
        }
        // Rotating the right vector by z + 90 makes z = 0 fire straight up and z = -45 fire up and
        // to the right.
        currentBall.ballDirection = Quaternion.Euler(new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z + 90)) * Vector3.right;
        currentBall.ballState = BP_Ball.BallState.Moving;
        shotBall = currentBall;
        // Clearing the slot now leaves it empty until ReloadRoutine fills it.
        currentBall = null;
        StartCoroutine(ReloadRoutine());
    }

    /// <summary>
    /// Waits ten end-of-frame yields, promotes the next ball, then one more frame before drawing a
    /// new next ball.
    /// </summary>
    IEnumerator ReloadRoutine() {
        for(int i = 0; i < 10; i++) {
            yield return new WaitForEndOfFrame();
        }
        if (currentBall != null) {
            Debug.Log("i have another ball");
        }
        currentBall = nextBall;
        yield return new WaitForEndOfFrame();
        nextBall = BP_Pool.Instance.GetBall();
    }
    //Original Reload Code
    private void Reload() {
        currentBall = nextBall;
        nextBall = BP_Pool.Instance.GetBall();
    }

    public void ResetCannon() {
        // Stops a pending reload so it cannot refill the slots after the reset.
        StopAllCoroutines();
        transform.localEulerAngles = Vector3.zero;
        // Firing stays off until Init runs again.
        canShoot = false;
        if (shotBall) {
            BP_Pool.Instance.PutBall(shotBall);
            shotBall = null;
        }
        if (currentBall) {
            BP_Pool.Instance.PutBall(currentBall);
        }
        if (nextBall) {
            BP_Pool.Instance.PutBall(nextBall);
        }
        currentBall = null;
        nextBall = null;
    }

    private void Update() {
        // Uses the same angle mapping as the touch release, for as long as the touch is held.
        if (rotateCannon) {
            customGesture.position = Input.mousePosition;
            float angle = CalculateCannonAngle(customGesture);
            if (customGesture.NormalizedPosition().x >= Camera.main.WorldToViewportPoint(transform.position).x) {
                transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, Mathf.Clamp(angle, -BP_Constants.Instance.cannonMaxAngle + 90, 90) - 90);
            }
            else if (angle < 0) {
                transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, BP_Constants.Instance.cannonMaxAngle);
            }
            else {
                transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, Mathf.Clamp(angle, 90, BP_Constants.Instance.cannonMaxAngle + 90) - 90);
            }
        }
    }
}
