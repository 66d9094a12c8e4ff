using System.Collections.Specialized;
using System.Web;

namespace FT
{
    public class RequestManager
    {
        // The posted fields, else the query string's; null when the request has neither.
        public static NameValueCollection GetNameValueCollection()
        {
            HttpRequest objRequest = HttpContext.Current.Request;
            if (objRequest.Form.Count > 0)
            {
                return objRequest.Form;
            }
            if (objRequest.QueryString.Count > 0)
            {
                return objRequest.QueryString;
            }
            return null;
        }
    }
}
