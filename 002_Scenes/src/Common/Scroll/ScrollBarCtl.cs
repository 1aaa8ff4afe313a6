/*
 * Drives a scroll view with top and bottom arrow buttons and jumps to single rows. Awake makes
 * sure the scroll view has a SpringPanel and each button a MenuButtonClickAction. It wires the
 * buttons to movingToAdjacent, which springs the view one panel height up or down.
 * springMonitoring then keeps the view in bounds while the spring runs, and unlocks the arrows
 * afterwards. PosInit must run before SetView or GetObjectPos, because the row list starts empty
 * and is filled only from _ctrlLink's children.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Scenes.Common;
using Scenes.Menu;

namespace Common.Scroll
{
    public class ScrollBarCtl : MonoBehaviour
    {
        public Action topStartAct;
        public Action bottomStartAct;

        [SerializeField] private UIScrollView _scrollView = null;
        [SerializeField] private GameObject _ctrlLink = null;
        [SerializeField] private GameObject _topBtn = null;
        [SerializeField] private GameObject _bottomBtn = null;

        /// <summary>
        /// Set while an arrow-started spring is moving, so that further arrow presses are ignored
        /// until springMonitoring ends.
        /// </summary>
        private bool _noTouch = false;
        private List<Transform> _ctrlTransList = null;
        private float _whitespace;
        private SpringPanel _springPanel = null;
        private UICenterOnChild _centerChild = null;

        void Awake()
        {
            _noTouch = false;
            _ctrlTransList = new List<Transform>();
		
            if(_scrollView.GetComponent<SpringPanel>() == null){
                _scrollView.gameObject.AddComponent<SpringPanel>();
            }
            _springPanel = _scrollView.GetComponent<SpringPanel>();

            // The buttons are wired only when both are assigned.
            if((_topBtn != null) && (_bottomBtn != null))
            {
                if(_topBtn.GetComponent<MenuButtonClickAction>() == null){
                    _topBtn.AddComponent<MenuButtonClickAction>();
                }
                if(_bottomBtn.GetComponent<MenuButtonClickAction>() == null){
                    _bottomBtn.AddComponent<MenuButtonClickAction>();
                }
                _topBtn.GetComponent<MenuButtonClickAction>().clickAction(() => {
                    movingToAdjacent(true, 8);
                });
                _bottomBtn.GetComponent<MenuButtonClickAction>().clickAction(() => {
                    movingToAdjacent(false, 8);
                });
            } 
            _whitespace = 4f;
        }

        public void PosInit()
        {
            _ctrlTransList.Clear();
            // Only direct children that are active in the hierarchy are kept, in sibling order, so
            // indices count visible rows.
            foreach (Transform link in _ctrlLink.transform)
            {
                if (link.gameObject.activeInHierarchy)
                {
                    _ctrlTransList.Add(link);
                }
            }
        }

        public void SetView(int setViewNum_, int strength_)
        {
            // The index is clamped to the visible rows. With an empty list the clamp yields -1 and
            // indexing throws. _centerChild is taken from the row container, added there if missing.
            if (_centerChild == null)
            {
                _centerChild = _ctrlLink.GetComponent<UICenterOnChild>();
                if (_centerChild == null) { _centerChild = _ctrlLink.AddComponent<UICenterOnChild>(); }
            }
            if (setViewNum_ < 0){ setViewNum_ = 0; }
            if (setViewNum_ > _ctrlTransList.Count - 1){ setViewNum_ = _ctrlTransList.Count - 1; }
            _centerChild.springStrength = strength_;
            _centerChild.CenterOn(_ctrlTransList[setViewNum_]);
        }

        public void setScroll(float targetY_, int strength_)
        {
            // Enabling the SpringPanel after its target is set starts the move, and each call also
            // starts a new monitoring coroutine.
            _springPanel.target.y = targetY_;
            _springPanel.strength = strength_;
            _springPanel.enabled = true;
            StartCoroutine(springMonitoring());
        }

        /*! 矢印押下時
         */
        private void movingToAdjacent(bool up_, int strength_)
        {
            if (!_noTouch)
            {
                ResidentCueManager.menuSePlay(4);
                _noTouch = true;
                if (up_)
                {
                    // Up subtracts one panel height from the view's local y and down adds one: at
                    // y 200 with height 600, the targets are -400 and 800.
                    setScroll(_scrollView.transform.localPosition.y - _scrollView.panel.height, strength_);
                }
                else
                {
                    setScroll(_scrollView.transform.localPosition.y + _scrollView.panel.height, strength_);
                }
            }
        }

        float GetObjectPos(int objectNum_)
        {
            if (objectNum_ < 0) { objectNum_ = 0; }
            if (objectNum_ > _ctrlTransList.Count - 1) { objectNum_ = _ctrlTransList.Count -1; }
            // Returns the negated row y less 35 per index, so a row at y -200 with index 2 gives
            // 130. At least one row is needed, since the clamp yields -1 on an empty list.
            return ((_ctrlTransList[objectNum_].transform.localPosition.y * -1f) - (objectNum_  * 35));
        }

        IEnumerator springMonitoring()
        {
            // Checking begins on the next frame, after the spring has been enabled.
            yield return null;
            while(_springPanel.enabled)
            {
                _scrollView.RestrictWithinBounds(false, true, true, 6f);
                yield return null;
            }

            // The lock is also cleared when the spring was started by a direct setScroll call.
            _noTouch = false;
        }
    }
}
