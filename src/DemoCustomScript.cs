using UnityEngine;

public class DemoCustomScript : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}

	/// <summary>
	/// Logs each value under the graph name CustomGraph, with 100 passed alongside.
	/// </summary>
	public void AddSample(float value)
	{
		GraphDbg.Log ("CustomGraph", value, 100);
	}
}
