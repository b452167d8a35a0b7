/*
 * Writes a line to the trace listeners, prefixed with local time to the millisecond.
 */
using System;
using System.Diagnostics;

namespace DRADEVIO.OpenApiSDK.util
{
    public class DebugLog
    {
        public void OutputFormattedDebugString(string text)
        {
            Trace.WriteLine(DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff") + " " + text);
        }
    }
}
