using UnityEngine.UI;

/// <summary>
/// A button drawn with several images (card faces on the result, tournament and pack screens). It
/// is enabled and disabled as one button through interactable.
/// </summary>
public class MultiImageButton : Button
{
}
