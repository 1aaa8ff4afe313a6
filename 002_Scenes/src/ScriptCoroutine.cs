/*
 * Runs callbacks after Unity coroutine delays on this MonoBehaviour. startCoroutine picks a
 * coroutine by CoroutineType and starts it with StartCoroutine. The Action overload handles the
 * one-frame, end-of-frame and timed waits, and the Func<bool, bool> overload handles the repeating
 * kind, which calls back every frame until the callback returns false. When an overload gets a
 * type it does not handle, an assertion reports it and nothing starts.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Coroutineを使い途中で処理を一時停止する処理を行うスクリプト
/// </summary>
public class ScriptCoroutine : MonoBehaviour
{
    // ===================================================================
    // ■　メンバー定義
    // -------------------------------------------------------------------

    /// <summary>
    /// コールチン実行タイプ
    /// </summary>
    public enum CoroutineType : int
    {
        kError = 0,        // エラー用
        kOnes = 1,         // 一フレームだけ処理
        kWFEF = 2,         // 描画終了後に処理
        kSeconds = 3,      // 指定秒数後に一度だけ実行
        kLoop = 4,         // trueである限り繰り返し処理
    };

    // ===================================================================
    // ■　メソッド
    // -------------------------------------------------------------------

    /// <summary>
    /// 更新直前の準備（アタッチされているオブジェクトがアクティブの時に一度だけ実行）
    /// </summary>
    void Awake()
    {
        // 処理なし
    }

    /// <summary>
    /// 初期化（アタッチされているオブジェクトがアクティブの時に一度だけ実行）
    /// </summary>
    void Start()
    {
        // 処理なし
    }

    //----------------------------------------------------------------

    /// <summary>
    /// フレームレートとシンクロして実行否かを毎フレームチェックし実行する
    /// </summary>
    void Update()
    {
        // 処理なし
    }
    /// <summary>
    /// １フレームだけ処理を行いコールバックを呼び出す
    /// </summary>
    public IEnumerator onesCoroutine(System.Action coroutine_)
    {
        // yield return 0 resumes on the next frame, so the callback runs one frame after
        // startCoroutine.
        yield return 0;     // 一フレーム処理を停止

        if (null != coroutine_)
        {
            coroutine_();
        }
    }

    /// <summary>
    /// 指定時間だけ処理を行いコールバックを呼び出す
    /// </summary>
    public IEnumerator waitForSecondsCoroutine(System.Action coroutine_, float seconds_)
    {
        // WaitForSeconds uses scaled time, so the delay stretches when Time.timeScale is below 1.
        yield return new WaitForSeconds(seconds_);     // 指定秒数（ｓｅｃ）分処理を停止

        if (null != coroutine_)
        {
            coroutine_();
        }
    }

    /// <summary>
    /// 描画終了後まで処理を行いコールバックを呼び出す
    /// </summary>
    public IEnumerator waitForEndOfFrameCoroutine(System.Action coroutine_)
    {
        // The callback runs after this frame's rendering, still within the same frame.
        yield return new WaitForEndOfFrame();     // Camera のレンダリングが完了するのを待つ

        if (null != coroutine_)
        {
            coroutine_();
        }
    }

    /// <summary>
    /// 条件によって繰り返し処理を行う
    /// </summary>
    public IEnumerator loopCoroutine(System.Func<bool, bool> coroutine_)
    {
        bool result = true;

        // The callback always receives true and ends the loop by returning false. With a null
        // callback, result never changes and the coroutine yields every frame until it is stopped.
        while (result)
        {
            if (null != coroutine_)
            {
                if (result)
                {
                    result = coroutine_(result);
                }
            }

            yield return 0;
        }
    }

    /// <summary>
    /// コールチン処理開始
    /// </summary>
    public bool startCoroutine(System.Action coroutine_, CoroutineType type_, float seconds_ = 0.0f)
    {
        // Returns true for every type, even when the default branch asserts; seconds_ is read only
        // for kSeconds.
        bool result = true;

        switch (type_)
        {
            // 一フレームだけ処理
            case CoroutineType.kOnes:
                this.StartCoroutine(onesCoroutine(coroutine_));

                break;


            // 描画終了後処理
            case CoroutineType.kWFEF:
                this.StartCoroutine(waitForEndOfFrameCoroutine(coroutine_));

                break;


            // 指定秒数後に一度だけ実行
            case CoroutineType.kSeconds:
                this.StartCoroutine(waitForSecondsCoroutine(coroutine_, seconds_));

                break;


            // kLoop and kError end up here, because this overload takes an Action and kLoop needs
            // the Func<bool, bool> overload.
            default:
                PrideRia.Sys.Assert(false, "Not Select Coroutine Type!");
                break;
        }

        return result;
    }

    /// <summary>
    /// コールチン処理開始
    /// </summary>
    public bool startCoroutine(System.Func<bool, bool> coroutine_, CoroutineType type_, float seconds_ = 0.0f)
    {
        // This overload starts only kLoop and never reads seconds_; like the other overload, it
        // returns true.
        bool result = true;

        switch (type_)
        {
            // trueである限り繰り返し処理
            case CoroutineType.kLoop:
                this.StartCoroutine(loopCoroutine(coroutine_));

                break;


            default:
                PrideRia.Sys.Assert(false, "Not Select Coroutine Type!");
                break;
        }

        return result;
    }

}
