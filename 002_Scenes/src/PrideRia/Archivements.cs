/*
 * Holds a sync flag that stays false; logout, GetArchivements and ViewArchivements return without
 * doing anything.
 */
using UnityEngine;

namespace PrideRia
{
	public class Archivements
	{
		private bool syncFlag = false;


		public Archivements() {
		}

		public void logout()
		{
			return;
		}

		public bool IsSync()
		{
			return syncFlag;
		}


		public void GetArchivements(string a_id)
		{
			return;
		}

		public void ViewArchivements()
		{
			return;
		}


	}


}
