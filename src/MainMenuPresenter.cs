/*
 * Button handlers for the main menu. Challenge handlers store a game mode on the shared
 * GameManager and load the GamePlay scene. Difficulty handlers store a difficulty level, show the
 * main screen through SManager and hide TempScreen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class MainMenuPresenter : MonoBehaviour {

    public ScreenManager SManager;
   
    public GameObject TempScreen;

    private void Start()
    {
        
    }

    public void RingChallenge()
    {
        // The mode is written before the load call, so it is already set on GameManager.instance
        // when the scene switch is requested.
        GameManager.instance.gameMode = GameManager.GameMode.Rings;
        SceneManager.LoadScene("GamePlay");
    }

    public void TowerChallenge()
    {
        GameManager.instance.gameMode = GameManager.GameMode.Towers;
        SceneManager.LoadScene("GamePlay");

    }

    public void MutatorChallenge()
    {
        GameManager.instance.gameMode = GameManager.GameMode.Mutators;
        SceneManager.LoadScene("GamePlay");
    }

    public void Tournament()
    {
        GameManager.instance.gameMode = GameManager.GameMode.Championship;
        SceneManager.LoadScene("GamePlay");
    }

    public void CoopMode()
    {
        GameManager.instance.gameMode = GameManager.GameMode.CoopMode;
        SceneManager.LoadScene("GamePlay");
    }

    public void Exhibition()
    {
        GameManager.instance.gameMode = GameManager.GameMode.Exhibition;
        SceneManager.LoadScene("GamePlay");
    }
    public void EasyMode()
    {
        // Only the difficulty changes here; no scene is loaded, and the player moves on from the
        // main screen in this scene.
        GameManager.instance.hardMode = GameManager.HardMode.Beginner;
        SManager.DisplayScreen(ScreenManager.ScreenName.MainScreen);
        TempScreen.SetActive(false);
    }
    public void MediumMode()
    {
        GameManager.instance.hardMode = GameManager.HardMode.Amateur;
        SManager.DisplayScreen(ScreenManager.ScreenName.MainScreen);
        TempScreen.SetActive(false);
    }

    public void HardMode()
    {
        GameManager.instance.hardMode = GameManager.HardMode.SemiPro;
        SManager.DisplayScreen(ScreenManager.ScreenName.MainScreen);
        TempScreen.SetActive(false);        
    }

}
