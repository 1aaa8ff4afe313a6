/*
 * Creates box or belt dialogs from prefabs, keeps each one in a dictionary under an integer
 * handle, and lets other code find, move, fill with text and close them by that handle. Awake sets
 * the static instance and the empty stores. Start finds the nine anchor transforms that
 * CreateDialog and SetPosAnchor read, so dialogs should be created only after Start has run.
 * OpenComErrDialog builds a one-button network error dialog whose text comes from the delegate
 * given to SetErrDialogSetting. Its button and close actions use the callbacks given to the other
 * Set methods. Labels come from PartText and are attached as the dialog's title or body.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PrideRia;

namespace PrideRia
{
    public class AdvancedDialogManager : MonoBehaviour
    {
        /// <summary>
        /// Nine positions in a 3x3 grid, row by row from the top left; Max equals 9 and sets the
        /// size of m_anchorAry.
        /// </summary>
        public enum enAnchor
        {
            LeftTop = 0, Top, RightTop,
            Left, Center, Right,
            LeftBottom, Bottom, RightBottom,

            Max
        }

        /// <summary>
        /// Given the error code and type, fills in the dialog box type index and the title and body
        /// strings; OpenComErrDialog calls it once per error dialog.
        /// </summary>
        public delegate void delegateErrDialogSetting(int errCode, PrideRia.NetworkDefine.ErrorType errType, out int dialogBoxType, out string titleStr, out string mainStr);

        /// <summary>
        /// Keyed by AdvancedDialogBase.Handle; CreateDialog adds entries,
        /// RemoveDialogInDictionaryDialog removes them, and the depth and latest-handle lookups
        /// walk all entries.
        /// </summary>
        private Dictionary<int, AdvancedDialogBase> m_dictionaryDialog = null;
        public AdvancedDialogBox DialogBoxPrefab = null;
        public AdvancedDialogBelt DialogBeltPrefab = null;
        /// <summary>
        /// Start searches this object's hierarchy, by name, for the nine anchor children.
        /// </summary>
        public GameObject UIRootForDialog = null;
        /// <summary>
        /// Indexed by (int)enAnchor.
        /// </summary>
        private Transform[] m_anchorAry = null;
        public AdvancedDialogPartText PartText = null;
        private delegateErrDialogSetting m_errDialogSetting = null;
        private PrideRia.DelegateMethodType.DelegateCallback_NoReturnArg0 m_onReturnToTitle = null;
        private PrideRia.DelegateMethodType.DelegateCallback_ReturnObjectArg0 m_getJumpUrl = null;
        private PrideRia.DelegateMethodType.DelegateCallback_NoReturnArg0 m_onCloseTimeOutDialog = null;

        /// <summary>
        /// Only the most recent error dialog is tracked; each OpenComErrDialog call overwrites it,
        /// and CloseComErrDialog closes whichever dialog it points to.
        /// </summary>
        private int m_comErrDialogHandle = 0;
        /// <summary>
        /// Scratch vector that SetPosRelative reuses to write localPosition.
        /// </summary>
        private Vector3 m_tmpPos = Vector3.zero;

        private void Awake()
        {
            // A second manager fails the assert and does not replace the first, but it still sets
            // up its own fields below.
            Sys.Assert(m_instance == null, "AdvancedDialogManager.Awake(), m_instance is not null!");
            if (m_instance == null)
            {
                m_instance = this;
            }

            m_anchorAry = new Transform[(int)enAnchor.Max];
            m_dictionaryDialog = new Dictionary<int, AdvancedDialogBase>();
            m_comErrDialogHandle = 0;
            m_tmpPos = Vector3.zero;
        }

        private void Start()
        {
            GameObject anchorObj = null;

            // Each named anchor must exist under UIRootForDialog, because the found object's
            // transform is read straight away.
            Convenience.GetChildObjectAtNameRecursive("AnchorLeftTop", UIRootForDialog, out anchorObj);
            m_anchorAry[(int)enAnchor.LeftTop] = anchorObj.transform;
            Convenience.GetChildObjectAtNameRecursive("AnchorTop", UIRootForDialog, out anchorObj);
            m_anchorAry[(int)enAnchor.Top] = anchorObj.transform;
            Convenience.GetChildObjectAtNameRecursive("AnchorRightTop", UIRootForDialog, out anchorObj);
            m_anchorAry[(int)enAnchor.RightTop] = anchorObj.transform;
            Convenience.GetChildObjectAtNameRecursive("AnchorLeft", UIRootForDialog, out anchorObj);
            m_anchorAry[(int)enAnchor.Left] = anchorObj.transform;
            Convenience.GetChildObjectAtNameRecursive("AnchorCenter", UIRootForDialog, out anchorObj);
            m_anchorAry[(int)enAnchor.Center] = anchorObj.transform;
            Convenience.GetChildObjectAtNameRecursive("AnchorRight", UIRootForDialog, out anchorObj);
            m_anchorAry[(int)enAnchor.Right] = anchorObj.transform;
            Convenience.GetChildObjectAtNameRecursive("AnchorLeftBottom", UIRootForDialog, out anchorObj);
            m_anchorAry[(int)enAnchor.LeftBottom] = anchorObj.transform;
            Convenience.GetChildObjectAtNameRecursive("AnchorBottom", UIRootForDialog, out anchorObj);
            m_anchorAry[(int)enAnchor.Bottom] = anchorObj.transform;
            Convenience.GetChildObjectAtNameRecursive("AnchorRightBottom", UIRootForDialog, out anchorObj);
            m_anchorAry[(int)enAnchor.RightBottom] = anchorObj.transform;
        }

        private void Update()
        {

        }

        private void OnDestroy()
        {
            m_dictionaryDialog.Clear();
            m_dictionaryDialog = null;
        }

        /// <summary>
        /// Returns false, with dialog set to null, when the handle is not registered.
        /// </summary>
        public bool GetDialogByHandle(int handle, out AdvancedDialogBase dialog)
        {
            return m_dictionaryDialog.TryGetValue(handle, out dialog);
        }

        /// <summary>
        /// Same lookup, returning null for an unknown handle.
        /// </summary>
        public AdvancedDialogBase GetDialogByHandle(int handle)
        {
            AdvancedDialogBase dialog = null;

            if (m_dictionaryDialog.TryGetValue(handle, out dialog))
            {
                return dialog;
            }

            return null;
        }

        /// <summary>
        /// Only drops the registration; the dialog object is neither closed nor destroyed here.
        /// </summary>
        public bool RemoveDialogInDictionaryDialog(int handle)
        {
            return m_dictionaryDialog.Remove(handle);
        }

        /// <summary>
        /// ダイアログボックスを作る
        /// </summary>
        public int CreateDialog(AdvancedDialogBase.enDialogType dialogType, AdvancedDialogBase.DialogBaseSettingParams settingParams, string urlOnOpenWebView = null)
        {
            AdvancedDialogBase generatedDialog = null;
            GameObject dialogObj = null;

            // Only Box and Belt have a prefab here; the instance's AdvancedDialogBase component
            // becomes the managed dialog.
            switch (dialogType)
            {
                case AdvancedDialogBase.enDialogType.Box:
                    dialogObj = Instantiate(DialogBoxPrefab.gameObject);
                    break;
                case AdvancedDialogBase.enDialogType.Belt:
                    dialogObj = Instantiate(DialogBeltPrefab.gameObject);
                    break;
            }

            generatedDialog = dialogObj.GetComponent<AdvancedDialogBase>();
            generatedDialog.gameObject.SetActive(true);
            // Dictionary.Add throws ArgumentException on a duplicate key, so the handle is
            // regenerated and Add retried until a free key is found; break leaves once it
            // succeeds.
            while (true)
            {
                try
                {
                    m_dictionaryDialog.Add(generatedDialog.Handle, generatedDialog);
                }
                catch (System.ArgumentException)
                {
                    // キーが重複していればキーを作り直して再登録する
                    generatedDialog.MakeHandle();
                    continue;
                }

                break;
            }

            // Runs after the Add above, so the scan also includes the new dialog's own MaxDepth.
            generatedDialog.MaxDepthOtherDialog = GetMaxDepthValueForCurrentDialog();

            // 設定値を適用
            generatedDialog.SetSettingParams(settingParams);

            // New dialogs always start under the Center anchor; SetPosAnchor and SetPosRelative
            // can move them afterwards.
            generatedDialog.transform.parent = m_anchorAry[((int)enAnchor.Center)];
            Convenience.InitTransform(generatedDialog.transform);

            // The web view URL is used only for Box dialogs and is ignored for Belt.
            if (urlOnOpenWebView != null && dialogType == AdvancedDialogBase.enDialogType.Box)
            {
                ((AdvancedDialogBox)generatedDialog).SetWebView(urlOnOpenWebView);
            }

            // Returns the handle as registered, which may differ from the prefab's first handle if
            // a duplicate forced MakeHandle.
            return generatedDialog.Handle;
        }

        /// <summary>
        /// 現在出しているダイアログの中から、最大のDepth値を取得します
        /// </summary>
        private int GetMaxDepthValueForCurrentDialog()
        {
            // Starts at 0, so an empty dictionary or all-negative depths give 0; with depths 3, 7
            // and 5 the result is 7.
            int maxDepthVal = 0;
            foreach (var param in m_dictionaryDialog)
            {
                int val = param.Value.MaxDepth;
                if (maxDepthVal < val)
                {
                    maxDepthVal = val;
                }
            }

            return maxDepthVal;
        }

        /// <summary>
        /// 現在生成中のダイアログの数を取得する
        /// </summary>
        public int GetDialogCount()
        {
            return m_dictionaryDialog.Count;
        }

        /// <summary>
        /// 通信エラーが発生し場合は、そのエラー用のダイアログを表示する
        /// </summary>
        /// <param name="errCode">エラーナンバー１３０２などの数値</param>
        /// <param name="errType">エラーの種類（OK、URLへジャンプ、タイトルへ戻る、タイムアウトなど）</param>
        public void OpenComErrDialog(int errCode, PrideRia.NetworkDefine.ErrorType errType)
        {
            // The error code is logged before the type is checked, so OK and Other are logged too.
            Sys.Log("Error Code:" + errCode);

            var genDialogType = AdvancedDialogBase.enDialogType.Box;
            int displayedType = 1;
            DialogBox.enButtonType buttonType = DialogBox.enButtonType.Ok;
            string titleStr = null;
            string mainStr = null;
            List<PrideRia.DelegateMethodType.DelegateCallback_NoReturnArg0> buttonPressedActionAry = null;
            PrideRia.DelegateMethodType.DelegateCallback_NoReturnArg0 lastSubscriber = null;

            // OK and Other log a warning and return without a dialog; for OpenURL, ReturnToTitle
            // and TimeOut the button action is CloseComErrDialog and the type-specific method
            // becomes the closed event.
            switch (errType)
            {
                case PrideRia.NetworkDefine.ErrorType.OK:
                    Sys.LogWarning("この ErrorType は個別に対応すべきものです。OpenComErrDialogでは処理しません");
                    return;
                case PrideRia.NetworkDefine.ErrorType.OpenURL:
                    buttonPressedActionAry = new List<PrideRia.DelegateMethodType.DelegateCallback_NoReturnArg0>();
                    lastSubscriber = new PrideRia.DelegateMethodType.DelegateCallback_NoReturnArg0(OpenURL);
                    buttonPressedActionAry.Add(new PrideRia.DelegateMethodType.DelegateCallback_NoReturnArg0(CloseComErrDialog));
                    break;
                case PrideRia.NetworkDefine.ErrorType.ReturnToTitle:
                    buttonPressedActionAry = new List<PrideRia.DelegateMethodType.DelegateCallback_NoReturnArg0>();
                    lastSubscriber = new PrideRia.DelegateMethodType.DelegateCallback_NoReturnArg0(ReturnToTitle);
                    buttonPressedActionAry.Add(new PrideRia.DelegateMethodType.DelegateCallback_NoReturnArg0(CloseComErrDialog));
                    break;
                case PrideRia.NetworkDefine.ErrorType.TimeOut:
                    buttonPressedActionAry = new List<PrideRia.DelegateMethodType.DelegateCallback_NoReturnArg0>();
                    lastSubscriber = new PrideRia.DelegateMethodType.DelegateCallback_NoReturnArg0(CloseTimeOutWindow);
                    buttonPressedActionAry.Add(new PrideRia.DelegateMethodType.DelegateCallback_NoReturnArg0(CloseComErrDialog));
                    break;
                case PrideRia.NetworkDefine.ErrorType.Other:
                    Sys.LogWarning("この ErrorType は個別に対応すべきものです。OpenComErrDialogでは処理しません");
                    return;

            }

            Sys.Assert(m_errDialogSetting != null, "通信エラーダイアログの設定デリゲートが未登録です！ SetErrDialogSettingメソッドで登録してください");
            // Overwrites the default displayedType of 1 and supplies the title and body text.
            m_errDialogSetting.Invoke(errCode, errType, out displayedType, out titleStr, out mainStr);

            var dialogBoxSettingParams = new AdvancedDialogBox.DialogBoxSettingParams();
            dialogBoxSettingParams.DialogBoxTypeIndex = displayedType;
            dialogBoxSettingParams.ShowBtnsName = new string[] { "10:Ok" };
            // The single "10:Ok" button is bound to the Invoke method of the list's first
            // delegate, so clearing the list at the end does not unbind it.
            dialogBoxSettingParams.BtnsNameAndAction = new Dictionary<string, Action>() { { "10:Ok", buttonPressedActionAry[0].Invoke } };
            dialogBoxSettingParams.ClosedEvent = lastSubscriber.Invoke;

            // genDialogType stays Box here; displayedType only selects the box type index passed
            // in the settings.
            m_comErrDialogHandle = this.CreateDialog(genDialogType, dialogBoxSettingParams);
            AdvancedDialogBase dialog = null;
            this.GetDialogByHandle(m_comErrDialogHandle, out dialog);

            int bodyIndex = 0;
            // Type 1 puts the body in label style 2 and any other type uses style 0; the title
            // always uses style 4 and goes through SetTitle, which needs the Box that was just
            // created.
            if (displayedType == 1) // ベルト
            {
                bodyIndex = 2;
            }
            AddTextPart(m_comErrDialogHandle, bodyIndex, mainStr);
            AddTextPart(m_comErrDialogHandle, 4, titleStr, true);

            buttonPressedActionAry.Clear();
            buttonPressedActionAry = null;
        }

        /// <summary>
        /// Calls the delegate set by SetGetOpenUrl, casts its object result to string and passes it
        /// to Application.OpenURL.
        /// </summary>
        private void OpenURL()
        {
            Sys.Log("指定されたURLへ移動します。URL情報が空ならハングします");
            Sys.Assert(m_getJumpUrl != null, "特定のURLへジャンプする機能が未設定です");
            string jumpUrl = (string)m_getJumpUrl.Invoke();
            Application.OpenURL(jumpUrl);
        }

        /// <summary>
        /// Runs the callback given to SetOnReturnToTitle; it must be set before a ReturnToTitle
        /// error dialog closes.
        /// </summary>
        private void ReturnToTitle()
        {
            m_onReturnToTitle();
        }

        /// <summary>
        /// Runs the callback given to SetOnCloseTimeOutDialog; it must be set before a TimeOut
        /// error dialog closes.
        /// </summary>
        private void CloseTimeOutWindow()
        {
            m_onCloseTimeOutDialog();
        }

        /// <summary>
        /// Closes the dialog stored in m_comErrDialogHandle, the last one OpenComErrDialog created.
        /// </summary>
        public void CloseComErrDialog()
        {
            AdvancedDialogBase dialog = null;
            GetDialogByHandle(m_comErrDialogHandle, out dialog);
            dialog.Close();
        }

        public void SetErrDialogSetting(delegateErrDialogSetting errDialogSetting)
        {
            m_errDialogSetting = errDialogSetting;
        }

        public void SetOnReturnToTitle(PrideRia.DelegateMethodType.DelegateCallback_NoReturnArg0 onReturnToTitle)
        {
            m_onReturnToTitle = onReturnToTitle;
        }

        public void SetGetOpenUrl(PrideRia.DelegateMethodType.DelegateCallback_ReturnObjectArg0 getJumpUrl)
        {
            m_getJumpUrl = getJumpUrl;
        }

        public void SetOnCloseTimeOutDialog(PrideRia.DelegateMethodType.DelegateCallback_NoReturnArg0 dlgt)
        {
            m_onCloseTimeOutDialog = dlgt;
        }

        /// <summary>
        /// textTypeIndex picks the PartText.LabelParams entry; fontEntry_ is passed through to
        /// MakeTextPart. A title needs the dialog to be an AdvancedDialogBox, while a body works on
        /// any AdvancedDialogBase.
        /// </summary>
        public void AddTextPart(int dialogHandle, int textTypeIndex, string text, bool isTitle = false, Action<GameObject> fontEntry_ = null)
        {
            AdvancedDialogBase dialog = null;
            GetDialogByHandle(dialogHandle, out dialog);

            GameObject textPart = null;
            PartText.MakeTextPart(textTypeIndex, text, out textPart, fontEntry_);

            if(isTitle)
            {
                ((AdvancedDialogBox)dialog).SetTitle(textPart);
            }
            else
            {
                dialog.SetBody(textPart);
            }
        }

        /// <summary>
        /// Returns false for an unknown handle; a successful close does not remove the entry from
        /// the dictionary here.
        /// </summary>
        public bool Close(int dialogHandle)
        {
            AdvancedDialogBase dialog = null;
            if (GetDialogByHandle(dialogHandle, out dialog))
            {
                dialog.Close();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Takes the last value the dictionary enumerates; an empty dictionary gives handle 0 and
        /// false.
        /// </summary>
        public bool GetLatestDialogHandle(out int handle)
        {
            AdvancedDialogBase latestDialog = null;

            foreach (var val in m_dictionaryDialog.Values)
            {
                latestDialog = val;
            }

            if (latestDialog != null)
            {
                handle = latestDialog.Handle;
                return true;
            }
            else
            {
                handle = 0;
                return false;
            }
        }

        public void SetPosAnchor(int dialogHandle, enAnchor targetAnchor)
        {
            // Copies the anchor's localPosition onto the dialog's localPosition without
            // reparenting the dialog.
            GetDialogByHandle(dialogHandle).transform.localPosition = m_anchorAry[(int)targetAnchor].localPosition;
        }

        /// <summary>
        /// Adds the offset to the current local x and y and resets z to 0; from (10, 20, 5) with x
        /// 3 and y -4 the result is (13, 16, 0).
        /// </summary>
        public void SetPosRelative(int dialogHandle, int x, int y)
        {
            var tr = GetDialogByHandle(dialogHandle).transform;
            m_tmpPos.x = tr.localPosition.x + x;
            m_tmpPos.y = tr.localPosition.y + y;
            m_tmpPos.z = 0f;
            tr.localPosition = m_tmpPos;
        }

        /// <summary>
        /// Set by the first Awake; GetInstance returns null until then.
        /// </summary>
        private static AdvancedDialogManager m_instance = null;
        public static AdvancedDialogManager GetInstance()
        {
            return m_instance;
        }
    }
}
