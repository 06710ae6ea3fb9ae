/*
 * Runs a level's countdown, race timer and burger counter. Start first resets static pause, win
 * and burger state carried over from an earlier scene. The countdown coroutine then starts the
 * timer coroutine, which ticks while raceStarted is true. burgersFound is static and is shown
 * every frame.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class Race : MonoBehaviour
{
    public TextMeshProUGUI countdownText;
    public TextMeshProUGUI timerText;
    public float countdownDuration = 3f;
    private float countdownTime;
    private float timerTime;
    private bool raceStarted;

    public TextMeshProUGUI burgersFoundText;

    public static int totalBurgerCount =2;
    public static int burgersFound = 0 ;
    public GameObject winScreen;

    void Start()
    {

        
        // Static fields and Time.timeScale survive scene loads. Right after a win, timeScale would
        // still be 0 and Escape still blocked.
        PauseMenuManager.isPaused = false;
        Time.timeScale = 1;

        PauseMenuManager.isWinScreen = false;
        winScreen.SetActive(false);
        burgersFound = 0;

        burgersFoundText.text = "0/" + totalBurgerCount;

        countdownTime = countdownDuration;
        StartCoroutine(StartCountdown());
    }

    void Update(){


        burgersFoundText.text = burgersFound.ToString() + "/" + totalBurgerCount + " BURGERS";
    }

    public void EndRace()
    {
        
        raceStarted = false;
    }

    IEnumerator StartCountdown()
    {
        while (countdownTime > 0f)
        {
            // A duration of 2.5 shows 3, 2, then 1 as the value falls to 1.5 and 0.5; reaching
            // -0.5 ends the loop.
            countdownText.text = Mathf.Ceil(countdownTime).ToString();
            yield return new WaitForSeconds(1f);
            countdownTime--;
        }

        countdownText.text = "Go!";
        yield return new WaitForSeconds(1f);

        countdownText.text = "";
        raceStarted = true;
        StartCoroutine(UpdateTimer());
    }

  
    IEnumerator UpdateTimer()
    {
        timerTime = 0f;
        
        while (raceStarted)
        {
            int minutes = Mathf.FloorToInt(timerTime / 60f);
            int seconds = Mathf.FloorToInt(timerTime % 60f);
            timerText.text = "Time: " + string.Format("{0:00}:{1:00}", minutes, seconds);

            yield return null;

            timerTime += Time.deltaTime;
        }
    }

    public void RestartLevel()
    {
        SceneManager.LoadScene("2kgRace");
    }
}
