/*
 * Tracks one selected booster card's usage and expires it. Init reads the card's dissolver type
 * and limit from GameManager's card data. Apply then subscribes one counting handler chosen by
 * that type, plus the boost-timer handler. Each counted event raises count and copies it into the
 * entry of ScoreManager's userSelectedBoostCards that has the same categoryID, and reaching
 * maxCount calls Remove. Remove unsubscribes, raises CardExpired with the entry's list index, and
 * one frame later deletes the entry if its usage has reached its dissolver amount.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Card : MonoBehaviour
{
    public enum disolverType
    {
        sets,
        points,
        shots,
        mutations,
        rings,
        towerHits
    }

    /// <summary>
    /// Receives the list index of this card's entry, or -1 when no entry has the same categoryID.
    /// </summary>
    public static event Utilities.withArgumentEvents CardExpired;

    public BoosterManager.BoosterCard cardDetails;
    public disolverType type;
    /// <summary>
    /// Events counted so far. It starts from the card's stored usage, so a partly used card does
    /// not restart at 0.
    /// </summary>
    public int count;
    public int maxCount;
    public BoosterManager.References references;

    public void Init(BoosterManager.BoosterCard details, BoosterManager.References refHolder)
    {
        references = refHolder;
        cardDetails = details;
        // The stored dissolver type is cast to disolverType, so its numeric values must follow
        // this enum's order.
        type = (disolverType)GameManager.instance.CData.CardTypes[details.categoryID].card[details.subID].dissolverType;
        count = 0;
        if (details.usage != 0)
        {
            count = details.usage;
        }

        // Writes the starting count back so the list entry agrees with count before any event
        // arrives. Only the first entry with the same category is updated.
        for (int i = 0; i < references.scoreManager.userSelectedBoostCards.Count; ++i)
        {
            if (cardDetails.categoryID == references.scoreManager.userSelectedBoostCards[i].categoryID)
            {
                // The entry is read, changed and stored back into the list, so the change reaches
                // the list even if BoosterCard is a value type.
                BoosterManager.BoosterCard temp = references.scoreManager.userSelectedBoostCards[i];
                temp.usage = count;
                references.scoreManager.userSelectedBoostCards[i] = temp;
                break;
            }
        }
        maxCount = GameManager.instance.CData.CardTypes[details.categoryID].card[details.subID].dissolverAmount;
        Apply();
    }
    public void OnDisable()
    {}

    /// <summary>
    /// Unsubscribes every handler regardless of type. Removing a handler that was never added has
    /// no effect, so events this card never joined are unaffected.
    /// </summary>
    public void OnDestroy()
    {
        ScoreManager.OnSetComplete -= OnSetComplete;
        ScoreManager.OnUserScoresPoint -= OnUserScoresPoint;
        BallController.OnUserShot -= OnUserShot;
        MutatorManager.OnMutation -= OnMutated;
        RingSpawner.OnRingCollected -= OnRingCollected;
        TowerSpawner.OnTowerHit -= OnTowerHitIgnored;
        ScoreManager.OnBoostTimerComplete -= OnBoostTimerComplete;
    }

    /// <summary>
    /// Only one counting event is joined, chosen by type. The timer event is joined for every type.
    /// </summary>
    public virtual void Apply()
    {
        switch (type)
        {
            case disolverType.sets:
                ScoreManager.OnSetComplete += OnSetComplete;
                break;
            case disolverType.points:
                ScoreManager.OnUserScoresPoint += OnUserScoresPoint;
                break;
            case disolverType.shots:
                BallController.OnUserShot += OnUserShot;
                break;
            case disolverType.mutations:
                MutatorManager.OnMutation += OnMutated;
                break;
            case disolverType.rings:
                RingSpawner.OnRingCollected += OnRingCollected;
                break;
            case disolverType.towerHits:
                TowerSpawner.OnTowerHit += OnTowerHitIgnored;
                break;
            default:
                break;
        }
        ScoreManager.OnBoostTimerComplete += OnBoostTimerComplete;
    }

    public virtual void Remove()
    {
        switch (type)
        {
            case disolverType.sets:
                ScoreManager.OnSetComplete -= OnSetComplete;
                break;
            case disolverType.points:
                ScoreManager.OnUserScoresPoint -= OnUserScoresPoint;
                break;
            case disolverType.shots:
                BallController.OnUserShot -= OnUserShot;
                break;
            case disolverType.mutations:
                MutatorManager.OnMutation -= OnMutated;
                break;
            case disolverType.rings:
                RingSpawner.OnRingCollected -= OnRingCollected;
                break;
            case disolverType.towerHits:
                TowerSpawner.OnTowerHit -= OnTowerHitIgnored;
                break;
            default:
                break;
        }
        ScoreManager.OnBoostTimerComplete -= OnBoostTimerComplete;
        // The index is found before the list can change, so CardExpired listeners get the entry's
        // current position.
        int removedIndex = -1;
        for (int i = 0; i < references.scoreManager.userSelectedBoostCards.Count; ++i)
        {
            if (cardDetails.categoryID == references.scoreManager.userSelectedBoostCards[i].categoryID)
            {
                removedIndex = i;
                break;
            }
        }
        if (CardExpired != null)
            CardExpired(removedIndex);
        StartCoroutine(removeBoostCardFromList());
    }

    /// <summary>
    /// Runs one frame after Remove, so CardExpired listeners still see the entry in the list. The
    /// value 2 means nothing was removed. The entry is deleted only if its own usage has reached
    /// its own dissolverAmount. After a removal, expire times shift down one slot: removing index 0
    /// copies slot 1 into 0 and slot 2 into 1, which needs at least three slots.
    /// </summary>
    IEnumerator removeBoostCardFromList()
    {
        yield return null;

        int removedIndex = 2;
        for (int i = 0; i < references.scoreManager.userSelectedBoostCards.Count; ++i)
        {
            if (cardDetails.categoryID == references.scoreManager.userSelectedBoostCards[i].categoryID)
            {
                if(references.scoreManager.userSelectedBoostCards[i].usage >= references.scoreManager.userSelectedBoostCards[i].dissolverAmount)
                {
                    removedIndex = i;
                    references.scoreManager.userSelectedBoostCards.RemoveAt(i);
                }
                // Stops at the first entry of this category, whether or not it was removed.
                break;
            }
        }
            if (removedIndex != 2)
        {
            for (int i = removedIndex; i < 2; ++i)
            {
                references.scoreManager.boostCardExpireTime[i] = references.scoreManager.boostCardExpireTime[i + 1];
            }
            references.ballController.gameplayScreen.enableBoostCardLogo(false,-1);
        }
        // When no cards remain, the gameplay screen's expire-event hook is removed.
        if (references.scoreManager.userSelectedBoostCards.Count <= 0)
        {
            references.ballController.gameplayScreen.removeCardExpireEvent();
        }
    }

    /// <summary>
    /// Acts only on this card's entry, and only while that entry is fired. Point_Lead cards always
    /// count the set and are removed. Other cards count it at once when timer expiry is off. With
    /// timer expiry on, they count only if a timer is required, it is running, and the expire time
    /// at this index is 0 or less. No maxCount check is made here before Remove.
    /// </summary>
    public void OnSetComplete()
    {
        for (int i = 0; i < references.scoreManager.userSelectedBoostCards.Count; i++)
        {
            BoosterManager.BoosterCard tempCard = references.scoreManager.userSelectedBoostCards[i];
            if (cardDetails.categoryID == tempCard.categoryID)
            {
                if (tempCard.isFired)
                {
                    if (cardDetails.categoryID == (int)BoostCardsCategory.BoostCardsType.Point_Lead)
                    {
                        count++;
                        tempCard.usage = count;
                        tempCard.runBoostTimer = false;
                        tempCard.isFired = false;
                        references.scoreManager.userSelectedBoostCards[i] = tempCard;
                        Remove();
                    }
                    else
                    {
                        if (!references.scoreManager.isTimerCompleteBoostExpiry)
                        {
                            count++;
                            tempCard.usage = count;
                            tempCard.runBoostTimer = false;
                            tempCard.isFired = false;
                        }
                        else if(references.scoreManager.isTimerRequired(cardDetails.categoryID,cardDetails.subID))
                        {
                            if (references.scoreManager.userSelectedBoostCards[i].runBoostTimer)
                            {
                                if (references.scoreManager.boostCardExpireTime[i] <= 0)
                                {
                                    count++;
                                    // In Rings, Mutators and StreetTennis modes, Table_Expander
                                    // and Net_Magnet jump straight to maxCount, so one expired
                                    // timer uses the card up entirely.
                                    if (GameManager.instance.gameMode == GameManager.GameMode.Rings || GameManager.instance.gameMode == GameManager.GameMode.Mutators || GameManager.instance.gameMode == GameManager.GameMode.StreetTennis)
                                    {
                                        if (cardDetails.categoryID == (int)BoostCardsCategory.BoostCardsType.Table_Expander || cardDetails.categoryID == (int)BoostCardsCategory.BoostCardsType.Net_Magnet)
                                        {
                                            count = maxCount;
                                        }
                                    }
                                    tempCard.usage = count;
                                    tempCard.runBoostTimer = false;
                                    tempCard.isFired = false;
                                    tempCard.isTimeExpired = true;
                                }
                            }
                        }
                        // Reached in every fired non-Point_Lead case, even when count did not
                        // change. Remove then keeps the entry while its usage is below
                        // dissolverAmount.
                        references.scoreManager.userSelectedBoostCards[i] = tempCard;
                        Remove();
                        references.ballController.gameplayScreen.disableBoostCardLogo(i);
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// Each point the user scores counts once. With maxCount 3 and a stored usage of 1, the second
    /// point brings count to 3 and calls Remove.
    /// </summary>
    public virtual void OnUserScoresPoint()
    {
        count++;
        for (int i = 0; i < references.scoreManager.userSelectedBoostCards.Count; i++)
        {
            if (cardDetails.categoryID == references.scoreManager.userSelectedBoostCards[i].categoryID)
            {
                BoosterManager.BoosterCard temp = references.scoreManager.userSelectedBoostCards[i];
                temp.usage = count;
                references.scoreManager.userSelectedBoostCards[i] = temp;
                break;
            }
        }
        if (count >= maxCount)
        { Remove(); }
    }
    /// <summary>
    /// Same counting as points, but one step per user shot.
    /// </summary>
    public virtual void OnUserShot()
    {
        count++;
        for (int i = 0; i < references.scoreManager.userSelectedBoostCards.Count; i++)
        {
            if (cardDetails.categoryID == references.scoreManager.userSelectedBoostCards[i].categoryID)
            {
                BoosterManager.BoosterCard temp = references.scoreManager.userSelectedBoostCards[i];
                temp.usage = count;
                references.scoreManager.userSelectedBoostCards[i] = temp;
                break;
            }
        }
        if (count >= maxCount)
        { Remove(); }
    }
    /// <summary>
    /// Same counting, one step per mutation.
    /// </summary>
    public virtual void OnMutated()
    {
        count++;
        for (int i = 0; i < references.scoreManager.userSelectedBoostCards.Count; i++)
        {
            if (cardDetails.categoryID == references.scoreManager.userSelectedBoostCards[i].categoryID)
            {
                BoosterManager.BoosterCard temp = references.scoreManager.userSelectedBoostCards[i];
                temp.usage = count;
                references.scoreManager.userSelectedBoostCards[i] = temp;
                break;
            }
        }
        if (count >= maxCount)
        { Remove(); }
    }
    /// <summary>
    /// Same counting, one step per collected ring.
    /// </summary>
    public virtual void OnRingCollected()
    {
        count++;
        for (int i = 0; i < references.scoreManager.userSelectedBoostCards.Count; i++)
        {
            if (cardDetails.categoryID == references.scoreManager.userSelectedBoostCards[i].categoryID)
            {
                BoosterManager.BoosterCard temp = references.scoreManager.userSelectedBoostCards[i];
                temp.usage = count;
                references.scoreManager.userSelectedBoostCards[i] = temp;
                break;
            }
        }
        if (count >= maxCount)
        { Remove(); }
    }
    /// <summary>
    /// Same counting, one step per tower hit event.
    /// </summary>
    public virtual void OnTowerHitIgnored()
    {
        count++;
        for (int i = 0; i < references.scoreManager.userSelectedBoostCards.Count; i++)
        {
            if (cardDetails.categoryID == references.scoreManager.userSelectedBoostCards[i].categoryID)
            {
                BoosterManager.BoosterCard temp = references.scoreManager.userSelectedBoostCards[i];
                temp.usage = count;
                references.scoreManager.userSelectedBoostCards[i] = temp;
                break;
            }
        }
        if (count >= maxCount)
        { Remove(); }
    }

    /// <summary>
    /// The event is static, so every card subscribed when it fires calls Remove.
    /// </summary>
    public virtual void OnBoostTimerComplete()
    {
        Remove();
    }
}
