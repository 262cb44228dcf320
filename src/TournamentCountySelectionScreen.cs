/// <summary>
/// The championship screen of ScreenManager.ScreenName.TournamentCountySelectionScreen. NCScreen
/// names the values of PlayerData.nCScreen, the championship stage reached: 1 qualifiers, 2 group
/// matches, 3 semi-finals.
/// The league screen opens it for a new Championship, Knockout or Blitz tournament: the player
/// picks the country to play for, and Next enters the tournament.
/// </summary>
public class TournamentCountySelectionScreen : Screens
{
    public enum NCScreen
    {
        TGroupMatch = 2,
        TSemifinalsMatch = 3
    }

    // The country is kept with the tournament's own data, where its screen reads it.
    public void SelectCountry(int index)
    {
        string country = CONTROLLER.CountryName[index];
        if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
            ProgressManager.instance.data.tournamentData.CQPc = country;
        else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
            ProgressManager.instance.data.BlitzData.BPc = country;
        else
            ProgressManager.instance.data.KnockOutData.KPC = country;
    }

    // Pays the entry fee and opens the tournament's screen with the player's name and country.
    public void NextButton()
    {
        GameManager.instance.navigateToTournamentSCreen();
    }

    public override void BackButton()
    {
        GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LeagueScreen);
    }
}
