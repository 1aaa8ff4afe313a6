/*
 * Wraps one scroll row. It renames the object and caches its BoxCollider, UIDragScrollView,
 * UIWidget and a named child parts object, so callers can switch input and contents on and off and
 * read local position and widget size. A new instance starts with input off and its parts hidden.
 */
using UnityEngine;

namespace Common.Scroll
{
    public class ScrollObject
    {
        private GameObject _object;
        private BoxCollider _boxCollider;
        private GameObject _parts;
        private UIDragScrollView _dragScroll;
        private UIWidget _widget;
        private string _linkObjName;
        private string _partsObjName;

        private ScrollObject() { }
        public ScrollObject(GameObject obj_, string linkName_, string objName_)
        {
	        _linkObjName     = linkName_;
	        _partsObjName    = objName_;

	        _object          = obj_;
	        _object.name     = _linkObjName;
	        _boxCollider     = _object.GetComponent<BoxCollider>();
	        _dragScroll      = _object.GetComponent<UIDragScrollView>();

	        // A child named objName_ must exist, since its gameObject is read without a check.
	        _parts           = _object.transform.FindChild(_partsObjName).gameObject;
	        _widget          = _object.GetComponent<UIWidget>();

	        setActive(false);
	        partsActive(false);
        }

        /// <summary>
        /// Runs only at garbage collection and drops the cached references; the GameObject is not
        /// destroyed.
        /// </summary>
        ~ScrollObject()
        {
	        _object = null;
	        _parts = null;
	        _widget = null;
	        _boxCollider = null;
	        _dragScroll = null;
        }

        /// <summary>
        /// The row must carry both a BoxCollider and a UIDragScrollView.
        /// </summary>
        public void setActive(bool active_)
        {
	        _boxCollider.enabled = active_;
	        _dragScroll.enabled = active_;
        }

        public void partsActive(bool active_)
        {
	        _parts.SetActive(active_);
        }

        public float x
        {
	        get { return _object.transform.localPosition.x; }
        }

        public float y
        {
	        get { return _object.transform.localPosition.y; }
        }

        public float w
        {
	        get { return _widget.width; }
        }

        public float h
        {
	        get { return _widget.height; }
        }
    }
}
