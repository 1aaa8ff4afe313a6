/*
 * Runs every Fade in the scene as one screen fade. Start collects the active Fade objects once and
 * hides their textures. Each FadeIn or FadeOut re-enables every texture, starts the same fade on
 * each, and runs the loading background the opposite way through LoadingManager. A completion
 * callback goes only to the first Fade, so it fires once. IsFinishedFade reports completion only
 * when every collected Fade is back to None.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PrideRia
{
public class FadeManager : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Default fade length in frames; with Fade's 1/frame step this is 30 Update calls.
    /// </summary>
    private const int FADE_FRAME = 30;

    private List<Fade> m_fadeObjList;

    private static FadeManager m_instance = null;

    void Awake()
    {
        Sys.Assert( m_instance == null, "FadeManager.Awake(), m_instance != null" );

        if( m_instance == null ) {
            m_instance = this;
        }
    }

    void Start()
    {
        m_fadeObjList = new List<Fade>();

        // Only Fade objects found when Start runs are controlled; ones created later are not
        // collected.
        Fade[] fadeObjList = UnityEngine.Object.FindObjectsOfType<Fade>();
        foreach( Fade fade in fadeObjList ) {
            m_fadeObjList.Add( fade );
            fade.gameObject.GetComponent<GUITexture>().enabled = false;
        }
    }

    public void FadeIn( int frame = FADE_FRAME )
    {
        Fade[] fadeObjList = m_fadeObjList.ToArray();
        foreach( Fade fade in fadeObjList ) {
            fade.gameObject.GetComponent<GUITexture>().enabled = true;
            fade.FadeIn( frame );
        }

        // A screen fade-in is paired with the loading background's fade-out, and FadeOut does the
        // reverse. LoadingManager must exist by then.
        LoadingManager.GetInstance().FadeOutLoadingBg( frame );
    }

    public void FadeOut( int frame = FADE_FRAME )
    {
        Fade[] fadeObjList = m_fadeObjList.ToArray();
        foreach( Fade fade in fadeObjList ) {
            fade.gameObject.GetComponent<GUITexture>().enabled = true;
            fade.FadeOut( frame );
        }

        LoadingManager.GetInstance().FadeInLoadingBg( frame );
    }

    public void FadeIn( Fade.OnFinished onFinished, int frame = FADE_FRAME )
    {
        int i = 0;
        Fade[] fadeObjList = m_fadeObjList.ToArray();
        foreach( Fade fade in fadeObjList ) {
            fade.gameObject.GetComponent<GUITexture>().enabled = true;
            // i is 0 only for the first Fade, so the callback is attached once and the rest get
            // null. If no Fade was collected, the callback never runs.
            fade.FadeIn( frame, ( i == 0 ) ? onFinished : null );
            ++i;
        }
        LoadingManager.GetInstance().FadeOutLoadingBg( frame );
    }

    public void FadeOut( Fade.OnFinished onFinished, int frame = FADE_FRAME )
    {
        int i = 0;
        Fade[] fadeObjList = m_fadeObjList.ToArray();
        foreach( Fade fade in fadeObjList ) {
            fade.gameObject.GetComponent<GUITexture>().enabled = true;
            fade.FadeOut( frame, ( i == 0 ) ? onFinished : null );
            ++i;
        }
        LoadingManager.GetInstance().FadeInLoadingBg( frame );
    }

    /// <summary>
    /// <para>フェードが終わったか問い合わせる</para>
    /// <para>終わったらtrueを返す</para>
    /// </summary>
    /// <returns></returns>
    public bool IsFinishedFade()
    {
        Fade[] fadeObjList = m_fadeObjList.ToArray();
        foreach( Fade fade in fadeObjList ) {
            if( fade.FadeState != Fade.enFade.None ) {
                return false;
            }
        }
        // An empty list counts as finished.
        return true;
    }

    public static FadeManager GetInstance()
    {
        // Null until Awake has run on some FadeManager.
        return m_instance;
    }
}
}
