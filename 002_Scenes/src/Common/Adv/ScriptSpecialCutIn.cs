using System;
using Scenes.Common;
using UnityEngine;

namespace Common.Adv
{
	/// <summary>
	/// Special cut-in declared by script command 0x09 (stalker): registered under the object name
	/// that the 0x1001 to 0x1006 commands address, with its picture loaded from the file name.
	/// </summary>
	public class ScriptSpecialCutIn : ScriptObject
	{
		public enum CutInType
		{
			kSTALKER
		}

		private CutInType _type;
		private string _fileName;
		private Texture _image;

		public ScriptSpecialCutIn(CutInType type_)
		{
			_type = type_;
		}

		public void setSpecialCutInClass(string objectName_, string fileName_, Action act_)
		{
			setObjectName(objectName_);
			_fileName = fileName_;
			try
			{
				// act_ is the failure callback, as for the other script objects.
				ResourceManager.loadAsync(_fileName, delegate(AssetBundle ab)
				{
					try
					{
						_image = ab.LoadAsset(_fileName, typeof(Texture2D)) as Texture2D;
					}
					catch
					{
						act_();
					}
				});
			}
			catch
			{
				act_();
			}
		}

		public override scriptTask setCommandTask(string name_, short command_, object obj1_ = null, object obj2_ = null, object obj3_ = null, object obj4_ = null, object obj5_ = null, object obj6_ = null, object obj7_ = null)
		{
			// No scene object carries the cut-in, so each command finishes on its first update.
			return new scriptTask(name_, command_, null, () => { }, (bool flag) => { return true; }, () => { }, false, false);
		}
	}
}
