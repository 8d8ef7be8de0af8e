using System;
using System.Collections.Generic;

namespace TELRETIA.Common
{
    /// <summary>
    /// Internal TELRETIA Engine message and error system
    /// </summary>
	internal class TELRETIALogger
	{
		/// <summary>
		/// Logging severity level emnumeration
		/// </summary> 
        public enum Level
        {
            /// <summary>
            /// Lower values are more severe; LogTo compares levels with &lt; and &gt;, so this
            /// order matters.
            /// </summary>
            OFF,
            CRITICAL,
            ERROR,
            WARNING,
            NOTICE,
            LOG,
            DEBUG
        }

		/// <summary>
		/// Logging Category emnumeration
		/// </summary>
        public enum LogCategory
        {
            /// <summary>
            /// A regular event
            /// </summary>
            NORMAL,

            /// <summary>
            /// A fatal error ocurrance (it needs urgent attention)
            /// </summary>
            CRITICAL
        };

		/// <summary>
		/// Event logger name constant
		/// </summary> 
		/// <remarks>This event is logged on system errors and critical engine failures</remarks>
		public const string LOG_NAME = "Autodesk TELRETIA";
		/// <summary>
		/// Event logger source constant
		/// </summary>
		public const string LOG_TELRETIA = "AREX";
		/// <summary>
		/// Event logger extension source revit version id
		/// </summary>
		/// <remarks>
		/// <para>
		/// The source is used as additional logger prefix and it helps to detect 
        /// revit versions involved with errors.</para>
		/// </remarks>
		public const string LOG_REVIT = "Revit";
		/// <summary>
		/// Event logger engine source name constant
		/// </summary>
		public const string LOG_ENGINE = "Engine";

		/// <summary>
		/// Default ERROR from Init; messages with a higher level than this skip the file only when
		/// the event log write worked.
		/// </summary>
		private Level lev;
		private string fmt;

        

        private Dictionary<Level, string> levMap;


		private void LogTo(TELRETIAErrors.ErrorCode eCode)
		{
			LogTo(Level.ERROR, TELRETIAErrors.GetMessage(eCode), TELRETIAErrors.GetCategory(eCode));
		}
		private void LogTo(TELRETIAErrors.ErrorCode ecode, LogCategory cat)
		{
			LogTo(Level.ERROR, TELRETIAErrors.GetMessage(ecode), cat);
		}

		private void LogTo(TELRETIAErrors.ErrorCode eCode, string msg)
		{
			LogTo(Level.ERROR, TELRETIAErrors.GetMessage(eCode) + " : " + msg, TELRETIAErrors.GetCategory(eCode));
		}

        private void LogTo(TELRETIAErrors.ErrorCode eCode, string msg, LogCategory cat)
        {
            LogTo(Level.ERROR, TELRETIAErrors.GetMessage(eCode) + " : " + msg, cat);
        }

		/// <summary>
		/// Add a log message on Reven Extensions log by error code
		/// </summary>
		/// <param name="err">Error code on Revit Extensions Error class</param>
		public static void Log(TELRETIAErrors.ErrorCode err) 
		{
			GetInstance().LogTo(err);
		}

        /// <summary>
        /// Add a log message on Reven Extensions log by error code
        /// </summary>
        /// <param name="err">Error code on Revit Extensions Error class</param>
        /// <param name="cat">The category of the error</param>
        public static void Log(TELRETIAErrors.ErrorCode err, LogCategory cat)
        {
            GetInstance().LogTo(err,cat);
        }

		/// <summary>
		/// Add a log message on Reven Extensions log by exception
		/// </summary>
		/// <param name="err">Error code on Revit Extensions Error class</param>
		/// <param name="ex">Platform exception class</param>
		public static void Log(TELRETIAErrors.ErrorCode err, Exception ex) 
		{
			GetInstance().LogTo(err, FormatException(ex));
		}

