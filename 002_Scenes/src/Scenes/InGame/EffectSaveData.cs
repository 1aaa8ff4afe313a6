/*
 * Holds the sprites and element number saved for one effect: the character image and its sync
 * counterpart, the frame, and the frames shown while tapped. Each member is a plain property with
 * no checks, so unset sprites stay null and element stays 0.
 */
using UnityEngine;

namespace Scenes.InGame
{
    public class EffectSaveData
    {
        Sprite _character;
        Sprite _characterSynchro;
        Sprite _frame;
        /// <summary>
        /// Stored as given; no range is enforced.
        /// </summary>
        int _element;

        /// <summary>
        /// キャラクターイメージ
        /// </summary>
        public Sprite character
        {
            get { return _character; }
            set { _character = value; }
        }

        /// <summary>
        /// 同期用キャラクターイメージ
        /// </summary>
        public Sprite characterSynchro
        {
            get { return _characterSynchro; }
            set { _characterSynchro = value; }
        }

        /// <summary>
        /// フレーム
        /// </summary>
        public Sprite frame
        {
            get { return _frame; }
            set { _frame = value; }
        }

        /// <summary>
        /// 属性
        /// </summary>
        public int element
        {
            get { return _element; }
            set { _element = value; }
        }

        /// <summary>
        /// タップ時のフレーム
        /// </summary>
        public Sprite framePress { get; set; }

        /// <summary>
        /// タップ時の同期用フレーム
        /// </summary>
        public Sprite framePressSync { get; set; }
    }
}
