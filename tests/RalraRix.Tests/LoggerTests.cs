/*
 * Checks that the process-wide logger writes a message only at the levels whose bits are set in
 * the mask given to SetLogLevel, and that the text lands in the log file named for the current
 * hour. Each test writes a fresh GUID at all four levels and searches the whole file for it, so
 * lines from earlier runs cannot match. Dispose sets all four bits again so the next test starts
 * with full logging.
 */
using System;
using System.IO;
using BkLogger;
using Xunit;

// Logger is one instance for the whole process, so no two tests run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RalraRix.Tests
{
    public class LoggerTests : IDisposable
    {
        // The same path that Logger builds for the current hour.
        private static readonly string LogFile = Environment.CurrentDirectory + "\\debugLog\\" +
            DateTime.Now.ToString("yyyyMMdd-HH") + ".log";

        public void Dispose()
        {
            Logger.Instance.SetLogLevel((int)(LOG_LEVEL.DEBUG | LOG_LEVEL.INFO | LOG_LEVEL.WARN | LOG_LEVEL.ERROR));
        }

        private static void WriteAllLevels(string mark)
        {
            Logger.Instance.Debug(mark);
            Logger.Instance.Info(mark);
            Logger.Instance.Warn(mark);
            Logger.Instance.Error(mark);
        }

        private static string ReadLog()
        {
            // A missing file reads as empty, so the DoesNotContain checks still pass when nothing
            // was logged at all.
            return File.Exists(LogFile) ? File.ReadAllText(LogFile) : "";
        }

        [Fact]
        public void MaskLetsThroughOnlyItsLevelsIntoTheHourFile()
        {
            string mark = Guid.NewGuid().ToString();
            Logger.Instance.SetLogLevel((int)(LOG_LEVEL.INFO | LOG_LEVEL.ERROR));

            WriteAllLevels(mark);

            string log = ReadLog();
            Assert.Contains("[Info] " + mark, log);
            Assert.Contains("[Error] " + mark, log);
            Assert.DoesNotContain("[Debug] " + mark, log);
            Assert.DoesNotContain("[Warn] " + mark, log);
        }

        [Fact]
        public void ZeroMaskWritesNothing()
        {
            string mark = Guid.NewGuid().ToString();
            Logger.Instance.SetLogLevel(0);

            WriteAllLevels(mark);

            Assert.DoesNotContain(mark, ReadLog());
        }
    }
}
