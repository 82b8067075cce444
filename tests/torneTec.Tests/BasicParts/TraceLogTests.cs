/*
 * Checks that LoggerFactory hands out loggers that write through NLog, mapping its own LogLevel
 * onto NLog's levels, and that it refuses blank logger names.
 */
using System;
using NLog.Config;
using NLog.Targets;
using torneTec.Common.TraceLog;
using torneTec.Common.TraceLogInterfaces;
using Xunit;

namespace torneTec.Tests.BasicParts
{
    public class TraceLogTests
    {
        [Fact]
        public void GetLogger_WritesThroughNLogAtMappedLevel()
        {
            var memory = new MemoryTarget("memory") { Layout = "${level}|${logger}|${message}" };
            var config = new LoggingConfiguration();
            // Only Info to Fatal reach the memory target, so the Debug message is dropped and
            // IsEnabled(Debug) is false.
            config.AddRule(NLog.LogLevel.Info, NLog.LogLevel.Fatal, memory);
            NLog.LogManager.Configuration = config;

            ILogger logger = new LoggerFactory().GetLogger("b1");
            logger.Log(LogLevel.Warn, "careful");
            logger.Log(LogLevel.Debug, "hidden");

            Assert.Equal("b1", logger.Name);
            Assert.False(logger.IsEnabled(LogLevel.Debug));
            Assert.True(logger.IsEnabled(LogLevel.Error));
            Assert.Equal(new[] { "Warn|b1|careful" }, memory.Logs);
        }

        [Fact]
        public void GetLogger_EmptyNameIsRefused()
        {
            Assert.Throws<ArgumentException>(() => new LoggerFactory().GetLogger(""));
            // A name made only of blanks is refused as well as an empty one.
            Assert.Throws<ArgumentException>(() => new LoggerFactory().GetLogger("  "));
        }
    }
}
