/*
 * Builds a version migrator for XML data sets by registering a fixed chain of from/to version
 * steps, each wrapping an XmlDocument rewrite through one shared transformer. Callers can cap the
 * chain at a target version, and by default every step is registered.
 */
namespace torneTec.Common.CorePlatformManagement.Operations
{
    using System;
    using System.Xml;
    using torneTec.CommonOperationsImplementations.ApplicationData;
    using torneTec.CommonOperationsImplementations.DataTransformation;
    using torneTec.Common.CorePlatformManagement.Operations.MigrationSteps;

    public static class Migration
    {
        public static IMigration CreateMigrator(double targetVersion = double.PositiveInfinity)
        {
            IMigration migrator = new torneTec.CommonOperationsImplementations.DataTransformation.Migration();
            IDataSetXmlTransformation transformer = new DataSetXmlTransformation();

            // Versions 1.2 and 1.3 both jump straight to 1.6 through the same step, so data at
            // either version joins the chain at 1.6.
            var changeSet = new[]
            {
                (MigrateFrom: 1.0, MigrateTo: 1.1, MigrationSteps: MigrationStepAdapter.Create(Migration11.Migrate, transformer)),
                (MigrateFrom: 1.1, MigrateTo: 1.2, MigrationSteps: MigrationStepAdapter.Create(Migration12.Migrate, transformer)),
                (MigrateFrom: 1.2, MigrateTo: 1.6, MigrationSteps: MigrationStepAdapter.Create(Migration12To16, transformer)),
                (MigrateFrom: 1.3, MigrateTo: 1.6, MigrationSteps: MigrationStepAdapter.Create(Migration12To16, transformer)),
                (MigrateFrom: 1.6, MigrateTo: 1.9, MigrationSteps: MigrationStepAdapter.Create(Migration19.Migrate, transformer)),
                (MigrateFrom: 1.9, MigrateTo: 2.6, MigrationSteps: MigrationStepAdapter.Create(Migration26.Migrate, transformer)),
                (MigrateFrom: 2.6, MigrateTo: 2.7, MigrationSteps: MigrationStepAdapter.Create(Migration27.Migrate, transformer)),
                (MigrateFrom: 2.7, MigrateTo: 2.9, MigrationSteps: MigrationStepAdapter.Create(Migration29.Migrate, transformer)),
                (MigrateFrom: 2.9, MigrateTo: 3.3, MigrationSteps: MigrationStepAdapter.Create(Migration33.Migrate, transformer)),
            };

            foreach (var migrationStep in changeSet)
            {
                // A step is kept when its end version is below the target or equal to it under the
                // migrator's comparer. For example, a target of 2.7 keeps every step up to 2.6 to
                // 2.7 and drops 2.7 to 2.9 and 2.9 to 3.3.
                if (migrationStep.MigrateTo < targetVersion
                    || migrator.VersionComparer.Equals(migrationStep.MigrateTo, targetVersion))
                {
                    migrator.AddMigrationStep(migrationStep.MigrateFrom, migrationStep.MigrateTo, migrationStep.MigrationSteps);
                }
            }

            return migrator;
        }

        /// <summary>
        /// Removes every ExchangeProperty element whose name attribute is MemberOfRack, and reports
        /// success whether or not any were found.
        /// </summary>
        private static bool Migration12To16(XmlDocument documentToMigrate)
        {
            var nodeList = documentToMigrate.SelectNodes($"//{torneTec.CommonOperationsImplementations.ApplicationData.XmlNames.ExchangeProperty}[@{torneTec.CommonOperationsImplementations.ApplicationData.XmlNames.ExchangePropertyName}='MemberOfRack']");

            if (nodeList == null)
            {
                return true;
            }

            foreach (XmlNode node in nodeList)
            {
                // A node without a parent is left in place instead of throwing.
                node.ParentNode?.RemoveChild(node);
            }

            //Even if non were found, we have a success at this point
            return true;
        }
    }
}
