/*
 * Static time helpers for a Unity game: a clock that prefers a server timestamp, readers for Unity
 * frame and game time, conversions between Unix seconds and local DateTime, and formatting of
 * dates and durations. The shared state is the static serverTime. It is held in milliseconds and
 * divided by 1000 before it goes into the seconds-based converters. A value of 0 means no server
 * time, so readers fall back to the device clock. getDateTimeFromMillisecond and
 * ConvertDateTimeInt use the same 1970 epoch shifted to local time, so each undoes the other.
 */
using System;

using UnityEngine;

using Debug = UnityEngine.Debug;
using LitJson;


public class DortaviaTimeUtils
{
	private static long _serverTime;

	public DortaviaTimeUtils()
	{
	}

	/// <summary>
	/// While server time is set, it is returned as stored and does not advance between updates.
	/// Otherwise the device local time is returned in milliseconds (10000 ticks each), counted from
	/// 0001-01-01 rather than 1970.
	/// </summary>
	public static long getNowMillisecond()
	{
		if (serverTime > 0)
		{
			return serverTime;
		}
		return DateTime.Now.Ticks / 10000;
	}

	// 获取 delta 帧数
	public static int getDeltaTimeFrame()
	{
		// Counts whole 30 ms steps in the frame and drops one. A 100 ms frame gives floor(3.33) =
		// 3, minus 1 = 2. A 33 ms frame gives 1 - 1 = 0, and any result at or below 0 returns 0.
		float f = Time.deltaTime ;
		f *= 1000f;
		f /= 30;

		int count = Mathf.FloorToInt(f);
		count--;
		if(count<=0)
		{
			return 0;
		}
		return count;
	}

	public static double getNowMillisecond3()
	{
		TimeSpan ts1 = new TimeSpan(DateTime.Now.Ticks);
		return ts1.TotalMilliseconds;
	}

	public static double getNowSecond4()
	{
		TimeSpan ts1 = new TimeSpan(DateTime.Now.Ticks);
		// Convert.ToInt64 rounds to the nearest second, with ties going to even, and the result
		// comes back widened to double. It also counts from 0001-01-01 local time.
		return Convert.ToInt64(ts1.TotalMilliseconds/1000);
	}

	public static long getNowMillisecond2()
	{
		return DateTime.Now.Ticks / 10000;
	}

	public static string getNowFormat(string sg = "/")
	{
		DateTime dt;
		if (serverTime > 0)
		{
			// AddSeconds gets whole seconds here, so with server time the ffff fraction always
			// prints 0000.
			dt = getDateTimeFromMillisecond(serverTime / 1000);
		}else{
			dt = DateTime.Now;
		}

		return getFormat(dt, "yyyy"+sg+"MM"+sg+"dd HH:mm:ss:ffff");
	}

	public static string getNowFormat2(string sg = "/")
	{
		DateTime dt;
		if (serverTime > 0)
		{
			dt = getDateTimeFromMillisecond(serverTime / 1000);
		}else{
			dt = DateTime.Now;
		}

		return getFormat(dt, "yyyy"+sg+"MM"+sg+"dd"+sg+"HH"+sg+"mm"+sg+"ss"+sg+"ffff");
	}

	/// <summary>
	/// The setter also pushes the value to Lua through DortaviaCStoLua.setServerTime, but only when
	/// LuaScriptMgr.Instance exists. Values set earlier stay on the C# side only.
	/// </summary>
	public static long serverTime
	{
		get
		{
			return _serverTime;
		}
		set
		{
			_serverTime = value;
			if(LuaScriptMgr.Instance!=null){
				LuaScriptMgr.Instance.CallLuaFunction("DortaviaCStoLua.setServerTime",value);
			}
		}
	}

	public static float getRealTime()
	{
		return Time.unscaledTime;
	}

	/*
		unity 时间 float
	*/

	public static float getTime()
	{
		return Time.time;
	}

	public static int frameCount()
	{
		return Time.frameCount;
	}
	/*
		分钟
	*/
	public static int getMin()
	{
		return Mathf.FloorToInt(Time.time/60);
	}

	public static double  getTimeByHms(string time)
	{
		// Pads the time to hh:mm:ss and puts it after the date of the current server day. That is
		// today when serverTime is 0, since getUnixTimeFormat treats 0 as now. The joined string
		// is parsed with the current culture and returned as seconds since the local 1970 epoch.
		time = checkTimeHms(time);
		string tm = getUnixTimeFormat(serverTime/1000);
		string[] dm = StringUtils.split(tm,' ');

		tm = dm[0] + " " + time;

		return ConvertDateTimeInt(Convert.ToDateTime(tm));
	}

	public static double getTimeByYmdHms(string time)
	{
		string[] dm = StringUtils.split(time,' ');
		time = dm[0]+" " + checkTimeHms(dm[1]);
		return ConvertDateTimeInt(Convert.ToDateTime(time));
	}

	/*
		2014 6 5
	*/
	public static string getTimeFormat(string year,string month,string day)
	{
		string tm = year + "-" + month + "-" + day+" 00:00:00";
		DateTime dt = Convert.ToDateTime(tm);

		return getFormat(dt, "yyyy/MM/dd HH:mm:ss");
	}

