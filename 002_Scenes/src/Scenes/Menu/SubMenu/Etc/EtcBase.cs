namespace Scenes.Menu.SubMenu.Etc
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Forwards Unity's Awake, Start and OnDestroy callbacks to the abstract etcSub hooks that
    /// subclasses implement.
    /// </summary>
    public abstract class EtcBase : MonoBehaviour
    {
        public string etcSceneName { get; protected set; }
        public Etc parent { get; set; }
        public GameObject _titleObject { get; set; }


        private void Awake()
        {
            this.etcSubAwake();
        }

        private void Start()
        {
            // parent is found on the same GameObject before etcSubStart, so it is usable there;
            // this class does not set it before etcSubAwake.
            this.parent = this.gameObject.GetComponent<Etc>();
            this.etcSubStart();
        }

        private void Update()
        {
        }


        private void OnDestroy()
        {
            // Cleared before etcSubDestroy runs, so that hook sees both as null.
            this.etcSceneName = null;
            this.parent       = null;
            this.etcSubDestroy();
        }


        /// <summary>
        /// 指定したシーンネームと同じか
        /// </summary>
        public bool isEtcSceneName(string sceneName_)
        {
            // Ordinary string equality, which is also true when both are null.
            return sceneName_ == this.etcSceneName;
        }

        public abstract void etcSubAwake();
        public abstract void etcSubStart();
        public abstract void etcSubDestroy();
        public abstract IEnumerator etcSubInit();
        public abstract IEnumerator etcSubMain();
        public abstract IEnumerator etcSubTerminate();

        /// <summary>
        /// Does nothing unless a subclass overrides it.
        /// </summary>
        public virtual void backButtonAcitonFunc()
        {
        }
    }
}
