/*
 * Registers and plays voice, sound-effect and background-music cue sheets for a script-driven
 * scene, turning numbered script commands into scriptTask objects whose init actions do the work.
 * Registration commands look a cue sheet up in SoundManager, create it if absent, and store it by
 * name in one of three dictionaries; later play and stop commands find the sheet by that name, so
 * registration must run first. updateCommand polls the voice players and reports completion
 * through the shared VoiceEnd flag of ScriptExecutionManagement, then runs CommandEndCheck or the
 * stored sound action. setScriptExecutionManagement and setResourceErrorAct must be called before
 * the commands or polling that use them.
 */
using UnityEngine;
using System.Collections.Generic;
using Scenes.Common;
namespace Common.Adv
{
    public class ScriptSound : ScriptObject
    {
        private bool _autoPlayFlag = false;
        private bool _voicePlayFlag = false;
        /// <summary>
        /// Keyed by the cue sheet name passed as obj1_ to the registration command; the values are
        /// the CueSheet objects returned by SoundManager.
        /// </summary>
        private Dictionary<string, CueSheet> _voiceList;
        private Dictionary<string, CueSheet> _seList;
        private Dictionary<string, CueSheet> _bgmList;
        /// <summary>
        /// Set through setAction; updateCommand runs it once voices finish, but only in auto mode
        /// and when the base _act is null.
        /// </summary>
        private System.Action _soundAct;
        private System.Action _resourceErrorAct = null;  //リソース取得エラー処理処理用
        /// <summary>
        /// updateCommand and command 274 read this without a null check, so it must be assigned
        /// before either runs.
        /// </summary>
        private ScriptExecutionManagement _sem = null;
        public ScriptSound()
        {
            _objectName = "sound";
            _voiceList = new Dictionary<string, CueSheet>();
            _seList = new Dictionary<string, CueSheet>();
            _bgmList = new Dictionary<string, CueSheet>();
            _autoPlayFlag = true;
            _voicePlayFlag = false;
        }
        /// <summary>
        /// Only sheets whose isCueFile() returns true are stopped; sheets registered without a cue
        /// file are skipped.
        /// </summary>
        public void allVoiceStop()
        {
            foreach (string key in _voiceList.Keys)
            {
                if (_voiceList[key].isCueFile() == true)
                {
                    _voiceList[key].stop();
                }
            }
        }
        /// <summary>
        /// Sound-effect sheets get their loop flag cleared before stopping, as in allSeStop, but
        /// their fade times are left unchanged here.
        /// </summary>
        public void allMusicStop()
        {
            foreach (string key in _voiceList.Keys)
            {
                if (_voiceList[key].isCueFile() == true)
                {
                    _voiceList[key].stop();
                }
            }
            foreach (string key in _bgmList.Keys)
            {
                if (_bgmList[key].isCueFile() == true)
                {
                    _bgmList[key].stop();
                }
            }
            foreach (string key in _seList.Keys)
            {
                if (_seList[key].isCueFile() == true)
                {
                    _seList[key].setLoopFlag(false);
                    _seList[key].stop();
                }
            }
        }
        /// <summary>
        /// An unregistered name is logged and the callback still runs at once, so the caller's flow
        /// continues. Otherwise every voice is stopped first, so only the requested cue plays. With
        /// a cue file the callback is attached as the cue's play-end function; without one nothing
        /// plays and the callback runs immediately, e.g. play("a","3",cb) on a sheet with no cue
        /// file calls cb straight away.
        /// </summary>
        public void play(string cueSheetName_, string cueNum_, System.Action act_ = null)
        {
            if (!_voiceList.ContainsKey(cueSheetName_))
            {
                PrideRia.Sys.Log("再生しない:" + cueSheetName_);
                if (act_ != null)
                {
                    act_();
                }
                return;
            }
            allVoiceStop();
            if (_voiceList[cueSheetName_].isCueFile() == true)
            {
                _voiceList[cueSheetName_].play(cueNum_, true);
            }
            if (act_ != null && _voiceList[cueSheetName_].isCueFile() == true)
            {
                _voiceList[cueSheetName_].setPlayEndFunc(cueNum_, act_);
            }
            else if (act_ != null)
            {
                act_();
            }
        }
        /// <summary>
        /// Every task starts with a no-op init, an update that returns true at once and a no-op
        /// end; each case only replaces these, and an unknown command yields a task that does
        /// nothing. The lambdas capture the obj arguments, so the casts run when the task
        /// initialises, not here, and throw InvalidCastException then if a boxed value has another
        /// type.
        /// </summary>
        public override scriptTask setCommandTask(string name_, short command_, object obj1_ = null, object obj2_ = null, object obj3_ = null,
           object obj4_ = null, object obj5_ = null, object obj6_ = null, object obj7_ = null)
        {
            System.Action initAct = () => { return; };
            System.Func<bool, bool> updateAct = (flag) => { return true; };
            System.Action endAct = () => { return; };
            bool bCheck = false;
            bool bTitleBuck = false;
            switch (command_)
            {
                // Runs only when DataManager.advDlOkCheck passes for the name. voiceDataPath
                // supplies the file; when it returns null the sheet is created with an empty path.
                // An existing SoundManager entry is reused, and the first sheet stored under a
                // name is kept on repeats. A null stored entry triggers _resourceErrorAct.
                case 2:
                    initAct = () =>
                    {
                        if (DataManager.advDlOkCheck((string)obj1_) == true)
                        {
                            string voiceFileName = DataManager.voiceDataPath((string)obj1_);
                            if (voiceFileName != null)
                            {
                                CueSheet newCueSheet = SoundManager.checkCueList((string)obj1_);
                                if (newCueSheet == null)
                                {
                                    newCueSheet = SoundManager.addCueList((string)obj1_, false, voiceFileName);
                                }
                                if (!_voiceList.ContainsKey((string)obj1_))
                                {
                                    _voiceList.Add((string)obj1_, newCueSheet);
                                }
                            }
                            else
                            {
                                CueSheet newCueSheet = SoundManager.checkCueList((string)obj1_);
                                if (newCueSheet == null)
                                {
                                    newCueSheet = SoundManager.addCueList((string)obj1_, false,string.Empty);
                                }
                                if (!_voiceList.ContainsKey((string)obj1_))
                                {
                                    _voiceList.Add((string)obj1_, newCueSheet);
                                }
                            }
                            if (_voiceList[(string)obj1_] == null)
                            {
                                _resourceErrorAct();
                            }
                        }
                    };
                    updateAct = (flag) => { return true; };
                    endAct = () => { return; };
                    break;
                // In auto mode VoiceEnd is cleared first so updateCommand starts waiting for this
                // voice. Fade-in is reset to zero; when skipping, the cue is started and stopped
                // at once. An unregistered sheet name is ignored.
                case 274:
                    initAct = () =>
                    {
                        if (_autoFlag == true)
                        {
                            _sem.VoiceEnd = false;
                        }
                        if (_voiceList.ContainsKey((string)obj1_))
                        {
                            _voiceList[(string)obj1_].setFadeInTime(0.0f);
                            _voiceList[(string)obj1_].play((string)obj2_, true);
                            if (_skipFlag == true)
                            {
                                _voiceList[(string)obj1_].stop((string)obj2_);
                            }
                        }
                    };
                    updateAct = (flag) => { return true; };
                    endAct = () => { return; };
                    break;
                // Stops cue obj2_ of voice sheet obj1_; an unregistered name is ignored.
                case 275:
                    initAct = () =>
                    {
                        if (_voiceList.ContainsKey((string)obj1_))
                        {
                            _voiceList[(string)obj1_].stop((string)obj2_);
                        }
                    };
                    updateAct = (flag) => { return true; };
                    endAct = () => { return; };
                    break;
                // Unlike voice registration, there is no download check, and CommandEndCheck is
                // called after the sheet is stored.
                case 5:
                    initAct = () =>
                    {
                        try
                        {
                            string voiceFileName = DataManager.seDataPath((string)obj1_);
                            CueSheet newCueSheet = SoundManager.checkCueList((string)obj1_);
                            if (newCueSheet == null)
                            {
                                newCueSheet = SoundManager.addCueList((string)obj1_, false,voiceFileName);
                            }
                            if (!_seList.ContainsKey((string)obj1_))
                            {
                                _seList.Add((string)obj1_, newCueSheet);
                            }
                            if (_seList[(string)obj1_] == null)
                            {
                                _resourceErrorAct();
                            }
                            CommandEndCheck();
                        }
                        catch (ErrorObject err_)
                        {
                            scriptObjLog("0x0005 : ERROR");
                            System.Action returnAct = null;
                            if (ErrorManager.errorAction(err_) == 67108864)
                            {
                                returnAct = () =>
                                {
                                    return;
                                };
                                ErrorManager.openErrorWindow(err_, returnAct);
                            }
                        }
                    };
                    updateAct = (flag) => { return true; };
                    endAct = () => { return; };
                    break;
                // Same registration as the sound-effect case, using the BGM data path and the BGM
                // dictionary.
                case 6:
                    initAct = () =>
                    {
                        try
                        {
                            string voiceFileName = DataManager.bgmDataPath((string)obj1_);
                            CueSheet newCueSheet = SoundManager.checkCueList((string)obj1_);
                            if (newCueSheet == null)
                            {
                                newCueSheet = SoundManager.addCueList((string)obj1_, false,voiceFileName);
                            }
                            if (!_bgmList.ContainsKey((string)obj1_))
                            {
                                _bgmList.Add((string)obj1_, newCueSheet);
                            }
                            if (_bgmList[(string)obj1_] == null)
                            {
                                _resourceErrorAct();
                            }
                            CommandEndCheck();
                        }
                        catch (ErrorObject err_)
                        {
                            System.Action returnAct = null;
                            scriptObjLog("0x0006 : ERROR");
                            if (ErrorManager.errorAction(err_) == 67108864)
                            {
                                returnAct = () =>
                                {
                                    return;
                                };
                                ErrorManager.openErrorWindow(err_, returnAct);
                            }
                        }

                    };
                    updateAct = (flag) => { return true; };
                    endAct = () => { return; };
                    break;
                // obj1_ is the cue number, obj2_ and obj3_ are fade-in and fade-out in
                // milliseconds, obj4_ is the sheet name; all must be boxed int except the name.
                // Times become seconds by dividing by 1000, e.g. 1500 gives 1.5. The dictionary
                // indexer throws KeyNotFoundException for an unregistered name, unlike the voice
                // commands.
                case 1793:
                    initAct = () =>
                    {
                        _bgmList[(string)obj4_].setFadeInTime((int)obj2_ / 1000f);
                        _bgmList[(string)obj4_].setFadeOutTime((int)obj3_ / 1000f);
                        _bgmList[(string)obj4_].play(((int)obj1_).ToString(), true);
                    };
                    updateAct = (flag) => { return true; };
                    endAct = () => { return; };
                    break;
                // Stops cue "1" of BGM sheet obj2_, using whatever fade-out the sheet already has.
                case 1794:
                    initAct = () =>
                    {
                        _bgmList[(string)obj2_].stop("1");
                    };
                    updateAct = (flag) => { return true; };
                    endAct = () => { return; };
                    break;
                // Switches tracks with one duration: obj3_'s cue "1" stops with fade-out obj2_,
                // and obj4_'s cue "1" starts with fade-in and fade-out both obj2_; e.g. obj2_ =
                // 2000 sets 2.0 seconds for all three. Both names must already be registered.
                case 1795:
                    initAct = () =>
                    {
                        _bgmList[(string)obj3_].setFadeOutTime((int)obj2_ / 1000f);
                        _bgmList[(string)obj3_].stop("1");

                        _bgmList[(string)obj4_].setFadeInTime((int)obj2_ / 1000f);
                        _bgmList[(string)obj4_].setFadeOutTime((int)obj2_ / 1000f);
                        _bgmList[(string)obj4_].play("1",true);
                    };
                    updateAct = (flag) => { return true; };
                    endAct = () => { return; };
                    break;
                // obj3_ must be a boxed byte; only 1 turns looping on. obj4_ and obj5_ are fade
                // times in milliseconds, obj2_ the sheet and obj1_ the cue number, which becomes a
                // string such as "12".
                case 2049:
                    initAct = () =>
                    {
                        bool loopFlg = false;
                        if ((byte)obj3_ == 1)
                        {
                            loopFlg = true;
                        }
                        float fadeIn = ((int)obj4_ / 1000f);
                        float fadeOut = ((int)obj5_ / 1000f);
                        _seList[(string)obj2_].setFadeInTime(fadeIn);
                        _seList[(string)obj2_].setFadeOutTime(fadeOut);
                        _seList[(string)obj2_].setLoopFlag(loopFlg);
                        _seList[(string)obj2_].play(((int)obj1_).ToString(), true);
                    };
                    updateAct = (flag) => { return true; };
                    endAct = () => { return; };
                    break;
                // Stops cue obj1_, converted to a string, of sound-effect sheet obj2_.
                case 2050:
                    initAct = () =>
                    {
                        _seList[(string)obj2_].stop(((int)obj1_).ToString());
                    };
                    updateAct = (flag) => { return true; };
                    endAct = () => { return; };
                    break;
                // Loop flags are cleared before stopping every sound effect; unlike allSeStop,
                // fade times are kept.
                case 2051:
                    initAct = () =>
                    {
                        foreach (string key in _seList.Keys)
                        {
                            _seList[key].setLoopFlag(false);
                            _seList[key].stop();
                        }
                    };
                    updateAct = (flag) => { return true; };
                    endAct = () => { return; };
                    break;
            }
            return new scriptTask(name_, command_, null, initAct, updateAct, endAct, bCheck, bTitleBuck);
        }
        /// <summary>
        /// While VoiceEnd is false in auto mode, a voice counts as running when any cue-file
        /// sheet's player is Playing or Prep. Once none is, completion goes to CommandEndCheck if
        /// _act is set, otherwise to _soundAct, and VoiceEnd becomes true. In any other state each
        /// call just sets VoiceEnd to true.
        /// </summary>
        protected override void updateCommand()
        {
            if (_sem.VoiceEnd == false && _autoFlag == true)
            {
                bool voiceEnd = true;
                foreach (string key in _voiceList.Keys)
                {
                    if (_voiceList[key].isCueFile() == true)
                    {
                        if (_voiceList[key].getPlayerState() == CriAtomExPlayer.Status.Playing ||
                            _voiceList[key].getPlayerState() == CriAtomExPlayer.Status.Prep)
                        {
                            voiceEnd = false;
                            _autoPlayFlag = true;
                        }
                    }
                }
                if (voiceEnd == true)
                {
                    if (_act != null)
                    {
                        CommandEndCheck();
                    }
                    else
                    {
                        if (_soundAct != null && _autoFlag == true)
                        {
                            _soundAct();
                        }
                    }
                    _sem.VoiceEnd = true;
                }
            }
            else
            {
                _sem.VoiceEnd = true;
            }
        }
        /// <summary>
        /// Stores the action in _soundAct rather than the base _act, so it only runs through the
        /// voice-end branch of updateCommand.
        /// </summary>
        public override void setAction(System.Action act_)
        {
            _soundAct = act_;
        }
        public void setResourceErrorAct(System.Action act_)
        {
            _resourceErrorAct = act_;
        }
        public void setScriptExecutionManagement(ScriptExecutionManagement sem_)
        {
            _sem = sem_;
        }
        /// <summary>
        /// True when at least one cue-file voice sheet is Playing or Prep; the loop checks all
        /// sheets, which gives the same result.
        /// </summary>
        public override bool voicePlay()
        {
            bool _returnFlag = false;
            foreach (string key in _voiceList.Keys)
            {
                if (_voiceList[key].isCueFile() == true)
                {
                    if (_voiceList[key].getPlayerState() == CriAtomExPlayer.Status.Playing ||
                        _voiceList[key].getPlayerState() == CriAtomExPlayer.Status.Prep)
                    {
                        _returnFlag = true;
                    }
                }
            }
            return _returnFlag;
        }
        /// <summary>
        /// Sound commands need no per-command movement, so this override does nothing.
        /// </summary>
        protected override void MoveCommand(short command_)
        {
        }
        /// <summary>
        /// Sound effects are stopped and their loop and fade settings reset to zero before the base
        /// End; voice and BGM sheets keep playing.
        /// </summary>
        public override void End()
        {
            foreach (string key in _seList.Keys)
            {
                _seList[key].setLoopFlag(false);
                _seList[key].stop();
                _seList[key].setFadeInTime(0.0f);
                _seList[key].setFadeOutTime(0.0f);
            }
            base.End();
        }
        /// <summary>
        /// The dictionaries become null, so allVoiceStop, play, updateCommand or End would throw
        /// NullReferenceException after this call.
        /// </summary>
        public override void Release()
        {
            _soundAct = null;
            _resourceErrorAct = null;
            _voiceList = null;
            _seList = null;
            _bgmList = null;
            base.Release();
        }

        /// <summary>
        /// Same reset End applies to sound effects, without calling base.End.
        /// </summary>
        public void allSeStop()
        {
            foreach (string key in _seList.Keys)
            {
                _seList[key].setLoopFlag(false);
                _seList[key].stop();
                _seList[key].setFadeInTime(0.0f);
                _seList[key].setFadeOutTime(0.0f);
            }
        }

    }
}
