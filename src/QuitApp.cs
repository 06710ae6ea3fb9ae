using UnityEngine;

public class QuitApp : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    
    }

    /// <summary>
    /// Called from a UI button. Application.Quit has no effect in the editor.
    /// </summary>
    public void ClickExit(){
        Debug.Log("HI");
        Application.Quit();
    }
}
