  /*
   * Drives the common menu's status panel: it finds the rank, LP and experience widgets by fixed
   * scene paths, then fills their labels and gauges from DataManager. statusUpdate reads the
   * current values, caches LP and its maximum, sets both gauges, shows or hides the recovery timer
   * and refreshes the experience-boost icon. The lpSub and lpRevobery pairs animate that cached LP
   * one unit at a time: each Init resets the shared step counters, and the matching Update is
   * polled until it returns true, so statusUpdate must have run first to seed the cached values.
   */
  using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using Scenes.Common;

namespace Scenes.Menu.CommonMenu
{
  public class StatusObject : MenuGameObject
  {
    /// <summary>
    /// Every widget below is found under this path, so the scene hierarchy must match it; otherwise
    /// GameObject.Find returns null and the GetComponent calls throw.
    /// </summary>
    private static readonly string rootPath =
    "MenuCmn/" + 
    MenuCmnConst.kAnchorRightTop + "/MenuCmn_StatusPanel/Ctrl_StatusPanel/StatusPanel";
    
    public StatusObject(
        string findPath_, List<string> anmNames_
    ) : 
    base(findPath_, anmNames_)
    {
      statusPanel     = new MenuButtonObject(rootPath);
      lpRecovery      = new MenuButtonObject(rootPath + "/Btn_LpRecovery");

      _expGauge       = GameObject.Find(rootPath + "/ExpGauge_Base/ExpGauge").GetComponent<UISprite>();
      _lpGauge        = GameObject.Find(rootPath + "/LpGauge_Base/LpGauge").GetComponent<UISprite>();
      _rank           = GameObject.Find(rootPath + "/Label_RankNo").GetComponent<UILabel>();
      _nowLp          = GameObject.Find(rootPath + "/Label_LpNo").GetComponent<UILabel>();
      _fullLp         = GameObject.Find(rootPath + "/Label_LpBase").GetComponent<UILabel>();
      _timeObject     = GameObject.Find(rootPath + "/LpGauge_Base/LpGauge/Label_Lp");
      _time           = GameObject.Find(rootPath + "/LpGauge_Base/LpGauge/Label_Lp").GetComponent<UILabel>();

      _fullLp.text    = "100";
      _nowLp.text     = "100";
      _rank.text      = "1";
      _time.text      = string.Empty;
      _checkRank      = 0;
      // The icon's two animations are keyed by their suffix, so ExpUpCheck plays them as "Off" and
      // "On".
      _expUp          = new MenuGameObject(
        statusPanel.gameObj.transform.FindChild("IconExp").gameObject,
        new List<string>{"FukiScale_Off", "FukiScale_On"});
    }
    ~StatusObject()
    {
      statusPanel     = null;
      lpRecovery      = null;

      _expGauge       = null;
      _lpGauge        = null;
      _rank           = null;
      _fullLp         = null;
      _nowLp          = null;
      _time           = null;
      _expUp          = null;
    }

    public void statusUpdate()
    {
      _rank.text      = DataManager.userStatus.player_rank.ToString();
      _fullLp.text    = DataManager.rankStatus(0).lp_max.ToString();
      _nowLp.text     = DataManager.userStatus.lp.ToString();

      // Cached as floats so the gauge ratio uses float division and the LP step animations can
      // move the value.
      _lpBaseValue    = DataManager.rankStatus(0).lp_max;
      _lpNowValue     = DataManager.userStatus.lp;

      // LP above the maximum is clamped to a full gauge; for example 30 of 60 gives 0.5, while 120
      // of 60 gives 1.0.
      float lpGaugeValue = (_lpNowValue / _lpBaseValue > 1.0f) ? 
                                     1.0f : _lpNowValue / _lpBaseValue;
      _lpGauge.fillAmount = lpGaugeValue;
      
      float expGaugeValue   = 0.0f;
      if (DataManager.userStatus.player_rank <= 998)
      {
        // With rankStatus(0) and rankStatus(1) experience of 100 and 300 and a user total of 250,
        // the gauge is (250 - 100) / 200 = 0.75.
        float rankPrevExp   = DataManager.rankStatus(0).player_exp;
        float rankAfterExp  = DataManager.rankStatus(1).player_exp;
        float rankAll       = rankAfterExp - rankPrevExp;
        float userExpAll    = DataManager.userStatus.player_exp;
        float rankValue     = userExpAll  - rankPrevExp;
        // A span that truncates to zero is shown as a full gauge instead of being divided by.
        int chk_rankAll     = (int)rankAll;
        if (chk_rankAll == 0)
        {
          expGaugeValue   = 1.0f;
        }
        else
        {
          expGaugeValue   = (rankValue / rankAll > 1.0f) ? 
                                     1.0f : rankValue  / rankAll;
        }
      }
      else if (DataManager.userStatus.player_rank <= 9998)
      {
        // Ranks 999 to 9998 take their fill from explimitOverManager after updating it with the
        // current rank and experience; rank 9999 and above is always full.
        DataManager.explimitOverManager.update(DataManager.userStatus.player_rank, 
                                               DataManager.userStatus.player_exp);
        expGaugeValue   = DataManager.explimitOverManager.fill;
      }
      else if (DataManager.userStatus.player_rank >= 9999)
      {
        expGaugeValue = 1.0f;
      }

      _expGauge.fillAmount = expGaugeValue;
      
      // Only an LP exactly equal to the maximum hides the recovery timer; any other value shows
      // minutes and seconds from LpManager.
      if (DataManager.rankStatus(0).lp_max == DataManager.userStatus.lp)
      {
        _timeObject.SetActive(false);
      }
      else
      {
        _timeObject.SetActive(true);
        _time.text  = string.Format(StringIchuManager.getString(LSE.enStr.MenuCommon_Common_LPTime),LpManager.minutes,LpManager.second);
      }
      
      ExpUpCheck();
    }

