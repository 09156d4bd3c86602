/*
 * Static logging helpers. The source may be a Type or any object whose runtime type names the
 * logger, and null falls back to Log4's own type.
 */
using System;
using log4net;

namespace Valnotix.Business
{
    /// <summary>Logging facade over log4net (logger named after the source's type).</summary>
    public static class Log4
    {
        static ILog L(object src) => LogManager.GetLogger(src as Type ?? src?.GetType() ?? typeof(Log4));
        public static void LogError(object src, Exception e) => L(src).Error(e?.Message, e);
        public static void LogError(object src, string msg) => L(src).Error(msg);
        public static void LogError(object src, string msg, Exception e) => L(src).Error(msg, e);
        public static void LogInfo(object src, string msg) => L(src).Info(msg);
    }
}
