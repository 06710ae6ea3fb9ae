using UnityEngine;

/// <summary>
/// Collect sounds for burgers and cubes go through the shared Instance of this class.
/// </summary>
public class BurgerSoundManager : MonoBehaviour
{
    public static BurgerSoundManager Instance { get; private set; }
    public AudioSource audioSource;
    // Start is called before the first frame update
    void Start()
    {
        // Ensure only one instance of SoundManager exists
        if (Instance == null)
        {
            // A second copy leaves Instance unchanged and is not destroyed, so Instance keeps
            // pointing at the first one.
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void PlayBurgerSound()
    {
        // Volume is read again on every play, so a changed "Vol" setting applies to the next
        // sound; 0.5 is used when nothing is saved.
        audioSource.volume = PlayerPrefs.GetFloat("Vol", .5f);
        audioSource.Play();
    }
}