    /// <summary>
    /// LP減少演出を初期化
    /// </summary>
    public void lpSubInit(int endValue_)
    {
      _waitTimer    = 0;
      _endValue     = endValue_;
      _nowValue     = 0;
    }
    
    /// <summary>
    /// false:LP減少中
    /// true:LP減少演出終了
    /// </summary>
    public bool lpSubUpdate()
    {
      // Steps only on every second call: the first call raises _waitTimer to 1 and returns, and
      // the next resets it and moves LP down by one, not below zero.
      if (_waitTimer < 1)
      {
        _waitTimer++;
        return false;
      }
      _waitTimer      = 0;
      _nowValue++;
      _lpNowValue--;
      if (_lpNowValue < 0)
      {
        _lpNowValue = 0;
      }

      float lpGaugeValue = (_lpNowValue / _lpBaseValue > 1.0f) ? 1.0f : _lpNowValue / _lpBaseValue;
      _lpGauge.fillAmount = lpGaugeValue;

      // With endValue_ 3 this returns true on the sixth call; an end value below 1 is never
      // matched, because _nowValue is already 1 after the first step.
      if (_nowValue == _endValue)
      {
        return true;//演出終了
      }
      return false;
    }

   /// <summary>
    /// LP回復演出を初期化
    /// </summary>
    /// <param name="endValue_">終了値</param>
    public void lpRevoberyInit(int endValue_)
    {
      _waitTimer    = 0;
      _endValue     = endValue_;
      _nowValue     = 0;
    }
    
    /// <summary>
    /// false:LP回復中
    /// true:LP回復演出終了
    /// </summary>
    public bool lpRevoberyUpdate()
    {
      // Uses the same two-call pacing as lpSubUpdate but raises LP; the gauge stays at 1.0 once LP
      // passes the maximum.
      if (_waitTimer < 1)
      {
        _waitTimer++;
        return false;
      }
      _waitTimer      = 0;
      _nowValue++;
      _lpNowValue++;
      if (_lpNowValue < 0)
      {
        _lpNowValue = 0;
      }
      float lpGaugeValue = (_lpNowValue / _lpBaseValue > 1.0f) ? 1.0f : _lpNowValue / _lpBaseValue;
      _lpGauge.fillAmount = lpGaugeValue;

      if (_nowValue == _endValue)
      {
        return true;//演出終了
      }
      return false;
    }
    private void ExpUpCheck()
    {
      // When exp_bonus_rank is 0, the icon is hidden on every call and _checkRank is left
      // unchanged.
      if (DataManager.basicInfoData.master.exp_bonus_rank == 0)
      {
        if (_expUp.gameObj.activeSelf)
        {
          _expUp.gameObj.SetActive(false);
        }
        return;
      }
      //1回アイコン設定したらランク更新されるまでチェックしない
      if (_checkRank != DataManager.userStatus.player_rank)
      {
        // _checkRank starts at 0, so the first call at any rank above 0 evaluates; after that, the
        // boost check runs again only when the rank changes.
        _checkRank = DataManager.userStatus.player_rank;
        if (DataManager.isExpBoostRank(DataManager.userStatus.player_rank))
        {
          if (!_expUp.gameObj.activeSelf)
          {
            _expUp.gameObj.SetActive(true);
          }
          _expUp.play("On");
        }
        else
        {
          _expUp.play("Off");
          if (_expUp.gameObj.activeSelf)
          {
            _expUp.gameObj.SetActive(false);
          }
        }
      }
    }

    //変数
    public MenuButtonObject statusPanel { get; private set; } 
    public MenuButtonObject lpRecovery{ get; private set; }
    
    //private
    private UISprite _expGauge;
    private UISprite _lpGauge;
    private float    _lpBaseValue;
    private float    _lpNowValue;
    private int      _nowTimer;
    /// <summary>
    /// Shared by both LP animations, so calling either Init resets the progress of the other.
    /// </summary>
    private int      _waitTimer;
    private int      _endValue;
    private int      _nowValue;
    
    private MenuGameObject  _expUp;
    public ushort           _checkRank;
    
    //Label
    private UILabel _rank;
    private UILabel _fullLp;
    private UILabel _nowLp;
    private UILabel _time;
    private GameObject _timeObject;
  }
}
