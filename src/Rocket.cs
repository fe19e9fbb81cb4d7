/*
 * Turns thrust on and off for one rocket each frame from a keyboard key and on-screen BoolHolder
 * buttons. saveData.lrReversal chooses which key and button set is read. Update sets
 * isEnableBoost, toggles the particle emission and keeps the sound effect looping. FixedUpdate
 * reads the flag and applies the force to the parent's Rigidbody2D.
 */
using UnityEngine;

/// <summary>
/// ロケット開閉で動作変化する処理
/// 詳細にはパーティクルのオンオフ、実際のプレイヤーへの力を加える処理
/// </summary>
public class Rocket : MonoBehaviour {

    /// <summary>
    /// 暴走化フラグ
    /// </summary>
    public bool isEnableBoost = false;

    /// <summary>
    /// 暴走化させるボタン(開放系)
    /// </summary>
    public KeyCode inputKey = KeyCode.RightArrow;

    /// <summary>
    /// 反転時暴走化させるボタン(開放系)
    /// </summary>
    public KeyCode inputKeyRL = KeyCode.LeftArrow;

    /// <summary>
    /// 攻撃系炎用パーティクル
    /// </summary>
    public ParticleSystem boostParticle;

    /// <summary>
    /// 開閉時のSE
    /// </summary>
    public SE se = SE.NoSound;

    /// <summary>
    /// Forces thrust on regardless of input.
    /// </summary>
    public bool isForceBoost = false;

    /// <summary>
    /// 暴走化時に実際にプレイヤーにかける力
    /// </summary>
    public float boostPower = 1.0f;

    /// <summary>
    /// 親オブジェクトの物理ボディ
    /// </summary>
    public Rigidbody2D parentRb2D;

    /// <summary>
    /// GUIボタンへの参照
    /// </summary>
    public BoolHolder[] guiButtons;

    /// <summary>
    /// GUIボタンへの参照(反転時)
    /// </summary>
    public BoolHolder[] guiButtonsRL;

    /// <summary>
    /// ボタン入力文字
    /// </summary>
    public string inputString;

    /// <summary>
    /// 反転時ボタン入力文字
    /// </summary>
    public string inputStringRL;

    /// <summary>
    /// セーブクラス
    /// </summary>
    private SaveData saveData;


    /// <summary>
    /// 初期化
    /// </summary>
    void Start () {

        if (!parentRb2D)
        {
            // Falls back to the direct parent's Rigidbody2D, which FixedUpdate pushes.
            parentRb2D = transform.parent.GetComponent<Rigidbody2D>();
        }
        // Update reads lrReversal from this object on every frame.
        saveData = GameParam.GetSaveData();

    }
	
  
    /// <summary>
    /// フレーム毎処理
    /// </summary>
    void Update () {

        bool usedBoostButton = false;
        // A value of 0 reads inputKeyRL and guiButtonsRL; any other value reads inputKey and
        // guiButtons.
        if (saveData.lrReversal == 0)
        {
            usedBoostButton = Input.GetKey(inputKeyRL);

            foreach (BoolHolder guiButton in guiButtonsRL)
            {
                if (guiButton != null)
                {
                    // The values are ORed, so the key or any one held button is enough; null slots
                    // are skipped.
                    usedBoostButton = usedBoostButton || guiButton.isDown;
                }
            }
        }
        else
        {
            usedBoostButton = Input.GetKey(inputKey);

            foreach (BoolHolder guiButton in guiButtons)
            {
                if (guiButton != null)
                {
                    usedBoostButton = usedBoostButton || guiButton.isDown;
                }
            }
        }

        if (usedBoostButton || isForceBoost)
        {
            isEnableBoost = true;
        }
        else
        {
            isEnableBoost = false;
        }

        // パーティクル関係
        if (boostParticle != null)
        {
            // Emission is switched rather than the system stopped, so particles already emitted
            // live out their lifetime.
            boostParticle.enableEmission = isEnableBoost;
        }

        // 開閉中は音を鳴らすように
        if (isEnableBoost)
        {
            // Called on each frame that boost is on.
            SoundManager.Instance.PlaySECountinue(se);
        }
    }

    /// <summary>
    /// 物理計算処理
    /// </summary>
    void FixedUpdate()
    {
        // 入力があった場合には物体を加速させる
        if (isEnableBoost && parentRb2D != null)
        {
            // The force points along the parent's up axis but is applied at this rocket's
            // position, so an off-center rocket also turns the body.
            parentRb2D.AddForceAtPosition(parentRb2D.transform.up * boostPower, transform.position);
        }
    }


}
