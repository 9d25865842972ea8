/*
 * Swings the hand by tweening an angle with DOTween and copying it into the Y Euler angle each
 * frame while rotation is enabled. startStopHandMove restarts or pauses the swing, and
 * fastMoveBeforeShoot swaps in a wider, faster one.
 */
using UnityEngine;
using DG.Tweening;

public class Hand : MonoBehaviour
{
    public Transform arrow;
    private float currentAngle;

    private Tweener t;
    private bool handCanRotate = true;
    public static Hand instance;

    void Awake ()
    {
        instance = this;
    }

    // Use this for initialization
    void Start ()
    {
        handCanRotate = false;
        startStopHandMove(true);
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (!handCanRotate)
            return;
        transform.localEulerAngles = new Vector3(175, currentAngle, 82);
    }

    void StartHandMove()
    {
        handCanRotate = true;
        t.Play();
    }

    public void startStopHandMove(bool state)
    {
        if (state)
        {
            // Any previous tween is killed so that only one drives currentAngle. The swing runs
            // from -38 to -12 degrees, 1 s each way, looping forever.
            t?.Kill();
            t = DOTween.To(x => currentAngle = x, -38f, -12f, 1).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
            handCanRotate = true;
            t.Play();
        }
        else
        {
            handCanRotate = false;
            // Pausing keeps the tween alive; the next start kills it and builds a new one.
            t.Pause();
        }
    }

    public void fastMoveBeforeShoot()
    {
        t.Kill();
        t = DOTween.To(x => currentAngle = x, -52f, -12f, 0.7f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
        handCanRotate = true;
        t.Play();
    }
}
