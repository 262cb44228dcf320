/// <summary>
/// Values of GameManager.PointVal: the points that win a set.
/// </summary>
public enum PointSelect
{
    EleventPoints = 11
}
