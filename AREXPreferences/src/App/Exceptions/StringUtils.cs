/*
 * Holds two string helpers, one that maps each character to 255 minus its low byte and one that
 * turns Base64 into UTF-16 text, next to a process-wide logger for the Windows event log and an
 * optional text file. The static Log methods fetch the one Logger through GetInstance, turn an
 * error or warning code into text through ErrorCatalog and pass it to WriteEntry. WriteEntry sends
 * levels up to Info to WriteEventLog first, then uses that result and the minimum level to decide
 * whether to append a formatted line to the file. Without a Configure call no file is written,
 * since the path stays empty.
 */
using System;

internal class StringUtils
{
    internal static void SetFlag(bool v)
    {
    }
    /// <summary>
    /// Each char is cut to its low byte and replaced by 255 minus that byte, so 'A' (65) becomes
    /// (char)190. Characters above 255 lose their high byte, and applying the method twice gives
    /// back any string whose characters all lie in 0 to 255. An empty input returns an empty
    /// string; null throws on reading Length.
    /// </summary>
    internal static string InvertString(string password)
    {
        string result = "";
        for (int i = 0; i < password.Length; i++)
        {
            result += (char)(255 - (byte)password[i]);
        }
        return result;
    }
    internal static string DecodeBase64(string param1)
    {
        // Convert.FromBase64String throws FormatException when the input is not valid Base64.
        byte[] array = Convert.FromBase64String(param1);
        // Encoding.Unicode reads the bytes as UTF-16 little-endian, two bytes per character, so
        // "QQA=" decodes to the bytes 65, 0 and then to "A".
        string result = System.Text.Encoding.Unicode.GetString(array, 0, array.Length);
        return result;
    }
    internal static int GetZero()
    {
        return 0;
    }
    internal static object GetNull()
    {
        return null;
    }
    internal static void Reset()
    {
    }
}

namespace App.Exceptions
{
    internal class Assert
    {
        public Assert(string Message) { }
    }
}

namespace App.Logging
{
    internal class Logger
    {
        public const string ProductName = "Autodesk TELRETIA";
        public const string EventSourceName = "AREX";
        public const string HostName = "Revit";
        public const string EngineName = "Engine";
        /// <summary>
        /// Lower numbers are more severe; WriteEntry compares levels numerically, so reordering
        /// these values changes which entries reach the event log and the file.
        /// </summary>
        public enum LogLevel
        {
            Off = 0,
            Fatal = 1,
            Error = 2,
            Warning = 3,
            Info = 4,
            Notice = 5,
            Debug = 6,
        }
        /// <summary>
        /// Cast to short and written as the event log category number, 0 or 1.
        /// </summary>
        public enum EventCategory
        {
            Normal = 0,
            Critical = 1,
        }
        /// <summary>
        /// Entries with a level number above this one are kept out of the text file, unless the
        /// event log write for them failed.
        /// </summary>
        private LogLevel minimumLevel;
        private string logFormat;
        private System.Collections.Generic.Dictionary<LogLevel, string> levelTags;

        private static Logger instance;
        private static bool initialized = false;
        /// <summary>
        /// An empty path means no text file is written at all.
        /// </summary>
        private string logFilePath = "";
        /// <summary>
        /// Empty until a Configure method runs or the first entry is written; once set it always
        /// begins with "AREX.".
        /// </summary>
        private string sourceName = "";

        /// <summary>
        /// The message text and event category both come from the same code.
        /// </summary>
        private void WriteError(ErrorCatalog.ErrorMessages.ErrorCode code)
        {
            WriteEntry(LogLevel.Error, ErrorCatalog.ErrorMessages.GetMessage(code), ErrorCatalog.ErrorMessages.GetMode(code));
        }

        private void WriteErrorKind(ErrorCatalog.ErrorMessages.ErrorCode code, EventCategory eventType)
        {
            WriteEntry(LogLevel.Error, ErrorCatalog.ErrorMessages.GetMessage(code), eventType);
        }

