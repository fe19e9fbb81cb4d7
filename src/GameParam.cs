/*
 * Holds the game's global state in statics: scene navigation, the play state, run info, a lazily
 * loaded scene list and save data, and the rules that turn a clear time into a rank with its color
 * and text. Goal and other scripts read and write these across scene loads, so the values persist
 * until the app exits.
 */
using UnityEngine;

internal static class GameParam {
	public static string TAG_PLAYER = "Player";
	public static string TAG_SPEED_FORCE = "SpeedForce";
	public static string TAG_GOAL = "Finish";

	/// <summary>
	/// Empty makes GoNextScene reload the current scene; GameParamSetter and GetNextSceneName set
	/// it.
	/// </summary>
	public static string NextLevel = string.Empty;
	public static string PreviousLevel = string.Empty;
	public static string SCENE_MENU="Menu";
	public static string THANKS_SCENE="Thanks";
	public static string SceneObjectPath="SceneInfos";
	// プレイヤー情報
	public static class PlayerInfo{
		public static int rocketNum = 0;
		public static float playTime = 0.0f;
		public static int coin = 0;
		/// <summary>
		/// NUM_OF_RANK serves as "no rank yet"; GetRankText shows it as a dash.
		/// </summary>
		public static PLAY_RANK rank = PLAY_RANK.NUM_OF_RANK;
		public static int stageCleardMax=0;
		public static int stageNum=0;
	}
	// GameParamでのPlayStateのenum
	public enum PLAY_STATE{
		MENU,
		READY,
		PLAY,
		RESULT
	}
	// 広告の位置を示すenum
	public enum AD_POS{
		BOTTOM,
		TOP,
		NUM_OF_ENUM
	};
	// プレイランク
	public enum PLAY_RANK{
		S,
		A,
		B,
		C,
		NUM_OF_RANK=4
	};

	// 広告の位置情報
	public static class adState{
		public static AD_POS adPos = AD_POS.BOTTOM;
		public static int width =320 ;
		public static int height =50 ;
	}
	public static PLAY_STATE playState;
	static ScenesObject sceneInfos;
	/// <summary>
	/// Loads the scene list from Resources once and caches it; a failed load stays null and is
	/// tried again on the next call.
	/// </summary>
	static public ScenesObject getSceneObjects(){
		if(sceneInfos!=null){
			return sceneInfos;
		}
		sceneInfos=Resources.Load<ScenesObject>(SceneObjectPath);
		return sceneInfos;
	}
	static public void GoNextScene(){
		ScenesObject scenesObject=getSceneObjects ();
		// Order matters: an empty NextLevel always reloads the current scene. Otherwise the scene
		// list wins, and NextLevel is used only when the list could not load. Past the last listed
		// scene, the thanks scene loads.
		if(NextLevel==string.Empty){
			Application.LoadLevel(Application.loadedLevel);
		}else if(scenesObject!=null){
			int scenenum=scenesObject.GetSceneNo(Application.loadedLevelName);
			if(scenenum+1<scenesObject.sceneInfos.Length){
				Application.LoadLevel(scenesObject.sceneInfos[scenesObject.GetSceneNo(Application.loadedLevelName)+1].sceneName);
			}else{
				Application.LoadLevel(THANKS_SCENE);
			}
		}else{
			Application.LoadLevel(NextLevel);
		}
	}
	static public string GetNextSceneName(){

		ScenesObject scenesObject=getSceneObjects ();
		string nextlevel=string.Empty;
		int scenenum=scenesObject.GetSceneNo(Application.loadedLevelName);
		if(scenenum+1<scenesObject.sceneInfos.Length){
			nextlevel=scenesObject.sceneInfos[scenesObject.GetSceneNo(Application.loadedLevelName)+1].sceneName;
		}else{
			nextlevel=THANKS_SCENE;
		}
		// Stores the result so that a following GoNextScene takes the non-reload path.
		NextLevel=nextlevel;
		return nextlevel;
	}
	static public void GoPreviousScene() {
		if (PreviousLevel == string.Empty) {
			Application.LoadLevel(Application.loadedLevel);
		}
		else {
			Application.LoadLevel(PreviousLevel);
		}
	}
	static public void GoMenuScene(){
		Application.LoadLevel(SCENE_MENU);
	}
	static bool isSaveDataLoaded;
	static SaveData saveData;
	/// <summary>
	/// The first call reads from storage; later calls return the same in-memory object.
	/// </summary>
	static public SaveData GetSaveData(){
		if(!isSaveDataLoaded){
			ReadSaveData();
			isSaveDataLoaded=true;
		}
		return saveData;
	}
	static void ReadSaveData ()
	{
		if(!isSaveDataLoaded){
			saveData = Save.Read<SaveData> ();
			
			// nullだったら、初期化
			if (saveData == null) {
				saveData = new SaveData ();
				saveData.Init ();
				Debug.Log("initialize savedata");
				Save.Write<SaveData> (saveData);
			}
			
			saveData.CheckLength();
			isSaveDataLoaded=true;
		}
	}
	public static bool WriteSaveData()
	{
		if (saveData != null) {
			// Every write through this method bumps saveNum.
			saveData.saveNum++;
			Save.Write<SaveData> (saveData);

		}else{
			Debug.Log("no savedata in memory so Skip Write");
			return false;
		}
		return true;
	}
	public static void RemoveSaveData ()
	{
		Save.Delete ();
		// The loaded flag stays set, so this reads only if nothing was loaded before; either way,
		// Init resets the in-memory data and it is written back.
		ReadSaveData();
		saveData.Init ();
		WriteSaveData();
	}
	public static PLAY_RANK GetPlayRank(float curTime,float rankTime)
	{
		// S is up to rankTime, A up to rankTime plus the smaller of 5 and rankTime, B up to
		// rankTime plus the smaller of 10 and twice rankTime, else C. For rankTime 10: S ≤ 10, A ≤
		// 15, B ≤ 20; for rankTime 3: A ≤ 6, B ≤ 9.
		float sTime=rankTime;
		float aTime=rankTime+5;
		if(rankTime*2<aTime){
			aTime=rankTime*2;
		}
		float bTime=rankTime+10;
		if(rankTime*3<bTime){
			bTime=rankTime*3;
		}
		if(curTime <= sTime){
			return PLAY_RANK.S;
		}else if(curTime <= aTime){
			return PLAY_RANK.A;

		}else if(curTime <= bTime){
			return PLAY_RANK.B;

		}else{
			return PLAY_RANK.C;
		}
	}
	public static Color GetRankColor(PLAY_RANK rank)
	{
		switch(rank){
		case PLAY_RANK.S:
			return new Color(39.0f/255.0f,255.0f/255.0f,39.0f/255.0f);
		case PLAY_RANK.A:
			return new Color(249.0f/255.0f,0.0f/255.0f,0.0f/255.0f);
		case PLAY_RANK.B:
			return new Color(255.0f/255.0f,17.0f/255.0f,102.0f/255.0f);
		case PLAY_RANK.C:
			return new Color(1.0f/255.0f,255.0f/255.0f,255.0f/255.0f);
		default:
			return new Color(1.0f/255.0f,255.0f/255.0f,255.0f/255.0f);
		}
	}

	public static string GetRankText(PLAY_RANK rank)
	{
		switch(rank){
		case PLAY_RANK.S:
			return "S";
		case PLAY_RANK.A:
			return "A";
		case PLAY_RANK.B:
			return "B";
		case PLAY_RANK.C:
			return "C";
		default:
			return "-";
		}
	}
}
