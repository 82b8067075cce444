using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;

namespace torneTec.SessionManager.Licensing.Gateway
{
    /// <summary>
    /// Class for direct JSON calls to the gateway based on .Net framework.
    /// </summary>
    internal class JsonCall
    {
        /// <summary>
        /// Local host URL.
        /// </summary>
        internal const string LocalHostUrl = "http://localhost/";

        /// <summary>
        /// Gateway URL for productive calls.
        /// </summary>
        internal const string RegularGatewayUrl = "https://gateway.vendor.example/gateways/";
        // Alternative gateways can be used via App.config on demand
        internal const string DevelopmentGatewayUrl = "http://dev-gateway.example:8080/Gateways/";
        internal const string TestGatewayUrl = "https://test-gateway.vendor.example/gateways/";

        /// <summary>
        /// Part of the complete URL for a JSON call to ConfirmWibuKeyInvalidation.
        /// </summary>
        private const string UrlConfirmWibuKeyInvalidation = "confirmWibuKeyInvalidation.php";

        /// <summary>
        /// Part of the complete URL for a JSON call to GetTicketsByActivationNo.
        /// </summary>
        private const string UrlGetTicketsByActivationNo = "getTicketsByActivationNo.php";

        /// <summary>
        /// Part of the complete URL for a JSON call to GetInvalidatedWibuKeyContext.
        /// </summary>
        private const string UrlInvalidatedWibuKeyContext = "getInvalidatedWibuKeyContext.php";

        /// <summary>
        /// Part of the complete URL for a JSON call to GetDummyWibuKeyEntry.
        /// </summary>
        private const string UrlGetDummyWibuKeyEntry = "getDummyWibuKeyEntry.php";

        /// <summary>
        /// Part of the complete URL for a JSON call to GetTicketInformation.
        /// </summary>
        private const string UrlGetTicketInformation = "doGetTicketInformation.php";

        /// <summary>
        /// Part of the complete URL for a JSON call to GetInformationForTickets.
        /// </summary>
        private const string UrlGetInformationForTickets = "getInformationForTickets.php";

        /// <summary>
        /// Part of the complete URL for a JSON call to GetInformationForTicket.
        /// </summary>
        private const string UrlGetInformationForTicket = "getTicketInformation.php";

        /// <summary>
        /// Part of the complete URL for a JSON call to GetLicenses.
        /// </summary>
        private const string UrlGetLicenses = "doLicenseUpdate.php";

        /// <summary>
        /// Part of the complete URL for a JSON call to ReturnLicenses.
        /// </summary>
        private const string UrlReturnLicenses = "doLicenseUpdate.php";

        /// <summary>
        /// Part of the complete URL for a JSON call to ConfirmLicenseUpdate.
        /// </summary>
        private const string UrlConfirmLicenseUpdate = "doConfirmLicenseUpdate.php";

        /// <summary>
        /// Part of the complete URL for a JSON call to GetServiceStatus.
        /// </summary>
        private const string UrlGetServiceStatus = "getServiceStatus.php";

        /// <summary>
        /// Part of the complete URL for a JSON call to GetInvalidationStatus.
        /// </summary>
        private const string UrlGetInvalidationStatus = "getInvalidationStatus.php";

        /// <summary>
        /// Part of the complete URL for a JSON call to GetLicenseConstraintInformation.
        /// </summary>
        private const string UrlGetConstraintInformation = "getLicenseConstraintInformation.php";

        /// <summary>
        /// Part of the complete URL for a JSON call to PerformDongleMigrationStep.
        /// </summary>
        private const string UrlTransferContainer = "transferContainer.php";

        /// <summary>
        /// Part of the complete URL for a JSON call to GetLicenseUpdateAgain.
        /// </summary>
        private const string UrlGetLicenseUpdateAgain = "doGetLicenseUpdateAgain.php";

        /// <summary>
        /// Part of the complete URL for a JSON call to GetTicketsByContext.
        /// </summary>
        private const string UrlGetTicketsByContext = "getTicketsByContext.php";

        /// <summary>
        /// Part of the complete URL for a JSON call to GetContextInformation.
        /// </summary>
        private const string UrlGetContextInformation = "doGetContextInformation.php";

        /// <summary>
        /// Part of the complete URL for a JSON call to GetIdTornetecCmActTicketNo.
        /// </summary>
        private const string UrlGetIdTornetecCmActTicketNo = "getIdTornetecCmActTicketNo.php";

        /// <summary>
        /// Part of the complete URL for a JSON call to MigrateToUniversalFirmCode.
        /// </summary>
        private const string UrlMigrateToUniversalFirmCode = "migrateToUniversalFirmCode.php";

        /// <summary>
        /// Part of the complete URL for a JSON call to GetLegacyFiles.
        /// </summary>
        private const string UrlGetLegacyFiles = "getLegacyFiles.php";
        
        /// <summary>
        /// Base-URL for gateway calls.
        /// </summary>
        private static string urlBase = RegularGatewayUrl;

        /// <summary>
        /// Constructor of this class.
        /// </summary>
        internal JsonCall()
        {
        }

        /// <summary>
        /// Static constructor of this class.
        /// </summary>
        static JsonCall()
        {
            // The productive gateway is the default; the exact values "Develop" and "Test" of the
            // GatewayAccess setting select another base URL, and an absolute URL is used as it
            // stands. Any other value, or a failure reading the config, keeps this one.
            urlBase = RegularGatewayUrl;

            try
            {
                string setGatewayAccess = ConfigurationManager.AppSettings["GatewayAccess"];


                if (!string.IsNullOrEmpty(setGatewayAccess))
                {
                    if (setGatewayAccess == "Develop")
                        urlBase = DevelopmentGatewayUrl;
                    else
                    {
                        if (setGatewayAccess == "Test")
                            urlBase = TestGatewayUrl;
                        else if (Uri.IsWellFormedUriString(setGatewayAccess, UriKind.Absolute))
                            urlBase = setGatewayAccess;
                    }
                }
            }
            catch (Exception exc)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(JsonCall), false, exc);
            }

