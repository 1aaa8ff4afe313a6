/*
 * Keeps a registry of open dialogs keyed by integer handle, and creates each dialog from a box or
 * belt prefab placed under one of nine anchor transforms found below UIRootForDialog. CreateDialog
 * returns a handle, and AddTextPart, Close and the positioning methods use that handle to look the
 * dialog up in the shared dictionary. OpenComErrDialog gets the box type and texts from a
 * registered callback, then links the dialog's close to the return-to-title, jump-URL or timeout
 * callback. Those setters must therefore be called before an error arrives. GetInstance returns
 * the manager once Awake has run.
 */
namespace PrideRia
{

/// <summary>
/// <para>ダイアログを管理するために必要なクラスです</para>
/// <para>当クラスは実際のダイアログやアニメーションの管理を行うものではありません</para>
/// <para>使用する場合はこれを直接扱うのではなく、Convenienceを使用してください</para>
/// </summary>
public class DialogManager : UnityEngine.MonoBehaviour
{

    #region Members
  
    /// <summary>
    /// Filled in by the callback registered through SetErrDialogSetting: for the given error code
    /// and type it must set the box type index and the title and body strings that OpenComErrDialog
    /// shows.
    /// </summary>
    public delegate void delegateErrDialogSetting( int errCode, PrideRia.NetworkDefine.ErrorType errType, 
        out int dialogBoxType, out string titleStr, out string mainStr );

    /// <summary>
    /// Every created dialog, keyed by its Handle. Entries are added in CreateDialog and removed
    /// only through RemoveDialogInDictionaryDialog or OnDestroy.
    /// </summary>
    System.Collections.Generic.Dictionary<int, DialogBase> m_dictionaryDialog;

    /// <summary>
    /// Prefabs cloned by CreateDialog for Box and Belt dialogs.
    /// </summary>
    public DialogBox DialogBoxPrefab;
    public DialogBelt DialogBeltPrefab;
   
    public UnityEngine.GameObject UIRootForDialog;
    /// <summary>
    /// Indexed by enAnchor and filled in Start, so anchor-based placement and CreateDialog's
    /// parenting work only after Start has run.
    /// </summary>
    UnityEngine.Transform[] m_anchorAry;

    /// <summary>
    /// Builds the label objects that AddTextPart attaches as title or body.
    /// </summary>
    public DialogPartText PartText;

    delegateErrDialogSetting m_errDialogSetting;

    PrideRia.DelegateMethodType.DelegateCallback_NoReturnArg0 m_onReturnToTitle;
    PrideRia.DelegateMethodType.DelegateCallback_ReturnObjectArg0 m_getJumpUrl;
    PrideRia.DelegateMethodType.DelegateCallback_NoReturnArg0 m_onCloseTimeOutDialog;

    /// <summary>
    /// Handle of the most recent communication error dialog. CloseComErrDialog acts on whatever
    /// this points to, so opening a second error dialog replaces the tracked one.
    /// </summary>
    int m_comErrDialogHandle;

    /// <summary>
    /// Scratch vector reused by SetPosRelative to build the new local position.
    /// </summary>
    UnityEngine.Vector3 m_tmpPos;

    private static DialogManager m_instance = null;

    #endregion

    #region enum

    public enum enAnchor
    {
        LeftTop,
        Top,
        RightTop,
        Left,
        Center,
        Right,
        LeftBottom,
        Bottom,
        RightBottom,

        /// <summary>
        /// Number of real anchors, used as the array size; it is not a position.
        /// </summary>
        Max
    }

    #endregion

    #region Unity MonoBehaviour

    /// <summary>
    /// 初期化処理
    /// </summary>
    void Awake()
    {
        // A second DialogManager only trips the assert: the first stays as the instance, while the
        // second still initialises its own fields.
        Sys.Assert( m_instance == null, "DialogManager.Awake(), m_instance is not null!");

        if( m_instance == null ) {
            m_instance = this;
        }

        // オブジェクトの用意
        m_anchorAry = new UnityEngine.Transform[(int)enAnchor.Max];

        m_dictionaryDialog = new System.Collections.Generic.Dictionary<int, DialogBase>();

        m_comErrDialogHandle = 0;

        m_tmpPos = UnityEngine.Vector3.zero;
    }


