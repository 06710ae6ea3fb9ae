/*
 * Stores the slider value whenever AddSample is called, and logs that stored value through
 * GraphDbg every physics step.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderDemoScript : MonoBehaviour
{
	float lastSliderValue;

	// Use this for initialization
	void Start ()
	{
	
	}

	void FixedUpdate()
	{
		GraphDbg.Log(lastSliderValue);
	}

	public void AddSample(Slider slider)
	{
		lastSliderValue = slider.value;
	}
}
