using UnityEngine;

/// <summary>
/// Plays the game's sound effects; one instance is kept across scenes.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;

    [SerializeField] private AudioSource sfxSource;

    [Header("Clips")]
    [SerializeField] private AudioClip menuClick;
    [SerializeField] private AudioClip playerShoot;
    [SerializeField] private AudioClip heal;
    [SerializeField] private AudioClip playerHit;
    [SerializeField] private AudioClip playerDeath;
    [SerializeField] private AudioClip footstep;
    [SerializeField] private AudioClip dash;

    /// <summary>
    /// PlayerMovement asks for a footstep on every physics step while walking; this spaces them out.
    /// </summary>
    [SerializeField] private float footstepInterval = 0.35f;
    private float nextFootstepTime;

    private void Awake()
    {
        // Same as SceneTransitionManager: a duplicate from a reloaded scene destroys itself.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void PlayMenuClick()
    {
        Play(menuClick);
    }

    public void PlayPlayerShoot()
    {
        Play(playerShoot);
    }

    public void PlayHeal()
    {
        Play(heal);
    }

    public void PlayPlayerHit()
    {
        Play(playerHit);
    }

    public void PlayPlayerDeath()
    {
        Play(playerDeath);
    }

    public void PlayFootstep()
    {
        if (Time.time < nextFootstepTime)
            return;

        nextFootstepTime = Time.time + footstepInterval;
        Play(footstep);
    }

    public void PlayDash()
    {
        Play(dash);
    }

    /// <summary>
    /// A missing clip plays nothing.
    /// </summary>
    private void Play(AudioClip clip)
    {
        if (clip != null)
        {
            sfxSource.PlayOneShot(clip);
        }
    }
}