    // Use this for initialization
    void Start ()
    {
        UnityEngine.GameObject anchorObj = null;

        // Each anchor is found by its child name anywhere below UIRootForDialog and stored in the
        // slot of the matching enAnchor value.
        Convenience.GetChildObjectAtNameRecursive( "AnchorLeftTop", UIRootForDialog, out anchorObj );
        m_anchorAry[(int)enAnchor.LeftTop] = anchorObj.transform;
        Convenience.GetChildObjectAtNameRecursive( "AnchorTop", UIRootForDialog, out anchorObj );
        m_anchorAry[(int)enAnchor.Top] = anchorObj.transform;
        Convenience.GetChildObjectAtNameRecursive( "AnchorRightTop", UIRootForDialog, out anchorObj );
        m_anchorAry[(int)enAnchor.RightTop] = anchorObj.transform;
        Convenience.GetChildObjectAtNameRecursive( "AnchorLeft", UIRootForDialog, out anchorObj );
        m_anchorAry[(int)enAnchor.Left] = anchorObj.transform;
        Convenience.GetChildObjectAtNameRecursive( "AnchorCenter", UIRootForDialog, out anchorObj );
        m_anchorAry[(int)enAnchor.Center] = anchorObj.transform;
        Convenience.GetChildObjectAtNameRecursive( "AnchorRight", UIRootForDialog, out anchorObj );
        m_anchorAry[(int)enAnchor.Right] = anchorObj.transform;
        Convenience.GetChildObjectAtNameRecursive( "AnchorLeftBottom", UIRootForDialog, out anchorObj );
        m_anchorAry[(int)enAnchor.LeftBottom] = anchorObj.transform;
        Convenience.GetChildObjectAtNameRecursive( "AnchorBottom", UIRootForDialog, out anchorObj );
        m_anchorAry[(int)enAnchor.Bottom] = anchorObj.transform;
        Convenience.GetChildObjectAtNameRecursive( "AnchorRightBottom", UIRootForDialog, out anchorObj );
        m_anchorAry[(int)enAnchor.RightBottom] = anchorObj.transform;
    }
    // Update is called once per frame
    void Update ()
    {
    }

    /// <summary>
    /// <para>クラス破棄時処理</para>
    /// </summary>
    void OnDestroy()
    {
        // Empties the registry when the manager goes away; the dialog objects themselves are not
        // destroyed here.
        m_dictionaryDialog.Clear();
        m_dictionaryDialog = null;
    }

    #endregion

    #region public method

    /// <summary>
    /// ハンドルを指定することでダイアログを取得します
    /// </summary>
    /// <param name="handle"></param>
    /// <param name="dialog"></param>
    /// <returns></returns>
    public bool GetDialogByHandle( int handle, out DialogBase dialog )
    {
        // Returns false, with dialog set to null, when the handle is unknown.
        return m_dictionaryDialog.TryGetValue( handle, out dialog );
    }

    /// <summary>
    /// Same lookup, but returns null instead of a flag when the handle is unknown.
    /// </summary>
    public DialogBase GetDialogByHandle( int handle )
    {
        DialogBase dialog;
        if( m_dictionaryDialog.TryGetValue( handle, out dialog ) ) {
            return dialog;
        }
        return null;
    }

    /// <summary>
    /// ダイアログ管理リストからデータを削除します
    /// </summary>
    /// <param name="handle"></param>
    /// <returns></returns>
    public bool RemoveDialogInDictionaryDialog( int handle )
    {
        // Only drops the registry entry and leaves the dialog object as it is; returns false when
        // the handle was not registered.
        return m_dictionaryDialog.Remove( handle );
    }

