namespace Common.Adv
{
	/// <summary>
	/// Command numbers of the text object ("text"), as ScriptEngin.readData sends them.
	/// </summary>
	public class ScriptManager
	{
		public class Command
		{
			public enum BODY : short
			{
				DUMMY_ON = 0x0112,
				TEXT_NAME = 0x011a,
				SHOW_TEXT = 0x0401,
				DELETE_TEXT = 0x0402,
				MOVE_TEXT = 0x0405,
				MOVE_TEXT_BACK = 0x0406,
				TEXT = 0x0b03
			}

			public enum COMMAND : short
			{
				TEXT_FADE_IN = 0x0403,
				TEXT_FADE_OUT = 0x0404,
				TEXT_SIZE = 0x0b01,
				TEXT_COLOR = 0x0b02
			}
		}
	}
}
