using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    public GameObject pauseMenu; // Reference to the pause menu UI
    public static bool isPaused; // Flag to track if the game is paused

    public GameObject arrow;
    public float loadingScreenDuration = 5f;
    public GameObject loadingScreen;

    public Toggle arrowToggle;

    public AudioMixerGroup audioMixerGroup;
    public AudioMixer audioMixer;
    public void HandleAudioSliderChange(float t)
    {
        audioMixer.SetFloat("MyExposedParam", t > 0 ? Mathf.Log10(t) * 20 : -80.0f);
    }
    void Start()
    {
        arrowToggle.isOn = PlayerPrefs.GetInt("Arrow") == 1 ? true : false;
    }
    // Update is called once per frame
    void Update()
    {

    }

    public void ToggleArrow(bool t)
    {
        if (t)
        {
            PlayerPrefs.SetInt("Arrow", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Arrow", 0);
        }
    }



    public void QuitGame()
    {
#if UNITY_EDITOR
        UnityEditor.EditorApplication.isPlaying = false;
#else
        Application.Quit();
#endif
    }

    public void StartGame()
    {
        Debug.Log("STARTING");
        StartCoroutine(LoadYourAsyncScene("SampleScene"));

    }

    public void SetMasterVolume(float y)
    {

        PlayerPrefs.SetFloat("Vol", y);
    }

    public void StartTutorial()
    {

        StartCoroutine(LoadYourAsyncScene("MovementTutorial"));
    }


    IEnumerator LoadYourAsyncScene(string sceneName)
    {
        loadingScreen.SetActive(true);

        // Start an asynchronous operation to load the scene.
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneName);
        asyncLoad.allowSceneActivation = false;

        // Wait for the artificial delay, in real seconds, so a menu reached at time scale 0 still loads.
        yield return new WaitForSecondsRealtime(loadingScreenDuration);
        asyncLoad.allowSceneActivation = true;

        // Wait until the scene is fully loaded
        while (!asyncLoad.isDone)
        {
            yield return null;
        }

        // Scene has finished loading, deactivate the loading screen.
        loadingScreen.SetActive(false);
    }


    public void ResumeGame()
    {
        // Code to resume the game, e.g., deactivate the pause menu
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        pauseMenu.SetActive(false);
        Time.timeScale = 1f; // Resume normal time scale
        isPaused = false;
    }

    public void PauseGame()
    {
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
        pauseMenu.SetActive(true);


        // Code to pause the game, e.g., activate the pause menu
        Time.timeScale = 0f;
        isPaused = true;
    }



}