    /// <summary>
    /// ダイアログを作成します
    /// </summary>
    /// <param name="dialogType"></param>
    /// <param name="settingParam"></param>
    /// <returns></returns>
    public int CreateDialog( DialogBase.enDialogType dialogType,
                                    DialogBase.DialogBaseSettingParams settingParams,
                                    string urlOnOpenWebView = null )
    {
        DialogBase createCtrl = null;

        UnityEngine.GameObject createObj = null;
        // Picks which prefab to clone. The clone is activated right away, even if the prefab is
        // stored inactive.
        switch( dialogType )
        {
            case DialogBase.enDialogType.Box:
                createObj = (UnityEngine.GameObject)UnityEngine.Object.Instantiate( DialogBoxPrefab.gameObject );
                break;
            case DialogBase.enDialogType.Belt:
                createObj = (UnityEngine.GameObject)UnityEngine.Object.Instantiate( DialogBeltPrefab.gameObject );
                break;
        }
        createCtrl = createObj.GetComponent<DialogBase>();
        createCtrl.gameObject.SetActive( true );

        // ハンドルを生成 追加済みならしなおして追加
        while( true ) {
            // Dictionary.Add throws ArgumentException on a duplicate key, so the loop asks the
            // dialog for a new handle and retries until the key is free. The handle returned to
            // the caller is the one finally stored.
            try {
                m_dictionaryDialog.Add( createCtrl.Handle, createCtrl );
                break;
            } catch( System.ArgumentException ) {
                createCtrl.MakeHandle();
            }
        }

        // 他のダイアログが持っている深度が一番高い値以上になるよう設定
        createCtrl.MaxDepthOtherDialog = this.GetMaxDepthValueForCurrentDialog();

        // 設定情報の注入
        createCtrl.SetSettingParams( settingParams );

        // 親設定
        createCtrl.transform.parent = m_anchorAry[(int)DialogManager.enAnchor.Center];
        // 位置はローカルゼロに
        Convenience.InitTransform( createCtrl.transform );

        // URLによるオープンが要求されているなら実行
        if( urlOnOpenWebView != null && dialogType == DialogBase.enDialogType.Box ) {
            ( (DialogBox) createCtrl ).SetWebView( urlOnOpenWebView );
        }

        // By this point the dialog is registered and its MaxDepthOtherDialog comes from a registry
        // scan that already includes the new dialog. It sits at local zero under the Center
        // anchor, and it gets a web view only if a URL was given for a Box dialog.
        return createCtrl.Handle;
    }

    /// <summary>
    /// 現在開いてるダイアログの中で、一番深度の高い値を取得します
    /// </summary>
    /// <returns></returns>
    int GetMaxDepthValueForCurrentDialog()
    {
        // Starts from 0, so an empty registry, or one holding only negative depths, gives 0. For
        // example, depths 3, 10 and 7 give 10.
        int retVal = 0;
        System.Collections.Generic.Dictionary<int, DialogBase>.Enumerator itr = m_dictionaryDialog.GetEnumerator();
        while( itr.MoveNext() ) {
            int nDepth = itr.Current.Value.MaxDepth;
            if( retVal < nDepth ) {
                retVal = nDepth;
            }
        }
        return retVal;
    }

    /// <summary>
    /// 現在生成されているダイアログの数を取得します
    /// </summary>
    /// <returns></returns>
    public int GetDialogCount()
    {
        return m_dictionaryDialog.Count;
    }

