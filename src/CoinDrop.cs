/*
 * Boost card that spawns a collectible coin on the table every third player shot and pays bonus
 * coins when a ball touches it. Apply subscribes to BallController's static shot and serve-reset
 * events, and OnUseHit arms a spawn that Update performs once ball 0 passes z 0.4. While no spawn
 * is pending, Update runs CollisionCheck every frame. ClearCoins shrinks away leftover coins on
 * serve reset, on removal and before each spawn.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class CoinDrop : Card {
    List<GameObject> coinList;
    bool isCanCreateCoin;
    int shotCount;
    private int i;
    private int j;
    private Vector3 position;
    private GameObject instance;
    private GameObject inst;
    private float cubeColliderSize = 0.2f;

    public override void Apply() {
        base.Apply();
        coinList = new List<GameObject>();
        BallController.OnUserShot += OnUseHit;
        BallController.ServeReset += OnServeReset;
    }
    /// <summary>
    /// Unsubscribing, clearing coins and disabling the component happen on every call, even when
    /// base removal is skipped; disabling stops Update.
    /// </summary>
    public override void Remove() {
        if (count >= maxCount || (int)type == 0) {
            base.Remove();
        }

        BallController.OnUserShot -= OnUseHit;
        BallController.ServeReset -= OnServeReset;

        ClearCoins();
        enabled = false;
    }

    /// <summary>
    /// The events are static and would otherwise keep calling into this destroyed component.
    /// </summary>
    public void OnDestroy() {
        base.OnDestroy();
        BallController.OnUserShot -= OnUseHit;
        BallController.ServeReset -= OnServeReset;
    }

    private void Update() {

        if(isCanCreateCoin) {
            if (coinList.Count<1) {
                if (references.ballController.ballList[0].transform.position.z>0.4f) {
                    // The flag is cleared before spawning, so three shots give a single coin.
                    isCanCreateCoin = false;
                    createTheCoin();
                }
            }
        }else{
            CollisionCheck();
        }
       

    }


    void createTheCoin() {
        ClearCoins();
        // Random x in [-0.65, 0.65] at a fixed height on the z = 0 plane; the shadow is then moved
        // under it.
        position = new Vector3(Random.Range(-0.65f, 0.65f), 0.21f, 0);
        instance = references.pooler.GetFromPool(PoolManager.ObjectList.coinPouch, position, new Quaternion());
        references.shadow.transform.position = new Vector3(instance.transform.position.x, references.shadow.transform.position.y, instance.transform.position.z);
        coinList.Add(instance);
        references.shadow.SetActive(true);
        instance.transform.localScale = Vector3.one * 3.8f;
        instance.transform.localEulerAngles = Vector3.zero;
        instance.transform.GetChild(1).gameObject.SetActive(false);
        BallController.instance.ballList[0].ballHitOnCoin.SetActive(false);
        Sequence show = DOTween.Sequence();
        // From() grows the scale from zero up to 3.8 over 0.3 s, and child 1 is only switched on
        // after the grow-in ends.
        show.Insert(0.01f, instance.transform.DOScale(Vector3.zero, 0.3f).From());
        show.AppendCallback(()=>{ instance.transform.GetChild(1).gameObject.SetActive(true); });

    }

    void OnCoinHit(GameObject obj,int ballIndex = 0) {

        shotCount = 0;
        isCanCreateCoin = false;
        // Only a ball whose direction is -1 collects the coin; other hits are ignored but still
        // reset shotCount.
        if (references.ballController.ballList[ballIndex].ballDirection == -1) {
            // Removed at once so CollisionCheck cannot collect the coin again during the fly-away;
            // the callback's later Remove finds nothing.
            coinList.Remove(obj);
            // Bonus is floor(10 × coin multiplier), e.g. a multiplier of 1.5 pays 15.
            BallController.instance.scoreManagerScript.addBonusCoins(Mathf.FloorToInt(10* BallController.instance.scoreManagerScript.coinMultiplierAmount ));
            obj.transform.GetChild(1).gameObject.SetActive(false);
            BallController.instance.ballList[ballIndex].ballHitOnCoin.transform.position = BallController.instance.ballList[ballIndex].transform.position;
            BallController.instance.ballList[ballIndex].ballHitOnCoin.SetActive(true);
            references.shadow.SetActive(false);

            Sequence anim = DOTween.Sequence();
            anim.Insert(0.2f, obj.transform.DOMove(references.mutatorManager.refOfCoinAnim.transform.position, 1.5f));
            anim.Insert(0.2f, obj.transform.DOScale(0, 2f));
            anim.Insert(0.2f, obj.transform.DORotate(Vector3.up * -180, 1.2f));
            anim.AppendCallback(() => { BallController.instance.ballList[ballIndex].ballHitOnCoin.SetActive(false); coinList.Remove(obj); Destroy(obj); });
            // Runs the sequence independent of Time.timeScale.
            anim.SetUpdate(true);
            AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.CoinCollect);

        }
    }
    void Spawner() {
    }


    void CollisionCheck() {

        for (i = 0; i < coinList.Count; i++) {


            // i < coinList.Count is checked again because OnCoinHit can remove coinList[i] during
            // the loop.
            for (j = 0; j < references.ballController.ballList.Count && i < coinList.Count; j++) {
                // A ball counts only within 0.22 of the z = 0 plane and when isCylinderHit reports
                // overlap at coin size 0.2.
                if (Mathf.Abs(references.ballController.ballList[j].transform.position.z)<0.22f && Utilities.isCylinderHit(coinList[i].transform, references.ballController.ballList[j].transform, cubeColliderSize, references.ballController.ballList[j].ballRadius)) {
                    OnCoinHit(coinList[i], j);
                }
            }

        }

    }

    /// <summary>
    /// Each coin shrinks over 0.5s and the callback removes that same coin from the list.
    /// </summary>
    void ClearCoins() {
        shotCount = 0;
        isCanCreateCoin = false;
        if (coinList != null) {
            for (int i = 0; i < coinList.Count; i++) {
                coinList[i].transform.GetChild(1).gameObject.SetActive(false);
                BallController.instance.ballList[0].ballHitOnCoin.SetActive(false);
                var removeCoin = DOTween.Sequence();
                // Local copy so each callback acts on its own coin rather than on whatever index i
                // points to later.
                var coin = coinList[i];
                removeCoin.Insert(0.01f, coinList[i].transform.DOScale(Vector3.zero, 0.5f));
                references.shadow.SetActive(false);
                removeCoin.AppendCallback(() => { Destroy(coin); coinList.Remove(coin); shotCount = 0;
                    isCanCreateCoin = false;
                });
            }
        }
    }
    public void OnUseHit() {
        shotCount++;
        // Shots 1, 2 and 3 set the flag on the third and put the count back to 0.
        if (shotCount > 2) {
            isCanCreateCoin = true;
            shotCount = 0;
        }
    }

    public void OnServeReset() {
        ClearCoins();
    }
}