            // The chosen base URL is logged once per process, because the static constructor runs
            // once. A later change through UrlBase is not logged.
            SessionManagerLogging.WriteInfoLogEntry(typeof(JsonCall), "Application will use the Gateway '" + urlBase + "'.");
        }

        /// <summary>
        /// Sets or gets the gateway URL.
        /// </summary>
        internal static string UrlBase
        {
            get
            {
                return urlBase;
            }
            // Setting this changes the gateway for every instance at once, since all calls build
            // their URL from this static field at call time.
            set
            {
                urlBase = value;
            }
        }

        /// <summary>
        /// These properties are static and shared. Once they are filled, by the dialog or by other
        /// code, they are used for every later request until they are replaced.
        /// </summary>
        internal static string ProxyUser { get; set; }
        internal static string ProxyPassword { get; set; }
        internal static string ProxyDomain { get; set; }

        /// <summary>
        /// Makes JSON web call.
        /// 
        /// Using post method following types must not be percent-encoded:
        /// - Alphabetic characters ("a" through "z" and "A" through "Z")
        /// - Decimal digits ("0" through "9")
        /// - Unreserved punctuation "-"|"_"|"." Tilde，～("~") is denied because it is not supported from Web query parser. 
        /// </summary>
        /// <param name="url">The url of the web call.</param>
        /// <param name="query">The query of the web call.</param>
        /// <param name="response">The response of the web call.</param>
        /// <param name="timeOut">The timeout for the HttpWebRequest.</param>
        /// <param name="getCredentialsInteractive">Informs if the user should be asked interactively for credentials again.</param>
        /// <param name="proxyAuthenticationMessage">The message that should be shown when the proxy authentication is asked for.</param>
        /// <returns>The result of the web call (ok, complication, error ...).</returns>
        private CallResult DoWebRequest(string url, string query, out string response, int timeOut = 100000, bool getCredentialsInteractive = false, string proxyAuthenticationMessage = "")
        {
            SessionManagerLogging.WriteInfoLogEntry("Method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.DoWebRequest: Start.");
            SessionManagerLogging.WriteInfoLogEntry(string.Format("Specified parameters: url='{0}', timeout='{1}', getCredentialsInteractive='{2}', proxyAuthenticationMessage='{3}'.", url, timeOut, getCredentialsInteractive, proxyAuthenticationMessage));

            response = string.Empty;

            // Only '+' is escaped here; a form-urlencoded body would read a literal '+' as a
            // space, so a base64 value would arrive altered. Other reserved characters such as '&'
            // or '=' are sent unchanged and would split or change the fields.
            query = query.Replace("+", "%2B"); // the url will be used by the HttpWebRequest stream. The stream's qet_params will change '+' in space. This is a security risk.

            HttpWebRequest webRequest;

            try
            {
                webRequest = (HttpWebRequest)HttpWebRequest.Create(url);
                webRequest.Method = "POST";
                // ContentLength is set from the character count, but the body is written as UTF-8
                // bytes. The two match only while the query is ASCII; a non-ASCII character makes
                // the byte count larger than the declared length, and the write fails.
                webRequest.ContentLength = query.Length;
                webRequest.ContentType = "application/x-www-form-urlencoded";

                // The system proxy is used on every request. Credentials are attached below only
                // when ProxyUser is set; otherwise the proxy gets the default of the platform.
                webRequest.Proxy = WebRequest.GetSystemWebProxy();
                webRequest.Timeout = timeOut;

                // The dialog runs before the request stream is opened, so the credentials it
                // gathers are used by this very attempt.
                if (getCredentialsInteractive)
                    GetCredentialsInteractiv("Proxy authentication required", proxyAuthenticationMessage);

                if (!String.IsNullOrEmpty(ProxyUser))
                {
                    SessionManagerLogging.WriteInfoLogEntry(GetType(), "The following proxy credentials will be used: ProxyUser='" + ProxyUser + "', ProxyDomain='" + ProxyDomain + "'");
                    webRequest.Proxy.Credentials = new NetworkCredential(ProxyUser, ProxyPassword, ProxyDomain);
                }

                // Opening the request stream is the point where the connection is made. A 407 from
                // the proxy can therefore appear here as well as in GetResponse below.
                Stream stream = webRequest.GetRequestStream();

                byte[] bytes = Encoding.UTF8.GetBytes(query);
                stream.Write(bytes, 0, bytes.Length);
                stream.Close();

            }
            catch (WebException exc)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exc);

                HttpWebResponse httpResponse = exc.Response as HttpWebResponse;
                if ((httpResponse != null) && (httpResponse.StatusCode == HttpStatusCode.ProxyAuthenticationRequired))
                {
                    if (!getCredentialsInteractive)
                    {
                        SessionManagerLogging.WriteInfoLogEntry(GetType(), "The method DoWebRequest will now be called again and the user will be asked for credentials.");

                        // This retries once with getCredentialsInteractive set to true. That call
                        // opens the credential dialog before it sends anything. A second 407 then
                        // takes the else branch below, so the recursion is at most one level deep.
                        return DoWebRequest(url, query, out response, timeOut, true, exc.Message);
                    }
                    else
                    {
                        SessionManagerLogging.WriteErrorLogEntry(GetType(), "Proxy authentication failed although this information has just been updated by asking the user interactively.");
                        return new CallResult(CallResultType.ClientError, "Client failed to perform HTTP request.", exc);
                    }
                }

                return new CallResult(CallResultType.ClientError, "Client failed to perform HTTP request.", exc);
            }
            catch (Exception exc)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exc);

                return new CallResult(CallResultType.ClientError, "Client failed to perform HTTP request.", exc);
            }
            try
            {
                HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse();

                Stream responseStream = webResponse.GetResponseStream();
                if (responseStream != null)
                {
                    // The body is decoded as UTF-8 whatever charset the response headers name.
                    StreamReader responseStreamReader = new StreamReader(responseStream, Encoding.UTF8); // Constructor for gateway responses without headers
                    response = responseStreamReader.ReadToEnd();
                    responseStreamReader.Close();
                }
                else
                {
                    SessionManagerLogging.WriteErrorLogEntry("An error occurred at method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.DoWebRequest while trying to get a response: HttpWebResponse.GetResponseStream() returned null.");
                }
                webResponse.Close();
            }
            catch (WebException exc)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.DoWebRequest while trying to get a response.", exc);
                SessionManagerLogging.WriteInfoLogEntry("Status of response: " + exc.Status);

                // A timeout is reported as its own result type, apart from other response errors,
                // so callers can tell a slow gateway from a failed one.
                if (exc.Status == WebExceptionStatus.Timeout)
                    return new CallResult(CallResultType.ResponseTimeoutError, "Client received a timeout by HTTP request.", exc);

                if (exc.Response != null)
                {
                    HttpWebResponse httpResponse = exc.Response as HttpWebResponse;
                    // A 503 is mapped to ServerTemporarilyUnavailable so the caller can treat it
                    // as retryable instead of a hard response error.
                    if ((httpResponse != null) && (httpResponse.StatusCode == HttpStatusCode.ServiceUnavailable))
                    {
                        SessionManagerLogging.WriteInfoLogEntry("HttpWebResponse.StatusCode is 'HttpStatusCode.ServiceUnavailable'. Method will return 'JsonReturnType.ServerTemporarilyUnavailable'.");
                        return new CallResult(CallResultType.ServerTemporarilyUnavailable, "Client received an error by HTTP request. The server is temporarily unavailable.", exc);
                    }

                    if ((httpResponse != null) && (httpResponse.StatusCode == HttpStatusCode.ProxyAuthenticationRequired))
                    {
                        if (!getCredentialsInteractive)
                        {
                            SessionManagerLogging.WriteInfoLogEntry(GetType(), "The method DoWebRequest will now be called again and the user will be asked for credentials.");

                            // This is the same single retry as above for a 407 that arrives when
                            // the response is read, not when the request is sent. The query passed
                            // on has already had '+' escaped, and escaping again changes nothing
                            // because no '+' is left.
                            return DoWebRequest(url, query, out response, timeOut, true, exc.Message);
                        }
                        else
                        {
                            SessionManagerLogging.WriteErrorLogEntry(GetType(), "Proxy authentication failed although this information has just been updated by asking the user interactively.");
                            return new CallResult(CallResultType.ClientError, "Client failed to perform HTTP request.", exc);
                        }
                    }

                    // The error body is read only for the log; the result is still ResponseError
                    // whatever the body contains.
                    var errorStream = exc.Response.GetResponseStream();
                    if (errorStream != null)
                    {
                        StreamReader reader = new StreamReader(errorStream);
                        string errorResponse = reader.ReadToEnd();
                        SessionManagerLogging.WriteInfoLogEntry("Received response contained in WebException.Response: " + errorResponse);

                        errorStream.Close();
                    }
                }

                SessionManagerLogging.WriteInfoLogEntry("Method will return 'JsonReturnType.ResponseError'.");

                return new CallResult(CallResultType.ResponseError, "Client received an error by HTTP request.", exc);
            }
            catch (Exception exc)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.DoWebRequest while trying to get a response. Method will return 'JsonReturnType.ResponseError'.", exc);

                return new CallResult(CallResultType.ResponseError, "Client received an error by HTTP request.", exc);
            }

            try
            {
                // at this place the response should be a JSON message
                JavaScriptSerializer serializer = CreateJavaScriptSerializer();

                // Every gateway answer is first read as a JsonMessage only to check ReturnMessage.
                // The caller then deserializes the same string again into its own type, so every
                // response type must also carry this ReturnMessage envelope.
                JsonMessage jsonMessage = serializer.Deserialize<JsonMessage>(response);

                if (jsonMessage.ReturnMessage == null)
                {
                    SessionManagerLogging.WriteErrorLogEntry("An error occurred at method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.DoWebRequest. JsonMessage.ReturnMessage must not be null. Method will return 'JsonReturnType.ResponseFormatError'");
                    return new CallResult(CallResultType.ResponseFormatError, "Client received a HTTP response with an unexpected format. The received response was '" + response + "'.");
                }

                // A ReturnCode of 0 is the only success; any other code becomes
                // ServerReportedError, and the caller returns it without deserializing its own
                // type.
                if (jsonMessage.ReturnMessage.ReturnCode == 0)
                {
                    SessionManagerLogging.WriteInfoLogEntry("Method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.DoWebRequest will return 'JsonReturnType.Ok'.");
                    SessionManagerLogging.WriteInfoLogEntry("Method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.DoWebRequest: End.");
                    return new CallResult(CallResultType.Ok, jsonMessage);
                }
                else
                {
                    CallResult jsonCallResult = new CallResult(CallResultType.ServerReportedError, jsonMessage);
                    SessionManagerLogging.WriteErrorLogEntry("An error occurred at method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.DoWebRequest. Method will return a JsonCallResult with the following data: " + CallResult.ToXmlString(jsonCallResult) + Environment.NewLine + "The received response was '" + response + "'.");
                    return jsonCallResult;
                }
            }
            catch (Exception exc)
            {

                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.DoWebRequest while trying to generate and examine a JsonMessage. Method will return 'JsonReturnType.ResponseFormatError'", exc);
                SessionManagerLogging.WriteInfoLogEntry("Additional info: The JsonMessage was tried to generate based on the following string received from the request: '" + response + "'.");

                return new CallResult(CallResultType.ResponseFormatError, "Client received a HTTP response with an unexpected format.", exc);
            }

        }

        private void GetCredentialsInteractiv(string caption, string message)
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.");

                string setProxyUser;
                string setProxySecure;
                string setProxyDomain;

                // The dialog's results replace all three static proxy values, even when the user
                // leaves fields empty. An empty user means no credentials are attached on the
                // retry.
                ProxyAuthentication.GetCredentialsByWindowsDialog(caption, message, out setProxyUser, out setProxySecure, out setProxyDomain);

                ProxyUser = setProxyUser;
                ProxyPassword = setProxySecure;
                ProxyDomain = setProxyDomain;

                SessionManagerLogging.WriteInfoLogEntry(GetType(), "Received credentials: proxyUser='" + setProxyUser + "', proxyDomain='" + setProxyDomain + "'");

                SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.");

            }
            catch (DllNotFoundException exc)
            {
                SessionManagerLogging.WriteErrorLogEntry("Credential dialog is not available, use config file! " + exc.Message);
            }
        }

        private JavaScriptSerializer CreateJavaScriptSerializer()
        {
            var Serializer = new JavaScriptSerializer();
            // A setting of zero or below keeps the serializer's own default limit. Responses
            // larger than the limit throw, and the caller reports that as a format error.
            if (ApplicationSettings.MaxJsonLength > 0)
                Serializer.MaxJsonLength = ApplicationSettings.MaxJsonLength;

            return Serializer;
        }

        /// <summary>
        /// 
        /// This call asks all licenses on a Multi-Scope if these licenses are already been updated since the last transfer from Water Garden to Little Garden.
        /// 
        /// This is the gateway call for the interface LicenseUpdate. It is called if no license from Water Garden could be found, but s ticket is not new.
        /// 
        /// In case of success the method will returns a JsonGetLicenseUpdateAgain instance in the out-parameter 'getLicenseUpdateAgain'. See the description of JsonGetLicenseUpdateAgain for more details. If an error occurs the gateway returns an according UpdateProtocolErrorReason.
        /// 
        /// In case of complication there are two options: if ReturnCode is 1607 then ErrorMessage (within the ReturnMessage in JsonCallResult) contains a file name of a log file to tell the user by a text box. 
        /// If ReturnCode is 1609 and MessageSimpleMsg is set the value of MessageSimpleMsg should be tell the user by
        /// a text box.
        /// Above the out-variable 'getLicenseUpdateAgain' is set to be null in that cases.
        /// 
        /// In case of error out-parameter 'getLicenseUpdateAgain' is set to be null as well and need not to be managed. Instead method returns JsonCallResult with JsonReturnType not Ok. The JsonReturnType explains what
        /// went wrong. And, if ErrorMessage ('HTTPresponse' is ReturnCode is 0) contains the full response of the web server.
        /// </summary>
        /// <param parameterName="ticket">The identifier of a license.</param>
        /// <param parameterName="serial">The serial of the WibuKey. Irrelevant for getting tickets.</param>
        /// <param parameterName="licenseUpdate">The JSON message instance to give the result back.</param> 
        /// <returns>Report details about the result of web request (ok, error, complication ...).</returns>
        public CallResult GetLicenseUpdateAgain(string ticket, string serial, out JsonGetLicenseUpdateAgain getLicenseUpdateAgain)
        {
            SessionManagerLogging.WriteInfoLogEntry("Method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.GetLicenseUpdateAgain: Start.");
            SessionManagerLogging.WriteInfoLogEntry("Specified parameters: ticket: '" + ticket + "', serial: '" + serial + "'.");


            String url = urlBase + UrlGetLicenseUpdateAgain;
            // ticket and serial are inserted unencoded; only '+' is later escaped in DoWebRequest.
            String query = string.Format("id={0}&serial={1}&lang=en", ticket, serial);

            getLicenseUpdateAgain = null;

            string response;

            CallResult webCallResult = DoWebRequest(url, query, out response, ApplicationSettings.GatewayCallLongTimeOut);

            if (webCallResult.Type != CallResultType.Ok)
                return webCallResult;

            // A deserialization failure here is only logged. The method still returns the Ok
            // result with the out parameter null, unlike most other calls, which return
            // ResponseFormatError.
            try
            {
                JavaScriptSerializer serializer = CreateJavaScriptSerializer();
                getLicenseUpdateAgain = serializer.Deserialize<JsonGetLicenseUpdateAgain>(response);
            }
            catch (Exception exc)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.GetLicenseUpdateAgain while trying to serialize a JsonGatewayAccessSimulation instance. Method will return the JsonCallResult received from the DoWegRequest call.", exc);
            }

            SessionManagerLogging.WriteInfoLogEntry("Method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.GetLicenseUpdateAgain: End.");
            return webCallResult;
        }


        /// <summary>
        /// 
        /// This call transfers the license container from one dongle to the other.
        /// 
        /// This is the gateway call for migration step 'transfer container to LC dongle'.
        /// 
        /// The gateway returns the license container of the Water Garden dongle and the WibuCmRaU of the Little Garden dongle (both are crypted).
        /// In case of success the method will returns a JsonPerformDongleMigration instance in the out-parameter 'performDongleMigration'. 
        /// If an error occurs the gateway returns an according UpdateProtocolErrorReason.
        /// The method ensures that the JsonPerformDongleMigration contains the base64 encoded information in decoded version.
        /// 
        /// In case of error out-parameter performDongleMigration is set to be null and need not to be managed. 
        /// Instead method returns JsonCallResult with JsonReturnType not Ok. The JsonReturnType explains what went wrong. And, 
        /// if ErrorMessage ('HTTPresponse' is ReturnCode is 0) contains the full response of the web server.
        /// </summary>
        /// <param name="contextCmDongle2">The context of the first dongle.</param>
        /// <param name="contextCmDongle3">The context of the second dongle.</param>
        /// <param name="performDongleMigration">The JSON message instance to give the result back.</param> 
        /// <returns>JsonCallResult containing detailed information.</returns>
        internal CallResult PerformDongleMigrationStep(string contextCmDongle2, string contextCmDongle3, out JsonPerformDongleMigration performDongleMigration)
        {
            SessionManagerLogging.WriteInfoLogEntry("Method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.PerformDongleMigrationStep: Start.");
            SessionManagerLogging.WriteInfoLogEntry("Specified parameters: contextCmDongle2: '" + contextCmDongle2 + "', contextCmDongle3: '" + contextCmDongle3 + "'.");

            String url = urlBase + UrlTransferContainer;
            // Both contexts are base64-encoded so binary context data fits into the form body; any
            // '+' in the result is escaped in DoWebRequest.
            contextCmDongle2 = contextCmDongle2.ToBase64String();
            contextCmDongle3 = contextCmDongle3.ToBase64String();

            String query = string.Format("cm2_context={0}&cm3_context={1}&lang=en", contextCmDongle2, contextCmDongle3);

            performDongleMigration = null;

            string response;

            CallResult webCallResult = DoWebRequest(url, query, out response, ApplicationSettings.GatewayCallLongTimeOut);

            if (webCallResult.Type != CallResultType.Ok)
                return webCallResult;

            // As in GetLicenseUpdateAgain, a failure here is only logged, and Ok is returned with
            // performDongleMigration possibly null.
            try
            {
                JavaScriptSerializer serializer = CreateJavaScriptSerializer();
                performDongleMigration = serializer.Deserialize<JsonPerformDongleMigration>(response);
                // DecodeBase64 runs only on a non-null result. The serializer returns null for a
                // JSON "null" body, and that would otherwise throw here.
                if (performDongleMigration != null)
                    performDongleMigration.DecodeBase64();
            }
            catch (Exception exc)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.PerformDongleMigrationStep while trying to serialize a JsonGatewayAccessSimulation instance. Method will return the JsonCallResult received from the DoWegRequest call.", exc);
            }

            SessionManagerLogging.WriteInfoLogEntry("Method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.PerformDongleMigrationStep: End.");
            return webCallResult;
        }


        /// <summary>
        /// Gets tickets for a given activation number. 
        /// 
        /// The return object will have a property Result that could be compared with the enums JsonGetTicketsForActivationNumberResult for different formats: 1 - List of tickets, 10 - No tickets found, 30 - Invalid activation number.
        /// Further public properties the full list of ticket query meta & payment information: activationNumber, restLicenseOperationsCount, tickets list...
        /// </summary>
        /// <param parameterName="activationNumber">The activation number is used to get the tickets from gateway.</param>
        /// <param parameterName="tickets">Instance of JsonGetTicketsForActivationNumber. The return message of method JsonGet.</param> 
        /// <returns>Report details about the result of web request (ok, error ...).</returns>
        internal CallResult GetTicketsByActivationNumber(string activationNumber, out JsonGetTicketsForActivationNumber tickets)
        {
            SessionManagerLogging.WriteInfoLogEntry("Method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.GetTicketsByActivationNumber: Start.");
            SessionManagerLogging.WriteInfoLogEntry("Specified parameter: 'activationNumber'=" + activationNumber);

            String url = urlBase + UrlGetTicketsByActivationNo;
            String query = string.Format("activationNo={0}&lang=en", activationNumber);

            tickets = null;

            string response;

            CallResult webCallResult = DoWebRequest(url, query, out response, ApplicationSettings.GatewayCallLongTimeOut);

            if (webCallResult.Type != CallResultType.Ok)
                return webCallResult;

            try
            {
                JavaScriptSerializer serializer = CreateJavaScriptSerializer();
                tickets = serializer.Deserialize<JsonGetTicketsForActivationNumber>(response);
            }
            catch (Exception exc)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.GetTicketsByActivationNumber while trying to serialize a JsonGetTicketsForActivationNumber instance. Method will return 'JsonReturnType.ResponseFormatError'", exc);
                return new CallResult(CallResultType.ResponseFormatError, "Client received a HTTP response with an unexpected format.", exc);
            }

            SessionManagerLogging.WriteInfoLogEntry("Method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.GetTicketsByActivationNumber: End.");
            return webCallResult;
        }


        /// <summary>
        /// This call confirms software key invalidation to the Gateway.
        /// This is the gateway call for the interface LicenseUpdate. It is called if
        /// no license from Water Garden could be found, but s ticket is not new. In
        /// case of success the method will return the result of the invalidation 
        /// process (see <see cref="torneTec.SessionManager.Licensing.GatewayApi.JsonConfirmWibuKeyInvalidation.Result"/> for more information). In case of 
        /// error the gateway returns an according protocol Error Reason.
        /// </summary>
        /// <param parameterName="context">The licence context.</param>
        /// <param parameterName="confirmationResult">The JSON message instance to give the result back.</param> 
        /// <returns>JsonCallResult containing detailed information.</returns>
        internal CallResult ConfirmWibuKeyInvalidation(string context, out JsonConfirmWibuKeyInvalidation confirmationResult)
        {
            SessionManagerLogging.WriteInfoLogEntry("Method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.ConfirmWibuKeyInvalidation: Start.");

            String url = urlBase + UrlConfirmWibuKeyInvalidation;

            context = context.ToBase64String();

            String query = string.Format("context={0}&lang=en", context);

            confirmationResult = null;

            string response;

            CallResult webCallResult = DoWebRequest(url, query, out response, ApplicationSettings.GatewayCallLongTimeOut);

            if (webCallResult.Type != CallResultType.Ok)
                return webCallResult;

            try
            {
                JavaScriptSerializer serializer = CreateJavaScriptSerializer();
                confirmationResult = serializer.Deserialize<JsonConfirmWibuKeyInvalidation>(response);
            }
            catch (Exception exc)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.ConfirmWibuKeyInvalidation while trying to serialize a JsonConfirmWibuKeyInvalidation instance. Method will return 'JsonReturnType.ResponseFormatError'", exc);
                return new CallResult(CallResultType.ResponseFormatError, "Client received a HTTP response with an unexpected format.", exc);
            }

            SessionManagerLogging.WriteInfoLogEntry("Method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.ConfirmWibuKeyInvalidation: End.");
            return webCallResult;
        }

        /// <summary>
        /// This call gets the tickets and the context for a new software key from Gateway.
        /// It is called if a warning flag is found in a local WibuKey. In
        /// case of success the method will return tickets and the new context. The
        /// context contains the updated license containers that are stored onto
        /// the new key. In case of
        /// error the gateway returns an according protocol Error Reason.
        /// </summary>
        /// <param name="context">The licence context.</param> 
        /// <param name="wibuKeyUpdateContext">The JSON message instance to give the result back.</param> 
        /// <returns>JsonCallResult containing detailed information.</returns>
        internal CallResult GetInvalidatedWibuKeyContext(string context, out JsonGetWibuKeyUpdateContext wibuKeyUpdateContext)
        {
            SessionManagerLogging.WriteInfoLogEntry("Method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.GetInvalidatedWibuKeyContext: Start.");


            String url = urlBase + UrlInvalidatedWibuKeyContext;

            context = context.ToBase64String();

            String query = string.Format("context={0}&lang=en", context);

            wibuKeyUpdateContext = null;

            string response;

            CallResult webCallResult = DoWebRequest(url, query, out response, ApplicationSettings.GatewayCallLongTimeOut);

            if (webCallResult.Type != CallResultType.Ok)
                return webCallResult;

            try
            {
                JavaScriptSerializer serializer = CreateJavaScriptSerializer();
                wibuKeyUpdateContext = serializer.Deserialize<JsonGetWibuKeyUpdateContext>(response);
                if (wibuKeyUpdateContext != null)
                    wibuKeyUpdateContext.DecodeBase64();
            }
            catch (Exception exc)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.GetInvalidatedWibuKeyContext while trying to serialize a JsonGetWibuKeyUpdateContext instance. Method will return 'JsonReturnType.ResponseFormatError'", exc);
                return new CallResult(CallResultType.ResponseFormatError, "Client received a HTTP response with an unexpected format.", exc);
            }

            SessionManagerLogging.WriteInfoLogEntry("Method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.GetInvalidatedWibuKeyContext: End.");
            return webCallResult;
        }


        /// <summary>
        /// This call gets the tickets and the context for a migrated legacy software key from Gateway.
        /// </summary>
        /// <param name="context">The licence context.</param> 
        /// <param name="dummyWibuKeyEntry">The JSON message instance to give the result back.</param> 
        /// <returns>JsonCallResult containing detailed information.</returns>
        internal CallResult GetDummyWibuKeyEntry(string context, out JsonGetWibuKeyUpdateContext dummyWibuKeyEntry)
        {
            SessionManagerLogging.WriteInfoLogEntry("Method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.GetDummyWibuKeyEntry: Start.");

            String url = urlBase + UrlGetDummyWibuKeyEntry;

            context = context.ToBase64String();

            String query = string.Format("context={0}&lang=en", context);

            dummyWibuKeyEntry = null;

            string response;

            CallResult webCallResult = DoWebRequest(url, query, out response, ApplicationSettings.GatewayCallLongTimeOut);

            if (webCallResult.Type != CallResultType.Ok)
                return webCallResult;

            try
            {
                JavaScriptSerializer serializer = CreateJavaScriptSerializer();
                dummyWibuKeyEntry = serializer.Deserialize<JsonGetWibuKeyUpdateContext>(response);
                if (dummyWibuKeyEntry != null)
                    dummyWibuKeyEntry.DecodeBase64();
            }
            catch (Exception exc)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.GetDummyWibuKeyEntry while trying to serialize a JsonGetWibuKeyUpdateContext instance. Method will return 'JsonReturnType.ResponseFormatError'", exc);
                return new CallResult(CallResultType.ResponseFormatError, "Client received a HTTP response with an unexpected format.", exc);
            }

            SessionManagerLogging.WriteInfoLogEntry("Method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.GetDummyWibuKeyEntry: End.");
            return webCallResult;
        }


        /// <summary>
        /// This call asks for extra information for multiple tickets. It is intended to be called from the online 
        /// license management portal. If few tickets were found locally, this call reduces the number of gateway
        /// calls to be done (e.g. for search only 1 call instead of n calls).
        /// 
        /// The return instance JsonGetTicketsInformation contains significant information contained in the three orders,
        /// values if permanent or floating are foreseen, maintenance information are foreseen, activation numbers and more.
        /// 
        /// For detailed information about return values of this call see description of JsonGetTicketInformation.
        /// 
        /// Additional return values are the Result values (50 - all ticket found, 51 - no ticket found, 52 - some ticket found, 53 - no ticket ids transferred) and, in case
        /// error appropriate ReturnCode.
        /// 
        /// </summary>
        /// <parameterName name="tickets">The tickets to get information for.</parameterName>
        /// <parameterName name="ticketInformation">The extra ticket information.</parameterName> 
        /// <returns>Report details about the result of web request (ok, error, complication ...)</returns>
        internal CallResult GetTicketInformation(List<string> tickets, out JsonGetTicketsInformation ticketInformation)
        {

            SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.");

            String url = urlBase + UrlGetInformationForTickets;
            // This body is JSON, not form fields, but it is still sent with the form-urlencoded
            // content type set in DoWebRequest. The '+' escaping there applies to it as well.
            String query = "{\"tickets\":[" + tickets.GetDoubleQuotedCommaSeparatedStrings() + "]}";

            ticketInformation = null;

            // The timeout grows with the number of tickets, with GatewayCallLongTimeOut as the
            // floor. For example, 20 tickets with 5000 ms per item give 100000 ms when the long
            // timeout is lower; a single ticket gets the long timeout.
            int iTimeOut = Math.Max(tickets.Count * ApplicationSettings.GatewayCallTimeOutPerItem, ApplicationSettings.GatewayCallLongTimeOut);


            string response;

            CallResult webCallResult = DoWebRequest(url, query, out response, iTimeOut);

            if (webCallResult.Type != CallResultType.Ok)
                return webCallResult;

            try
            {
                JavaScriptSerializer serializer = CreateJavaScriptSerializer();
                ticketInformation = serializer.Deserialize<JsonGetTicketsInformation>(response);
            }
            catch (Exception exc)
            {

                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, "An error occurred while trying to serialize a JsonGetTicketsInformation instance. Method will return 'JsonReturnType.ResponseFormatError'", exc);

                return new CallResult(CallResultType.ResponseFormatError, "Client received a HTTP response with an unexpected format.", exc);
            }

            SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.");
            return webCallResult;
        }

        /// <summary>
        /// This call asks all licenses for a given ticket. 
        /// 
        /// The return instance JsonGetTicketInformation contains significant information contained in the Ticket information,
        /// Order Information, Positions and Limitations. So information in all three orders are foreseen, values if
        /// permanent or floating are foreseen, maintenance information are foreseen, activation numbers and more.
        /// 
        /// The method will return the available information within instance JsonGetTicketInformation in the
        /// out-parameter 'ticketInformation'. In case of error the gateway returns an according UpdateProtocolErrorReason.
        /// 
        /// In case of error a corresponding JsonReturnType is returned and, and if ErrorMessage ('HTTPresponse' ReturnCode is 0) contains the full response of the web server.
        /// </summary>
        /// <parameterName name="ticket">The identifier of a license.</parameterName>
        /// <parameterName name="ticketInformation">The extra ticket information.</parameterName> 
        /// <returns>Report details about the result of web request (ok, error, complication ...)</returns>
        internal CallResult GetTicketInformation(string ticket, out JsonGetTicketInformation ticketInformation)
        {
            SessionManagerLogging.WriteInfoLogEntry("Method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.GetTicketInformation: Start.");
            SessionManagerLogging.WriteInfoLogEntry("Specified parameters: ticket: '" + ticket + "'.");

            String url = urlBase + UrlGetInformationForTicket;
            String query = string.Format("id={0}&lang=en", ticket);

            ticketInformation = null;

            string response;

            CallResult webCallResult = DoWebRequest(url, query, out response, ApplicationSettings.GatewayCallLongTimeOut);

            if (webCallResult.Type != CallResultType.Ok)
                return webCallResult;

            try
            {
                JavaScriptSerializer serializer = CreateJavaScriptSerializer();
                ticketInformation = serializer.Deserialize<JsonGetTicketInformation>(response);
            }
            catch (Exception exc)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.GetTicketInformation while trying to serialize a JsonGetTicketInformation instance. Method will return 'JsonReturnType.ResponseFormatError'", exc);
                return new CallResult(CallResultType.ResponseFormatError, "Client received a HTTP response with an unexpected format.", exc);
            }

            SessionManagerLogging.WriteInfoLogEntry("Method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.GetTicketInformation: End.");
            return webCallResult;
        }

        /// <summary>
        /// This call asks all licenses for a given ticket. 
        /// 
        /// This is the gateway call for the interface LicenseGet and in addition a JSON message for the interface LicenseReactivate. 
        /// 
        /// The method will return the license information within instance JsonGetLicenses in the out-parameter 'getLicenses'. 
        /// See the description of JsonGetLicenses for more details. The licences itself are contained in ListOfModules. 
        /// In case of error the gateway returns an according GetProtocolErrorReason and 'getLicenses' does not need to been managed.
        /// The method ensures that the JsonGetLicenses have the base64 encoded information already decoded.
        /// In case of error JsonReturnType other than 'Ok' is returned. And, if ErrorMessage ('HTTPresponse' ReturnCode is 0) contains the full response of the web server.
        /// </summary>
        /// <param name="tickets">The identifier of a license.</param>
        /// <param name="firmCode">The firm code of a WibuKey.</param>
        /// <param name="context">The context of the WibuKey. Transferred in base64 encoding.</param>
        /// <param name="ticketLicenseIds">License-ids that should be confirmed. If empty all licenses are confirmed.</param>
        /// <param name="actId">The activation-id to be used, also in case this is a reativation-act. In this case the value will be the old value ActId of the Reactivation.</param>
        /// <param name="isReactivation">For regular activations set this to false, for reactivations to true.</param>
        /// <parameterName name="getLicenses">The structure were all the licenses are stored in on success.</parameterName> 
        /// <returns>JsonCallResult containing detailed information.</returns>
        internal CallResult GetLicenses(string tickets, uint firmCode, string context, string ticketLicenseIds, string actId, bool isReactivation, out JsonGetLicenses getLicenses)
        {
            SessionManagerLogging.WriteInfoLogEntry("Method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.GetLicenses: Start.");
            SessionManagerLogging.WriteInfoLogEntry(string.Format("Specified parameters: tickets: '{0}', ticketLicenseIds: '{1}', actId: '{2}', isReactivation: '{3}'.", tickets, ticketLicenseIds, actId, isReactivation));

            string url = urlBase + UrlGetLicenses;
            string query;

            // The same endpoint as ReturnLicenses serves both; lcaction decides between get,
            // reactivate and deactivate.
            string lcAction = isReactivation ? "reactivate" : "get";

            context = context.ToBase64String();

            // The format indexes are out of order: {5} is lcAction and {4} is actId, matching the
            // argument order. cmserial is always sent empty for get and reactivate.
            query = string.Format("id={0}&firmcode={1}&context={2}&ticketlicenseids={3}&lang=en&lcaction={5}&cmactid={4}&cmserial=", tickets, firmCode, context, ticketLicenseIds, actId, lcAction);

            getLicenses = null;

            // each ticket should get at least timeOut based on user setting, divided by items count because CheckLicenses can be triggered in groups. 
            int timeOut = Math.Max(tickets.Split(new[] { ';' }).Length * ApplicationSettings.GatewayCallTimeOutPerItem, ApplicationSettings.GatewayCallLongTimeOut);

            string response;

            CallResult webCallResult = DoWebRequest(url, query, out response, timeOut);

            if (webCallResult.Type != CallResultType.Ok)
                return webCallResult;

            // in this place there is a valid response string containing a JSON message. The request was successful. Get the
            // message by deserializing the response string.
            try
            {
                JavaScriptSerializer serializer = CreateJavaScriptSerializer();
                getLicenses = serializer.Deserialize<JsonGetLicenses>(response);

                if (getLicenses != null)
                    getLicenses.DecodeBase64();

            }
            catch (Exception exc)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.GetLicenses while trying to serialize a JsonGetLicenses instance. Method will return 'JsonReturnType.ResponseFormatError'", exc);

                return new CallResult(CallResultType.ResponseFormatError, "Client received a HTTP response with an unexpected format.", exc);
            }

            SessionManagerLogging.WriteInfoLogEntry("Method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.GetLicenses: End.");

            return webCallResult;
        }
        /// <summary>
        /// This call returns licenses on a Multi-Scope to the Gateway server. 
        /// 
        /// The method will return the license information within instance JsonReturnLicenses in the out-parameter 'returnLicenses'. 
        /// In case of error the gateway returns an according GetProtocolErrorReason and 'returnLicenses' does not need to been managed.
        /// </summary>
        /// <param name="tickets">A string containing the semicolon-separated identifiers of the license tickets.</param>
        /// <param name="firmCode">The firm code of the software key.</param>
        /// <param name="context">The context of the WibuKey. Transferred in base64 encoding.</param>
        /// <param name="ticketLicenseIds">License-ids that should be confirmed. If empty all licenses are confirmed.</param>
        /// <param name="serial">The serial of the software key.</param>
        /// <param parameterName="returnLicenses">The structure were results are stored in on success.</param> 
        /// <returns>JsonCallResult containing detailed information.</returns>
        internal CallResult ReturnLicenses(string tickets, uint firmCode, string context, string ticketLicenseIds, string serial, string actId, out JsonReturnLicenses returnLicenses)
        {
            SessionManagerLogging.WriteInfoLogEntry("Method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.ReturnLicenses: Start.");
            SessionManagerLogging.WriteInfoLogEntry(string.Format("Specified parameters: tickets: '{0}', firmCode: '{1}', ticketLicenseIds: '{2}', serial: '{3}', actId: '{4}'.", tickets, firmCode, ticketLicenseIds, serial, actId));

            string url = urlBase + UrlReturnLicenses;

            context = context.ToBase64String();

            // For deactivation cmactid is always empty and the serial is sent in its place.
            string query = string.Format("id={0}&firmcode={1}&context={2}&ticketlicenseids={3}&lang=en&lcaction=deactivate&cmactid=&cmserial={4}", tickets, firmCode, context, ticketLicenseIds, serial);



            returnLicenses = null;

            // each ticket should get at least timeOut based on user setting, divided by items count because CheckLicenses can be triggered in groups. 
            int iTimeOut = Math.Max(tickets.Split(new[] { ';' }).Length * ApplicationSettings.GatewayCallTimeOutPerItem, ApplicationSettings.GatewayCallLongTimeOut);


            string response;

            CallResult webCallResult = DoWebRequest(url, query, out response, iTimeOut);

            if (webCallResult.Type != CallResultType.Ok)
                return webCallResult;

            // in this place there is a valid response string containing a JSON message. The request was successful. Get the
            // message by deserializing the response string.
            try
            {

                JavaScriptSerializer serializer = CreateJavaScriptSerializer();
                returnLicenses = serializer.Deserialize<JsonReturnLicenses>(response);
                if (returnLicenses != null)
                    returnLicenses.DecodeBase64();

            }
            catch (Exception exc)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.ReturnLicenses while trying to serialize a JsonGetLicenses instance. Method will return 'JsonReturnType.ResponseFormatError'", exc);

                return new CallResult(CallResultType.ResponseFormatError, "Client received a HTTP response with an unexpected format.", exc);
            }

            SessionManagerLogging.WriteInfoLogEntry("Method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.ReturnLicenses: End.");

            return webCallResult;
        }


        /// <summary>
        /// This call confirms licenses on a Multi-Scope to the Gateway server. 
        /// 
        /// This is the gateway call for the interface LicenseUpdate.
        /// In case of success the method will return the license information within instance JsonConfirmLicenseUpdate in the out-parameter 'confirmLicenseUpdate'. 
        /// 
        /// See the description of JsonConfirmLicenseUpdate for more details. 
        /// In case of error the gateway returns an according GetProtocolErrorReason and 'confirmLicenseUpdate' does not need to been managed.
        /// 
        /// In case of error JsonReturnType other than 'Ok' is returned and, and if ErrorMessage ('HTTPresponse' ReturnCode is 0) contains the full response of the web server.
        /// </summary>
        /// <param name="context">The context of the WibuKey. Transferred in base64 encoding.</param>
        /// <param name="ticketLicenseIds">License-ids that should be confirmed. If empty all licenses are confirmed.</param>
        /// <param name="confirmLicenseUpdate">The structure were results are stored in on success.</param>     
        internal CallResult ConfirmLicenseUpdate(string context, string ticketLicenseIds, out JsonConfirmLicenseUpdate confirmLicenseUpdate)
        {
            SessionManagerLogging.WriteInfoLogEntry("Method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.ConfirmLicenseUpdate: Start.");
            SessionManagerLogging.WriteInfoLogEntry("Specified parameters: tickets: ticketLicenseIds: '" + ticketLicenseIds + "'.");

            string url = urlBase + UrlConfirmLicenseUpdate;
            context = context.ToBase64String();

            string query = string.Format("context={0}&ticketlicenseids={1}&lang=en", context, ticketLicenseIds);

            confirmLicenseUpdate = null;

            string response;

            CallResult webCallResult = DoWebRequest(url, query, out response, ApplicationSettings.GatewayCallLongTimeOut);

            if (webCallResult.Type != CallResultType.Ok)
                return webCallResult;

            // in this place there is a valid response string containing a JSON message. The request was successful. Get the
            // message by deserializing the response string.
            try
            {
                JavaScriptSerializer serializer = CreateJavaScriptSerializer();
                confirmLicenseUpdate = serializer.Deserialize<JsonConfirmLicenseUpdate>(response);
            }
            catch (Exception exc)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.ConfirmLicenseUpdate while trying to serialize a JsonConfirmLicenseUpdate instance. Method will return 'JsonReturnType.JsonReturnLicenses'", exc);

                return new CallResult(CallResultType.ResponseFormatError, "Client received a HTTP response with an unexpected format.", exc);
            }

            SessionManagerLogging.WriteInfoLogEntry("Method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.ConfirmLicenseUpdate: End.");

            return webCallResult;
        }


        /// <summary>
        /// This call gets the current service status (StatusCode) of the gateway server and of all gateways (if node available).
        /// In case of success the method will returns a JsonGetServiceStatus instance in the out-parameter 'getServiceStatus'. See the description of JsonGetServiceStatus for 
        /// more details. If an error occurs the gateway returns an according UpdateProtocolErrorReason.
        /// 
        /// In case of error out-parameter 'getServiceStatus' is set to be null as well and need not to be managed. Instead method returns JsonCallResult with JsonReturnType not Ok. The JsonReturnType explains what
        /// went wrong. And, if ErrorMessage ('HTTPresponse' is ReturnCode is 0) contains the full response of the web server.
        /// </summary>
        /// <param name="getServiceStatus">The structure were the service status is stored in on success.</param> 
        /// <returns>Report details about the result of web request (ok, error, complication ...)</returns>
        internal CallResult GetServiceStatus(out JsonGetServiceStatus getServiceStatus)
        {
            SessionManagerLogging.WriteInfoLogEntry("Method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.GetServiceStatus: Start.");

            string url = urlBase + UrlGetServiceStatus;
            // The empty query gives a POST with a zero-length body.
            string query = string.Empty;

            getServiceStatus = null;

            // GetServiceStatus is intended to have users getting no penalty so a shorter timeout than the other gateway calls is used.
            string response;

            // The short timeout keeps a status check from blocking the user as long as a license
            // call would.
            CallResult webCallResult = DoWebRequest(url, query, out response, ApplicationSettings.GatewayCallShortTimeOut);

            if (webCallResult.Type != CallResultType.Ok)
                return webCallResult;

            try
            {
                JavaScriptSerializer serializer = CreateJavaScriptSerializer();
                getServiceStatus = serializer.Deserialize<JsonGetServiceStatus>(response);
            }
            catch (Exception exc)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.GetServiceStatus. Method will return 'JsonReturnType.ResponseFormatError'", exc);

                return new CallResult(CallResultType.ResponseFormatError, "Client received a HTTP response with an unexpected format.", exc);
            }

            SessionManagerLogging.WriteInfoLogEntry("Method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.GetServiceStatus: End.");

            return webCallResult;
        }
        /// <summary>
        /// This call gets the invalidation status by context from torneTec license gateway server. 
        /// There are four types of InvalidationStatus: Invalidated, ForciblyInvalidated,Prohibited,Inconsistent. Please see enum InvalidationStatus for details.
        /// </summary> 
        /// <param name="context">The context for requesting.</param> 
        /// <param name="jsonGetInvalidationStatus">JsonGetInvalidationStatus being returned.</param> 
        /// <returns>JsonCallResult containing detailed information.</returns>
        internal CallResult GetInvalidationStatus(string context, out JsonGetInvalidationStatus jsonGetInvalidationStatus)
        {
            SessionManagerLogging.WriteInfoLogEntry("Method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.GetInvalidationStatus: Start.");

            String url = urlBase + UrlGetInvalidationStatus;

            context = context.ToBase64String();

            String query = string.Format("context={0}&lang=en", context);

            jsonGetInvalidationStatus = null;

            string response;

            CallResult webCallResult = DoWebRequest(url, query, out response, ApplicationSettings.GatewayCallLongTimeOut);

            if (webCallResult.Type != CallResultType.Ok)
                return webCallResult;

            // The raw response is logged only for this call, before deserialization.
            SessionManagerLogging.WriteInfoLogEntry("Method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.GetInvalidationStatus. The received response was '" + response + "'.");

            try
            {
                JavaScriptSerializer serializer = CreateJavaScriptSerializer();
                jsonGetInvalidationStatus = serializer.Deserialize<JsonGetInvalidationStatus>(response);
            }
            catch (Exception exc)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.GetInvalidationStatus. Method will return 'JsonReturnType.ResponseFormatError'", exc);
                return new CallResult(CallResultType.ResponseFormatError, "Client received a HTTP response with an unexpected format.", exc);
            }

            SessionManagerLogging.WriteInfoLogEntry("Method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.GetInvalidationStatus: End.");
            return webCallResult;
        }

        /// <summary>
        /// This call asks all licenses on a Multi-Scope. It returns constraints and possible reasons for third-party constraints.
        /// For detailed information about return values of this call see description of JsonGetConstraintInformation.
        /// 
        /// In case of success the method will return the available ticket
        /// information within instance JsonGetConstraintInformation in the out-parameter 'getLicenseConstraintInformation'.
        /// 
        /// In case of error the method returns a non Ok JsonReturnType.
        /// And, if ErrorMessage ('HTTPresponse' is ReturnCode is 0) contains the full response of the web server.
        /// </summary>
        /// <param name="ticket">The identifier of a license.</param>
        /// <param name="ticketLicenseIds">License-ids that should be confirmed. If empty all licenses are confirmed.</param> 
        /// <param name="getLicenseConstraintInformation">The structure were all the licenses are stored in on success.</param> 
        /// <returns>JsonCallResult containing detailed information.</returns>
        internal CallResult GetConstraintInformation(string ticket, string ticketLicenseIds, out JsonGetConstraintInformation getLicenseConstraintInformation)
        {
            SessionManagerLogging.WriteInfoLogEntry("Method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.GetLicenseConstraintInformation: Start.");
            SessionManagerLogging.WriteInfoLogEntry("Specified parameters: ticket: '" + ticket + "', ticketLicenseIds: '" + ticketLicenseIds + "'.");

            String url = urlBase + UrlGetConstraintInformation;
            String query = string.Format("id={0}&ticketlicenseids={1}&lang=en", ticket, ticketLicenseIds);

            getLicenseConstraintInformation = null;

            string response;

            CallResult webCallResult = DoWebRequest(url, query, out response, ApplicationSettings.GatewayCallLongTimeOut);

            if (webCallResult.Type != CallResultType.Ok)
                return webCallResult;

            try
            {
                JavaScriptSerializer serializer = CreateJavaScriptSerializer();
                getLicenseConstraintInformation = serializer.Deserialize<JsonGetConstraintInformation>(response);
            }
            catch (Exception exc)
            {

                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.GetLicenseConstraintInformation while trying to serialize a JsonGetLicenseConstraintInformation instance. Method will return 'JsonReturnType.ResponseFormatError'", exc);

                return new CallResult(CallResultType.ResponseFormatError, "Client received a HTTP response with an unexpected format.", exc);
            }

            SessionManagerLogging.WriteInfoLogEntry("Method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.GetLicenseConstraintInformation: End.");
            return webCallResult;
        }

        /// <summary>
        /// This call gets the tickets that are relevant for a given context.
        /// </summary>
        /// <param name="context">The context of the WibuKey.</param>
        /// <param name="jsonGetTicketsByContext">The structure were the tickets are stored in on success.</param> 
        /// <returns>JsonCallResult containing detailed information.</returns>
        internal CallResult GetRelevantTickets(string context, out JsonGetTicketsByContext jsonGetTicketsByContext)
        {
            SessionManagerLogging.WriteInfoLogEntry("Method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.GetRelevantTickets: Start.");


            string url = urlBase + UrlGetTicketsByContext;

            context = context.ToBase64String();

            string query = string.Format("context={0}&lang=en", context);

            jsonGetTicketsByContext = null;

            string response;

            CallResult webCallResult = DoWebRequest(url, query, out response, ApplicationSettings.GatewayCallLongTimeOut);

            if (webCallResult.Type != CallResultType.Ok)
                return webCallResult;

            try
            {
                JavaScriptSerializer serializer = CreateJavaScriptSerializer();
                jsonGetTicketsByContext = serializer.Deserialize<JsonGetTicketsByContext>(response);
            }
            catch (Exception exc)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.GetInvalidationStatus. Method will return 'JsonReturnType.ResponseFormatError'", exc);

                return new CallResult(CallResultType.ResponseFormatError, "Client received a HTTP response with an unexpected format.", exc);
            }

            SessionManagerLogging.WriteInfoLogEntry("Method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.GetRelevantTickets: End.");
            return webCallResult;
        }


        /// <summary>
        /// This call gets the ids_dspacecmactticketno and cmactid for a given context. It is intended for 
        /// reportings if user manually initiated an update process to get a good valued table.
        /// 
        /// In case of evaluation errors the method returns JsonCallResult with appropriate JsonReturnType. The JsonReturnType explains what
        /// went wrong. And, if ErrorMessage ('HTTPresponse' is ReturnCode is 0) contains the full response of the web server.
        /// </summary>
        /// <param name="context">The context of the WibuKey.</param> 
        /// <param name="jsonGetTicketForIdTornetec">The structure were all the licenses are stored in on success.</param> 
        /// <returns>JsonCallResult containing detailed information.</returns>
        internal CallResult GetTicketForIdTornetec(string context, out JsonGetTicketForIdTornetec jsonGetTicketForIdTornetec)
        {
            SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.");
            string url = urlBase + UrlGetIdTornetecCmActTicketNo;

            context = context.ToBase64String();

            string query = string.Format("context={0}&lang=en", context);

            jsonGetTicketForIdTornetec = null;

            string response;

            CallResult webCallResult = DoWebRequest(url, query, out response, ApplicationSettings.GatewayCallLongTimeOut);

            if (webCallResult.Type != CallResultType.Ok)
                return webCallResult;

            try
            {
                JavaScriptSerializer serializer = CreateJavaScriptSerializer();
                jsonGetTicketForIdTornetec = serializer.Deserialize<JsonGetTicketForIdTornetec>(response);
            }
            catch (Exception exc)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, "Client received a HTTP response with an unexpected format. Method will return 'JsonReturnType.ResponseFormatError'", exc);
                return new CallResult(CallResultType.ResponseFormatError, "Client received a HTTP response with an unexpected format.", exc);
            }

            SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.");
            return webCallResult;
        }


        /// <summary>
        /// This call gets the context information for a given context. It is intended to get user and system data as well as general stats.
        /// The result is a <see cref="JsonGetContextInformation"/> object called contextInformation.
        /// </summary>
        /// <param name="context">The context of the WibuKey.</param> 
        /// <param name="contextInformation">The structure were all the information is stored in on success.</param> 
        /// <returns>JsonCallResult containing detailed information.</returns>
        internal CallResult GetContextInformation(string context, out JsonGetContextInformation contextInformation)
        {
            SessionManagerLogging.WriteInfoLogEntry("Method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.GetContextInformation: Start.");
            string url = urlBase + UrlGetContextInformation;

            context = context.ToBase64String();

            string query = string.Format("context={0}&lang=en", context);

            contextInformation = null;

            string response;

            CallResult webCallResult = DoWebRequest(url, query, out response, ApplicationSettings.GatewayCallLongTimeOut);

            if (webCallResult.Type != CallResultType.Ok)
                return webCallResult;

            try
            {
                JavaScriptSerializer serializer = CreateJavaScriptSerializer();
                contextInformation = serializer.Deserialize<JsonGetContextInformation>(response);
            }
            catch (Exception exc)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "Method will return 'JsonReturnType.ResponseFormatError'", exc);
                return new CallResult(CallResultType.ResponseFormatError, "Client received a HTTP response with an unexpected format.", exc);
            }

            SessionManagerLogging.WriteInfoLogEntry("Method torneTec.SessionManager.Licensing.GatewayApi.JsonCall.GetContextInformation: End.");
            return webCallResult;
        }

        /// <summary>
        /// This call migrates the license container of a dongle to the universal firm code. Both contexts are sent to the gateway,
        /// which returns the migration information.
        /// </summary>
        /// <param name="contextNonUfc">The context of the dongle with the license container.</param> 
        /// <param name="contextUfc">The context of the new UFC dongle.</param> 
        /// <param name="migrationInformation">The structure were the migration information is stored in.</param> 
        /// <returns>JsonCallResult containing detailed information.</returns>
        internal CallResult MigrateToUfc(string contextNonUfc, string contextUfc, out JsonMigrateToUniversalFirmCode migrationInformation)
        {
            SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.");
            string url = urlBase + UrlMigrateToUniversalFirmCode;

            contextNonUfc = contextNonUfc.ToBase64String();
            contextUfc = contextUfc.ToBase64String();

            string query = string.Format("oldFirmCodeContext={0}&newFirmCodeContext={1}&lang=en", contextNonUfc, contextUfc);

            migrationInformation = null;

            string response;

            CallResult webCallResult = DoWebRequest(url, query, out response, ApplicationSettings.GatewayCallLongTimeOut);

            if (webCallResult.Type != CallResultType.Ok)
                return webCallResult;

            try
            {
                JavaScriptSerializer serializer = CreateJavaScriptSerializer();
                migrationInformation = serializer.Deserialize<JsonMigrateToUniversalFirmCode>(response);
            }
            catch (Exception exc)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "Method will return 'JsonReturnType.ResponseFormatError'", exc);
                return new CallResult(CallResultType.ResponseFormatError, "Client received a HTTP response with an unexpected format.", exc);
            }

            SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.");
            return webCallResult;
        }

        /// <summary>
        /// This call gets availability information about legacy versions of products with given productCodes and targetRelease. 
        /// The method will return the information within instance JsonGetLegacyInstallationFiles in the out-parameter 'legacyInstallationFiles'. 
        /// 
        /// In case of error out-parameter 'legacyInstallationFiles' is set to be null as well and need not to be managed. 
        /// Instead method returns JsonCallResult with JsonReturnType not Ok. The JsonReturnType explains what
        /// went wrong. And, if ErrorMessage ('HTTPresponse' is ReturnCode is 0) contains the full response of the web server.
        /// </summary>
        /// <param name="productCodes">The product codes to get information for.</param>
        /// <param name="targetRelease">The version, release and revision of the new legacy tool.</param>  
        /// <param name="legacyInstallationFiles">The structure were all the information is stored in on success.</param> 
        /// <returns>Report details about the result of web request (ok, error, complication ...)</returns>
        internal CallResult GetLegacyInstallationFiles(List<uint> productCodes, string targetRelease, out JsonGetLegacyInstallationFiles legacyInstallationFiles)
        {
            SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.");

            string url = urlBase + UrlGetLegacyFiles;
            // As with the ticket list, the JSON body goes through DoWebRequest with a form content
            // type. targetRelease is inserted between quotes as it stands.
            string query = "{\"productCodes\":[" + productCodes.GetCommaSeparatedValues() + "], \"targetRelease\":\"" + targetRelease + "\"}";

            legacyInstallationFiles = null;

            CallResult webCallResult = DoWebRequest(url, query, out string response, ApplicationSettings.GatewayCallLongTimeOut);

            if (webCallResult.Type != CallResultType.Ok)
            {
                // Unlike the other calls, this one logs a failed result before returning it.
                SessionManagerLogging.WriteErrorLogEntry(GetType(), CallResult.GenerateMessageString(webCallResult));
                return webCallResult;
            }

            try
            {
                JavaScriptSerializer serializer = CreateJavaScriptSerializer();
                legacyInstallationFiles = serializer.Deserialize<JsonGetLegacyInstallationFiles>(response);
                // Null-conditional call: a JSON "null" response leaves the out parameter null
                // without throwing.
                legacyInstallationFiles?.DecodeBase64();

            }
            catch (Exception exc)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, "An error occurred while trying to serialize a JsonGetLegacyInstallationFiles instance. Method will return 'JsonReturnType.ResponseFormatError'", exc);
                return new CallResult(CallResultType.ResponseFormatError, "Client received a HTTP response with an unexpected format.", exc);
            }

            SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.");
            return webCallResult;
        }
    }
}
