/// <summary>
/// Where a shortage of coins or cash sends the player: a store tab (GameManager.storeTab), or the
/// popup that the error popup reopens when it is closed.
/// </summary>
public class InAppCash
{
    public enum InAppCashType
    {
        YourDailyDeal = 2,
        PlayPauseOrQRewards = (int)PopupManager.PopupName.PausePanelPopUp
    }
}
