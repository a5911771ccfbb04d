/*
 * Exercises two behaviours of the log viewer: how LogUI rewrites a logged time string on
 * assignment, and how LogFileData.SavePerformaceLog turns FilteredData start and completion
 * entries into one line per finished request.
 */
using System.IO;
using System.Xml.Linq;
using Xunit;

namespace LogViewer.Tests
{
    public class LogViewerTests
    {
        /// <summary>
        /// The first case expects the dotted fraction dropped; the second expects month, day and
        /// minute zero-padded while the colon-separated tail stays.
        /// </summary>
        [Theory]
        [InlineData("2013-12-2 19:32:35.531", "2013-12-02 19:32:35")]
        [InlineData("2011-1-7 12:1:10:199", "2011-01-07 12:01:10:199")]
        public void TimeIsNormalisedAsTheListShowsIt(string logged, string shown)
        {
            var logUi = new LogUI { Time = logged };

            Assert.Equal(shown, logUi.Time);
        }

        [Fact]
        public void SavePerformaceLogPairsStartsWithCompletionsInTimeOrder()
        {
            var logFileData = new LogFileData();
            // Laid out of time order: the later request's entries come first.
            logFileData.FilteredData.Add(Entry("2013-12-2 10:00:09", "Request Completed.", null));
            logFileData.FilteredData.Add(Entry("2013-12-2 10:00:03", "Start Request", "Save"));
            logFileData.FilteredData.Add(Entry("2013-12-2 10:00:05", "Request Completed.", null));
            logFileData.FilteredData.Add(Entry("2013-12-2 10:00:01", "Start Request", "Load"));
            // Still running when the log ends: no completion follows it.
            logFileData.FilteredData.Add(Entry("2013-12-2 10:00:11", "Start Request", "Quit"));
            var fileName = Path.GetTempFileName();

            try
            {
                logFileData.SavePerformaceLog(fileName);

                var lines = File.ReadAllLines(fileName);
                // Sorted, starts at 01 and 03 meet completions at 05 and 09, giving 4 and 6
                // seconds; Quit at 11 finds no completion, so only two lines.
                Assert.Equal(2, lines.Length);
                Assert.StartsWith("Load, 2013-12-02 10:00:01, 4, <Attached>", lines[0]);
                Assert.StartsWith("Save, 2013-12-02 10:00:03, 6, <Attached>", lines[1]);
                // The attached Id holds a comma, yet nothing after the duration may add one.
                Assert.DoesNotContain(",", lines[1].Substring("Save, 2013-12-02 10:00:03, 6, ".Length));
            }
            finally
            {
                // Runs even when an assertion fails, so no temporary file is left behind.
                File.Delete(fileName);
            }
        }

        private static LogUI Entry(string time, string message, string requestName)
        {
            var logUi = new LogUI { Time = time, FullMessage = message };
            // Only start entries carry Request XML; completion entries have none.
            if (requestName != null)
            {
                logUi.XAttach().Add(new XElement("Request", new XAttribute("Id", "1,2"),
                    new XElement("Call", new XAttribute("Name", requestName))));
            }
            return logUi;
        }
    }
}
