/*
 * Mutable record for one moving object: its GameObject and sprites, which line slot it occupies,
 * timing, type, angle, several state flags, a character id, its elements and basePoint. Every
 * property is a plain get/set with no validation, so callers are responsible for keeping the
 * values consistent with each other.
 */
using UnityEngine;

namespace Scenes.InGame
{
	public class MoveData
	{
		GameObject _obj;
		
		//ラインの何番目か
		private int _position;
		
		//移動開始時からの時間
		private float _progressTime;
		
		private Sprite _effect;
		
		private InGameConst.Type _type;
		
		private float _degree;
		
		private bool _waitOver;
		
		private bool _synchro;
		
		private float _times;
		
		//キャラ要素
		private int _elements;
		
		//下駄
		private int _basePoint;

		/// <summary>
		/// These auto-properties and the others below start as null, 0 or false until a caller
		/// assigns them.
		/// </summary>
		public UI2DSprite 	mainFrame 	{ get; set;}	
		public UI2DSprite 	mainChr 	{ get; set;}
		
		public GameObject obj
        {
            get { return _obj; }
            set { _obj = value; }
        }	
		public int position	
		{ 
			get { return _position; }
			set { _position = value; }
		}
		
		/// <summary>
		/// This is a stored float that changes only when a caller sets it. Nothing here advances
		/// it, unlike the stopwatch in JugdeData.
		/// </summary>
		public float progressTime	
		{ 
			get { return _progressTime; }
			set { _progressTime = value; }
		}
		
		public int endObjectIndex
		{
			get; set;
		}
		
		public Sprite effect
		{
			get { return _effect; }
			set { _effect = value; }
		}
		
		public InGameConst.Type type
		{ 
			get { return _type; }
			set { _type = value; }
		}
		
		public float degree
		{
			get { return _degree; }
			set { _degree = value; }
		}
		
		public int charId
		{
			get; set;
		}
		
		public bool isEnd
		{
			get; set;
		}
		
		public bool waitOver
		{
			get { return _waitOver; }
			set { _waitOver = value; }
		}
		
		public bool synchro
		{
			get { return _synchro; }
			set { _synchro = value; }
		}
		
		public int effectIndex
		{
			get; set;
		}
		
		public float times
		{
			get { return _times; }
			set { _times = value; }
		}
		
		public int timeKey
		{
			get; set;
		}
		
		public int elements
		{ 
			get { return _elements; }
			set { _elements = value; }
		}
		
		public int basePoint
		{
			get { return _basePoint; }
			set { _basePoint = value; }
		}
		
		/// <summary>
		/// The array is stored by reference, so element changes made through any holder of it show
		/// up here.
		/// </summary>
		public UI2DSprite[] sprites
		{
			get; set;
		}
		
		public int deleteIdx
		{
			get; set;
		}
		
		public int kissIndex
		{
			get; set;
		}
		
		public bool eventEffect
		{
			get; set;
		}
	}
}