	public static string getNowYearFormat(long time)
	{
		if(time ==0)
		{
			// A time of 0 means now: server seconds when set, else the device's Unix seconds.
			time = serverTime > 0 ? serverTime / 1000 : DateTimeOffset.Now.ToUnixTimeSeconds();
		}

		DateTime dt = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)).AddSeconds(time);

		return getFormat(dt,"yyyy/MM/dd");
	}

	public static string getUnixTimeFormat(long time)
	{
		if(time ==0)
		{
			time = serverTime > 0 ? serverTime / 1000 : DateTimeOffset.Now.ToUnixTimeSeconds();
		}
		DateTime dt = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)).AddSeconds(time);

		return getFormat(dt, "yyyy/MM/dd HH:mm:ss");
	}
	
	public static DateTime getDateTimeFromMillisecond(long time)
	{
		return TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)).AddSeconds(time);
	}

	public static double ConvertDateTimeInt(System.DateTime time)
	{
		DateTime start = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
		return (time - start).TotalSeconds;
	}

	public static string timerToString(int n)
	{
		// Splits seconds into hours, minutes and seconds: 3725 gives "01:02:05". Hours of 100 or
		// more print in full.
		int h = n / 3600;
		int m = (n-h*60*60) / 60;
		int s = n-(h*60*60+m*60) ;

		if (h == 0)
		{
			return "00:" + addNum(m) + ":" + addNum(s);
		}

		return addNum(h) + ":" + addNum(m) + ":" + addNum(s) ;
	}

	public static string timerToString2(int n)
	{
		// Same split with days first: 90061 gives "01:01:01:01".
		int d = n / (24 * 3600);
		int h = (n - d*24*60*60) / 3600;
		int m = (n - h * 60 * 60-d * 24 * 60 * 60) / 60;
		int s = n - (h * 60 * 60 + m * 60+d * 24 * 60 * 60);

		return addNum(d) +":"+ addNum(h) +":"+ addNum(m) +":"+ addNum(s);
	}

	private static string addNum(int n)
	{
		string tmp = n.ToString();
		// Prefixes one zero below 10, so 7 gives "07"; a negative number also gets it, so -5 gives
		// "0-5".
		if (n < 10)
		{
			tmp = "0" + tmp;
		}
		return tmp;
	}

	public static string getFormat(DateTime dt, string format)
	{

		return dt.ToString(format);
	}

	private static string checkTimeHms(string tm)
	{
		// Strings of 8 or more characters, such as "09:05:00", pass unchanged. Shorter ones are
		// split on ':', their single-digit parts are padded, and exactly three parts are read, so
		// "9:5:0" gives "09:05:00".
		if (tm.Length < 8)
		{
			string[] hms = StringUtils.split(tm,':');
			for (int i = 0; i < hms.Length ; i++)
			{
				if (hms[i].Length == 1)
				{
					hms[i] = "0" + hms[i];
				}
			}

			return hms[0] + ":" + hms[1] + ":" + hms[2];
		}
		return tm;
	}

	/*
		检查  g1和 g2 是否同一天
	*/
	public static bool checkSameDay(long g1, long g2)
	{
		// The arguments are read as DateTime ticks, in 100 ns units from 0001-01-01, and a
		// negative value throws. Only the calendar dates are compared.
		DateTime dt1 = new DateTime(g1);
		DateTime dt2 = new DateTime(g2);

		if (dt1.Date.Equals(dt2.Date))
		{
			return true;
		}

		return false;
	}

	/*
			获取时间戳（秒）
	 */
	public static string xDateSeconds()
	{
		// Builds Unix seconds from the UTC clock by hand. It adds seconds into the day, then past
		// days of the month, then days before the month, plus one after February in a leap year.
		// Last come 365 or 366 days for each year from 1970 to last year. For 2000-03-01 the month
		// part is 59 + 1 = 60 days.
		long seconds = 0;
		var now = DateTime.UtcNow;

		long MIN = 60;
		long HOUR = 3600;
		long DAY = 86400;
		long STARTYEAR = 1970;
		var daysBeforeMonth = new long[] { 0, 31, 59, 90, 120, 151, 181, 212, 243, 273, 304, 334 };
		var daysInYear = new long[] { 365, 366 };
		long count = 0;
		seconds += now.Second;
		seconds += now.Minute * MIN;
		seconds += now.Hour * HOUR;
		seconds += (now.Day - 1) * DAY;
		if (DateTime.IsLeapYear(now.Year) && now.Month > 2)
		{
			seconds += (daysBeforeMonth[now.Month - 1] + 1) * DAY;
		}
		else
		{
			seconds += daysBeforeMonth[now.Month - 1] * DAY;
		}
		long yearsLat = now.Year - STARTYEAR;
		for (var i = 0; i < yearsLat; i++)
		{
			if (DateTime.IsLeapYear((int)(STARTYEAR + i)))
			{
				count++;
			}
		}
		seconds += ((yearsLat - count) * daysInYear[0] + count * daysInYear[1]) * DAY;
		return seconds.ToString();
	}

}
