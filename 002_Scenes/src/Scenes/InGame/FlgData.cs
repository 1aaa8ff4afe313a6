/*
 * Groups three game-state flags: creation finished, press begun, and the game ended by game over
 * or clear. Each starts false and changes only when a caller sets it, since the class holds no
 * logic of its own.
 */
using UnityEngine;

namespace Scenes.InGame
{
    public class FlgData
    {
        //生成終了フラグ
        bool _createEnd;
        //押下開始フラグ
        bool _beginPush;
        //終了フラグ（ゲームオーバー、クリア）
        bool _over;

        /// <summary>
        /// 生成終了フラグ
        /// </summary>
        public bool createEnd
        {
            get { return _createEnd; }
            set { _createEnd = value; }
        }

        /// <summary>
        /// 押下を開始した状態
        /// </summary>
        public bool beginPush
        {
            get { return _beginPush; }
            set { _beginPush = value; }
        }

        /// <summary>
        /// ゲーム終了
        /// </summary>
        public bool over
        {
            get { return _over; }
            set { _over = value; }
        }
    }
}
