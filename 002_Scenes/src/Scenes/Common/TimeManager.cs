/*
 * Keeps one shared clock for the game: a server epoch time in milliseconds is anchored to Unity's
 * realtimeSinceStartup, so the current time can be extrapolated, and each Update also records the
 * per-frame delta. Almost every static helper reads virtualNowTime, which returns 0 until
 * virtualNowTimeSet has been called, and converts DateTime values to epoch milliseconds by
 * relabelling them as UTC. On that clock the helpers build elapsed and remaining day/hour/minute
 * splits, "ago" labels, date-window checks, and open/close countdowns. The countdowns come from
 * seven-character weekday masks (Sunday first) and 24-character hour masks, and also from sign-in
 * time slots parsed from JSON. Static members read through the singleton, so an Awake must have
 * run before any of them is called.
 */
using UnityEngine;
using System;
using PrideRia;
using LitJson;
using System.Collections.Generic;

using Common.Data.Server;
using Common.Data.Server.Common;
using Common.Data.Client;

namespace Scenes.Common
{
	public class TimeManager : MonoBehaviour
	{
		/// <summary>
		/// Set only by the first Awake. Later instances leave it unchanged and their Update returns
		/// early, so exactly one object drives the shared timing fields. Static members dereference
		/// it, so calling one before any Awake throws NullReferenceException.
		/// </summary>
		private static TimeManager _instance = null;

		private void Awake()
		{
			Sys.Log("Awake:TimeManager");
			// The first instance claims the singleton and zeroes every timing field, which leaves
			// the virtual clock in its unset state (_baseEpochTime 0).
			if( _instance == null ) {
				_instance = this;

				_instance._nowTime = 0;
				_instance._beforeTime = 0;
				_instance._deltaTime = 0;
				_instance._baseEpochTime = 0;
				_instance._startTime = 0;
				_instance._lastHighCom = 0;
			}
		}

		void Start( )
		{
		}

		void Update( )
		{
			// Duplicate components exit here so they do not overwrite the shared delta twice per
			// frame.
			if( _instance != this ) {
				return;
			}
			// realtimeSinceStartup ignores Time.timeScale. On the first Update _beforeTime is
			// still 0, so the first delta equals the whole time since startup.
			_instance._nowTime = Time.realtimeSinceStartup;
			_instance._deltaTime = _instance._nowTime - _instance._beforeTime;
			_instance._beforeTime = _instance._nowTime;
		}

		public static void virtualNowTimeSet(long nowTime_)
		{
			Sys.Log("------------------------------\nvirtualTimeSet:" + nowTime_ + "\n------------------------------");
			// Anchors the virtual clock by storing the server epoch milliseconds together with the
			// real time of this call. virtualNowTime extrapolates forward from this pair.
			_instance._baseEpochTime = nowTime_;
			_instance._startTime = Time.realtimeSinceStartup;
		}

		public static long virtualNowTime()
		{
			// A base of 0 marks the clock as unset. The diff helpers check for this 0 and report
			// zeros.
			if(_instance._baseEpochTime == 0) {
				return 0;
			}
			// Elapsed real seconds since the anchor, scaled to milliseconds and truncated.
			// Example: anchored to 1,000,000 at realtime 10.0 s, a read at 12.5 s gives 1,002,500.
			long sa = (long)(((double)Time.realtimeSinceStartup - (double)_instance._startTime) * 1000.0);
			long ret = _instance._baseEpochTime + sa;

			return ret;
		}

		public static DateTime virtualNowDate()
		{
			// With the clock unset this yields the epoch itself, because the offset is 0.
			DateTime ret = kEpochTime.AddMilliseconds(virtualNowTime());
			return ret;
		}

        public static void calcDiffDate(DateTime startTime_, Action<uint, uint, uint> delegate_, long addTime_ = 0)
        {
            CalcDiffDate (virtualNowTime (), startTime_, delegate_, addTime_);
        }

        public static void calcDiffDate(long targetTime_, DateTime startTime_, Action<uint, uint, uint> delegate_, long addTime_ = 0)
        {
            CalcDiffDate (targetTime_, startTime_, delegate_, addTime_);
        }

        /// <summary>
        /// Reports how long ago startTime_ was, measured from virtualNowTime_, with addTime_ added
        /// in milliseconds. A negative duration or an unset clock (0) reports 0,0,0.
        /// </summary>
        private static void CalcDiffDate(long virtualNowTime_, DateTime startTime_, Action<uint, uint, uint> delegate_, long addTime_ = 0)
        {
            // Relabels the kind as UTC without converting, so a local time is read as if it were
            // UTC.
            DateTime utcStart = DateTime.SpecifyKind (startTime_, DateTimeKind.Utc);

            if (virtualNowTime_ != 0)
            {
                DateTime nowDate = kEpochTime.AddMilliseconds (virtualNowTime_);
                TimeSpan diff = nowDate - (kEpochTime.AddMilliseconds (utcStart.Subtract (kEpochTime).TotalMilliseconds));

                long duration = (long)(diff.TotalMilliseconds + addTime_);

            if (0 <= duration)
            {
                // Dividing by _kHour (60) here turns seconds into whole minutes. Example:
                // 90,061,000 ms gives 90,061 s, then 1501 minutes, which splits into 1 day, 61
                // minutes, then 1 hour and 1 minute.
                long duration_minutes = duration / 1000 / _kHour;
                long days = duration_minutes / _kDayMinuts;
                duration_minutes %= _kDayMinuts;

                long hour = duration_minutes / _kHour;
                duration_minutes %= _kHour;

                long minutes = duration_minutes;

                delegate_((uint)days, (uint)hour, (uint)minutes);
            }
            else
            {
                delegate_(0, 0, 0);
            }
            }
            else
            {
                delegate_(0, 0, 0);
            }
        }

