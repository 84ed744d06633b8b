using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Persistent singleton for rewarded videos; a finished video gives one diamond and calls the
/// target's WatchVideoCallBack.
/// </summary>
public class AdsManager : MonoBehaviour {

	public static AdsManager instance;

	private GameObject target;

	void Awake(){
		if(instance == null){
			DontDestroyOnLoad(gameObject);
			instance = this;
		}
		else if(instance != this){
			Destroy(gameObject);
		}
	}

	public void ShowRewardedAd(GameObject target){
		this.target = target;
		ShowOptions options = new ShowOptions();
		options.resultCallback = HandleShowResult;
		Advertisement.Show("rewardedVideo", options);
	}

	private void HandleShowResult(ShowResult result){
		// A skipped or failed video gives nothing.
		if(result == ShowResult.Finished){
			PurchaseManager.Diamonds += 1;
			target.SendMessage("WatchVideoCallBack");
		}
	}
}
