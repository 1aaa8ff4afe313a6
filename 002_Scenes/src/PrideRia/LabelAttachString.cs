/*
 * Puts the string for StringId into this object's UILabel once StringManager can supply it. Until
 * then it polls every frame, and afterwards it disables itself so Update stops running.
 */
using UnityEngine;

namespace PrideRia
{

public class LabelAttachString : UnityEngine.MonoBehaviour
{
    public int StringId;

    private UILabel m_label;

    // Use this for initialization
    void Start ()
    {
        m_label = this.GetComponent<UILabel>();
        Sys.Assert( m_label != null, "ゲームオブジェクトにUILabelがアタッチされていないためLabelAttachStringが動作不能です" );
	}
	
	// Update is called once per frame
    void Update ()
    {
        StringManager stringMgr = StringManager.GetInstance();

        if( stringMgr != null ) {

            // StringId serves both as the category to check and as the key for the string lookup.
            if( stringMgr.IsExistCategory( (uint)StringId ) ) {
                
                m_label.text = stringMgr.getString( (uint)StringId );

                this.enabled = false;
            }
        }
    }

    void OnDestroy()
    {
        m_label = null;
    }
}

}
