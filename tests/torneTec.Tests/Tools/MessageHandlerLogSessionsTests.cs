/*
 * Checks that starting a new log session trims the product log to the limits on number, total size
 * and age of sessions. Each case seeds the log with four header lines for sessions s1 to s4, then
 * writes the header of a session named "new" and reads back the names that remain, oldest first. A
 * zero in the two limits a case does not test leaves them out of play, as each expected list
 * shows.
 */
using System;
using System.IO;
using System.Linq;
using torneTec.Tests.MessageHandling;
using Xunit;

namespace torneTec.Tests.Tools
{
    [Collection("MessageHandler")]
    public class MessageHandlerLogSessionsTests
    {
        [Theory]
        [InlineData(2, 0, 0, "s3 s4 new")]          // the number of sessions
        [InlineData(0, 100, 0, "s3 s4 new")]        // the size: 47 bytes a session
        [InlineData(0, 0, 4, "s2 s3 s4 new")]       // the age in days
        public void SessionStart_RemovesTheOldestSessionsPastTheLimits(int number, int size, int age, string expected)
        {
            using (var environment = new TestEnvironment())
            {
                var handler = environment.CreateHandler("Product1");
                handler.ProductInfo.MaximalNumberOfLogSessionsKept = number;
                handler.ProductInfo.MaximalSizeOfLogSessionsKept = size;
                handler.ProductInfo.MaximalLogSessionAge = age;
                string log = Path.Combine(environment.LogFilePath, "Product1.log");
                Directory.CreateDirectory(environment.LogFilePath);
                // s1 to s4 are 5, 3, 2 and 0 days old. Each header line is 47 bytes: five tabs,
                // two 18-digit tick counts, "H", "1", "P", a two-character name and the newline,
                // so a 100-byte limit holds s3 and s4 but not s2.
                File.WriteAllText(log, string.Concat(new[] { 5, 3, 2, 0 }.Select((days, i) =>
                {
                    // The extra minute puts each stamp just past its whole-day age, so with a
                    // 4-day limit s1 at 5 days goes while s2 at 3 days and a minute stays.
                    long ticks = DateTime.UtcNow.AddDays(-days).AddMinutes(-1).Ticks;
                    return "H\t" + ticks + "\t" + ticks + "\t1\tP\ts" + (i + 1) + "\n";
                })));

                handler.ProductInfo.WriteProductLogHeader("new", false);

                // Only header lines count, and their sixth tab-separated field is the session
                // name.
                Assert.Equal(expected, string.Join(" ", File.ReadAllLines(log).Where(line => line.StartsWith("H\t")).Select(line => line.Split('\t')[5])));
            }
        }
    }
}
