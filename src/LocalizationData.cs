using System;
using UnityEngine;

/// <summary>
/// Reads the game's texts by index from the text table (Resources/Localization_EN, one text a line).
/// The named keys below are indices into that table.
/// </summary>
public class LocalizationData
{
    public static LocalizationData instance = new LocalizationData();

    public enum Text
    {
        SINGLE_PIECE = 68, PIECES = 69, LOCATION_ = 79, TABLE_ = 81, PADDLE_SHAPE_ = 83, PADDLE_MATERIAL_ = 84, PADDLE_STICKER_ = 85,
        PAIR_OF_CARDS = 144, SINGLE_CARD = 145, ITEM_STILL_NEED = 146, ITEM_IS_LOCKED = 147, PADDLE_LOCKED_TEXT = 148
    }

    public enum textIndex
    {
        TXT_CONGRATULATIONS = 121, TXT_YOUVEWONTHE = 149, TXT_TOUR = 150, TXT_PERSONALBEST = 151, TXT_SORRY = 152, CAP_MATCH = 153, CAP_EASY = 154
    }

    public enum LANGUAGES { QUICK_MATCH = 5 }

    private Localization_EN selectedLanguage;

    /// <summary>English is the only language the table holds.</summary>
    public void loadTheSelectedLanguage()
    {
        selectedLanguage = ScriptableObject.CreateInstance<Localization_EN>();
        selectedLanguage.data = Resources.Load<TextAsset>("Localization_EN").text.Replace("\r", string.Empty).Split('\n');
    }

    public string getText(int index)
    {
        if (selectedLanguage == null)
        {
            loadTheSelectedLanguage();
        }
        return selectedLanguage.data[index];
    }

    public string getText(Enum key)
    {
        return getText(Convert.ToInt32(key));
    }

    /// <summary>"BRAZIL LOCATION" gives "BRAZIL"; a single word comes back unchanged.</summary>
    public string removeTheLastWord(string text)
    {
        int lastSpace = text.TrimEnd().LastIndexOf(' ');
        return lastSpace < 0 ? text : text.Substring(0, lastSpace);
    }
}
