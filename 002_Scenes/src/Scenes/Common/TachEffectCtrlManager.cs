/*
 * Shows a touch effect under the Common/UI Root_System3D hierarchy wherever the left mouse button
 * goes down. Each frame, a press destroys any current effect and spawns a new one through
 * ClickAction. Holding the button moves its trail child to the pointer, and after release the
 * effect is destroyed once AnimeCheck reports the tap animation done. effectViewFlag switches the
 * whole behaviour on or off.
 */
using UnityEngine;
using PrideRia;

namespace Scenes.Common
{
	public class TachEffectCtrlManager : MonoBehaviour
	{
		private static TachEffectCtrlManager _instance = null;

		private GameObject _effectObje{ get; set;}

		private Camera _camera { get; set;}

		private GameObject _targetPanel { get; set;}

		private Animator _anime { get; set;}

		private bool _animatorFlag { get; set;}

		private int _animWait{ get; set;}


		public static TachEffectCtrlManager instance
		{
			get {
				return _instance;
			}
		}


		public static bool effectViewFlag{ get; set;}


		void Awake()
		{
			Sys.Log("Awake : TachEffectCtrlManager");
			Sys.Assert(_instance == null, "TachEffectCtrlManager.Awake(), _instance != null");
			if(_instance == null) {
				_instance = this;
			}
		}


		void Start()
		{
			_camera = GameObject.Find("Common/UI Root_System3D/Camera_SS").GetComponent<Camera>();
			_targetPanel = GameObject.Find("Common/UI Root_System3D");
			effectViewFlag = true;
		}

		void Update()
		{

			if(_animatorFlag){
				AnimeCheck();
			}

			if(effectViewFlag){

				if(Input.GetMouseButtonDown(0)){
					if(_animatorFlag || _effectObje != null){
						Destroy(_effectObje);
						_effectObje = null;
						_animatorFlag = false;
					}
					ClickAction();

				}else if(Input.GetMouseButton(0)){
					if(_effectObje != null){

						// The pointer is converted to world space through Camera_SS and then into
						// the UI root's local space; the trail is placed relative to View, which
						// ClickAction moved to the press point, at depth 1000.
						Vector3 mousePos = _camera.ScreenToWorldPoint(Input.mousePosition); // マウスの位置を取得
						Vector3 viewpos = _targetPanel.transform.InverseTransformPoint(mousePos); // Viewのローカル座標に変換

						if(_effectObje.transform.FindChild("UI_PT_Trail") != null){
                            _effectObje.transform.FindChild("UI_PT_Trail").GetComponent<ParticleSystem>().Play();
                            _effectObje.transform.FindChild("UI_PT_Trail").localPosition = new Vector3( viewpos.x - GameObject.Find("Common/UI Root_System3D/Camera_SS/View").transform.localPosition.x , viewpos.y - GameObject.Find("Common/UI Root_System3D/Camera_SS/View").transform.localPosition.y, 1000);	//オブジェクトの親がViewのローカル座標系で位置を表示させる
						}
					}
					
				}else{
					// After release the effect stays until AnimeCheck clears _animatorFlag, then
					// this branch destroys it on a later frame.
					if(_animatorFlag == false) {
						Destroy(_effectObje);
						_effectObje = null;
					}
				}
				
			}else {
				// With effects switched off, a finished effect is still destroyed.
				if(_animatorFlag == false) {
					Destroy(_effectObje);
				}
			}
		}




		void ClickAction()
		{

			Vector3 mousePos = _camera.ScreenToWorldPoint(Input.mousePosition); // マウスの位置を取得
			Vector3 viewpos = _targetPanel.transform.InverseTransformPoint(mousePos); // Viewのローカル座標に変換

			// View is moved to the press point, so the effect added as its child appears there.
			GameObject.Find("Common/UI Root_System3D/Camera_SS/View").transform.localPosition = new Vector3(viewpos.x, viewpos.y, 0);		//エフェクト発生場所

			_effectObje = NGUITools.AddChild( GameObject.Find("Common/UI Root_System3D/Camera_SS/View"), Resources.Load("Data/Effect/MenuCmn/Ui_TouchEf01") as GameObject);
			_effectObje.SetActive(true);
			_effectObje.transform.FindChild("UI_TouchEf01").GetComponent<Animator>().Play("Ui_Touchef01");

			_anime = _effectObje.transform.FindChild("UI_TouchEf01").GetComponent<Animator>();
			
			_animatorFlag = true;		//一定の回数anime終了を監視するフラグ
			// AnimeCheck decrements this each frame and tests the animation only after it drops
			// below zero, so the first test comes on the fifth Update after the click (3, 2, 1 and
			// 0 are skipped).
			_animWait = 3;				//確認する回数（毎フレーム＊３回anime終了確認）



		}


		void AnimeCheck()
		{
			AnimatorStateInfo info = _anime.GetCurrentAnimatorStateInfo(0);
			if(_animWait < 0){
				// normalizedTime reaches 1 once the current state has played through once.
				if(info.normalizedTime >= 1){
					_animatorFlag = false;
				}
			}
			_animWait--;
		}


	}

}
