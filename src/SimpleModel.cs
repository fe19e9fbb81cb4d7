/*
 * Loads a Live2D model with its textures, optional physics and an optional looping motion, and
 * draws it on every render so its head, eyes and body turn toward the mouse while the button is
 * held. Update turns the pointer into a drag target. OnRenderObject then applies blinking, the
 * motion, the drag-driven angles, breathing and physics, in that order, before it updates and
 * draws. In the editor outside play mode it only positions and draws the model.
 */
using UnityEngine;

using live2d;
using live2d.framework;

[ExecuteInEditMode]
public class SimpleModel : MonoBehaviour
{
		public TextAsset mocFile;
		public TextAsset physicsFile;
		public Texture2D[] textureFiles;
		public TextAsset emoFile;
		public CHARA chara;
		public float bodyXRot = 0;
		public float bodyZRot = 0;

		public enum CHARA {
		SHIFCO,
		ROKEKO}
		;

		private live2d.Live2DModelUnity live2DModel;
		private live2d.framework.L2DPhysics physics;
		private Matrix4x4 live2DCanvasPos;
		private Live2DMotion motion;
		private MotionQueueManager motionMgr;
	
		private	EyeBlinkMotion eyeBlink = new EyeBlinkMotion ();
		private L2DTargetPoint dragMgr = new L2DTargetPoint ();
		public Vector2 touchCenter = new Vector2 (0.5f, 0.5f);
		public Vector2 touchSencitve = new Vector2 (1, 1);
	
		private float tmpWeight = 0;
		private float weightV = 0.04f;

		void Start ()
		{
				Live2D.init ();
				load ();
		}
	
		void load ()
		{
				live2DModel = Live2DModelUnity.loadModel (mocFile.bytes);
		
				for (int i = 0; i < textureFiles.Length; i++) {
						live2DModel.setTexture (i, textureFiles [i]);
				}

				float modelWidth = live2DModel.getCanvasWidth ();
				live2DCanvasPos = Matrix4x4.Ortho (0, modelWidth, modelWidth, 0, -50.0f, 50.0f);
		
				if (physicsFile != null) {
						physics = L2DPhysics.load (physicsFile.bytes);
				}
				if (emoFile != null) {
						motion = Live2DMotion.loadMotion (emoFile.bytes);
				}
				motionMgr = new MotionQueueManager ();
		}

		void Update ()
		{				
				Vector3 m = Input.mousePosition;

				if (Input.GetMouseButtonDown (0)) {
			
				} else if (Input.GetMouseButton (0)) {
			
						// Maps the pointer to roughly -1..1 around touchCenter, scaled by
						// touchSencitve; with the default center 0.5 and sensitivity 1, a pointer
						// at three quarters of the screen width gives 0.75*2 - 1 = 0.5.
						dragMgr.Set (((m.x / Screen.width) * 2 - touchCenter.x * 2) * touchSencitve.x, ((m.y / Screen.height) * 2 - touchCenter.y * 2) * touchSencitve.y);

				} else if (Input.GetMouseButtonUp (0)) {
			
						// Releasing the button sends the drag target back to the center.
						dragMgr.Set (0, 0);
			
				}
		}

		void OnRenderObject ()
		{
				// Loads the model on the first render if nothing has loaded it yet.
				if (live2DModel == null) {
						load ();
				}
		
				live2DModel.setMatrix (transform.localToWorldMatrix * live2DCanvasPos);
		
				//
				// 設置モードの時は、updateとdrawだけ呼んで終了
				//
				if (!Application.isPlaying) {
						live2DModel.update ();
						live2DModel.draw ();
						return;
				}
		
				eyeBlink.setParam (live2DModel);
				// Keeps the blink value from before the motion runs, so it can be multiplied back
				// in after the motion overwrites the eye parameters.
				float EYE_OPEN = live2DModel.getParamFloat ("PARAM_EYE_L_OPEN");
		
				// Restarts the motion each time the queue finishes, so it loops.
				if (motionMgr.isFinished ()) {
						motionMgr.startMotion (motion, false);
				}
				motionMgr.updateParam (live2DModel);
		
				live2DModel.setParamFloat ("PARAM_EYE_L_OPEN", live2DModel.getParamFloat ("PARAM_EYE_L_OPEN") * EYE_OPEN);
				live2DModel.setParamFloat ("PARAM_EYE_R_OPEN", live2DModel.getParamFloat ("PARAM_EYE_R_OPEN") * EYE_OPEN);
		
		
				dragMgr.update ();
		
				float newWeight = 0;
				if (Input.touchCount > 0 || Input.GetMouseButton (0)) {
						newWeight = 1;
				}
		
				// Eases tmpWeight toward 1 while pressed and toward 0 when released, by 0.04 per
				// rendered frame, clamping at the target; a full change takes 25 frames.
				if (tmpWeight > newWeight) {
			
						tmpWeight -= weightV;
						if (tmpWeight < newWeight) {
								tmpWeight = newWeight;
						}
				} else if (tmpWeight < newWeight) {
						tmpWeight += weightV;
						if (tmpWeight > newWeight) {
								tmpWeight = newWeight;
						}
				}
		
		
				live2DModel.setParamFloat ("PARAM_ANGLE_X", dragMgr.getX () * 20, tmpWeight);
				live2DModel.setParamFloat ("PARAM_ANGLE_Y", dragMgr.getY () * 30, tmpWeight);			
				live2DModel.setParamFloat ("PARAM_ANGLE_Z", -dragMgr.getX () * 7, tmpWeight);
		
		if (chara == CHARA.SHIFCO) {
				live2DModel.setParamFloat ("PARAM_BODY_ANGLE_Z", dragMgr.getX () * 1.5f, tmpWeight);
		} else {
				live2DModel.setParamFloat ("PARAM_BODY_ANGLE_X", dragMgr.getX () * 6, tmpWeight);
		}
				live2DModel.setParamFloat ("PARAM_EYE_BALL_X", dragMgr.getX (), tmpWeight);
				live2DModel.setParamFloat ("PARAM_EYE_BALL_Y", dragMgr.getY () * 2, tmpWeight);
				live2DModel.setParamFloat ("PARAM_MOUTH_OPEN_Y", dragMgr.getY () * 1, tmpWeight);
				live2DModel.setParamFloat ("PARAM_EYE_L_OPEN", 1 * EYE_OPEN, tmpWeight);
				live2DModel.setParamFloat ("PARAM_EYE_R_OPEN", 1 * EYE_OPEN, tmpWeight);
				// These rest poses use the opposite weight, so bodyXRot and bodyZRot take over as
				// the drag weight fades to 0.
				live2DModel.setParamFloat ("PARAM_ANGLE_X", this.bodyXRot, 1 - tmpWeight);
				live2DModel.setParamFloat ("PARAM_BODY_ANGLE_X", this.bodyXRot, 1 - tmpWeight);
				live2DModel.setParamFloat ("PARAM_BODY_ANGLE_Z", bodyZRot, 1 - tmpWeight);
				
				
				
				// Time in seconds times 2π gives a breathing sine with a 3-second period, mapped
				// into 0..1.
				double timeMSec = UtSystem.getUserTimeMSec () / 1000.0;
				double t = (timeMSec) * 2 * System.Math.PI;			
				live2DModel.setParamFloat ("PARAM_BREATH", (float)(0.5 + 0.5 * System.Math.Sin (t / 3.0)));
				
		
				//
				// 物理演算で設定の上書き
				//
				if (physics != null) {
						physics.updateParam (live2DModel);
				}
		
				live2DModel.update ();
				live2DModel.draw ();
		}

}
