/*
 * Handles startup: with "/ExportTiming" first, it turns a log file into a timing CSV through
 * LogFileData and shuts down without a window. Otherwise it removes every "/dev" argument, passes
 * up to two remaining arguments to MainWindow, and shows developer tools only if "/dev" was given.
 */
using Microsoft.Win32;
using System;
using System.Data;
using System.Linq;
using System.Windows;

namespace LogViewer
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private const string ExportTimingFlag = "/ExportTiming";
        private const string DeveloperModeFlag = "/dev";

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            //Performance Logging command line: 
            if (string.CompareOrdinal(e.Args.FirstOrDefault(), ExportTimingFlag) == 0)
            {
                // The flag plus source and destination paths make exactly three arguments.
                if (e.Args.Length != 3)
                {
                    Console.WriteLine("Export Timing Format: LogViewer.exe /ExportTiming LogFile.xml TimingFile.csv");
                    Console.ReadLine();
                }
                else
                {
                    ExportTimings(e.Args[1], e.Args[2]);
                }

                Shutdown();
                return;
            }

            //Regular run command line arguments
            var hasDevFlag = e.Args.Any(item => string.CompareOrdinal(item, DeveloperModeFlag) == 0);
            var args = e.Args;
            if (hasDevFlag)
            {
                // "/dev" may sit anywhere, so it is removed first; "a.xml /dev" leaves args =
                // ["a.xml"].
                args = e.Args.Where(item => string.CompareOrdinal(item, DeveloperModeFlag) != 0).ToArray();
            }
            MainWindow window;

            // Arguments beyond the second are ignored.
            if (args.Length > 1)
            {
                window = new MainWindow(args[0], args[1]);
            }
            else if (args.Length > 0)
            {
                window = new MainWindow(args[0]);
            }
            else
            {
                window = new MainWindow();
            }

            window.ShowDeveloperTools = hasDevFlag;
            window.Visibility = Visibility.Visible;
        }

        private void ExportTimings(string sourceFileName, string destFileName)
        {
            //Export performance logging
            var logFileData = new LogFileData();
            // On an IO or XML error this shows a message and loads nothing, so an empty CSV is
            // written.
            logFileData.LoadLogFileData(sourceFileName);
            logFileData.SavePerformaceLog(destFileName);
        }
    }
}
