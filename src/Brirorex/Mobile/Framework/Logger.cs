/*
 * Static logging helper that writes app messages to the Android log under
 * AppConstants.AndroidLogTag, gated by switches. LoggingOn, which defaults to true, gates most
 * writers. DebugLoggingOn and VerboseLoggingOn default to false and add a second gate for their
 * own writers. The guarded methods swallow any exception from the log call, so a logging failure
 * doesn't reach the caller. WriteWithTag and LogXmlDocContents ignore the switches.
 */
using System;
using System.Diagnostics;

namespace Brirorex.Mobile.Framework
{
    public static class Logger
	{        
        private static bool _loggingOn = true;
		public static bool LoggingOn 
		{ 
			get
		    {
			    return _loggingOn;
		    }
		
		    set
		    {
			    _loggingOn = value;
			}
		}

        /// <summary>
        /// Defaults to false, so WriteLineVerbose writes nothing until both this and LoggingOn are
        /// true.
        /// </summary>
        public static bool VerboseLoggingOn { get; set; }

        public static void WriteLineVerbose(string line)
        {
            if (VerboseLoggingOn)
            {
                try
                {
                    // Returns immediately - if we have logging turned off
                    if (LoggingOn == false)
                        return;

                    // Android
                    Android.Util.Log.Verbose(AppConstants.AndroidLogTag, line);
                }
                catch (Exception)
                {
                }
            }
        }
        
        private static bool _debugLoggingOn = false;
        
        public static bool DebugLoggingOn
        {
            get
            {
                return _debugLoggingOn;
            }
            set
            {
                _debugLoggingOn = value;
            }
        }

        /// <summary>
        /// Needs both DebugLoggingOn and LoggingOn, so with the defaults it writes nothing.
        /// </summary>
        public static void WriteLineDebugging(string line)
        {
            if (DebugLoggingOn == false)
                return;
            try
            {
                // Returns immediately - if we have logging turned off
                if (LoggingOn == false)
                    return;

                // Android
                Android.Util.Log.Debug(AppConstants.AndroidLogTag, line);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// string.Format runs before the guarded call, so a malformed format string throws to the
        /// caller even when logging is off.
        /// </summary>
        public static void WriteLineDebugging(string lineFormatted, string param1)
        {
            WriteLineDebugging(string.Format(lineFormatted, param1));
        }

        public static void WriteLineDebugging(string lineFormatted, string param1, string param2)
        {
            WriteLineDebugging(string.Format(lineFormatted, param1, param2));
        }
        
        public static void WriteLine(string lineFormatted, string param1)
        {
            WriteLine(string.Format(lineFormatted, param1));
        }

        public static void WriteLine(string lineFormatted, string param1, string param2)
        {
            WriteLine(string.Format(lineFormatted, param1, param2));
        }
		
		/// <summary>
		/// Writes at Debug priority but is gated only by LoggingOn, so it still logs when
		/// DebugLoggingOn is false.
		/// </summary>
		public static void WriteLine(string line)
		{
			try
			{
				// Returns immediately - if we have logging turned off
				if (LoggingOn == false)
					return;

				// Android
				Android.Util.Log.Debug(AppConstants.AndroidLogTag, line);
			}
			catch (Exception)
			{
			}
		}
		
		public static void WriteWithTag(string line, string tag)
		{
			// This call uses the given tag, ignores LoggingOn, and has no exception guard.
			Android.Util.Log.Debug(tag, line);
		}
		
		public static void WriteLineAssert(string line)
		{
			try
			{
				// Returns immediately - if we have logging turned off
				if (LoggingOn == false)
					return;
				
				WriteLine(line);
			}
			catch (Exception)
			{
			}
		}

		public static void LogDateAndTime()
		{
			try
			{
				// Returns immediately - if we have logging turned off
				if (LoggingOn == false)
					return;
				
				// Writes the local date and time through WriteLine.
				WriteLine(DateTime.Now.ToShortDateString() + " - " + DateTime.Now.ToLongTimeString());
			}
			catch (Exception)
			{
			}
		}
		
		static void Initialize()
		{
        }
        
        public static void LogException(Exception exc)
        {
            LogException(exc, 0);
        }
        /// <summary>
        /// Logs the message, the stack trace and a blank line, then recurses into the inner
        /// exception. Level starts at 0 and the walk stops above 10, so at most 11 exceptions of a
        /// chain are written.
        /// </summary>
        private static void LogException(Exception exc, int level)
        {
            try
            {
                if (level > 10)
                    return;

                // Android
                WriteLine("EXCEPTION: " + exc.Message);
                WriteLine(exc.StackTrace);
                WriteLine(" ");

                if (exc.InnerException != null)
                {
                    WriteLine("- Inner Exception - Level " + level.ToString () + " - ");
                    LogException(exc.InnerException, level + 1);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes to the console rather than the Android log, and no switch gates it.
        /// </summary>
        public static void LogXmlDocContents(string title, string url, string xmlContents)
        {
            Console.WriteLine (" ");
            Console.WriteLine ("=========== XML ====================");
			Console.WriteLine ("-- Url = '" + url + "' ");	
            Console.WriteLine ("-- " + title + " -- ");
            Console.WriteLine (xmlContents);
            Console.WriteLine (" ");
            Console.WriteLine ("===========================================");
            Console.WriteLine (" ");
            
        }        
	}
}
