using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using torneTec.CommonOperationsImplementations.ApplicationData;

namespace torneTec.CommonOperationsImplementations.DataTransformation
{
    /// <summary>One step of a migration: changes a data set of its version into the next; true when it changed something.</summary>
    public interface IMigrationStep
    {
        bool Migrate(XmlDocument dataSet);
    }

    /// <summary>A chain of migration steps, each from one data set version to a higher one.</summary>
    public interface IMigration
    {
        /// <summary>Compares versions with a tolerance, as numbers like 2.7 are not exact.</summary>
        IEqualityComparer<double> VersionComparer { get; }

        void AddMigrationStep(double migrateFrom, double migrateTo, IMigrationStep migrationStep);

        /// <summary>
        /// Runs the steps from the data set's version on, each step from the version reached (or
        /// from below it to above it), until no step follows; the data set then carries the
        /// version reached. True when a step changed something.
        /// </summary>
        /// <exception cref="InvalidDataException">The data set carries no version.</exception>
        bool Migrate(XmlDocument dataSet);
    }

    /// <summary>The access to what a data set carries beside its entities: its version and its entity ids.</summary>
    public interface IDataSetXmlTransformation
    {
        /// <exception cref="InvalidDataException">The data set carries no version.</exception>
        double GetVersion(XmlDocument dataSet);

        void SetVersion(XmlDocument dataSet, double version);

        /// <summary>The id after the highest entity id in the data set.</summary>
        long GetNextEntityId(XmlDocument dataSet);
    }

    /// <summary>A data set whose root element carries its version in the attribute "version".</summary>
    public class DataSetXmlTransformation : IDataSetXmlTransformation
    {
        private const string VersionAttribute = "version";

        public double GetVersion(XmlDocument dataSet)
        {
            double version;
            string text = dataSet.DocumentElement == null ? string.Empty : dataSet.DocumentElement.GetAttribute(VersionAttribute);
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out version))
            {
                throw new InvalidDataException("The data set carries no version.");
            }
            return version;
        }

        public void SetVersion(XmlDocument dataSet, double version)
        {
            dataSet.DocumentElement.SetAttribute(VersionAttribute, version.ToString(CultureInfo.InvariantCulture));
        }

        public long GetNextEntityId(XmlDocument dataSet)
        {
            long highest = 0, id;
            foreach (XmlElement entity in dataSet.GetElementsByTagName(XmlNames.ExchangeEntity))
            {
                if (long.TryParse(entity.GetAttribute(XmlNames.ExchangeEntityId), NumberStyles.Integer, CultureInfo.InvariantCulture, out id))
                {
                    highest = Math.Max(highest, id);
                }
            }
            return highest + 1;
        }
    }

    /// <summary>Makes migration steps of the functions that change a data set.</summary>
    public static class MigrationStepAdapter
    {
        public static IMigrationStep Create(Func<XmlDocument, bool> migrate, IDataSetXmlTransformation transformation)
        {
            return new Step(migrate);
        }

        /// <summary>A step that draws new entity ids: they follow the highest id of the data set.</summary>
        public static IMigrationStep Create(Func<XmlDocument, Func<long>, bool> migrate, IDataSetXmlTransformation transformation)
        {
            return new Step(dataSet =>
            {
                long next = transformation.GetNextEntityId(dataSet);
                return migrate(dataSet, () => next++);
            });
        }

        private class Step : IMigrationStep
        {
            private readonly Func<XmlDocument, bool> migrate;

            internal Step(Func<XmlDocument, bool> migrate)
            {
                this.migrate = migrate;
            }

            public bool Migrate(XmlDocument dataSet)
            {
                return migrate(dataSet);
            }
        }
    }

    public class Migration : IMigration
    {
        private readonly List<Tuple<double, double, IMigrationStep>> steps = new List<Tuple<double, double, IMigrationStep>>();
        private readonly IDataSetXmlTransformation transformation = new DataSetXmlTransformation();

        public IEqualityComparer<double> VersionComparer { get; } = new ToleranceComparer();

        public void AddMigrationStep(double migrateFrom, double migrateTo, IMigrationStep migrationStep)
        {
            steps.Add(Tuple.Create(migrateFrom, migrateTo, migrationStep));
        }

        public bool Migrate(XmlDocument dataSet)
        {
            double version = transformation.GetVersion(dataSet);
            bool anyChange = false;
            Tuple<double, double, IMigrationStep> step;
            while ((step = steps.FirstOrDefault(s => VersionComparer.Equals(s.Item1, version))
                ?? steps.FirstOrDefault(s => s.Item1 < version && version < s.Item2 && !VersionComparer.Equals(s.Item2, version))) != null)
            {
                anyChange = step.Item3.Migrate(dataSet) | anyChange;
                version = step.Item2;
                transformation.SetVersion(dataSet, version);
            }
            return anyChange;
        }

        private class ToleranceComparer : IEqualityComparer<double>
        {
            private const double Tolerance = 1e-9;

            public bool Equals(double x, double y)
            {
                return Math.Abs(x - y) < Tolerance;
            }

            public int GetHashCode(double obj)
            {
                return Math.Round(obj, 6).GetHashCode();
            }
        }
    }
}