    /// <summary>
    /// 通信エラーダイアログを開きます
    /// </summary>
    /// <param name="errCode"></param>
    /// <param name="errType"></param>
    public void OpenComErrDialog( int errCode, PrideRia.NetworkDefine.ErrorType errType )
    {
        Sys.Log( "Error Code:" + errCode );

        // ダイアログボックスは結構使いまわしの効かない設定が多いので１つしか整備していない
        DialogBase.enDialogType dialogType = PrideRia.DialogBase.enDialogType.Box;

        // ダイアログボックスの 種類 ( idle.mini ... idle.maxi )
        // ここではデリゲートで設定を取得
        int boxTypeIndex = 1;
        // ボタンの種類
        DialogBox.enButtonType enBtnType = DialogBox.enButtonType.Ok;

        string boxTitle = null;
        string boxBody = null;

        System.Collections.Generic.List<PrideRia.DelegateMethodType.DelegateCallback_NoReturnArg0> comErrBtnEventList = null;

        // Becomes the dialog's ClosedEvent; which callback is used depends on the error type
        // below.
        PrideRia.DelegateMethodType.DelegateCallback_NoReturnArg0 comErrClosedEvent = null;

        // ダイアログの生成セッテイング
        DialogBox.DialogBoxSettingParams dlgCreateParams = new DialogBox.DialogBoxSettingParams();

        // Only OpenURL, ReturnToTitle and TimeOut produce a dialog here, each with its own
        // ClosedEvent. OK and Other are logged and left for the caller to handle.
        switch( errType )
        {
            case NetworkDefine.ErrorType.OK:
                Sys.LogWarning( "この ErrorType は個別に対応すべきものです。OpenComErrDialogでは処理しません" );
                return;

            case NetworkDefine.ErrorType.OpenURL:
                comErrBtnEventList = new System.Collections.Generic.List<PrideRia.DelegateMethodType.DelegateCallback_NoReturnArg0>();
                comErrClosedEvent = OpenURL;
                comErrBtnEventList.Add( CloseComErrDialog );
                break;

            case NetworkDefine.ErrorType.ReturnToTitle:
                comErrBtnEventList = new System.Collections.Generic.List<PrideRia.DelegateMethodType.DelegateCallback_NoReturnArg0>();
                comErrClosedEvent = ReturnToTitle;
                comErrBtnEventList.Add( CloseComErrDialog );
                break;

            case NetworkDefine.ErrorType.TimeOut:
                comErrBtnEventList = new System.Collections.Generic.List<PrideRia.DelegateMethodType.DelegateCallback_NoReturnArg0>();
                comErrClosedEvent = CloseTimeOutWindow;
                comErrBtnEventList.Add( CloseComErrDialog );
                break;

            case NetworkDefine.ErrorType.Other:
                Sys.LogWarning( "この ErrorType は個別に対応すべきものです。OpenComErrDialogでは処理しません" );
                return;
        }

        // SetErrDialogSetting must have been called first. The callback replaces the default box
        // type index 1 and supplies the title and body.
        Sys.Assert( m_errDialogSetting != null, "通信エラーダイアログの設定デリゲートが未登録です！ SetErrDialogSettingメソッドで登録してください" );
        m_errDialogSetting( errCode, errType, out boxTypeIndex, out boxTitle, out boxBody );

        dlgCreateParams.DialogBoxTypeIndex = boxTypeIndex;
        dlgCreateParams.ButtonType = enBtnType;
        // The lambda captures createdHandle as a variable, so the value assigned after
        // CreateDialog returns is the one the button uses when pressed. At creation time it is
        // still 0.
        int createdHandle = 0;
        dlgCreateParams.ButtonEvent = new System.Collections.Generic.List<PrideRia.DelegateMethodType.DelegateCallback_NoReturnArg0>() {
            () => { this.Close( createdHandle ); }
        };
        dlgCreateParams.ClosedEvent = comErrClosedEvent;
        m_comErrDialogHandle = this.CreateDialog( dialogType, dlgCreateParams, null );
        createdHandle = m_comErrDialogHandle;

        DialogBase dialog = null;
        GetDialogByHandle( m_comErrDialogHandle, out dialog );

        // Body style index into PartText.LabelParams: 2 when the callback chose box type 1,
        // otherwise 0. The title always uses index 4.
        int bodyIndex = 0;
        if( boxTypeIndex == 1 ) {
            bodyIndex = 2;
        }

        AddTextPart( m_comErrDialogHandle, bodyIndex, boxBody, false );

        AddTextPart( m_comErrDialogHandle, 4, boxTitle, true );

        // ボタンパーツのリソース解放
        comErrBtnEventList.Clear();
        comErrBtnEventList = null;
    }

    /// <summary>
    /// URLを開きます。
    /// </summary>
    private void OpenURL()
    {
        Sys.Log( "指定されたURLへ移動します。URL情報が空ならハングします" );
        Sys.Assert( m_getJumpUrl != null, "特定のURLへジャンプする機能が未設定です" );

        // Runs as the error dialog's ClosedEvent. The URL comes from the callback set with
        // SetGetOpenUrl, and its object result is cast to string.
        string jumpUrl = (string)m_getJumpUrl();
        UnityEngine.Application.OpenURL( jumpUrl );
    }

    private void ReturnToTitle()
    {
        // Forwards to the callback from SetOnReturnToTitle, which must be registered before a
        // ReturnToTitle error dialog closes.
        m_onReturnToTitle();
    }

    /// <summary>
    /// タイムアウトウィンドウを閉じる
    /// </summary>
    private void CloseTimeOutWindow()
    {
        // Forwards to the callback from SetOnCloseTimeOutDialog, which must be registered before a
        // TimeOut error dialog closes.
        m_onCloseTimeOutDialog();
    }

    /// <summary>
    /// 通信エラーダイアログを閉じます
    /// </summary>
    public void CloseComErrDialog()
    {
        // Precondition: the tracked handle must still be in the registry when this runs.
        DialogBase dialog;
        GetDialogByHandle( m_comErrDialogHandle, out dialog );
        dialog.Close();
    }

    /// <summary>
    /// 通信エラーダイアログ表示のための処理を登録します
    /// デリゲート機能を使用して設定内容を取得させて使用しています
    /// </summary>
    /// <param name="errDialogSetting"></param>
    public void SetErrDialogSetting( delegateErrDialogSetting errDialogSetting )
    {
        // The stored callback is used by every later OpenComErrDialog call; calling this again
        // replaces it.
        m_errDialogSetting = errDialogSetting;
    }

