/*
 * Holds Inspector-assigned references to an achievement notification panel's images, texts and
 * progress bar, with no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotificationDisplayScript : MonoBehaviour
{

    public Image AchievementDisplayBG;
    public Text AchievedText;
    public Image AchievementLogo;
    public Image AchievementPercentageDisplayBG;
    public Text AchievementPercentageDisplayText;
    public Text AchievementTitleText;
    public Image ProgressDisplayBar;
}
