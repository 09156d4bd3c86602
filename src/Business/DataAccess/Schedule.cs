using System;
using System.Data.OleDb;
using Common.Data;

namespace DataAccess
{
    /// <summary>Timetable queries: trains (T_schedule: origin FromCity, terminus ToCity) and their stops (T_schedule_detail).</summary>
    public class Schedule : IDisposable
    {
        OleDbConnection conn = new OleDbConnection(DB_Class.DBC.ConnectionString);
        const string Stops = "select * from T_schedule_detail where TrainNo in (select TrainNo from T_schedule where ";

        /// <summary>Trains from the origin to the terminus, with their stops.</summary>
        public ScheduleData SearchScheduleList(string fromCity, string toCity)
        {
            return Search(true, "select * from T_schedule where FromCity = ? and ToCity = ? order by StartTime", new object[] { fromCity, toCity },
                Stops + "FromCity = ? and ToCity = ?) order by TrainNo, StopNo", new object[] { fromCity, toCity });
        }

        /// <summary>Trains that stop at midCity on their way to the terminus toCity.</summary>
        public ScheduleData SearchMidScheduleList(string midCity, string toCity)
        {
            return Search(true, "select * from T_schedule s where ToCity = ? and exists (select 1 from T_schedule_detail d where d.TrainNo = s.TrainNo and d.City = ?) order by StartTime",
                new object[] { toCity, midCity }, null, null);
        }

        /// <summary>The stops at toCity of the trains that start from fromCity.</summary>
        public ScheduleData SearchMidList(string fromCity, string toCity)
        {
            return Search(false, null, null, Stops + "FromCity = ?) and City = ? order by LeaveTime", new object[] { fromCity, toCity });
        }

        public ScheduleData SearchScheduleByCode(string trainNo)
        {
            return Search(true, "select * from T_schedule where TrainNo = ?", new object[] { trainNo },
                "select * from T_schedule_detail where TrainNo = ? order by StopNo", new object[] { trainNo });
        }

        /// <summary>Fills the tables asked for; null when the main one (trains, or stops when byTrain is false) is empty.</summary>
        ScheduleData Search(bool byTrain, string trains, object[] trainArgs, string stops, object[] stopArgs)
        {
            var data = new ScheduleData();
            if (trains != null) OleDbQuery.Fill(data, "T_schedule", conn, trains, trainArgs);
            if (stops != null) OleDbQuery.Fill(data, "T_schedule_detail", conn, stops, stopArgs);
            return (byTrain ? data.T_schedule : data.T_schedule_detail).Rows.Count > 0 ? data : null;
        }

        public void Dispose()
        {
            conn.Close();
        }
    }
}
