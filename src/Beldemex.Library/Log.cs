using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Text.RegularExpressions;

using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.EnterpriseLibrary.Logging.Filters;
using Microsoft.Practices.EnterpriseLibrary.Logging.Formatters;
using Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners;



namespace Beldemex.Library
{
	/// <summary>
	/// Threshhold is read only while Log's static constructor builds the default configuration, so
	/// setting it after Log is first touched has no effect there.
	/// </summary>
	public static class LogSetup
	{
		// The default threshhold value for the Log writer if no configuration has been set
		const LogLevel _defaultThreshhold = LogLevel.Error;

		// The LogLevel below which we do _not_ write
		static LogLevel _threshhold = LogLevel.Error;

		public static LogLevel Threshhold
		{
			get { return _threshhold; }
			set { _threshhold = value; }
		}
	}


	public static class Log
	{
		// The Log Category (such as "Trace" or whatever your team uses.
		const string _defaultCategory = "Trace";

		// The Log Prority
		const int _defaultPriority = 1;

		// the Log EventID  (in the Windows Event Log)
		const int _defaultEventId = 100;

		// The LogEntry Title (when empty, the name of the TraceEventType is used)
		const string _defaultTitle = null;

		// Our internal Log Writer
		private static LogWriter _writer;

		// An internal queue of log entries that haven't been properly sent
		private static Queue<LogEntry> _logEntries;


		// Our LogEntry description Category property
		private static string _category = _defaultCategory;

		// Our LogEntry Priority property
		private static int _priority = _defaultPriority;

		// Our LogEntry EventID property
		private static int _eventId = _defaultEventId;

		// Our LogEntry Title property
		private static string _title = _defaultTitle;


		public static string Category
		{
			get { return _category; }
			set
			{
				_category = value;
			}
		}

		public static int Priority
		{
			get { return _priority; }
			set
			{
				_priority = value;
			}
		}

		public static int EventId
		{
			get { return _eventId; }
			set { _eventId = value; }
		}

		public static string Title
		{
			get { return _title; }
			set { _title = value; }
		}

		/// <summary>
		/// Uses the configured writer; only when reading configuration throws
		/// ConfigurationException is a default built, with a daily file and the Application event
		/// log.
		/// </summary>
		static Log()
		{
			_logEntries = new Queue<LogEntry>();

			try
			{
				_writer = Logger.Writer;
			}
			catch (ConfigurationException)
			{
				// Nothing defined, set up a default configuration
				Trace.WriteLine("No configuration found, attempting to create default logging configuration.", "Beldemex.Library.Log");

				TextFormatter emailFormatter = new TextFormatter("Timestamp: {timestamp}\nMessage: {message}\n\nCategory: {category}\nPriority: {priority}\nEventId: {eventid}\nSeverity: {severity}\nTitle:{title}\n\nMachine: {machine}\nApplication Domain: {appDomain}\nProcess Id: {processId}\nProcess Name: {processName}\nWin32 Thread Id: {win32ThreadId}\nThread Name: {threadName}\n\nExtended Properties: \n{dictionary({key} - {value}\n)}");
				TextFormatter fileFormatter = new TextFormatter("{timestamp(local)}\t[{severity}]\t{message}\t{dictionary({key}={value}\t)}");

				// Build a rolling file trace listener
				String configFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
				// The log file sits beside the config file with only the extension swapped, e.g.
				// "Tool.exe.config" becomes "Tool.exe.log"; the match is case-insensitive and
				// anchored at the end.
				String logFilename = Regex.Replace(configFilename, @"\.config$", ".log", RegexOptions.IgnoreCase);

				RollingFlatFileTraceListener rollListener = new RollingFlatFileTraceListener(logFilename, "", "", fileFormatter, 0, "yyyy-MM-dd", RollFileExistsBehavior.Increment, RollInterval.Day);

				// Build a listener that logs to the Application EventLog
				FormattedEventLogTraceListener evtListener = new FormattedEventLogTraceListener(AppDomain.CurrentDomain.SetupInformation.ApplicationName, "Application", "", emailFormatter);

				// Build a LogSource that only deals with uncaught exceptions; these go to both
				// the daily log file and the event log.
				String sourceName = @"Errors";
				// Only Error and more severe events reach this source's listeners.
				LogSource uncaughtExceptionLogSource = new LogSource(sourceName, SourceLevels.Error);

				uncaughtExceptionLogSource.Listeners.Add(rollListener);
				uncaughtExceptionLogSource.Listeners.Add(evtListener);

				// Build a LogSource that handles our default needs for both
				// Inclusions of things that have been set to be logged, but also
				// anything that did not map to existing logging source
				LogSource defaultLogSource = new LogSource(_defaultCategory, (SourceLevels)LogSetup.Threshhold);
				// The threshold is cast straight to SourceLevels, so its numeric value must be a
				// meaningful SourceLevels value; this source writes to the file only.
				defaultLogSource.Listeners.Add(rollListener);

				// Build the log writer that delegates log actions to the
				// appropriate underlying log source
				IDictionary<string, LogSource> logSources = new Dictionary<string, LogSource>();
				logSources.Add(sourceName, uncaughtExceptionLogSource);
				logSources.Add(_defaultCategory, defaultLogSource);


				// No filters; the Errors source is also passed as the errors source, so failures
				// inside logging reach the file and the event log.
				_writer = new LogWriter((ICollection<ILogFilter>)new ILogFilter[0], logSources, (LogSource)null, (LogSource)null, uncaughtExceptionLogSource, sourceName, false, true);
			}
		}



