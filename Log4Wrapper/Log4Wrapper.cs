/*
 * The wrapper assembly that Log4Manager loads from its own folder and drives by reflection, with
 * the type and member names of Log4Codes: configure log4net from an XML file, pick the logger,
 * send the file appenders' output to another file and write at five levels.
 */
using System.IO;
using System.Reflection;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Repository.Hierarchy;

/// <summary>
/// Log4Manager calls these members through this interface type.
/// </summary>
public interface ILogWrapper
{
    void Configure(string xmlPath);
    void ChangeOutput(string fileNm);
    void Fatal(string message);
    void Error(string message);
    void Warn(string message);
    void Info(string message);
    void Debug(string message);
}

namespace NetworkCommonUtility.Class
{
    public class Log4Wrapper : ILogWrapper
    {
        private static readonly Assembly repositoryAssembly = typeof(Log4Wrapper).Assembly;

        private readonly string loggerName;
        /// <summary>Null: ChangeOutput redirects every file appender of the logger.</summary>
        private readonly string appenderName;
        private ILog log;

        public Log4Wrapper() : this(null, null) { }

        public Log4Wrapper(string logger) : this(logger, null) { }

        public Log4Wrapper(string logger, string appender)
        {
            loggerName = logger;
            appenderName = appender;
            SetCurrentLogger();
        }

        public void Configure(string xmlPath)
        {
            XmlConfigurator.Configure(LogManager.GetRepository(repositoryAssembly), new FileInfo(xmlPath));
            SetCurrentLogger();
        }

        /// <summary>
        /// Takes the named logger (the wrapper's own one when no name was given) from the repository.
        /// </summary>
        public void SetCurrentLogger()
        {
            log = loggerName == null ? LogManager.GetLogger(typeof(Log4Wrapper)) : LogManager.GetLogger(repositoryAssembly, loggerName);
        }

        public void ChangeOutput(string fileNm)
        {
            foreach (IAppender appender in ((Logger)log.Logger).Appenders)
            {
                FileAppender file = appender as FileAppender;
                if (file == null || (appenderName != null && file.Name != appenderName)) continue;
                // Callers join folders with a backslash, which is no separator on Linux.
                file.File = fileNm.Replace('\\', Path.DirectorySeparatorChar);
                file.ActivateOptions();
            }
        }

        public void Fatal(string message) { log.Fatal(message); }
        public void Error(string message) { log.Error(message); }
        public void Warn(string message) { log.Warn(message); }
        public void Info(string message) { log.Info(message); }
        public void Debug(string message) { log.Debug(message); }
    }
}
