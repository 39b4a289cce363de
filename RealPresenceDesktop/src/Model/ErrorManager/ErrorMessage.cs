/*
 * Holds one error definition and turns its numeric ErrorCode into localized text for display. Each
 * read of BreifMessage or DetailMessage logs the code and looks up resource strings through
 * StringUtils, so the text is derived from the current ErrorCode every time. Message and tip use
 * separate code tables, so one code can map to a shared message but keep its own tip. Dump reads
 * both properties, so it triggers the same lookups and log lines.
 */
using System;
using System.Text;
using System.Windows.Documents;
using RealPresenceDesktop.Utilities;

namespace RealPresenceDesktop.Model.ErrorManager
{
    public class ErrorMessage
    {
        public ErrorCatetory Catetory
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public int ErrorCode
        {
            get;
            set;
        }

        private string _briefMessage;

        /// <summary>
        /// Reading this logs the code and returns the localized CALLENIA_ERRMSG_ string for the code
        /// after remapping, for example 30004 reads CALLENIA_ERRMSG_20004.
        /// </summary>
        public String BreifMessage
        {
            get
            {
                return getErrorMessageString();
            }
            set
            {
                _briefMessage = value;
            }

        }
        private string _detailMessage;
        public String DetailMessage
        {
            get
            {
                // This is derived the same way as BreifMessage but through the tip table; for
                // example, code 10003 yields two numbered steps about the server address and the
                // network.
                return getErrorTipString();
            }
            set
            {
                _detailMessage = value;
            }
        }

        // get different error string by error code
        // firstly get the message string by error code
        // and then, we can find the corresponding tip string by error code
        private string getErrorMessageString()
        {
            // This line is logged on every read, so each display or Dump of the message adds a log
            // line.
            LogManager.Info("getErrorMessageString -- The error code: {0}",ErrorCode);
            int messageCode;
            // Codes 30002 through 30010 share the message of the matching 20000-range code, so
            // 30009 reads CALLENIA_ERRMSG_20009; a code with no case, such as 10003, reads
            // CALLENIA_ERRMSG_10003.
            switch (ErrorCode) {
                // for case 20011 and case 30011,  all goes to the case 10006
                case 20011:
                case 30011:
                    messageCode = 10006;
                    break;
                case 30002:
                    messageCode = 20002;
                    break;
                case 30003:
                    messageCode = 20003;
                    break;
                case 30004:
                    messageCode = 20004;
                    break;
                case 30005:
                    messageCode = 20005;
                    break;
                case 30006:
                    messageCode = 20006;
                    break;
                case 30007:
                    messageCode = 20007;
                    break;
                case 30008:
                    messageCode = 20008;
                    break;
                case 30009:
                    messageCode = 20009;
                    break;
                case 30010:
                    messageCode = 20010;
                    break;
                // for case 40018, goes to 10012
                case 40018:
                    messageCode = 10012;
                    break;
                default:
                    messageCode = ErrorCode;
                    break;
            }
            // This remap and the tip switch below are independent, so 20011 reads the 10006
            // message but still gets its own four-step tip rather than the 10006 tip.
            return StringUtils.GetString("CALLENIA_ERRMSG_" + messageCode.ToString());
        }

