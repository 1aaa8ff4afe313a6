/*
 * Drives a full-screen GUITexture fade by moving its colour's alpha one fixed step per Update.
 * FadeIn starts opaque and goes to clear; FadeOut starts clear and goes to opaque. The step is
 * 1/frame, so a fade lasts about the given number of frames. When a fade ends, the state returns
 * to None and a one-shot callback runs, either plain or with an argument, whichever SetFinished
 * stored last. A finished fade-in also disables the texture, while a finished fade-out leaves it
 * visible and opaque.
 */
namespace PrideRia
{

public class Fade : UnityEngine.MonoBehaviour
{
    public delegate void OnFinished();
    public delegate void OnFinishedArg( object arg );

    private UnityEngine.GUITexture m_guiTexture;
    private enFade m_enFade;
    private UnityEngine.Color m_color;
    private float m_addAlphaPerFrame;
    private OnFinished m_onFinished;
    private OnFinishedArg m_onFinishedArg;
    private object m_arg;

    public enum enFade
    {
        None,
        In,
        Out,
    };

    void Start()
    {
        // The texture starts as transparent black. SetBlack below changes only the stored colour,
        // which reaches the texture at the next FadeIn or FadeOut.
        m_color = new UnityEngine.Color();
        m_color.r = 0;
        m_color.g = 0;
        m_color.b = 0;
        m_color.a = 0;
        m_addAlphaPerFrame = 0;

        m_guiTexture = this.GetComponent<UnityEngine.GUITexture>();
        m_guiTexture.color = m_color;
        m_enFade = enFade.None;

        SetBlack();
        SetFinished( null );
    }

    void Update()
    {
        if( m_enFade == enFade.In ) {
            // フェード中だったらα値を減らしていく
            m_color.a -= m_addAlphaPerFrame;
            if( m_color.a <= 0 ) {
                // フェードイン終了
                m_color.a = 0;
                m_enFade = enFade.None;
                this.gameObject.GetComponent<UnityEngine.GUITexture>().enabled = false;  // 終わったからここで非表示にする。
                onFinished();
            }
            m_guiTexture.color = m_color;
        } else if( m_enFade == enFade.Out ) {
            // フェード中だったらα値を増やしていく
            m_color.a += m_addAlphaPerFrame;
            if( m_color.a >= 1.0f ) {
                // フェードアウト終了
                m_color.a = 1.0f;
                m_enFade = enFade.None;
                onFinished();
            }
            m_guiTexture.color = m_color;
        }
    }

    // In
    public void FadeIn( int frame, OnFinished onFinished )
    {
        // The fade starts first and the callback is stored right after. Both happen before the
        // next Update, so the callback is in place by the time the fade can finish.
        FadeIn( frame );
        SetFinished( onFinished );
    }

    // In
    public void FadeIn( int frame, object arg, OnFinishedArg onFinishedArg )
    {
        FadeIn( frame );
        SetFinished( arg, onFinishedArg );
    }

    // Out
    public void FadeOut( int frame, OnFinished onFinished )
    {
        FadeOut( frame );
        SetFinished( onFinished );
    }
    
    // Out
    public void FadeOut( int frame, object arg, OnFinishedArg onFinishedArg )
    {
        FadeOut( frame );
        SetFinished( arg, onFinishedArg );
    }

    // In
    public void FadeIn( int frame )
    {
        m_enFade = enFade.In;
        // Frame 30 gives a step of about 0.0333, so alpha falls from 1 to 0 over 30 Updates. Frame
        // 0 makes the step infinite, so the fade ends on the next Update.
        m_addAlphaPerFrame = 1.0f / (float)frame;
        m_color.a = 1.0f;
        m_guiTexture.color = m_color;
    }

    // Out
    public void FadeOut( int frame )
    {
        m_enFade = enFade.Out;
        m_addAlphaPerFrame = 1.0f / (float)frame;
        m_color.a = 0.0f;
        m_guiTexture.color = m_color;
    }

    /// <summary>
    /// Sets the colour for later fades. FadeIn and FadeOut overwrite alpha, so only r, g and b
    /// carry over; SetWhite works the same way.
    /// </summary>
    public void SetBlack()
    {
        m_color.r = 0.0f;
        m_color.g = 0.0f;
        m_color.b = 0.0f;
        m_color.a = 1.0f;
    }

    public void SetWhite()
    {
        m_color.r = 1.0f;
        m_color.g = 1.0f;
        m_color.b = 1.0f;
        m_color.a = 1.0f;
    }

    public void SetFinished( OnFinished onFinished )
    {
        // Storing one kind of callback clears the other, so at most one runs when a fade ends.
        m_onFinished = onFinished;
        m_onFinishedArg = null;
    }

    public void SetFinished( object arg, OnFinishedArg onFinishedArg )
    {
        m_arg = arg;
        m_onFinishedArg = onFinishedArg;
        m_onFinished = null;
    }

    private void onFinished()
    {
        OnFinished finished = m_onFinished;
        OnFinishedArg finishedArg = m_onFinishedArg;
        object arg = m_arg;

        // Callbacks are one-shot. They are cleared before firing, so a callback set from
        // inside the callback is kept.
        SetFinished( null );

        if( finished != null ) {
            finished();
        } else if( finishedArg != null ) {
            finishedArg( arg );
        }
    }

    /// <summary>
    /// None when no fade is running; FadeManager.IsFinishedFade relies on this.
    /// </summary>
    public enFade FadeState { get { return m_enFade; } }
}

}
