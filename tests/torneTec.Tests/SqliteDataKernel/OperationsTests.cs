/*
 * Covers two things: the migration of an XML data set through its version steps, and the set-once
 * facades. The DataSet template holds one mark for each step. Load fills the version attribute
 * into the template, and Texts reads the marks back by XPath. Each migrator call is checked by
 * which marks changed for a given start or target version. The facade checks run in a separate
 * AppDomain, because the setters are process-wide.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using torneTec.Common.CorePlatformManagement.Operations;
using TorneTec.Hbc.Data;
using Xunit;
using ORM = torneTec.Common.DataFramework.DataKernelORM.DataKernelORM;

namespace torneTec.Tests.SqliteDataKernel
{
    /// <summary>Part 018: the set-once facades and the migration of data sets. Its kernels share the entity classes of one process, so the SqliteDataKernel tests run one at a time.</summary>
    [Collection("Data kernels")]
    public class OperationsTests
    {
        /// <summary>A data set with one mark for each migration step (the version goes in {0}).</summary>
        private const string DataSet = @"<DataSet {0}>
  <Entity type='WorkingView' id='1'><Property name='Name'>A/B</Property></Entity>
  <Entity type='IOUnit' id='2'><Property name='MemberOfRack'>R</Property></Entity>
  <Relation name='ResolvedHardwareSystems'>
    <Entity type='HardwareSystem' id='3'><Relation name='ToProvidedElements'>
      <Entity type='Unit' id='4'><Relation name='ToProvidedElements'>
        <Entity type='Board' id='9'><Property name='DSNumber'>DS2655</Property><Relation name='ToProvidedElements' /></Entity>
      </Relation></Entity>
    </Relation></Entity>
  </Relation>
  <Entity type='EthernetAdapterSet' id='5'><Property name='Name'>eth</Property></Entity>
  <Entity type='Board' id='6'><Property name='Name'>B</Property><Property name='SlaveApuCount'>2</Property></Entity>
  <Entity type='Holder' id='7'><Entity type='FeatureSet' id='8' /></Entity>
  <Entity type='ChannelSet' id='10'><Property name='Name'>Analog In 1</Property><Property name='Functionality'><Item>Analog In</Item><Item>Other</Item></Property></Entity>
</DataSet>";

        /// <summary>
        /// The whole attribute text goes into {0}, so passing string.Empty gives a root element
        /// with no version at all.
        /// </summary>
        private static XmlDocument Load(string versionAttribute)
        {
            var document = new XmlDocument();
            document.LoadXml(string.Format(DataSet, versionAttribute));
            return document;
        }

        /// <summary>
        /// Returns the inner texts in document order, or an empty array when nothing matches.
        /// </summary>
        private static string[] Texts(XmlDocument document, string xpath)
        {
            return document.SelectNodes(xpath).Cast<XmlNode>().Select(n => n.InnerText).ToArray();
        }

        [Fact]
        public void CreateMigrator_TakesEachDataSetFromItsVersionThroughTheLaterSteps()
        {
            // Starting at 1.0 runs every step up to 3.3, so every mark below is expected to have
            // changed.
            XmlDocument from10 = Load("version='1.0'");
            Assert.True(Migration.CreateMigrator().Migrate(from10));
            Assert.Equal("3.3", from10.DocumentElement.GetAttribute("version"));
            // The slash in "A/B" becomes a space.
            Assert.Equal(new[] { "A B" }, Texts(from10, "//Entity[@type='WorkingView']/Property[@name='Name']"));
            // The IOUnit with id 2 became a Unit beside Unit 4. The ids are sorted as strings so
            // that the order is fixed.
            Assert.Equal(new[] { "4", "2" }, from10.SelectNodes("//Entity[@type='Unit']/@id").Cast<XmlNode>().Select(n => n.Value).OrderByDescending(v => v).ToArray());
            // A new UserFpga entity is added with id 11, the next number after the template's
            // highest id, 10.
            Assert.Equal("11", ((XmlElement)from10.SelectSingleNode("//Entity[@type='UserFpga']")).GetAttribute("id"));
            Assert.Empty(Texts(from10, "//Property[@name='MemberOfRack']"));
            Assert.Equal(new[] { "Ethernet Adapter 1 (Onboard)" }, Texts(from10, "//Entity[@type='EthernetAdapterSet']/Property[@name='Name']"));
            Assert.Empty(Texts(from10, "//Property[@name='SlaveApuCount']"));
            Assert.Empty(Texts(from10, "//Entity[@type='Holder']"));
            // Two items are inserted after "Analog In": one by a step after 2.9 and one by a step
            // no later than 2.7, as the later runs show.
            Assert.Equal(new[] { "Analog In", "Injection Ignition Extended", "Analog Burst In", "Other" }, Texts(from10, "//Property[@name='Functionality']/Item"));

            // From 1.2 the name and UserFpga steps do not run, but the MemberOfRack removal still
            // does.
            XmlDocument from12 = Load("version='1.2'");
            Migration.CreateMigrator().Migrate(from12);
            Assert.Equal(new[] { "A/B" }, Texts(from12, "//Entity[@type='WorkingView']/Property[@name='Name']"));
            Assert.Empty(Texts(from12, "//Entity[@type='UserFpga']"));
            Assert.Empty(Texts(from12, "//Property[@name='MemberOfRack']"));

            // From 2.9 MemberOfRack and SlaveApuCount survive, and only "Injection Ignition
            // Extended" is inserted.
            XmlDocument from29 = Load("version='2.9'");
            Migration.CreateMigrator().Migrate(from29);
            Assert.Equal(new[] { "R" }, Texts(from29, "//Property[@name='MemberOfRack']"));
            Assert.Equal(new[] { "2" }, Texts(from29, "//Property[@name='SlaveApuCount']"));
            Assert.Equal(new[] { "Analog In", "Injection Ignition Extended", "Other" }, Texts(from29, "//Property[@name='Functionality']/Item"));

            // A target of 2.7 stops there. The FeatureSet inside Holder survives, and only "Analog
            // Burst In" is added.
            XmlDocument to27 = Load("version='1.0'");
            Migration.CreateMigrator(2.7).Migrate(to27);
            Assert.Equal("2.7", to27.DocumentElement.GetAttribute("version"));
            Assert.Single(Texts(to27, "//Entity[@type='FeatureSet']"));
            Assert.Equal(new[] { "Analog In", "Analog Burst In", "Other" }, Texts(to27, "//Property[@name='Functionality']/Item"));
        }

        [Fact]
        public void Migrate_ADataSetWithoutVersion_Fails()
        {
            // Without a version the migrator throws InvalidDataException and leaves the document
            // untouched, so the name keeps its slash.
            XmlDocument document = Load(string.Empty);
            Assert.Throws<InvalidDataException>(() => Migration.CreateMigrator().Migrate(document));
            Assert.Equal(new[] { "A/B" }, Texts(document, "//Entity[@type='WorkingView']/Property[@name='Name']"));
        }

        /// <summary>The setters are process-wide, so this runs in a domain of its own.</summary>
        [Fact]
        public void Facades_UnsetRefuse_SetCallTheDelegate_SetTwiceRefuse()
        {
            // The new domain copies this one's setup so that it can load the same assemblies.
            // Unloading it in finally discards the setters it set.
            AppDomain domain = AppDomain.CreateDomain("Data kernel facades", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // CheckFacades is static, which lets DoCallBack run it inside the other domain.
                domain.DoCallBack(CheckFacades);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        private static void CheckFacades()
        {
            const string notSet = "Calling a method that relies on a functor that has not yet been set.";
            const string alreadySet = "Operation was already set.";
            // Before a functor is set, each facade throws NotSupportedException with the exact
            // "not set" message.
            Assert.Equal(notSet, Assert.Throws<NotSupportedException>(() => AccessPlatformSynchronisation.CreateAccessInstance()).Message);
            Assert.Equal(notSet, Assert.Throws<NotSupportedException>(() => Topology.CreatePublicDataModelManager(null, "v")).Message);

            // Once set, CreateAccessInstance calls this delegate and returns its kernel.
            AccessPlatformSynchronisation.Setter.CreateAccessInstanceFunctor = () => ORM.Create(DataKernelORMTests.Model());
            Access access = AccessPlatformSynchronisation.CreateAccessInstance();
            Assert.NotNull(access.DataAspect.GetGenerator<IObjectBase>("Rack"));
            DataKernelORMTests.Close(access);
            // A second assignment is refused even when it sets a different value.
            Assert.Equal(alreadySet, Assert.Throws<InvalidOperationException>(() => AccessPlatformSynchronisation.Setter.CreateAccessInstanceFunctor = () => null).Message);

            // The stream holds one byte equal to the name's length, so "abc" reads back 3. This
            // shows that the facade passes its argument to the functor.
            Platform.Setter.ConvertIBinFileFunctor = file => new MemoryStream(new byte[] { (byte)file.Length });
            Assert.Equal(3, Platform.ConvertIBinFile("abc").ReadByte());
            Assert.Equal(alreadySet, Assert.Throws<InvalidOperationException>(() => Platform.Setter.ConvertIBinFileFunctor = null).Message);
        }
    }
}
