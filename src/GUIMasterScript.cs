/*
 * Switches between running the game, the formation screen and the main menu. menuState is static,
 * so InGameMenu and TimeControl read and write the same value. Each button toggles its own screen
 * and then calls ReconsiderState, which sets the time scale before showing the matching panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GUIMasterScript : MonoBehaviour
{
    public static ActiveGUIElement menuState;
    public GameObject mainMenu;
    public GameObject formationScreen;

    public enum ActiveGUIElement
    {
        RunGame,
        Formation,
        MainMenu,
    }

    private void ReconsiderState()
    {
        // Any open menu freezes time. On return, speed comes from the TimeControl step the slider
        // last stored, so setting 4 gives 2x.
        if(menuState != ActiveGUIElement.RunGame)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = TimeControl.timeSteps[TimeControl.sliderSetting];
        }

        // Fired after timeScale is set, so listeners see the new value.
        Common.FireTimeAdjustFlare();

        switch (menuState)
        {
            case ActiveGUIElement.RunGame:
                ClearScreen();
                break;
            case ActiveGUIElement.Formation:
                FormationScreen();
                break;
            case ActiveGUIElement.MainMenu:
                MainMenuScreen();
                break;
            default:
                ClearScreen();
                break;
        }
    }

    private void ClearScreen()
    {
        mainMenu.SetActive(false);
        formationScreen.SetActive(false);
    }

    public void FormationButton()
    {
        // Pressing the button for the screen already shown returns to RunGame, while pressing it
        // from the other menu switches straight over.
        if (menuState != ActiveGUIElement.Formation)
        {
            menuState = ActiveGUIElement.Formation;
        }
        else
        {
            menuState = ActiveGUIElement.RunGame;
        }
        ReconsiderState();
    }

    public void MainMenuButton()
    {
        if (menuState != ActiveGUIElement.MainMenu)
        {
            menuState = ActiveGUIElement.MainMenu;
        }
        else
        {
            menuState = ActiveGUIElement.RunGame;
        }
        ReconsiderState();
    }

    private void FormationScreen()
    {
        // Hiding both panels first leaves exactly one shown.
        ClearScreen();
        formationScreen.SetActive(true);
    }

    private void MainMenuScreen()
    {
        ClearScreen();
        mainMenu.SetActive(true);
    }
}
