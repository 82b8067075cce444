/*
 * Does all the validation in the constructor. The XSD text is loaded into the reader settings, and
 * the XML is then read to its end so that every schema error and warning is collected. A
 * well-formedness error stops the reading and becomes the last entry. HasErrors and GetErrorText
 * report the result.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace torneTec.SessionManager.Licensing
{
    /// <summary>
    /// Validates an XML text against an XSD text and collects the errors and warnings.
    /// </summary>
    internal class XMLValidator
    {
        private readonly List<string> errors = new List<string>();

        internal XMLValidator(string xml, string xsd)
        {
            XmlReaderSettings settings = new XmlReaderSettings { ValidationType = ValidationType.Schema };
            // Warnings are collected as well, so a warning on its own makes HasErrors true.
            settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
            using (StringReader schemaReader = new StringReader(xsd))
            {
                // The schema is loaded here, outside the try, so a malformed XSD throws out of the
                // constructor.
                settings.Schemas.Add(null, XmlReader.Create(schemaReader));
            }

            settings.ValidationEventHandler += (sender, e) => this.errors.Add($"Line {e.Exception.LineNumber}, position {e.Exception.LinePosition}: {e.Message}");
            try
            {
                using (XmlReader reader = XmlReader.Create(new StringReader(xml), settings))
                {
                    while (reader.Read())
                    {
                    }
                }
            }
            catch (XmlException ex)
            {
                this.errors.Add($"Line {ex.LineNumber}, position {ex.LinePosition}: {ex.Message}");
            }
        }

        internal bool HasErrors => this.errors.Count > 0;

        internal string GetErrorText(string fileName)
        {
            return $"The file '{fileName}' does not match the schema: " + string.Join(" ", this.errors);
        }
    }
}