		/// <summary>
		/// Restores Category, Priority and EventId but leaves Title as it is.
		/// </summary>
		public static void Reset()
		{
			Category = _defaultCategory;
			Priority = _defaultPriority;
			EventId  = _defaultEventId;
		}



		public static void WriteCritical(string message, params object[] args)
		{
			WriteEntry(TraceEventType.Critical, message, args);
		}


		public static void WriteError(string message, params object[] args)
		{
			WriteEntry(TraceEventType.Error, message, args);
		}


		public static void WriteInformation(string message, params object[] args)
		{
			WriteEntry(TraceEventType.Information, message, args);
		}


		public static void WriteVerbose(string message, params object[] args)
		{
			WriteEntry(TraceEventType.Verbose, message, args);
		}


		public static void WriteWarning(string message, params object[] args)
		{
			WriteEntry(TraceEventType.Warning, message, args);
		}


		// Route debug output straight to Trace.
		public static void WriteDebug(string message, params object[] args)
		{
			// Bypasses the writer and the threshold entirely.
			Trace.WriteLine(args == null || args.Length == 0 ? message : String.Format(message, args));
		}


		private static void WriteEntry(TraceEventType severity, string message, params object[] args)
		{
			LogEntry logEntry = new LogEntry();
			// With no args the message is used verbatim, so braces in it are never read as format
			// items; with args, a malformed placeholder makes String.Format throw.
			logEntry.Message    = args == null || args.Length == 0 ? message : String.Format(message, args);
			logEntry.Categories = new List<string>() { Category };
			logEntry.Priority   = Priority;
			logEntry.EventId    = EventId;
			logEntry.Severity   = severity;
			// A null or empty Title falls back to the severity name, e.g. "Warning".
			if (String.IsNullOrEmpty(Title))
			{
				logEntry.Title = Enum.GetName(typeof(TraceEventType), severity);
			}
			else
			{
				logEntry.Title = Title;
			}
			logEntry.TimeStamp  = DateTime.Now;

			// Entries the writer won't log are dropped without a Trace echo; the echo happens only
			// after a write.
			if (_writer.ShouldLog(logEntry))
			{
				_writer.Write(logEntry);
				WriteDebug("{0}: {1}", logEntry.Title, logEntry.Message);
			}
		}

		[Obsolete("A flush is not needed in the new log implementation")]
		public static void Flush()
		{
			// A NO OP
		}
	}
}
