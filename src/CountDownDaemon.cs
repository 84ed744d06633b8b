/*
 * Runs a single, persistent wait timer after a game over and grants rewards for time spent away
 * from the game. InitializeCountDown stamps Death_Date and raises gameOverTimes in PlayerPrefs,
 * and StartCountDown turns both into an end time. CountDown then re-invokes itself each second,
 * writing mm:ss into any Text given through SetExternalText, until it clears Death_Date and sends
 * CountDownFinished to the Manager-tagged object. Start resumes a wait saved in an earlier
 * session, and focus changes drive the away rewards.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CountDownDaemon : MonoBehaviour {

	private int penaltySeconds = 30;

	[NonSerialized]
	public int gameOverTimes;

	private Text externalText;
	private GameObject objectCallBack;
	private string waitingTime=string.Empty;

	DateTime endTime;
	TimeSpan diff;

	public static CountDownDaemon instance;

	/// <summary>
	/// Keeps the first instance across scene loads; any later copy destroys its own object.
	/// </summary>
	void Awake(){
		DontDestroyOnLoad (gameObject);
		if(instance == null){
			instance = this;
		}else if(instance != this){
			Destroy(gameObject);
		}
	}

	// Use this for initialization
	void Start () {

		gameOverTimes = PlayerPrefs.GetInt ("gameOverTimes",0);

		//Primero chequeo por si quedó pendiente una espera de una vida perdida
		if (PlayerPrefs.GetString ("Death_Date", string.Empty) != string.Empty) {
			Debug.Log ("Retomo una espera que tenía desde: " + PlayerPrefs.GetString ("Death_Date"));
			StartCountDown ();
		}
	}

	/// <summary>
	/// The IsInvoking guard keeps a single tick chain running. The end time is Death_Date plus 30
	/// seconds per game over, so the third game over gives 90 seconds, and an unreadable Death_Date
	/// counts from now.
	/// </summary>
	public void StartCountDown(){
		if (!IsInvoking ("CountDown")) {
			string saveDate = PlayerPrefs.GetString ("Death_Date");
			if (!DateTime.TryParse(saveDate, out endTime)){
				endTime = DateTime.Now;
			}
			endTime = endTime.AddSeconds (penaltySeconds * gameOverTimes);
			Invoke ("CountDown", 0);
		}
	}

	/// <summary>
	/// Keeps ticking with no Text attached; only the display update is skipped.
	/// </summary>
	void CountDown(){
		if (externalText != null) {
			diff = endTime.Subtract(DateTime.Now);
			// Hours count as minutes; 90 seconds displays as "01:30".
			waitingTime = ((int)diff.TotalMinutes).ToString("00")+":"+diff.Seconds.ToString("00");
			externalText.text = waitingTime;
		}
		if (DateTime.Compare (endTime, DateTime.Now) <= 0) {
			PlayerPrefs.SetString ("Death_Date",string.Empty);
			waitingTime = string.Empty;
			externalText = null;
			GameObject.FindWithTag("Manager").SendMessage("CountDownFinished");
		} else {
			Invoke ("CountDown", 1);
		}
	}

	/// <summary>
	/// Writes Death_Date and the raised game-over count first, because StartCountDown derives the
	/// end time from both.
	/// </summary>
	public void InitializeCountDown(){
		PlayerPrefs.SetString ("Death_Date",DateTime.Now.ToString());
		gameOverTimes = PlayerPrefs.GetInt ("gameOverTimes", 0);
		gameOverTimes++;
		PlayerPrefs.SetInt ("gameOverTimes", gameOverTimes);
		PlayerPrefs.Save ();
		Debug.Log ("Empiezo la espera de "+ (penaltySeconds * gameOverTimes) + " segundos en: "+PlayerPrefs.GetString ("Death_Date"));
		StartCountDown ();
	}
		
	/// <summary>
	/// Shows the remaining time at once instead of waiting for the next tick.
	/// </summary>
	public void SetExternalText(Text t){
		externalText = t;
		diff = endTime.Subtract(DateTime.Now);
		waitingTime = ((int)diff.TotalMinutes).ToString("00")+":"+diff.Seconds.ToString("00");
		externalText.text = waitingTime;
	}

	public void CancelCountDown(){
		PlayerPrefs.SetString ("Death_Date",string.Empty);
		waitingTime = string.Empty;
		externalText = null;

		if(IsInvoking ("CountDown")){
			CancelInvoke ("CountDown");
		}
	}

	void OnApplicationFocus(bool focusStatus) {
		if(!focusStatus){
			//Guardamos la hora en la que hemos salido del juego para comprobar
			PlayerPrefs.SetString("Exit_Date",DateTime.Now.ToString());
			PlayerPrefs.Save();
			SetNotifications();
		}else{
			LocalNotifications.RemoveAll();
			
			// A missing or unreadable Exit_Date falls back to now, so no day threshold is met.
			string saveDate = PlayerPrefs.GetString("Exit_Date");
			DateTime exitDate = DateTime.Now;
			if (!DateTime.TryParse(saveDate, out exitDate)){
				exitDate = DateTime.Now;
			}

			// The day checks are independent: five or more whole days away grants the diamonds,
			// the help step and full lives together.
			if((DateTime.Now-exitDate).Days >= 5)
			{
				PurchaseManager.Diamonds += 3;
			}

			if((DateTime.Now-exitDate).Days >= 3)
			{
				string c = string.Empty;
				if(MapManager.CanChaos){
					c = "_Chaos";
				}
				// Help state is kept per level, under the chaos key when MapManager.CanChaos is
				// set. It steps from 0 to 1 to 2, and any further long absence gives a hint
				// instead.
				int usadaAyuda = PlayerPrefs.GetInt("ayuda"+c+"_"+PlayerPrefs.GetInt("Level"+c,1),0);
				if(usadaAyuda == 0)
				{
					PlayerPrefs.SetInt("ayuda"+c+"_"+PlayerPrefs.GetInt("Level"+c,1),1);
				}
				else if(usadaAyuda == 1)
				{
					PlayerPrefs.SetInt("ayuda"+c+"_"+PlayerPrefs.GetInt("Level"+c,1),2);
				}
				else
				{
					PurchaseManager.Hints += 1;
				}
				PlayerPrefs.Save();
			}

			if((DateTime.Now-exitDate).Days >= 1)
			{
				PlayerPrefs.SetInt("Lives",LivesManager.MAXLIVES);
				PlayerPrefs.Save();
			}
		}
	}

	/// <summary>
	/// The reminders at one, three and five days match the absence thresholds checked when focus
	/// returns.
	/// </summary>
	void SetNotifications(){
		LocalNotifications.RemoveAll();
		LocalNotifications.Schedule (DateTime.Now.AddDays (1), "Sacred Geometry", SmartLocalization.LanguageManager.Instance.GetTextValue("notificationLives"));
		LocalNotifications.Schedule (DateTime.Now.AddDays (3), "Sacred Geometry", SmartLocalization.LanguageManager.Instance.GetTextValue("notificationHelp"));
		LocalNotifications.Schedule (DateTime.Now.AddDays (5), "Sacred Geometry", SmartLocalization.LanguageManager.Instance.GetTextValue("notificationDiamonds"));
	}

}
