/*
 * Plain data holder for one group skill row: integer id and type codes plus double condition,
 * times and effect values, all publicly settable with no checks.
 */
namespace Scenes.InGame {

	public class GroupSkillManagerData
	{
		public GroupSkillManagerData()
		{

		}

		public int id {
			get;set;
		}

		public int strId {
			get;set;
		}

		public int typeId {
			get;set;
		}

		public int igniType {
			get;set;
		}

		public int condId {
			get;set;
		}

		public double condition {
			get;set;
		}

		public double times {
			get;set;
		}

		public double effect {
			get;set;
		}
	}

}
