/*
 * Main window of a WPF log viewer. It loads a log file into a LogFileData, whose FilteredData
 * collection feeds the list, and filters the rows by the checked level boxes and a free-text box.
 * It sorts by the clicked column header and searches up or down through the visible rows. The
 * selected entry's message, or its attachment written out as indented XML, is shown in a rich text
 * pane, where matches get a yellow background and, optionally, quotes, tag names and attribute
 * names get coloured. The highlighters work from plain-text indexes in _logContentText, so that
 * field must always hold exactly the text of the pane's current document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Media;
using System.Xml;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Windows.Documents;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using System.ComponentModel;


namespace LogViewer
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Plain text of the detail pane, set each time the selection changes. The highlighters
        /// search this string and map the indexes they find to positions in the document.
        /// </summary>
        private string _logContentText;
        /// <summary>
        /// Content strings of the level checkboxes that are checked. An empty collection means no
        /// level restriction at all, not "show nothing".
        /// </summary>
        readonly Collection<string> _acceptableLevelsForFilter = new Collection<string>();
        /// <summary>
        /// Starts true, so the first header click sorts ascending. Each click then flips it, so
        /// clicks alternate between ascending and descending.
        /// </summary>
        private bool _lastSortDirectionWasDescending;
        readonly LogFileData _logFileData = new LogFileData();

        public MainWindow()
        {
            _lastSortDirectionWasDescending = true;
            InitializeComponent();

            // Bound once here. Later loads refresh the view instead of rebinding, so the same
            // FilteredData instance has to be reused.
            LogList.ItemsSource = _logFileData.FilteredData;
        }

        public bool ShowDeveloperTools
        {
            set
            {
                ExportTimingsButton.Visibility = value ? Visibility.Visible : Visibility.Hidden;
            }
        }

        public MainWindow(string fileName) : this()
        {
            // Chained after the parameterless constructor, so InitializeComponent and the
            // ItemsSource binding are already in place before the file loads.
            loadFile(fileName);
        }

        public MainWindow(string showOnlyErrors, string fileName) : this(fileName)
        {
            // Runs after this(fileName) has loaded the file, which unchecks every level box.
            // Checking the boxes here therefore sticks, and their Checked handlers add "Error" and
            // "Fatal" style levels and install the filter.
            if (showOnlyErrors.Equals("/E"))
            {
                errorFilterCheckBox.IsChecked = true;
                fatalFilterCheckBox.IsChecked = true;
            }
        }

        private void LogList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedItem is null when nothing is selected, for example after the filter hides
            // the selected row. In that case the pane is hidden instead.
            LogUI logUIData = (LogUI)LogList.SelectedItem;

            if (logUIData != null)
            {
                if (logUIData.HasAttach.Equals("Yes"))
                {
                    var builder = new StringBuilder();
                    // Tab indentation, CRLF line ends and one attribute per line give the
                    // attachment a layout HighlightSyntax depends on: every attribute starts on
                    // its own "\r\n" line. CheckCharacters off lets characters that are invalid in
                    // XML be written rather than rejected.
                    XmlWriterSettings settings = new XmlWriterSettings();
                    settings.Indent = true;
                    settings.IndentChars = "\t";
                    settings.NewLineChars = "\r\n";
                    settings.NewLineOnAttributes = true;
                    settings.CheckCharacters = false;
                    XmlWriter finalWriter = XmlWriter.Create(builder, settings);
                    logUIData.XAttach().WriteTo(finalWriter);
                    finalWriter.Close();
                    _logContentText = builder.ToString();
                    Run run = new Run(_logContentText);
                    // Read back from the Run so that the string the highlighters index is the text
                    // the document actually holds.
                    _logContentText = run.Text;
                    LogContent.Document = new FlowDocument(new Paragraph(run));

                    // Match highlighting runs before syntax colouring. One sets the background and
                    // the other the foreground, so neither overwrites the other.
                    if (filterTextBox.Text != String.Empty)
                    {
                        HighlightMatches(filterTextBox.Text);
                    }

                    if (syntaxCheckBox.IsChecked == true)
                    {
                        HighlightSyntax();
                    }

                    LogContent.Visibility = Visibility.Visible;
                }
                else
                {
                    Run run = new Run(logUIData.FullMessage);
                    _logContentText = run.Text;
                    LogContent.Document = new FlowDocument(new Paragraph(run));

                    if (filterTextBox.Text != String.Empty)
                    {
                        HighlightMatches(filterTextBox.Text);
                    }

                    if (syntaxCheckBox.IsChecked == true)
                    {
                        HighlightSyntax();
                    }

                    LogContent.Visibility = Visibility.Visible;
                }
            }
            else LogContent.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Three passes over _logContentText: quoted strings in chocolate, tag names in dark red,
        /// then attribute names in royal blue. Each pass maps string indexes to TextPointers with
        /// GetPoint. Later passes win where their ranges overlap earlier ones.
        /// </summary>
        private void HighlightSyntax()
        {
            Mouse.OverrideCursor = Cursors.Wait;

            // Highlight anything inside quotes
            int startIndex = 0;
            TextPointer syntaxHighlightStart;
            TextPointer syntaxHighlightEnd;

            while (startIndex != -1)
            {
                startIndex = _logContentText.IndexOf("\"", startIndex);

                if (startIndex != -1)
                {
                    // Pairs each opening quote with the next quote. A lone final quote ends the
                    // pass. Example: in a="x" the quotes sit at 2 and 4, so the range 2..5 is
                    // coloured with both quotes included, and the search resumes at 5.
                    int endIndex = _logContentText.IndexOf("\"", startIndex + 1);

                    if (endIndex == -1)
                    {
                        break;
                    }

                    syntaxHighlightStart = GetPoint(LogContent.Document.ContentStart, startIndex);
                    syntaxHighlightEnd = GetPoint(LogContent.Document.ContentStart, endIndex + 1);
                    var keywordHighlight = new TextRange(syntaxHighlightStart, syntaxHighlightEnd);
                    keywordHighlight.ApplyPropertyValue(TextElement.ForegroundProperty, new SolidColorBrush(Colors.Chocolate));

                    startIndex = endIndex + 1;
                }
            }

            startIndex = 0;

            while (startIndex != -1)
            {
                startIndex = _logContentText.IndexOf("<", startIndex);

                if (startIndex != -1)
                {
                    if (startIndex + 1 < _logContentText.Length && _logContentText[startIndex + 1] == '/')
                    {
                        startIndex += 2;
                    }
                    else
                    {
                        startIndex++;
                    }

                    // The tag name ends at the first line break or just before the next '>',
                    // whichever comes first. Example: "<a/>" at index 0 gives startIndex 1, '>' at
                    // 3, so beforeTagCloseIndex is 2. That is '/', which drops it to 1, so only "a"
                    // is coloured.
                    int lineBreakIndex = _logContentText.IndexOf("\r\n", startIndex);
                    // When no '>' is left, IndexOf gives -1, this becomes -2, and the check below
                    // stops the pass.
                    int beforeTagCloseIndex = _logContentText.IndexOf(">", startIndex) - 1;
                    int endIndex;

                    if (beforeTagCloseIndex < 0)
                    {
                        break;
                    }

                    if (_logContentText[beforeTagCloseIndex].Equals('/'))
                    {
                        beforeTagCloseIndex--;
                    }

                    if (lineBreakIndex == -1)
                    {
                        endIndex = beforeTagCloseIndex;
                    }
                    else
                    {
                        endIndex = Math.Min(lineBreakIndex, beforeTagCloseIndex);
                    }

                    syntaxHighlightStart = GetPoint(LogContent.Document.ContentStart, startIndex);
                    syntaxHighlightEnd = GetPoint(LogContent.Document.ContentStart, endIndex + 1);
                    var keywordHighlight = new TextRange(syntaxHighlightStart, syntaxHighlightEnd);
                    keywordHighlight.ApplyPropertyValue(TextElement.ForegroundProperty, new SolidColorBrush(Colors.DarkRed));

                    // startIndex already sits past the '<', so this step makes the next IndexOf
                    // find the following tag rather than this one again.
                    startIndex++;
                }
            }

            // The first two "=\"" occurrences are skipped, so attribute colouring starts with the
            // third one. If fewer than three exist, index ends at -1 and the loop does not run.
            int index = _logContentText.IndexOf("=\"");
            index = _logContentText.IndexOf("=\"", index + 1);
            index = _logContentText.IndexOf("=\"", index + 1);

            while (index != -1)
            {
                int keywordStartIndex = index;

                // Walks back to the '\r' that starts the current line, or to the text's start when
                // no line break comes before, so the blue range covers everything from there up to
                // the '=' of the attribute.
                while (keywordStartIndex > 0 && !_logContentText[keywordStartIndex].Equals('\r'))
                {
                    keywordStartIndex--;
                }

                TextPointer startPointer = GetPoint(LogContent.Document.ContentStart, keywordStartIndex);
                TextPointer endPointer = GetPoint(LogContent.Document.ContentStart, index);
                var keywordHighlight = new TextRange(startPointer, endPointer);
                keywordHighlight.ApplyPropertyValue(TextElement.ForegroundProperty, new SolidColorBrush(Colors.RoyalBlue));

                // Searches from two past the '=' so the same "=\"" is not found again.
                index = _logContentText.IndexOf("=\"", index + 2);
            }

            // Clears the wait cursor set at the start. Null hands control of the cursor back to
            // the elements under the mouse.
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Walks the document one symbol at a time and counts only positions that follow text or
        /// have nothing behind them. This turns characterIndex, an index into the plain text, into
        /// a TextPointer, stepping over element boundaries such as Paragraph and Run starts that
        /// GetPositionAtOffset would count. If characterIndex runs past the end, it returns the
        /// last reachable position instead of null.
        /// </summary>
        private static TextPointer GetPoint(TextPointer start, int characterIndex)
        {
            TextPointer end = start;
            int i = 0;

            while (i < characterIndex && end != null)
            {
                // Element edges such as a Run start have an element behind them rather than text,
                // so stepping over them does not advance i.
                if (end.GetPointerContext(LogicalDirection.Backward) == TextPointerContext.Text || end.GetPointerContext(LogicalDirection.Backward) == TextPointerContext.None)
                {
                    i++;
                }

                // Stops at the last position so a too-large characterIndex cannot produce a null
                // pointer for the TextRange callers.
                if (end.GetPositionAtOffset(1, LogicalDirection.Forward) == null)
                {
                    return end;
                }

                end = end.GetPositionAtOffset(1, LogicalDirection.Forward);
            }
            return end;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private void SortClick(object sender, RoutedEventArgs e)
        {
            // The column's Tag holds the name of the LogUI property to sort by, and
            // SortDescription uses it as a property path.
            string sortBy = (sender as GridViewColumnHeader).Tag as string;
            var direction = ListSortDirection.Ascending;

            if (!_lastSortDirectionWasDescending)
            {
                direction = ListSortDirection.Descending;
            }

            _lastSortDirectionWasDescending = !_lastSortDirectionWasDescending;

            // Only one sort key is kept at a time. Clicking a new column replaces the old sort
            // instead of adding to it.
            LogList.Items.SortDescriptions.Clear();
            var sd = new SortDescription(sortBy, direction);
            LogList.Items.SortDescriptions.Add(sd);
            LogList.Items.Refresh();
        }

        /// <summary>
        /// Row filter for the list view. A row must pass the level test and the text test. The
        /// level test passes if the row's Level equals any checked level, or if none are checked.
        /// The text test is a case-insensitive substring check over Time, FullMessage, Sender,
        /// Level and, when HasAttach is "Yes", the attachment XML.
        /// </summary>
        private bool passesFilter(object o)
        {
            LogUI logUi = o as LogUI;
            bool filterLevel = false;
            bool filterText = false;

            if (_acceptableLevelsForFilter.Count == 0)
            {
                filterLevel = true;
            }
            else
            {
                foreach (var stringLevel in _acceptableLevelsForFilter)
                {
                    filterLevel = filterLevel || logUi.Level.Equals(stringLevel);
                }
            }

            var textFilter = filterTextBox.Text;

            if (!String.IsNullOrEmpty(textFilter))
            {
                // The text test is skipped when the level test has already failed, since the
                // result is false either way.
                if (filterLevel)
                {
                    textFilter = textFilter.ToUpper();

                    filterText = logUi.Time.ToUpper().Contains(textFilter) ||
                                 logUi.FullMessage.ToUpper().Contains(textFilter) ||
                                 logUi.Sender.ToUpper().Contains(textFilter) ||
                                 logUi.Level.ToUpper().Contains(textFilter);

                    if (logUi.HasAttach.Equals("Yes"))
                    {
                        filterText = filterText || logUi.XAttach().ToString().ToUpper().Contains(textFilter);
                    }
                }
            }
            else filterText = true;

            return filterLevel && filterText;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private void filterCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            var filter = sender as CheckBox;
            // Reassigning Filter, even to the same delegate, makes the view run the filter again
            // over every row.
            _acceptableLevelsForFilter.Add(filter.Content as string);
            LogList.Items.Filter = passesFilter;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private void filterCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            var filter = sender as CheckBox;
            // Collection.Remove drops only the first equal string and does nothing if none is
            // found.
            _acceptableLevelsForFilter.Remove(filter.Content as string);
            LogList.Items.Filter = passesFilter;
        }

        private void loadFile(string fileName)
        {
            _logFileData.LoadLogFileData(fileName);
            // Refresh re-reads FilteredData, which LoadLogFileData has just refilled, through the
            // binding set up in the constructor.
            LogList.Items.Refresh();

            LogList.Items.SortDescriptions.Clear();

            //setting filters to off to improve speed loading the file
            errorFilterCheckBox.IsChecked = false;
            // Setting IsChecked to false raises Unchecked only for boxes that were checked. Their
            // handlers remove their levels, so the level collection ends up empty.
            fatalFilterCheckBox.IsChecked = false;
            infoFilterCheckBox.IsChecked = false;
            debugFilterCheckBox.IsChecked = false;
            msiFilterCheckBox.IsChecked = false;
            warningFilterCheckbox.IsChecked = false;
            setupLogFilterCheckBox.IsChecked = false;

            window.Title = fileName + " - Log Viewer";

            //clearing search boxes
            searchTextBox.Clear();
            filterTextBox.Clear();
            // Removing the filter after the boxes are reset shows every row of the new file. The
            // handlers above installed passesFilter again along the way.
            LogList.Items.Filter = null;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        private void OpenButton_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.FileName = "Document"; // Default file name 
            dlg.DefaultExt = ".xml";
            // Pairs of display text and pattern separated by '|': XML first, then all files.
            dlg.Filter = "XML Files (*.xml)|*.xml|All files (*.*)|*.*";

            // ShowDialog returns a nullable bool, and only true means the user picked a file.
            if (dlg.ShowDialog() == true)
            {
                loadFile(dlg.FileName);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            var textBox = (TextBox)e.Source;
            // Focusing a text box inside a row selects the row bound to it, so the detail pane
            // follows the row being edited.
            LogList.SelectedItem = textBox.DataContext;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private void syntaxCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Colours only when an entry is shown. Otherwise the next selection change colours it
            // because the box is checked.
            if (LogContent.IsVisible)
            {
                HighlightSyntax();
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private void syntaxCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            TextRange textRange = new TextRange(LogContent.Document.ContentStart, LogContent.Document.ContentEnd);
            // Also called with null arguments from the search and filter handlers to strip old
            // colours before highlighting again. The resulting black is then overwritten by
            // HighlightSyntax where it applies.
            textRange.ApplyPropertyValue(TextElement.ForegroundProperty, new SolidColorBrush(Colors.Black));
            Mouse.OverrideCursor = null;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private void filterTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Gray text marks the filter as applied. Any other key turns it black again, here
                // and in KeyUp, to show the typed text is not applied yet.
                filterTextBox.Foreground = Brushes.Gray;
                LogList.Items.Filter = passesFilter;
                LogList.ScrollIntoView(LogList.SelectedItem);

                if (filterTextBox.Text != String.Empty)
                {
                    // The whole pane is reset before highlighting: background to white, foreground
                    // to black. Then the new filter text is marked and syntax colours are put back
                    // if enabled.
                    ClearHighlights();
                    syntaxCheckBox_Unchecked(null,null);
                    HighlightMatches(filterTextBox.Text);

                    if (syntaxCheckBox.IsChecked == true)
                    {
                        HighlightSyntax();
                    }
                }
                else ClearHighlights();
            }
            else
            {
                filterTextBox.Foreground = Brushes.Black;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private void filterTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return)
            {
                filterTextBox.Foreground = Brushes.Black;
            }
        }

        /// <summary>
        /// Marks every case-insensitive match of textToMatch in yellow, converting string indexes
        /// to document offsets with a running offset. It starts at 2 and grows by 4 after each
        /// match. Example: a first match at index 5 of length 3 spans offsets 7 to 10, and the next
        /// match is mapped with offset 6.
        /// </summary>
        private void HighlightMatches(string textToMatch)
        {
            if (_logContentText != null)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                int index = 0;
                int offset = 2;
                while (index != -1 && index <= _logContentText.Length)
                {
                    index = _logContentText.IndexOf(textToMatch, index, StringComparison.InvariantCultureIgnoreCase);

                    if (index != -1)
                    {
                        int matchEnd = index + textToMatch.Length;
                        TextPointer start = LogContent.Document.ContentStart.GetPositionAtOffset(index + offset, LogicalDirection.Forward);
                        TextPointer end = LogContent.Document.ContentStart.GetPositionAtOffset(matchEnd + offset, LogicalDirection.Backward);
                        TextRange selectedText = new TextRange(start, end);
                        selectedText.ApplyPropertyValue(TextElement.BackgroundProperty, new SolidColorBrush(Colors.Yellow));

                        // Resumes one past the match's end, so a match that starts right at the
                        // end of the previous one is not found.
                        index = matchEnd + 1;
                        offset += 4;
                    }
                }
                Mouse.OverrideCursor = null;
            }
        }

        private void ClearHighlights()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            TextRange textRange = new TextRange(LogContent.Document.ContentStart, LogContent.Document.ContentEnd);
            // White, not a cleared value, is written over the whole document. The yellow of
            // earlier matches is painted over rather than removed.
            textRange.ApplyPropertyValue(TextElement.BackgroundProperty, new SolidColorBrush(Colors.White));
            Mouse.OverrideCursor = null;
        }

        private void btnSearchDown_Click(object sender, RoutedEventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, so the search then starts at the first
            // row.
            int filteredLogIndex = LogList.SelectedIndex;

            // Nothing to do on an empty list, on the last row, or with an empty search box. The
            // search does not wrap around.
            if (LogList.Items.Count == 0 || filteredLogIndex == LogList.Items.Count - 1 || searchTextBox.Text == String.Empty)
            {
                return;
            }

            filteredLogIndex++;
            bool match = false;

            do
            {
                // Tests Time, FullMessage and the attachment text, not Sender or Level.
                // LogList.Items is the filtered, sorted view, so hidden rows are never reached and
                // the order is the on-screen order.
                if (((LogUI)LogList.Items[filteredLogIndex]).Time.ToUpperInvariant().Contains(searchTextBox.Text.ToUpperInvariant()))
                {
                    match = true;
                }

                if (((LogUI)LogList.Items[filteredLogIndex]).FullMessage.ToUpperInvariant().Contains(searchTextBox.Text.ToUpperInvariant()))
                {
                    match = true;
                }

                if (((LogUI)LogList.Items[filteredLogIndex]).XAttach().ToString().ToUpperInvariant().Contains(searchTextBox.Text.ToUpperInvariant()))
                {
                    match = true;
                }

                if (!match)
                {
                    filteredLogIndex++;
                }

            } while (!match && filteredLogIndex < LogList.Items.Count);

            if (match)
            {
                // Changing the selection raises SelectionChanged, which rebuilds the pane and
                // highlights the filter text. The steps below then replace those highlights with
                // the search term's.
                LogList.SelectedIndex = filteredLogIndex;
                LogList.ScrollIntoView(LogList.SelectedItem);
                ClearHighlights();
                syntaxCheckBox_Unchecked(null, null);
                HighlightMatches(searchTextBox.Text);

                if (syntaxCheckBox.IsChecked == true)
                {
                    HighlightSyntax();
                }
            }
        }

        private void btnSearchDown_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                btnSearchDown_Click(sender, e);
            }
        }

        private void btnSearchUp_Click(object sender, RoutedEventArgs e)
        {
            int filteredLogIndex = LogList.SelectedIndex;

            // Returns when nothing is selected (-1) or the first row is selected, since there is
            // no earlier row to search.
            if (LogList.Items.Count == 0 || filteredLogIndex < 1 || searchTextBox.Text == String.Empty)
            {
                return;
            }

            filteredLogIndex--;
            bool match = false;

            do
            {
                if (((LogUI)LogList.Items[filteredLogIndex]).Time.ToUpperInvariant().Contains(searchTextBox.Text.ToUpperInvariant()))
                {
                    match = true;
                }

                if (((LogUI)LogList.Items[filteredLogIndex]).FullMessage.ToUpperInvariant().Contains(searchTextBox.Text.ToUpperInvariant()))
                {
                    match = true;
                }

                if (((LogUI)LogList.Items[filteredLogIndex]).XAttach().ToString().ToUpperInvariant().Contains(searchTextBox.Text.ToUpperInvariant()))
                {
                    match = true;
                }

                if (!match)
                {
                    filteredLogIndex--;
                }

            } while (!match && filteredLogIndex > -1);

            if (match)
            {
                LogList.SelectedIndex = filteredLogIndex;
                LogList.ScrollIntoView(LogList.SelectedItem);
                ClearHighlights();
                syntaxCheckBox_Unchecked(null, null);
                HighlightMatches(searchTextBox.Text);

                if (syntaxCheckBox.IsChecked == true)
                {
                    HighlightSyntax();
                }
            }
        }

        private void btnSearchUp_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                btnSearchUp_Click(sender, e);
            }
        }

        private void searchTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Return in the search box runs a downward search from the current row.
                btnSearchDown_Click(sender, e);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.Filter = "Comma Seperated Values (*.csv) | *.csv";
            // FileOk fires only when the user confirms a name. The lambda captures the dialog to
            // read the chosen FileName and writes the timings there.
            saveDialog.FileOk += (dialog, args) => { _logFileData.SavePerformaceLog(saveDialog.FileName); };
            saveDialog.ShowDialog();
        }
    }
}