		/// <summary>
		/// Add a log message on Reven Extensions log by exception
		/// </summary>
		/// <param name="err">Error code on Revit Extensions Error class</param>
		/// <param name="ex">Platform exception class</param>
		/// <param name="cat">The category of the error</param>
        public static void Log(TELRETIAErrors.ErrorCode err, Exception ex, LogCategory cat)
        {
            GetInstance().LogTo(err, FormatException(ex), cat);
        }


		/// <summary>
		/// Add a log message on Reven Extensions log by error code and custom message
		/// </summary>
		/// <param name="err">Error code on Revit Extensions Error class</param>
		/// <param name="msg">Custom message</param>
        public static void Log(TELRETIAErrors.ErrorCode err, string msg)
        {
            GetInstance().LogTo(err, msg);
        }

		/// <summary>
		/// Add a log message on Reven Extensions log by error code and custom message
		/// </summary>
		/// <param name="err">Error code on Revit Extensions Error class</param>
		/// <param name="msg">Custom message</param>
        /// <param name="cat">The category of the error</param>
        public static void Log(TELRETIAErrors.ErrorCode err, string msg, LogCategory cat)
        {
            GetInstance().LogTo(err, msg, cat);
        }

		private void LogTo(TELRETIAWarnings.WarningCode eCode)
		{
            LogTo(Level.WARNING, TELRETIAWarnings.GetMessage(eCode), LogCategory.NORMAL);
		}

		private void LogTo(TELRETIAWarnings.WarningCode eCode, string msg)
		{
            LogTo(Level.WARNING, TELRETIAWarnings.GetMessage(eCode) + " : " + msg, LogCategory.NORMAL);
		}

        /// <summary>
        /// Add a warning code log message on Reven Extensions log by error code
        /// </summary>
        /// <param name="wrn">Warning code on Revit Extensions Warning class</param>
        public static void Log(TELRETIAWarnings.WarningCode wrn)
        {
            GetInstance().LogTo(wrn);
        }

		/// <summary>
		/// Add a warning log message on Reven Extensions log by Warning code and custom message
		/// </summary>
		/// <param name="wrn">Warning code on Revit Extensions Warning class</param>
		/// <param name="msg">Custom message</param>
 		public static void Log(TELRETIAWarnings.WarningCode wrn, string msg)
       {
            GetInstance().LogTo(wrn, msg);
        }

     

        public Level LogLevel
        {
            get { return this.lev; }
            set { this.lev = value; }
        }

        public string Format
        {
            get { return this.fmt; }
            set { this.fmt = value; }
        }

        public void Init()
        {
            // Init runs on every Set and resets level, level tags and format, but not fileRef or
            // srcName.
            LogLevel = Level.ERROR;

            levMap = new Dictionary<Level, string>();
            levMap[Level.CRITICAL] = "[C]";
            levMap[Level.DEBUG] = "[D]";
            levMap[Level.LOG] = "[L]";
            levMap[Level.NOTICE] = "[N]";
            levMap[Level.WARNING] = "[W]";
            levMap[Level.ERROR] = "[E]";

            Format = "{date} {time} - {level} - {message}";
        }


        static TELRETIALogger instance;
        static bool created;

        /// <summary>
        /// Not thread-safe: two threads can each create and initialise an instance.
        /// </summary>
        public static TELRETIALogger GetInstance()
        {
            if (!created)
            {
                instance = new TELRETIALogger();
                instance.Init();
                created = true;
            }
            return instance;
        }


        public static void Set(string src)
        {
            GetInstance().Init();
            GetInstance().setSource(src);
        }

        public static void Set(string src, string filename)
        {
            GetInstance().Init();
            GetInstance().fileRef = filename;
            GetInstance().setSource(src);
        }

        public static void Set(string src, string filename, string format)
        {
            GetInstance().Init();
            GetInstance().fileRef = filename;
            GetInstance().Format = format;
            GetInstance().setSource(src);
        }