        public static void calcDiffFutureDate(DateTime startTime_, Action<uint, uint, uint> delegate_, long addTime_ = 0)
        {
            CalcDiffFutureDate (virtualNowTime (), startTime_, delegate_, addTime_);
        }

        public static void calcDiffFutureDate(long targetMillsecond_, DateTime startTime_, Action<uint, uint, uint> delegate_, long addTime_ = 0)
        {
            CalcDiffFutureDate (targetMillsecond_, startTime_, delegate_, addTime_);
        }

        /// <summary>
        /// Mirror of CalcDiffDate that reports the time remaining until startTime_ instead of the
        /// time elapsed. It gives 0,0,0 once startTime_ has passed or when the reference time is 0.
        /// </summary>
        private static void CalcDiffFutureDate(long millisecond_, DateTime startTime_, Action<uint, uint, uint> delegate_, long addTime_ = 0)
        {
            DateTime utcStart = DateTime.SpecifyKind (startTime_, DateTimeKind.Utc);

            if (millisecond_ != 0)
            {
                // The operands are reversed compared with CalcDiffDate: target minus reference.
                // The result is positive only while startTime_ is still ahead.
                TimeSpan diff = kEpochTime.AddMilliseconds (utcStart.Subtract (kEpochTime).TotalMilliseconds) - (kEpochTime.AddMilliseconds (millisecond_));

                long duration = (long)(diff.TotalMilliseconds + addTime_);

                if (0 <= duration)
                {
                    long duration_minutes = duration / 1000 / _kHour;
                    long days = duration_minutes / _kDayMinuts;
                    duration_minutes %= _kDayMinuts;

                    long hour = duration_minutes / _kHour;
                    duration_minutes %= _kHour;

                    long minutes = duration_minutes;

                    delegate_((uint)days, (uint)hour, (uint)minutes);
                }
                else
                {
                    delegate_(0, 0, 0);
                }
            }
            else
            {
                delegate_(0, 0, 0);
            }
        }

		public static long epochTimeGet( DateTime date_ )
		{
			// Only the kind is changed, so any DateTime is treated as UTC wall time when measured
			// against the 1970 epoch.
			DateTime utcStart = System.DateTime.SpecifyKind( date_, DateTimeKind.Utc );
			return (long) utcStart.Subtract( kEpochTime ).TotalMilliseconds;
		}
        //value:値 bfo:前　秒数を時間・分前に変換
        public static void calcDiffDate(ref int value_, ref string bfo_, uint second_)
        {
            //60秒以下（1分前）
            if (second_ < 60)
            {
                // Any value under a minute is reported as 0 with the minutes label.
                value_ = 0;
                bfo_ = "分前";
            }
            //1時間以下（何分前）
            else if (second_ < 3600)
            {
                value_ = (int)(second_ / 60);
                bfo_ = "分前";
            }
            //24時間以下（何時間前）
            else if (second_ < 86400)
            {
                // Values are truncated. Example: 7,199 s gives 1 with the hours label, and 7,200 s
                // gives 2.
                value_ = (int)(second_ / 3600);
                bfo_ = "時間前";
            }
            //1日以上（日前）
            else if (second_ >= 86400)
            {
                value_ = (int)(second_ / 86400);
                bfo_ = "日前";
            }
            else//処理しない
            {
                value_ = 0;
                bfo_ = string.Empty;
            }
        }
        public static void calcDiffDate(ref int value_, ref string bfo_, DateTime indate_)
        {
            uint _allCalcSecond = 0;
            // Feeds the elapsed split back as seconds so it can be bucketed below. Because the
            // split is minute-granular, leftover seconds are dropped, and a future or unset time
            // gives 0 with the minutes label.
            calcDiffDate(
                indate_,
                (dd, hh, mm) =>
                {
                    _allCalcSecond = (uint)((dd * 86400) + (hh * 3600) + (mm * 60));
                },
                0
            );
            calcDiffDate(ref value_, ref bfo_, _allCalcSecond);
        }
        public static uint calcSecond(DateTime date_)
        {
            uint _allCalcSecond = 0;
            // Same conversion as above. The result is elapsed seconds rounded down to a whole
            // minute, and it is 0 for future dates or an unset clock.
            calcDiffDate(
                date_,
                (dd, hh, mm) =>
                {
                    _allCalcSecond = (uint)((dd * 86400) + (hh * 3600) + (mm * 60));
                },
                0
            );
            return _allCalcSecond;
        }   
    
		public static float deltaTime()
		{
			// Real seconds between the two most recent Update calls of the singleton.
			return _instance._deltaTime;
		}

