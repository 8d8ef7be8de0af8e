using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;

using System.Diagnostics;

namespace TELRETIA.Common
{
	/// <summary>
	/// Logger
	/// </summary>
	internal class TELRETIALogger
	{
		////////////////////////////////////////////////////
		// Levels

		public enum Level
		{ 
			/// <summary>
			/// Lower values are more severe; LogTo compares with &lt; and &gt;, so the order
			/// carries meaning.
			/// </summary>
			OFF = 0,
			CRITICAL = 1,
			ERROR = 2,
			WARNING = 3,
			NOTICE = 4,
			LOG	= 5,
			DEBUG = 6
		};

        private Level lev;
		public Level LogLevel {
			get { return lev; }
			set { lev = value; }
		}

		////////////////////////////////////////////////////
		//

		private string fmt;
		public string Format {
			get { return fmt; }
			set { fmt = value; }
		}

		private string fileRef = "";

        private string srcName = "";

		System.Collections.Generic.Dictionary<Level, string> levMap;

		////////////////////////////////////////////////////
		// Logging method

		void LogTo(TELRETIAErrors.ErrorCode eCode)
		{
			LogTo(Level.ERROR, TELRETIAErrors.GetMessage(eCode), TELRETIAErrors.GetCategory(eCode));
		}

		void LogTo(TELRETIAErrors.ErrorCode ecode, LogCategory cat)
		{
			LogTo(Level.ERROR, TELRETIAErrors.GetMessage(ecode), cat);
		}

		void LogTo(TELRETIAErrors.ErrorCode eCode, string msg)
		{
			LogTo(Level.ERROR, TELRETIAErrors.GetMessage(eCode) + " : " + msg, TELRETIAErrors.GetCategory(eCode));
		}

		void LogTo(TELRETIAErrors.ErrorCode eCode, string msg, LogCategory cat)
		{
			LogTo(Level.ERROR, TELRETIAErrors.GetMessage(eCode) + " : " + msg, cat);
		}

		// Static logging
		public static void Log(TELRETIAErrors.ErrorCode err) 
		{
			GetInstance().LogTo(err);
		}
		
		public static void Log(TELRETIAErrors.ErrorCode err, LogCategory cat )
		{
			GetInstance().LogTo(err, cat);
		}

		public static void Log(TELRETIAErrors.ErrorCode err, Exception ex)
		{
			GetInstance().LogTo(err, FormatException(ex));
		}

		public static void Log(TELRETIAErrors.ErrorCode err, Exception ex, LogCategory cat)
		{
			GetInstance().LogTo(err, FormatException(ex), cat);
		}

		public static void Log(TELRETIAErrors.ErrorCode err, string msg)
		{
			GetInstance().LogTo(err, msg);
		}

		public static void Log(TELRETIAErrors.ErrorCode err, string msg, LogCategory cat)
		{
			GetInstance().LogTo(err, msg, cat);
		}


		// Warnings
		void LogTo(TELRETIAWarnings.WarningCode eCode)
		{
			LogTo(Level.WARNING, TELRETIAWarnings.GetMessage(eCode), LogCategory.NORMAL);
		}
		
		void LogTo(TELRETIAWarnings.WarningCode eCode, string msg)
		{
			LogTo(Level.WARNING, TELRETIAWarnings.GetMessage(eCode) + " : " + msg, LogCategory.NORMAL);
		}

		public static void Log(TELRETIAWarnings.WarningCode wrn)
		{
			GetInstance().LogTo(wrn);
		}

		public static void Log(TELRETIAWarnings.WarningCode wrn, string msg)
		{
			GetInstance().LogTo(wrn, msg);
		}
		// -------------------------------

		/////////////////////////////////////////////////////////////////////////////////////
		// TELRETIA inits

		public enum LogCategory
		{
			/// <summary>
			/// CRITICAL is written as event category 1, the value the service watches for.
			/// </summary>
			NORMAL = 0,
			CRITICAL = 1
		}

		public const string LOG_NAME = "Autodesk TELRETIA";
		public const string LOG_TELRETIA = "AREX";
		public const string LOG_REVIT = "Revit";
		public const string LOG_ENGINE = "Engine";

		/////////////////////////////////////////////////////////////////////////////////////
		// Instances

		private static TELRETIALogger instance;
		/// <summary>
		/// Lazy creation without locking; concurrent first calls can each create an instance.
		/// </summary>
		private static bool created = false;

