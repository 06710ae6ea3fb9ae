/*
 * Acts as the level's goal. When a Player-tagged object touches it, Race's static burger counts
 * decide between a timed alert and the win state. Winning sets PauseMenuManager's static flags so
 * Escape stops toggling pause, and hands the view to the win camera. It also copies the race time,
 * frees the cursor, poses the player and sets timeScale to 0.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;


public class Scale : MonoBehaviour
{
    public Texture2D defaultScaleTex;
    public Texture2D winScaleTex;

    public TextMeshProUGUI timerText;
    public Vector3 winPos;

    public Vector3 winRot;

    public Cinemachine.CinemachineFreeLook freeLookcam;

    public TextMeshProUGUI alertText;
    public GameObject fishPlayerObj;


    public bool currentlyAlerting;

    public GameObject winScreen;
    public GameObject winCam;

    public TextMeshProUGUI winScreenTimeText;

    public PauseMenuManager pauseMenuManager;
    
    void Start()
    {
        GetComponent<Renderer>().material.mainTexture = defaultScaleTex;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.CompareTag("Player"))
        {

            Debug.Log("HERExx: " + Race.burgersFound + " AND " + Race.totalBurgerCount);

            if (Race.burgersFound < Race.totalBurgerCount)
            {
                if (!currentlyAlerting)
                {
                    currentlyAlerting = true;
                    alertText.text = "You are too skinny for this scale. Eat some burgers and try again.";

                    // The trailing true runs the four-second delay on unscaled time.
                    // currentlyAlerting stops repeated touches from stacking alerts until it
                    // clears.
                    DOVirtual.DelayedCall(4, () => {
                        alertText.text = "";
                        currentlyAlerting = false;
                    }, true);
                }

               
            }

            else
            {

                PauseMenuManager.isPaused = true;
                PauseMenuManager.isWinScreen = true;
                GetComponent<Renderer>().material.mainTexture = winScaleTex;

                winScreen.SetActive(true);

                // Cinemachine shows the live virtual camera with the highest priority, so 20 here
                // and 0 on the free-look camera give the view to winCam.
                winCam.GetComponent<Cinemachine.CinemachineVirtualCamera>().Priority = 20;
                
                winCam.SetActive(true);

                freeLookcam.Priority = 0;

                winScreenTimeText.text = timerText.text;

                Cursor.visible = true;
                Cursor.lockState = CursorLockMode.None;

                fishPlayerObj.transform.position = winPos;
                fishPlayerObj.transform.rotation = Quaternion.Euler(winRot);
                Time.timeScale = 0;
                
            }
        }
    }


  
}