		public static long deltaMiriTime()
		{
			double nowTime = _instance._deltaTime;

			// Truncates toward zero. Example: a delta of 0.0166 s gives 16.
			nowTime = nowTime * 1000;
			return (long)nowTime;
		}


        // 秒を日に変換
        public static uint secondToDay(uint second_,uint max_ = _kMaxDay)
        {
              // Returns whole days, capped at max_ (9999 by default). Example: 200,000 s gives 2.
              uint _rt = max_;
            if(0<= second_)
            {
                uint _day   =  (((second_ / 60)/60)/24) ;
                _day = (max_ < _day) ? max_   : _day;
              _rt = _day;
            }
            return _rt;
        }

        static public long unixNowTime()
        {
            // Reads the device clock, not the virtual clock, so it does not follow
            // virtualNowTimeSet.
            TimeSpan currentTime = System.DateTime.Now.ToUniversalTime() - kEpochTime;
            return ((long)currentTime.TotalMilliseconds);
        }

        static public bool overStartDay ( System.DateTime start_ ) {
            System.DateTime utcStart = System.DateTime.SpecifyKind( start_, System.DateTimeKind.Utc );
            double days = utcStart.Subtract( TimeManager.kEpochTime ).TotalMilliseconds;
            // True once start_ is at or before virtual now. With the clock unset (0), any start
            // after 1970 gives false.
            bool ret = ( days <= TimeManager.virtualNowTime() );
            return ret;
        }

        static public bool inEndDay ( System.DateTime end_ ) {
            System.DateTime utcEnd = System.DateTime.SpecifyKind( end_, System.DateTimeKind.Utc );
            double days = utcEnd.Subtract( TimeManager.kEpochTime ).TotalMilliseconds;
            // True while end_ is at or after virtual now. With the clock unset, any end after 1970
            // gives true.
            bool ret = ( days >= TimeManager.virtualNowTime() );
            return ret;
        }

        static public bool dayActive ( System.DateTime start_ , System.DateTime end_ ) {
            // The window is inclusive at both ends. Both helpers relabel their input as UTC.
            bool ret = (overStartDay ( start_ ) && inEndDay ( end_ ));
            return ret;
        }

        // 現在の曜日取得
        // 日曜日(0)
        // 月曜日(1)
        // 火曜日(2)
        // 水曜日(3)
        // 木曜日(4)
        // 金曜日(5)
        // 土曜日(6)
        static public DayOfWeek getWeek()
        {
            // The weekday of the virtual time, read as UTC, which matches the indexing of the week
            // masks elsewhere in this class.
            DateTime ret = kEpochTime.AddMilliseconds(virtualNowTime());
            return ret.DayOfWeek;
        }

        // プレイヤーの年齢計算
        static public int playerAge(string yymmdd_)
        {
            // Expects a year-month-day string separated by '-'. The D4/D2 format specifiers have
            // no effect on string arguments, so each part must already be zero-padded for the
            // concatenated number to line up.
            string[] splStr = yymmdd_.Split('-');
            DateTime now = kEpochTime.AddMilliseconds(virtualNowTime());
            string bf = string.Format(@"{0:D4}{1:D2}{2:D2}", splStr[0], splStr[1], splStr[2]);
            string af = string.Format(@"{0:D4}{1:D2}{2:D2}", now.Year, now.Month, now.Day);
            int numAf = int.Parse(af);
            int numBf = int.Parse(bf);

            // Subtracting yyyymmdd integers and dividing by 10,000 counts a year only once the
            // month-day has been reached. Example: a difference of 239,999 gives 23.
            int ageNum = (numAf - numBf) / (100*100);

            return ageNum;
        }

        // 月（1-12）
        static public bool isMonth(int month_)
        {
            DateTime now = kEpochTime.AddMilliseconds(virtualNowTime());
            // Compares the UTC month of the virtual time with month_, which is in the range 1-12.
            return (now.Month == month_) ? true : false;
        }

        static public bool isDate(int month, int day)
        {
            DateTime now = kEpochTime.AddMilliseconds(virtualNowTime());

            return ((now.Month == month) && (now.Day == day)) ? true : false;
        }

        // 時間（0-23）
        static public bool isHour(int hour_)
        {
            // Compares the UTC hour of the virtual time with hour_, which is in the range 0-23.
            DateTime now = kEpochTime.AddMilliseconds(virtualNowTime());
            return (now.Hour == hour_) ? true : false;
        }

        static public bool isOverDay(DateTime day_)
        {
            TimeSpan time = (day_ - kEpochTime);
            // Compares whole days since the epoch, so the result is true only when day_ falls on
            // an earlier UTC day than now, not merely an earlier time. DateTime subtraction
            // ignores Kind.
            long days = (long)time.TotalMilliseconds / kDayMillSecond;
            long nowDays = TimeManager.virtualNowTime() / kDayMillSecond;
            Sys.Log("経過日数1:"+ days + "  現在:" +  nowDays);
            return (days < nowDays) ? true : false;
        }

        static public bool isOverMilliSecond(DateTime day_)
        {
            TimeSpan time = (day_ - kEpochTime);
            long millis = (long)time.TotalMilliseconds;
            long nowMillis = TimeManager.virtualNowTime();
            Sys.Log("経過ミリ秒:" + millis + "  現在:" + nowMillis);
            // Strict comparison, so a time exactly equal to now does not count as over.
            return (millis < nowMillis) ? true : false;
        }

