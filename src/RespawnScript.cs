using UnityEngine;
using UnityEngine.SceneManagement; // Wird für das Laden von Szenen benötigt

public class RespawnScript : MonoBehaviour
{
    // Lädt die Spielszene neu
    public void LoadNextScene()
    {
      
        AudioManager.Instance?.PlayMenuClick();

        // The name must match a scene included in the build settings, or loading fails.
        SceneManager.LoadScene("SampleScene"); // Lädt die Szene (Szene muss mit der SampleSzene in Assets>Scense übereinstimmen)
    }

    // Beendet das Spiel
    public void ExitGame()
    {
        Application.Quit(); // Schließt die gebaute Anwendung
    }
}
