/// <summary>
/// Message numbers of the warning popup (WarningMsg), passed in popupData.data.
/// </summary>
public static class MyConstants
{
    public enum WARNING_POPUP { NO_INTERNET = 7, FULL_PACKS = 11 }
}
