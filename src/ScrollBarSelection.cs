/*
 * Both scroll handlers are empty, so calls to them have no effect.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ScrollBarSelection : MonoBehaviour
{

    public void OnScroll(int index)
    {
    }

    public void OnScrollValue(float value)
    {
    }

}
