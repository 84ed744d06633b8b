/*
 * Runs Facebook in steps: Init starts the plug-in if needed, OnInit logs in if needed, and a login
 * or an existing session leads to Post, which shares the localized "FBPost" text. OnPost grants at
 * most one diamond across Facebook and Twitter, and every path ends with OnPostCompleted.
 */
using UnityEngine;
using System;

/// <summary>
/// Singleton that chains Facebook init, login and post, as TwitterManager does for Twitter.
/// </summary>
public class FBManager : MonoBehaviour {

	public static FBManager instance;
	/// <summary>
	/// Starts as an empty delegate, so calling it with no subscribers does not throw.
	/// </summary>
	public static Action<bool> OnPostCompleted = delegate(bool a) {};

	void Awake(){
		if(instance == null){
			DontDestroyOnLoad(gameObject);
			instance = this;
		}
		else if(instance != this){
			Destroy(gameObject);
		}
	}

	public void Init(){
		if(!FB.Instance.IsInited){
			FB.Instance.Init(OnInit);
		}
		else{
			OnInit();
		}
	}

	private void OnInit(){
		if(!FB.Instance.IsLoggedIn){
			FB.Instance.LogIn(OnLogin);
		}
		else{
			Post();
		}
	}

	private void OnLogin(FBResult result){
		if(FB.Instance.IsLoggedIn){
			Post();
		}
		else{
			Debug.Log("Facebook login failed");
			OnPostCompleted(false);
		}
	}

	public void Post(){
		FB.Instance.Post(SmartLocalization.LanguageManager.Instance.GetTextValue("FBPost"), OnPost);
	}

	public void OnPost(FBResult r) {
		if(r.IsSucceeded) {
			// One share reward across both networks, as in TwitterManager.
			if(PlayerPrefs.GetInt("fb",0)==0 && PlayerPrefs.GetInt("tw",0)==0){
				PurchaseManager.Diamonds += 1;
				// Needs an object tagged Manager in the current scene; with none, FindWithTag
				// gives null and this call throws.
				GameObject.FindWithTag("Manager").SendMessage("WatchVideoCallBack");
			}
			// The flag is set after every successful post, so later shares give no diamond.
			PlayerPrefs.SetInt("fb",1);
			PlayerPrefs.Save();
			OnPostCompleted(true);
		} else {
			OnPostCompleted(false);
		}
	}

}
