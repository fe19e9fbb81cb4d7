/*
 * Loads every scene listed by GameParam in turn and saves a 256x256 PNG thumbnail of each into
 * Resources/Capture under the data folder. One coroutine drives the work. After each load it hides
 * the player, fader and start UI, disables ezPhysics, and reframes and detaches the TraceCamera.
 * It then renders the camera's child camera into a render texture and writes the pixels to disk.
 * Scenes with no TraceCamera or child camera are loaded but not saved.
 */
using UnityEngine;
using System.Collections;
using System;

using System.IO;

public class AllStageCapture : MonoBehaviour
{
    public string datapath;
    // Use this for initialization
    void Start()
    {

        //このオブジェクトを消さないように設定
        DontDestroyOnLoad(this.gameObject);
        // Each file is written here as the scene name plus .png; the folder must already exist,
        // because FileStream does not create directories.
        datapath = Application.dataPath + "/Resources/Capture";
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void CaptureAllScene() {
        // Started by name, so renaming CaptureCroutine breaks this call without a compile error;
        // the object survives level loads, which keeps the coroutine running across them.
        this.StartCoroutine("CaptureCroutine");
    }

    IEnumerator CaptureCroutine()
    {
        var sceneObject = GameParam.getSceneObjects();

        for (int i = 0; i < sceneObject.sceneInfos.Length; i++)
        {
            var curSceneName = sceneObject.sceneInfos[i].sceneName;
            Application.LoadLevel(curSceneName);

            //シーンのロードが終わるまで待つ
            while (Application.isLoadingLevel)
            {
                yield return new WaitForSeconds(0.1f);
            }
            //フレーム間で全Updateの動作が終わってから抜ける
            yield return new WaitForEndOfFrame();
            Debug.Log("Loaded and setup" + curSceneName);

            //要らないUIを非表示

            var tmpCanvas = GameObject.Find("PlayerCanvas");
            if (tmpCanvas != null) { 
                tmpCanvas.SetActive(false);
                Debug.Log("playerCanvas disabled");
            }

            tmpCanvas = GameObject.Find("FaderCanvas");
            if (tmpCanvas != null) { 
                tmpCanvas.SetActive(false);
                Debug.Log("faderCanvas disabled");
            }

            tmpCanvas = GameObject.Find("StartUI");
            if (tmpCanvas != null) { 
                tmpCanvas.SetActive(false);
                Debug.Log("startUI disabled");
            }


            ezPhysics ephy = FindObjectOfType(typeof(ezPhysics)) as ezPhysics;
            if (ephy != null)
            {
                ephy.enabled=false;
            }

            TraceCamera tcam = FindObjectOfType(typeof(TraceCamera)) as TraceCamera;

            if(tcam!=null){
                int width = 256;
                int height = 256;

                Debug.Log("Cam Catched");
                tcam.ReculCameraSize(new Vector2( 9 , 5 ));
                tcam.ForeceSwitchWideView();
                /* tcamの操作から離れる */
                tcam.enabled = false;
                
                Camera cam = tcam.GetComponentInChildren<Camera>();
                if(cam){
                    //カメラはtcamのずっと下にいたせいかキャプチャできなかったことがあるので、フレームを挟んで初期位置に
                    yield return new WaitForEndOfFrame();
                    cam.transform.localPosition = Vector3.forward * -2;

                    // Renders off screen into a 256x256 target with no depth buffer, so the
                    // capture size does not depend on the game window.
                    cam.targetTexture = new RenderTexture(width , height , 0);
                    cam.targetTexture.Create();
                    cam.Render();
                    yield return new WaitForEndOfFrame();
                    // ReadPixels copies from the active render texture, so this must be set first;
                    // the rectangle starts at the bottom-left corner.
                    RenderTexture.active = cam.targetTexture;

                    //とりあえずRGB24で
                    var tex =new Texture2D(width, height , TextureFormat.RGB24 ,false);
                    tex.ReadPixels(new Rect(  0 , 0 , width , height),0 ,0 );
                    tex.Apply();
                    var pngData = tex.EncodeToPNG();
                    var filePath = datapath +"/" + curSceneName +".png";
                    Debug.Log("Save to "+filePath+ " / bytes"+pngData.Length);

                    // FileMode.Create overwrites any thumbnail already saved for this scene.
                    FileStream fs = new FileStream(filePath,FileMode.Create);
                    fs.Write(pngData, 0 , pngData.Length);
                    fs.Close();

                    // Both objects are created anew for every scene, so they are destroyed here
                    // after saving.
                    UnityEngine.Object.Destroy(cam.targetTexture);
                    UnityEngine.Object.Destroy(tex);
                }
            }


            
        }

        yield return null;
    }

}
