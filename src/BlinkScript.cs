/*
 * Makes a UI Text blink. After a 3 s wait it loops forever: alpha fades to 0 over 0.7 s, back to 1
 * over 0.7 s, then holds for 1 s. Both sequences run on unscaled time, and the text's original
 * color is restored on enable and on disable.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BlinkScript : MonoBehaviour
{

    Text thisText;

    Sequence sqnce;

    Color textOriginalColor;

    private void Awake()
    {
        if (gameObject.GetComponent<Text>()!=null)
        {
            thisText = gameObject.GetComponent<Text>();
            textOriginalColor = thisText.color; 
        }
    }

    private void OnEnable()
    {
        thisText.color = textOriginalColor; 
        blinkText();
    }

    void blinkText()
    {
        sqnce = DOTween.Sequence();

        sqnce.AppendInterval(3f);
        sqnce.AppendCallback(()=> {

            // Replacing sqnce here lets OnDisable kill whichever sequence is current, the waiting
            // one or the looping one.
            sqnce = DOTween.Sequence();
            sqnce.Append(thisText.DOFade(0,0.7f));
            sqnce.Append(thisText.DOFade(1, 0.7f));
            sqnce.AppendInterval(1f);
            sqnce.SetLoops(-1);
            sqnce.SetUpdate(true);
        });

        sqnce.SetUpdate(true);
    }

    private void OnDisable()
    {
        sqnce.Kill();
        thisText.color = textOriginalColor;
    }
}
