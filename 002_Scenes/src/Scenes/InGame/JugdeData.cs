/*
 * Holds the judge state for one object: its GameObject, sprite and hide component, open, closed
 * and created flags, and a stopwatch that callers start, stop and reset to measure elapsed time.
 */
using UnityEngine;
using System.Diagnostics;

namespace Scenes.InGame
{
    public class JugdeData
    {
        GameObject _obj;
        private bool _isClosed;
        private bool _isOpen;
        private Stopwatch _progressTime = new Stopwatch();
        private bool _isCreate;
        
        public GameObject obj
        {
			get { return _obj; }
			set { _obj = value; }
        }
        
        //移動開始からの時間
        public float progressTime
        {
            get
            {
                // Returns elapsed seconds as a float. It stays 0 until watchStart is called, and
                // after watchStop it keeps the last value.
                return (float)_progressTime.Elapsed.TotalSeconds;
            }
        }

        public bool isClosed
        {
            get{ return _isClosed; }
            set{ _isClosed = value; }
        }

        public bool isOpen
        {
            get{ return _isOpen; }
            set{ _isOpen = value; }
        }
    
        public void watchStart()
        {
            // Repeated calls leave a running clock untouched, so time keeps counting from the
            // first start.
            if( _progressTime.IsRunning ) return;
            
            _progressTime.Start();
        }
        
        public void watchReset()
        {
            // Reset stops the clock and zeroes Elapsed, so a later watchStart counts from zero.
            // watchStop alone only pauses it.
            _progressTime.Reset();
        }
        
        public void watchStop()
        {
            _progressTime.Stop();
        }

		public bool isCreate
		{
			get; set;
		}
        
        public UISprite sprite
		{
			get; set;
		}

		public ObjectHide hide
		{
			get; set;
		}
    }
}