		public void Init()
		{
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

		public static void Set(string src){
			// Each Set call runs Init again, resetting level to ERROR and format to the default
			// before the given values apply.
			GetInstance().Init();
			GetInstance().setSource(src);
		}

		public static void Set(string src, string filename){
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
		}

		public static string FormatException(Exception ex)
		{
			return ex.Message + "; StackTrace: " + ex.StackTrace;
		}

		/////////////////////////////////////////////////////////////////////////////////////
		// Static logging
		public static void Log(string msg)
		{
			GetInstance().LogTo(msg);
		}

        public static void Log(string msg, Exception ex)
        {
            GetInstance().LogTo(msg + ": " + FormatException(ex));
        }

		public static void Log(Level l, string msg)
		{
			GetInstance().LogTo(l, msg, LogCategory.NORMAL);
		}

		public static void Log(Level l, string msg, LogCategory cat)
		{
			GetInstance().LogTo(l, msg, cat);
		}

		public static void Log(Level l, string msg, Exception ex)
		{
			GetInstance().LogTo(l, msg + ": " + FormatException(ex), LogCategory.NORMAL);
		}

		public static void Log(Level l, string msg, Exception ex, LogCategory cat)
		{
			GetInstance().LogTo(l, msg + ": " + FormatException(ex), cat);
		}

		/////////////////////////////////////////////////////////////////////////////////////
		// Logging method

		protected void LogTo(Level l, string msg, LogCategory cat)
		{
			// Without a source the executing assembly name is used, giving "AREX.<assembly>".
			if (srcName == "")
				setSource("");

			try
			{
				// log to Windows event log
                Boolean result = true;

                // Only NOTICE and more severe go to the event log; LOG and DEBUG go to the file
                // only.
                if (l <= Level.NOTICE)
                {
                    result = LogToEventLog(l, msg, cat);
                }

				// log into file
                if (result)
                    if (l > LogLevel)
                        return;

				if (fileRef != "")
				{
					string logLine = Format;

					DateTime now = DateTime.Now;
					string date = now.ToShortDateString();
					string time = DateTime.Now.ToShortTimeString();

					logLine = logLine.Replace("{date}", date);
					logLine = logLine.Replace("{time}", time);
					logLine = logLine.Replace("{level}", levMap[l]);
					logLine = logLine.Replace("{message}", msg);

					StreamWriter sw;

					if (!File.Exists(fileRef))
						sw = File.CreateText(fileRef);
					else
						sw = File.AppendText(fileRef);

					try { sw.WriteLine(logLine); }
					finally { sw.Close(); }
				}
			}
			catch (Exception)
			{
				LogToEventLog(Level.ERROR, "Write error to log file", TELRETIALogger.LogCategory.NORMAL);
			}
		}

        protected bool LogToEventLog(Level l, string message, LogCategory cat)
        {
            try
            {
                using (System.Diagnostics.EventLog EvLog = new System.Diagnostics.EventLog(LOG_NAME))
                {
                    // srcName is only the prefix in each message; entries are always written under
                    // source LOG_TELRETIA, the source registered here.
                    if (!System.Diagnostics.EventLog.Exists(LOG_NAME) && !System.Diagnostics.EventLog.Exists(srcName))
                    {
                        System.Diagnostics.EventSourceCreationData evsrc = new System.Diagnostics.EventSourceCreationData(LOG_TELRETIA, LOG_NAME);
                        System.Diagnostics.EventLog.CreateEventSource(evsrc);
                        // Mono's event log keeps no overflow policy and refuses to set one.
                        try { EvLog.ModifyOverflowPolicy(System.Diagnostics.OverflowAction.OverwriteOlder, 1); }
                        catch (NotSupportedException) { }
                    }

                    // Create an EventLog instance and assign its source.
                    EvLog.Source = LOG_TELRETIA;
                    EvLog.Log = LOG_NAME;

                    EventLogEntryType type = EventLogEntryType.Information;
                    LogCategory catTmp = cat;

                    switch (l)
                    {
                        case Level.WARNING:
                            type = EventLogEntryType.Warning;
                            break;
                        case Level.NOTICE:
                            type = EventLogEntryType.Information;
                            break;

                        case Level.ERROR:
                            type = EventLogEntryType.Error;
                            break;

                        case Level.CRITICAL:
                            type = EventLogEntryType.Error;
                            catTmp = LogCategory.CRITICAL;
                            break;
                    }

                    // Category goes in as the short value of LogCategory, so critical entries carry
                    // category 1.
                    EvLog.WriteEntry(srcName + " - " + message, type, 0, (short)catTmp);
                    return true;
                }

            }
            catch
            {
                return false;
            }

        }

		private void setSource(string src) {
			if (src == "")
				src = Assembly.GetExecutingAssembly().GetName().Name;

			srcName = "AREX." + src;
		}

		void LogTo(string msg) {
			// Uses the current LogLevel as the entry level, so these messages always pass the file
			// filter.
			LogTo(lev, msg, LogCategory.NORMAL);
		}
	}
}
