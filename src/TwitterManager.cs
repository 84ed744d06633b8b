/*
 * A persistent single instance that shares a localized post on Twitter through SPTwitter, chaining
 * initialize, authenticate and post. Init resumes at whichever step is still needed. A failed
 * login or post reports false through OnPostCompleted and a successful post reports true. The
 * first successful share, while neither the fb nor the tw flag is set, also grants one diamond.
 */
using UnityEngine;
using System;

public class TwitterManager : MonoBehaviour {

	public static TwitterManager instance;
	/// <summary>
	/// Starts as an empty delegate so it can be invoked without a null check.
	/// </summary>
	public static Action<bool> OnPostCompleted = delegate(bool a) {};

	private static Action<bool> aff;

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
		if(!SPTwitter.Instance.IsInited){
			SPTwitter.Instance.OnTwitterInitedAction += OnInit;
			SPTwitter.Instance.Init();
		}
		else if(!SPTwitter.Instance.IsAuthed){
			Login();
		}
		else{
			Post();
		}
	}

	private void OnInit(TWResult result){
		// Each handler unsubscribes itself so that a later Init does not run it twice.
		SPTwitter.Instance.OnTwitterInitedAction -= OnInit;

		if(!SPTwitter.Instance.IsAuthed){
			Login();
		}
		else{
			Post();
		}
	}


	public void Login(){
		SPTwitter.Instance.OnAuthCompleteAction += OnAuth;
		SPTwitter.Instance.AuthenticateUser();
	}

	private void OnAuth(TWResult result){
		SPTwitter.Instance.OnAuthCompleteAction -= OnAuth;

		if(SPTwitter.Instance.IsAuthed){
			Post();
		}
		else{
			Debug.Log(result.data);
			OnPostCompleted(false);
		}
	}

	public void Post(){
		// Removing before adding keeps a single OnPost subscription if Post is called repeatedly.
		SPTwitter.Instance.OnPostingCompleteAction -= OnPost;
		SPTwitter.Instance.OnPostingCompleteAction += OnPost;
		SPTwitter.Instance.Post(SmartLocalization.LanguageManager.Instance.GetTextValue("TWPost"));
	}


	public void OnPost(TWResult r) {
		SPTwitter.Instance.OnPostingCompleteAction -= OnPost;
		if(r.IsSucceeded) {
			if(PlayerPrefs.GetInt("fb",0)==0 && PlayerPrefs.GetInt("tw",0)==0){
				PurchaseManager.Diamonds += 1;
				GameObject.FindWithTag("Manager").SendMessage("WatchVideoCallBack");
			}
			PlayerPrefs.SetInt("tw",1);
			PlayerPrefs.Save();
			Debug.Log("Posting complete");
			OnPostCompleted(true);
		} else {
			Debug.Log("Oops, post failed, something was wrong");
			OnPostCompleted(false);
		}
	}

}
