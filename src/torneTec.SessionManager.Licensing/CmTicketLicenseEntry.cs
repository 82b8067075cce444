using torneTec.SessionManager.Licensing.Gateway;
using System;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.SessionManager.Licensing
{
	/// <summary>
	/// One license of a ticket. Its state is captured once in the constructor (readonly fields,
	/// private setters), so fresh values after a ticket Refresh need new entries.
	/// </summary>
	internal class CmTicketLicenseEntry
	{
		#region Constructor

		public CmTicketLicenseEntry(JsonGetTicketInformation.JsonGetTicketInformationResult.JsonTicketLicense ticketLicense, JsonGetConstraintInformation.JsonGetConstraintInformationResult constraintInformation)
		{
			try
			{
				this.ticketLicense = ticketLicense;

				JsonGetConstraintInformation.JsonConstraintInfo constraintInfo = null;
				if ((constraintInformation != null) && (constraintInformation.LicenseConstraints != null))
				{
					// No entry with a matching TicketLicenseId leaves constraintInfo null.
					constraintInfo = constraintInformation.LicenseConstraints.Find(info => info.TicketLicenseId == ticketLicense.TicketLicenseId);
					// The sort is written back into the shared result object, so every holder of
					// that object sees the sorted order. OrderBy is stable: equal OrderIndex
					// values keep their received order.
					if (constraintInfo != null)
					{
						// Make sure the API users see an ordered list, we take this over from the WS interface...
						constraintInfo.Constraints = constraintInfo.Constraints.OrderBy(constraint => constraint.OrderIndex).ToList();
					}
				}
				// Built even without a match, so ConstraintInformation is set whenever
				// construction gets this far.
				this.constraintInformation = new CmConstraintInfo(constraintInfo);

				// Figure out if the license element represents an activated license or needs to be activated and if it can be returned.
				this.canBeActivated = ticketLicense.CanBeActivated;
				// CanBeReturned and ContainerSerialNumber are only filled for licenses that cannot
				// be activated. Activatable ones keep false and String.Empty.
				if (this.canBeActivated == false)
				{
					// If the license cannot be activated, it is found in an activated state. Whether it can be returned
					// is taken from the underlying JSON object.
					this.canBeReturned = ticketLicense.ReturnAllowed;

					// Grab the serial number of the container in which the activation is performed.
					JsonGetTicketInformation.JsonGetTicketInformationResult.JsonTicketLicense.JsonActivation license = ticketLicense.GetActivation();
					// Without an activation record the serial number stays String.Empty.
					if (license != null)
					{
						this.containerSerialNumber = license.CmBoxSerial;
					}
				}

				#region Set additional information from 'infoElements' section

				// Every nullable property stays null unless its key arrives, so callers must
				// supply their own defaults. If a key appears twice, the later value wins.
				if (this.ticketLicense.AdditionalInformation != null)
				{
					foreach (JsonGetTicketInformation.JsonGetTicketInformationResult.JsonTicketLicense.JsonAdditionalInformation info in this.ticketLicense.AdditionalInformation)
					{
						try
						{
							// Any access to object properties that require the generic WS naming schema is error prone, and therefore,
							// we need to use a try/catch to find that out...
							if (!String.IsNullOrEmpty(info.Key) && !String.IsNullOrEmpty(info.Value))
							{
								// Keys match case-sensitively, and unknown keys are ignored.
								switch (info.Key)
								{
									// Every ticket license tells us something about the accessibility of the license. However, if something goes
									// wrong reading this information, we wing it by ignoring the information and handling the license as if
									// it were shared, which we, by the way, believe to be a save choice...
									case AdditionalElementInfoAccessibility:
										// Only the exact value "Local" gives true. Any other value
										// gives false, while a missing key leaves null.
										this.IsLocalLicense = (info.Value == AdditionalElementInfoAccessibilityLocal);
										break;

									case AdditionalElementInfoLicenseQuantity:
										// A value that is not a number throws, is caught below,
										// and leaves only this property null.
										this.LicenseQuantity = Int32.Parse(info.Value);
										break;

									case AdditionalElementInfoMaintenanceEnd:
										// Parsed with the current culture. "2025-02-24T00:00:00"
										// carries no offset, so Kind is Unspecified.
										this.MaintenanceEnd = DateTime.Parse(info.Value);
										break;

									case AdditionalElementInfoProductCode:
										// Negative or non-numeric values throw, are caught, and
										// leave ProductCode null.
										this.ProductCode = UInt32.Parse(info.Value);
										break;

									case AdditionalElementInfoLingerTime:
										// The value is in seconds: 36000 gives 10 hours.
										this.LingerTime = new TimeSpan(0, 0, 0, Int32.Parse(info.Value));
										break;

									case AdditionalElementInfoExpirationDate:
										this.ExpirationDate = DateTime.Parse(info.Value);
										break;

									case AdditionalElementInfoUsagePeriod:
										// The value is in days: 30 gives a 30-day span.
										this.UsagePeriod = new TimeSpan(Int32.Parse(info.Value), 0, 0, 0);
										break;

									case AdditionalElementInfoLicensingModel:
										this.LicensingModel = info.Value;
										break;

									case AdditionalElementInfoComponentId:
										this.ComponentIdentifier = info.Value;
										break;
								}
							}
						}
						catch (Exception exception)
						{
							// Logged per item, so one bad value does not stop the remaining keys.
							SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, exception, ".ctor");
						}
					}
				}
				#endregion
			}
			catch (Exception exception)
			{
				SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at torneTec.SessionManager.Licensing.CmTicketLicenseEntry.Ctor.", exception);
				SessionManagerLogging.WriteInfoLogEntry(String.Format("Info about specified parameters: 'ticketLicense.Name'={0}', ticketLicense.TicketLicenseId'={1}", ticketLicense.Name, ticketLicense.TicketLicenseId));
			}
		}
		#endregion

		#region Public members

		internal String Identification
		{
			get { return this.ticketLicense.ItemIdentification; }
		}

		/// <summary>
		/// Returns the value of the wrapped license element's ksLicenseName attribute.
		/// </summary>
		internal String Name
		{
			get
			{
				return this.ticketLicense.Name;
			}
		}

		/// <summary>
		/// Returns true if this license is activated, false otherwise.
		/// </summary>
		internal Boolean IsActivated
		{
			// Derived only from CanBeActivated. There is no separate activation flag.
			get { return !this.CanBeActivated; }
		}

		/// <summary>
		/// Returns true if this license is activatable, false otherwise.
		/// </summary>
		internal Boolean CanBeActivated
		{
			get { return this.canBeActivated; }
		}

		/// <summary>
		/// This property tells you if an activation can be returned again. It returns true only if the underlying
		/// license is in an activated state and its return is allowed.
		/// </summary>
		internal Boolean CanBeReturned
		{
			get { return this.canBeReturned; }
		}

		/// <summary>
		/// This property returns whether the wrapped license allows a return, regardless of its activation state.
		/// </summary>
		internal Boolean ReturnAllowed
		{
			// Read live from the wrapped license, unlike CanBeReturned, which was captured at
			// construction and is false for activatable licenses.
			get { return this.ticketLicense.ReturnAllowed; }
		}

		/// <summary>
		/// This property returns a sorted list that contains all container serial numbers the wrapped license can be activated in.
		/// </summary>
		internal List<String> TargetContainers
		{
			get
			{ 
				List<String> availableContainers = this.ticketLicense.GetTargetCmActIds();
				// Sorted with the default, culture-aware string comparer.
				availableContainers.Sort();
				return availableContainers;
			}
		}

		/// <summary>
		/// This property returns the serial number of the container in which this license is currently activated. 
		/// Returns an empty <see cref="String"/> if no license is currently activated in any container.
		/// </summary>
		internal String ContainerSerialNumber
		{
			get { return this.containerSerialNumber; }
		}

		internal CmConstraintInfo ConstraintInformation
		{
			get { return this.constraintInformation; }
		}

		internal JsonGetTicketInformation.JsonGetTicketInformationResult.JsonTicketLicense WrappedItem
		{
			get { return this.ticketLicense; }
		}

		/// <summary>
		/// The excel sheet defines if a unit is a local unit or not. We define every license to be a shared license and from
		/// that point elaborate if we need or get additional information that defines if a license is to be a local one.
		/// This is necessary because the excel sheet defines it to be a shared license if not stated explicitly otherwise,
		/// we might get it explicitly stated.
		/// </summary>
		internal Boolean? IsLocalLicense
		{
			get;
			private set;
		}

		/// <summary>
		/// The excel sheet defines a license quantity to be 1 if not stated explicitly otherwise, we might get it 
		/// explicitly stated.
		/// </summary>
		internal Int32? LicenseQuantity
		{
			get;
			private set;
		}

		/// <summary>
		/// The excel sheet defines a license maintenance end to be the date in ten years from the creation of the
		/// containing ticket, we might get it explicitly stated.
		/// </summary>
		internal DateTime? MaintenanceEnd
		{
			get;
			private set;
		}

		/// <summary>
		/// The excel sheet defines a ticket license feature map entry as to be 2 if not stated explicitly otherwise 
		/// (this is called a standard license with the excel sheet), we might get it explicitly stated.
		/// </summary>
		internal UInt32? ProductCode
		{
			get;
			private set;
		}

		/// <summary>
		/// The excel sheet defines this property to be empty by default, we might get it explicitly stated.
		/// </summary>
		internal TimeSpan? LingerTime
		{
			get;
			private set;
		}

		/// <summary>
		/// The excel sheet defines this property to be empty by default, we might get it explicitly stated.
		/// </summary>
		internal DateTime? ExpirationDate
		{
			get;
			private set;
		}

		/// <summary>
		/// The excel sheet defines a usage period to be 30 days if not stated explicitly otherwise (except for
		/// licenses where usage period should not be present (localization) where 30 days are assumed anyway...,
		/// we might get it explicitly stated).
		/// </summary>
		internal TimeSpan? UsagePeriod
		{
			get;
			private set;
		}

		/// <summary>
		/// This property tells you if the represented licence is a component license (is bound) and the name of the 
		/// component it refers to.
		/// </summary>
		internal String ComponentIdentifier
		{
			get;
			private set;
		}

		internal String LicensingModel
		{
			get;
			private set;
		}
		#endregion

		#region Private members

		private readonly JsonGetTicketInformation.JsonGetTicketInformationResult.JsonTicketLicense ticketLicense;
		private readonly CmConstraintInfo constraintInformation;
		private readonly bool canBeActivated;
		private readonly bool canBeReturned;
		private readonly String containerSerialNumber = String.Empty;

		#endregion


		/* Notes on additional information. It is not ensured that the additional information is processed in the sequence
		 * it is listed in the WS documentation (MethodGetTicketInfo.pdf). It is further not ensured that all 
		 * possible entries are found in a ticket license. Example:
		 *<infoElements>
		 *	<infoElement ksInfoKey="accessibility">Local</infoElement>
		 *	<infoElement ksInfoKey="licenseQuantity">1</infoElement>
		 *	<infoElement ksInfoKey="maintenanceEnd">2025-02-24T00:00:00</infoElement>
		 *	<infoElement ksInfoKey="productCode">2</infoElement>
		 *	<infoElement ksInfoKey="lingerTime">36000</infoElement>
		 *	<infoElement ksInfoKey="expirationDate">2018-12-31T00:00:00</infoElement>
		 *	<infoElement ksInfoKey="usagePeriod">30</infoElement>
		 *	<infoElement ksInfoKey="licensingModel">Rental</infoElement>
		 *	<infoElement ksInfoKey="componentId">CCT_100100</infoElement>
		 *</infoElements>
		 */

        #region Private constants

        /// <summary>
        /// Specifies the key under which the information that defines if a license is a local license
        /// is returned in a <see cref="JsonGetTicketInformation"/> object.
        /// </summary>
        private const String AdditionalElementInfoAccessibility = "accessibility";

        private const String AdditionalElementInfoAccessibilityLocal = "Local";
        private const String AdditionalElementInfoLicenseQuantity = "licenseQuantity";
        private const String AdditionalElementInfoMaintenanceEnd = "maintenanceEnd";
        private const String AdditionalElementInfoProductCode = "productCode";
        private const String AdditionalElementInfoLingerTime = "lingerTime";
        private const String AdditionalElementInfoExpirationDate = "expirationDate";
        private const String AdditionalElementInfoUsagePeriod = "usagePeriod";
        private const String AdditionalElementInfoLicensingModel = "licensingModel";
        private const String AdditionalElementInfoComponentId = "componentId";

        #endregion
    }
}
