/*
 * Reads the '|'-separated accept and reject button texts from appSettings; null when absent.
 */
using System.Configuration;

namespace FT.GenericBL
{
    public class ConfigManager
    {
        public static string ADDENDUM_NOTICE_BUTTONS_TEXT { get { return ConfigurationManager.AppSettings["ADDENDUM_NOTICE_BUTTONS_TEXT"]; } }
    }
}
