using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using torneTec.SessionManagerGUI.UserMessages;

namespace torneTec.SessionManagerGUI.FileAccessor
{
    public class RuntimeLicenseItem
    {
        /// <summary>
        /// Defines this entry has been able to create.
        /// </summary>
        public bool Valid { get; set; }

        /// <summary>
        /// Original entry of the license file text file line.
        /// </summary>
        public string LicenseFileLine { get; set; }

        /// <summary>
        /// Used as the duplicate key and as the hash code; a null LicenseFileLine makes
        /// Regex.Replace throw.
        /// </summary>
        public string LicenseFileLineNoWhiteSpace { get { return Regex.Replace(LicenseFileLine, @"\s", ""); } }

        /// <summary>
        /// Name of the license.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// This enum defines if the license is a demo license or a full license.
        /// </summary>
        public enum LicenseKind
        {
            Undefined = 0,
            Full = 1,
            Evaluation = 2
        };
        public LicenseKind Kind { get; set; }

        public string KindAsString
        {
            get
            {
                switch (Kind)
                {
                    case LicenseKind.Full: return "Full";
                    case LicenseKind.Evaluation: return "Evaluation";
                    case LicenseKind.Undefined:
                        MessageHandler.Instance.WriteToLog(
                            string.Format("Unknown license kind (undefined): '{0}'", LicenseFileLine), bTrace: true);
                        return "Unknown license type";
                    default:
                        MessageHandler.Instance.WriteToLog(
                            string.Format("Unknown license kind (default): '{0}'", LicenseFileLine), bTrace: true);
                        return "Unknown license type";
                }
            }
        }



        /// <summary>
        /// This enum defines the license type.
        /// </summary>
        public enum LicenseType
        {
            Undefined = 0,
            Wibu = 1,
            FlexNet = 2,
            Free = 3,
            Unknown = 4,
        };

        public LicenseType Type { get; set; }

        public string TypeAsString
        {
            get
            {

                switch (Type)
                {
                    case LicenseType.FlexNet: return "FlexNet";
                    case LicenseType.Free: return "Free License";
                    case LicenseType.Wibu: return "WIBU";
                    case LicenseType.Undefined:
                        MessageHandler.Instance.WriteToLog(
                            string.Format("Unknown license type (undefined): '{0}'", LicenseFileLine), bTrace: true);
                        return "Unknown license type";
                    default:
                        MessageHandler.Instance.WriteToLog(
                            string.Format("Unknown license type (default): '{0}'", LicenseFileLine), bTrace: true);
                        return "Unknown license type";
                }
            }
        }

        public bool IsNetworkLicense { get { return LicenseType.FlexNet == Type; } }
        public bool IsNodeLicense { get { return LicenseType.Wibu == Type; } }
        public bool IsFreeLicense { get { return LicenseType.Free == Type; } }

        /// <summary>
        /// Optional date when the license will expire. 
        /// The date is parsed using the en-US culture.
        /// </summary>
        public string ExpirationDate { get; set; }
        /// <summary>
        /// An empty or whitespace date means permanent, not unparsable.
        /// </summary>
        public bool IsPermanent
        {
            get
            {
                return string.IsNullOrWhiteSpace(ExpirationDate);
            }
        }

        /// <summary>
        /// Id of the dongle used by the licenses.
        /// </summary>
        public string DongleNumber { get; set; }

        public string Version { get; set; }
        public string TrimmedVersion
        {
            get
            {
                // Throws when Version is null. "vs 2.1" and "VS2.1" both become "2.1".
                if (Version.ToLower().StartsWith("vs"))
                {
                    return Version.Substring(2).Trim();
                }
                else
                {
                    return Version;
                }
            }
        }

        /// <summary>
        /// Additional information of the license entry.
        /// </summary>
        public string Info { get; set; }

        /// <summary>
        /// This entry will be used by the software.
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// Content comparison, extended to a istream style identify operator.
        /// </summary>
        public static bool operator !=(RuntimeLicenseItem a, RuntimeLicenseItem b)
        {
            return !IsIdenticalByValue(a, b);
        }

        /// <summary>
        /// Content comparison, extended to a istream style identify operator.
        /// </summary>

        public static bool operator ==(RuntimeLicenseItem a, RuntimeLicenseItem b)
        {
            return IsIdenticalByValue(a, b);
        }


