/*
 * Tracks the first touch for other code. Each Update records the current and previous touch
 * position and how many frames in a row a touch has lasted. The static helpers query Input
 * directly and need no instance. TouchPosition, TouchPositionPrev and IsContinuingTouch read state
 * refreshed once per frame, so their values depend on whether the reader runs before or after this
 * component's Update.
 */
using UnityEngine;

namespace PrideRia
{

public class InputAssist : MonoBehaviour
{
    /// <summary>
    /// タッチされている座標
    /// </summary>
    private Vector3 m_touchPos;
    /// <summary>
    /// Position from the previous Update; zero if that frame had no touch.
    /// </summary>
    private Vector3 m_touchPosPrev;

    /// <summary>
    /// タッチしていたFrame数
    /// </summary>
    private int m_touchingFrameCount;

    /// <summary>
    /// InputAssistのインスタンス
    /// </summary>
    private static InputAssist m_instance = null;

    /// <summary>
    /// コンポーネント初期化時実行メソッド
    /// </summary>
    private void Awake()
    {
        // A second instance only trips the assert; the first stays as the instance.
        Sys.Assert( m_instance == null, "MahjongInput.Awake(), m_instance != null" );

        // インスタンスの生成
        if( m_instance == null ) {
            m_instance = this;

            // 初期化
            m_touchingFrameCount = 0;
            m_touchPos = new Vector3( 0, 0, 0 );
            m_touchPosPrev = new Vector3( 0, 0, 0 );
        }
    }

    /// <summary>
    /// 毎フレームごとに実行されるメソッド
    /// </summary>
    private void Update()
    {
        // 前フレームの座標を保管する
        m_touchPosPrev = m_touchPos;

        // タッチ検知が行われているか調べる
        if( IsTouchScreen() )
        {
            // タッチ座標の取得
            m_touchPos = GetTouchPosition();
            // Counts consecutive touched frames: a touch held for three frames gives 3, and one
            // frame without a touch resets it to 0.
            ++m_touchingFrameCount;
        }
        else {
            // タッチされていないときの値を代入しておく
            m_touchPos = Vector3.zero;
            // Zero marks "no touch", so on the first touched frame TouchPositionPrev is zero.
            m_touchingFrameCount = 0;
        }
    }

    /// <summary>
    /// InputAssistインスタンスを返すメソッド
    /// </summary>
    /// <returns>InputAssistのインスタンス</returns>
    public static InputAssist GetInstance()
    {
        return m_instance;
    }

    #region プロパティ

    /// <summary>
    /// タッチされている座標を取得する
    /// </summary>
    public Vector3 TouchPosition
    {
        get { return m_touchPos; }
    }

    /// <summary>
    /// 前フレームでタッチされていた座標を取得する
    /// </summary>
    public Vector3 TouchPositionPrev
    {
        get { return m_touchPosPrev; }
    }

    #endregion

    #region publicメソッド

    /// <summary>
    /// 現在タッチされていればtrue
    /// </summary>
    /// <returns>タッチされてればtrue</returns>
    public static bool IsTouchScreen()
    {
        bool ret = Input.touchCount > 0;
        return ret;
    }

    /// <summary>
    /// 現在指が画面から離されていればtrueを返す
    /// </summary>
    /// <returns>離されていればtrue</returns>
    public static bool IsTouchReleaseScreen()
    {
        if( IsTouchScreen() == false ) {
            return false;
        }
        // Only the first touch is checked, so another finger lifting is not reported.
        return Input.GetTouch( 0 ).phase == TouchPhase.Ended;
    }
    /// <summary>
    /// 指がタッチし始めたことを判定する
    /// </summary>
    /// <returns>しはじめたらtrue</returns>
    public static bool IsTouchScreenBegin()
    {
        if( IsTouchScreen() == false ) {
            return false;
        }
        return Input.GetTouch( 0 ).phase == TouchPhase.Began;
    }

    /// <summary>
    /// 現在押されているタッチ座標を返す
    /// </summary>
    /// <returns>タッチ座標</returns>
    public static Vector3 GetTouchPosition()
    {
        // Requires at least one touch, so callers check IsTouchScreen first, as Update does. The
        // 2D position converts to a Vector3 with z set to 0.
        return Input.GetTouch( 0 ).position;
    }

    /// <summary>
    /// 現在タッチされていて、前のFrameもタッチされていたらtrue
    /// </summary>
    /// <returns></returns>
    public bool IsContinuingTouch()
    {
        // Greater than 1 means this frame and the previous one were both touched; on the first
        // touched frame this is false.
        return m_touchingFrameCount > 1;
    }

    #endregion

}
}
