/*
 * Handles the pause menu's buttons: new game, load, save, resume and quit. Saving works once per
 * opening, because OnEnable clears gameSaved and restores the button, and a successful save greys
 * the button out.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class InGameMenu : MonoBehaviour
{
    public TextMeshProUGUI saveLabel;
    public Image saveButtonRendering;
    private bool gameSaved = false;
    /// <summary>
    /// The grey shown on the save button once the game is saved.
    /// </summary>
    Color fadeout = new Color(0.39f, 0.39f, 0.39f, 1f);

    private void OnEnable()
    {
        gameSaved = false;
        ResetSaveButton();
    }

    public void NewGameButton()
    {
        Master.staticMaster.RequestFileGenesis();
    }

    public void LoadGameButton()
    {
        SceneControl.LoadGameRequest();
    }

    public void SaveGameButton()
    {
        if(!gameSaved)
        {
            // Fired before Save, so its handlers run before the file is written.
            Common.FireSerializeFlare();
            Master.staticMaster.dataStream.Save(0, Master.staticMaster.saveFile);
            Debug.Log("Game saved!");
            gameSaved = true;
            UpdateSaveButton();
        }
    }

    private void UpdateSaveButton()
    {
        saveLabel.text = "Saved!";
        saveButtonRendering.color = fadeout;
    }

    private void ResetSaveButton()
    {
        saveLabel.text = "Save Game";
        saveButtonRendering.color = Color.white;
    }

    public void ResumeButton()
    {
        // Resume restores speed and menuState itself and hides this object, without going through
        // GUIMasterScript's toggles.
        Time.timeScale = TimeControl.timeSteps[TimeControl.sliderSetting];
        Common.FireTimeAdjustFlare();
        GUIMasterScript.menuState = GUIMasterScript.ActiveGUIElement.RunGame;
        gameObject.SetActive(false);
    }

    public void CloseButton()
    {
        Application.Quit();
    }
}
