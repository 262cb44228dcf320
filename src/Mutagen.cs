/*
 * Runs one mutator pickup drawn from an object pool. InitMutagen picks its effect type and
 * coloured pad, then starts a timer coroutine that returns the pickup to the pool if nothing
 * collects it. A hit calls OnHit, and an outside clear calls MoveActiveMutatorToPooler. Both play
 * a DOTween exit animation, return the object to the pool and tell the spawning MutatorManager to
 * drop it. The takenHit flag, reset in OnDepooled, stops both of them from running, and each stops
 * the stored coroutine so the timer does not also remove the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Mutagen : PooledObject
{
    // Values of color, as SetColor picks them (Red is the game-ending Death mutator).
    public enum MutagenColor { Blue, Yellow, Red, Green }
    /// <summary>
    /// Index into pads and lid chosen by SetColor; it stays -1 for CoinPouch, which has no pad.
    /// </summary>
    public int color;
    public MutatorManager spwanerRef;
    public MutatorManager.Mutator mutatorType;
    /// <summary>
    /// Handle of the self-destruct timer, kept so a hit or forced removal can stop it.
    /// </summary>
    Coroutine routine;
    public GameObject[] pads;
    public GameObject[] lid;

    /// <summary>
    /// Set by the first hit or forced removal and cleared only in OnDepooled.
    /// </summary>
    bool takenHit;
    /// <summary>
    /// The requested type as passed in, before fake or cloud randomization replaces mutatorType.
    /// </summary>
    public int cachedType;
    public Transform ringParticle;
    GameObject inst;
    Sequence seq;
    private void Awake()
    {
        base.Awake();
    }
    public void InitMutagen(MutatorManager.Mutator type, float timer,bool isFake = false,bool isCloud = false)
    {
        AudioManager.instance.PlayArcadeAudio(AudioManager.AudioIndex.MutatorAppear);
        cachedType = (int)type;
        if (isFake || isCloud)
        {
            // The int overload of Range excludes its maximum, so this yields types 1 through 10.
            mutatorType = (MutatorManager.Mutator)UnityEngine.Random.Range(1,11);
        }
        else
        {
            mutatorType = type;
        }
        // This must follow the assignment above because SetColor reads mutatorType; for a fake it
        // ignores the type and uses slot 4.
        SetColor(isFake);
        if(isFake) {
            // A fake then gets a random type below the requested one, so type 5 gives 1 to 4; the
            // pad already shown is not changed.
            mutatorType = (MutatorManager.Mutator)UnityEngine.Random.Range(1,(int)type);
        }

        if (mutatorType != MutatorManager.Mutator.CoinPouch)
        {
            ringParticle.localScale = Vector3.one;
        }  
        
        // Runs only if the pickup was not collected first. It resets the lid and hides the pads so
        // the pooled object comes back in its starting pose, then ends the on-screen text after
        // 0.5 seconds.
        SelfDestruct(timer, () =>
        {
            if (mutatorType != MutatorManager.Mutator.CoinPouch)
            {
                lid[color].transform.localPosition = new Vector3(0, 0, 0);
                for (byte i = 0; i < pads.Length; i++)
                {
                    pads[i].SetActive(false);
                }
                ringParticle.localScale = Vector3.zero;
            }
            
            pooler.ReturnToPool(gameObject);  
            spwanerRef.RemoveObject(this);
            spwanerRef.gameplayScreen.MutaDisplayTxtEnd(0.5f);
        });
    }
    void SetColor(bool isFake = false)
    {
        // -1 means no pad is shown; only CoinPouch keeps it.
        color = -1;
        if (isFake)
        {
            color = 4;
        }
        else if (mutatorType == MutatorManager.Mutator.RacketExpander || mutatorType == MutatorManager.Mutator.BallExpander || mutatorType == MutatorManager.Mutator.BallExpanderMedium || mutatorType == MutatorManager.Mutator.BallSpeedDecrease || mutatorType == MutatorManager.Mutator.BallSpin)
        {
            color = 3;
        }
        else if (mutatorType == MutatorManager.Mutator.RacketShrinker || mutatorType == MutatorManager.Mutator.BallShrinker || mutatorType == MutatorManager.Mutator.BallSpeedIncrease)
        {
            color = 1;
        }
        else if (mutatorType == MutatorManager.Mutator.Death)
        {
            color = 2;
        }
        else if (mutatorType != MutatorManager.Mutator.CoinPouch)
        {
            color = 0;
        }



        if (color > -1)
        {
            pads[color].SetActive(true);
            pads[color].transform.localScale = Vector3.one;
        }
    }
    public override void OnPooled()
    {
        base.OnPooled();

    }
    public override void OnDepooled()
    {
        base.OnDepooled();
        // Lets a reused object be hit again.
        takenHit = false;
    }
    public delegate void callback();
    public void OnHit(int ballIndex = 0) //vanish once hit
    {
        // Ignores repeat hits, for example from several balls or over several frames.
        if (!takenHit)
        {
            takenHit = true;

            if (mutatorType != MutatorManager.Mutator.CoinPouch)
            {
                Sequence seq1 = DOTween.Sequence();
                // The lid is pressed in, held for 0.5 s, then snapped back over 0.2 s. The pad
                // shrinks from 0.7 s, and the ring is inserted at 0.7 s to shrink alongside it, so
                // the callback fires at about 1.3 s.
                lid[color].transform.localPosition = new Vector3(0, -0.03f, 0);
                seq1.AppendInterval(0.5f);
                seq1.Append(lid[color].transform.DOLocalMoveY(0, 0.2f, true));
                seq1.Append(pads[color].transform.DOScale(0, 0.6f));
                seq1.Insert(0.7f, ringParticle.DOScale(0, 0.6f));
                seq1.AppendCallback(() =>
                {
                    for (byte i = 0; i < pads.Length; i++)
                    {
                        pads[i].SetActive(false);
                    }
                    pooler.ReturnToPool(gameObject);
                    spwanerRef.RemoveObject(this);
                });
                spwanerRef.IsDisappeared = true;



                // Counts collections toward achievement 75 until its flag is set; the 25th
                // collection shows the notification and marks it achieved, which stops further
                // counting.
                if (ProgressManager.instance.data.achievementData.isAchieved[75] == 0)
                {
                    ProgressManager.instance.data.achievementData.AchievedVals[75]++;

                    if (ProgressManager.instance.data.achievementData.AchievedVals[75] >= 25)
                    {
                        NotificationManager.instance.getDetailsToDisplayNotification(75, 0);
                        ProgressManager.instance.data.achievementData.isAchieved[75] = 1;
                    }
                }
                AudioManager.instance.PlayArcadeAudio(AudioManager.AudioIndex.MutatorCollect);

            }
            else
            {
                // The coin is collected only when that ball's direction is -1; otherwise it just
                // shrinks away with no effect or sound.
                if (spwanerRef.ballController.ballList[ballIndex].ballDirection == -1)
                {
                    BallController.instance.ballList[ballIndex].ballHitOnCoin.transform.position = BallController.instance.ballList[ballIndex].transform.position;
                    BallController.instance.ballList[ballIndex].ballHitOnCoin.SetActive(true);
                    Sequence seq = DOTween.Sequence();
                    // All three tweens start at 0.2 s, and the appended callback waits for the
                    // longest one, the 2 s scale, so the return happens near 2.2 s.
                    seq.Insert(0.2f, gameObject.transform.DOMove(spwanerRef.refOfCoinAnim.transform.position, 1.5f));
                    seq.Insert(0.2f, gameObject.transform.DOScale(0, 2f));
                    seq.Insert(0.2f, gameObject.transform.DORotate(Vector3.up * -180, 1.2f));
                    seq.AppendCallback(() =>
                    {
                        pooler.ReturnToPool(gameObject);
                        spwanerRef.RemoveObject(this);
                    });
                    AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.CoinCollect);
                }
                else
                {
                    BallController.instance.ballList[ballIndex].ballHitOnCoin.SetActive(false);

                    Sequence seq = DOTween.Sequence();
                    seq.Insert(0.01f, gameObject.transform.DOScale(Vector3.zero, 0.5f));                   
                    seq.AppendCallback(() =>
                    {
                        pooler.ReturnToPool(gameObject);
                        spwanerRef.RemoveObject(this);
                    });
                }
            }
            // Stops the timer so its callback does not return the object to the pool a second
            // time.
            StopCoroutine(routine);

        }
    }
    /// <summary>
    /// Removes a live pickup without hit effects, sound or achievement progress; it shares takenHit
    /// so it cannot race with OnHit, and it stops the timer coroutine.
    /// </summary>
    public void MoveActiveMutatorToPooler(MutatorManager.Mutator mutatortype)
    {
        if (!takenHit)
        {
            takenHit = true;
            if (routine != null) StopCoroutine(routine);
            // Branches on the argument, not on the stored mutatorType.
            if (mutatortype != MutatorManager.Mutator.CoinPouch)
            {
                Sequence seq1 = DOTween.Sequence();
                seq1.Append(pads[color].transform.DOScale(0, 0.6f));
                seq1.Insert(0.0f, ringParticle.DOScale(0, 0.6f));
                seq1.AppendCallback(() =>
                {
                    lid[color].transform.localPosition = new Vector3(0, 0, 0);
                    for (byte i = 0; i < pads.Length; i++)
                    {
                        pads[i].SetActive(false);
                    }
                    pooler.ReturnToPool(gameObject);
                    spwanerRef.RemoveObject(this);
                });
                if (!spwanerRef.IsDisappeared) spwanerRef.IsDisappeared = true;
            }
            else
            {
                Sequence seq1 = DOTween.Sequence();
                seq1.Insert(0.01f, gameObject.transform.DOScale(Vector3.zero, 0.5f));
                seq1.AppendCallback(() =>
                {
                    pooler.ReturnToPool(gameObject);
                    spwanerRef.RemoveObject(this);
                });
            }
        }
    }
    void SelfDestruct(float time, callback callback)
    {
        // The handle is kept in routine so OnHit and MoveActiveMutatorToPooler can cancel it.
        routine = StartCoroutine(YieldCallback(time, callback));
        callback = null;
    }
    IEnumerator YieldCallback(float time, callback callback)
    {
        // WaitForSeconds uses scaled time, so lowering Time.timeScale delays the removal.
        yield return new WaitForSeconds(time);
        callback();
        callback = null;
        yield return null;
    }
}
