/*
 * Reads the database connection string and the stack-trace switch from appSettings on every
 * access; a missing key yields null.
 */
using System.Configuration;

namespace FT.GenericBL
{
    public class GenericConfigManager
    {
        public static string WEBADMIN_CONN_STRING { get { return ConfigurationManager.AppSettings["WEBADMIN_CONN_STRING"]; } }

        public static string EXCEPTION_STACKTRACE_STATUS { get { return ConfigurationManager.AppSettings["EXCEPTION_STACKTRACE_STATUS"]; } }
    }
}
