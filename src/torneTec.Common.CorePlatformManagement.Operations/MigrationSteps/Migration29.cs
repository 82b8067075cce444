namespace torneTec.Common.CorePlatformManagement.Operations.MigrationSteps
{
    using System.Xml;

    using torneTec.CommonOperationsImplementations.ApplicationData;

    /// <summary>
    /// Provides migration methods for the platform manager desktop, version 2020-B.
    /// </summary>
    public static class Migration29
    {
        /// <summary>
        /// Removes feature sets if necessary.
        /// </summary>
        /// <param name="documentToMigrate">The hardware topology document to migrate.</param>
        /// <returns>Indicates whether the migration step yielded a migrated hardware topology.</returns>
        public static bool Migrate(XmlDocument documentToMigrate)
        {
            MigrateSupportedFeatures(documentToMigrate);
            return true;
        }

        #region MigrateSupportedFeatures

        /// <summary>
        /// Deletes every FeatureSet entity in the document; featureSets is a snapshot, so removing
        /// nodes while iterating does not skip any.
        /// </summary>
        private static void MigrateSupportedFeatures(XmlDocument documentToMigrate)
        {
            // Remove all feature sets
            // Remove their parent relation ToSupportedFeatures if it is empty afterwards
            var featureSets = documentToMigrate.SelectNodes("//" + XmlNames.ExchangeEntity + "[@" + XmlNames.ExchangeEntityType + "='FeatureSet']");

            foreach (XmlNode featureSet in featureSets)
            {
                var entity = featureSet.ParentNode;
                if (entity != null)
                {
                    entity.RemoveChild(featureSet);

                    // Only a parent left with no children is removed, so parents holding other
                    // content remain.
                    if (entity.ChildNodes.Count == 0)
                    {
                        entity.ParentNode?.RemoveChild(entity);
                    }
                }
            }
        }

        #endregion MigrateSupportedFeatures
    }
}
