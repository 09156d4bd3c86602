/*
 * Integer constants for logcat levels, running from ERROR as 1 to VERBOSE as 5, with DEFAULT as 0.
 */
namespace Valnotix.Business.ScriptHelper.Entitys
{
    public struct LogcatLevel
    {
        public const int ERROR = 1;
        public const int WARING = 2;
        public const int INFO = 3;
        public const int DEBUG = 4;
        public const int VERBOSE = 5;

        public const int DEFAULT = 0;
    }
}
