/*
 * Holds a detached copy of the module settings in plain auto-properties and synchronizes it with a
 * CmnDSConfigurationAdapter created in the constructor. ApplyValuesToConfiguration copies the
 * properties from this object into the adapter, which writes them to the settings store.
 * ResetValuesToConfiguration copies them back from the adapter, which reads them with defaults.
 * Initialize and the list conversions forward to the adapter, and Initialize has to run before
 * either copy because the adapter's properties need the module type.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;

namespace torneTec.Common.ECUDiagnostics.Base.UCDAccess
{
    /// <summary>
    /// This class provides a configurator for the settings.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("3288144E-AE4E-47A9-921A-C035038B874C")]
    [ComVisible(true)]
    [ComDefaultInterface(typeof(ICmnDSConfigurationConfigurator))]
    public class CmnDSConfigurationConfigurator : ICmnDSConfigurationConfigurator, ICmnDSConfigurationAdapter
    {
        private readonly ICmnDSConfigurationAdapter adapter;

        /// <inheritdoc/>
        public int ConfigureMAPortRefreshInterfaces { get; set; }

        /// <inheritdoc/>
        public int ConfigureMAPortStartUp { get; set; }

        /// <summary>
        /// This class provides a configurator for the settings.
        /// </summary>
        public CmnDSConfigurationConfigurator()
        {
            adapter = new CmnDSConfigurationAdapter();
        }

        /// <inheritdoc/>
        public void ApplyValuesToConfiguration()
        {
            if (adapter != null)
            {
                ApplyPorpertyValues(this, adapter, typeof(ICmnDSConfigurationConfigurator), typeof(ICmnDSConfigurationAdapter));
            }
        }

        /// <inheritdoc/>
        public string ConvertListToString(IEnumerable enumerable)
        {
            return adapter.ConvertListToString(enumerable);
        }

        /// <inheritdoc/>
        public IEnumerable ConvertStringToList(string textList)
        {
            return adapter.ConvertStringToList(textList);
        }

        /// <inheritdoc/>
        public void Initialize(ModuleTypes type)
        {
            adapter.Initialize(type);
        }

        /// <inheritdoc/>
        public void ResetValuesToConfiguration()
        {
            if (adapter != null)
            {
                ApplyPorpertyValues(adapter, this, typeof(ICmnDSConfigurationAdapter), typeof(ICmnDSConfigurationConfigurator));
            }
        }

        /// <summary>
        /// Pairs properties that have the same name and the same property type across the two
        /// interface types, copying only where the source can be read and the target written; a
        /// property on only one side is skipped. For Apply, ConfigureMAPortStartUp is read from
        /// this object through the configurator interface and assigned to the adapter's property,
        /// which writes it to settings.
        /// </summary>
        private void ApplyPorpertyValues(object source, object target, Type sourceType, Type targeType)
        {
            PropertyInfo[] sourceProperties = sourceType.GetProperties();
            PropertyInfo[] targetProperties = targeType.GetProperties();

            foreach (PropertyInfo targetPropertyInfo in targetProperties)
            {
                foreach (PropertyInfo sourcePropertyInfo in sourceProperties)
                {
                    if (sourcePropertyInfo.Name == targetPropertyInfo.Name && sourcePropertyInfo.PropertyType == targetPropertyInfo.PropertyType && targetPropertyInfo.CanWrite && sourcePropertyInfo.CanRead)
                    {
                        targetPropertyInfo.SetValue(target, sourcePropertyInfo.GetValue(source, null), null);
                    }
                }
            }
        }
    }
}
