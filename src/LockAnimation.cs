/*
 * Animates a UI padlock made of a top piece (objTop) and a bottom piece (objBottom) with DOTween.
 * It plays a short damped shake when the locked lock is tapped. It also plays an unlock sequence
 * that drops the bottom piece, shakes the top, grows and fades a loaded effect image, hides the
 * lock parts and finally deactivates this object. Both animations share the sequence field, which
 * OnDisable and the delayed disableTheLock call inspect. Awake records the bottom piece's resting
 * position so that OnDisable and the end of the unlock can put it back, letting the lock play
 * again after being re-enabled.
 */
using UnityEngine;
using DG.Tweening;

public  class LockAnimation : MonoBehaviour
{
    public GameObject objTop;
    public GameObject objBottom;
    /// <summary>
    /// Effect instance created lazily by startUnlockAnimation and destroyed at the end of the
    /// unlock or in OnDisable; null means none exists yet.
    /// </summary>
    GameObject objUnlockEffect;
    /// <summary>
    /// objBottom's local position captured in Awake; the unlock moves the bottom piece down 18
    /// units, and every reset writes this value back.
    /// </summary>
    Vector3 oldPosition;

    Sequence sequence;
    /// <summary>
    /// A caller can set this to false to skip the tap sound on the next startLockedAnimation only,
    /// because that method sets it back to true after each call.
    /// </summary>
    public bool playLockHitSound;

    public void Awake()
    {
        if(objBottom!=null)
            oldPosition = objBottom.transform.localPosition;
        playLockHitSound = true;
    }
   
    /// <summary>
    /// Undoes any unlock in progress: kills the running tween without completing it, re-shows the
    /// top piece and its parent (which disableTheLock hides), returns the bottom piece to its saved
    /// position and removes the effect. Clearing sequence here also makes a pending disableTheLock
    /// do nothing.
    /// </summary>
    void OnDisable()
    {
        if (sequence != null)
            sequence.Kill(false);
        sequence = null;
        if (objBottom != null)
        {
            objTop.transform.parent.gameObject.SetActive(true);
            objBottom.transform.localPosition = oldPosition;
            objTop.SetActive(true);
        }
        if (objUnlockEffect != null)
            Destroy(objUnlockEffect);
        objUnlockEffect = null;
    }

