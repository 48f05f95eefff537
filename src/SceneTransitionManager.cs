/*
 * Keeps one persistent fade overlay across scene loads and uses it to fade the overlay in, load a
 * scene asynchronously, then fade it out. isTransitioning drops requests that arrive during a
 * running transition. The overlay blocks raycasts only while a transition runs, which stops clicks
 * on the UI beneath it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneTransitionManager : MonoBehaviour
{
    public static SceneTransitionManager Instance;

    [SerializeField] private Image fadePanel;
    [SerializeField] private float fadeDuration = 1f;

    private bool isTransitioning;

    /// <summary>
    /// A second instance destroys itself, so the static Instance stays the first one.
    /// </summary>
    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);

        SetAlpha(0f);
        fadePanel.raycastTarget = false;
    }

    public void LoadSceneWithFade(string sceneName)
    {
        if (isTransitioning) return;

        StartCoroutine(LoadSceneRoutine(sceneName));
    }

    private IEnumerator LoadSceneRoutine(string sceneName)
    {
        isTransitioning = true;
        fadePanel.raycastTarget = true;

        // Fade Out
        yield return Fade(0f, 1f);

        // Load Scene
        yield return SceneManager.LoadSceneAsync(sceneName);

        // Fade In
        yield return Fade(1f, 0f);

        fadePanel.raycastTarget = false;
        isTransitioning = false;
    }

    private IEnumerator Fade(float from, float to)
    {
        float timer = 0f;

        while (timer < fadeDuration)
        {
            // Unscaled time keeps the fade running while the game is paused. With fadeDuration 1,
            // a frame at timer 0.25 sets alpha to 0.25 when fading from 0 to 1.
            timer += Time.unscaledDeltaTime;
            float t = timer / fadeDuration;

            SetAlpha(Mathf.Lerp(from, to, t));
            yield return null;
        }

        // Mathf.Lerp clamps t, so an overshooting last frame is harmless. This line also sets the
        // final alpha when fadeDuration is 0 or less and the loop never runs.
        SetAlpha(to);
    }

    private void SetAlpha(float alpha)
    {
        if (fadePanel == null)
            return;

        Color c = fadePanel.color;
        c.a = alpha;
        fadePanel.color = c;
    }
}