        // 時間加算
        static public DateTime dateTimeAddMiriSecond(DateTime inDate_, long addMiriSecond_)
        {
            DateTime utcf = System.DateTime.SpecifyKind(inDate_, DateTimeKind.Utc);
            // The result is built from kEpochTime and so carries Unspecified kind, even though the
            // input was relabelled as UTC.
            long time = (long)(utcf.Subtract(TimeManager.kEpochTime).TotalMilliseconds + addMiriSecond_);
            return kEpochTime.AddMilliseconds(time);
        }

        static public bool signAdvanceOk(string timeJson_)
        {
            bool ret = false;
            int overTimeIndex = -1;
            // The JSON is a list of [startHour, durationHours] pairs. Each pair becomes a window
            // measured from today's UTC midnight of the virtual clock.
            List<List<int>> timeList = LitJson.JsonMapper.ToObject<List<List<int>>>(timeJson_);
            DateTime now = virtualNowDate();
            DateTime nowDateStart = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0, 0);
            List<Dictionary<string, long>> timeTable = new List<Dictionary<string, long>>();
            long nowStart = epochTimeGet(nowDateStart);
            Sys.Log("nowStart="+ nowStart);
            for (int i = 0; i < timeList.Count; i++)
            {
                timeTable.Add(new Dictionary<string, long>());
                timeTable[i]["start"] = nowStart + ((long)timeList[i][0] * kHourMiliSecond);
                timeTable[i]["end"] = timeTable[i]["start"] + ((long)timeList[i][1] * kHourMiliSecond);
                // A slot that runs past hour 24 also needs its part carried over from yesterday.
                // If several slots overflow, only the last one is remembered.
                if (timeList[i][0] + timeList[i][1] > 24)
                {
                    overTimeIndex = i;
                }
            }

            if (overTimeIndex != -1)
            {
                Sys.Log("日またぎ有り");
                timeTable.Add(new Dictionary<string, long>());
                int addIndex = timeTable.Count - 1;
                // Example: slot [22, 4] adds a window from yesterday 22:00 (midnight minus 2 h) to
                // today 02:00 (midnight plus 2 h).
                int setHour = timeList[overTimeIndex][0] + timeList[overTimeIndex][1] - 24;
                int minusTime = 24 - timeList[overTimeIndex][0];
                timeTable[addIndex]["start"] = nowStart - ((long)minusTime * kHourMiliSecond);
                timeTable[addIndex]["end"] = nowStart + ((long)setHour * kHourMiliSecond);
            }

            // Windows are half-open, [start, end), and the first match wins. The lambda returns -1
            // when the time falls in no window.
            Func<long, int> IndexSearch = ((long timeMiri) =>
            {
                int retIndex = -1;
                for (int i = 0; i < timeTable.Count; i++)
                {
                    if (timeTable[i]["start"] <= timeMiri && timeTable[i]["end"] > timeMiri)
                    {
                        retIndex = i;
                        break;
                    }
                }
                return retIndex;
            });

            // Only the first entry in dictionary enumeration order is examined, because the loop
            // breaks after one pass. The result is true when now is inside a slot and that entry's
            // up_date is in a different slot or in none.
            if (DataManager.userData.u_event_sign != null && DataManager.userData.u_event_sign.Count > 0)
            {

                foreach (KeyValuePair<string, UserEventSignData> pair in DataManager.userData.u_event_sign)
                {
                    UserEventSignData tempData = pair.Value;
                    // まずはその時代のインデックスを求める
                    int startTimeIndex = IndexSearch(epochTimeGet(tempData.up_date));
                    // 現在の時間のインデックスを求める
                    int endTimeIndex = IndexSearch(virtualNowTime());
                    // インデックスが違う場合は有効
                    if (endTimeIndex != -1)
                    {
                        ret = ((endTimeIndex == startTimeIndex) ? false : true);
                    }
                    else
                    {
                        ret = false;
                    }
                    break;
                }
            }
            else
            {
                // With no sign records, being inside any slot is enough.
                int endTimeIndex = IndexSearch(virtualNowTime());
                if(endTimeIndex != -1)
                {
                    ret = true;
                }
            }

            return ret;
        }


        static public void nextSignAdvanceTime(string timeJson_,Action<byte,byte>ret_)
        {
            int overTimeIndex = -1;
            // Builds the same slot table as signAdvanceOk, including the wrapped copy from
            // yesterday.
            List<List<int>> timeList = LitJson.JsonMapper.ToObject<List<List<int>>>(timeJson_);
            DateTime now = virtualNowDate();
            DateTime nowDateStart = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0, 0);
            List<Dictionary<string, long>> timeTable = new List<Dictionary<string, long>>();
            long nowStart = epochTimeGet(nowDateStart);
            for (int i = 0; i < timeList.Count; i++)
            {
                timeTable.Add(new Dictionary<string, long>());
                timeTable[i]["start"] = nowStart + ((long)timeList[i][0] * kHourMiliSecond);
                timeTable[i]["end"] = timeTable[i]["start"] + ((long)timeList[i][1] * kHourMiliSecond);
                if (timeList[i][0] + timeList[i][1] > 24)
                {
                    overTimeIndex = i;
                }
            }