        private string getErrorTipString()
        {
            LogManager.Info("getErrorTipString -- The error code: {0}", ErrorCode);
            string ReturnString;
            // Codes listed here build numbered steps from shared tip strings. Any other code falls
            // through to a resource named CALLENIA_ERRTIP_ plus the code, so adding a new code needs
            // either that resource or a case here.
            switch (ErrorCode)
            {
                // Example: 10002 yields three steps, each number wrapped in Bold and the steps
                // separated by LineBreak tags, with every step's text taken from a shared
                // CALLENIA_ERRTIP_ resource.
                case 10002:
                    ReturnString = "<Bold>1.</Bold> " + StringUtils.GetString("CALLENIA_ERRTIP_MAKESURE_EMAIL") +
                                   "<LineBreak/><Bold>2.</Bold> " +
                                   StringUtils.GetString("CALLENIA_ERRTIP_ENTER_SERVERADDR") + "<LineBreak/><Bold>3.</Bold> " +
                                   StringUtils.GetString("CALLENIA_ERRTIP_CONTACT_IT");
                    break;
                case 10003:
                    ReturnString = "<Bold>1.</Bold> " + StringUtils.GetString("CALLENIA_ERRTIP_MAKESURE_SERVERADDR") +
                                   "<LineBreak/><Bold>2.</Bold> " + StringUtils.GetString("CALLENIA_ERRTIP_MAKESURE_NETWORK");
                    break;
                // 10004 and 10006 share one three-step tip, so editing it changes both codes.
                case 10004:
                case 10006:
                    ReturnString = "<Bold>1.</Bold> " + StringUtils.GetString("CALLENIA_ERRTIP_MAKESURE_SERVERADDR") +
                               "<LineBreak/><Bold>2.</Bold> " +
                               StringUtils.GetString("CALLENIA_ERRTIP_MAKESURE_NETWORK") + "<LineBreak/><Bold>3.</Bold> " +
                               StringUtils.GetString("CALLENIA_ERRTIP_TRY_AGAIN");
                    break;
                case 10008:
                    ReturnString = "<Bold>1.</Bold> " + StringUtils.GetString("CALLENIA_ERRTIP_SIGNOUT") +
                                   "<LineBreak/><Bold>2.</Bold> " + StringUtils.GetString("CALLENIA_ERRTIP_SELECT_CERTIFICATE");
                    break;
                case 10009:
                    ReturnString = "<Bold>1.</Bold> " + StringUtils.GetString("CALLENIA_ERRTIP_GET_CERTIFICATE") +
                                   "<LineBreak/><Bold>2.</Bold> " + StringUtils.GetString("CALLENIA_ERRTIP_INSTALL_CERTIFICATE");
                    break;
                // The 20000 and 30000 pairs here share a tip. Codes 30004, 30006, 30008, 30009 and
                // 30010 have no case and fall to CALLENIA_ERRTIP_ plus their own code.
                case 20002:
                case 30002:
                    // The trailing CALLENIA_ERRTIP_NOTE follows a LineBreak without a step number.
                    ReturnString = "<Bold>1.</Bold> " + StringUtils.GetString("CALLENIA_ERRTIP_MAKESURE_NETWORK") +
                                   "<LineBreak/><Bold>2.</Bold> " +
                                   StringUtils.GetString("CALLENIA_ERRTIP_SIGN_OUTANDIN")
                                   + "<LineBreak/><Bold>3.</Bold> " + StringUtils.GetString("CALLENIA_ERRTIP_CHECK_PROVISIONINGSERVER")
                                   + "<LineBreak/>" + StringUtils.GetString("CALLENIA_ERRTIP_NOTE");
                    break;
                case 20003:
                case 30003:
                    ReturnString = "<Bold>1.</Bold> " + StringUtils.GetString("CALLENIA_ERRTIP_DISABLE_H323") +
                                   "<LineBreak/><Bold>2.</Bold> " + StringUtils.GetString("CALLENIA_ERRTIP_ENABLE_H323") +
                                   "<LineBreak/><Bold>3.</Bold> " + StringUtils.GetString("CALLENIA_ERRTIP_REGISTER_GATEKEEPER");
                    break;
                // These codes reuse message resources as their tip: 20005 and 30005 show
                // CALLENIA_ERRMSG_40012, 30007 shows CALLENIA_ERRMSG_20007, and 40007 shows
                // CALLENIA_ERRMSG_40016.
                case 20005:
                case 30005:
                    ReturnString = StringUtils.GetString("CALLENIA_ERRMSG_40012");
                    break;
                case 20011:
                case 30011:
                    ReturnString = "<Bold>1.</Bold> " + StringUtils.GetString("CALLENIA_ERRTIP_MAKESURE_NETWORK") +
                                   "<LineBreak/><Bold>2.</Bold> " + StringUtils.GetString("CALLENIA_ERRTIP_DISABLE_H323") +
                                   "<LineBreak/><Bold>3.</Bold> " + StringUtils.GetString("CALLENIA_ERRTIP_SIGNIN_H323") +
                                   "<LineBreak/><Bold>4.</Bold> " + StringUtils.GetString("CALLENIA_ERRTIP_CONTACT_ITADMIN");
                    break;
                case 30007:
                    ReturnString = StringUtils.GetString("CALLENIA_ERRMSG_20007");
                    break;
                case 40007:
                    ReturnString = StringUtils.GetString("CALLENIA_ERRMSG_40016");
                    break;
                default:
                    ReturnString = StringUtils.GetString("CALLENIA_ERRTIP_" + ErrorCode.ToString());
                    break;
            }
            return ReturnString;
        }

        /// <summary>
        /// Returns multi-line text of all five fields with right-aligned labels, each line starting
        /// with a newline; reading the two message properties here logs the code twice.
        /// </summary>
        public string Dump()
        {
            return String.Format("\n         Catetory: {0}\n             Name: {1}\n        Errorcode: {2}\n          Message: {3}\n       Resolution: {4}",
                Catetory, Name, ErrorCode, BreifMessage, DetailMessage);
        }
    }
}