    public void SetOnReturnToTitle( PrideRia.DelegateMethodType.DelegateCallback_NoReturnArg0 onReturnToTitle )
    {
        m_onReturnToTitle = onReturnToTitle;
    }

    public void SetGetOpenUrl( PrideRia.DelegateMethodType.DelegateCallback_ReturnObjectArg0 getJumpUrl )
    {
        m_getJumpUrl = getJumpUrl;
    }

    public void SetOnCloseTimeOutDialog( PrideRia.DelegateMethodType.DelegateCallback_NoReturnArg0 dlgt )
    {
        m_onCloseTimeOutDialog = dlgt;
    }

    /// <summary>
    /// 指定ダイアログにテキストパーツを登録する
    /// </summary>
    /// <param name="dialogHandle"></param>
    /// <param name="textTypeIndex">DialogPartText.LabelParams 内のインデックス</param>
    /// <param name="text"></param>
    /// <param name="isTitle"></param>
    public void AddTextPart( int dialogHandle, int textTypeIndex, string text, bool isTitle = false )
    {
        DialogBase diag;
        GetDialogByHandle( dialogHandle, out diag );

        UnityEngine.GameObject textPart;
        // Builds a label from the preset PartText.LabelParams[textTypeIndex] holding the given
        // text.
        PartText.MakeTextPart( diag, textTypeIndex, text, out textPart );

        // Attaching a title casts to DialogBox, so the dialog must be a Box. A body works with any
        // DialogBase.
        if( isTitle ) {
            ( (DialogBox) diag ).SetTitle( textPart );
        } else {
            diag.SetBody( textPart );
        }
    }

    /// <summary>
    /// 指定のダイアログを閉じます
    /// </summary>
    /// <param name="dialogHandle"></param>
    /// <returns>ダイアログの発見に失敗したらfalseを返します</returns>
    public bool Close( int dialogHandle )
    {
        // Closing is left to the dialog itself, and the registry entry stays in place. Returns
        // false when the handle is unknown.
        DialogBase diag;
        bool getRet = GetDialogByHandle( dialogHandle, out diag );
        if( getRet ) {
            diag.Close();
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// 最後に保存したダイアログのハンドルを取得します（使用例：デバッグ中）
    /// ダイアログID生成の仕様が変わると、エラーが起こるのでデバッグ用と思っていてくだされば幸いです
    /// </summary>
    /// <param name="handle"></param>
    /// <returns></returns>
    public bool GetLatestDialogHandle( out int handle )
    {
        // Walks every value and keeps the last one the enumeration yields. With an empty registry,
        // handle is 0 and the result is false.
        DialogBase diag = null;
        System.Collections.Generic.Dictionary<int, DialogBase>.ValueCollection.Enumerator itr = m_dictionaryDialog.Values.GetEnumerator();
        while( itr.MoveNext() ) {
            diag = itr.Current;
        }
        if( diag != null ) {
            handle = diag.Handle;
            return true;
        }
        handle = 0;
        return false;
    }

    /// <summary>
    /// 指定アンカの位置へ移動
    /// </summary>
    /// <param name="dialogHandle"></param>
    /// <param name="targetAnchor"></param>
    public void SetPosAnchor( int dialogHandle, enAnchor targetAnchor )
    {
        // Copies the anchor's local position, not its world position, into the dialog's local
        // position. The handle must be registered.
        DialogBase diag = this.GetDialogByHandle( dialogHandle );
        diag.transform.localPosition =  m_anchorAry[(int)targetAnchor].localPosition;
    }

    /// <summary>
    /// 指定位置を 相対指示
    /// </summary>
    /// <param name="dialogHandle"></param>
    /// <param name="x"></param>
    /// <param name="y"></param>
    public void SetPosRelative( int dialogHandle, int x, int y )
    {
        DialogBase diag = this.GetDialogByHandle( dialogHandle );
        UnityEngine.Transform targetTransform = diag.transform;
        // Adds the offsets to the current local position and resets z. For example, (10, 20, 5)
        // moved by x=3, y=-4 becomes (13, 16, 0).
        m_tmpPos.x = targetTransform.localPosition.x + x;
        m_tmpPos.y = targetTransform.localPosition.y + y;
        m_tmpPos.z = 0;
        targetTransform.localPosition = m_tmpPos;
    }

    public static DialogManager GetInstance()
    {
        // Null until some DialogManager has run Awake.
        return m_instance;
    }

    #endregion
}
}
