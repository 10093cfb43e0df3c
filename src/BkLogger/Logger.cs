/*
 * Keeps one shared logger for the whole process that appends time-stamped, level-tagged lines to a
 * log file in a debugLog folder under the current directory, and echoes each line to the console.
 * The file path is fixed once, when the single instance is built, so every later line goes to the
 * file named after the hour of first use. Each level method tests its bit in a mask before handing
 * the tagged text to the private writer. The writer opens and closes the file for every line and
 * drops any failure silently.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Windows;

namespace BkLogger
{
    /// <summary>
    /// Each level is a distinct bit so levels can be combined into a mask, e.g. DEBUG | WARN = 1 +
    /// 4 = 5.
    /// </summary>
    public enum LOG_LEVEL
    {
        DEBUG   = 1 << 0,
        INFO    = 1 << 1,
        WARN    = 1 << 2,
        ERROR   = 1 << 3,
    }

    public sealed class Logger
    {
        private static readonly Logger _instance = new Logger();

        public static Logger Instance 
        { 
            get
            {
                return _instance;
            }
        }

        private string LogFile;
        /// <summary>
        /// All four bits set gives 15, so by default every level is written.
        /// </summary>
        private int LogLevel = (int)(LOG_LEVEL.DEBUG | LOG_LEVEL.INFO | LOG_LEVEL.WARN | LOG_LEVEL.ERROR);

        private Logger()
        {
            Create();
        }

        private bool Create()
        {
            string path = Environment.CurrentDirectory + "\\debugLog";
            // The name carries only the day and hour, so a process started at 14:xx keeps writing
            // to the "-14.log" file even after the hour changes.
            string filename = DateTime.Now.ToString("yyyyMMdd-HH") + ".log";
            LogFile = path + "\\" + filename;

            DirectoryInfo di = new DirectoryInfo(path);

            if (di.Exists == false)
            {
                di.Create();
                // The hidden attribute is applied only when the folder is newly created; an
                // existing folder keeps its attributes.
                if ((di.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden)
                {
                    di.Attributes |= FileAttributes.Hidden;
                }
            }
                        
            return true;
        }

        /// <summary>
        /// Takes a raw bit mask of LOG_LEVEL values: 0 silences every level, and ERROR | WARN = 12
        /// keeps only those two.
        /// </summary>
        public void SetLogLevel(int level)
        {
            LogLevel = level;
        }

        public void Debug(string log)
        {
            if((LogLevel & (int)LOG_LEVEL.DEBUG) == (int)LOG_LEVEL.DEBUG)
            {
                Log("[Debug] " + log);
            }
        }

        public void Info(string log)
        {
            if ((LogLevel & (int)LOG_LEVEL.INFO) == (int)LOG_LEVEL.INFO)
            {
                Log("[Info] " + log);
            }
        }

        public void Warn(string log)
        {
            if ((LogLevel & (int)LOG_LEVEL.WARN) == (int)LOG_LEVEL.WARN)
            {
                Log("[Warn] " + log);
            }
        }

        public void Error(string log)
        {
            if ((LogLevel & (int)LOG_LEVEL.ERROR) == (int)LOG_LEVEL.ERROR)
            {
                Log("[Error] " + log);
            }
        }

        private void Log(string log)
        {
            try
            {
                // The file is opened in append mode for each line; if opening or writing throws,
                // the catch swallows it and the line is also not echoed to the console.
                using (System.IO.StreamWriter writer = new System.IO.StreamWriter(LogFile, true))
                {
                    string datetime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ");
                    string data = datetime + log;
                    writer.WriteLine(data);
                    Console.WriteLine(data);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
