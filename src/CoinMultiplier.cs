/*
 * Boost card that sets the score manager's coin multiplier from the card's configured amount and
 * notes it on the result screen. On a fresh game it also records the coins the card earned. Remove
 * always resets the multiplier to 1.
 */
using UnityEngine;

public class CoinMultiplier : Card {
	
	public override void Apply()
	{
		base.Apply();
		references.scoreManager.coinMultiplierAmount = GameManager.instance.CData.CardTypes[cardDetails.categoryID].card[cardDetails.subID].amount;
        references.resultscreen.IsBoostCardActive = true;
        references.resultscreen.activeBoostcard.Add((int)ResultScreen.BoostCardList.coinMultipler);
        if (!references.scoreManager.isResumedGame) { 
            float amount = GameManager.instance.CData.CardTypes[cardDetails.categoryID].card[cardDetails.subID].amount;
            if (GameManager.Packinstance.isArcadeMode()) {
                references.ballController.coinsEarnedThroughCoinMultiplierBoost = amount;
            }
            else {
                // Outside arcade mode this adds ceil(amount × FeeFactor for the current hard
                // mode), e.g. 2 × 1.5 = 3; arcade mode stores the amount itself.
                references.ballController.coinsEarnedThroughCoinMultiplierBoost += Mathf.CeilToInt(amount *  Mathf.FloorToInt(1f) * GameManager.instance.LData.Leagues.FeeFactor[(int)GameManager.instance.hardMode] * 1);
            }
        }
    }

	public override void Remove()
	{
		if (count >= maxCount)
		{
			base.Remove();
		}
		references.scoreManager.coinMultiplierAmount = 1f;
    }
}
