/*
 * Pressing A points every active AudioSource found at targetMixerGroup and logs how many were
 * changed. ExecuteInEditMode lets Update run outside play mode as well.
 */
using UnityEngine;
using UnityEngine.Audio;

[ExecuteInEditMode]
public class X : MonoBehaviour
{
    public AudioMixerGroup targetMixerGroup;
    private bool hasRun = false;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            hasRun = true;

            AudioSource[] audioSources = FindObjectsOfType<AudioSource>();

            foreach (AudioSource audioSource in audioSources)
            {
                audioSource.outputAudioMixerGroup = targetMixerGroup;
            }

            Debug.Log($"{audioSources.Length} AudioSource(s) updated to use the target AudioMixerGroup.");
        }
    }
}