            if (overTimeIndex != -1)
            {
                timeTable.Add(new Dictionary<string, long>());
                int addIndex = timeTable.Count - 1;
                int setHour = timeList[overTimeIndex][0] + timeList[overTimeIndex][1] - 24;
                int minusTime = 24 - timeList[overTimeIndex][0];
                timeTable[addIndex]["start"] = nowStart - ((long)minusTime * kHourMiliSecond);
                timeTable[addIndex]["end"] = nowStart + ((long)setHour * kHourMiliSecond);
            }

            // long.MaxValue stands for "no candidate yet". Each slot start later than now competes
            // for the smallest gap.
            long endTime = long.MaxValue;
            long calcTime = 0;
            bool forward = false;
            for(int i= 0;i< timeTable.Count; i++)
            {
                // 現在の時間より1つ先が存在する場合
                if (timeTable[i]["start"] > virtualNowTime())
                {
                    calcTime = timeTable[i]["start"] - virtualNowTime();
                    // より短い時間が来るまで
                    if (calcTime < endTime)
                    {
                        endTime = calcTime;
                        forward = true;
                    }
                }
            }

            // 先が存在しない場合は24時間足したスタートで計算する
            if (forward == false)
            {
                // With no later start today, every start is shifted one day ahead and the nearest
                // of those is chosen.
                for (int i = 0; i < timeTable.Count; i++)
                {
                    if ((timeTable[i]["start"] + kDayMillSecond) > virtualNowTime())
                    {
                        calcTime = timeTable[i]["start"] + kDayMillSecond - virtualNowTime();
                        // より短い時間が来るまで
                        if (calcTime < endTime)
                        {
                            endTime = calcTime;
                        }
                    }
                }
            }

            // Example: a gap of 5,400,000 ms gives 1 hour and 30 minutes.
            byte endHour = (byte)(endTime / kHourMiliSecond);
            byte endMin = (byte)((endTime % (kHourMiliSecond)) / 60000); // 60000ミリ秒は一分

