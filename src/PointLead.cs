/*
 * Boost card that adds the card's configured amount to the player's score at once, then counts the
 * displayed score up to the new value. Apply raises PlayerScore and checks for game point or win,
 * while the coroutine ticks the label and marks the selected card as used.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class PointLead : Card {
    int listIndex;
    public override void Apply() {
        base.Apply();
		if (!references.scoreManager.isResumedGame) { 
			// Started before PlayerScore changes, so initialScore holds the old score.
			StartCoroutine(animateWithIncrementScore(references.scoreManager.PlayerScore));
            references.scoreManager.PlayerScoreText.text = references.scoreManager.PlayerScore.ToString();

            references.scoreManager.PlayerScore = references.scoreManager.PlayerScore + (int)GameManager.instance.CData.CardTypes[cardDetails.categoryID].card[cardDetails.subID].amount;
            references.scoreManager.CheckGamePointORWIN();
        }
    }

    IEnumerator animateWithIncrementScore(int initialScore) {
        listIndex = -1;
        yield return null;
        yield return null;
        disableBoostCard();

        yield return new WaitForSecondsRealtime(1);
        // One point per 1.6 s of real time after a 1 s pause, e.g. old score 5 and amount 3 show
        // 6, 7 and 8 over 4.8 s.
        while (initialScore < references.scoreManager.PlayerScore) {
            initialScore++;
            references.scoreManager.PlayerScoreText.text = (initialScore).ToString();
           references.scoreManager.animatePlayerScoreText();
            AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.WinPoint);
            yield return new WaitForSecondsRealtime(1.6f);
        }
       references.scoreManager.PlayerScoreText.text = (references.scoreManager.PlayerScore).ToString();
        // listIndex stays -1 when no fired selected card of this category was found.
        references.ballController.gameplayScreen.disableBoostCardLogo(listIndex);
    }

    private void disableBoostCard() {
		for (int i = 0; i < references.scoreManager.userSelectedBoostCards.Count; i++) {
			BoosterManager.BoosterCard boostercard = references.scoreManager.userSelectedBoostCards [i];
			// Stops at the first entry of this category whether or not it was fired; the struct is
			// copied, edited and written back.
			if (cardDetails.categoryID == boostercard.categoryID) {
				if (boostercard.isFired) {
					boostercard.usage++;
					boostercard.isTimeExpired = true;
					references.scoreManager.userSelectedBoostCards [i] = boostercard;
                    listIndex = i;
                } break;
			}

		}
    }

    public override void Remove() {
        if (count >= maxCount) {
            base.Remove();          
        }
    }
}
