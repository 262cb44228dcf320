/// <summary>
/// Values of GameManager.SetVal: the number of sets in a match.
/// </summary>
public enum SetSelect
{
    OneVersusThree = 3
}
