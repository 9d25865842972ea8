/*
 * Drives the launched ball in the main throw. Fire turns the kinematic ball into a physics body,
 * with a forward speed scaled by the U1 level and the aim scale, and it lowers global gravity by
 * the U2 level. FixedUpdate spins the ball before launch, reports the distance, bounces it off the
 * ground and keeps the camera at the offset captured in Start. When the ball comes to rest or
 * rolls back behind the start, stopTheBall records the floored distance as the best score and
 * shows the reward panel 1.5 s later. reload puts the ball, camera, hand and UI back for the next
 * throw.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Ball : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; Ibre reaches the ball through this to start the shot coroutine.
    /// </summary>
    public static Ball instance;

    public float ballVelocityMagnitude;
    private Rigidbody _rigidbody;
    
    public float force;

    [HideInInspector]
    public bool move;
    /// <summary>
    /// Camera position minus ball position, taken at Start; adding it to the ball position on each
    /// physics step keeps the same framing during flight.
    /// </summary>
    private Vector3 camDiff;

    private Vector3 ballStartPos;
    private Vector3 camStartPos;

    [HideInInspector]
    public float strikeLevel;
    [HideInInspector]
    public float flySpeedLevel;
    [HideInInspector]
    public float bounceLevel;

    public float pitcherTime = 0.5f;

    public ParticleSystem _particleSystem;
    private float totalDurationUnder2Veloctiy = 0;

    void Awake()
    {
        instance = this;
    }
    
	// Use this for initialization
	void Start () {
        Application.targetFrameRate = 60;
        _rigidbody = GetComponent<Rigidbody>();

        // Snapshot of the stored upgrade levels. Fire reads U1_LEVEL and OnHitGround reads
        // U3_LEVEL straight from storage, but the gravity change in Fire uses this cached
        // flySpeedLevel.
        strikeLevel = FormulaDataManager.instance.U1_LEVEL;
        flySpeedLevel = FormulaDataManager.instance.U2_LEVEL;
        bounceLevel = FormulaDataManager.instance.U3_LEVEL;

        BounceLevelValueChanced();

        camStartPos = Camera.main.transform.position;
        ballStartPos = _rigidbody.transform.position;
        camDiff = (Camera.main.transform.position - _rigidbody.transform.position);
	}

    private bool ballCanRotate = true;
    private float rotationYValue = 0;

    void FixedUpdate ()
    {
        // Spins about Y by 4 degrees per physics step while the ball waits to be thrown;
        // stopTheBall resets the angle and turns this off.
        if (ballCanRotate)
        {
            rotationYValue -= 4;
            transform.localEulerAngles = new Vector3(0, rotationYValue, 7);
        }

        if (!move)
            return;

        UIManager.instance.UpdateDistance(_rigidbody.transform.localPosition.z);
                    
        // Rolling back past z = -1, behind the start, ends the throw at once, before any bounce or
        // camera move.
        if (_rigidbody.transform.localPosition.z < -1)
        {
            stopTheBall();
            return;
        }

        // This is checked on every physics step while the ball is below 0.3, so a ball that stays
        // that low gets its velocity scaled and flipped again on each step.
        if (transform.position.y < 0.3f)
        {
            OnHitGround();
        }
        
        // The camera follows only while the body is simulated; stopTheBall makes it kinematic,
        // which leaves the camera where it was.
        if (!_rigidbody.isKinematic)
            Camera.main.transform.position = _rigidbody.transform.position + camDiff;
    }

    private bool isLastHitToZemin = false;

    /// <summary>
    /// Fakes a bounce. Dust plays at ground level under the ball, then the velocity is scaled by
    /// 0.8 + 0.0025 × the U3 level (capped at 40) and its y is flipped. Example: level 1 gives
    /// 0.8025 and level 40 or more gives 0.9, so a velocity of (0, -10, 50) becomes (0, 9, 45).
    /// </summary>
    private void OnHitGround()
    {
        _particleSystem.gameObject.transform.position = new Vector3(transform.position.x, 0, transform.position.z);
        _particleSystem.Play();

        Vector3 _velocity = _rigidbody.velocity;
     
        _rigidbody.velocity = Vector3.zero;

        float _bounceLevel = FormulaDataManager.instance.U3_LEVEL;
        _bounceLevel = Mathf.Min(_bounceLevel, 40);

        _velocity *= (0.8f + (0.0025f * _bounceLevel));
        _velocity.y *= -1;
        _rigidbody.velocity = _velocity;
    }

    private void OnCollisionEnter(Collision collision)
    {
        
    }

    private void OnCollisionStay(Collision collisionInfo)
    {
        // Ends the throw once the ball touches 'zemin' or 'platform' at under 2 units/s; the tag
        // decides whether stopTheBall later sinks the ball.
        if (collisionInfo.gameObject.tag == "zemin" || collisionInfo.gameObject.tag == "platform")
        {
            if (!_rigidbody.isKinematic)
            {
                if (_rigidbody.velocity.magnitude < 2)
                {
                    isLastHitToZemin = collisionInfo.gameObject.tag == "zemin";
                    stopTheBall();
                }
            }
        }
    }

    /// <summary>
    /// Freezes the ball (kinematic, trail cleared, spin reset) and restores normal time scale. It
    /// saves floor(local z) as BEST_SCORE when that is higher; for example, 812.7 beats 800 and
    /// stores 812.
    /// </summary>
    private void stopTheBall()
    {
        GetComponent<TrailRenderer>().Clear();
        GetComponent<TrailRenderer>().enabled = false;
        rotationYValue = 0;
        transform.localEulerAngles = new Vector3(0, rotationYValue, 7);
        ballCanRotate = false;
        _rigidbody.isKinematic = true;
        move = false;
        Time.timeScale = 1;

        double _score = _rigidbody.transform.localPosition.z;
        _score = System.Math.Floor(_score);
        bool _isNewBestScore = false;
        if (_score > FormulaDataManager.instance.BEST_SCORE)
        {
            Debug.Log(" $$$ New Best Score : " + _score);
            FormulaDataManager.instance.BEST_SCORE = _score;
            _isNewBestScore = true;
        }

        // On 'zemin' the ball is tweened down to y = -1 over 1.3 s, which finishes just before the
        // reward panel opens.
        if (isLastHitToZemin)
            transform.DOMoveY(-1, 1.3f);

        // The method is invoked by name, so renaming showRewardPanel breaks this call without any
        // compile error.
        Invoke("showRewardPanel", 1.5f);
    }

    private void showRewardPanel()
    {
        // The position is read again after the delay, and a zero or negative distance is shown as
        // 1.
        double _score = _rigidbody.transform.localPosition.z;
        if (_score <= 0)
            _score = 1;
        UIManager.instance.showRewardPanel(System.Math.Floor(_score));
    }

    public void BounceLevelValueChanced()
    {
    }

    /// <summary>
    /// Started by Ibre on this component. It waits 0.5 s, pauses the hand swing and then fires with
    /// the aim scale, which lies in [0, 1].
    /// </summary>
    public IEnumerator shoot(float shootScale)
    {
        yield return new WaitForSeconds(0.5f);
        Hand.instance.startStopHandMove(false);
        Fire(shootScale);
    }

    public void Fire(float shootScale)
    {
        GetComponent<MeshRenderer>().enabled = true;
        GetComponent<TrailRenderer>().enabled = true;

        // The scale is floored at 0.5, so the worst aim still gives half speed. Example: at U1
        // level 3 with scale 0.75, the forward speed is 80 × 1.2 × 0.75 = 72.
        if (shootScale <= 0.5f)
        {
            shootScale = 0.5f;
        }
        float zVelocity = 80 * (1 + (0.1f * (FormulaDataManager.instance.U1_LEVEL - 1)));
        zVelocity *= shootScale;
        _rigidbody.isKinematic = false;
        _rigidbody.velocity = new Vector3(0, 14, zVelocity);
        // Spins about x, plus a z spin opposite to the forward direction; with an x velocity of 0
        // the sign term is 1.
        _rigidbody.angularVelocity = new Vector3(2,
                                                0,
                                                -_rigidbody.velocity.normalized.z * ((_rigidbody.velocity.x < 0 ? -1 : 1)));
        move = true;
        _rigidbody.drag = 0;
        _rigidbody.angularDrag = 0f;
        // Gravity is global. U2 level 10 gives -9.8 + 2 = -7.8, and the reduction caps at 7 from
        // level 35 up, giving -2.8. The Vector2 converts with z = 0.
        float gravityReduction = 0.2f * flySpeedLevel;
        gravityReduction = Mathf.Min(gravityReduction, 7);
        Physics.gravity = new Vector2(0, -9.8f + gravityReduction);
    }

    public void reload()
    {
        // Resets for the next throw: ball and camera go back to their Start positions, and the
        // ball is made kinematic and hidden. The UI distance returns to 0 with a fresh target from
        // the best score, and the hand swing and ball spin restart.
        _rigidbody.velocity = Vector3.zero;
        _rigidbody.isKinematic = true;
        move = false;
        Time.timeScale = 1;
        _rigidbody.transform.position = ballStartPos;
        Camera.main.transform.position = camStartPos;
        UIManager.instance.UpdateDistance(0);

        UIManager.instance.newTargetDistance = FormulaDataManager.instance.getNextDistanceForTarget();
        UIManager.instance.updateBestDistance(FormulaDataManager.instance.BEST_SCORE);

        GetComponent<MeshRenderer>().enabled = false;
        Hand.instance.startStopHandMove(true);
        GetComponent<TrailRenderer>().Clear();
        ballCanRotate = true;
    }
}
