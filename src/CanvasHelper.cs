/*
 * An empty MonoBehaviour; attaching it adds no behaviour to an object.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class CanvasHelper : MonoBehaviour
{
}
