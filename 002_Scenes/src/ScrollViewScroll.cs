/*
 * Steps an NGUI scroll view one fixed distance left or right per click by moving its SpringPanel
 * target. process disables UICenterOnChild and, when isColider is set, each child BoxCollider,
 * then waits until the panel x equals the rounded target. It then re-enables both, aligns the clip
 * offset, clears isActive and runs the callback from setAction.
 */
using UnityEngine;
using System.Collections;

public class ScrollViewScroll : MonoBehaviour {

	public UIScrollView scrollView;
	public UICenterOnChild centerOnChild;
	public SpringPanel springpanel;

	// デフォルトで右方向に移動するかどうか指定
	public bool Right;

	//移動速度
	public float MovePow = 3.9f;

	//移動量
	public float PixelCenter = 250f;


	//移動する方向
	private int rebith = 1;

	//移動しているかどうか
	public bool isActive {get; set;}

	private bool check = false; 

	private float delta;

	// indexRへの移動終了時に実行する処理
	System.Action act = null;

	//コライダー停止 / 再開 管理
	public bool isColider{ get; set; }

    void Awake()
    {
        isActive = false;
        isColider = true;
    }

	// Use this for initialization
	void Start () {
		if (Right==true){
			delta = MovePow;
		}else{
			delta = -MovePow;
		}


	}

	void Update () {
	}

	public void OnClick(){

		rebith = 1;

		StartCoroutine(process());
	}


	public void OnClickR(){
		rebith = -1;
		
		StartCoroutine(process());
	}

	IEnumerator process(){
		isActive = true;

		//Auto Center Off (Auto Center があると動かなくなってしまう)
		centerOnChild.enabled = false;

		//コライダー停止
		if( isColider ) {
			foreach( Transform tra in centerOnChild.gameObject.transform ) {
				tra.GetComponent<BoxCollider>().enabled = false;
			}
		}

		yield return 0;

		if(springpanel == null) springpanel = scrollView.transform.GetComponent<SpringPanel>();
		// The target is snapped to a multiple of the step before stepping; C# % keeps the
		// dividend's sign. Example: step 250 and target 260 give remainder 10 and new target 500;
		// stepping left from -260 gives -500. The step truncated to int must be non-zero for the
		// modulo.
		springpanel.enabled = true;

		//コロ単位での位置修正
		int amari = (int)System.Math.Round(springpanel.target.x) % ((int)delta * rebith);
		//修正後に移動先を計算して移動（次の位置）
		springpanel.target = new Vector3((float)System.Math.Round(System.Math.Round(springpanel.target.x) + delta*rebith - amari),springpanel.target.y,springpanel.target.z);

		bool wait = true;
		check = wait;
		float targetPosX = (float)System.Math.Round(springpanel.target.x);
		while(wait){

			// Exit needs exact equality of the panel x with the rounded target.
			if( System.Math.Round(springpanel.target.x) == scrollView.transform.localPosition.x ){
				centerOnChild.enabled = true;
				scrollView.transform.GetComponent<UIPanel>().clipOffset = new Vector2(-scrollView.transform.localPosition.x,0f);

				//コライダー再開
				if( isColider ) {
					foreach( Transform tra in centerOnChild.gameObject.transform ) {
						tra.GetComponent<BoxCollider>().enabled = true;
					}
				}
				wait = false;
				check = wait;
			}

			yield return 0;
		}

		yield return 0;

		isActive = false;

		if(act != null) {
			act();
		}
	}

	//移動速度を強制変更（外部より）
	public void setPow( float Pow_, bool right_ = false) {
		MovePow = Pow_;
		Right = right_;
		if (Right==true){
			// setPow gives delta the opposite sign to Start for the same Right value.
			delta = -MovePow;
		}else{
			delta = MovePow;
		}
	}

	// indexRへの移動が終了した後に実行する処理をセットする
	public void setAction( System.Action act_ )
	{
		act = act_;
	}

	// スピードではなく、ピクセル単位で動かす
	public void setPixelCenter( float center_ )
	{
		PixelCenter = center_;
	}

	// 表示位置を指定に移動する
	public void moveView( float pos_ )
	{
		springpanel.target = new Vector3(-pos_,springpanel.target.y,springpanel.target.z);
		scrollView.transform.GetComponent<UIPanel>().clipOffset = new Vector2(pos_, 0f);
		scrollView.transform.localPosition = new Vector3(-pos_, scrollView.transform.localPosition.y, scrollView.transform.localPosition.z);
	}
	

	public void reStart(){
		Start ();
	}

}
