/*
 * Loops a DOTween sequence that pops each shine in, spins it and, except for type 2, shrinks it
 * again, then moves the shines to random anchored positions before repeating. OnEnable builds the
 * sequence and OnDisable kills it. Reset zeroes scale and rotation on both paths, so each enable
 * starts from hidden, unrotated shines.
 */
using DG.Tweening;
using UnityEngine;

public class CoinShineScript : MonoBehaviour {
	public RectTransform[] shines;
	Sequence sqnce;
	public int type;//0 => regular , 1 =>cash , 2=> trophie

	void OnEnable() {

		Reset();
		sqnce = DOTween.Sequence();

		for (int i = 0; i < shines.Length; i++) {
			shines[i].localEulerAngles = Vector3.zero;
			if( type == 2){
				sqnce.Append ( shines [i].DOScale ( Vector2.one * 0.15f, 0.3f ) );
			}else{
				shines [i].localScale = Vector2.zero;
				sqnce.Append ( shines [i].DOScale ( Vector2.one * 0.6f, 0.3f ) );
			}

		
			// Insert places each spin at the absolute time i * 0.93 seconds, for example 0.93s for
			// shine 1, rather than after the appended scale tweens.
			sqnce.Insert (i * 0.93f, shines [i].DORotate ( Vector3.forward * -180, 0.5f, RotateMode.Fast ) );

			if (type != 2) {
				sqnce.Append (shines [i].DOScale (Vector2.zero, 0.3f));
			}
			sqnce.AppendInterval (0.03f);
		} 
		if (type != 2) {
			sqnce.AppendInterval (1f);
		}

		// Types 0 and 1 move shines[0] and shines[1], so they need at least two entries; type 2
		// moves only shines[0].
		sqnce.AppendCallback (() => {
			if (type == 0) {//regular coins
				shines[0].anchoredPosition = new Vector2(Random.Range(8f,36.5f),Random.Range(-10f,23.5f));
				shines[1].anchoredPosition = new Vector2(Random.Range(25.7f,55.7f),Random.Range(-18f,3.5f));
			} else if (type == 1) {//cashCoins
				shines[0].anchoredPosition = new Vector2(Random.Range(-38f,0f),Random.Range(-10f,10f));
				shines[1].anchoredPosition = new Vector2(Random.Range(-33f,14.2f),Random.Range(-22f,29.2f));
			}else if (type == 2) {//trophies
				shines[0].anchoredPosition = new Vector2(Random.Range(3,61.5f),Random.Range(-10,10f));
			}
		});

		// -1 repeats forever, and the callback runs again on every loop, picking new random
		// positions each time.
		sqnce.SetLoops (-1);
	}


	public void Reset() {
		for (int i = 0; i < shines.Length; i++) {
			shines[i].localScale = Vector2.zero;
			shines[i].localEulerAngles = Vector3.zero;
		}
	}

	void OnDisable() {
		sqnce.Kill (false);
		Reset ();
	}
}
