/*
 * A Unity asset that holds one int array, starsRequired, sized by the asset.
 */
using UnityEngine;

[System.Serializable]
public class StarsRequiredToUnlock : ScriptableObject
{
    public int []starsRequired;
}
