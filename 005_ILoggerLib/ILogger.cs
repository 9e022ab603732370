/*
 * Routes warning, debug, info and error messages to NLog, looking up a logger named after the
 * caller-supplied type on each call. The static Logger property holds a shared CILogger by
 * default, and callers can replace it with another ILogger implementation.
 */
using System;

namespace ILoggerLib
{
    public class CILogger : ILogger
    {
       private readonly NLog.Logger _Logger = NLog.LogManager.GetCurrentClassLogger();
       public static ILogger Logger { get; set; } = new CILogger();

        public CILogger()
        {
        }

        public void LogWarn(Type LOG_TAG, object message)
        {
            // LOG_TAG must be non-null, because its FullName is read here. That full type name
            // selects the NLog logger, so NLog's rules and output are keyed by the tagged type.
            NLog.LogManager.GetLogger(LOG_TAG.FullName).Warn(message);
        }

        public void LogDebug(Type LOG_TAG, object message)
        {
            NLog.LogManager.GetLogger(LOG_TAG.FullName).Debug(message);
        }

        public void LogInfo(Type LOG_TAG, object message)
        {
            NLog.LogManager.GetLogger(LOG_TAG.FullName).Info(message);
        }

        public void LogError(Type LOG_TAG, object message)
        {
            NLog.LogManager.GetLogger(LOG_TAG.FullName).Error(message);
        }
    }

    public interface ILogger
    {
        void LogWarn(Type LOG_TAG, object message);
        void LogDebug(Type LOG_TAG, object message);
        void LogInfo(Type LOG_TAG, object message);
        void LogError(Type LOG_TAG, object message);
    }

}
