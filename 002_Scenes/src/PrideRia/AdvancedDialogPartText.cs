/*
 * Builds label objects for dialogs by cloning LabelObj and styling the clone from the LabelParams
 * entry that textTypeIndex picks. Every style setting is applied at once except position, which a
 * coroutine writes at the end of the frame. Awake logs an error when the object's name contains
 * "(Preview)".
 */
using UnityEngine;
using System.Collections;
using System;

namespace PrideRia
{
    public class AdvancedDialogPartText : MonoBehaviour
    {
        /// <summary>
        /// One inspector-set style per text type; MakeTextPart reads neither Description nor
        /// SampleText.
        /// </summary>
        [Serializable]
        public class UILabelParams
        {
            public string Description = null;
            public Vector3 Position = Vector3.zero;
            public int MaxLines = 0;
            public Vector2 WidgetSize = Vector2.zero;
            public int FontSize = 0;
            public UILabel.Effect LabelEffect = UILabel.Effect.None;
            public UIWidget.Pivot Pivot = UIWidget.Pivot.Center;
            public string SampleText = null;
        }

        public GameObject LabelObj = null;
        public UILabelParams[] LabelParams = null;

        public AdvancedDialogPartText() {
        }

        private void Awake() {
            // The "(Preview)" marker is removed from the name only for the logged message.
            if (base.gameObject.name.Contains("(Preview)")) {
                var str = this.gameObject.name.Replace("(Preview)", string.Empty);
                Sys.LogError(str + "プレハブがPreviewモードになっています。Productモードに設定し直してください");
            }		
        }

        /// <summary>
        /// Always returns true; textTypeIndex must be a valid LabelParams index. fontEntry_ runs on
        /// the new object before it is activated and styled.
        /// </summary>
        public bool MakeTextPart(int textTypeIndex, string text, out GameObject textPart, Action<GameObject> fontEntry_ = null) {
            var genObj = (GameObject)UnityEngine.Object.Instantiate(this.LabelObj);

            // フォント適応コールバック
            if (fontEntry_ != null)
            {
                fontEntry_(genObj);
            }

            genObj.SetActive(true);

            var absLabel = genObj.GetComponent<UILabel>();
            var tmpParam = this.LabelParams[textTypeIndex];

            absLabel.pivot = tmpParam.Pivot;
            // Started on this component and waits for WaitForEndOfFrame, so the position is set
            // after the caller's SetTitle or SetBody in the same frame.
            StartCoroutine(DelaySetPos(absLabel.transform, tmpParam.Position));
            absLabel.maxLineCount = tmpParam.MaxLines;
            // The float widget size is cast to int, which drops any fraction; 120.8 becomes 120.
            absLabel.width = (int)tmpParam.WidgetSize.x;
            absLabel.height = (int)tmpParam.WidgetSize.y;
            absLabel.fontSize = tmpParam.FontSize;
            absLabel.effectStyle = tmpParam.LabelEffect;
            absLabel.text = text;

            textPart = genObj;
            
            return true;
        }

        private IEnumerator DelaySetPos(Transform target, Vector3 pos) {
            yield return new WaitForEndOfFrame();
            target.localPosition = pos;
        }
    }
}
