/*
 * Shows a running mm:ss stopwatch of scaled game time, so it stands still while timeScale is 0.
 */
using UnityEngine;
using TMPro;

public class MinimapTimerUI : MonoBehaviour
{
    [Header("Timer")]
    [SerializeField] private TextMeshProUGUI timerText;

    private float elapsedTime = 0f;

    private void Update()
    {
        elapsedTime += Time.deltaTime;

        int minutes = Mathf.FloorToInt(elapsedTime / 60f);
        // The seconds are the remainder after whole minutes, so 125.7 s gives 02:05.
        int seconds = Mathf.FloorToInt(elapsedTime % 60f);

        if (timerText != null)
        {
            timerText.text = string.Format("{0:00}:{1:00}", minutes, seconds);
        }
    }
}
