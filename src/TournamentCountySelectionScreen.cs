/// <summary>
/// The championship screen of ScreenManager.ScreenName.TournamentCountySelectionScreen. NCScreen
/// names the values of PlayerData.nCScreen, the championship stage reached: 1 qualifiers, 2 group
/// matches, 3 semi-finals.
/// </summary>
public class TournamentCountySelectionScreen : Screens
{
    public enum NCScreen
    {
        TGroupMatch = 2,
        TSemifinalsMatch = 3
    }
}
