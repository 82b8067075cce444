/*
 * Turns a request string into fields on a caller-supplied ICommand and reports whether it could be
 * read as a URI. The whole string is unescaped and parsed as a Uri; user info and host become
 * AccessIdentifier and Server, path segments pick the CommandType, and recognised query keys fill
 * the remaining fields. A value that is empty or contains a comma is rejected, which nulls that
 * field and logs at OptionalInformation. The command is changed in place, so absent keys leave
 * fields as they were and writes made before an exception stay.
 */
namespace torneTec.Common.Help.HelpAbsLayerHandler
{
  using System;
  using System.Collections.Specialized;
  using System.Linq;
  using System.Web;

  using torneTec.Common.Help.HelpAbsLayerHandler.Interfaces;
  using torneTec.Common.Help.HelpAbsLayerHelper;
  using torneTec.Common.Help.HelpAbsLayerHelper.Logging;

  public class ProtocolParser : IProtocolParser
  {
    public ProtocolParser(ILogger logger)
    {
      this.Logger = logger;
    }

    #region Properties

    private ILogger Logger { get; }

    #endregion

    public bool Parse(string protocol, ICommand command)
    {
      // Alias only: every write below lands on the caller's command object.
      ICommand localCommand = command;
      // Stays false unless the string becomes a Uri and the whole query loop runs without
      // throwing.
      bool result = false;

      try
      {
        // Decodes the whole string once; query values are decoded again by ParseQueryString and by
        // the per-value UnescapeDataString, so %2541 becomes %41 here and A after
        // ParseQueryString.
        protocol = Uri.UnescapeDataString(protocol);

        // RelativeOrAbsolute lets relative strings through; reading UserInfo or Host on a relative
        // Uri throws InvalidOperationException, which the catch logs before returning false.
        if (Uri.TryCreate(protocol, UriKind.RelativeOrAbsolute, out Uri uri))
        {
          localCommand.AccessIdentifier = uri.UserInfo;
          localCommand.Server = uri.Host;
          bool localCommandTypeSet = false;
          // Segments keep their trailing slash, and the length filter skips the root "/"; /Open
          // yields "Open", which matches, while /Open/ yields "Open/", which matches no case and
          // leaves CommandType unchanged.
          foreach (string segment in uri.Segments.Where(segment => segment.Length > 1))
          {
            // The first Open, Search or OpenMedia segment sets the type and the flag; after that
            // any further segment replaces the type with Close.
            if (!localCommandTypeSet)
            {
              switch (segment)
              {
                case "Open":
                  localCommand.CommandType = CommandType.Open;
                  localCommandTypeSet = true;
                  continue;
                case "Search":
                  localCommand.CommandType = CommandType.Search;
                  localCommandTypeSet = true;
                  continue;
                case "OpenMedia":
                  localCommand.CommandType = CommandType.OpenMedia;
                  localCommandTypeSet = true;
                  continue;
                // Close leaves the flag unset, so a later Open, Search or OpenMedia segment can
                // still replace it.
                case "Close":
                  localCommand.CommandType = CommandType.Close;
                  continue;
              }
            }
            else
            {
              localCommand.CommandType = CommandType.Close;
            }
          }

          // The switch below compares keys case-sensitively, so caller=X matches no case; repeated
          // keys come back comma-joined from Get, e.g. Domain=A&Domain=B gives A,B, which the
          // comma checks reject.
          NameValueCollection queries = HttpUtility.ParseQueryString(uri.Query);

          foreach (string query in queries.AllKeys)
          {
            switch (query)
            {
              case "Caller":
                var valueCaller = Uri.UnescapeDataString(queries.Get("Caller"));

                // Only Caller is reset to null here; ProductName and ProductUniqueId keep any
                // earlier values despite the three log lines.
                if (string.IsNullOrEmpty(valueCaller) || valueCaller.Contains(','))
                {
                  localCommand.Caller = null;
                  this.Logger.Log("Unable to parse 'Caller' from: " + uri, MessageType.OptionalInformation);
                  this.Logger.Log("Unable to parse 'ProductName' from: " + uri, MessageType.OptionalInformation);
                  this.Logger.Log("Unable to parse 'ProductUniqueId' from: " + uri, MessageType.OptionalInformation);
                }
                else
                {
                  // One value fills all three fields, e.g. Caller=Demo sets Caller, ProductName
                  // and ProductUniqueId to Demo.
                  localCommand.Caller = valueCaller;
                  localCommand.ProductName = valueCaller;
                  localCommand.ProductUniqueId = valueCaller;
                }

                continue;
              case "ProductVersionMajor":
                // Stored as text without a numeric check, so ProductVersionMajor=abc is accepted
                // as abc.
                var valueProductVersionMajor =
                  Uri.UnescapeDataString(queries.Get("ProductVersionMajor"));

                if (string.IsNullOrEmpty(valueProductVersionMajor) || valueProductVersionMajor.Contains(','))
                {
                  localCommand.ProductVersionMajor = null;
                  this.Logger.Log(
                    "Unable to parse 'ProductVersionMajor' from: " + uri,
                    MessageType.OptionalInformation);
                }
                else
                {
                  localCommand.ProductVersionMajor = valueProductVersionMajor;
                }

                continue;
              case "ProductVersionMinor":
                var valueProductVersionMinor =
                  Uri.UnescapeDataString(queries.Get("ProductVersionMinor"));

                if (string.IsNullOrEmpty(valueProductVersionMinor) || valueProductVersionMinor.Contains(','))
                {
                  localCommand.ProductVersionMinor = null;
                  this.Logger.Log(
                    "Unable to parse 'ProductVersionMinor' from: " + uri,
                    MessageType.OptionalInformation);
                }
                else
                {
                  localCommand.ProductVersionMinor = valueProductVersionMinor;
                }

                continue;
              case "Domain":
                var valueDomain = Uri.UnescapeDataString(queries.Get("Domain"));

                if (string.IsNullOrEmpty(valueDomain) || valueDomain.Contains(','))
                {
                  localCommand.Domain = null;
                  this.Logger.Log("Unable to parse 'Domain' from: " + uri, MessageType.OptionalInformation);
                }
                else
                {
                  localCommand.Domain = valueDomain;
                }

                continue;
              case "Context":
                var valueContext = Uri.UnescapeDataString(queries.Get("Context"));

                if (string.IsNullOrEmpty(valueContext) || valueContext.Contains(','))
                {
                  localCommand.Context = null;
                  this.Logger.Log("Unable to parse 'Context' from: " + uri, MessageType.OptionalInformation);
                }
                else
                {
                  localCommand.Context = valueContext;
                }

                continue;
              case "ShowNavigator":
                var valueShowNavigator = Uri.UnescapeDataString(queries.Get("ShowNavigator"));

                if (string.IsNullOrEmpty(valueShowNavigator) || valueShowNavigator.Contains(','))
                {
                  localCommand.ShowNavigator = null;
                  this.Logger.Log(
                    "Unable to parse 'ShowNavigator' from: " + uri,
                    MessageType.OptionalInformation);
                }
                else
                {
                  // bool.TryParse ignores case and surrounding spaces, so True parses, while 1 or
                  // yes set null and log the same message.
                  if (bool.TryParse(valueShowNavigator, out bool showNavigator))
                  {
                    localCommand.ShowNavigator = showNavigator;
                  }
                  else
                  {
                    localCommand.ShowNavigator = null;
                    this.Logger.Log(
                      "Unable to parse 'ShowNavigator' from: " + uri,
                      MessageType.OptionalInformation);
                  }
                }

                continue;
              case "SearchText":
                var valueSearchText = Uri.UnescapeDataString(queries.Get("SearchText"));

                // The comma rule applies to free text too: SearchText=a,b sets SearchText to null.
                if (string.IsNullOrEmpty(valueSearchText) || valueSearchText.Contains(','))
                {
                  localCommand.SearchText = null;
                  this.Logger.Log("Unable to parse 'SearchText' from: " + uri, MessageType.OptionalInformation);
                }
                else
                {
                  localCommand.SearchText = valueSearchText;
                }

                continue;
              case "Scope":
                var valueScope = Uri.UnescapeDataString(queries.Get("Scope"));

                if (string.IsNullOrEmpty(valueScope) || valueScope.Contains(','))
                {
                  localCommand.Scope = null;
                  this.Logger.Log("Unable to parse 'Scope' from: " + uri, MessageType.OptionalInformation);
                }
                else
                {
                  localCommand.Scope = valueScope;
                }

                continue;
              case "Type":
                var valueType = Uri.UnescapeDataString(queries.Get("Type"));

                if (string.IsNullOrEmpty(valueType) || valueType.Contains(','))
                {
                  localCommand.Type = null;
                  this.Logger.Log("Unable to parse 'Type' from: " + uri, MessageType.OptionalInformation);
                }
                else
                {
                  localCommand.Type = valueType;
                }

                continue;
            }
          }

          // Reported as success even when every query value was rejected or unknown; rejected
          // fields are only logged.
          result = true;
        }
        else
        {
          this.Logger.Log("Unable to create uri from command " + uri, MessageType.OptionalInformation);
        }
      }
      catch (Exception exception)
      {
        // Fields written before the exception stay on the command, and result remains false.
        this.Logger.Log(exception, MessageType.OptionalInformation);
      }

      return result;
    }
  }
}
