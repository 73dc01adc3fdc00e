/*
 * Pooled ball component with a color, an optional number label for color-blind mode, and a state
 * machine run in FixedUpdate. While Moving, it raycasts each physics step along this step's
 * displacement. Hitting the top layer or a stationary ball hands the ball to BP_Grid.SnapBall, and
 * hitting a wall mirrors its horizontal travel. Falling balls speed up downward with their
 * collider off. A ball leaving the vertical bounds goes back to BP_Pool, and OnEnable and
 * ResetBall both run Init so a reused ball starts Stationary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BP_Ball : MonoBehaviour {
    public TextMesh text;
    public enum BallState {
        Cannon,
        Stationary,
        Moving,
        Destroyed,
        Falling
    }
    public enum BallColor {
        Red,
        Yellow,
        Blue,
        Green,
        Magenta,
        AquaBlue,
        DarkYellow
    }

    private BallColor _color;
    /// <summary>
    /// The setter pushes the color to the child sprite, so it needs colorRenderer, which is
    /// assigned in Awake.
    /// </summary>
    public BallColor color {
        get { return _color;  }
        set { _color = value;
            colorRenderer.color = GetBallColor();
        }
    }

    private bool _colorBlind;
    /// <summary>
    /// The setter also stores the choice as 1 or 0 in BP_Storage and shows the enum index as the
    /// label, for example Blue shows "2".
    /// </summary>
    public bool ColorBlind {
        get { return _colorBlind; }
        set {
            _colorBlind = value;
            BP_Storage.ColorBlind = _colorBlind ? 1 : 0;
            text.text = ((int)color).ToString();
            text.gameObject.SetActive(_colorBlind);
        }
    }

    public List<BP_Ball> neighbours = new List<BP_Ball>();
    public BallState ballState;
    public Vector3 ballDirection;

    /// <summary>
    /// Starts at 5 and grows by ballFallSpeedMultiplier each physics step while Falling; Init puts
    /// it back to 5.
    /// </summary>
    private float currentFallSpeed = 5f;
    private RaycastHit[] rayCastHit;
    private Collider[] colliders;

    private SpriteRenderer colorRenderer;
    private BP_Ball cachedBP_ball = null;
    private Collider col = null;
    private int iterations = 0;

    private void Awake() {
        colorRenderer = GetComponentInChildren<SpriteRenderer>();
        col = GetComponent<Collider>();
    }

    private void Start() {
        ColorBlind = BP_Storage.ColorBlind == 1;
    }

    /// <summary>
    /// Init runs on every enable, so a ball taken back from the pool gets its color and state
    /// reapplied; the subscription is removed in OnDisable so repeated enables don't stack
    /// handlers.
    /// </summary>
    private void OnEnable() {
        Init();
        //Subscribe
        BP_GameActions.colorBlindEvent += ToggleColorBlind;
    }

    private void OnDisable() {
        //Unsubscribe
        BP_GameActions.colorBlindEvent -= ToggleColorBlind;
    }

    private void ToggleColorBlind() {
        ColorBlind = !ColorBlind;
    }

    private void Init() {
        // Assigning the field back through the property repaints the sprite with the current
        // color.
        color = _color;
        ColorBlind = BP_Storage.ColorBlind == 1;
        ballState = BallState.Stationary;
        currentFallSpeed = 5f;
    }

    //Reset Ball Before Recycle
    public void ResetBall() {
        // Parked at y 99; Init then makes it Stationary, so FixedUpdate returns early and the y >
        // 20 bound check does not fire for the parked ball.
        transform.position = new Vector3(0, 99, 0);
        neighbours.Clear();
        Init();
        rayCastHit = null;
        colliders = null;
        cachedBP_ball = null;
    }

    public void InitializeNeighbours() {
        // Searches only the ball layer (the mask is 1 shifted by BallLayer) within a radius equal
        // to the x scale. It skips its own collider, adds only Stationary balls and never adds the
        // same ball twice. Each colliding object is expected to carry a BP_Ball.
        Collider[] initialNeighbours = Physics.OverlapSphere(transform.position, transform.localScale.x, 1 << BP_Constants.BallLayer);
        for (int i = 0; i < initialNeighbours.Length; i++) {
            if (initialNeighbours[i] == GetComponent<Collider>()) {
                continue;
            }
            else {
                cachedBP_ball = initialNeighbours[i].GetComponent<BP_Ball>();
                if (cachedBP_ball.ballState == BallState.Stationary && !neighbours.Contains(cachedBP_ball)) {
                    neighbours.Add(cachedBP_ball);
                }
            }
        }
    }

    /// <summary>
    /// Any value without a case falls back to gray.
    /// </summary>
    private Color GetBallColor() {
        switch (color) {
            case BallColor.Red:
                return ToColor(0xFF0000);
            case BallColor.Blue:
                return ToColor(0x3366FF);
            case BallColor.Green:
                return ToColor(0x00FF00);
            case BallColor.Yellow:
                return ToColor(0xFFFF00);
            case BallColor.Magenta:
                return ToColor(0xFF00FF);
            case BallColor.AquaBlue:
                return ToColor(0x00FFFF);
            case BallColor.DarkYellow:
                return ToColor(0xFF9900);
            default:
                return Color.gray;
        }
    }

    /// <summary>
    /// Splits a 0xRRGGBB integer into bytes, so 0x3366FF gives R 51, G 102 and B 255, always with
    /// full alpha.
    /// </summary>
    public Color32 ToColor(int HexVal) {
        byte R = (byte)((HexVal >> 16) & 0xFF);
        byte G = (byte)((HexVal >> 8) & 0xFF);
        byte B = (byte)((HexVal) & 0xFF);
        return new Color32(R, G, B, 255);
    }

    private void FixedUpdate() {
        // Stationary and Cannon differ here: the early return also skips the bounds check below,
        // but Cannon balls still reach it.
        if (ballState == BallState.Stationary) { return; }
        if (ballState == BallState.Falling) {//Turn off collider until ball is snaped
            col.enabled = false;
            // With the default 0.25 the speed runs 5.25, 5.5, 5.75 and so on, so the drop
            // accelerates.
            currentFallSpeed += BP_Constants.Instance.ballFallSpeedMultiplier;
            transform.Translate(new Vector3(0, Time.deltaTime * -currentFallSpeed));
        }
        else if (ballState == BallState.Moving) {
            // moveVal is this step's displacement, and the ray length equals its magnitude, so
            // only hits reachable this step are seen.
            Vector3 moveVal = ballDirection * Time.deltaTime * BP_Constants.Instance.cannonBallSpeed;
            rayCastHit = Physics.RaycastAll(transform.position, ballDirection, Vector3.Distance(transform.position, transform.position + moveVal));
            if (rayCastHit.Length > 0) {
                for (int i = 0; i < rayCastHit.Length; i++) {
                    if (rayCastHit[i].collider.gameObject.layer == BP_Constants.TopLayer) {
                        ballState = BallState.Stationary;
                        //Find the nearest grid spot based on this GameObject
                        BP_Grid.Instance.SnapBall(this, rayCastHit[i].point);
                        break;
                    }
                    else if (rayCastHit[i].collider.gameObject.layer == BP_Constants.WallLayer) {
                        // distVector is the overshoot past the wall; negating its x mirrors it.
                        // Example: from x 4 heading to x 6 with the wall at x 5, the overshoot is
                        // 1, so the ball lands at x 4 and its direction turns to point away from
                        // the wall.
                        Vector3 distVector = (moveVal + transform.position) - rayCastHit[i].point;
                        // Casts along the mirrored path against the top layer only, so a bounce
                        // that would reach the top snaps there instead of moving.
                        RaycastHit[] wallState = Physics.RaycastAll(rayCastHit[i].point, new Vector3(-ballDirection.x, ballDirection.y), Vector3.Distance(rayCastHit[i].point, rayCastHit[i].point + new Vector3(-distVector.x, distVector.y)), 1 << BP_Constants.TopLayer);
                        // A true result means CheckCollisions already snapped the ball against a
                        // stationary one, so nothing more happens this step.
                        if (!CheckCollisions(rayCastHit[i].point, rayCastHit[i].point + new Vector3(-distVector.x, distVector.y))) {
                            if (wallState.Length >= 1) {
                                ballState = BallState.Stationary;
                                BP_Grid.Instance.SnapBall(this, wallState[0].point);
                            }
                            else {
                                transform.position = rayCastHit[i].point + new Vector3(-distVector.x, distVector.y);
                                ballDirection = (transform.position - rayCastHit[i].point).normalized;
                            }
                            break;
                        }
                        // Only the first wall hit in the array is handled each step.
                        break;
                    }
                    else if (rayCastHit[i].collider.gameObject.layer == BP_Constants.BallLayer) {
                        // The ball is first swept toward the hit so it snaps where overlap starts.
                        // If no overlap is found, it snaps at the ray's hit point.
                        if (!CheckCollisions(transform.position, rayCastHit[i].point)) {
                            ballState = BallState.Stationary;
                            BP_Grid.Instance.SnapBall(this, rayCastHit[i].point);
                        }
                        break;
                    }
                }
                
            }
            else {
                // The ray is a thin line while the ball has a radius, so this sweep can still
                // catch a neighbour before the ball moves.
                if (!CheckCollisions(transform.position, transform.position + moveVal)) {
                    transform.Translate(moveVal);
                }
            }
        }

        //Put ball when it goes under -10 or above 20(this rule doesn't work if ball collide when going upwards)
        if (transform.position.y < -10) {
            // Hands the ball back to the pool.
            BP_Pool.Instance.PutBall(this);
        }
        else if (transform.position.y > 20) {
            BP_Pool.Instance.PutBall(this);
            //enable cannon shooting because it returned out of bounds
            BP_Cannon.Instance.canShoot = true;
        }
    }

    /// <summary>
    /// Samples cannonBallSpeed points spaced by the segment divided by cannonBallSpeed/3. With 15,
    /// the step is a fifth of the segment and the 15 samples reach 2.8 times its length. At the
    /// first sample whose sphere touches another stationary ball, while this one is not yet
    /// stationary, the ball becomes Stationary, snaps at that sample point and returns true.
    /// </summary>
    private bool CheckCollisions(Vector3 startPoint, Vector3 endPoint) {
        Vector3 distVector = (endPoint - startPoint)/(BP_Constants.Instance.cannonBallSpeed/3);
        for (int i = 0; i < BP_Constants.Instance.cannonBallSpeed; i++) {
            colliders = Physics.OverlapSphere(startPoint + distVector * i, transform.localScale.x/2-0.15f, 1 << BP_Constants.BallLayer);
            for (int j = 0; j < colliders.Length; j++) {
                if (colliders[j] != gameObject.GetComponent<Collider>() && colliders[j].transform.GetComponent<BP_Ball>().ballState == BallState.Stationary && ballState != BallState.Stationary) {
                    ballState = BallState.Stationary;
                    BP_Grid.Instance.SnapBall(this, startPoint + distVector * i);
                    return true;
                }
            }
        }
        return false;
    }
}
