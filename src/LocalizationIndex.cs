/// <summary>
/// Indices into the text table (LocalizationData).
/// </summary>
public enum LocalizationIndex
{
    Loading = 6
}
