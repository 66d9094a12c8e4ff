/*
 * Answers an ASP.NET request with one plain-text string written to the response. Page_Load reads
 * the request's name/value pairs, or replaces them with pairs decoded from a compressed "param"
 * value, and copies them into instance fields. It then checks the session and branches on Type:
 * "1" returns the user's addendum and notice data, and "2" records an accept or reject action on
 * one notice. Both helper methods read the fields Page_Load fills, so they only make sense after
 * that parsing. Failures are reported as fixed codes such as INVALID_PARAMETERS, INVALID_SESSION
 * or ERROR_OCCURED.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.Web;
using FT;
using FT.GenericBL;
using FT.TradingBL;
using FT.Constant;


public partial class NoticeData : FT.BasePage, System.Web.SessionState.IRequiresSessionState
{

    public NameValueCollection nvcCollection;
    private string strUserId = string.Empty;
    private string strGroupId = string.Empty;
    private string strClientIPAddress = string.Empty;
    private string strClientMACAddress = string.Empty;
    private string strUserAction = string.Empty;
    private string strfrmProduct = string.Empty;
    private string strNoticeId = string.Empty;
    /// <summary>
    /// Stays -1 only when SegmentAllowed is absent or empty. A non-numeric value still goes through
    /// TryParse, which sets it to 0 on failure.
    /// </summary>
    private int intSegmentAllowed = -1;
    private string strProduct = string.Empty;
    /// <summary>
    /// Remains 0 unless Product is DIET (23), CNT (26) or TWS (24); it is passed to session
    /// validation.
    /// </summary>
    private int intProductId = 0;

    protected void Page_Load(object sender, System.EventArgs e)
    {
        string response = "";
        try
        {
            string strType = "1";
            string key = "";

            nvcCollection = RequestManager.GetNameValueCollection();
            if (nvcCollection != null)
            {
                // Logs the collection as received, before any "param" decoding.
                LogWriter.WriteLog("NoticeData.aspx", "Page_Load", nvcCollection.ToString(), "NetNet");
                if (nvcCollection["param"] != null)
                {
                    string strParam = "";
                    strParam = Convert.ToString(nvcCollection["param"]).Trim();
                    // The decompressed text is expected in query-string form, for example
                    // "UserID=u1&GroupId=g1&Type=1".
                    string strTempParam = jZlib.UnCompressDataJZLib(strParam);
                    // Replacing the collection drops every field that came outside "param", so the
                    // checks below see only the decoded pairs.
                    nvcCollection = new NameValueCollection();
                    string[] Params = strTempParam.Split('&');
                    foreach (string param in Params)
                    {
                        // Each pair keeps only the text between the first and second '='. A pair
                        // with no '=' makes p[1] throw, which ends in ERROR_OCCURED. A repeated
                        // key is appended, and the indexer then returns the values joined by
                        // commas.
                        string[] p = param.Split('=');
                        nvcCollection.Add(p[0], p[1]);
                    }
                }
                if (nvcCollection["UserID"] != null)
                {
                    strUserId = Convert.ToString(nvcCollection["UserID"]).Trim();
                }
                if (nvcCollection["GroupId"] != null)
                {
                    strGroupId = Convert.ToString(nvcCollection["GroupId"]).Trim();
                }
                if (nvcCollection["Type"] != null)
                {
                    strType = Convert.ToString(nvcCollection["Type"]).Trim();
                }
                if (nvcCollection["Key"] != null)
                {
                    key = Convert.ToString(nvcCollection["Key"]).Trim();
                }
                if (nvcCollection["SegmentAllowed"] != null && nvcCollection["SegmentAllowed"] != "")
                {
                    Int32.TryParse(Convert.ToString(nvcCollection["SegmentAllowed"]).Trim(), out intSegmentAllowed);
                }

                if (nvcCollection["Product"] != null)
                {
                    strProduct = Convert.ToString(nvcCollection["Product"]).Trim();
                }
                // ToUpper makes the product match case-insensitive, so "diet" also maps to 23.
                if (strProduct.ToUpper() == "DIET")
                {
                    intProductId = 23;
                }
                else if (strProduct.ToUpper() == "CNT")
                {
                    intProductId = 26;
                }
                else if (strProduct.ToUpper() == "TWS")
                {
                    intProductId = 24;
                }
                // This checks presence in the collection, so keys sent with empty values still
                // pass to the session check.
                if ((nvcCollection["UserID"] == null) || (nvcCollection["GroupId"] == null) || (nvcCollection["Type"] == null)
                      || (nvcCollection["Key"] == null))
                {
                    response = "INVALID_PARAMETERS";
                }
                else if (FT.TradingBL.NetNetSession.ValidateWABOSession(strUserId, strGroupId, key, FT.GenericBL.GenericConfigManager.WEBADMIN_CONN_STRING,intProductId) == false)
                {
                    // The Type branches are reached only when all four required keys exist and the
                    // session check with the product id succeeds.
                    response = "INVALID_SESSION";
                }
                else if (strType == "1")
                {
                    response = GetUserAddendumAndNoticesString();
                }
                else if (strType == "2")
                {
                    // NID must be non-empty and not "-1". CIP, CMAC, Action and Prod only need to
                    // be present and may be empty.
                    if (string.IsNullOrEmpty(nvcCollection["NID"]) || nvcCollection["NID"] == "-1" || nvcCollection["CIP"] == null || nvcCollection["CMAC"] == null || nvcCollection["Action"] == null || nvcCollection["Prod"] == null)
                    {
                        response = "INVALID_PARAMETERS";
                    }
                    else
                    {
                        if (nvcCollection["NID"] != null)
                        {
                            strNoticeId = Convert.ToString(nvcCollection["NID"]).Trim();
                        }
                        if (nvcCollection["CIP"] != null)
                        {
                            strClientIPAddress = Convert.ToString(nvcCollection["CIP"]).Trim();
                        }
                        if (nvcCollection["CMAC"] != null)
                        {
                            strClientMACAddress = Convert.ToString(nvcCollection["CMAC"]).Trim();
                        }
                        if (nvcCollection["Action"] != null)
                        {
                            strUserAction = Convert.ToString(nvcCollection["Action"]).Trim();
                        }
                        if (nvcCollection["Prod"] != null)
                        {
                            strfrmProduct = Convert.ToString(nvcCollection["Prod"]).Trim();
                        }
                        response = SaveNoticeStatusDetails();
                    }
                }
            }
            else
            {
                response = "INVALID_PARAMETERS";
            }

            // A valid session with a Type other than "1" or "2" writes an empty string, because
            // response keeps its initial value.
            Response.Write(response);
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("NoticeData.aspx", "Page_Load", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            // Any exception from parsing, validation or the helpers is logged and reduced to this
            // single code.
            response = "ERROR_OCCURED";
            Response.Write(response);
        }
    }

    /// <summary>
    /// Builds the reply for Type "1". When the ADDENDUM_NOTICE_POPDISPLAY_FLAG setting is missing
    /// or exactly "ON", it formats the first row of the accepted-notice dataset itself. For any
    /// other value it returns the business layer's ResponseString unchanged.
    /// </summary>
    private string GetUserAddendumAndNoticesString()
    {
        string response = "0";
        AddedumNotice objAddendum = new AddedumNotice();
        objAddendum.UserId = strUserId;
        objAddendum.GroupID = strGroupId;
        if (ConfigurationManager.AppSettings["ADDENDUM_NOTICE_POPDISPLAY_FLAG"] == null || Convert.ToString(ConfigurationManager.AppSettings["ADDENDUM_NOTICE_POPDISPLAY_FLAG"]) == "ON")
        {
            GenericResponse objDataSetGenResponse = objAddendum.GetAcceptedNoticeStatus(intSegmentAllowed);
            string getUserAddendumNotices = "0";
            // A failed call, a null dataset or an empty first table all leave the reply as "0".
            if (objDataSetGenResponse.ResponseStatus && objDataSetGenResponse.ResponseDataset != null)
            {
                DataTable resultDataTable = objDataSetGenResponse.ResponseDataset.Tables[0];
                if (resultDataTable.Rows.Count > 0)
                {
                    // A configured text of "Yes|No" gives the labels Yes and No. Text without '|'
                    // yields one element, so the reject label falls back to "Reject".
                    string[] strNoticeButtonsArray = FT.GenericBL.ConfigManager.ADDENDUM_NOTICE_BUTTONS_TEXT.Split('|');
                    string strAcceptButtonText = strNoticeButtonsArray.Length > 0 ? strNoticeButtonsArray[0] : "Accept";
                    string strRejectButtonText = strNoticeButtonsArray.Length > 1 ? strNoticeButtonsArray[1] : "Reject";
                    string noticeCount = "0";
                    // An empty ID list keeps the count at "0" instead of counting one empty
                    // element from Split.
                    if (Convert.ToString(resultDataTable.Rows[0]["Notice ID List"]) != "")
                    {
                        noticeCount = Convert.ToString(resultDataTable.Rows[0]["Notice ID List"]).Split('|').Length.ToString();
                    }
                    // The reply joins nine fields with "~": the notice count, the accept and
                    // reject labels joined by "|", then the notice ID, title, text,
                    // action-on-reject, log-off message, show-checkbox and checkbox-label lists as
                    // stored. With an ID list of "4|7|9", the reply starts
                    // "3~Accept|Reject~4|7|9~".
                    getUserAddendumNotices = string.Concat(new string[] { noticeCount, "~", strAcceptButtonText, "|", strRejectButtonText, "~", Convert.ToString(resultDataTable.Rows[0]["Notice ID List"]), "~", Convert.ToString(resultDataTable.Rows[0]["Notice Title List"]), "~", Convert.ToString(resultDataTable.Rows[0]["Notice List"]), "~",Convert.ToString(resultDataTable.Rows[0]["ActionOnRejectList"]),"~",Convert.ToString(resultDataTable.Rows[0]["LogOffMessageList"]),"~",Convert.ToString(resultDataTable.Rows[0]["ShowCheckBoxList"]),"~",Convert.ToString(resultDataTable.Rows[0]["CheckBoxLabelList"]) });
                }
            }
            // Only the first row is read; any further rows in the table are ignored.
            response = getUserAddendumNotices;
        }
        else
        {
            GenericResponse objGenResponse = objAddendum.GetUserAddendumAndNoticesString(intSegmentAllowed);
            response = objGenResponse.ResponseString;
        }
        return response;
    }

    /// <summary>
    /// Handles Type "2". It copies the parsed fields onto an AddedumNotice, saves them, and maps
    /// the save result to "1" for success or "0" for failure.
    /// </summary>
    private string SaveNoticeStatusDetails()
    {
        string response = "0";
        AddedumNotice objAddendum = new AddedumNotice();
        if (strNoticeId.Length>0)
        {
            // Convert.ToInt32 throws on non-numeric input such as "abc". That exception reaches
            // Page_Load's catch and produces ERROR_OCCURED.
            objAddendum.NoticeID = Convert.ToInt32(strNoticeId);
        }
        objAddendum.UserId = strUserId;
        objAddendum.GroupID = strGroupId;
        objAddendum.ClientIPAddress = strClientIPAddress;
        objAddendum.ClientMACAddress = strClientMACAddress;
        if (strUserAction.Length>0)
        {
            // Action is converted to a 16-bit number, so a value such as "1" is accepted.
            // Non-numeric text, or numbers outside the Int16 range, throw into Page_Load's catch.
            objAddendum.AcceptOrRejectStatus = Convert.ToInt16(strUserAction);
        }
        // The saved product is always the NetNetCM constant, whatever Prod was sent.
        objAddendum.FromProduct = Constants.AddendumNoticeProducts.NetNetCM;
        GenericResponse objGenResponse = objAddendum.SaveNoticeStatusDetails();
        if (objGenResponse.ResponseStatus)
        {
            response = "1";
        }
        else
        {
            response = "0";
        }
        return response;
    }
}