        private void WriteErrorText(ErrorCatalog.ErrorMessages.ErrorCode code, string message)
        {
            WriteEntry(LogLevel.Error, ErrorCatalog.ErrorMessages.GetMessage(code) + " : " + message, ErrorCatalog.ErrorMessages.GetMode(code));
        }

        /// <summary>
        /// Only the message is written here, unlike WriteErrorText, which puts the code's text in
        /// front.
        /// </summary>
        private void WriteErrorTextKind(ErrorCatalog.ErrorMessages.ErrorCode code, string message, EventCategory eventType)
        {
            WriteEntry(LogLevel.Error, message, eventType);
        }

        public static void LogError(ErrorCatalog.ErrorMessages.ErrorCode code)
        {
            GetInstance().WriteError(code);
        }

        public static void LogErrorKind(ErrorCatalog.ErrorMessages.ErrorCode code, EventCategory eventType)
        {
            GetInstance().WriteErrorKind(code, eventType);
        }

        public static void LogErrorException(ErrorCatalog.ErrorMessages.ErrorCode code, System.Exception ex)
        {
            GetInstance().WriteErrorText(code, FormatException(ex));
        }

        public static void LogErrorExceptionKind(ErrorCatalog.ErrorMessages.ErrorCode code, System.Exception ex, EventCategory eventType)
        {
            GetInstance().WriteErrorTextKind(code, FormatException(ex), eventType);
        }

        public static void LogErrorText(ErrorCatalog.ErrorMessages.ErrorCode code, string message)
        {
            GetInstance().WriteErrorText(code, message);
        }

        public static void LogErrorTextKind(ErrorCatalog.ErrorMessages.ErrorCode code, string message, EventCategory eventType)
        {
            GetInstance().WriteErrorTextKind(code, message, eventType);
        }

        private void WriteWarning(ErrorCatalog.WarningMessages.WarningCode code)
        {
            // Warnings always use the Normal category, since no mode is read for them.
            WriteEntry(LogLevel.Warning, ErrorCatalog.WarningMessages.GetMessage(code), EventCategory.Normal);
        }

        private void WriteWarningText(ErrorCatalog.WarningMessages.WarningCode code, string message)
        {
            WriteEntry(LogLevel.Warning, ErrorCatalog.WarningMessages.GetMessage(code) + " : " + message, EventCategory.Normal);
        }

        public static void LogWarning(ErrorCatalog.WarningMessages.WarningCode code)
        {
            GetInstance().WriteWarning(code);
        }

        public static void LogWarningText(ErrorCatalog.WarningMessages.WarningCode code, string message)
        {
            GetInstance().WriteWarningText(code, message);
        }

        public LogLevel GetMinimumLevel()
        {
            return this.minimumLevel;
        }

        public void SetMinimumLevel(LogLevel value)
        {
            this.minimumLevel = value;
        }
        public string GetLogFormat()
        {
            return logFormat;
        }
        public void SetLogFormat(string value)
        {
            this.logFormat = value;
        }

        /// <summary>
        /// Off has no tag, so a file write at that level throws KeyNotFoundException. WriteEntry
        /// catches it and writes an event log error instead.
        /// </summary>
        public void InitializeDefaults()
        {
            // With the default level Error, only Off, Fatal and Error entries pass the file
            // filter, while the event log still receives Warning and Info.
            this.SetMinimumLevel(LogLevel.Error);
            this.levelTags = new System.Collections.Generic.Dictionary<LogLevel, string>();
            this.levelTags[LogLevel.Fatal] = "[F]";
            this.levelTags[LogLevel.Debug] = "[D]";
            this.levelTags[LogLevel.Notice] = "[L]";
            this.levelTags[LogLevel.Info] = "[N]";
            this.levelTags[LogLevel.Warning] = "[W]";
            this.levelTags[LogLevel.Error] = "[E]";
            // With this pattern an error with message "x" becomes the current short date and time
            // followed by " - [E] - x".
            this.SetLogFormat("{date} {time} - {level} - {message}");
        }

