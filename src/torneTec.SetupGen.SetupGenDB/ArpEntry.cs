/*
 * Holds sixteen descriptive values for a product entry (names, contact and help details, links,
 * icon references, a size and three flags) and moves them between memory, a read-only interface
 * view, text and XML. Callers fill the values through the public setters, and the explicit
 * IArpEntry getters read them back through those same properties. Equals and GetHashCode both walk
 * all sixteen values, so two entries with equal content compare and hash alike. WriteXml emits one
 * child element per value in a fixed order, and ReadXml consumes them in exactly that order, so
 * the two methods must be changed together.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using System.Text;

using Microsoft.Win32;

using torneTec.SetupGen.SetupGenDB.Interfaces;

namespace torneTec.SetupGen.SetupGenDB

{
    /// <summary>
    /// Class <see cref="ArpEntry" > implements an ArpEntry.
    /// </summary>
    /// <remarks>
    /// </remarks>
    public class ArpEntry : IArpEntry, IXmlSerializable
    {
        #region members

        /// <summary>
        /// A new entry starts with every string empty, a size of 0, and NoModify and NoRepair
        /// false.
        /// </summary>
        private string comments = "";
        private string contact = "";
        private string displayName = "";
        private long estimatedSize = 0;
        private string helpLink = "";
        private string helpTelephone = "";
        private string iconFileComponent = "";
        private string iconFileName = "";
        private bool noModify = false;
        private bool noRepair = false;
        private string productId = "";
        private string publisher = "";
        private string readme = "";
        /// <summary>
        /// SystemComponent is the one flag that starts true, so an entry built with the
        /// constructor, or read from an empty element, reports true until it is set.
        /// </summary>
        private bool systemComponent = true;
        private string urlInfoAbout = "";
        private string urlUpdateInfo = "";

        #endregion

        #region constructors

        /// <summary>
        /// Constructor for class <see cref="ArpEntry" >.
        /// </summary>
        public ArpEntry()
        {
        }

        #endregion

        #region properties
        /// <summary>
        /// Gets or sets Comments
        /// </summary>
        /// <remarks>
        /// </remarks>
        public string Comments
        {
            // The setters store the value exactly as given, with no check, trimming or conversion;
            // the same holds for every property below.
            set { comments = value; }
            get { return comments; }
        }

        /// <summary>
        /// Gets or sets Contact
        /// </summary>
        /// <remarks>
        /// </remarks>
        public string Contact
        {
            set { contact = value; }
            get { return contact; }
        }

        /// <summary>
        /// Gets or sets DisplayName
        /// </summary>
        /// <remarks>
        /// </remarks>
        public string DisplayName
        {
            set { displayName = value; }
            get { return displayName; }
        }

        /// <summary>
        /// Gets or sets EstimatedSize
        /// </summary>
        /// <remarks>
        /// </remarks>
        public long EstimatedSize
        {
            set { estimatedSize = value; }
            get { return estimatedSize; }
        }

        /// <summary>
        /// Gets or sets HelpLink
        /// </summary>
        /// <remarks>
        /// </remarks>
        public string HelpLink
        {
            set { helpLink = value; }
            get { return helpLink; }
        }

        /// <summary>
        /// Gets or sets HelpTelephone
        /// </summary>
        /// <remarks>
        /// </remarks>
        public string HelpTelephone
        {
            set { helpTelephone = value; }
            get { return helpTelephone; }
        }

        /// <summary>
        /// Gets or sets IconFileComponent
        /// </summary>
        /// <remarks>
        /// </remarks>
        public string IconFileComponent
        {
            set { iconFileComponent = value; }
            get { return iconFileComponent; }
        }

        /// <summary>
        /// Gets or sets IconFileName
        /// </summary>
        /// <remarks>
        /// </remarks>
        public string IconFileName
        {
            set { iconFileName = value; }
            get { return iconFileName; }
        }
        
        /// <summary>
        /// Gets or sets NoModify
        /// </summary>
        /// <remarks>
        /// </remarks>
        public bool NoModify
        {
            set { noModify = value; }
            get { return noModify; }
        }

        /// <summary>
        /// Gets or sets NoRepair
        /// </summary>
        /// <remarks>
        /// </remarks>
        public bool NoRepair
        {
            set { noRepair = value; }
            get { return noRepair; }
        }

        /// <summary>
        /// Gets or sets ProductId
        /// </summary>
        /// <remarks>
        /// </remarks>
        public string ProductId
        {
            set { productId = value; }
            get { return productId; }
        }

        /// <summary>
        /// Gets or sets Publisher
        /// </summary>
        /// <remarks>
        /// </remarks>
        public string Publisher
        {
            set { publisher = value; }
            get { return publisher; }
        }

        /// <summary>
        /// Gets or sets Readme
        /// </summary>
        /// <remarks>
        /// </remarks>
        public string Readme
        {
            set { readme = value; }
            get { return readme; }
        }

        /// <summary>
        /// Gets or sets SystemComponent
        /// </summary>
        /// <remarks>
        /// </remarks>
        public bool SystemComponent
        {
            set { systemComponent = value; }
            get { return systemComponent; }
        }

        /// <summary>
        /// Gets or sets UrlInfoAbout
        /// </summary>
        /// <remarks>
        /// </remarks>
        public string UrlInfoAbout
        {
            set { urlInfoAbout = value; }
            get { return urlInfoAbout; }
        }

        /// <summary>
        /// Gets or sets UrlUpdateInfo
        /// </summary>
        /// <remarks>
        /// </remarks>
        public string UrlUpdateInfo
        {
            set { urlUpdateInfo = value; }
            get { return urlUpdateInfo; }
        }

        #endregion

        #region Object overrides

        /// <summary>
        /// Comparison of <see cref="ArpEntry"/> objects.
        /// </summary>
        /// <returns>
        /// Returns true if content match.
        /// </returns>
        /// <remarks>
        /// </remarks>
        public override bool Equals(Object obj)
        {
            // The argument is cast straight to ArpEntry before any field is compared.
            ArpEntry objArpEntry = (ArpEntry)obj;

            // Strings are compared with ==, which compares their characters, so two separately
            // built strings with the same text count as equal, while a difference in case such as
            // "Help" and "help" makes the entries unequal.
            if (Comments != objArpEntry.Comments)
            {
                return false;
            }

            if (Contact != objArpEntry.Contact)
            {
                return false;
            }

            if (DisplayName != objArpEntry.DisplayName)
            {
                return false;
            }

            if (EstimatedSize != objArpEntry.EstimatedSize)
            {
                return false;
            }
            if (HelpLink != objArpEntry.HelpLink)
            {
                return false;
            }
            if (HelpTelephone != objArpEntry.HelpTelephone)
            {
                return false;
            }
            if (IconFileComponent != objArpEntry.IconFileComponent)
            {
                return false;
            }
            if (IconFileName != objArpEntry.IconFileName)
            {
                return false;
            }
            if (NoModify != objArpEntry.NoModify)
            {
                return false;
            }
            if (NoRepair != objArpEntry.NoRepair)
            {
                return false;
            }
            if (ProductId != objArpEntry.ProductId)
            {
                return false;
            }
            if (Publisher != objArpEntry.Publisher)
            {
                return false;
            }
            if (Readme != objArpEntry.Readme)
            {
                return false;
            }
            if (SystemComponent != objArpEntry.SystemComponent)
            {
                return false;
            }
            if (UrlInfoAbout != objArpEntry.UrlInfoAbout)
            {
                return false;
            }
            if (UrlUpdateInfo != objArpEntry.UrlUpdateInfo)
            {
                return false;
            }

            // Reached only when all sixteen values match; the checks return at the first value
            // that differs.
            return true;

        }

        /// <summary>
        /// Returns string representation of this <see cref="ArpEntry"/> object.
        /// </summary>
        /// <remarks>
        /// </remarks>
        public override string ToString()
        {
            // The cast reaches the explicit IArpEntry.ToString implementation below; calling
            // ToString without it would call this override again and recurse without end.
            return ((IArpEntry)this).ToString();

        }


        /// <summary>
        /// Overrides <see cref="Object.GetHashCode"/>.
        /// </summary>
        /// <remarks>
        /// </remarks>
        public override int GetHashCode()
        {
            // The hash is built from the same fields that Equals compares, so equal entries give
            // equal hash codes.
            unchecked
            {
                // Starting at 17 and multiplying by 31 for each value makes the result depend on
                // order; with two values hashing to 1 and 2, the result is (17*31+1)*31+2 = 16366,
                // while swapping them gives 16365.
                int hash = 17;
                foreach (object field in new object[] { Comments, Contact, DisplayName, EstimatedSize,
                    HelpLink, HelpTelephone, IconFileComponent, IconFileName, NoModify, NoRepair,
                    ProductId, Publisher, Readme, SystemComponent, UrlInfoAbout, UrlUpdateInfo })
                {
                    // The bool and long values are boxed so that their own GetHashCode is used,
                    // and a null string adds 0 instead of throwing; unchecked lets the running
                    // product wrap past int range without an exception.
                    hash = hash * 31 + (field == null ? 0 : field.GetHashCode());
                }
                return hash;
            }
        }
        #endregion

        #region IArpEntry Members


        /// <summary>
        /// Each interface member is a getter only, so code that holds the entry as IArpEntry can
        /// read values but not change them, and it sees the same values as the public properties.
        /// </summary>
        string IArpEntry.Comments
        {
            get { return Comments; }
        }

        string IArpEntry.Contact
        {
            get { return Contact; }
        }

        string IArpEntry.DisplayName
        {
            get { return DisplayName; }
        }

        long IArpEntry.EstimatedSize
        {
            get { return EstimatedSize; }
        }

        string IArpEntry.HelpLink
        {
            get { return HelpLink; }
        }
        string IArpEntry.HelpTelephone
        {
            get { return HelpTelephone; }
        }
        string IArpEntry.IconFileComponent
        {
            get { return IconFileComponent; }
        }
        string IArpEntry.IconFileName
        {
            get { return IconFileName; }
        }
        bool IArpEntry.NoModify
        {
            get { return NoModify; }
        }
        bool IArpEntry.NoRepair
        {
            get { return NoRepair; }
        }
        string IArpEntry.ProductId
        {
            get { return ProductId; }
        }
        string IArpEntry.Publisher
        {
            get { return Publisher; }
        }
        string IArpEntry.Readme
        {
            get { return Readme; }
        }
        bool IArpEntry.SystemComponent
        {
            get { return SystemComponent; }
        }
        string IArpEntry.UrlInfoAbout
        {
            get { return UrlInfoAbout; }
        }
        string IArpEntry.UrlUpdateInfo
        {
            get { return UrlUpdateInfo; }
        }

        string IArpEntry.ToString()
        {
            // Builds one line per value in the same order used by Equals and the XML methods,
            // after a blank first line and an "IArpEntry" heading line.
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("");
            sb.AppendLine("IArpEntry");
            // Strings are written as they are, so an empty value produces a line such as
            // "Comments: " with nothing after the colon.
            sb.AppendLine("Comments: " + this.Comments.ToString());
            sb.AppendLine("Contact: " + this.Contact.ToString());
            sb.AppendLine("DisplayName: " + this.DisplayName.ToString());
            // The size is formatted with the current culture, so a value such as 1024 comes out as
            // "1024".
            sb.AppendLine("EstimatedSize: " + this.EstimatedSize.ToString());
            sb.AppendLine("HelpLink: " + this.HelpLink.ToString());
            sb.AppendLine("HelpTelephone: " + this.HelpTelephone.ToString());
            sb.AppendLine("IconFileComponent: " + this.IconFileComponent.ToString());
            sb.AppendLine("IconFileName: " + this.IconFileName.ToString());
            // bool.ToString gives "True" or "False" with a capital first letter, for example
            // "NoModify: False" for a new entry.
            sb.AppendLine("NoModify: " + this.NoModify.ToString());
            sb.AppendLine("NoRepair: " + this.NoRepair.ToString());
            sb.AppendLine("ProductId: " + this.ProductId.ToString());
            sb.AppendLine("Publisher: " + this.Publisher.ToString());
            sb.AppendLine("Readme: " + this.Readme.ToString());
            sb.AppendLine("SystemComponent: " + this.SystemComponent.ToString());
            sb.AppendLine("UrlInfoAbout: " + this.UrlInfoAbout.ToString());
            sb.AppendLine("UrlUpdateInfo: " + this.UrlUpdateInfo.ToString());

            return sb.ToString();
        }

        #endregion

        #region IXmlSerializable Members

        /// <summary>
        /// No schema is supplied; the element layout is defined only by the order used in WriteXml
        /// and ReadXml.
        /// </summary>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Read from stream
        /// </summary>
        /// <param name="reader">The xml reader.</param>
        /// <remarks>
        /// </remarks>
        public void ReadXml(XmlReader reader)
        {
            // Skips whitespace, comments and processing instructions so that the reader rests on
            // the wrapper element before it is inspected.
            reader.MoveToContent();

            // IsEmptyElement has to be captured before Read, because Read moves past the start tag
            // and the flag then describes a different node.
            Boolean isEmptyElement = reader.IsEmptyElement;
            reader.Read();

            // A self-closing wrapper such as <ArpEntry/> has no child elements and no end tag, so
            // the method returns after Read has already consumed the element, and every value
            // keeps what it held before the call.
            if (isEmptyElement)
                return;

            // ReadElementString throws if the current element does not have the given name, so the
            // child elements must appear in exactly the order WriteXml writes them, with none
            // missing or added.
            Comments = reader.ReadElementString("Comments");
            Contact = reader.ReadElementString("Contact");
            DisplayName = reader.ReadElementString("DisplayName");
            // The text is parsed as a 32-bit int before being stored in the long property; a value
            // such as "2048" becomes 2048, and text that is not a number throws.
            EstimatedSize = Convert.ToInt32(reader.ReadElementString("EstimatedSize"));
            HelpLink = reader.ReadElementString("HelpLink");
            HelpTelephone = reader.ReadElementString("HelpTelephone");
            IconFileComponent = reader.ReadElementString("IconFileComponent");
            IconFileName = reader.ReadElementString("IconFileName");
            // The text must equal bool.TrueString ("True") exactly, with case respected; "True"
            // gives true, while "true", "1" or an empty element give false. This matches what
            // bool.ToString writes in WriteXml.
            NoModify = reader.ReadElementString("NoModify").Equals(bool.TrueString);
            NoRepair = reader.ReadElementString("NoRepair").Equals(bool.TrueString);
            ProductId = reader.ReadElementString("ProductId");
            Publisher = reader.ReadElementString("Publisher");
            Readme = reader.ReadElementString("Readme");
            SystemComponent = reader.ReadElementString("SystemComponent").Equals(bool.TrueString);
            UrlInfoAbout = reader.ReadElementString("UrlInfoAbout");
            UrlUpdateInfo = reader.ReadElementString("UrlUpdateInfo");

            // Consumes the wrapper's closing tag so that the reader is left on the node after this
            // entry, where the caller expects it.
            reader.ReadEndElement();
        }

        /// <summary>
        /// Write to stream
        /// </summary>
        /// <param name="writer">The xml writer.</param>
        /// <remarks>
        /// </remarks>
        public void WriteXml(XmlWriter writer)
        {
            // Only the child elements are written here; the wrapper element's start and end tags
            // come from the caller, such as XmlSerializer, which is why ReadXml reads past that
            // wrapper itself.
            writer.WriteElementString("Comments", Comments);
            writer.WriteElementString("Contact", Contact);
            writer.WriteElementString("DisplayName", DisplayName);
            // The size goes out as plain digits, for example "1024", which ReadXml parses back
            // with Convert.ToInt32.
            writer.WriteElementString("EstimatedSize", EstimatedSize.ToString());
            writer.WriteElementString("HelpLink", HelpLink);
            writer.WriteElementString("HelpTelephone", HelpTelephone);
            writer.WriteElementString("IconFileComponent", IconFileComponent);
            writer.WriteElementString("IconFileName", IconFileName);
            // Flags are written as "True" or "False", the exact forms that ReadXml compares
            // against bool.TrueString.
            writer.WriteElementString("NoModify", NoModify.ToString());
            writer.WriteElementString("NoRepair", NoRepair.ToString());
            writer.WriteElementString("ProductId", ProductId);
            writer.WriteElementString("Publisher", Publisher);
            writer.WriteElementString("Readme", Readme);
            writer.WriteElementString("SystemComponent", SystemComponent.ToString());
            writer.WriteElementString("UrlInfoAbout", UrlInfoAbout);
            writer.WriteElementString("UrlUpdateInfo", UrlUpdateInfo);
        }

        #endregion
    }

}
