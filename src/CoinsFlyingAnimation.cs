/*
 * Spawns a burst of coin copies under this object, moves each one every frame along its own angle
 * and speed while spinning it, then steers the coins to a target point and destroys each on
 * arrival. In the default mode the coins fly out at random angles and slow under gravity; once the
 * animTime countdown runs out, Update re-aims every coin at the target. In straight mode the coins
 * start scattered and aimed at the target from the first frame. Four parallel lists hold each
 * coin's object, angle, speed and spin at the same index, so they must grow and shrink together.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class CoinsFlyingAnimation : MonoBehaviour
{
    public byte noofcoins;
    public GameObject prefab;
    List<GameObject> coins;
    List<float> coinsAngle;
    List<float> coinsSpeed;
    List<float> coinsRotationSpeed;
    public float minSpeed = 2f, maxSpeed = 4f;
    public float minAngle = 70f, maxAngle = 110f;
    public float gravity = 0.01f;
    public GameObject fromPoint, toPoint;
    public float initialDelay;
    /// <summary>
    /// Seconds left before the outward phase switches to homing; reset to animTime on each enable.
    /// </summary>
    float afterDealyGotoToPosition;
    bool isGoToToPosition;
    public float animTime;
    public bool isDeltaTimeUse = true;
    public float constantDeltaTime = 0.01f;
    /// <summary>
    /// Captured only on the first enable, then used for spin whenever Time.deltaTime is zero.
    /// </summary>
    float oldDeltaTime;
    float minCoinGoToPosSpeed;
    float maxCoinGoToPosSpeed;
    public bool isStraightAnim;

    void OnEnable()
    {
        // OnDisable sets the lists to null, so every enable builds a fresh set of coins.
        if (coins == null)
        {
            coins = new List<GameObject>();
            coinsAngle = new List<float>();
            coinsSpeed = new List<float>();
            coinsRotationSpeed = new List<float>();
            for (byte i = 0; i < noofcoins; i++)
            {
                GameObject coin = Instantiate(prefab, gameObject.transform);
                // Straight mode scatters coins up to about 130 units left or right of the start
                // and up to 80 above it.
                if (isStraightAnim)
                    coin.transform.localPosition = fromPoint.transform.localPosition + Vector3.left * Random.Range(-130, 130) + Vector3.up * Random.Range(0, 80);
                else
                    coin.transform.localPosition = fromPoint.transform.localPosition;
                coin.transform.localEulerAngles = Vector3.zero;
                coin.transform.localScale = Vector3.one * 0.8f;
                coin.SetActive(true);
                coins.Add(coin);
                float angle = 0;
                if (isStraightAnim)
                {
                    angle = Utilities.AngleBetweenTwoVectors2(coins[i].transform.position, toPoint.transform.position);
                    // Maps negative angles into 0–360, e.g. -90 becomes 270.
                    angle = (angle + 360) % 360;
                }
                else
                {
                    angle = Random.Range(minAngle, maxAngle);
                }
                coinsAngle.Add(angle);
                coinsSpeed.Add(Random.Range(minSpeed, maxSpeed));
                coinsRotationSpeed.Add(Random.Range(120f, 220f));
            }
        }

        isGoToToPosition = isStraightAnim;
        afterDealyGotoToPosition = animTime;
        // Stop timer covers the delay plus both phases, e.g. animTime 1 and initialDelay 0.5 gives
        // 2.5 seconds.
        Invoke("offTheAnimation", afterDealyGotoToPosition + animTime + initialDelay);

        Time.timeScale = 1f;
        if (oldDeltaTime == 0)
            oldDeltaTime = Time.deltaTime;
    }

    void OnDisable()
    {
        if (coins != null)
        {
            for (byte i = 0; i < coins.Count; i++)
            {
                Destroy(coins[i]);
            }
            coins.Clear();
            coinsAngle.Clear();
            coinsSpeed.Clear();
            coinsRotationSpeed.Clear();
            coins = null;
            coinsAngle = null;
            coinsSpeed = null;
            coinsRotationSpeed = null;
        }
    }

    void Update()
    {
        // The delay drops by at least 0.01 per frame, so very short frames still advance it.
        if (initialDelay > 0)
        {
            if (isDeltaTimeUse)
            {
                if (Time.deltaTime < 0.01f)
                    initialDelay -= 0.01f;
                else
                    initialDelay -= Time.deltaTime;
            }
            else
                initialDelay -= constantDeltaTime;

            if (initialDelay <= 0)
                initialDelay = 0;
            return;
        }

        Time.timeScale = 1f;
        for (int i = 0; i < coins.Count; i++)
        {
            // Movement is per frame in local units and is not scaled by time, e.g. angle 90 with
            // speed 3 moves 3 units up each frame.
            float x = coins[i].transform.localPosition.x + Mathf.Cos(coinsAngle[i] * Utilities.DEG2RAD) * coinsSpeed[i];
            float y = coins[i].transform.localPosition.y + Mathf.Sin(coinsAngle[i] * Utilities.DEG2RAD) * coinsSpeed[i];
            Vector3 newPos = new Vector3(x, y, 0);
            coins[i].transform.localPosition = newPos;
            if (isDeltaTimeUse)
            {
                if (Time.deltaTime == 0)
                    coins[i].transform.Rotate(0, 0, coinsRotationSpeed[i] * oldDeltaTime);
                else
                    coins[i].transform.Rotate(0, 0, coinsRotationSpeed[i] * Time.deltaTime);
            }
            else
                coins[i].transform.Rotate(0, 0, coinsRotationSpeed[i] * constantDeltaTime);

            if (!isGoToToPosition)
            {
                // Speed can pass zero and turn negative, reversing the coin, e.g. speed 2 with
                // gravity 0.01 stops after 200 frames.
                coinsSpeed[i] -= gravity;
            }
            else
            {
                coinsSpeed[i] += gravity * 1.8f;
                // A coin counts as arrived within 0.5 world units of the target on both x and y.
                if (Mathf.Abs(coins[i].transform.position.x - toPoint.transform.position.x) < 0.5f)
                {
                    if (Mathf.Abs(coins[i].transform.position.y - toPoint.transform.position.y) < 0.5f)
                    {
                        Destroy(coins[i]);
                        coins.RemoveAt(i);
                        coinsAngle.RemoveAt(i);
                        coinsSpeed.RemoveAt(i);
                        coinsRotationSpeed.RemoveAt(i);
                        // Removal shifts later entries down one index, so stepping back keeps the
                        // next coin from being skipped.
                        i--;
                        if (coins.Count == 0)
                        {
                            // offTheAnimation sets the lists to null, so the loop must break at
                            // once.
                            offTheAnimation();
                            break;
                        }
                    }
                }
            }
        }

        if (!isGoToToPosition)
        {
            if (isDeltaTimeUse)
            {
                if (Time.deltaTime < 0.01f)
                    afterDealyGotoToPosition -= 0.01f;
                else
                    afterDealyGotoToPosition -= Time.deltaTime;
            }
            else
                afterDealyGotoToPosition -= constantDeltaTime;
            if (afterDealyGotoToPosition <= 0)
            {
                isGoToToPosition = true;

                // No coins are removed during the outward phase, so noofcoins still matches the
                // list size here.
                for (byte i = 0; i < noofcoins; i++)
                {
                    float angle = Utilities.AngleBetweenTwoVectors2(coins[i].transform.position, toPoint.transform.position);
                    angle = (angle + 360) % 360;
                    coinsAngle[i] = angle;
                    coinsSpeed[i] = Random.Range(minCoinGoToPosSpeed, maxCoinGoToPosSpeed);
                }
            }
        }
    }

    void offTheAnimation()
    {
        // Clears the coins first; SetActive(false) then calls OnDisable again, which finds null
        // lists and does nothing.
        OnDisable();
        gameObject.SetActive(false);
        Destroy(gameObject);
    }

}
