using UnityEngine;

/// <summary>
/// Persistent singleton that unlocks the achievements on the game service: one for each world
/// finished and one for a level won in 10 seconds or less.
/// </summary>
public class AchievementsManager : MonoBehaviour {

	public static AchievementsManager instance;

	public const string FASTWIN = "achievement_fast_win";
	public static readonly string[] WORLDS = { "achievement_world_1", "achievement_world_2", "achievement_world_3", "achievement_world_4", "achievement_world_5" };
	static readonly int[] lastLevels = { MapManager.MAXLEVEL1, MapManager.MAXLEVEL2, MapManager.MAXLEVEL3, MapManager.MAXLEVEL4, MapManager.MAXLEVEL5 };

	void Awake(){
		if(instance == null){
			DontDestroyOnLoad(gameObject);
			instance = this;
		}
		else if(instance != this){
			Destroy(gameObject);
		}
	}

	public void CalculateAchievements(float elapsedTime){
		int level = PlayerPrefs.GetInt("Level", 1);
		for(int i = 0; i < lastLevels.Length; i++){
			if(level > lastLevels[i]){
				Unlock(WORLDS[i]);
			}
		}
		// The same bound as LevelManager's three-star time.
		if(elapsedTime <= 10){
			Unlock(FASTWIN);
		}
	}

	void Unlock(string id){
		Social.ReportProgress(id, 100.0, success => {});
	}

	public void ShowAchievements(){
		Social.ShowAchievementsUI();
	}
}
