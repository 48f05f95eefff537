using UnityEngine;

/// <summary>
/// Plays the looping music; one instance is kept across scenes.
/// </summary>
public class MusicManager : MonoBehaviour
{
    public static MusicManager Instance;

    [SerializeField] private AudioSource musicSource;
    [SerializeField, Range(0f, 1f)] private float normalVolume = 1f;
    // Used while the menu is open.
    [SerializeField, Range(0f, 1f)] private float loweredVolume = 0.3f;

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        musicSource.loop = true;
        musicSource.volume = normalVolume;
        musicSource.Play();
    }

    public void LowerVolume()
    {
        musicSource.volume = loweredVolume;
    }

    public void RestoreVolume()
    {
        musicSource.volume = normalVolume;
    }
}
