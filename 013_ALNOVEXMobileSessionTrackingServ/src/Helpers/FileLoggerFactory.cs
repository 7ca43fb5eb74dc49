/*
 * Builds one NLog configuration and hands out named loggers. The constructor sends Trace and above
 * to the console and Info and above to Log.txt in the documents folder, then installs that
 * configuration process-wide. GetLog names each logger after the calling source file, and
 * GetLogPath rebuilds the same file path for anyone reading the log.
 */
using ALNOVEX.Mobile.SessionTracking.Services.Helpers;
using NLog;
using NLog.Config;
using NLog.Targets;
using System;
using System.IO;
using System.Runtime.CompilerServices;

// This factory enables you to get Nlog instance.

namespace ALNOVEX.Mobile.SessionTracking.Services.Helpers
{
    public class FileLoggerFactory : IFileLoggerFactory
    {
        public FileLoggerFactory()
        {
            // Get NLog configuration with Target and Rules.
            var config = new LoggingConfiguration();

            var consoleTarget = new ConsoleTarget();
            config.AddTarget("console", consoleTarget);
            var consoleRule = new LoggingRule("*", LogLevel.Trace, consoleTarget);
            config.LoggingRules.Add(consoleRule);

            var fileTarget = new FileTarget();

            var fileName = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.Create);
            fileTarget.FileName = Path.Combine(fileName, "Log.txt");

            // The file rolls over once a day, and archives are numbered by date. With
            // MaxArchiveFiles at 4, NLog removes the oldest archives once there are more than
            // four.
            fileTarget.MaxArchiveFiles = 4;
            fileTarget.ArchiveNumbering = ArchiveNumberingMode.Date;
            fileTarget.ArchiveEvery = FileArchivePeriod.Day;

            config.AddTarget("file", fileTarget);
            var rule = new LoggingRule("*", LogLevel.Info, fileTarget);
            config.LoggingRules.Add(rule);

            // Set configuration if the NLog instance is single instance.
            LogManager.Configuration = config;
        }

        public Logger GetLog([CallerFilePath] string callerFilePath = "")
        {
            var fileName = callerFilePath;

            // Only backslashes are stripped: "C:\src\ViewA.cs" gives "ViewA.cs", while a path
            // using forward slashes stays whole as the logger name. An empty caller path reaches
            // GetLogger unchanged.
            if (fileName.Contains("\\"))
            {
                fileName = fileName.Substring(fileName.LastIndexOf("\\", StringComparison.CurrentCultureIgnoreCase) + 1);
            }

            // Caution: If 'LogManager.Configuration' isn't set, LogManager.GetLogger() will generate default configuration Log instance.
            return LogManager.GetLogger(fileName);
        }

        public string GetLogPath()
        {
            // This path is built separately from the one in the constructor, so the folder and
            // file name must be kept in step by hand.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.Create), "Log.txt");
        }
    }
}
