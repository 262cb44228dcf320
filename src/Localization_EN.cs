/*
 * A Unity asset that holds one string array, data, taken from the asset.
 */
using UnityEngine;

public class Localization_EN : UnityEngine.ScriptableObject
{
    public string[] data;
}
