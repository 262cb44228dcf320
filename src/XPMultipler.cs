/// <summary>
/// Boost card that sets the score manager's XP multiplier from the configured amount and lists it
/// on the result screen; the multiplier goes back to 1 only with base removal.
/// </summary>
public class XPMultipler : Card {
    public override void Apply() {
        base.Apply();
		references.scoreManager.xpMultiplierAmount = GameManager.instance.CData.CardTypes[cardDetails.categoryID].card[cardDetails.subID].amount;
        references.resultscreen.IsBoostCardActive = true;
        references.resultscreen.activeBoostcard.Add((int)ResultScreen.BoostCardList.xpMultiplier);
    }

	public override void Remove()
	{
		if (count >= maxCount)
		{
			base.Remove();
			references.scoreManager.xpMultiplierAmount = 1f;
		}
	}
}
