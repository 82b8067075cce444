using System;
using System.Collections.Generic;
using System.Diagnostics;
using torneTec.Common.Help.HelpAbsLayerHelper.Logging;

namespace torneTec.Common.Help
{
    /// <summary>
    /// The help desk access of one product: each call becomes a help request address such as
    /// <c>dshelpdesk://user@machine/Open?Caller=Product&amp;ProductVersionMajor=1&amp;...</c>, which
    /// is handed to the Receiver as its only argument.
    /// </summary>
    public class HelpDeskSender : IHelpDesk
    {
        public HelpDeskSender(ILogger logger, string pathToReceiver, string productName, uint majorVersion, uint minorVersion, string machineName, string userName)
        {
            this.Logger = logger;
            this.PathToReceiver = pathToReceiver;
            this.ProductName = productName;
            this.MajorVersion = majorVersion;
            this.MinorVersion = minorVersion;
            this.MachineName = machineName;
            this.UserName = userName;
        }

        private ILogger Logger { get; }

        private string PathToReceiver { get; }

        private string ProductName { get; }

        private uint MajorVersion { get; }

        private uint MinorVersion { get; }

        private string MachineName { get; }

        private string UserName { get; }

        public void Open()
        {
            this.Send(CommandNames.Open);
        }

        public void Open(string domain)
        {
            this.Send(CommandNames.Open, ParameterNames.Domain, domain);
        }

        public void Open(string domain, string context)
        {
            this.Send(CommandNames.Open, ParameterNames.Domain, domain, ParameterNames.Context, context);
        }

        public void Open(string domain, string context, bool showNavigator)
        {
            this.Send(CommandNames.Open, ParameterNames.Domain, domain, ParameterNames.Context, context,
                ParameterNames.ShowNavigator, showNavigator.ToString().ToLower());
        }

        public void Search()
        {
            this.Send(CommandNames.Search);
        }

        public void Search(string domain)
        {
            this.Send(CommandNames.Search, ParameterNames.Domain, domain);
        }

        public void Search(string domain, string searchText)
        {
            this.Send(CommandNames.Search, ParameterNames.Domain, domain, ParameterNames.SearchText, searchText);
        }

        public void OpenMedia(string domain)
        {
            this.Send(CommandNames.OpenMedia, ParameterNames.Domain, domain);
        }

        public void Close()
        {
            this.Send(CommandNames.Close);
        }

        /// <summary>
        /// Builds the address of a command; the parameters come as name and value pairs, and the
        /// caller and its version always lead them.
        /// </summary>
        public string BuildUri(string command, params string[] parameters)
        {
            var query = new List<string>
            {
                ParameterNames.Caller + "=" + Escape(this.ProductName),
                ParameterNames.ProductVersionMajor + "=" + this.MajorVersion,
                ParameterNames.ProductVersionMinor + "=" + this.MinorVersion,
            };

            for (int i = 0; i + 1 < parameters.Length; i += 2)
            {
                query.Add(parameters[i] + "=" + Escape(parameters[i + 1] ?? string.Empty));
            }

            return ParameterNames.UriScheme + "://" + Uri.EscapeDataString(this.UserName) + "@" + this.MachineName + "/" + command + "?" + string.Join("&", query);
        }

        /// <summary>
        /// The Handler unescapes the whole address before it splits the query, and each value once
        /// more, so values are escaped twice: "a&amp;b" travels as "a%2526b".
        /// </summary>
        private static string Escape(string value)
        {
            return Uri.EscapeDataString(Uri.EscapeDataString(value));
        }

        private void Send(string command, params string[] parameters)
        {
            try
            {
                string uri = this.BuildUri(command, parameters);
                this.Logger.Log("send to Receiver: " + uri);
                Process.Start(new ProcessStartInfo(this.PathToReceiver, "\"" + uri + "\"") { UseShellExecute = false });
            }
            catch (Exception exception)
            {
                this.Logger.Log(exception, MessageType.Error);
            }
        }
    }
}
