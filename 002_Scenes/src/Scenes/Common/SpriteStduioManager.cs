/*
 * Controls a SpriteStudio parts-root object through play, stop and reset, and tracks whether its
 * animation is running. The constructor hides the object. play shows it, starts the animation and
 * installs an end callback that sets the finished flag and can hide the object again. Particle
 * objects added through addParticle are switched on and off together with the animation.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Scenes.Common
{
    class SpriteStduioManager 
    {
		//========================================
		//
		// Propacity
		//
		//----------------------------------------
        public bool isPlay
        {
            get { return _isPlay; }
        }
        public bool isPlayEnd
        {
            get { return _isPlayEnd; }
        }
        /// <summary>
        /// When false, play limits the animation to one run; when true, play leaves PlayTimes at
        /// whatever value the parts root already has.
        /// </summary>
        public bool isLoop { get;set; }

        //========================================
        //
        // constractor
        //
        //----------------------------------------
        public SpriteStduioManager(GameObject obj_)
        {
            _obj = obj_;
            _ss = obj_.GetComponent<Script_SpriteStudio_PartsRoot>();
            // Hidden until play is called.
            _obj.SetActive(false);
			
			//パーティクル初期化
				_particleList = new List<GameObject>();
			
            isLoop = false;
        }

        //========================================
        //
        // Member Function
        //
        //----------------------------------------
        //アニメーション再生(MAXで無限ループ)
        public void play(bool unTimeScale_ = false,bool endDeactive = true)
        {
            _obj.SetActive(true);
            
            _ss.AnimationPlay();
            _ss.updateScaleFix = unTimeScale_;
            if (!isLoop)
            {
                _ss.PlayTimes = 1;
            }
			
			ParticleActive( true );
			
            _isPlay = true;
            _isPlayEnd = false;
            // Replaced on every play, so the callback uses the endDeactive value of the latest
            // call.
            _ss.FunctionPlayEnd = (dummy) =>
                {
                    _isPlayEnd = true;
                    if (endDeactive)
                    {
                        _obj.SetActive(false);
						
						ParticleActive( false );
                    }
                    return true;
                };
        }
        //--
        /// <summary>
        /// 再生直前まで戻す関数
        /// </summary>
        public void reset()
        {
            // Clears only _isPlay, which makes isPlayActive return false; _isPlayEnd keeps its
            // value until the next play.
            _isPlay = false;
        }
        //--
        /// <summary>
        /// アニメーション側でインスタンシエートするパーティクルを追加する
        /// </summary>
        /// <param name="obj_">アニメーション側でインスタンシエートするエフェクト</param>
        public void addParticle(GameObject obj_)
        {
			_particleList.Add( obj_ );        //スプライトスタジオが管理する物は非アクティブに入れる
			// Kept inactive until play turns all registered particles on.
			obj_.SetActive(false);            
        }

        //--
        /// <summary>
        /// Destory(panel管理終了時に呼んでください.)
        /// </summary>
        public void destory()
        {
            NGUITools.Destroy(_obj);
        }

        //--
        /// <summary>
        /// アニメーションが再生中かどうか.(ループしているモーションの場合外部からリセットする必要があります)
        /// </summary>
        /// <returns></returns>
        public bool isPlayActive()
        {
            // True only after play and before the end. For example, after stop() sets _isPlayEnd,
            // this returns false.
            bool ret = false;
            if (_isPlay)
            {
                ret = !_isPlayEnd;
            }
            return ret;
        }
        //--
        /// <summary>
        /// 強制的に非表示にする
        /// </summary>
        public void stop()
        {
            // Marks the animation finished directly, without running the end callback.
            _isPlayEnd = true;
            _obj.SetActive(false);
			
			ParticleActive( false );
        }  
		
		//--
		//　パーティクルのアクティブを切り替える
		//
		private void ParticleActive(bool f_)
		{
			for( int i=0; i<_particleList.Count; ++i )
			{
				_particleList[i].SetActive(f_);
			}
		}
      
		//メンバ変数更新
        private GameObject _obj;
        private Script_SpriteStudio_PartsRoot _ss;
        private List<GameObject> _particleList;
		
		//------------
		//管理
        private bool _isPlay;
        private bool _isPlayEnd;
    }
}