            ret_(endHour, endMin);
        }

        /// <summary>
        /// Reports a state code with a countdown. 1 means the event has not started, 4 means it has
        /// ended, 2 means the song is open (the time shown is until it closes), and 3 means the
        /// song is closed. For 3 the time shown is until it reopens, or zeros when the song's or
        /// the event's end comes first.
        /// </summary>
        static public void eventTime(EventGroupFestivalInfoData eventData_, SpecialSongListData songData_, Action<int, byte, byte, byte> callback_)
        {
            byte day = 0;
            byte hour = 0;
            byte minutes = 0;

            if (!overStartDay(eventData_.op_date))
            {
                callback_(1, 0, 0, 0);
                return;
            }
            if (!inEndDay(eventData_.ed_date))
            {
                callback_(4, 0, 0, 0);
                return;
            }

            if (EventSongOpenCheck(songData_))
            {
                OpenToCloseTime(eventData_, songData_, (d_, h_, m_) =>
                {
                    day = d_;
                    hour = h_;
                    minutes = m_;
                });

                callback_(2, day, hour, minutes);
            }
            else
            {
                bool result = CloseToOpenTime(eventData_, songData_, (d_, h_, m_) =>
                {
                    day = d_;
                    hour = h_;
                    minutes = m_;
                });
                if (result)
                {
                    callback_(3, day, hour, minutes);
                }
                else
                {
                    callback_(3, 0, 0, 0);
                }
            }
        }

        static private bool EventSongOpenCheck(SpecialSongListData songData_)
        {
            // The song's own date window is checked first. Then the weekday mask is indexed by
            // DayOfWeek (Sunday is 0) and the hour mask by the UTC hour. An all-ones mask skips
            // the lookup.
            if (!dayActive(songData_.op_date, songData_.ed_date))
            {
                return false;
            }
            if(songData_.week_object != "1111111")
            {
                int week = (int)getWeek();
                if (songData_.week_object[week] == '0')
                {
                    return false;
                }
            }
            if(songData_.hour_object!= "111111111111111111111111")
            {
                int hour = virtualNowDate().Hour;
                if (songData_.hour_object[hour] == '0')
                {
                    return false;
                }
            }

            return true;
        }

        static public bool stageOpenCheck(StageStatus stageData_)
        {
            try
            {

                //デバックの誕生日機能を使われた時に終わりすぎて開けれなくならないように一時的な措置

                if (DataManager.customDebug == true)
                {
                    // Debug path: a parsed birthday before year 1800 opens every stage. A parse
                    // failure raises a SystemException, which the catch below turns into true.
                    DateTime tempDate = System.DateTime.Parse( DataManager.userData.birthday);
                    int tempYear = tempDate.Year;
                    if( tempYear < 1800)
                    {
                        return true;
                    }
                }

                //タグがない場合もすり抜ける
                if (stageData_.st_date.Year > 1 &&
                    stageData_.ed_date.Year > 1 && 
                    !dayActive(stageData_.st_date, stageData_.ed_date))
                {
                    return false;
                }

                // A null mask means no weekday restriction. An index past the mask's end throws
                // and is caught below.
                if (stageData_.week_object != null && stageData_.week_object != "1111111")
                {
                    Sys.Log("曜日判定");
                    int week = (int)getWeek();
                    if (stageData_.week_object[week] == '0')
                    {
                        return false;
                    }

                }

                if (stageData_.hour_object != null &&  stageData_.hour_object != "111111111111111111111111")
                {
                    int hour = virtualNowDate().Hour;
                    Sys.Log("時間判定");
                    if (stageData_.hour_object[hour] == '0')
                    {
                        return false;
                    }
                }
            }
            catch(System.SystemException)
            {
                Sys.Log("exception");
                // Any SystemException inside the checks leaves the stage open.
                return true;
            }
            return true;
        }

        static public bool customMenuBgOpenCheck(CustomMenuBgStatus customMenuBgData_)
        {
            try
            {
                // Same rules as stageOpenCheck, without the debug shortcut.
                if (customMenuBgData_.st_date.Year > 1 &&
                    customMenuBgData_.ed_date.Year > 1 &&
                    !dayActive(customMenuBgData_.st_date, customMenuBgData_.ed_date))
                {
                    return false;
                }

                if (customMenuBgData_.week_object != null && customMenuBgData_.week_object != "1111111")
                {
                    Sys.Log("曜日判定");
                    int week = (int)getWeek();
                    if (customMenuBgData_.week_object[week] == '0')
                    {
                        return false;
                    }

                }

                if (customMenuBgData_.hour_object != null && customMenuBgData_.hour_object != "111111111111111111111111")
                {
                    int hour = virtualNowDate().Hour;
                    Sys.Log("時間判定");
                    if (customMenuBgData_.hour_object[hour] == '0')
                    {
                        return false;
                    }
                }
            }
            catch (System.SystemException)
            {
                Sys.Log("exception");
                // Unlike stageOpenCheck, a failure here keeps the background closed.
                return false;
            }
            return true;
        }

		/// <summary>
		/// The time until the song stops being open is the smallest of four values: the event's
		/// end, the song's end, the end of the current run of open weekdays, and the end of the
		/// current run of open hours.
		/// </summary>
		private static void OpenToCloseTime(EventGroupFestivalInfoData eventData_, SpecialSongListData data_, Action<byte, byte, byte> callback_)
		{
			long endTime = long.MaxValue;

			long nextTime = epochTimeGet(eventData_.ed_date) - virtualNowTime();
			if (nextTime < endTime)
			{
				endTime = nextTime;
			}

			nextTime = epochTimeGet(data_.ed_date) - virtualNowTime();
			if (nextTime < endTime)
			{
				endTime = nextTime;
			}

			if (data_.week_object != "1111111")
			{//曜日チェック
				int week = (int)getWeek();

				int addDay = 0;
				// The scan starts tomorrow and wraps past Saturday to Sunday. The all-ones check
				// above lets the scan reach a '0' and stop, as long as the mask contains one.
				int after = (week + 1) < data_.week_object.Length ? week + 1 : 0;
				for (int i = after; ; i++)
				{
					if (i >= data_.week_object.Length)
					{
						i = 0;
					}

					if (data_.week_object[i] == '1')
					{
						addDay++;
					}
					else
					{//次公開するまで
						DateTime now = virtualNowDate();
						DateTime nowDate = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0, 0);
						// Closing time is the next UTC midnight plus one day for each consecutive
						// open day. Example: on Monday with mask 0111110, Tuesday to Friday count
						// as 4, so it closes at the start of Saturday.
						long offTime = epochTimeGet(nowDate) + kDayMillSecond;
						long offTime2 = offTime - virtualNowTime();
						long daycalc = kDayMillSecond * addDay;
						nextTime = (offTime2 + daycalc);
						if (nextTime < endTime)
						{
							endTime = nextTime;
						}
						break;
					}
				}
			}

			if (data_.hour_object != "111111111111111111111111")
			{//時間チェック

				int nowHour = virtualNowDate().Hour;
				int addTime = 0;
				int after = (nowHour + 1) < data_.hour_object.Length ? nowHour + 1 : 0;

				for (int i = after; ; i++)
				{
					if (i >= data_.hour_object.Length)
					{
						i = 0;
					}

					if (data_.hour_object[i] == '1')
					{
						addTime++;
					}
					else
					{//公開していない時間まで
						DateTime now = virtualNowDate();
						DateTime nowDate = new DateTime(now.Year, now.Month, now.Day, now.Hour, 0, 0, 0);
						// Next hour boundary plus the counted open hours. Example: at 14:20 with
						// hours 14-17 open, hours 15, 16 and 17 count as 3, so the close is at
						// 18:00 and 3 h 40 m remain.
						long nextHour = epochTimeGet(nowDate) + kHourMiliSecond;
						long nextHour2 = nextHour - virtualNowTime();
						long hourcalc = kHourMiliSecond * addTime;
						nextTime = (nextHour2 + hourcalc);
						if (nextTime < endTime)
						{
							endTime = nextTime;
						}
						break;
					}
				}
			}

			// Splits the remaining milliseconds into days, hours and minutes, each cast to byte.
			byte endDay = (byte)(endTime / kDayMillSecond);
			byte endHour = (byte)((endTime % (kDayMillSecond)) / kHourMiliSecond);
			byte endMin = (byte)(((endTime % (kDayMillSecond)) % kHourMiliSecond) / 60000); // 60000ミリ秒は一分
			callback_(endDay, endHour, endMin);
		}

		/// <summary>
		/// Returns true when the countdown leads to the song reopening. It returns false when the
		/// song's or the event's end comes before that, which eventTime then shows as zeros.
		/// </summary>
		private static bool CloseToOpenTime(EventGroupFestivalInfoData eventData_, SpecialSongListData data_, Action<byte, byte, byte> callback_)
		{
			long endTime = long.MaxValue;

			bool ret = true;
			long nextTime = epochTimeGet(eventData_.ed_date) - virtualNowTime();
            bool hourZero = false;
			
			// Combines the masks into 168 hourly flags, one block of 24 per weekday starting
			// Sunday. A closed day contributes 24 zeros, and an open day contributes the hour
			// mask. Concatenating onto null starts as an empty string.
			string week_hour = null;
			for (int i = 0; i < data_.week_object.Length; i++)
			{
				if (data_.week_object[i] == '0')
					week_hour += "000000000000000000000000";
				else
					week_hour += data_.hour_object;
			}

			// Example: Tuesday 09:xx gives index 2*24+9 = 57.
			int nowTimeIndex = (int)getWeek() * 24;
			nowTimeIndex += virtualNowDate().Hour;
            if (week_hour[nowTimeIndex] == '1')
            {
                // If the current hour is open in the combined mask, the song is closed for another
                // reason, such as its date window, so zeros are reported.
                hourZero = true;
            }
            else
            {
			    int addTime = 0;
			    int after = (nowTimeIndex + 1) < week_hour.Length ? nowTimeIndex + 1 : 0;
			    long fornextTime = 0;
			    for (int i = after; ; i++)
			    {
				    if (i >= week_hour.Length)
				    {
					    i = 0;
				    }

				    if (week_hour[i] == '0')
				    {
					    addTime++;
				    }
				    else
				    {//公開していない時間まで
					    DateTime now = virtualNowDate();
					    DateTime nowDate = new DateTime(now.Year, now.Month, now.Day, now.Hour, 0, 0, 0);
					    // Next hour boundary plus the counted closed hours. Example: at Tuesday
					    // 09:30 with index 60 the next '1', hours 58 and 59 count as 2, so it
					    // opens at 12:00 and 2 h 30 m remain.
					    long nextHour = epochTimeGet(nowDate) + kHourMiliSecond;
					    long nextHour2 = nextHour - virtualNowTime();
					    long hourcalc = kHourMiliSecond * addTime;
					    fornextTime = (nextHour2 + hourcalc);

					    break;
				    }
			    }
			    if (fornextTime < endTime)
			    {
				    endTime = fornextTime;
                    ret = true;
			    }
            }

			// If the song's or the event's end comes before the reopening, the countdown targets
			// that end and the result becomes false.
			nextTime = epochTimeGet(data_.ed_date) - virtualNowTime();
			if (nextTime < endTime)
			{
				endTime = nextTime;
                ret = false;
			}

			nextTime = epochTimeGet(eventData_.ed_date) - virtualNowTime();
			if (nextTime < endTime)
			{
				endTime = nextTime;
                ret = false;
			}

            if (hourZero)
                callback_(0, 0, 0);
            else
            {
                byte endDay = (byte)(endTime / kDayMillSecond);
                byte endHour = (byte)((endTime % (kDayMillSecond)) / kHourMiliSecond);
                byte endMin = (byte)(((endTime % (kDayMillSecond)) % kHourMiliSecond) / 60000); // 60000ミリ秒は一分
                callback_(endDay, endHour, endMin);
            }

            return ret;
		}

		public static bool songTime( JacketData data_, Action<byte, byte, byte> callback_, Action<int> secondCallback_ = null)
		{
			long endTime = long.MaxValue;

			// An expired end date reports zeros, and 0 to the optional seconds callback, and
			// returns false.
			if(isOverMilliSecond(data_.ed_date))
			{//期限終了
				callback_(0,0,0);
				if (secondCallback_ != null)
				{
					secondCallback_(0);
				}
				return false;
			}

			long nextTime = epochTimeGet(data_.ed_date) - virtualNowTime();
			if (nextTime < endTime)
			{
				endTime = nextTime;
			}

			if (data_.week_object != "1111111")
			{//曜日チェック
				int week = (int)getWeek();
				// A weekday or hour that is currently closed also reports zeros and returns false.
				// Otherwise the countdown to close uses the same run-counting as OpenToCloseTime,
				// with only the jacket's end date as an upper bound.
				if (data_.week_object[week] == '0')
				{//今日は公開していない
					callback_(0, 0, 0);
					if (secondCallback_ != null)
					{
						secondCallback_(0);
					}
					return false;
				}

				int addDay = 0;
				int after = (week + 1) < data_.week_object.Length ? week + 1 : 0;
				for (int i = after; ; i++ )
				{
					if (i >= data_.week_object.Length)
					{
						i = 0;
					}

					if (data_.week_object[i] == '1')
					{
						addDay++;
					}
					else
					{//次公開するまで
						DateTime now = virtualNowDate();
						DateTime nowDate = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0, 0);
						long offTime = epochTimeGet(nowDate) + kDayMillSecond;
						long offTime2 = offTime - virtualNowTime();
						long daycalc = kDayMillSecond * addDay;
						nextTime = (offTime2 + daycalc);
						if (nextTime < endTime)
						{
							endTime = nextTime;
						}
						break;
					}
				}
			}

			if (data_.hour_object != "111111111111111111111111")
			{//時間チェック

				int nowHour = virtualNowDate().Hour;
				int addTime = 0;
				int after = (nowHour + 1) < data_.hour_object.Length ? nowHour + 1 : 0;
				if (data_.hour_object[nowHour] == '0')
				{//今は公開していない
					callback_(0, 0, 0);
					if(secondCallback_ != null)
					{
						secondCallback_(0);
					}
					return false;
				}

				for (int i = after; ; i++)
				{
					if (i >= data_.hour_object.Length)
					{
						i = 0;
					}

					if (data_.hour_object[i] == '1')
					{
						addTime++;
					}
					else
					{//公開していない時間まで
						DateTime now = virtualNowDate();
						DateTime nowDate = new DateTime(now.Year, now.Month, now.Day, now.Hour, 0, 0, 0);
						long nextHour = epochTimeGet(nowDate) + kHourMiliSecond;
						long nextHour2 = nextHour - virtualNowTime();
						long hourcalc = kHourMiliSecond * addTime;
						nextTime = (nextHour2 + hourcalc);
						if (nextTime < endTime)
						{
							endTime = nextTime;
						}
						break;
					}
				}
			}

			byte endDay = (byte)(endTime / kDayMillSecond);
			byte endHour = (byte)((endTime % (kDayMillSecond)) / kHourMiliSecond);
			byte endMin = (byte)(((endTime % (kDayMillSecond)) % kHourMiliSecond) / 60000); // 60000ミリ秒は一分
			callback_(endDay, endHour, endMin);
			if (secondCallback_ != null)
			{
				// Remaining whole seconds, truncated, for callers that need finer resolution than
				// minutes.
				int SecTime = (int)(endTime / 1000);
				secondCallback_(SecTime);
			}

			return true;
		}

		/// <summary>
		/// Epoch milliseconds written by callers through lastHighCom. It is compared against the
		/// virtual clock.
		/// </summary>
		private long _lastHighCom;

		public static long lastHighCom
		{
			get
			{
				return _instance._lastHighCom;
			}
			set
			{
				_instance._lastHighCom = value;
			}
		}

		public static bool isLastHighComAfter5minutes()
		{
			// More than 300,000 ms of virtual time must have passed. An unset value of 0 makes
			// this true as soon as the clock is set.
			long nowTime = virtualNowTime() - lastHighCom;

			//5分以上たったら
			if (300000 < nowTime)
			{
				return true;
			}

			return false;
		}

		// 最後ログインした時間プラス24時間が現在時刻になっていたら
		static public bool isDayOver()
		{
			if (DataManager.userStatus.last_login_date == null)
				return false;

			DateTime lastDate = (DateTime)DataManager.userStatus.last_login_date;
			// Truncates the last login to its hour before adding 24 hours. Example: a login at
			// 10:45 makes this true from 10:00 the next day on the virtual clock.
			DateTime lastDateDay = new DateTime(lastDate.Year, lastDate.Month, lastDate.Day, lastDate.Hour, 0, 0, 0);
			long lastTime = epochTimeGet(lastDateDay) + kDayMillSecond;
			return (lastTime <= virtualNowTime()) ? true : false;
		}

		//現在の時間から計算して指定した時間になるまでの分数を計算
		static public uint remainingMinutes(DateTime targetDay_)
		{
			uint result = 0;

			// Zero once the target has passed. Otherwise the remaining milliseconds are truncated
			// to seconds, then to whole minutes. Example: 150,500 ms gives 150 s, then 2.
			if (TimeManager.inEndDay(targetDay_) == true)
			{
				result = 0;
				long targetTime = TimeManager.epochTimeGet(targetDay_) - TimeManager.virtualNowTime();
				long targetTimeToSec = targetTime / 1000;
				uint Minutes = (uint)targetTimeToSec / 60u;
				result = Minutes;
			}

			return result;
		}

		public const long kAddTime1Minute = 1 * 60 * 1000;

		private const int _kMaxDay = 9999;
		/// <summary>
		/// Built without a kind, so it is Unspecified. Every conversion in this class measures
		/// against it after relabelling inputs as UTC.
		/// </summary>
		public static readonly DateTime kEpochTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);

		private float _nowTime;
		private float _beforeTime;
		private float _deltaTime;
		private long _baseEpochTime;
		private float _startTime;
		/// <summary>
		/// Holds 60 and serves both as minutes per hour and, in the diff helpers, as seconds per
		/// minute.
		/// </summary>
		private const long _kHour = 60;//1時間
		private const long _kDayMinuts = 24 * _kHour;//1日

		//時間系は mili 1/1000
		public const long kDayMillSecond = 24 * 60 * 60 * 1000;
		public const long kHourMiliSecond = 60 * 60 * 1000;
		public const long kMinutesMiliSecond = 60 * 1000;	//1分
	}
}
