/*
 * Tests the reader that turns model XML into a kernel schema. Read parses one or more XML texts.
 * Configure then writes entity types, relations and model parts into the kernel inside a write
 * transaction, and GetEntityTypeInfo reports the types read. The tests also cover the refusal of
 * duplicate or unresolved definitions, the multiplicity string conversions, and the resolution of
 * generic type names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using torneTec.Common.DataFramework.DataKernelBase;
using torneTec.Common.DataFramework.DataKernelInMemory;
using torneTec.Common.Foundation.BasicDataStructures.Misc;
using TorneTec.Hbc.Data;
using Xunit;

namespace torneTec.Tests.DataKernelCore
{
    public class ConfigReaderTests
    {
        /// <summary>
        /// Each XML string gets its own StringReader, the form that both Read and
        /// DataKernelInMemory.Create take.
        /// </summary>
        private static TextReader[] Readers(params string[] xml)
        {
            return xml.Select(x => (TextReader)new StringReader(x)).ToArray();
        }

        /// <summary>
        /// Wraps the content in the same Model root and namespace that the other model texts here
        /// use, so each bad case differs from a valid model only in its content.
        /// </summary>
        private static string Model(string content)
        {
            return "<Model xmlns=\"urn:torneTec:Hbc:Data\">" + content + "</Model>";
        }

        [Fact]
        public void ReadAndConfigure_BuildTheSchemaInTheKernel()
        {
            Access access = DataKernelInMemory.Create();
            var reader = new ConfigReader(access);
            // Configure writes into the kernel, so it runs between this start and the
            // EndWriteTransaction below.
            IAccessTransaction t = access.TransactionAspect.StartWriteTransaction(true, true);
            reader.Read(Readers(DataKernelInMemoryTests.Garage));
            reader.Configure();
            access.TransactionAspect.EndWriteTransaction(t);

            IDataAccessor<string> name = access.DataAspect.GetDataAccessor<string>("Name");
            IRelationAccessor types = access.DataAspect.GetRelationAccessor("EntityTypeEntities");
            Assert.Contains("Person", types.TopNodes.Select(name.GetValue));
            Assert.Contains("Car", types.TopNodes.Select(name.GetValue));
            IObjectBase owns = access.DataAspect.GetRelationAccessor("RelationEntities").TopNodes.Single(r => name.GetValue(r) == "Owns");
            // The inverse of Owns is reached through the InverseRelation relation. Its
            // TargetMultiplicity is stored as a string and is parsed back into the enum before
            // comparing.
            IObjectBase inverse = access.DataAspect.GetRelationAccessor("InverseRelation").Children(owns).Single();
            Assert.Equal("OwnedBy", name.GetValue(inverse));
            Assert.Equal(Multiplicity.One, Enum.Parse(typeof(Multiplicity), access.DataAspect.GetDataAccessor<string>("TargetMultiplicity").GetValue(inverse)));
            Assert.Equal(1.0, access.DataAspect.GetDataAccessor<double>("InitialVersion").GetValue(
                access.DataAspect.GetRelationAccessor("ModelPartEntities").TopNodes.Single()));
        }

        [Fact]
        public void GetEntityTypeInfo_ListsTypesWithVersionAndProperties()
        {
            // GetEntityTypeInfo needs only Read: no transaction and no Configure.
            var reader = new ConfigReader(DataKernelInMemory.Create());
            reader.Read(Readers(DataKernelInMemoryTests.Garage));

            // Each entry is a triple keyed here by its First (the type name). Second holds the
            // version and Third the property list of name/type pairs.
            var info = reader.GetEntityTypeInfo().ToDictionary(i => i.First);
            Assert.Equal(new[] { "Car", "Person" }, info.Keys.OrderBy(k => k).ToArray());
            Assert.Equal(1.0, info["Person"].Second);
            // Properties are compared as name plus Type.Name and sorted, so their order in the
            // model does not matter.
            Assert.Equal(new[] { "Age:Int32", "Name:String" },
                info["Person"].Third.Select(p => p.First + ":" + p.Second.Name).OrderBy(p => p).ToArray());
            // A collection property is reported with the type IList<string>.
            Assert.Contains(info["Car"].Third, p => p.Second == typeof(IList<string>));
        }

        [Fact]
        public void DuplicateNames_AreRefused()
        {
            // A duplicate entity type inside one definition is refused only when Create builds the
            // kernel. Two definitions with one part name are refused already by Read, even though
            // their versions differ.
            string twice = Model("<ModelPartDefinition name=\"A\" version=\"1\"><EntityType name=\"T\" /><EntityType name=\"T\" /></ModelPartDefinition>");
            Assert.Throws<AccessException>(() => DataKernelInMemory.Create(Readers(twice)));

            string twoParts = Model("<ModelPartDefinition name=\"A\" version=\"1\" /><ModelPartDefinition name=\"A\" version=\"2\" />");
            Assert.Throws<ArgumentException>(() => new ConfigReader(DataKernelInMemory.Create()).Read(Readers(twoParts)));
        }

        [Fact]
        public void BadMetamodels_AreRefused()
        {
            // Read accepts an extension whose definition is absent. The error shows up from
            // GetEntityTypeInfo, and ToList forces any deferred enumeration inside the assertion.
            string noDefinition = Model("<ModelPartExtension name=\"Missing\"><EntityType name=\"T\" /></ModelPartExtension>");
            var reader = new ConfigReader(DataKernelInMemory.Create());
            reader.Read(Readers(noDefinition));
            Assert.Throws<InitializationException>(() => reader.GetEntityTypeInfo().ToList());

            // A relation role naming an entity type that was never defined fails on the lookup of
            // that name.
            string unknownRole = Model("<ModelPartDefinition name=\"A\" version=\"1\"><Relation name=\"R\"><Source><EntityTypeRef name=\"Nobody\" /></Source></Relation></ModelPartDefinition>");
            Assert.Throws<KeyNotFoundException>(() => DataKernelInMemory.Create(Readers(unknownRole)));

            string unknownSetElement = Model("<ModelPartDefinition name=\"A\" version=\"1\"><EntityType name=\"T\" /></ModelPartDefinition><EntityTypeSet name=\"S\"><Whatever /></EntityTypeSet>");
            // xUnit's Assert.Throws<Exception> demands exactly Exception, not a subclass, for the
            // unknown element inside a set.
            Assert.Throws<Exception>(() => DataKernelInMemory.Create(Readers(unknownSetElement)));
        }

        [Fact]
        public void MultiplicityString_ConvertsBothWays()
        {
            Assert.Equal(Multiplicity.One, MultiplicityString.GetMultiplicity("0..1"));
            Assert.Equal(Multiplicity.Many, MultiplicityString.GetMultiplicity("0..n"));
            // A bounded upper limit above one also counts as Many. Only "0..n" is written back for
            // Many.
            Assert.Equal(Multiplicity.Many, MultiplicityString.GetMultiplicity("1..5"));
            Assert.Equal("0..1", MultiplicityString.MultiplicityToString(Multiplicity.One));
            Assert.Equal("0..n", MultiplicityString.MultiplicityToString(Multiplicity.Many));
            // The inverse string swaps the two forms: "0..1" becomes "0..n" and the reverse.
            Assert.Equal("0..n", MultiplicityString.GetInverseString("0..1"));
            Assert.Equal("0..1", MultiplicityString.GetInverseString("0..n"));
        }

        [Fact]
        public void Resolve_ResolvesGenericNamesAndTypeArguments()
        {
            // Resolve reads CLR-style names with a backtick arity and bracketed type arguments. An
            // empty pair list means there are no placeholders.
            Assert.Equal(typeof(Dictionary<string, Uri>),
                ConfigReader.Resolve("System.Collections.Generic.Dictionary`2[System.String,System.Uri]", Enumerable.Empty<torneTec.Common.Foundation.FundamentalTypes.Pair<string, Type>>()));
            // The placeholder T is taken from the pairs, also when nested. Here
            // Dictionary`2[Int32,T] with T = Uri becomes Dictionary<int, Uri> inside the List.
            Assert.Equal(typeof(List<Dictionary<int, Uri>>),
                ConfigReader.Resolve("System.Collections.Generic.List`1[System.Collections.Generic.Dictionary`2[System.Int32,T]]",
                    new[] { new torneTec.Common.Foundation.FundamentalTypes.Pair<string, Type>("T", typeof(Uri)) }));
            // A non-generic type outside the base library resolves by its full name as well.
            Assert.Equal(typeof(torneTec.Common.Foundation.FundamentalTypes.Bool3), ConfigReader.Resolve("torneTec.Common.Foundation.FundamentalTypes.Bool3", Enumerable.Empty<torneTec.Common.Foundation.FundamentalTypes.Pair<string, Type>>()));
        }
    }
}
