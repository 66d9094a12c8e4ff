/*
 * Reads and records one user's acceptance of addendum notices in PostgreSQL. Callers set UserId
 * and GroupID before either read; SaveNoticeStatusDetails also needs NoticeID, the client
 * addresses, AcceptOrRejectStatus and FromProduct. GetUserAddendumAndNoticesString runs
 * GetAcceptedNoticeStatus and flattens its one aggregate row into a '~'-separated reply. Each save
 * inserts a status row, and the read uses those rows to drop notices accepted with status 1.
 * Database errors are logged through ErrorLog and come back as ResponseStatus false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Npgsql;
using FT.Constant;

namespace FT.GenericBL
{
    public class AddedumNotice
    {
        public string UserId { get; set; }
        public string GroupID { get; set; }
        public int NoticeID { get; set; }
        public string ClientIPAddress { get; set; }
        public string ClientMACAddress { get; set; }
        public short AcceptOrRejectStatus { get; set; }
        public Constants.AddendumNoticeProducts FromProduct { get; set; }

        // One row: each column the pending notices' values joined with '|', in notice_id order.
        // A notice is pending for the segments that share a bit with intSegmentAllowed until this
        // user accepts it (status 1).
        public GenericResponse GetAcceptedNoticeStatus(int intSegmentAllowed)
        {
            // ResponseStatus stays false and ResponseDataset null unless Fill finishes, so callers
            // must check the flag first.
            GenericResponse objGenResponse = new GenericResponse();
            try
            {
                // Fill opens and closes the connection itself, so no Open call is needed here.
                using (NpgsqlConnection objConnection = new NpgsqlConnection(GenericConfigManager.WEBADMIN_CONN_STRING))
                using (NpgsqlDataAdapter objAdapter = new NpgsqlDataAdapter("SELECT coalesce(string_agg(notice_id::text, '|' ORDER BY notice_id), '') AS \"Notice ID List\","
                    + " coalesce(string_agg(notice_title, '|' ORDER BY notice_id), '') AS \"Notice Title List\","
                    + " coalesce(string_agg(notice_text, '|' ORDER BY notice_id), '') AS \"Notice List\","
                    + " coalesce(string_agg(action_on_reject, '|' ORDER BY notice_id), '') AS \"ActionOnRejectList\","
                    + " coalesce(string_agg(logoff_message, '|' ORDER BY notice_id), '') AS \"LogOffMessageList\","
                    + " coalesce(string_agg(show_checkbox::text, '|' ORDER BY notice_id), '') AS \"ShowCheckBoxList\","
                    + " coalesce(string_agg(checkbox_label, '|' ORDER BY notice_id), '') AS \"CheckBoxLabelList\""
                    + " FROM addendum_notice n WHERE (segment & @SegmentAllowed) <> 0 AND NOT EXISTS (SELECT 1 FROM addendum_notice_status s"
                    + " WHERE s.notice_id = n.notice_id AND s.user_id = @UserId AND s.group_id = @GroupId AND s.status = 1)", objConnection))
                {
                    objAdapter.SelectCommand.Parameters.AddWithValue("SegmentAllowed", intSegmentAllowed);
                    objAdapter.SelectCommand.Parameters.AddWithValue("UserId", UserId);
                    objAdapter.SelectCommand.Parameters.AddWithValue("GroupId", GroupID);
                    DataSet objDataSet = new DataSet();
                    objAdapter.Fill(objDataSet);
                    objGenResponse.ResponseDataset = objDataSet;
                    objGenResponse.ResponseStatus = true;
                }
            }
            catch (Exception ex)
            {
                // The exception is swallowed here; callers see only the false status.
                ErrorLog.WriteLog("AddedumNotice", "GetAcceptedNoticeStatus", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            }
            return objGenResponse;
        }

        // The finished reply: count~accept|reject~then the seven lists, or "0" when none could be read.
        public GenericResponse GetUserAddendumAndNoticesString(int intSegmentAllowed)
        {
            GenericResponse objGenResponse = GetAcceptedNoticeStatus(intSegmentAllowed);
            // Stays "0" when the read failed.
            objGenResponse.ResponseString = "0";
            // The flag is checked first so a null dataset is never indexed.
            if (objGenResponse.ResponseStatus && objGenResponse.ResponseDataset.Tables[0].Rows.Count > 0)
            {
                DataRow objRow = objGenResponse.ResponseDataset.Tables[0].Rows[0];
                string[] strNoticeButtonsArray = ConfigManager.ADDENDUM_NOTICE_BUTTONS_TEXT.Split('|');
                string strNoticeIdList = Convert.ToString(objRow["Notice ID List"]);
                List<string> lstFields = new List<string>();
                // Notices "3|7" give a count of 2; the empty list is tested first because
                // splitting "" would still count 1.
                lstFields.Add(strNoticeIdList == "" ? "0" : strNoticeIdList.Split('|').Length.ToString());
                // Split always returns at least one item, so the defaults only fill in missing
                // parts: a setting of "OK" gives "OK|Reject".
                lstFields.Add((strNoticeButtonsArray.Length > 0 ? strNoticeButtonsArray[0] : "Accept") + "|" + (strNoticeButtonsArray.Length > 1 ? strNoticeButtonsArray[1] : "Reject"));
                // ItemArray follows the SELECT's column order, so the ID list comes again after
                // the count, e.g. "2~Accept|Reject~3|7~TitleA|TitleB~...".
                foreach (object objValue in objRow.ItemArray)
                {
                    lstFields.Add(Convert.ToString(objValue));
                }
                objGenResponse.ResponseString = string.Join("~", lstFields);
            }
            return objGenResponse;
        }

        // Records this user's accept (1) or reject of NoticeID.
        public GenericResponse SaveNoticeStatusDetails()
        {
            GenericResponse objGenResponse = new GenericResponse();
            try
            {
                using (NpgsqlConnection objConnection = new NpgsqlConnection(GenericConfigManager.WEBADMIN_CONN_STRING))
                using (NpgsqlCommand objCommand = new NpgsqlCommand("INSERT INTO addendum_notice_status (notice_id, user_id, group_id, client_ip, client_mac, status, from_product)"
                    + " VALUES (@NoticeId, @UserId, @GroupId, @ClientIP, @ClientMAC, @Status, @FromProduct)", objConnection))
                {
                    objCommand.Parameters.AddWithValue("NoticeId", NoticeID);
                    objCommand.Parameters.AddWithValue("UserId", UserId);
                    objCommand.Parameters.AddWithValue("GroupId", GroupID);
                    objCommand.Parameters.AddWithValue("ClientIP", ClientIPAddress);
                    objCommand.Parameters.AddWithValue("ClientMAC", ClientMACAddress);
                    objCommand.Parameters.AddWithValue("Status", AcceptOrRejectStatus);
                    // The enum is stored as its integer, so NetNetCM is saved as 0.
                    objCommand.Parameters.AddWithValue("FromProduct", (int)FromProduct);
                    objConnection.Open();
                    // Success means exactly one row was inserted; any other count or a thrown
                    // error leaves false.
                    objGenResponse.ResponseStatus = objCommand.ExecuteNonQuery() == 1;
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteLog("AddedumNotice", "SaveNoticeStatusDetails", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            }
            return objGenResponse;
        }
    }
}
