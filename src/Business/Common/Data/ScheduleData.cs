using System.Data;

namespace Common.Data
{
    /// <summary>Timetable rows: the trains (T_schedule) and their stops (T_schedule_detail).</summary>
    public class ScheduleData : DataSet
    {
        public ScheduleData()
        {
            Tables.Add("T_schedule");
            Tables.Add("T_schedule_detail");
        }

        public DataTable T_schedule => Tables["T_schedule"];
        public DataTable T_schedule_detail => Tables["T_schedule_detail"];
    }
}
