using UnityEngine;

/// <summary>
/// Small helpers used as extension methods: layer changes for previews and range checks on angles.
/// </summary>
public static class ExtensionMethods
{
    /// <summary>
    /// Moves an object and all its children to the named layer, so that a preview (table, paddle)
    /// is drawn by the camera that renders that layer.
    /// </summary>
    public static void ChangeLayersRecursively(this Transform trans, string name)
    {
        trans.gameObject.layer = LayerMask.NameToLayer(name);
        for (int i = 0; i < trans.childCount; i++)
        {
            trans.GetChild(i).ChangeLayersRecursively(name);
        }
    }

    /// <summary>True when value lies between minimum and maximum, both included.</summary>
    public static bool IsWithin(this float value, float minimum, float maximum)
    {
        return value >= minimum && value <= maximum;
    }
}
