/// <summary>
/// Boost card that raises the ball controller's speed factor by the configured amount and lowers it
/// again on every Remove call.
/// </summary>
public class SpeedUp : Card {
    public override void Apply() {
        base.Apply();

        if (GameManager.instance.PremiumPaddleProgressIndex > -1) {
            // With a premium paddle the bonus stacks on the current factor, e.g. 1.2 plus amount
            // 1.5 gives 1.7; otherwise the factor becomes the amount.
            references.ballController.speedUpFactor += GameManager.instance.CData.CardTypes[cardDetails.categoryID].card[cardDetails.subID].amount - 1;
        }
        else {
             references.ballController.speedUpFactor = GameManager.instance.CData.CardTypes[cardDetails.categoryID].card[cardDetails.subID].amount ;
        }
    }

    public override void Remove() {
        if (count >= maxCount) {
            base.Remove();
        }
        if(GameManager.instance.PremiumPaddleProgressIndex > -1) {
            references.ballController.speedUpFactor -= GameManager.instance.CData.CardTypes[cardDetails.categoryID].card[cardDetails.subID].amount - 1;
        }
        else {
          // Without a premium paddle the whole amount is taken off, and the check below raises
          // anything under 1 back to 1.
          references.ballController.speedUpFactor -= GameManager.instance.CData.CardTypes[cardDetails.categoryID].card[cardDetails.subID].amount;
        }
        if (references.ballController.speedUpFactor < 1) {
            references.ballController.speedUpFactor = 1;
        }
    }
}
