/// <summary>
/// Indices into the text table (LocalizationData).
/// </summary>
public enum LocalizationText
{
    MATCH = 5
}
