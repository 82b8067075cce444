/*
 * Opens an MSI database and, in the constructor, copies its ProductCode and UpgradeCode properties
 * and the rows of CT_BS_Info, CT_BS_Properties, Feature and CT_BS_Actions into in-memory stores.
 * Callers then read those stores without touching the database. Only GetPackageDbData and
 * GetActionDbData query the database afterwards, by decoding a _Streams row. They therefore have
 * to be called before CloseMsiFile or Dispose drops the database reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.SetupGen.Bootstrapper.DataStores.Interfaces;
using torneTec.SetupGen.Helpers.MsiFileAccess;
using WindowsInstaller;

namespace torneTec.SetupGen.Bootstrapper.DataStores
{
    /// <summary>
    /// The features of an MSI file.
    /// </summary>
    public class MsiFeatures
    {
        private readonly List<MsiFeature> features = new List<MsiFeature>();

        public IList<MsiFeature> Features
        {
            get { return features; }
        }
    }

    /// <summary>
    /// An MSI file of the product with the bootstrapper's tables: CT_BS_Info (Name, Value) the
    /// setup information, CT_BS_Properties (Name, Value) the bootstrapper properties,
    /// CT_BS_Actions (Name, ExecutePoint, Condition, Command, Arguments, Vital) the actions and
    /// _Streams (Name, Data in Base64) the cached package and action databases.
    /// </summary>
    public class InstallerFile : IDisposable
    {
        private Database database;
        private readonly InfoStore infoStore = new InfoStore();
        private readonly MsiFeatures msiFeatures = new MsiFeatures();
        /// <summary>
        /// Keys compare case-insensitively, so rows named "Foo" and "FOO" merge into one entry and
        /// the later row's value wins.
        /// </summary>
        private readonly Dictionary<string, string> bsProperties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly List<BsAction> actions = new List<BsAction>();

        public InstallerFile(string pathName)
        {
            PathName = pathName;
            database = Installer.OpenDatabase(pathName);
            ProductCode = database.GetProperty("ProductCode");
            UpgradeCode = database.GetProperty("UpgradeCode");
            foreach (IDictionary<string, string> row in database.Table("CT_BS_Info"))
            {
                // The indexer is used rather than Add, so a repeated Name overwrites the earlier
                // value instead of throwing; the InfoStore dictionary also ignores case.
                infoStore.Info[row["Name"]] = row["Value"];
            }

            foreach (IDictionary<string, string> row in database.Table("CT_BS_Properties"))
            {
                bsProperties[row["Name"]] = row["Value"];
            }

            foreach (IDictionary<string, string> row in database.Table("Feature"))
            {
                string title;
                // Title is read as an optional column; a row without it gets an empty title.
                msiFeatures.Features.Add(new MsiFeature(row["Feature"], row.TryGetValue("Title", out title) ? title : string.Empty));
            }

            foreach (IDictionary<string, string> row in database.Table("CT_BS_Actions"))
            {
                string value;
                // ExecutePoint is parsed ignoring case and throws on a name that is not an
                // ActionExecutePoint member. Condition and Arguments default to empty. Vital is
                // true only for the exact text "1", so "true" or "01" give false.
                actions.Add(new BsAction
                {
                    Name = row["Name"],
                    ExecutePoint = (ActionExecutePoint)Enum.Parse(typeof(ActionExecutePoint), row["ExecutePoint"], true),
                    Condition = row.TryGetValue("Condition", out value) ? value : string.Empty,
                    Command = row["Command"],
                    Arguments = row.TryGetValue("Arguments", out value) ? value : string.Empty,
                    Vital = row.TryGetValue("Vital", out value) && "1" == value
                });
            }

            string timestamp;
            // The value comes from CT_BS_Info, so this line must follow the loop that fills
            // infoStore; it is empty when that table has no CreationTimestamp row.
            CreationTimeStamp = infoStore.Info.TryGetValue("CreationTimestamp", out timestamp) ? timestamp : string.Empty;
        }

        public string PathName { get; private set; }

        public string ProductCode { get; private set; }

        public string UpgradeCode { get; private set; }

        public string CreationTimeStamp { get; private set; }

        public InfoStore InfoStore
        {
            get { return infoStore; }
        }

        public MsiFeatures MsiFeatures
        {
            get { return msiFeatures; }
        }

        public IDictionary<string, string> BsProperties
        {
            get { return bsProperties; }
        }

        public IList<BsAction> Actions
        {
            get { return actions; }
        }

        public byte[] GetPackageDbData()
        {
            return GetStream("PackageDb");
        }

        public byte[] GetActionDbData()
        {
            return GetStream("ActionDb");
        }

        public void CloseMsiFile()
        {
            database = null;
        }

        public void Dispose()
        {
            CloseMsiFile();
        }

        private byte[] GetStream(string name)
        {
            // Name matches case-sensitively and only the first matching row counts; a missing
            // stream gives null rather than an empty array.
            IDictionary<string, string> row = database.Table("_Streams").FirstOrDefault(r => r["Name"] == name);
            return null == row ? null : Convert.FromBase64String(row["Data"]);
        }
    }
}
