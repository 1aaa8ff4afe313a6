/*
 * Stores a spawned effect object, a stopwatch for how long it has been shown, and a fixed removal
 * time. The caller drives the stopwatch through watchStart, watchStop and watchReset, and
 * progressTime reads its elapsed seconds, which stay zero until watchStart is called.
 */
using UnityEngine;
using System.Diagnostics;

namespace Scenes.InGame
{
    public class EffectData
    {
        GameObject _obj;
        Stopwatch _progressTime = new Stopwatch();
        /// <summary>
        /// limit has no setter, so every instance uses 0.9 seconds.
        /// </summary>
        float _limit = 0.9f;

        /// <summary>
        /// インスタンスで生成したゲームオブジェクト
        /// </summary>
        public GameObject obj
        {
            get { return _obj; }
            set { _obj = value; }
        }

        /// <summary>
        /// 表示開始からの経過時間
        /// </summary>
        public float progressTime
        {
            get { return (float)_progressTime.Elapsed.TotalSeconds; }
        }

        /// <summary>
        /// エフェクト削除する時間
        /// </summary>
        public float limit
        {
            get { return _limit; }
        }

        /// <summary>
        /// カウント開始
        /// </summary>
        public void watchStart()
        {
            _progressTime.Start();
        }

        /// <summary>
        /// カウントリセット
        /// </summary>
        public void watchReset()
        {
            // Stopwatch.Reset also stops timing, so watchStart must be called again before
            // progressTime moves.
            _progressTime.Reset();
        }

        /// <summary>
        /// カウント終了
        /// </summary>
        public void watchStop()
        {
            _progressTime.Stop();
        }
    }
}
