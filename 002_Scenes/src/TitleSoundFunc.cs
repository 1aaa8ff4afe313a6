/*
 * Holds five callback slots that parameterless public methods fire: titleFunc00 through
 * titleFunc03 call func00Action through func03Action, and titleFuncDelay calls func04Action. Each
 * method skips its slot when it is null. Awake clears every slot, so callbacks have to be assigned
 * after the component wakes.
 */
using UnityEngine;
using Scenes.Common;
using System;

// spec 0092- Add
// タイトルは開始時くまちゃんアニメーション
// 音再生専用クラス
public class TitleSoundFunc : MonoBehaviour
{
    #region プロパティ
    
    /// <summary>
    /// Each property is a plain pass-through, so setting it replaces any earlier callback instead
    /// of adding another one.
    /// </summary>
    private Action _func00Action = null;
    public Action func00Action
    {
        get{ return _func00Action; }
        set{ _func00Action = value; }
    }

    private Action _func01Action = null;
    public Action func01Action
    {
        get{ return _func01Action; }
        set{ _func01Action = value; }
    }

    private Action _func02Action = null;
    public Action func02Action
    {
        get{ return _func02Action; }
        set{ _func02Action = value; }
    }

    private Action _func03Action = null;
    public Action func03Action
    {
        get{ return _func03Action; }
        set{ _func03Action = value; }
    }

    private Action _func04Action = null;
    public Action func04Action
    {
        get{ return _func04Action; }
        set{ _func04Action = value; }
    }
    
    #endregion プロパティ

    private void Awake()
    {
        // Starting from release leaves every slot null until a caller assigns one.
        release();
    }

    /// <summary>
    /// アニメーションの途中で呼びだす
    /// </summary>
    public void titleFunc00()
    {
        if( func00Action != null )
        {
            func00Action();
        }
        
    }

    /// <summary>
    /// アニメーションの途中で呼びだす
    /// </summary>
    public void titleFunc01()
    {
        if( func01Action != null )
        {
            func01Action();
        }
        
    }

    /// <summary>
    /// アニメーションの途中で呼びだす
    /// </summary>
    public void titleFunc02()
    {
        if( func02Action != null )
        {
            func02Action();
        }
        
    }

    /// <summary>
    /// アニメーションの途中で呼びだす
    /// </summary>
    public void titleFunc03()
    {
        if( func03Action != null )
        {
            func03Action();
        }
        
    }

    /// <summary>
    /// アニメーションの最後に呼び出す
    /// </summary>
    public void titleFuncDelay()
    {
        // The fifth slot belongs to titleFuncDelay; there is no titleFunc04.
        if( func04Action != null )
        {
            func04Action();
        }
        
        return;
    }

    /// <summary>
    /// メモリの開放
    /// </summary>
    public void release()
    {
        // Nulling every slot stops the five methods from calling anything and drops their
        // references to the callbacks until new ones are set.
        func00Action = null;
        func01Action = null;
        func02Action = null;
        func03Action = null;
        func04Action = null;
    }
}
