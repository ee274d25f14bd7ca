using WelnoLia;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ResetMenu : MonoBehaviour
{
    string combatSceneName = "WaveCombatScene";
    public GameObject inGameMenu;

    public bool paused = false;

    void Update()
    {
        ScanMenuActivate();
    }

    public void Exit()
    {
        Application.Quit();
    }

    public void Restart()
    {
        // The new scene starts unpaused, whatever time scale death or the pause menu left.
        Time.timeScale = 1f;
        SceneManager.LoadScene(combatSceneName);
    }

    public void Resume()
    {
        // Only a paused game resumes. Order matters: pause flag first, then the menu follows it, then
        // time scale follows it.
        if (paused == false)
        {
            return;
        }
        TogglePause();
        ToggleMenu();
        PauseResumeTime();
    }

    public void MainMenu()
    {
    }

    private void PauseResumeTime()
    {
         // A timeScale of 0 stops Time.deltaTime-driven movement and timers, but Update still runs
         // so Escape and Z keep working.
         if(paused == true)
         {
             Time.timeScale = 0f;
         }
         else
         {
             Time.timeScale = 1f;
         }
    }

    private void ToggleMenu()
    {
        inGameMenu.SetActive(paused);
    }

    private void TogglePause()
    {
        // Once the game is over the flag stays set, so Escape and Z cannot hide the menu or restart
        // time.
        if(WaveMaster.staticWaveMaster.gameActive == true)
        {
            paused = !paused;
        }
        else
        {
            paused = true;
        }
    }

    private void ScanMenuActivate()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            TogglePause();
            ToggleMenu();
            PauseResumeTime();
        }

        if (Input.GetKeyUp(KeyCode.Z))
        {
            Resume();
        }

        if (Input.GetKeyUp(KeyCode.X))
        {
            Exit();
        }
    }
}
