/*
 * Mutable record pairing an InGameConst.Type with an integer position and a same flag; each
 * property simply reads or writes its field.
 */
namespace Scenes.InGame 
{
	public class ObjectData
	{
		private InGameConst.Type _type;

		private int _position;

		private bool	_same;



		public ObjectData()
		{

		}

		public InGameConst.Type type
		{
			get
			{
				return this._type;
			}

			set
			{
				this._type = value;
			}
		}

		public int position
		{
			get
			{
				return this._position;
			}

			set
			{
				this._position = value;
			}
		}

		public bool same
		{
			get
			{
				return this._same;
			}

			set
			{
				this._same = value;
			}
		}

	}
}
