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
            _Logger.Warn(message);
        }

        public void LogDebug(Type LOG_TAG, object message)
        {
            _Logger.Debug(message);
        }

        public void LogInfo(Type LOG_TAG, object message)
        {
            _Logger.Info(message);
        }

        public void LogError(Type LOG_TAG, object message)
        {
            _Logger.Error(message);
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
