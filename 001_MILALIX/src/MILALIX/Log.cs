/*
 * Sends messages to one log4net logger named MILALIX. The static constructor loads the log4net
 * settings from the application config once, before the first Error or Info call.
 */
using System;
using log4net;

namespace MILALIX
{
    public static class Log
    {
        private static readonly ILog Logger = LogManager.GetLogger("MILALIX");

        static Log()
        {
            log4net.Config.XmlConfigurator.Configure();
        }

        public static void Error(object message)
        {
            Logger.Error(message);
        }

        public static void Error(object message, Exception ex)
        {
            Logger.Error(message, ex);
        }

        public static void Info(object message)
        {
            Logger.Info(message);
        }
    }
}
