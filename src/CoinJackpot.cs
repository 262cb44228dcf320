/*
 * Boost card that marks the coin jackpot and its sub-type on the result screen; base removal waits
 * until count reaches maxCount.
 */
using UnityEngine;

public class CoinJackpot : Card {
	
	public override void Apply()
	{
		base.Apply();
        references.resultscreen.IsBoostCardActive = true;
        references.resultscreen.activeBoostcard.Add((int)ResultScreen.BoostCardList.coinJackpot);
        references.resultscreen.BoostCardSubID = cardDetails.subID;
	}

	public override void Remove()
	{
		if (count >= maxCount)
		{
			base.Remove();
		}
	}
}
