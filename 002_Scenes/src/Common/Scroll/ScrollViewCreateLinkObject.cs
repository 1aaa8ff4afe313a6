/*
 * Fills a container with copies of its first child over several frames, at most 200 copies per
 * frame, then turns on the container's UIGrid and sets isEnd. Set destroys the template when done
 * and leaves the copies with collider and drag scrolling disabled. SetRe keeps the template and
 * strips those components from the copies, which start inactive. Callers poll isEnd to learn when
 * building has finished.
 */
using UnityEngine;
using System.Collections;

using PrideRia;

namespace Common.Scroll
{
    public class ScrollViewCreateLinkObject : MonoBehaviour
    {
        // 読込が終わったかどうか
        public bool isEnd { get; set; }
        // 1フレームの生成数
        private int _plus = 200;

        void Awake()
        {

        }

        void OnEnable()
        {

        }

        void Update()
        {

        }

        /*! オブジェクト生成スタート
         * \param num_ 作る数
         * \param obj_ 元になるオブジェクト
         */
        public void Set(int num_, GameObject obj_)
        {
            isEnd = false;
            // The container's UIGridAssist is destroyed before building starts.
            Destroy(obj_.GetComponent<UIGridAssist>());
            StartCoroutine(Create(num_, obj_));
        }

        /*! オブジェクト生成スタート（リセットあり)
         * \param num_ 作る数
         * \param obj_ 元になるオブジェクト
         */
        public void SetRe(int num_, GameObject obj_, bool isColliderDel_ = true)
        {
            isEnd = false;
            Destroy(obj_.GetComponent<UIGridAssist>());
            StartCoroutine(CreateRe(num_, obj_, isColliderDel_));
        }


        /*! オブジェクト生成
		 * \param obj_ 元になるオブジェクト
		 * \param num_ 作る数
		 * \return coroutin
		 */
        private IEnumerator Create(int num_, GameObject obj_)
        {
            GameObject obj = obj_.transform.GetChild(0).gameObject;
            // Destroy takes effect at the end of the frame, so child indices stay valid while
            // every child except the template is removed.
            for (int i = 1, max = obj_.transform.childCount; i < max; i++)
            {
                Destroy(obj_.transform.GetChild(i).gameObject);
            }
            // Set before cloning, so every copy inherits depth 1.
            obj.GetComponent<UIWidget>().depth = 1;

            int limit = Scenes.Common.Util.manualFloor((double)num_ / (double)_plus);
            // If manualFloor rounds down, limit counts whole batches and diff the remainder: 450
            // gives 2 and 50, so the frames build 200, 200 and 50.
            int diff = num_ - (limit * _plus);

            for (int i = 1; i <= (limit + 1); i++)
            {
                // A batch that would pass num_ builds only diff copies; when num_ is an exact
                // multiple such as 400, the last pass builds none and only costs a frame.
                for (int x = 0, max = (i * _plus > num_) ? diff : _plus; x < max; x++)
                {/* depth・Collider有り・DragScrollView有り */
                    GameObject link = NGUITools.AddChild(obj_, obj);
                    link.name = obj.name;
                    ComponentEnabled(link, false);
                }
                yield return 0;
            }

            Destroy(obj);
            // The grid is switched on only once every copy exists and the template is queued for
            // destruction.
            obj_.GetComponent<UIGrid>().enabled = true;
            isEnd = true;
            yield break;
        }

        /*! オブジェクト生成(グリッドリセット付き)
		 * \param obj_ 元になるオブジェクト
		 * \param num_ 作る数
		 * \return coroutin
		 */
        private IEnumerator CreateRe(int num_, GameObject obj_, bool isColliderDel_)
        {
            // Unlike Create, this keeps the template and leaves its depth unchanged.
            GameObject obj = obj_.transform.GetChild(0).gameObject;
            for (int i = 1, max = obj_.transform.childCount; i < max; i++)
            {
                Destroy(obj_.transform.GetChild(i).gameObject);
            }

            int limit = Scenes.Common.Util.manualFloor((double)num_ / (double)_plus);
            int diff = num_ - (limit * _plus);

            for (int i = 1; i <= (limit + 1); i++)
            {
                for (int x = 0, max = (i * _plus > num_) ? diff : _plus; x < max; x++)
                {
                    GameObject link = NGUITools.AddChild(obj_, obj);
                    link.name = obj.name;
                    // Collider removal is optional, but drag scrolling is always removed and each
                    // copy is made inactive.
                    if (isColliderDel_) { Destroy(link.GetComponent<BoxCollider>()); }
                    Destroy(link.GetComponent<UIDragScrollView>());
                    link.SetActive(false);
                }
                yield return 0;
            }

            obj_.GetComponent<UIGrid>().enabled = true;
            isEnd = true;
            yield break;
        }

        /*! コンポーネント有効のセット
		 * \param obj_ 指定のオブジェクト
		 * \param active_ 有効フラグ
		 * \return void
		 */
        private void ComponentEnabled(GameObject obj_, bool active_)
        {
            obj_.GetComponent<BoxCollider>().enabled = active_;
            obj_.GetComponent<UIDragScrollView>().enabled = active_;
        }
    }
}
