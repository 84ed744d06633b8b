/*
 * A single instance that sends a Level Completed analytics event with the level number, remaining
 * lives and time left.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class UnityAnalyticsIntegration : MonoBehaviour {

	public static UnityAnalyticsIntegration instance;

	/// <summary>
	/// Keeps the first instance and destroys later copies; nothing here keeps it across scene
	/// loads.
	/// </summary>
	void Awake () {
		if(instance == null){
       		instance = this;
   		} else if(instance != this){
			Destroy(gameObject);
		}
	}

	public void CustomEvent_LevelCompleted(int numLevel, int lives, int time)
	{
	    string eventName = "Level Completed";

		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("Level", numLevel);
		dict.Add("Remaining Lives", lives);
		dict.Add("Time Left", time);

		Analytics.CustomEvent(eventName, dict);
	}
}
