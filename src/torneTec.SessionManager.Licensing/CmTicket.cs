using torneTec.SessionManager.Licensing.Gateway;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace torneTec.SessionManager.Licensing
{
	/// <summary>
	/// Wraps one ticket response from the activation gateway. Equality, ordering and the hash code
	/// all go by Identification alone, compared ordinally, so two instances for the same ticket
	/// count as equal even if their content differs.
	/// </summary>
	internal class CmTicket : INotifyPropertyChanged, IComparable<CmTicket>, IComparable
	{
		#region Constructor

		public CmTicket(JsonGetTicketInformation ticketInformation)
		{
			this.wrappedItem = ticketInformation;
			this.Initialize();
		}

		#endregion

		#region Private methods and data, INotifyPropertyChanged implementation

		/// <summary>
		/// Copies the fields from wrappedItem.Result. If Result is null, nothing is touched, so a
		/// refreshed ticket keeps its former values and licenses. Any exception is logged and
		/// swallowed, which can leave the ticket partly filled.
		/// </summary>
		private void Initialize()
		{
			try
			{
				SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "Start.", "Initialize");

				// Handle the information about the active ticket
				JsonGetTicketInformation.JsonGetTicketInformationResult ticketInformation = this.wrappedItem.Result;
				if (ticketInformation != null)
				{
					this.identification = this.wrappedItem.Result.TicketIdentification;
					SessionManagerLogging.WriteInfoLogEntry(String.Format("TicketID = '{0}'.", this.identification));

					this.customerIdentification = this.wrappedItem.Result.CustomerIdentification;
					this.orderIdentification = this.wrappedItem.Result.OrderIdentification;
					this.creationDate = this.wrappedItem.Result.CreationDate;
					this.isBlocked = this.wrappedItem.Result.TempBlocked;

					// Cleared rather than replaced, so views bound to Licenses keep the same
					// collection instance across a Refresh and no entries are doubled.
					this.licenses.Clear();
					int licenseCount = this.wrappedItem.Result.TicketLicenseCount;
					// TicketLicenseCount decides whether TicketLicense is read at all. With a
					// count of zero the list stays empty, and no constraint call is made.
					if (licenseCount > 0)
					{
						JsonGetConstraintInformation.JsonGetConstraintInformationResult constraintInfos = null;
						// Constraint lookup costs an extra gateway call per ticket, so it is made
						// only when the setting is on. Otherwise every entry gets null constraint
						// information.
						if (ApplicationSettings.DetermineTicketConstraintInfo)
						{
							constraintInfos = this.GetConstraints(ticketInformation);
						}

						foreach (JsonGetTicketInformation.JsonGetTicketInformationResult.JsonTicketLicense licenseEntry in this.wrappedItem.Result.TicketLicense)
						{
							// All entries share one constraint result, and each entry picks out
							// its own by TicketLicenseId.
							this.licenses.Add(new CmTicketLicenseEntry(licenseEntry, constraintInfos));
						}
					}
				}

				SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "End.", "Initialize");
			}
			catch (Exception exception)
			{
				SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, exception, "Initialize");
			}
		}

		/// <summary>
		/// Returns the Json object that contains all available details about the constraints of the 
		/// ticket licenses belonging to the specified ticket. For details see <see cref="JsonCall"/>
		/// documentation or refer to 'MethodGetConstraintInfo.pdf'.
		/// Returns null if an error occurred.
		/// </summary>
		/// <param name="ticketInformation">The object contains all necessary information to
		/// identify the ticket in question.</param>
		private JsonGetConstraintInformation.JsonGetConstraintInformationResult GetConstraints(JsonGetTicketInformation.JsonGetTicketInformationResult ticketInformation)
		{
			try
			{
				SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.CmTicket.GetConstraints: Start.");

				JsonGetConstraintInformation.JsonGetConstraintInformationResult constraintInfos = null;
				string ticketLicenseIds = ticketInformation.GetTicketLicenseIdsForActivation().GetSemicolonSeparatedValues();

				// An empty ID list means nothing can be asked for, so no gateway call is made and
				// null is returned.
				if (!String.IsNullOrEmpty(ticketLicenseIds))
				{
					// Must differentiate between ticket licenses and ticket license IDs here because we need a rather 
					// complex conversion when accessing the web service!
					JsonCall gatewayCall = new JsonCall();
					CallResult result = gatewayCall.GetConstraintInformation(ticketInformation.TicketIdentification, ticketLicenseIds, out JsonGetConstraintInformation constraintInfo);
					if (result.Type != CallResult.CallIsSuccessful)
					{
						SessionManagerLogging.WriteErrorLogEntry(String.Format("An error occurred at method tornetec.SessionManager.Licensing.CmTicket.GetConstraints: Constraint information for ticketLicenseIds '{0}' is not available. Method will return null.", ticketLicenseIds));
					}
					else
					{
						constraintInfos = constraintInfo.Result;
					}
				}

				SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.CmTicket.GetConstraints: End.");

				return constraintInfos;
			}
			catch (Exception exception)
			{
				SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method tornetec.SessionManager.Licensing.CmTicket.GetConstraints. Method will return null.", exception);
				return null;
			}
		}

		#endregion

		#region Members

		#region Public members of cmAct

		/// <summary>
		/// Updates all information about the ticket by retrieving it from the gateway. If the gateway call fails,
		/// the former information is kept.
		/// </summary>
		internal void Refresh()
		{
			try
			{
				SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.CmTicket.Refresh: Start.");

				JsonCall gatewayCall = new JsonCall();
				// Looks up by the current Identification, so a ticket that never got an
				// identification asks for an empty one.
				CallResult result = gatewayCall.GetTicketInformation(this.Identification, out JsonGetTicketInformation ticketInformation);
				if (result.Type != CallResult.CallIsSuccessful)
				{
					SessionManagerLogging.WriteErrorLogEntry(String.Format("An error occurred while trying to get information for the ticket '{0}'. CmTicket could not be updated and will keep its former information for the wrapped ticket.", this.Identification));
				}
				else
				{
					// The response is replaced only after a successful call, so a failed call
					// leaves the former data intact.
					this.wrappedItem = ticketInformation;
					this.Initialize();
					// An empty property name tells listeners that every property may have changed.
					OnPropertyChanged(String.Empty);
				}
				SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.CmTicket.Refresh: End.");
			}
			catch (Exception ex)
			{
				SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method tornetec.SessionManager.Licensing.CmTicket.Refresh.", ex);
			}
		}
		/// <summary>
		/// Holds the latest gateway response, which is replaced on each successful Refresh.
		/// </summary>
		internal JsonGetTicketInformation WrappedItem
		{
			get { return this.wrappedItem; }
		}

		/// <summary>
		/// Returns the ticket identification number associated with this ticket.
		/// </summary>
		internal String Identification
		{
			get { return this.identification; }
		}

		/// <summary>
		/// Returns the customer identification number contained in this ticket. This identification number identifies whoever
		/// purchases a product using this ticket and it usually is the number torneTec knows as 'Kundennummer' or 'dealer ID'.
		/// </summary>
		internal String CustomerIdentification
		{
			get { return this.customerIdentification; }
		}

		/// <summary>
		/// Returns the order identification number contained in this ticket. This identification number identifies the
		/// order that was used in purchasing the product. The identification number is usually known at torneTec as 'Auftragsnummer'.
		/// </summary>
		internal String OrderIdentification
		{
			get { return this.orderIdentification; }
		}

		/// <summary>
		/// Returns the creation date of the ticket as a human readable string.
		/// </summary>
		internal String CreationDate
		{
			get { return this.creationDate; }
		}

		/// <summary>
		/// Returns true if the ticket is temporarily blocked.
		/// </summary>
		internal Boolean IsBlocked
		{
			get { return this.isBlocked; }
		}

		/// <summary>
		/// Returns the enumeration of all ticket licenses found in this ticket.
		/// </summary>
		internal ObservableCollection<CmTicketLicenseEntry> Licenses
		{
			get { return this.licenses; }
		}

		/// <summary>
		/// Checks all included licenses if there is one that represents a main license. If an element can be found, the
		/// <see cref="CmTicketLicenseEntry"/> of this ticket that wraps it is returned.
		/// Returns null in case there is no part of this<see cref="CmTicket"/> that represents a main license element.
		/// </summary>
		internal CmTicketLicenseEntry MainLicense
		{
			get
			{
				JsonGetTicketInformation.JsonGetTicketInformationResult.JsonTicketLicense mainLicenseElement = this.GetMainLicense();
				if (mainLicenseElement != null)
				{
					foreach (CmTicketLicenseEntry ticketLicense in this.Licenses)
					{
						// The cast to object forces reference equality. The entry is found only if
						// it wraps the very instance returned, not an equal copy.
						if ((object)ticketLicense.WrappedItem == (object)mainLicenseElement)
						{
							return ticketLicense;
						}
					}
				}
				return null;
			}
		}

		#endregion

		#region INotifyPropertyChanged implementation

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(String propertyName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion

		#region IComparable implementation

		public override String ToString()
		{
			return this.Identification;
		}

		public int CompareTo(CmTicket other)
		{
			// Non-null tickets sort before null.
			if (other == null)
			{
				return -1;
			}
			// Ordinal comparison is case-sensitive, so "ABCDE" and "abcde" are different tickets.
			return String.Compare(this.Identification, other.Identification, StringComparison.Ordinal);
		}

		public int CompareTo(Object obj)
		{
			// Anything that is not a CmTicket becomes null here and so is never equal.
			return this.CompareTo(obj as CmTicket);
		}

		public override Boolean Equals(Object other)
		{
			// Tickets with no identification all share String.Empty and therefore compare equal.
			return this.CompareTo(other) == 0;
		}

		public override int GetHashCode()
		{
			// Uses the same string as CompareTo, so equal tickets hash alike.
			return this.Identification.GetHashCode();
		}
		#endregion

		#region Private members

		/// <summary>
		/// This is the root information all tickets have in common that is our wrapped item.
		/// </summary>
		private JsonGetTicketInformation wrappedItem;

        #region Data carriers of cmAct

        /// <summary>
        /// The ID (=serial number) of the ticket this class represents.
        /// </summary>
        private String identification = String.Empty;

		/// <summary>
		/// The ticket contains information about customer identification.
		/// </summary>
		private String customerIdentification = String.Empty;

		/// <summary>
		/// The ticket contains information about the order identification for which the ticket was delivered.
		/// </summary>
		private String orderIdentification = String.Empty;

		/// <summary>
		/// String containing information about the creation time and date of the ticket.
		/// </summary>
		private String creationDate = String.Empty;

		/// <summary>
		/// Stores the information if this<see cref="CmTicket"/> is temporarily blocked.
		/// </summary>
		private Boolean isBlocked;

		/// <summary>
		/// Stores all licenses the ticket this class represents contains.
		/// </summary>
		private ObservableCollection<CmTicketLicenseEntry> licenses = new ObservableCollection<CmTicketLicenseEntry>();

        #endregion

        #endregion

        #endregion
    }
}
