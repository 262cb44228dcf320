/// <summary>
/// Values of ReplayData.replayButtonClickedScreen: the screen that started the replay and is shown
/// again after it (0 set-complete popup, 1 result screen after a win, 2 after a loss, 3 game over).
/// </summary>
public enum afterReplayDisplayScreen
{
    setcomplete,
    resultscreen,
    resultscreenfail,
    gameOver
}
