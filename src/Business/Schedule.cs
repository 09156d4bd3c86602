/*
 * Runs train schedule lookups by delegating each query to a DataAccess.Schedule search and handing
 * back the ScheduleData it fills. Each method creates its own data-access object, runs one search,
 * and disposes the object before returning, so no state is shared between calls. The [Test]
 * methods run fixed sample queries and print table row counts to the console. The parameterised
 * methods with the same names return the search result, or null when the search returns null.
 */
using System;
using Common.Data;
using Business;
using DataAccess;
using NUnit.Framework;

namespace Business
{
    /// <summary>
    /// NUnit discovers and runs only the [Test] methods; the parameterised overloads below are
    /// ordinary instance methods for callers and are not run as tests.
    /// </summary>
    [TestFixture]
    public class Schedule
    {
        [Test]
        public void GetScheduleList()
        {
            #region 测试正常查询时刻列表
            //
            //①以始发至终到：北京 石家庄 为例
            //
            string l_fromCity = "北京";
            string l_toCity = "石家庄";
            
            global::Common.Data.ScheduleData l_ScheduleList = new global::Common.Data.ScheduleData();

            DataAccess.Schedule scheduleDA = new DataAccess.Schedule();
            // This replaces the empty ScheduleData created above, so l_ScheduleList is null
            // whenever SearchScheduleList returns null.
            l_ScheduleList = scheduleDA.SearchScheduleList(l_fromCity, l_toCity);
            if (l_ScheduleList != null)
            {
                // 释放DataAccess
                scheduleDA.Dispose();
                // Only row counts are written and nothing is asserted, so the test passes unless a
                // call throws; a null result prints nothing.
                System.Console.WriteLine(l_ScheduleList.T_schedule.Rows.Count.ToString());
                System.Console.WriteLine(l_ScheduleList.T_schedule_detail.Rows.Count.ToString());
            }

            // 释放DataAccess
            scheduleDA.Dispose();

            #endregion
        }

        [Test]
        public void GetMidScheduleList()
        {
            #region 测试正常查询时刻列表
            //
            //②过经站至终到：长沙 重庆 为例；
            //
            string l_fromCity = "长沙";
            string l_toCity = "重庆";

            global::Common.Data.ScheduleData l_ScheduleList = new global::Common.Data.ScheduleData();

            DataAccess.Schedule scheduleDA = new DataAccess.Schedule();
            // The mid-route search is checked through the T_schedule table alone;
            // T_schedule_detail is not printed here.
            l_ScheduleList = scheduleDA.SearchMidScheduleList(l_fromCity, l_toCity);
            if (l_ScheduleList != null)
            {
                // 释放DataAccess
                scheduleDA.Dispose();
                System.Console.WriteLine(l_ScheduleList.T_schedule.Rows.Count.ToString());
            }

            // 释放DataAccess
            scheduleDA.Dispose();

            #endregion
        }

        [Test]
        public void GetMidList()
        {
            #region 测试正常查询时刻列表
            //
            //③以始发至过经站：北京 重庆 为例；
            //
            string l_fromCity = "北京";
            string l_toCity = "重庆";

            global::Common.Data.ScheduleData l_ScheduleList = new global::Common.Data.ScheduleData();

            DataAccess.Schedule scheduleDA = new DataAccess.Schedule();
            // The origin-to-mid-route search is checked through T_schedule_detail alone, unlike
            // the mid-route test above, which reads T_schedule.
            l_ScheduleList = scheduleDA.SearchMidList(l_fromCity, l_toCity);
            if (l_ScheduleList != null)
            {
                // 释放DataAccess
                scheduleDA.Dispose();
                System.Console.WriteLine(l_ScheduleList.T_schedule_detail.Rows.Count.ToString());
            }

            // 释放DataAccess
            scheduleDA.Dispose();

            #endregion
        }

        [Test]
        public void GetScheduleByCode()
        {
            #region 测试正常查询时刻列表(通过时刻编码)
            //
            // 以车次号：T511 为例
            //
            string l_scheduleCode = "T511";

            global::Common.Data.ScheduleData l_ScheduleList = new global::Common.Data.ScheduleData();

            DataAccess.Schedule scheduleDA = new DataAccess.Schedule();
            // The lookup is by a single schedule code rather than a city pair; only the T_schedule
            // row count is printed.
            l_ScheduleList = scheduleDA.SearchScheduleByCode(l_scheduleCode);
            if (l_ScheduleList != null)
            {
                // 释放DataAccess
                scheduleDA.Dispose();
                System.Console.WriteLine(l_ScheduleList.T_schedule.Rows.Count.ToString());
            }

            // 释放DataAccess
            scheduleDA.Dispose();

            #endregion
        }

