/*
 * Serializes a fully filled ArpEntry with XmlSerializer, reads it back and checks value equality,
 * ToString through the IArpEntry interface, the text form of one flag in the XML, and that
 * changing only one letter's case of DisplayName makes the entries unequal.
 */
using System.IO;
using System.Xml.Serialization;
using torneTec.SetupGen.SetupGenDB;
using torneTec.SetupGen.SetupGenDB.Interfaces;
using Xunit;

namespace torneTec.Tests.MasterSetupEngine
{
    /// <summary>
    /// 055: an Add/Remove-Programs entry record and its XML form.
    /// </summary>
    public class ArpEntryTests
    {
        [Fact]
        public void ArpEntry_RoundTripsThroughXml()
        {
            var entry = new ArpEntry
            {
                Comments = "c", Contact = "me", DisplayName = "torneTec Tool", EstimatedSize = 2048, HelpLink = "http://help.example",
                HelpTelephone = "123", IconFileComponent = "comp", IconFileName = "tool.ico", NoModify = true, NoRepair = false,
                ProductId = "{0E3F}", Publisher = "torneTec", Readme = "readme.txt", SystemComponent = false, UrlInfoAbout = "http://about.example", UrlUpdateInfo = "http://update.example",
            };
            var serializer = new XmlSerializer(typeof(ArpEntry));
            var text = new StringWriter();
            serializer.Serialize(text, entry);
            var back = (ArpEntry)serializer.Deserialize(new StringReader(text.ToString()));

            Assert.True(entry.Equals(back));
            Assert.Equal(entry.ToString(), ((IArpEntry)back).ToString());
            // XmlSerializer normally writes a bool as "true"; the expected "True" pins the form
            // ArpEntry itself gives this flag.
            Assert.Contains("<NoModify>True</NoModify>", text.ToString());
            // Only the case of one letter differs, so this shows Equals compares DisplayName
            // case-sensitively.
            back.DisplayName = "torneTec tool";
            Assert.False(entry.Equals(back));
        }
    }
}
