/*
 * Drives the pause overlay, cursor lock, master volume, an arrow's visibility setting and scene
 * loading. Escape switches between PauseGame and ResumeGame, which set Time.timeScale and the
 * static isPaused flag; the static isWinScreen flag blocks that switch while a win screen shows.
 * Both flags are static, so other scripts can reset them. Starting the game or the tutorial goes
 * through a coroutine that holds scene activation behind a loading screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
using UnityEngine.UI;

public class PauseMenuManager : MonoBehaviour
{

    public AudioMixerGroup audioMixerGroup;
    public AudioMixer audioMixer;
    public GameObject pauseMenu;
    public static bool isPaused;
    public GameObject arrow;

    public GameObject loadingScreen;
    public float loadingScreenDuration = 5f;

    public Toggle arrowToggle;
    public static bool isWinScreen;

    public void HandleAudioSliderChange(float t)
    {
        // Turns a linear slider value into decibels as 20·log10(t): 1 gives 0 dB, 0.5 about -6 dB
        // and 0.1 gives -20 dB. Zero or below is pinned to -80 dB because Log10(0) is negative
        // infinity.
        audioMixer.SetFloat("MyExposedParam", t <=0 ? -80  : Mathf.Log10(t)*20 );
    }


    void Start()
    {
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        // GetInt returns 0 for a key that was never saved, so on first run the arrow starts hidden
        // and the toggle starts off.
        arrow.SetActive(PlayerPrefs.GetInt("Arrow")==1);
        arrowToggle.isOn = PlayerPrefs.GetInt("Arrow") == 1;
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !isWinScreen)
        {


            
            if (isPaused)
            {
                ResumeGame();
            }

            else
            {

                PauseGame();
            }

        }

    }

    public void ToggleArrow(bool t)
    {
        PlayerPrefs.SetInt("Arrow",t ? 1 : 0);
        arrow.SetActive(t);

    }

    public void QuitGame(){
            
            Application.Quit();
        }

    public void StartGame() {

        Debug.Log("STARTING");
        StartCoroutine(LoadYourAsyncScene("SampleScene"));
    }

    public void StartTutorial() {
        StartCoroutine(LoadYourAsyncScene("MovementTutorial"));
    }

    public void LoadMenu() {
        SceneManager.LoadScene("MainMenu");
    }

    /// <summary>
    /// Keeps the loading screen up for loadingScreenDuration real seconds, even while paused, then
    /// until the load reports done.
    /// </summary>
    IEnumerator LoadYourAsyncScene(string sceneName)
    {
        loadingScreen.SetActive(true);

        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneName);
        // With activation held, the load can finish in the background, but the scene does not
        // switch in until the delay below has passed.
        asyncLoad.allowSceneActivation = false;

        yield return new WaitForSecondsRealtime(loadingScreenDuration);
        asyncLoad.allowSceneActivation = true;

        while (!asyncLoad.isDone)
        {
            
            yield return null;
        }

        loadingScreen.SetActive(false);
        
    }

    public void ResumeGame() {

        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        pauseMenu.SetActive(false);
        Time.timeScale = 1;

        isPaused = false;
    }

    public void PauseGame() {
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
        pauseMenu.SetActive(true);
        Time.timeScale = 0;
        isPaused = true;

        

    }
}
