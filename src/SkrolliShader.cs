using UnityEngine;

/// <summary>
/// Scrolls the material texture vertically at one texture-height per second.
/// </summary>
public class SkrolliShader : MonoBehaviour
{
    public Material material;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        material.mainTextureOffset = new Vector2(0, Time.time);
    }
}