        /// <summary>
        /// 获取时刻列表Logic
        /// </summary>
        /// <param name="l_fromCity">从哪出发的城市</param>
        /// <param name="l_toCity">到哪里去的城市</param>
        /// <returns>ScheduleData型的时刻列表</returns>
        public global::Common.Data.ScheduleData GetScheduleList(string l_fromCity, string l_toCity)
        {
            // This instance is never used, because the assignment from SearchScheduleList
            // overwrites it.
            global::Common.Data.ScheduleData l_ScheduleList = new global::Common.Data.ScheduleData();

            DataAccess.Schedule scheduleDA = new DataAccess.Schedule();
            l_ScheduleList = scheduleDA.SearchScheduleList(l_fromCity, l_toCity);
            // Both branches call Dispose before leaving, so the data-access object is released
            // whether a result is found or not.
            if (l_ScheduleList != null)
            {
                // 释放DataAccess
                scheduleDA.Dispose();

                return l_ScheduleList;
            }

            // 释放DataAccess
            scheduleDA.Dispose();

            // A null search result reaches the caller as null rather than as an empty
            // ScheduleData, so callers must check for null before reading tables.
            return null;
        }

        /// <summary>
        /// 获取过境站时刻列表Logic
        /// </summary>
        /// <param name="l_MidCity">过境站所在城市</param>
        /// <param name="l_toCity">终到站所在城市</param>
        /// <returns>过境站时刻表列表Data</returns>
        public global::Common.Data.ScheduleData GetMidScheduleList(string l_MidCity, string l_toCity)
        {
            global::Common.Data.ScheduleData l_ScheduleList = new global::Common.Data.ScheduleData();

            DataAccess.Schedule scheduleDA = new DataAccess.Schedule();
            // l_MidCity is passed in the first position, where the other searches take the
            // departure city.
            l_ScheduleList = scheduleDA.SearchMidScheduleList(l_MidCity, l_toCity);
            if (l_ScheduleList != null)
            {
                // 释放DataAccess
                scheduleDA.Dispose();

                return l_ScheduleList;
            }

            // 释放DataAccess
            scheduleDA.Dispose();

            return null;
        }

        /// <summary>
        /// 获取时刻列表过站时刻表Logic
        /// </summary>
        /// <param name="l_fromCity">从哪出发的城市</param>
        /// <param name="l_toCity">到哪里去的站</param>
        /// <returns>ScheduleData型的过站时刻表列表</returns>
        public global::Common.Data.ScheduleData GetMidList(string l_fromCity, string l_toCity)
        {
            global::Common.Data.ScheduleData l_ScheduleList = new global::Common.Data.ScheduleData();

            DataAccess.Schedule scheduleDA = new DataAccess.Schedule();
            // This follows the same create, search, dispose, return sequence as GetScheduleList,
            // with SearchMidList's result passed through unchanged.
            l_ScheduleList = scheduleDA.SearchMidList(l_fromCity, l_toCity);
            if (l_ScheduleList != null)
            {
                // 释放DataAccess
                scheduleDA.Dispose();

                return l_ScheduleList;
            }

            // 释放DataAccess
            scheduleDA.Dispose();

            return null;
        }

        /// <summary>
        /// 获取时刻列表(通过时刻编码)
        /// </summary>
        /// <param name="l_scheduleCode">时刻编码</param>
        /// <returns>ScheduleData型的时刻列表</returns>
        public global::Common.Data.ScheduleData GetScheduleByCode(string l_scheduleCode)
        {
            global::Common.Data.ScheduleData l_ScheduleList = new global::Common.Data.ScheduleData();

            DataAccess.Schedule scheduleDA = new DataAccess.Schedule();
            // The code string goes straight to SearchScheduleByCode with no trimming or validation
            // here.
            l_ScheduleList = scheduleDA.SearchScheduleByCode(l_scheduleCode);
            if (l_ScheduleList != null)
            {
                // 释放DataAccess
                scheduleDA.Dispose();

                return l_ScheduleList;
            }

            // 释放DataAccess
            scheduleDA.Dispose();

            // As with the city searches, a missing result comes back as null.
            return null;
        }

    }
}
