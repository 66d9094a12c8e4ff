using System;

namespace FT.GenericBL
{
    public class ErrorLog
    {
        // Writes to App_Data/Error.log: the message, with the stack trace when the status is ON.
        public static void WriteLog(string strPage, string strMethod, string strStackTraceStatus, Exception ex)
        {
            LogWriter.WriteLog(strPage, strMethod, strStackTraceStatus == "ON" ? ex.ToString() : ex.Message, "Error");
        }
    }
}
