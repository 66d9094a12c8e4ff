/*
 * An empty ASP.NET page base that adds nothing to System.Web.UI.Page.
 */
namespace FT
{
    public class BasePage : System.Web.UI.Page
    {
    }
}