        public static void Set(string src, string filename, string format, Level level)
        {
            GetInstance().Init();
            GetInstance().fileRef = filename;
            GetInstance().Format = format;
            GetInstance().LogLevel = level;
            GetInstance().setSource(src);
            return;
        }

        private string fileRef = "";
        private string srcName = "";

        /// <summary>
        /// Formats platform exception message into Revit Extensions standard log messages
        /// </summary>
        /// <param name="ex">Platform exception message</param>
        /// <returns>Formatted platform exception string</returns>
        public static string FormatException(Exception ex)
        {
            return ex.Message + "; StackTrace: " + ex.StackTrace;
        }


		/// <summary>
		/// Add a log message on Reven Extensions log
		/// </summary>
		/// <param name="msg">Log message</param>
        public static void Log(string msg)
        {
            GetInstance().LogTo(msg);
        }
        
		/// <summary>
		/// Add a log message on Reven Extensions log by platform exception message
		/// </summary>
        /// <param name="msg">Custom message</param>
		/// <param name="ex">Platform exception message</param>
		public static void Log(string msg, Exception ex)
        {
            GetInstance().LogTo(msg + ": " + FormatException(ex));
        }

		/// <summary>
		/// Add a log message on Reven Extensions log by severity level
		/// </summary>
		/// <param name="l">Logger message severity level</param>
        /// <param name="msg">Log message</param>
		public static void Log(Level l, string msg)
        {
            GetInstance().LogTo(l, msg, LogCategory.NORMAL);
        }

		/// <summary>
		/// Add a log message on Reven Extensions log by severity level
		/// </summary>
		/// <param name="l">Logger message severity level</param>
        /// <param name="msg">Log message</param>
        /// <param name="cat">The category of the error</param>
        public static void Log(Level l, string msg, LogCategory cat)
        {
            GetInstance().LogTo(l, msg, cat);
        }


		/// <summary>
		/// Add a log message on Reven Extensions log by severity level and platform exception
		/// </summary>
		/// <param name="l">Logger message severity level</param>
        /// <param name="msg">Log message</param>
		/// <param name="ex">Platform exception message</param>
        public static void Log(Level l, string msg, Exception ex)
        {
            GetInstance().LogTo(l, msg + ": " + FormatException(ex), LogCategory.NORMAL);
        }

        /// <summary>
        /// Add a log message on Reven Extensions log by severity level and platform exception
        /// </summary>
        /// <param name="l">Logger message severity level</param>
        /// <param name="msg">Log message</param>
        /// <param name="ex">Platform exception message</param>
        /// <param name="cat">The category of the error</param>
        public static void Log(Level l, string msg, Exception ex, LogCategory cat)
        {
            GetInstance().LogTo(l, msg + ": " + FormatException(ex), cat);
        }


		/// <summary>
		/// Add a log message on Reven Extensions log by severity level using the specified log format
		/// </summary>
		/// <param name="l">Logger message severity level</param>
        /// <param name="msg">Log message</param>
        /// <param name="cat">The category of the error</param>
        protected void LogTo(Level l, string msg, LogCategory cat)
        {
            // Without a source, the executing assembly's name is used, giving "AREX.<assembly
            // name>".
            if (srcName == "")
            {
                setSource("");
            }
            try
            {
                bool pass = true;
				
				/* only messages up to notice level are written to the event logger */
				if (l <= Level.NOTICE)
					pass = LogToEventLog(l, msg, cat);


                // If the event log write fails, the message goes to the file whatever its level,
                // so nothing is lost.
                if(pass &&  l > LogLevel)
                    return ;


                // An empty fileRef turns file logging off.
                if (fileRef != "")
                {
                    string fmtMsg = Format;
                    string date = System.DateTime.Now.ToShortDateString();
                    string time = System.DateTime.Now.ToShortTimeString();
                    
                    fmtMsg = fmtMsg.Replace("{date}",date);
                    fmtMsg = fmtMsg.Replace("{time}",time);
                    fmtMsg = fmtMsg.Replace("{level}",levMap[l]);
                    fmtMsg = fmtMsg.Replace("{message}",msg);
                    System.IO.StreamWriter wfd;
                    // A new file is made when missing, otherwise text is appended; each message
                    // opens and closes the file.
                    if (!System.IO.File.Exists(fileRef))
                    {
                        wfd = System.IO.File.CreateText(fileRef);
                    }
                    else
                    {
                        wfd = System.IO.File.AppendText(fileRef);
                    }

                    try { wfd.WriteLine(fmtMsg); }
                    finally { wfd.Close(); }
               }
			} catch (System.Exception)
			{
				LogToEventLog(Level.ERROR, "Write error to log file", LogCategory.NORMAL);
			}
		}