    /// <summary>
    /// Runs in two stages. The outer sequence moves the bottom piece down 18 units over 0.5 s with
    /// an elastic ease and waits 0.5 s. Its callback then builds a second sequence with a 0.08 s
    /// step and stores it in the same field, so later checks see only the inner one.
    /// </summary>
    public void startUnlockAnimation()
    {
        if (objUnlockEffect == null)
        {
            // The prefab is loaded from Resources and instantiated only when no effect exists, so
            // repeated unlocks reuse one instance until it is destroyed.
            objUnlockEffect = Instantiate(Resources.Load<GameObject>("Prefabs/unlockTheLockAnim"));
            objUnlockEffect.SetActive(false);
            objUnlockEffect.gameObject.transform.parent = gameObject.transform;
            // Placed at the bottom piece's world position, then kept hidden until the shake stage
            // starts.
            objUnlockEffect.transform.position = objBottom.transform.position;
        }
        float speed = 0.5f;
        sequence = DOTween.Sequence();
        RectTransform objBottomRectTrans = objBottom.GetComponent<RectTransform>();

        RectTransform objTopRectTrans = objTop.GetComponent<RectTransform>();
      sequence.Append(  objBottomRectTrans.DOLocalMoveY(objBottom.transform.localPosition.y-18, speed).SetEase(Ease.OutElastic));

        sequence.AppendInterval(0.5f);

        float speedTemp = speed;
        sequence.AppendCallback(() =>
        {
            // This changes the captured local, so all inner offsets use 0.08 s: swing n starts at
            // n * 0.08, e.g. swing 5 at 0.40 s.
            speed = 0.08f;
            sequence = DOTween.Sequence();


            objTopRectTrans.localEulerAngles = Vector3.zero;
            // Each swing rotates the top piece to an absolute z angle, alternating sign, with the
            // amplitude dropping by 2 degrees per step from -24.
            sequence.Insert(0 * speed, objTopRectTrans.DORotate(Vector3.forward * -24, speed));
            sequence.Insert(1 * speed, objTopRectTrans.DORotate(Vector3.forward * 22, speed));
            sequence.Insert(2 * speed, objTopRectTrans.DORotate(Vector3.forward * -20, speed));
            sequence.Insert(3 * speed, objTopRectTrans.DORotate(Vector3.forward * 18, speed));
            sequence.Insert(4 * speed, objTopRectTrans.DORotate(Vector3.forward * -16, speed));
            sequence.Insert(5 * speed, objTopRectTrans.DORotate(Vector3.forward * 14, speed));

            if (objUnlockEffect != null)
            {
                objUnlockEffect.SetActive(true);
                objUnlockEffect.transform.localScale = Vector3.zero;
                var img = objUnlockEffect.GetComponent<UnityEngine.UI.Image>();
                // From() fades the image in from transparent over 0.48 s starting at 0.16 s; the
                // second fade starts at 0.64 s and returns it to transparent by 1.12 s.
                sequence.Insert(2 * speed,  img.DOFade(0, speed * 6).From());
                sequence.Insert(8 * speed, img.DOFade(0, speed * 6));

                // 0.64 s after the callback, matching the start of the fade-out, the lock parts
                // are hidden through disableTheLock.
                Invoke("disableTheLock", 8f * speed);


                // Scales the effect from zero to 5 over 0.64 s, running from 0.24 s to 0.88 s.
                sequence.Insert(3 * speed, objUnlockEffect.transform.DOScale(Vector3.one * 5, speed*8));
            }

            sequence.Insert(6 * speed, objTopRectTrans.DORotate(Vector3.forward * -12, speed));
            sequence.Insert(7 * speed, objTopRectTrans.DORotate(Vector3.forward * 10, speed));
            sequence.Insert(8 * speed, objTopRectTrans.DORotate(Vector3.forward * -8, speed));
            sequence.Insert(9 * speed, objTopRectTrans.DORotate(Vector3.forward * 6, speed));
            sequence.Insert(10 * speed, objTopRectTrans.DORotate(Vector3.forward * -4, speed));
            sequence.Insert(11 * speed, objTopRectTrans.DORotate(Vector3.forward * 2, speed));
            sequence.Insert(12 * speed, objTopRectTrans.DORotate(Vector3.forward * -1, speed));
            // The final swing settles the top at zero from 1.04 s to 1.12 s; the appended callback
            // below runs after it.
            sequence.Insert(13 * speed, objTopRectTrans.DORotate(Vector3.zero, speed));
             sequence.AppendCallback(() =>
            {
                // Deactivating the object triggers OnDisable, which performs its resets before the
                // lines that follow.
                gameObject.SetActive(false);
                objBottom.transform.localPosition = oldPosition;
                Destroy(objUnlockEffect);
                sequence.Kill(false);
            });
                sequence.SetUpdate(true);

            AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.LockShaking);

        });
        // SetUpdate(true) makes the sequence run on unscaled time, so it keeps playing while
        // Time.timeScale is zero.
        sequence.SetUpdate(true);

        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.LockOpening);
    }


    /// <summary>
    /// Acts only while a sequence exists, so it is skipped after OnDisable has cleared the field;
    /// otherwise it hides the parent of the top piece and plays the breaking sound.
    /// </summary>
    void disableTheLock()
    {
        if (sequence != null)
        {
            objTop.transform.parent.gameObject.SetActive(false);
            AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.LockBreaking);
        }
    }

    /// <summary>
    /// Shakes the top piece 14 times, 0.2 s per swing, with angles shrinking from -20 to 0 and
    /// every swing offset by delayTime. With delayTime 0.5 the first swing starts at 0.5 s and the
    /// last runs from 3.1 s to 3.3 s.
    /// </summary>
    public void startLockedAnimation(float delayTime=0f)
    {
        float speed = 0.2f;
        sequence = DOTween.Sequence();
        RectTransform objTopRectTrans = objTop.GetComponent<RectTransform>();

        objTopRectTrans.localEulerAngles = Vector3.zero;
        sequence.Insert(delayTime, objTopRectTrans.DORotate(Vector3.forward * -20, speed));
        sequence.Insert(delayTime+ 1 * speed, objTopRectTrans.DORotate(Vector3.forward * 18, speed));
        sequence.Insert(delayTime+ 2 * speed, objTopRectTrans.DORotate(Vector3.forward * -16, speed));
        sequence.Insert(delayTime+ 3 * speed, objTopRectTrans.DORotate(Vector3.forward * 14, speed));
        sequence.Insert(delayTime+ 4 * speed, objTopRectTrans.DORotate(Vector3.forward * -12, speed));
        sequence.Insert(delayTime+ 5 * speed, objTopRectTrans.DORotate(Vector3.forward * 10, speed));

        // The grouped offsets equal steps 6 to 9, and the next block steps 10 to 13, so the swings
        // stay evenly spaced.
        sequence.Insert(delayTime+ (5 * speed + 1 * speed), objTopRectTrans.DORotate(Vector3.forward * -8, speed));
        sequence.Insert(delayTime+ (5 * speed + 2 * speed), objTopRectTrans.DORotate(Vector3.forward * 6, speed));
        sequence.Insert(delayTime+ (5 * speed + 3 * speed), objTopRectTrans.DORotate(Vector3.forward * -4, speed));
        sequence.Insert(delayTime+ 5 * speed + 4 * speed, objTopRectTrans.DORotate(Vector3.forward * 3, speed));

        sequence.Insert(delayTime+ 10 * speed, objTopRectTrans.DORotate(Vector3.forward * -2, speed));
        sequence.Insert(delayTime+ (10 * speed + 1 * speed), objTopRectTrans.DORotate(Vector3.forward * 1, speed));
        sequence.Insert(delayTime+ 10 * speed + 2 * speed, objTopRectTrans.DORotate(Vector3.forward * -0.5f, speed));
        sequence.Insert(delayTime+ (10 * speed + 3 * speed), objTopRectTrans.DORotate(Vector3.zero, speed));

        if (playLockHitSound)
        {
            AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.TapOnLock);
        }
        playLockHitSound = true;
    }

}
