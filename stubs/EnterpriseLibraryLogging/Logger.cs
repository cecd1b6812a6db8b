// Stand-in for the logging library's Logger and LogEntry (not served by NuGet).
// Only the members that CYLETOR.Ants.App.Helper calls: each entry becomes one line
// (time, categories, severity, priority, message) in app.log in the application's base folder.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public class LogEntry
    {
        public LogEntry()
        {
            Categories = new List<string>();
            Severity = TraceEventType.Information;
        }

        public ICollection<string> Categories { get; set; }
        public string Message { get; set; }
        public int Priority { get; set; }
        public TraceEventType Severity { get; set; }
    }

    public static class Logger
    {
        private static readonly object fileLock = new object();

        private static string LogFile
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "app.log"); }
        }

        public static void Write(object message)
        {
            Write(new LogEntry { Message = Convert.ToString(message) });
        }

        /// <summary>
        /// eventId is ignored in this stub, whereas the library's Logger stores it on the entry as
        /// EventId.
        /// </summary>
        public static void Write(object message, string category, int priority, int eventId, TraceEventType severity)
        {
            var entry = new LogEntry { Message = Convert.ToString(message), Priority = priority, Severity = severity };
            entry.Categories.Add(category);
            Write(entry);
        }

        /// <summary>
        /// Every entry is appended to app.log in this stub, unlike the library, which routes
        /// entries to the listeners its logging configuration names.
        /// </summary>
        public static void Write(LogEntry log)
        {
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff}\t{1}\t{2}\t{3}\t{4}{5}",
                DateTime.Now, string.Join(",", log.Categories), log.Severity, log.Priority,
                (log.Message ?? string.Empty).Replace("\r", "\\r").Replace("\n", "\\n"), Environment.NewLine);
            lock (fileLock)
            {
                File.AppendAllText(LogFile, line);
            }
        }
    }
}
