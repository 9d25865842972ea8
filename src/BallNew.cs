/*
 * An alternative ball driver with a direct launch. Fire builds the velocity from the inspector
 * force, the aim angle and the stored strike and fly-speed levels, and it speeds up time instead
 * of changing gravity. FixedUpdate bounces the ball at half speed, stops it when it rolls behind z
 * = -1 and keeps the camera at the Start offset. Resting on 'zemin' at low speed ends the throw,
 * saves the best score and opens the reward panel 1.5 s later; reload resets the ball, camera and
 * UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BallNew : MonoBehaviour
{
    public static BallNew instance;

    public float ballVelocityMagnitude;
    private Rigidbody _rigidbody;
    public float force;

    [HideInInspector]
    public bool move;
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
    private float totalDurationUnder2Veloctiy = 0;

    void Awake()
    {
        instance = this;
    }
    
	// Use this for initialization
	void Start () {
        Application.targetFrameRate = 60;
        _rigidbody = GetComponent<Rigidbody>();

        strikeLevel = FormulaDataManager.instance.U1_LEVEL;
        flySpeedLevel = FormulaDataManager.instance.U2_LEVEL;
        bounceLevel = FormulaDataManager.instance.U3_LEVEL;
        
        camStartPos = Camera.main.transform.position;
        ballStartPos = _rigidbody.transform.position;
        camDiff = (Camera.main.transform.position - _rigidbody.transform.position);
	}
    
    void FixedUpdate ()
    {
        if (!move)
            return;

        // Here the ground check runs before the behind-start check, so one step can both bounce
        // and stop the ball.
        if (transform.position.y < 0.3f)
        {
            OnHitGround();
        }

        if (_rigidbody.transform.localPosition.z < -1)
        {
            stopTheBall();
            return;
        }

        if (!_rigidbody.isKinematic)
            Camera.main.transform.position = _rigidbody.transform.position + camDiff;
    }

    /// <summary>
    /// Halves the whole velocity and flips y; this is applied on every step the ball stays below
    /// 0.3.
    /// </summary>
    private void OnHitGround()
    {
        Vector3 _velocity = _rigidbody.velocity;

        _rigidbody.velocity = Vector3.zero;

        _velocity *= 0.5f;
        _velocity.y *= -1;
        _rigidbody.velocity = _velocity;
    }

    private void OnCollisionEnter(Collision collision)
    {

    }
		
    private void OnCollisionStay(Collision collisionInfo)
    {
        // Only 'zemin' stops this ball; other surfaces never end the throw through this path.
        if (collisionInfo.gameObject.tag == "zemin")
        {
            if (!_rigidbody.isKinematic)
            {
                if (_rigidbody.velocity.magnitude < 2)
                {
                    stopTheBall();
                }
            }
        }
    }

    /// <summary>
    /// Unlike Ball, this leaves the trail, spin and height alone; the time scale raised by Fire is
    /// put back to 1.
    /// </summary>
    private void stopTheBall()
    {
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


        Invoke("showRewardPanel", 1.5f);
    }

    private void showRewardPanel()
    {
        double _score = _rigidbody.transform.localPosition.z;
        if (_score <= 0)
            _score = 1;
        UIManager.instance.showRewardPanel(System.Math.Floor(_score));
    }
    
    /// <summary>
    /// Waits 0.6 s, fires, then waits 0.5 s more with nothing after it.
    /// </summary>
    public IEnumerator shoot(float angle = 0)
    {
        yield return new WaitForSeconds(0.6f);
        Fire(angle);
        yield return new WaitForSeconds(0.5f);
    }

    public void Fire(float angle = 0)
    {
        // Example with force 10 and angle 8: _force = 10 - 4 = 6, and it is never below 2. At
        // strike level 1, z = (40 + 6 + 5) × 2 = 102. At fly level 1, y = 12 × 1.2 × 1.1 = 15.84,
        // and x = 8 / 1.25 = 6.4.
        float _force = force;
        _force -= Mathf.Abs(angle / 2);
        _force = Mathf.Max(_force, 2);

        Debug.Log(" $$$ angle : " + angle);
        Debug.Log(" $$$ _force : " + _force);

        _rigidbody.isKinematic = false;

        float zVelocity = 40 + _force + (5 * strikeLevel);
        _rigidbody.velocity = new Vector3((angle / 1.25f), (6 + _force) * 1.2f * (1 + (0.1f * flySpeedLevel)), zVelocity * 2);

        _rigidbody.angularVelocity = new Vector3(2,
                                                0,
                                                -_rigidbody.velocity.normalized.z * ((_rigidbody.velocity.x < 0 ? -1 : 1)));
        move = true;
        _rigidbody.drag = 0;
        _rigidbody.angularDrag = 0f;
        // Flight plays faster with the fly level: level 1 gives 1.125, and level 10 or above hits
        // the 2.25 cap.
        float _timeScale = Mathf.Clamp(1 + (flySpeedLevel * 0.125f), 1, 2.25f);
        Time.timeScale = _timeScale;
    }

    /// <summary>
    /// Resets the ball and camera to their Start positions, the time scale to 1, and the distance
    /// and target display; it does not touch any hand or renderer.
    /// </summary>
    public void reload()
    {
        _rigidbody.velocity = Vector3.zero;
        _rigidbody.isKinematic = true;
        move = false;
        Time.timeScale = 1;
        _rigidbody.transform.position = ballStartPos;
        Camera.main.transform.position = camStartPos;
        UIManager.instance.UpdateDistance(0);

        UIManager.instance.newTargetDistance = FormulaDataManager.instance.getNextDistanceForTarget();
        UIManager.instance.updateBestDistance(FormulaDataManager.instance.BEST_SCORE);
    }
}
