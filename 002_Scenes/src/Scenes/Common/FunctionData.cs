/*
 * Plain holder for a name string and an args string, with no checks.
 */
namespace Scenes.Common {
	public class FunctionData {
		private string _name;
		private string _args;
		public string name {
			get { return _name; }
			set { _name = value; }
		}
		public string args {
			get { return _args; }
			set { _args = value; }
		}
	}
}