		/// <summary>
		/// Add a log message on Reven Extensions log by severity level using the WINDOWS event log mechanism
		/// </summary>
		/// <param name="l">Logger message severity level</param>
        /// <param name="message">Error message</param>
        /// <param name="cat">The category of the error</param>
		/// <returns>True if loggged into Windows event message log; False otherwise</returns>
        protected bool LogToEventLog(Level l, string message, LogCategory cat)
        {
            try
            {
                using (System.Diagnostics.EventLog eventLog = new System.Diagnostics.EventLog(TELRETIALogger.LOG_NAME))
                {
                    /* We want to test if either AREX or any of the versions of Revit Extensions has been registered */
                    if (!System.Diagnostics.EventLog.Exists(TELRETIALogger.LOG_NAME) && !System.Diagnostics.EventLog.Exists(this.srcName))
                    {
                        // register
                        System.Diagnostics.EventSourceCreationData eventSrc = new System.Diagnostics.EventSourceCreationData(LOG_TELRETIA, TELRETIALogger.LOG_NAME);
                        // Creating an event source needs administrator rights; failure is caught and
                        // returns false, which sends the message to the file.
                        System.Diagnostics.EventLog.CreateEventSource(eventSrc);
                        // Mono's event log keeps no overflow policy and refuses to set one.
                        try { eventLog.ModifyOverflowPolicy(System.Diagnostics.OverflowAction.OverwriteOlder, 1); }
                        catch (System.NotSupportedException) { }
                    }

                    eventLog.Source = LOG_TELRETIA;
                    eventLog.Log = LOG_NAME;
                    System.Diagnostics.EventLogEntryType evtType = System.Diagnostics.EventLogEntryType.Information;
                    LogCategory telretiaCat = cat;

                    switch (l)
                    {
                        case Level.WARNING: 
                            evtType = System.Diagnostics.EventLogEntryType.Warning; 
                            break;
                        case Level.NOTICE: 
                            evtType = System.Diagnostics.EventLogEntryType.Information; 
                            break;
                        case Level.ERROR: 
                            evtType = System.Diagnostics.EventLogEntryType.Error;
                            break;
                        case Level.CRITICAL: 
                            evtType = System.Diagnostics.EventLogEntryType.Error;
                            telretiaCat = LogCategory.CRITICAL;
                            break;
                    }

                    // The category is passed as the event category number: 0 normal, 1 critical.
                    eventLog.WriteEntry(srcName + " - " + message, evtType, 0, (short)telretiaCat);
                
                    return true;
                }
            }
            catch {}
            return false;
        }



		/// <summary>
		/// Registers a source process logger
		/// </summary>
		/// <param name="src">Source process name</param>
        private void setSource(string src)
        {
            if (src == "")
            {
                src = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
            }

            srcName = LOG_TELRETIA + "." + src;
        }


		/// <summary>
		/// Logs a message using standard logger allocation (as registered)
		/// </summary>
		/// <param name="msg">Log message</param>
		private void LogTo(string msg)
		{
			// Messages with no level use the current LogLevel, so they pass the level check.
			LogTo(lev, msg, LogCategory.NORMAL);
		}

	}
}
