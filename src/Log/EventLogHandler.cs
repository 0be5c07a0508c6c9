/*
 * Writes one entry to the Windows event log, first registering the source under the given log if
 * the source does not exist. Any exception is caught and discarded, so a failed write is silent.
 */
using System;
using System.Diagnostics;
namespace TorveTia.ValraDex.Log
{
    public class EventLogHandler
    {
        public static void WriteToEventLog(String Source, String Log, String Message, EventLogEntryType entryType, int eventId)
        {
            try
            {
                if (!EventLog.SourceExists(Source))
                {
                    EventLog.CreateEventSource(Source, Log);
                }
                EventLog.WriteEntry(Source, Message, entryType, eventId);
            }
            catch (Exception)
            {
            }
        }

    }
}
