/*
 * Writes timestamped, levelled lines to one log file per day under the user's application data
 * folder, and also shows a message box for the LogAndPrompt overloads. One instance is built on
 * first access to GetInstance. Its constructor creates the folder and the day's file, writes a
 * header, prunes old files when that file is new, and logs a start line. Every write reopens the
 * file in append mode, and file errors are swallowed, so a failed write never reaches the caller.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Norreren.Utilities
{
    public sealed class Logger
    {
        static string sAddonTitle = "Norreren.Util.ContactRegion";
        /// <summary>
        /// DeleteOldFiles removes matching files whose creation time is more than this many days
        /// back.
        /// </summary>
        static int iDaysToKeep = 14;
        private static string logFilePath;
        private static string logFileFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + "Norreren" + "\\" + sAddonTitle;

        private static readonly Logger instance = new Logger();

        public static Logger GetInstance
        {
            get
            {
                return instance;
            }
        }

        Logger()
        {
            try
            {
                if (!Directory.Exists(logFileFolderPath))
                    Directory.CreateDirectory(logFileFolderPath);

                // If folder creation fails, logFilePath stays null; every later Write then fails
                // inside its own catch and nothing is logged.
                logFilePath = logFileFolderPath + @"\" + GenerateLogFileName();

                // Pruning runs only when this run creates the day's file, not on runs that append
                // to an existing one.
                if (!File.Exists(logFilePath))
                {
                    //create log file
                    File.Create(logFilePath).Close();

                    //Write something at the beginning of the file
                    string f = "\r\n" + "------------- " + sAddonTitle + " Log File -------------" + "\r\n\r\n";
                    File.WriteAllText(logFilePath, f);

                    //delete old files
                    DeleteOldFiles();
                }
                //Append an empty line
                File.AppendAllText(logFilePath, "\r\n");

                //append program started message
                Write("Program Started.", LogLevel.INFO);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Runs only if the runtime finalizes the instance, adding a closing line if the file can
        /// still be written.
        /// </summary>
        ~Logger()
        {
            Write("Program Closed.", LogLevel.INFO);
        }

        void DeleteOldFiles()
        {
            //get all log files
            string[] allFilesInFolder = Directory.GetFiles(logFileFolderPath);
            foreach (string fPath in allFilesInFolder)
            {
                //get the creation time of the file
                DateTime fileAge = File.GetCreationTime(fPath);
                //get the filename of the file without path
                string filename = Path.GetFileName(fPath);
                //if the file is older than the days to keep, then delete
                try
                {
                    // Both conditions must hold, so a young file with the prefix, or an old file
                    // with another name, is kept; the prefix test ignores case.
                    if (fileAge < DateTime.Now - TimeSpan.FromDays(iDaysToKeep) && filename.StartsWith(sAddonTitle + "_LogFile_", true, System.Globalization.CultureInfo.CreateSpecificCulture("en-US")))
                        File.Delete(fPath);
                }
                catch
                {
                }
            }
        }

        string GenerateLogFileName()
        {
            string name = "";
            try
            {
                //append current date
                DateTime dt = DateTime.Now;
                // The date parts are unpadded and ordered month, day, year, and the name stays the
                // same all day, so every run on one day appends to the same file.
                name = sAddonTitle + "_LogFile_" + dt.Date.Month + "-" + dt.Date.Day + "-" + dt.Date.Year + ".log";
            }
            catch { }

            return name;
        }

        void Write(string text, LogLevel level)
        {
            try
            {
                // Collapsing CRLF to LF and then expanding LF to CRLF turns mixed endings into
                // CRLF without doubling, so "a\r\nb\nc" becomes "a\r\nb\r\nc".
                text = text.Replace("\r\n", "\n").Replace("\n", "\r\n");
                DateTime dt = DateTime.Now;
                // A finished line reads like "[date time]:\t[-ERROR-]: text", with the current
                // culture's short date and long time formats.
                string logLevelText = "[-" + level.ToString() + "-]: ";
                string initialText = "[" + dt.ToShortDateString() + " " + dt.ToLongTimeString() + "]:\t";

                // The writer opens in append mode and closes after each line, so no file handle is
                // held between calls.
                StreamWriter sw = new StreamWriter(logFilePath, true);
                sw.WriteLine(initialText + logLevelText + text);
                sw.Close();
            }
            catch { }
        }

        public void Log(string text)
        {
            Write(text, LogLevel.INFO);
        }

        public void Log(string text, LogLevel level)
        {
            Write(text, level);
        }

        public void LogAndPrompt(string text, LogLevel level, MessageBoxIcon icon)
        {
            Write(text, level);
            MessageBox.Show(text, sAddonTitle, MessageBoxButtons.OK, icon);
        }

        /// <summary>
        /// Uses the asterisk icon; the one-argument overload below also sets the level to INFO.
        /// </summary>
        public void LogAndPrompt(string text, LogLevel level)
        {
            Write(text, level);
            MessageBox.Show(text, sAddonTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        public void LogAndPrompt(string text)
        {
            Write(text, LogLevel.INFO);
            MessageBox.Show(text, sAddonTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
    }
}

namespace Norreren.Utilities
{
    public enum LogLevel
    {
        DEBUG, INFO, WARNING, ERROR, FATAL
    };
}
