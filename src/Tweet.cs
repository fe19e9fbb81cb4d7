/*
 * Shares a screenshot through SocialConnector with a composed text and URL. The three Do methods
 * build the comment and start TweetRoutine. A Japanese setting gets a random phrase from the list,
 * and the Try and Result variants add the rocket number, stage and rank. TweetRoutine deletes any
 * old capture, requests a new one, polls until the file has a nonzero length, then shares it. A
 * static flag blocks a new share while one is running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class Tweet : MonoBehaviour {
	public string URL = "http://mprocket.example/app";
	public string comment = string.Empty;
	
	/// <summary>
	/// Static, so the guard holds across every Tweet instance and not just this one.
	/// </summary>
	static bool isProcessing = false;
	
	private string[] strings = {
		"宇宙を翔けろ！[アプリ：量産ロケット！]", 
		"正直代わりはいくらでもあるぞ！[アプリ：量産ロケット！］", 
		"数の暴力！[アプリ：量産ロケット！]", 
		"爆発四散！そして新たな[アプリ：量産ロケット！]", 
		"この宇宙、悪意にまみれてやがる！[アプリ：量産ロケット！]",
		"やはり宇宙は甘くない。[アプリ：量産ロケット！]",
		"なぜか重力ギンギンです[アプリ：量産ロケット！］",
		"使うボタンは二つだけ！[アプリ：量産ロケット！]",
		"激ムズ簡単操作[アプリ：量産ロケット！]",
		"行こうぜ、光速の向こうへ![アプリ：量産ロケット！]",
		"実は遠隔操作[アプリ：量産ロケット！]",
		"白い宇宙が光っているね[アプリ：量産ロケット！]",
		"シュバルツシルト半径を見極めろ！[アプリ：量産ロケット！]",
		"前のロケットは事象の地平線に消え去りました。[アプリ：量産ロケット！]",
		"冷えた宇宙も熱くするッ！[アプリ：量産ロケット！]",
		"今必要なのは！噴出材！[アプリ：量産ロケット！]",
		"わふー！[アプリ：量産ロケット！]",
		"第二宇宙速度突破！[アプリ：量産ロケット！]",
		"宇宙は白かった。[アプリ：量産ロケット！]",
		"重力？関係ないね！[アプリ：量産ロケット！]",
		"爆破、爆発、大爆散！[アプリ：量産ロケット！]",
		"宇宙か、何もかも新鮮だ。[アプリ：量産ロケット！]",
		"ええぇい！次のロケットをもてぇい！[アプリ：量産ロケット！]",
		"<<次機、射出台へ移行。カウントダウンを開始します>>[アプリ：量産ロケット！]",
		"<<現行機、ロスト。>>[アプリ：量産ロケット！]",
		"<<ローンチ。>>[アプリ：量産ロケット！]",
		"<<姿勢制御に異常発生>>[アプリ：量産ロケット！]",
		"行くぞ宇宙！ロケットの貯蔵は十分だッ[アプリ：量産ロケット！]",
		"貴様は今まで壊したロケットの数を覚えているのか？[アプリ：量産ロケット！]",
		"行くぞ！フルブーストだ！[アプリ：量産ロケット！]",
		"逆噴、間に合いませんッ！！[アプリ：量産ロケット！]",
		"地球ドコー？[アプリ：量産ロケット！]",
	};
	
	string hashTag = "#MPRocket";
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void DoTweet(){
		if(!isProcessing){
			SaveData sData = GameParam.GetSaveData();
			
			comment = string.Empty;
			
			if(sData != null){
				// Japanese is chosen when language is 1, or when it is -1 and the device's system
				// language is Japanese. Any other value leaves the comment holding only the
				// hashtag.
				if( sData.language == 1 
					|| (sData.language == -1 && Application.systemLanguage ==  SystemLanguage.Japanese)
					){
					if(strings.Length > 0){
						comment = strings[(Random.Range(0, strings.Length))];
					}
				}
			}
			
			// Every variant ends with a newline, the hashtag and a trailing space and newline.
			comment += "\n";
			comment += hashTag;
			comment += " \n";
			
			StartCoroutine(TweetRoutine());
		}
	}
	
	/// <summary>
	/// Shares at once after requesting the capture, without waiting for the file to be written, and
	/// it skips the isProcessing guard.
	/// </summary>
	public void TweetImmidiate(){
		string fileName = string.Format ("Screenshot.png");
		Application.CaptureScreenshot( fileName );
		SocialConnector.Share("MPRocket tweet test", URL, Application.persistentDataPath + "/"+ fileName);
		Debug.Log(Application.persistentDataPath + "/"+ fileName);
	}
	
	public void DoTweetTry(){
		if(!isProcessing){
			SaveData sData = GameParam.GetSaveData();
			comment = string.Empty;
			if(sData != null){
				// The rocket number is one past the stored death count. For example, deathNum 4
				// reports rocket 5.
				int deathNum = sData.deathNum + 1;
				
				int stageNo = 0;
				ScenesObject sObj = GameParam.getSceneObjects();
				if(sObj != null){
					// The scene index from ScenesObject is zero-based, so index 2 is shown as
					// STAGE 3. Without scene objects it stays 0.
					stageNo = (sObj.GetSceneNo(Application.loadedLevelName) + 1);
				}
				
				if( sData.language == 1 
					|| (sData.language == -1 && Application.systemLanguage ==  SystemLanguage.Japanese)
					){
					if(strings.Length > 0){
						comment = strings[(Random.Range(0, strings.Length))];
					}
					comment += deathNum.ToString() + "号機が" + "STAGE" + stageNo + "を攻略中。\n";
				}
				else{					
					comment += "STAGE:" + stageNo + "\n"
						+ "Rocket No " + deathNum.ToString();
				}
			}
			comment += "\n";
			comment += hashTag;
			comment += " \n";
			StartCoroutine(TweetRoutine());
		}
	}
	
	public void DoTweetResult(){
		if(!isProcessing){
			SaveData sData = GameParam.GetSaveData();
			comment = string.Empty;
			if(sData != null){
				int deathNum = sData.deathNum + 1;
				
				int stageNo = 0;
				ScenesObject sObj = GameParam.getSceneObjects();
				if(sObj != null){
					stageNo = (sObj.GetSceneNo(Application.loadedLevelName) + 1);
				}
				
				if( sData.language == 1 
					|| (sData.language == -1 && Application.systemLanguage ==  SystemLanguage.Japanese)
					){
					if(strings.Length > 0){
						comment = strings[(Random.Range(0, strings.Length))];
					}
					
					comment += deathNum.ToString() + "号機がSTAGE" + stageNo + "を " + "RANK:"+ GameParam.GetRankText(GameParam.PlayerInfo.rank) + "でクリア！\n";
				}
				else{					
					comment += "STAGE: " + stageNo + " Cleared\n"
						+ "RANK: " + GameParam.GetRankText(GameParam.PlayerInfo.rank) + "\n"
						+ "Rocket No. " + deathNum.ToString();
				}
			}
			comment += "\n";
			comment += hashTag;
			comment += " \n";
			StartCoroutine(TweetRoutine());
		}
	}
	
	
	
	/// <summary>
	/// Order matters: deleting first and waiting until the file is gone ensures that the later
	/// nonzero-length check sees the new capture, not a leftover file.
	/// </summary>
	IEnumerator TweetRoutine(){
		isProcessing = true;
		string fileName = string.Format ("Screenshot.png");
	
		string fullPath = Application.persistentDataPath + "/" + fileName;
		
		File.Delete(fullPath);
			
		while(File.Exists(fullPath)) {
			yield return new WaitForEndOfFrame();
		}
		
		Debug.Log("dell");
		
		Application.CaptureScreenshot( fileName );
		
		Debug.Log("shot" + fileName);
		
		float len = 0.0f;
		if(File.Exists(fullPath)) {
			FileInfo fInfo = new FileInfo(fullPath);
			if(fInfo != null){
				len = fInfo.Length;	
			}
		}
		Debug.Log("firstWriteCheck" + fullPath);
		
		// CaptureScreenshot writes the file asynchronously, so the routine checks once per end of
		// frame until the file exists with some bytes.
		while(len == 0.0f) {
			yield return new WaitForEndOfFrame();
			
			if(File.Exists(fullPath)) {
				FileInfo fInfo = new FileInfo(fullPath);
				if(fInfo != null){
					len = fInfo.Length;	
				}
			}                           
			
		} 
		
		Debug.Log("Writed");
		
		SocialConnector.Share(comment, URL, fullPath);
		
		
		// Cleared only after Share returns, so calls made during the wait are ignored.
		isProcessing = false;
	}
	
}