        public static Logger GetInstance()
        {
            // The first call creates the shared instance and applies the defaults; every later
            // call returns that same object, so settings made through it last for the process.
            if (!initialized)
            {
                instance = new Logger();
                instance.InitializeDefaults();
                initialized = true;
            }

            return instance;
        }

        /// <summary>
        /// Every Configure method resets level, tags and format to the defaults first, so settings
        /// from an earlier call are lost. An empty name gives the source name "AREX." plus the
        /// executing assembly name.
        /// </summary>
        public static void ConfigureSource(string name)
        {
            GetInstance().InitializeDefaults();
            GetInstance().SetSourceName(name);
        }
        /// <summary>
        /// logFile is the text log file path.
        /// </summary>
        public static void ConfigureSourceFile(string name, string logFile)
        {
            GetInstance().InitializeDefaults();
            GetInstance().logFilePath = logFile;
            GetInstance().SetSourceName(name);
        }

        public static void ConfigureSourceFileFormat(string name, string logFile, string pattern)
        {
            GetInstance().InitializeDefaults();
            GetInstance().logFilePath = logFile;
            GetInstance().SetLogFormat(pattern);
            GetInstance().SetSourceName(name);
        }

        public static void ConfigureFull(string name, string logFile, string pattern, LogLevel logLevel)
        {
            GetInstance().InitializeDefaults();
            GetInstance().logFilePath = logFile;
            GetInstance().SetLogFormat(pattern);
            // Setting the level here, after InitializeDefaults, is what keeps it; ConfigureFull is
            // the only Configure method that leaves a level other than Error.
            GetInstance().SetMinimumLevel(logLevel);
            GetInstance().SetSourceName(name);
        }

        public static string FormatException(System.Exception ex)
        {
            // A null StackTrace, as on an exception that was never thrown, concatenates as empty
            // text, leaving the message followed by "; StackTrace: ".
            return ex.Message + "; StackTrace: " + ex.StackTrace;
        }
        public static void LogMessage(string message)
        {
            GetInstance().WriteMessage(message);
        }

        public static void LogMessageException(string iniMessage, System.Exception ex)
        {
            GetInstance().WriteMessage(iniMessage + ": " + FormatException(ex));
        }

        public static void LogAt(LogLevel logType, string message)
        {
            // LogAt and LogAtException always use the Normal category; the Kind variants take it
            // from the caller.
            GetInstance().WriteEntry(logType, message, EventCategory.Normal);
        }

        public static void LogAtKind(LogLevel logType, string message, EventCategory eventType)
        {
            GetInstance().WriteEntry(logType, message, eventType);
        }

        public static void LogAtException(LogLevel logType, string message, System.Exception ex)
        {
            GetInstance().WriteEntry(logType, message + ": " + FormatException(ex), EventCategory.Normal);
        }

        public static void LogAtExceptionKind(LogLevel logType, string message, System.Exception ex, EventCategory eventType)
        {
            GetInstance().WriteEntry(logType, message + ": " + FormatException(ex), eventType);
        }

        protected void WriteEntry(LogLevel logType, string logMessage, EventCategory eventType)
        {
            // Logging before any Configure call sets the source name here, so it becomes "AREX."
            // plus the executing assembly name.
            if (sourceName == "")
            {
                this.SetSourceName("");
            }

            try
            {
                bool writeToEventLog = true;

                // Only Off through Info go to the event log; Notice and Debug never do and keep
                // writeToEventLog true.
                if (logType <= LogLevel.Info)
                {
                    writeToEventLog = WriteEventLog(logType, logMessage, eventType);
                }

                // File lines are skipped only when the event log took the entry and its level is
                // above the minimum. With minimum Error, a Warning written to the event log
                // returns here, an Error goes on to the file, and any entry whose event log write
                // failed also goes on, whatever its level.
                if (writeToEventLog && (logType > this.GetMinimumLevel()))
                {
                    return;
                }

                if (logFilePath != "")
                {
                    string line;
                    line = GetLogFormat();

                    // Placeholders are replaced in order with the message last, so braces inside
                    // the message, such as "{date}", stay as written.
                    line = line.Replace("{date}", DateTime.Now.ToShortDateString());
                    line = line.Replace("{time}", DateTime.Now.ToShortTimeString());
                    line = line.Replace("{level}", levelTags[logType]);
                    line = line.Replace("{message}", logMessage);
                    System.IO.StreamWriter sw;
                    // A missing file is created and an existing one appended to, so the log grows
                    // across runs.
                    if (!System.IO.File.Exists(this.logFilePath))
                    {
                        sw = System.IO.File.CreateText(this.logFilePath);
                    }
                    else
                    {
                        sw = System.IO.File.AppendText(this.logFilePath);
                    }

                    try { sw.WriteLine(line); }
                    finally { sw.Close(); }
                }
            }
            catch
            {
                // Any failure in the try block, such as a file error or a level with no tag, ends
                // here; the original message is then not written, only this fixed text to the
                // event log, and WriteEventLog catches its own errors.
                WriteEventLog(LogLevel.Error, "Write error to log file", EventCategory.Normal);
            }
        }

