using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SolviraTweenPath : MonoBehaviour
{
    /// <summary>
    /// One group of waypoints; each row is played as its own segment that fades in at its first
    /// point and fades out after its last.
    /// </summary>
    [System.Serializable]
    public struct Animations
    {
        public Transform[] row;
    }
    /// <summary>
    /// The default branch reads pathTransforms[0].row[0], so it needs at least one row holding at
    /// least one Transform.
    /// </summary>
    public Animations[] pathTransforms;
    /// <summary>
    /// Total move time split evenly over every waypoint in every row; e.g. 0.5 over 5 points gives
    /// 0.1 seconds per step.
    /// </summary>
    public float animTime = 0.5f;
    public GameObject movableObject;

    public bool isOnEnable;
    public int delay;
    /// <summary>
    /// Passed to SetLoops in every branch.
    /// </summary>
    public int nooftime;
    /// <summary>
    /// Replaced inside the start callbacks, so Kill only stops whichever sequence is stored at that
    /// moment.
    /// </summary>
    private Sequence sequence;

    bool isPortrait;

    private void OnEnable()
    {
        // Restarts the hint when orientation changes; OnDisable removes this handler.
        CameraMovement.orientationChanged += updateScreenPos;
        if (isOnEnable)
        {
            // Kills the running sequence first so two sequences never drive the object at once.
            if(sequence!=null)
            {
                sequence.Kill();
            }
            startNow();
        }
    }
    public void play()
    {
        startNow();
    }
    private void OnDisable()
    {
        if(movableObject !=null)
        {
            movableObject.SetActive(false);
        }
        if (sequence != null)
        {
            sequence.Kill();
        }
        CameraMovement.orientationChanged -= updateScreenPos;
    }
    /// <summary>
    /// The flag is unused; positions are recomputed from the camera when startNow runs again.
    /// </summary>
    public void updateScreenPos(bool isLandscape)
    {
        if (sequence != null)
        {
            sequence.Kill();
        }
        movableObject.SetActive(false);
        startNow();
    }
    void startNow()
    {
        // Resets the image to opaque white, since an earlier run may have faded its alpha to 0.
        movableObject.SetActive(true);
        
        movableObject.GetComponent<Image>().color = Vector4.one;

        // Onboarding steps 2 and 4 build a gesture from the racket's screen position; any other
        // step follows pathTransforms.
        if (OnBoarding.instance != null && OnBoarding.instance.stepNo==2)
        {
            sequence = DOTween.Sequence();
            // After 0.2 seconds the callback stores a new looping sequence, while this short outer
            // one simply finishes.
            sequence.AppendInterval(0.2f);
            sequence.AppendCallback(() => {
                sequence = DOTween.Sequence();
                updateMovableObjPos();
                // Snaps to the start first so the first move does not slide in from the old
                // position.
                movableObject.transform.position = startPos;
                sequence.Append(movableObject.transform.DOMove(startPos, 0.1f));
                sequence.Append(movableObject.transform.DOMove(toPos, 1.1f));
                // The moves end at 1.2 seconds (0.1 + 1.1); the fade runs from 0.7 to 1.1.
                sequence.Insert(0.7f, movableObject.GetComponent<Image>().DOFade(0f, 0.4f));
                sequence.AppendInterval(0.5f);
                // Refreshes startPos and toPos and shows the object again at the end of each loop.
                sequence.AppendCallback(() => {
                    updateMovableObjPos();
                });
                sequence.SetLoops(nooftime);
            });
        }
        else if(OnBoarding.instance!= null && OnBoarding.instance.stepNo == 4)
        {
            sequence = DOTween.Sequence();
            sequence.AppendInterval(0.2f);
            sequence.AppendCallback(() => {
                sequence = DOTween.Sequence();
                updateMovableObjPos();
                movableObject.transform.position = startPos;
                sequence.Append(movableObject.transform.DOMove(startPos, 0.1f));
                // Press gesture: 0.1 + 0.3 + 0.2 + 0.3 + 0.2 puts the move at 1.1 to 2.2, so the
                // fade inserted at 1.8 ends with it.
                sequence.Append(movableObject.transform.DOScale(Vector3.one*0.8f, 0.3f));
                sequence.AppendInterval(0.2f);
                sequence.Append(movableObject.transform.DOScale(Vector3.one, 0.3f));
                sequence.AppendInterval(0.2f);
                sequence.Append(movableObject.transform.DOMove(toPos, 1.1f));
                sequence.Insert(1.8f, movableObject.GetComponent<Image>().DOFade(0f, 0.4f));
                sequence.AppendInterval(0.5f);
                sequence.AppendCallback(() => {
                    updateMovableObjPos();
                });
                sequence.SetLoops(nooftime);
            });
        }
        else
        {
            // Counts every waypoint so animTime can be shared across all of them.
            int num = 0;
            for (byte j = 0; j < pathTransforms.Length; j++)
            {
                num += pathTransforms[j].row.Length;
            }

            sequence = DOTween.Sequence();
            sequence.AppendInterval(delay);
            // Places the object on the first point before the delay, so it does not wait somewhere
            // else.
            movableObject.transform.position = pathTransforms[0].row[0].position;
            sequence.AppendCallback(() => {

                sequence = DOTween.Sequence();
                movableObject.transform.position = pathTransforms[0].row[0].position;
                movableObject.SetActive(true);
                for (byte j = 0; j < pathTransforms.Length; j++)
                {
                    // A 0.01-second jump to the row's start, then a fade-in, so each row begins
                    // from its own first point.
                    sequence.Append(movableObject.transform.DOMove(pathTransforms[j].row[0].position, 0.01f));
                    sequence.Append(movableObject.GetComponent<Image>().DOFade(1, 0.3f));
                    for (byte i = 0; i < pathTransforms[j].row.Length; i++)
                    {
                        sequence.Append(movableObject.transform.DOMove(pathTransforms[j].row[i].position, animTime/num));
                    }
                    sequence.Append(movableObject.GetComponent<Image>().DOFade(0, 0.3f));
                    sequence.AppendInterval(0.5f);
                }
                sequence.SetLoops(nooftime);
            });
        }

    }
    Vector3 startPos, toPos;
    void updateMovableObjPos()
    {
        // Starts 70 units right of the racket's screen point and a fixed fraction of screen height
        // below it; toPos lies 200 units to the left or right, depending on OnBoarding's nooftime
        // and totalNoOfTime.
        if (OnBoarding.instance.stepNo == 2)
        {
            movableObject.GetComponent<Image>().color = Vector4.one;
            startPos = Camera.main.WorldToScreenPoint(BallController.instance.userRacketScript.gameObject.transform.position);
            startPos.x += 70;
            startPos.y -= 0.0390625f * Screen.height;
            startPos.z = -0;
            movableObject.transform.localPosition = startPos;
            movableObject.SetActive(true);
            toPos = startPos;
            if (OnBoarding.instance.nooftime == OnBoarding.instance.totalNoOfTime)
            {
                toPos.x -= 200;
            }
            else
            {
                toPos.x += 200;
            }
        }
        else if (OnBoarding.instance.stepNo == 4)
        {
            movableObject.GetComponent<Image>().color = Vector4.one;
            startPos = Camera.main.WorldToScreenPoint(BallController.instance.userRacketScript.gameObject.transform.position);
            startPos.x += 70;
            startPos.y -= 0 * Screen.height;
            startPos.z = -0;
            movableObject.SetActive(true);
            toPos = startPos;
            // Step 4 swipes 200 units straight up from the start.
            toPos.y += 200;
        }
    }
}