        /// <summary>
        /// Compares Name, Version, Type, ExpirationDate, DongleNumber and Info; Kind, IsActive and
        /// the raw line are not compared. Two invalid items are unequal unless they are the same
        /// instance.
        /// </summary>
        private static bool IsIdenticalByValue(RuntimeLicenseItem a, RuntimeLicenseItem b)
        {
            // If both are null, or both are same instance, return true.
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            else if ((((object)a == null) || ((object)b == null)))
            {
                return false;
            }
            else if (!a.Valid || !b.Valid)
            {
                return false;
            }
            else if (a.Name != b.Name)
            {
                // License file entry is identic if we attempt to update the license 
                // although only activation status differs.
                return false;
            }
            else if (a.Version != b.Version)
            {
                return false;
            }
            else if (a.Type != b.Type)
            {
                return false;
            }
            else if (a.ExpirationDate != b.ExpirationDate)
            {
                return false;
            }
            else if (a.DongleNumber != b.DongleNumber)
            {
                return false;
            }
            else if (a.Version != b.Version)
            {
                return false;
            }
            else if (a.Info != b.Info)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Sort order:
        /// Permanent:             Possible left
        /// Expiring by date       With shortest remaining time
        /// Expired:               Possible right
        /// </summary>
        public bool IsOtherIdenticalButStronger(RuntimeLicenseItem other)
        {
            // (1) this permanent, other expiring:
            if (IsPermanent)   // this permant
            {
                return false;  // other less strong false.
            }

            // (2) other does not exist:
            if (other == null)
            {
                return false;
            }
            
            // (3) other invalid:
            if (!other.Valid)
            {
                return false;
            }

            // (4) Name not equal:
            if (Name != other.Name)
            {
                return false;
            }

            // (5) Version not equal 
            if (Version != other.Version)
            {
                return false;
            }

            else if (Type != other.Type)
            {
                return false;
            }

            else if (ExpirationDate == other.ExpirationDate)
            {
                return false;
            }
            else if (DongleNumber != other.DongleNumber)
            {
                return false;
            }
            else if (Version != other.Version)
            {
                return false;
            }


            // (6) this expiring, other permanent
            if (other.IsPermanent)   // other permanent
            {
                return true;         // this not permanent but other
            }

            // (7) other is expired
            if (other.IsExpired)
            {
                return false;
            }


            // (8) This is exping, Other is not expired, other not permanent.
            DateTime? thisExpire = ExpirationDateToDateTime();
            DateTime? otherExpire = other.ExpirationDateToDateTime();

            if (thisExpire.HasValue && otherExpire.HasValue)
            {
                return thisExpire.GetValueOrDefault() < otherExpire.GetValueOrDefault();  // Is other greater than this
            }
            else
            {
                if (!thisExpire.HasValue)
                {
                    MessageHandler.Instance.WriteToLog(
                        string.Format("Stronger this: Failed parsing expiration date: '{0}', '{1}'", ExpirationDate, LicenseFileLine), bTrace: true);
                }
                if (!otherExpire.HasValue)
                {
                    MessageHandler.Instance.WriteToLog(
                        string.Format("Stronger other: Failed parsing expiration date: '{0}', '{1}'", other.ExpirationDate, other.LicenseFileLine), bTrace: true);
                }
                return false;
            }
        }

        /// <summary>
        /// The hash uses the whitespace-free line while equality uses the fields; items equal by
        /// fields but with differently written lines get different hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return LicenseFileLineNoWhiteSpace.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;

            RuntimeLicenseItem fi = obj as RuntimeLicenseItem;
            if (fi == null) return false;

            // If both are null, or both are same instance, return true.
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            RuntimeLicenseItem other = obj as RuntimeLicenseItem;
            return IsIdenticalByValue(this, other);
        }

        public DateTime? ExpirationDateAsDateTime
        {
            get
            {
                return ExpirationDateToDateTime();
            }
        }

        private DateTime? ExpirationDateToDateTime()
        {
            DateTime? result = null;
            if (!string.IsNullOrWhiteSpace(ExpirationDate))
            {
                DateTime dt;
                // Fixed en-US format so the parse does not depend on the machine culture.
                var provider = System.Globalization.CultureInfo.GetCultureInfo("en-US").DateTimeFormat;
                if (DateTime.TryParse(ExpirationDate, provider, System.Globalization.DateTimeStyles.AllowWhiteSpaces, out dt))
                {
                    result = dt;
                }
                else
                {
                    MessageHandler.Instance.WriteToLog(
                        string.Format("Failed parsing expiration date: '{0}', '{1}'", ExpirationDate, LicenseFileLine), bTrace: true);
                }
            }
            return result;
        }


        /// <summary>
        /// Cached on first read and never refreshed by time, so an item that expires while the tool
        /// runs stays unexpired.
        /// </summary>
        private bool? isExpired = null;
        public bool IsExpired
        {
            get
            {
                if (string.IsNullOrWhiteSpace(ExpirationDate))
                {
                    // is permanent
                    return false;
                }
                if (null == isExpired)
                {
                    var exi = ExpirationDateToDateTime();
                    if (exi.HasValue)
                    {
                        // Compares with local time, e.g. an expiry of today at midnight already
                        // counts as expired during the day.
                        isExpired = exi.GetValueOrDefault() < DateTime.Now;
                    }
                    else
                    {
                        MessageHandler.Instance.WriteToLog(
                            string.Format("Failed parsing expiration date: '{0}', '{1}'", ExpirationDate, LicenseFileLine), bTrace: true);
                        // An unparsable date is treated as expired.
                        isExpired = true;
                    }
                }
                return isExpired.Value;
            }
        }





        /// <summary>
        /// Name is not part of the identity check here, so an entry can be renamed by an update
        /// with the same type, dongle and version.
        /// </summary>
        internal RuntimeLicenseItem UpdateContent(RuntimeLicenseItem newItem)
        {
            // Check if both are identifiable, otherwise 
            // the existing entry stays unchanged
            bool identifiable = true;
            if (identifiable && Type != newItem.Type)
            {
                identifiable = false;
            }
            if (identifiable && DongleNumber != newItem.DongleNumber)
            {
                identifiable = false;
            }
            if (identifiable && Version != newItem.Version)
            {
                identifiable = false;
            }
            if (identifiable && !newItem.Valid)
            {
                identifiable = false;
            }

            if (identifiable)
            {
                LicenseFileLine = newItem.LicenseFileLine;

                Name = newItem.Name;
                Kind = newItem.Kind;
                Type = newItem.Type;
                ExpirationDate = newItem.ExpirationDate;
                Version = newItem.Version;
                Info = newItem.Info;
                // Copies the computed state from newItem so the cache matches the new date rather
                // than the old one.
                isExpired = newItem.IsExpired; // If not calculated already, force calculation.
            }
            return this;
        }
    }
}
