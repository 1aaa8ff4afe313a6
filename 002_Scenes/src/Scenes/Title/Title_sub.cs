/*
 * Declares state shared by the Title partials. It covers the version and ID labels bound in
 * subStart, the flags subStart clears before each pass, the first-tap gate and the chosen route,
 * the recovery and cache-delete buttons, and the integer codes that _gotoSts takes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideRia;
using Scenes.Common;

namespace Scenes.Title
{
    public partial class Title
    {
        /// <summary>
        /// The title variant taken from the server's title_no in TitleInfoCheck (ModeType); 0 is the
        /// normal title.
        /// </summary>
        uint _titleMode;

		private UILabel _labelVer;
		private GameObject _ctrlId;
		private UILabel _labelId;
		/// <summary>
		/// When the tutorial is unfinished, ProcessMain forces tutorialId 1 if this is set.
		/// </summary>
		private bool _error471;
		private bool _idError;
		private bool _accountBan;
		/// <summary>
		/// Decides whether ProcessMain runs EntryProcess.
		/// </summary>
		private bool _entry;
		private bool _resourceRecoveryActive;
		/// <summary>
		/// Stays 0 until the first accepted tap; each click handler in subStart acts only while it
		/// is 0.
		/// </summary>
		private int _tapCount;
		/// <summary>
		/// Holds one of the _kTapSts codes below, home by default.
		/// </summary>
		private int _gotoSts;

		private GameObject _resourceRecoveryButton;
		private GameObject _cacheDeleteButton;

		private const int _kTapStsGoToHome 				= 0;
		private const int _kTapStsGoToResourceRecovery 	= 1;
		private const int _kTapStsGoToCacheDelete		= 2;
		private const int _kTapStsVoicePlay				= 3;
	}
}
