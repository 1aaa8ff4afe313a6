/*
 * Plays a dancer's move and action Animators from a "move/action/speed" code. Action numbers are
 * translated into named states through a table built once in the constructor. kissRun is set by
 * callers and gates isEndKissThrow, which reports when the action layer has played through once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

namespace Scenes.InGame {
public class DanceController
{
    private const string _kAnimationMove = "Move_";
    /// <summary>
    /// Maps each action number from 1 to 43, each present exactly once, to a state name.
    /// </summary>
    private Dictionary<int, string> _actionList;

    private Animator _move;
    private Animator _action;
    
    private float _bfMotion;
    private float _bfColor;
    private float _bfTex;
    
    public DanceController()
    {
        _actionList = new Dictionary<int, string>();
        
        string baseActionName = "Action_";
        int[] baseActionNos = { 1, 2 };
        // Within each group, names are numbered by position in the group's array, not by the key.
        // Dance key 20 is the seventh entry and maps to Dance_07, key 43 maps to Dance_30, key 7
        // to Wait_01, and keys 10–19 to Change_01–Change_10. Dictionary.Add throws on a repeated
        // key, so a new number must not already appear in another group.
        for(int i = 0 ; i < baseActionNos.Length ; ++i)
        {
            _actionList.Add(baseActionNos[i], baseActionName + (i+1).ToString("00"));
        }
        
        string danceActionName = "Dance_";
        int[] danceActionNos = { 3, 4, 5, 6, 8, 9, 20, 21, 22, 23, 24, 25, 26, 27, 28, 29, 30, 31, 32, 33, 34, 35, 36, 37, 38, 39, 40, 41, 42, 43  };
        for(int i = 0 ; i < danceActionNos.Length ; ++i)
        {
            _actionList.Add(danceActionNos[i], danceActionName + (i+1).ToString("00"));
        }
        
        string waitActionName = "Wait_";
        int[] waitActionNos = { 7 };
        for(int i = 0 ; i < waitActionNos.Length ; ++i)
        {
            _actionList.Add(waitActionNos[i], waitActionName + (i+1).ToString("00"));
        }
        
        string changeActionName = "Change_";
        int[] changeActionNos = { 10, 11, 12, 13, 14, 15, 16, 17, 18, 19 };
        for(int i = 0 ; i < changeActionNos.Length ; ++i)
        {
            _actionList.Add(changeActionNos[i], changeActionName + (i+1).ToString("00"));
        }
    }

    public Animator move
    {
        get { return _move; }
        set { _move = value; }
    }

    public Animator action
    {
        get { return _action; }
        set { _action = value; }
    }
    
    public bool kissRun { get; set; }
    public GameObject kissMainObj { get; set; }
    public GameObject kissSubObj { get; set; }
    public Vector3 kissMainVector { get; set; }
    public Vector3 kissSubVector { get; set; }
    public GameObject kissEffectObj { get; set; }
    
    /// <summary>
    /// Needs exactly three slash-separated parts; any other count returns. A speed that fails to
    /// parse becomes -1, and any negative speed, parsed or not, keeps the animator's current speed.
    /// Example: "5/20/" plays Move_05 and Dance_07 with both speeds unchanged.
    /// </summary>
    public void animation(string name_)
    {
        string[] names = name_.Split('/');
        string name = names[0];
        decimal speed_ = 0;
        
        if(names.Length != 3) { return; }
        if(!decimal.TryParse(names[2], NumberStyles.Number, CultureInfo.InvariantCulture, out speed_)) {
            speed_ = -1;
        }
        
        int moveNo = 0;
        // A non-integer part skips its channel. Numbers above 99 keep all their digits, so 123
        // gives Move_123.
        if(int.TryParse(names[0], out moveNo)) {
            _move.Play(_kAnimationMove + moveNo.ToString("00"), 0, 0f);
            _move.speed = (speed_ < 0 ? _move.speed : (float)speed_);
        }
        
        int actionNo = 0;
        if(int.TryParse(names[1], out actionNo)) {
            // An action number outside 1–43 is not in the table, and the indexer throws
            // KeyNotFoundException.
            _action.Play(_actionList[actionNo], 0, 0f);
            _action.speed = (speed_ < 0 ? _action.speed : (float)speed_);
        }
    }

    public bool isEndKissThrow()
    {
        bool res = kissRun;
        if (res) {
            // normalizedTime reaches 1 once the current state on layer 0 has completed one pass.
            res = _action.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f ? true : false;
        }
        return res;
    }
}
}
