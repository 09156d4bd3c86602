/*
 * Holds one log entry: a time string, numeric level and message text.
 */
namespace Valnotix.Business.ScriptHelper.Entitys
{
    public class LogInfo
    {
        public enum LogLevel { Info, Warn, Error }
        public string time;
        public int level { get; set; }
        public string message { get; set; }
    }
}
