/*
 * Maps a time slider onto fixed speed steps and captions the result. While enabled, it redraws the
 * caption whenever Common's time-adjust broadcast fires.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class TimeControl : MonoBehaviour
{
    public Slider slider;
    public TextMeshProUGUI caption;
    /// <summary>
    /// Indexed by the slider's whole-number value: index 0 pauses, and index 5 runs at 3x.
    /// </summary>
    public static readonly float[] timeSteps = { 0f, 0.5f, 1f, 1.5f, 2f, 3f };
    private static byte _sliderSetting;

    public static byte sliderSetting
    {
        get
        {
            return _sliderSetting;
        }
    }

    private void Start()
    {
        SetTime();
    }

    private void OnEnable()
    {
        Common.TimeAdjustBroadcast += DisplayScale;
    }

    private void OnDisable()
    {
        Common.TimeAdjustBroadcast -= DisplayScale;
    }

    public void SetTime()
    {
        // While a menu is open the slider snaps back to the stored step, so it cannot change speed
        // during a pause.
        if (GUIMasterScript.menuState != GUIMasterScript.ActiveGUIElement.RunGame)
        {
            slider.value = _sliderSetting;
        }
        else
        {
            // Fractions are truncated, so 3.7 becomes step 3, which runs at 1.5x and is captioned
            // "1.5x".
            int target = (int)slider.value;
            _sliderSetting = (byte)target;
            Time.timeScale = timeSteps[target];
            DisplayScale();
        }
    }

    private void DisplayScale()
    {
        if(Time.timeScale == timeSteps[0])
        {
            caption.text = "Pause";
        }
        else
        {
            caption.text = Time.timeScale.ToString() + "x";
        }
    }
}
