/*
 * Checks that DebugHelper.Write sends each message both to the Debug listeners and to app.log
 * beside the test binaries, for plain messages, local exceptions and WCF faults. A collecting
 * listener is attached for the test and removed in finally, and a fresh token in every message
 * separates this run's lines from older log content.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.ServiceModel;
using CYLETOR.Ants.App.Helper;
using Xunit;

namespace CYLETOR.Ants.App.Tests.Helper
{
    public class DebugHelperTests
    {
        class CollectingListener : TraceListener
        {
            public readonly List<string> Lines = new List<string>();
            /// <summary>
            /// Locked so that writes and the Has check, possibly on different threads, do not race
            /// on the list.
            /// </summary>
            public override void Write(string message) { lock (Lines) Lines.Add(message); }
            public override void WriteLine(string message) { lock (Lines) Lines.Add(message); }
            public bool Has(string text) { lock (Lines) return Lines.Exists(l => l.Contains(text)); }
        }

        static string LogText()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "app.log");
            // FileShare.ReadWrite lets the test read the log while the logger still holds it open
            // for writing.
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = new StreamReader(stream))
                return reader.ReadToEnd();
        }

        [Fact]
        public void WriteReachesDebugListenersAndLogger()
        {
            var listener = new CollectingListener();
            Debug.Listeners.Add(listener);
            try
            {
                string token = Guid.NewGuid().ToString("N");
                DebugHelper.Write("message {0}", token);
                Assert.True(listener.Has("DebugTrack: "));
                Assert.True(listener.Has("message " + token));
                // Log lines are tab separated as category, level, id and message.
                Assert.Contains("DebugTrack\tInformation\t0\tmessage " + token, LogText());

                DebugHelper.Write(new InvalidOperationException("local " + token), "context " + token);
                Assert.True(listener.Has("LocalException: "));
                Assert.Contains("LocalException\tCritical\t10\tcontext " + token, LogText());
                Assert.Contains("local " + token, LogText());

                // For a fault, the reason text reaches the listener while the detail text lands in
                // the log.
                DebugHelper.Write(new FaultException<string>("detail " + token, new FaultReason("remote " + token)));
                Assert.True(listener.Has("remote " + token));
                Assert.Contains("RemoteException\tCritical\t20\t", LogText());
                Assert.Contains("detail " + token, LogText());
            }
            finally
            {
                Debug.Listeners.Remove(listener);
            }
        }
    }
}