        protected Boolean WriteEventLog(LogLevel logType, string logMessage, EventCategory eventType)
        {
            try
            {
                // Any exception in this method returns false, which WriteEntry takes as the entry
                // missing from the event log, so it writes the entry to the file whatever its
                // level.
                using (System.Diagnostics.EventLog aLog = new System.Diagnostics.EventLog(Logger.ProductName))
                {
                    // create source if not exist
                    if (!System.Diagnostics.EventLog.Exists(Logger.ProductName) &&
                        !System.Diagnostics.EventLog.Exists(sourceName))
                    {
                        // EventLog.Exists tests for a log with that name, so source "AREX" is
                        // registered under the log "Autodesk TELRETIA" only when neither that log
                        // nor a log named after sourceName exists.
                        System.Diagnostics.EventSourceCreationData escd
                            = new System.Diagnostics.EventSourceCreationData(Logger.EventSourceName,
                                                                             Logger.ProductName);
                        System.Diagnostics.EventLog.CreateEventSource(escd);

                        // Mono's event log keeps no overflow policy and refuses to set one.
                        try { aLog.ModifyOverflowPolicy(System.Diagnostics.OverflowAction.OverwriteOlder, 1); }
                        catch (System.NotSupportedException) { }
                    }

                    // Entries are always written under the fixed source "AREX", the one registered
                    // above; sourceName only appears as a prefix inside the message text.
                    aLog.Source = Logger.EventSourceName;
                    aLog.Log = Logger.ProductName;

                    System.Diagnostics.EventLogEntryType elet = System.Diagnostics.EventLogEntryType.Information;
                    EventCategory elt = eventType;
                    // Warning maps to Warning, Error to Error, and Fatal to Error with the
                    // category forced to Critical; Off, Info, Notice and Debug fall to default and
                    // become Information.
                    switch (logType)
                    {
                        case LogLevel.Warning:
                            elet = System.Diagnostics.EventLogEntryType.Warning;
                            break;
                        default:
                            elet = System.Diagnostics.EventLogEntryType.Information;
                            break;
                        case LogLevel.Error:
                            elet = System.Diagnostics.EventLogEntryType.Error;
                            break;
                        case LogLevel.Fatal:
                            elet = System.Diagnostics.EventLogEntryType.Error;
                            elt = EventCategory.Critical;
                            break;
                    }
                    // The event ID is always 0, and the entry text starts with the source name, as
                    // in "AREX.App - message".
                    aLog.WriteEntry(sourceName + " - " + logMessage, elet, 0, (short)elt);
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        private void SetSourceName( string name)
        {
            if (name == "")
            {
                name = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
            }

            sourceName = "AREX." + name ;
        }

        /// <summary>
        /// Logged at the current minimum level, so it always passes the file filter. At Off,
        /// though, the missing tag causes the fallback event log error.
        /// </summary>
        private void WriteMessage( string message)
        {
            WriteEntry(minimumLevel, message, EventCategory.Normal);
        }
    }
}
