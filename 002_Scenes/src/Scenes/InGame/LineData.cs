/*
 * Mutable holder for one line: its start and end points, a BoxCollider2D, an effect position, two
 * angle values, a radius, and circle and grade positions. Each property reads or writes its
 * backing field with no checks.
 */
using UnityEngine;

namespace Scenes.InGame
{
	public class LineData
	{
		/// <summary>
		/// Vector3 is a struct, so getters return copies. To change one component, assign the whole
		/// vector back.
		/// </summary>
		Vector3 _start;
		Vector3 _end;
		BoxCollider2D _collider;
		Vector3 _effect;
		float _degree;
		float _degreePlus;
		float _radius;
		Vector3 _gradePosition;
		Vector3 _circleVec;
		
		public Vector3 start
		{
			get{ return _start; }
			set{ _start = value; }
		}
	
		public Vector3 end
		{
			get{ return _end; }
			set{ _end = value; }
		}
	
		public BoxCollider2D collider
		{
			get{ return _collider; }
			set{ _collider = value; }
		}
	
		public Vector3 effect
		{
			get{ return _effect; }
			set{ _effect = value; }
		}
	
		public float degree
		{
			get{ return _degree; }
			set{ _degree = value; }
		}
	
		public float degreePlus
		{
			get{ return _degreePlus; }
			set{ _degreePlus = value; }
		}
	
		public float radius
		{
			get{ return _radius; }
			set{ _radius = value; }
		}
	
		public Vector3 circleVec
		{
			get{ return _circleVec; }
			set{ _circleVec = value; }
		}
	
		public Vector3 gradePosition
		{
			get{ return _gradePosition; }
			set{ _gradePosition = value; }
		}
	}
}
