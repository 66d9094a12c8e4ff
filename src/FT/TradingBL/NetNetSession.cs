/*
 * Checks a client's session by counting wabo_session rows that match user, group, session key and
 * product, on a connection string the caller passes in. There is no catch here, so connection or
 * query errors reach the caller instead of returning false.
 */
using System;
using Npgsql;

namespace FT.TradingBL
{
    public class NetNetSession
    {
        // True when wabo_session holds this user, group, session key and product.
        public static bool ValidateWABOSession(string strUserId, string strGroupId, string strKey, string strConnectionString, int intProductId)
        {
            using (NpgsqlConnection objConnection = new NpgsqlConnection(strConnectionString))
            using (NpgsqlCommand objCommand = new NpgsqlCommand("SELECT count(*) FROM wabo_session WHERE user_id = @UserId AND group_id = @GroupId AND session_key = @Key AND product_id = @ProductId", objConnection))
            {
                objCommand.Parameters.AddWithValue("UserId", strUserId);
                objCommand.Parameters.AddWithValue("GroupId", strGroupId);
                objCommand.Parameters.AddWithValue("Key", strKey);
                objCommand.Parameters.AddWithValue("ProductId", intProductId);
                objConnection.Open();
                // count(*) comes back as a bigint, hence Convert.ToInt64; two matching rows still
                // count as valid.
                return Convert.ToInt64(objCommand.ExecuteScalar()) > 0;
            }
        }
    }
}
