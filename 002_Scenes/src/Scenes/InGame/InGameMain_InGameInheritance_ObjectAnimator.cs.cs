/*
 * Wraps an Animator in an ObjectPlayAnimator and records the last key played. playAnimation
 * enables the animator, plays the key, stores it in playKey and sets onceStart. disable turns the
 * animator off only once the wrapped player reports its end, so it does not cut off a running
 * animation.
 */
using UnityEngine;
using Scenes.Common;
using Common.Network.Request;
using Common.Data.Server;
using Common.Data.Server.Common;
using Common.Scroll;
using Common.RapData;
using Scenes.InGame;
using Scenes.Menu;
namespace Scenes.InGame
{
	public partial class InGameMain
	{
        private partial class InGameInheritance
        {
			public class ObjectAnimator
			{
		        private ObjectPlayAnimator _playAnimator;

				public ObjectAnimator(Animator anim_, Util.AnimationKey defaultKey_ = Util.AnimationKey.kOff)
				{
					_playAnimator = new ObjectPlayAnimator(anim_);
					animator = _playAnimator.anim;
					playKey = defaultKey_;
				}

				public Animator animator{ get; set; }

				public bool onceStart{ get; set; }

				public bool enabled{ get { return animator.enabled; } }

				public Util.AnimationKey playKey{ get; private set; }

				public void playAnimation(int key_)
				{
					animator.enabled = true;
					_playAnimator.play(key_);
					playKey = (Util.AnimationKey)key_;
					onceStart = true;
				}

				public void disable()
				{
		            if (_playAnimator.isEnd)animator.enabled = false;
				}

			}

		}
	}
}
