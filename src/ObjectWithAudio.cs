using UnityEngine;


// Used for the object with audio prefab
public class ObjectWithAudio : MonoBehaviour
{
    public AudioClip[] clips;

    public AudioSource audioSource;

    public float lastTime; 
    
    public float cooldown = 1f;

    // Start is called before the first frame update
    void Start()
    {
    }
    
    // Update is called once per frame
    void Update()
    {
        
    }

    public void PlayAudioClip()
    {
        // Within the cooldown, a play is skipped about half the time. After the cooldown it always
        // plays.
        if (Time.time - lastTime <= cooldown && UnityEngine.Random.Range(0f, 1f) >= 0.5f)
        {
            return;
        }
        // The integer Range excludes its upper bound, so any index is valid. clips must not be
        // empty.
        AudioClip audioClip = clips[UnityEngine.Random.Range(0, clips.Length)];  
        audioSource.PlayOneShot(audioClip);
        lastTime = Time.time;
    }
}
