/*
 * Appends timestamped lines to a per-name log file under the site's App_Data folder.
 */
using System;
using System.IO;
using System.Web;

namespace FT.GenericBL
{
    public class LogWriter
    {
        private static readonly object objLock = new object();

        // Appends a line to App_Data/<product>.log under the site's folder.
        public static void WriteLog(string strPage, string strMethod, string strMessage, string strProduct)
        {
            string strFolder = Path.Combine(HttpRuntime.AppDomainAppPath, "App_Data");
            // One static lock covers folder creation and the append, so two requests in this
            // application domain never write at once. CreateDirectory does nothing when the folder
            // exists.
            lock (objLock)
            {
                Directory.CreateDirectory(strFolder);
                File.AppendAllText(Path.Combine(strFolder, strProduct + ".log"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + strPage + " " + strMethod + " " + strMessage + Environment.NewLine);
            }
        }
    }
}
