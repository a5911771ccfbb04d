using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Linq;
using Microsoft.Win32;

namespace LogViewer
{
    public class LogUI
    {
        /// <summary>
        /// Fixed width and year first, so formatted times also sort correctly as plain strings.
        /// </summary>
        const string LOG_DATE_FORMAT = "yyyy-MM-dd HH:mm:ss";

        public string Time
        {
            get { return _time; }
            set
            {
                // Normalizing before comparing means an equivalent time written in another format
                // raises no change.
                var formattedTime = FormatTime(value);
                if (_time == formattedTime) { return; }

                _time = formattedTime;
                OnPropertyChanged(new PropertyChangedEventArgs("Time"));
            }
        }

        public string Sender
        {
            get { return _sender; }
            set
            {
                if (_sender == value) { return; }

                _sender = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Sender"));
            }
        }

        public string Level
        {
            get { return _level; }
            set
            {
                if (_level == value) { return; }

                _level = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Level"));
            }
        }

        public string FullMessage
        {
            get { return _fullMessage; }
            set
            {
                if (_fullMessage == value) { return; }

                _fullMessage = value;
                OnPropertyChanged(new PropertyChangedEventArgs("FullMessage"));
            }
        }

        public string DisplayMessage
        {
            get { return _displayMessage; }
            set
            {
                if (_displayMessage == value) { return; }

                _displayMessage = value;
                OnPropertyChanged(new PropertyChangedEventArgs("DisplayMessage"));
            }
        }

        public string HasAttach
        {
            get { return _hasAttach; }
            set
            {
                if (_hasAttach == value) { return; }

                _hasAttach = value;
                OnPropertyChanged(new PropertyChangedEventArgs("HasAttach"));
            }
        }

        public string LevelForeground
        {
            get
            {
                // Exact, case-sensitive match, so "error" stays black.
                return "Error".Equals(Level) || "Fatal".Equals(Level) ? "Red" : "Black";
            }
        }

        /// <summary>
        /// Returns the same element on every call; callers add attachments to it directly.
        /// </summary>
        public XElement XAttach()
        {
            return _attachedContent;
        }

        //Property Changed Event
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {

            // Copying the handler first keeps it from becoming null if the last subscriber leaves
            // between the check and the call.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private string _time = string.Empty;
        private string _sender = string.Empty;
        private string _level = string.Empty;
        private string _fullMessage = string.Empty;
        private string _displayMessage = string.Empty;
        private string _hasAttach = string.Empty;
        private readonly XElement _attachedContent = new XElement("Attached");

        public static string FormatTime(string time)
        {
            return FormatTime(time, out _);
        }

        public static string FormatTime(string time, out bool usedLegacy)
        {
            //"2013-12-2 19:32:35.531" <- 'normal' time
            //Time is logged as UTC, but in a way which doesn't specify the timezone information in the output.
            //This can cause problems for the LogViewer, if run from a location with a different timezone than 
            //GMT, such as the Pacific timezone.
            //To work around this, we assume that any times that don't parse are in the 'legacy' format,
            //we replace the zeros and return the time as locally formatted.
            DateTime dt;
            if (!DateTime.TryParse(time, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out dt))
            {
                usedLegacy = true;
                return LegacyFormatTime(time);
            }

            usedLegacy = false;
            // Parsed times lose their milliseconds: "2013-12-2 19:32:35.531" becomes "2013-12-02
            // 19:32:35".
            return dt.ToString(LOG_DATE_FORMAT);
        }

        private static string LegacyFormatTime(string time)
        {
            //"2011-01-27 12:01:10.199" <- The 'bad' format date
            //Expected
            var expected = new[]
                {
                    6, //dash
                    9, //space
                    12, //colon
                    15  // colon
                };
            var expectCharacter = new[]
                {
                    '-',' ',':',':'
                };

            //Replace the zeros
            var paddedTime = time;
            var index = 0;
            // Positions are checked in the string as already padded, so each inserted zero shifts
            // the later separators into their expected place; the input must be long enough to
            // reach every position or indexing throws.
            foreach (var position in expected)
            {
                if (paddedTime[position] == expectCharacter[index])
                {
                    // For example "2011-1-7 2:1:5" is padded here to "2011-01-07 02:01:5".
                    paddedTime = paddedTime.Insert(position - 1, "0");
                }
                index++;
            }

            //Some log statements don't have any milliseconds to zero pad them
            if (paddedTime.Length < 19)
            {
                paddedTime = paddedTime.Insert(17, "0");
            }

            return paddedTime;
        }
    }
}
