using UnityEngine;

public class GraphDbgComponent : MonoBehaviour
{
	public string graphName;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{
		// Each frame logs the Mouse X axis through the single-argument overload.
		GraphDbg.Log(Input.GetAxis("Mouse X"));
	}
}
