/*
 * Runs the aim slider. A looping tween moves the marker between x = -290 and 290, and a tap pauses
 * it and starts DelayedFire. That coroutine shows a random comment, speeds up the hand, hides the
 * slider and starts Ball's shoot with an aim scale taken from the marker position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Ibre : MonoBehaviour
{
    public GameObject  ibreContainer;

    public Image ibreSliderImage;

    public Transform ibreParentTransform;

    [HideInInspector]
    public bool isPlaying;


    private float currentXPos;
    private Tweener t;

    public Text ibreCommentText;
    private List<string> commentList = new List<string>()
    {
        "GOOD !",
        "AMAZING !",
        "OK !",
        "NICE !"
    };
    public static Ibre instance;
    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        t = DOTween.To(x => currentXPos = x, -290f, 290, 1).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
        t.Play();
        isPlaying = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (!isPlaying)
            return;
        ibreSliderImage.transform.localPosition = new Vector3(currentXPos, 0, 0);
    }

    public void stopAndShoot()
    {
        isPlaying = false;
        t.Pause();
        StartCoroutine(DelayedFire());
    }

    public void startIbre()
    {
        isPlaying = true;
        t.Play();
    }

    IEnumerator DelayedFire()
    {
        Hand.instance.startStopHandMove(false);
        // Random.Range with ints excludes the upper bound, so any of the four comments can appear.
        ibreCommentText.text = commentList[Random.Range(0, commentList.Count)];
        ibreCommentText.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        Hand.instance.fastMoveBeforeShoot();
        ibreCommentText.gameObject.SetActive(false);
        
        Debug.Log(" $$$ Shoot");

        hideShow(false);

        UIManager.instance.showProgressBar();

        // The scale is 1 at the centre and 0 at either end. For example, x = 145 or -145 gives
        // -145, so (−145 + 290) / 290 = 0.5.
        float currentXValue = currentXPos > 0 ? -currentXPos : currentXPos;
        // Started on Ball's MonoBehaviour, so the coroutine runs with Ball's lifetime rather than
        // this one's.
        Ball.instance.StartCoroutine(Ball.instance.shoot((currentXValue + 290) / 290));
    }

    public void hideShow(bool state)
    {
        ibreContainer.SetActive(state);
    }
}
