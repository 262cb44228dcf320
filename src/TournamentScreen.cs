/// <summary>
/// Tournament numbers that MainScreen.Tournament takes: 0 Blitz, 1 Knockout, any other Championship.
/// </summary>
public class TournamentScreen
{
    public enum TournamentTypes
    {
        BlitzTournament,
        KnockOutTournament,
        Championship
    }
}
