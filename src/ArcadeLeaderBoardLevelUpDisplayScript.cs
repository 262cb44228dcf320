/*
 * Holds texts for leaderboard rank, name and season XP, a tap button and tab transforms; enabling
 * it does nothing.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ArcadeLeaderBoardLevelUpDisplayScript : MonoBehaviour
{
    public Text [] playersRank, playersName, playersSeasonXP;
    public Button tapBtn;
    RectTransform[] tabs;
    int animPos;
    private void OnEnable()
    {
        
    }
}
