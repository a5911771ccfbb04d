using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Xml;
using System.Xml.Linq;

namespace LogViewer
{
    public class LogFileData
    {
        public List<LogUI> FilteredData
        {
            get { return _logListUiPriv; }
        }

        public void LoadLogFileData(string fileName)
        {
            //-----------------------------------------------------------
            //Read the file
            //-----------------------------------------------------------
            var logFileData = ReadFile(fileName);
            // A missing or unparsable file leaves the previously loaded entries in place, because
            // the list is cleared only after a successful read.
            if (logFileData == null) { return; }

            //-----------------------------------------------------------
            //Decompose XML document into individual elements and fill in 
            // text representations for ListView
            //-----------------------------------------------------------
            _logListUiPriv.Clear();

            // Every direct child of the root must be an element carrying Level, Sender, Time and
            // Message attributes, or this loop throws.
            foreach (XElement logXml in logFileData.Nodes())
            {
                //--Basic properties--
                var logUi = new LogUI
                {
                    Level = logXml.Attribute("Level").Value,
                    Sender = logXml.Attribute("Sender").Value,
                    Time = logXml.Attribute("Time").Value,
                    HasAttach = "No",
                    FullMessage = logXml.Attribute("Message").Value
                };

                var messageLines = logXml.Attribute("Message").Value.Split(new[] {"\r\n"}, StringSplitOptions.None);
                // Messages over ten lines show their first nine plus "..." on its own line; a
                // message of exactly ten lines is shown whole.
                if (messageLines.Length > 10)
                {
                    var contentSb = new StringBuilder();
                    for (int i = 0; i < 9; i++)
                    {
                        contentSb.AppendLine(messageLines[i]);
                    }
                    logUi.DisplayMessage = contentSb + "...";
                }
                else
                {
                    logUi.DisplayMessage = logUi.FullMessage;
                }

                //--Attachments--
                var attachmentFound = false;
                // Every child node of the entry, text included, counts as an attachment.
                foreach (var attXml in logXml.Nodes())
                {
                    attachmentFound = true;
                    logUi.XAttach().Add(attXml);
                }

                if (attachmentFound)
                {
                    logUi.HasAttach = "Yes";
                }

                //Add to the returned list
                _logListUiPriv.Add(logUi);
            }
        }

        public void SavePerformaceLog(string fileName)
        {
            //This will get all the starting entries.
            var startingLogUis = _logListUiPriv.Where(item => item.FullMessage.StartsWith("Start Request")).OrderBy(item => item.Time).ToArray();
            //This will get all the Request Completed. Then you can pair them up!
            var returnLogUis = _logListUiPriv.Where(item => item.FullMessage.StartsWith("Request Completed.")).OrderBy(item => item.Time).ToList();
            
            var logging = new StringBuilder();

            foreach (var startLogUi in startingLogUis)
            {
                // Starts and completions are paired only by their order in time, not by request;
                // surplus completions are ignored.
                var returnLogUi = returnLogUis.FirstOrDefault(); //Get the first one
                // A start with no completion left, such as a request still running when the log
                // ended, has no timing, and neither have the later ones.
                if (returnLogUi == null) { break; }
                returnLogUis.Remove(returnLogUi); //Remove the item from the collection.

                var startTime = DateTime.Parse(startLogUi.Time);
                var endTime = DateTime.Parse(returnLogUi.Time);

                // Requires the first attachment to be an element whose first child is an element
                // with a Name attribute.
                var requestType = ((XElement) ((XElement) startLogUi.XAttach().FirstNode).FirstNode).Attribute("Name").Value;
                var requestId = startLogUi.XAttach().ToString();
                // The whole attachment XML becomes the id, flattened to one line and stripped of
                // commas so it stays in one CSV column.
                requestId = requestId.Replace(Environment.NewLine, " ");
                requestId = requestId.Replace(",", String.Empty);

                // Normally formatted times carry no milliseconds, so a start at 12:00:01 and a
                // completion at 12:00:04 give 3.
                var duration = (endTime - startTime).TotalSeconds;


                var performanceString = string.Format("{0}, {1}, {2}, {3}", requestType, startLogUi.Time, duration, requestId);
                logging.AppendLine(performanceString);
            }

            File.WriteAllText(fileName, logging.ToString());
        }

        private static XElement ReadFile(string fileName)
        {
            try
            {
                var sr = new StreamReader(fileName);
                var contents = sr.ReadToEnd();
                sr.Close();

                // try to deal with bad content
                contents = Regex.Replace(contents, "&#x0+;", "");

                return XElement.Parse(contents);
            }
            catch (IOException e)
            {
                MessageBox.Show("Could not load the log: " + e.Message);
                return null;
            }
            catch (XmlException)
            {
                MessageBox.Show("Could not load the log due to invalid characters or XML");
                return null;
            }
        }

        private readonly List<LogUI> _logListUiPriv = new List<LogUI>();
    }
}
