/*
 * Shows an animated hand hint after five seconds with no press and no open popup. Update counts
 * the delay down, and any press or open popup restarts it through OnEnable, which hides the hand
 * and kills the running sequence. When the countdown reaches zero, a DOTween sequence fades the
 * hand in, shrinks it to 0.8, restores it and fades it out, looping nooftime times. The sequence
 * is built once per countdown, because delayTime stays at or below zero afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ScreenGuide : MonoBehaviour
{
    //start screen info screen
    float delayTime;
    public GameObject handImage;
    private Sequence sequence;
    public Transform startTransform;
    public Transform endTransform;
    public int nooftime;
    private Image img;



    // Use this for initialization
    void Start()
    {
        // The Image is cached here for the fade tweens; Start runs before the first Update that
        // could build the sequence.
        img = handImage.GetComponent<Image>();
    }

    private void OnEnable()
    {
        //start screen info screen
        delayTime = 5f;
        handImage.SetActive(false);
        if (sequence != null)
        {
            sequence.Kill();
            sequence = null;
        }
    }
    private void OnDisbale()
    {
        OnEnable();
    }

    // Update is called once per frame
    void Update()
    {
        if (!Input.GetMouseButton(0) && (GameManager.PopUpinstance.activePopups.Count == 0))
        {
            if (delayTime > 0f)
            {
                delayTime = delayTime - Time.deltaTime;
                // This branch is reached only once per countdown, so a single sequence is created
                // until OnEnable resets delayTime to 5.
                if (delayTime <= 0f)
                {
                    handImage.SetActive(true);
                    sequence = DOTween.Sequence();
                    handImage.transform.position = startTransform.position;
                    sequence.Append(handImage.transform.DOMove(startTransform.position, 0.1f));
                    sequence.Insert(0.01f, img.DOFade(1, 0.1f));
                    sequence.Append(handImage.transform.DOScale(Vector3.one * 0.8f, 0.3f));
                    sequence.AppendInterval(0.2f);
                    sequence.Append(handImage.transform.DOScale(Vector3.one, 0.3f));
                    sequence.AppendInterval(0.2f);
                    // The fade-out starts at 1.8 s, after the scale steps end at 1.1 s, and the
                    // final 0.5 s pause follows it, so one loop lasts about 2.7 s.
                    sequence.Insert(1.8f, img.DOFade(0, 0.4f));
                    sequence.AppendInterval(0.5f);
                    // In DOTween a loop count of -1 repeats forever.
                    sequence.SetLoops(nooftime);
                }

            }

        }
        else
        {
            OnEnable();
        }
    }
}
