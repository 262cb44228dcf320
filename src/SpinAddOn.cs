/// <summary>
/// Boost card that raises the ball controller's spin factor by the configured amount and lowers it
/// again on every Remove call.
/// </summary>
public class SpinAddOn : Card {
    public override void Apply() {
        base.Apply();
        if (GameManager.instance.PremiumPaddleProgressIndex > -1) {
            // With a premium paddle only amount − 1 is added to the current factor, e.g. 1.0 and
            // amount 2 give 2.0; otherwise the factor is replaced.
            references.ballController.spinFactor += GameManager.instance.CData.CardTypes[cardDetails.categoryID].card[cardDetails.subID].amount - 1;
        }
        else {
            references.ballController.spinFactor = GameManager.instance.CData.CardTypes[cardDetails.categoryID].card[cardDetails.subID].amount; 
        }
    }

    public override void Remove() {
        if (count >= maxCount) {
            base.Remove();
        }
        if (GameManager.instance.PremiumPaddleProgressIndex > -1) {
            references.ballController.spinFactor -= GameManager.instance.CData.CardTypes[cardDetails.categoryID].card[cardDetails.subID].amount - 1;
        }
        else {
            // Without a premium paddle the whole amount is subtracted, e.g. 2 − 2 = 0, which the
            // floor below resets to 1.
            references.ballController.spinFactor -= GameManager.instance.CData.CardTypes[cardDetails.categoryID].card[cardDetails.subID].amount;
        }
        if (references.ballController.spinFactor < 1) {
            references.ballController.spinFactor = 1;
        }
    }
}
