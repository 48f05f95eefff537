using UnityEngine;
using UnityEngine.SceneManagement; // Wird für das Laden von Szenen benötigt

public class StartMenu : MonoBehaviour
{
    // Lädt die nächste Szene im Build-Index
    public void LoadNextScene()
    {
      
        AudioManager.Instance?.PlayMenuClick();

        // Example: from build index 0 this loads index 1; on the last scene in the build the index
        // does not exist.
        int nextSceneIndex = SceneManager.GetActiveScene().buildIndex + 1;
        SceneManager.LoadScene(nextSceneIndex); // Lädt die nächste Szene basierend auf dem Build-Index
    }

    // Beendet das Spiel
    public void QuitGame()
    {
        // Menü-Geräusch abspielen
        AudioManager.Instance?.PlayMenuClick();

        // Application.Quit does nothing in the editor, and the click sound may be cut off when the
        // application closes.
        Application.Quit(); // Schließt die gebaute Anwendung
    }
}
