/*
 * Base panel: showing runs the DisplayResult hook before activating, hiding deactivates, and both
 * invoke their callback synchronously.
 */
using UnityEngine;
using DG.Tweening;

public class Screens : MonoBehaviour
{
    public void OnShow(Utilities.callback cb)
    {
        DisplayResult();
        gameObject.SetActive(true);
        cb();
    }

    public void OnHide(Utilities.callback cb)
    {
        gameObject.SetActive(false);
        cb();
    }

    public virtual void BackButton()
    {

    }

    public virtual void DisplayResult()
    {

    }

}
