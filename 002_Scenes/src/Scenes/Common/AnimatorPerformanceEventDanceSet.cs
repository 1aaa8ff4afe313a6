/*
 * Gives a Unity component a long set of public methods, each taking one string and doing nothing
 * with it. Every body is empty, so a call has no side effect, and what the class supplies is only
 * the presence of each method name. Unity animation events find their receiver by method name on
 * the components of the animated GameObject and can pass a string argument. So the names and the
 * single string parameter must match any event that refers to them exactly, and renaming or
 * removing one leaves such an event without a receiver.
 */
namespace Scenes.Common {
    using UnityEngine;

    #region Class

    ///////////////////////////////////////////////////////////////////////////////
    // クラス名 : AnimatorPerformanceEventDanceSet
    // 概要     : アニメーター演出クラス(ライブ)
    ///////////////////////////////////////////////////////////////////////////////
    class AnimatorPerformanceEventDanceSet : MonoBehaviour {

		#region Function
		/// <summary>
		/// The string parameter is accepted and ignored; it only keeps the signature matching a
		/// caller that passes one string.
		/// </summary>
		public void audience(string name_) {
		}
		public void background(string name_) {
		}
		public void botLight(string name_) {
		}
		/// <summary>
		/// Adding behaviour here, or in any sibling method, changes what happens each time the
		/// matching name is invoked; with the empty body nothing runs.
		/// </summary>
		public void dance(string name_) {
		}
		public void lazerL(string name_) {
		}
		public void lazerR(string name_) {
		}
		public void lightB(string name_) {
		}
		public void lightL(string name_) {
		}
		public void lightR(string name_) {
		}
		public void monitor(string name_) {
		}
		public void spot(string name_) {
		}
		/// <summary>
		/// From here to the end, the methods with the pt prefix follow the same empty pattern. Each
		/// side, colour or numbered variant is its own method because a lookup by name needs that
		/// exact name, not a shared method with an argument.
		/// </summary>
		public void ptBalloonGreen(string name_) {
		}
		public void ptBalloonHeart(string name_) {
		}
		public void ptBalloonRed(string name_) {
		}
		public void ptBalloonSkyBlue(string name_) {
		}
		public void ptBalloonYellow(string name_) {
		}
		public void ptBomBubbleLeft(string name_) {
		}
		public void ptBomBubbleRight(string name_) {
		}
		public void ptBomStarLeft(string name_) {
		}
		public void ptBomStarRight(string name_) {
		}
		public void ptBubbleDown(string name_) {
		}
		public void ptBubbleUp(string name_) {
		}
		public void ptDropHane(string name_) {
		}
		public void ptDropHeart(string name_) {
		}
		public void ptDropPaper02(string name_) {
		}
		public void ptDropRose(string name_) {
		}
		public void ptDropSakura(string name_) {
		}
		public void ptDropSnow(string name_) {
		}
		public void ptDropStar(string name_) {
		}
		/// <summary>
		/// The Center, Left, Right, In and Out variants are separate entries, so a caller picks one
		/// by name rather than by the string argument, which no method reads.
		/// </summary>
		public void ptFire02Center(string name_) {
		}
		public void ptFire02LeftIn(string name_) {
		}
		public void ptFire02LeftOut(string name_) {
		}
		public void ptFire02RightIn(string name_) {
		}
		public void ptFire02RightOut(string name_) {
		}
		public void ptFire03Center(string name_) {
		}
		public void ptFire03LeftIn(string name_) {
		}
		public void ptFire03LeftOut(string name_) {
		}
		public void ptFire03RightIn(string name_) {
		}
		public void ptFire03RightOut(string name_) {
		}
		public void ptFireCenter(string name_) {
		}
		public void ptFireLeftIn(string name_) {
		}
		public void ptFireLeftOut(string name_) {
		}
		public void ptFireRightIn(string name_) {
		}
		public void ptFireRightOut(string name_) {
		}
		public void ptHanabi04Left(string name_) {
		}
		public void ptHanabi04Right(string name_) {
		}
		public void ptHanabiLeftIn(string name_) {
		}
		public void ptHanabiLeftOut(string name_) {
		}
		public void ptHanabiRightIn(string name_) {
		}
		public void ptHanabiRightOut(string name_) {
		}
		public void ptHaneL(string name_) {
		}
		public void ptHaneR(string name_) {
		}
		public void ptHotaru(string name_) {
		}
		public void ptKemuri03BlueCenter(string name_) {
		}
		public void ptKemuri03BlueLeftIn(string name_) {
		}
		public void ptKemuri03BlueLeftOut(string name_) {
		}
		public void ptKemuri03BlueRightIn(string name_) {
		}
		public void ptKemuri03BlueRightOut(string name_) {
		}
		public void ptKemuri03RedCenter(string name_) {
		}
		public void ptKemuri03RedLeftIn(string name_) {
		}
		public void ptKemuri03RedLeftOut(string name_) {
		}
		public void ptKemuri03RedRightIn(string name_) {
		}
		public void ptKemuri03RedRightOut(string name_) {
		}
		public void ptKemuri03YellowCenter(string name_) {
		}
		public void ptKemuri03YellowLeftIn(string name_) {
		}
		public void ptKemuri03YellowLeftOut(string name_) {
		}
		public void ptKemuri03YellowRightIn(string name_) {
		}
		public void ptKemuri03YellowRightOut(string name_) {
		}
		public void ptKoumori01Left(string name_) {
		}
		public void ptKoumori01Right(string name_) {
		}
		public void ptKoumori02(string name_) {
		}
		public void ptLaserL(string name_) {
		}
		public void ptLaserR(string name_) {
		}
		public void ptLaser02L(string name_) {
		}
		public void ptLaser02R(string name_) {
		}
		public void ptPaperBomL(string name_) {
		}
		public void ptPaperBomR(string name_) {
		}
		public void ptPaperStorm(string name_) {
		}
		public void ptPaperStorm03(string name_) {
		}
		public void ptPaperStorm04L(string name_) {
		}
		public void ptPaperStorm04R(string name_) {
		}
		public void ptRain(string name_) {
		}
		public void ptRoseLeft(string name_) {
		}
		public void ptRoseRight(string name_) {
		}
		public void ptSmorkCenter(string name_) {
		}
		public void ptSmorkLeftIn(string name_) {
		}
		public void ptSmorkLeftOut(string name_) {
		}
		public void ptSmorkRightIn(string name_) {
		}
		public void ptSmorkRightOut(string name_) {
		}
		public void ptSmorkFront(string name_) {
		}
		public void ptSmorkFrontPurple(string name_) {
		}
		public void ptSmorkL(string name_) {
		}
		public void ptSmorkR(string name_) {
		}
		/// <summary>
		/// Last receiver in the list; a new name needs a new public method with the same one-string
		/// signature added alongside these.
		/// </summary>
		public void ptSnow(string name_) {
		}

		#endregion

	}

    #endregion

}
