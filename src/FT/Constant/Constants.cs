/*
 * Holds the product enum; NetNetCM is its only member, with value 0.
 */
namespace FT.Constant
{
    public class Constants
    {
        public enum AddendumNoticeProducts
        {
            NetNetCM
        }
    }
}
