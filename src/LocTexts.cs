/// <summary>
/// Indices into the text table (LocalizationData) for the item unlocking progress popup.
/// </summary>
public enum LocTexts
{
    SingleCompletionText = 68, CompletionText = 69, PaddlesText = 77, LocationsText = 79, TablesText = 81,
    UnlockText = 121, CollectedText = 142, CompletedText = 143
}
