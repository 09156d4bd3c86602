// Runs the NUnit fixture of Schedule.cs (its four timetable queries, printing row counts) through the NUnit adapter.
[NUnit.Framework.TestFixture]
public class ScheduleFixture : Business.Schedule { }
