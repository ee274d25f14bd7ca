/*
 * Every frame, writes the player's first hp value, a hit count and the elapsed scaled time to
 * three text fields. The hit count is static, so other code can call UpdateHits without a
 * reference to this component.
 */
using TMPro;
using UnityEngine;

public class DebugUI : MonoBehaviour
{
    public TextMeshProUGUI hpText;
    public TextMeshProUGUI hitsText;
    public TextMeshProUGUI timeText;

    public StatBlock playerStats;

    private float gameTime;

    private string displayText;

    private static float playerHits;

    private void Start()
    {
        playerHits = 0; //each wave scene starts from no hits
    }

    private void Update()
    {
        gameTime += Time.deltaTime;

        DisplayPlayerScores();
        DisplayTime();
    }

    public static void UpdateHits()
    {
        playerHits += 1;
    }

    private void DisplayPlayerScores()
    {
        hpText.text = "HP: " + playerStats.hp[0].ToString();
        hitsText.text = "Hits: " + playerHits.ToString();
    }

    private void DisplayTime()
    {
        // F2 rounds to two decimals, so 12.3456 seconds shows as 12.35.
        displayText = string.Format("{0:F2}", gameTime);

        timeText.text = displayText;
    }
}
