/*
 * Boost card that marks the XP jackpot and its sub-type on the result screen; base removal waits
 * until count reaches maxCount.
 */
using System.Collections.Generic;
using UnityEngine;

public class XPJackpot : Card {
	
	public override void Apply()
	{
		base.Apply();
        references.resultscreen.IsBoostCardActive = true;
        references.resultscreen.activeBoostcard.Add((int)ResultScreen.BoostCardList.xpJackpot);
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
