/*
 * ApiInfo holds the per-MA-port settings that other code reads, such as synchronization rules,
 * file-dialog formats, sub-element name formats and feature flags. Each setting sits in an
 * InternalAPIInfoElement, which reports a built-in default until a value is assigned. Instances
 * come from two paths. CreateInstance builds one and lets a ConfigurationReader fill it in.
 * GetInstance looks one up in the XILAPIInfoProvider list and, if none matches, falls back to a
 * fresh object holding only defaults. Most setters are internal, so only code in this assembly can
 * change those values, while ordering and display go through the port identifier's text.
 */
namespace torneTec.Common.XILAPIAccess.Wrapper
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using torneTec.Common.XILAPIAccess.Access;
    using torneTec.Common.XILAPIInterfaces.Enums;
    using torneTec.Common.XILAPIInterfaces.Interfaces.Model;

    /// <summary>
    /// Contains available MA port information.
    /// </summary>
    /// <seealso cref="MarshalByRefObject" />
    /// <seealso cref="IComparable" />
    /// <seealso cref="IAPIInfo" />
    public class ApiInfo : MarshalByRefObject, IComparable, IAPIInfo
    {
        /// <summary>
        /// Backs MAPortIdentifier, ToString and, through ToString, CompareTo. The public
        /// constructor lets this be null.
        /// </summary>
        private readonly IMAPortIdentifier maPortIdentifier;

        /// <summary>
        /// Each ApiInfo gets its own dictionary from SyncConfigurationDefault, because the
        /// initializer runs once per instance, so an assigned configuration on one instance never
        /// changes another's default.
        /// </summary>
        private readonly InternalAPIInfoElement<IReadOnlyDictionary<APICall, SynchronizationType>>
            apiCallConfiguration = new InternalAPIInfoElement<IReadOnlyDictionary<APICall, SynchronizationType>>(
                SyncConfigurationDefault());

        private readonly InternalAPIInfoElement<AutoRepeadBehavior> autoRepeadBehavior =
            new InternalAPIInfoElement<AutoRepeadBehavior>(AutoRepeadBehavior.MeasurementBased);

        private readonly InternalAPIInfoElement<bool> checkAvailablePortTypes =
            new InternalAPIInfoElement<bool>(true);

        private readonly InternalAPIInfoElement<RelatedFileBehavior> defaultRelatedFileBehavior =
            new InternalAPIInfoElement<RelatedFileBehavior>(XILAPIInterfaces.Enums.RelatedFileBehavior.Ask);

        private readonly InternalAPIInfoElement<bool> enableClockFailerDetector =
            new InternalAPIInfoElement<bool>(true);

        /// <summary>
        /// The default file filter "*.*" matches any file name until a configuration sets a
        /// narrower one.
        /// </summary>
        private readonly InternalAPIInfoElement<string> fileExtension = new InternalAPIInfoElement<string>("*.*");

        /// <summary>
        /// Default display format for the file dialog comes from the resource file, not from a
        /// literal.
        /// </summary>
        private readonly InternalAPIInfoElement<string> fileExtensionDialogFormat =
            new InternalAPIInfoElement<string>(Resource.XIL_API_File_Extension_Dialog_Format_Default);

        private readonly InternalAPIInfoElement<bool> observerIgnoreNullValue =
            new InternalAPIInfoElement<bool>(false);

        private readonly InternalAPIInfoElement<bool> rasterContainsVariableGroupName =
            new InternalAPIInfoElement<bool>(false);

        private readonly InternalAPIInfoElement<bool> restartIfNoStartOrStopTriggerDefined =
            new InternalAPIInfoElement<bool>(false);

        private readonly Settings settings = new Settings();

        /// <summary>
        /// Three is returned until configuration or a caller assigns another count.
        /// </summary>
        private readonly InternalAPIInfoElement<int> stopMeasurementErrorCount =
            new InternalAPIInfoElement<int>(3);

        /// <summary>
        /// The empty default matters: SignalInfo.CreateUniqueNameForMatrixElement throws when this
        /// is null or empty. So enabling SupportSubElementMeasurement without a matrix format makes
        /// UniqueVariableName fail for matrix elements.
        /// </summary>
        private readonly InternalAPIInfoElement<string> subElementMatrixFormat =
            new InternalAPIInfoElement<string>(string.Empty);

        /// <summary>
        /// Same rule as the matrix format: an empty value here makes UniqueVariableName throw for
        /// vector element signals once sub-element measurement is enabled.
        /// </summary>
        private readonly InternalAPIInfoElement<string> subElementVectorFormat =
            new InternalAPIInfoElement<string>(string.Empty);

        private readonly InternalAPIInfoElement<bool> supported = new InternalAPIInfoElement<bool>(true);

        /// <summary>
        /// The default list includes Ask, which is also the DefaultRelatedFileBehavior default, so
        /// the two defaults agree. The array is created once per instance.
        /// </summary>
        private readonly InternalAPIInfoElement<IList<RelatedFileBehavior>> supportedRelatedFileBehavior =
            new InternalAPIInfoElement<IList<RelatedFileBehavior>>(new[]
                                                                       {
                                                                           RelatedFileBehavior.Load,
                                                                           RelatedFileBehavior.Ignore,
                                                                           RelatedFileBehavior.Ask
                                                                       });

        private readonly InternalAPIInfoElement<bool> supportMetaData =
            new InternalAPIInfoElement<bool>(false);

        /// <summary>
        /// While this stays false, SignalInfo.UniqueVariableName returns the variable's unique name
        /// unchanged, and the format strings above are never read.
        /// </summary>
        private readonly InternalAPIInfoElement<bool> supportSubElementMeasurement =
            new InternalAPIInfoElement<bool>(false);

        private readonly InternalAPIInfoElement<bool> supportTrigger = new InternalAPIInfoElement<bool>(true);

        private readonly InternalAPIInfoElement<bool> synchronizeCalls =
            new InternalAPIInfoElement<bool>(false);

        /// <summary>
        /// Holds an empty string via the public constructor, null via the GetInstance fallback, and
        /// the given folder via CreateInstance.
        /// </summary>
        private readonly string testbenchManifestFolder;

        private readonly InternalAPIInfoElement<bool> useVariableDescriptionFromOtherProductVersion =
            new InternalAPIInfoElement<bool>(true);

        private readonly InternalAPIInfoElement<string> variablePathSeperator =
            new InternalAPIInfoElement<string>(string.Empty);

        private readonly InternalAPIInfoElement<string> variableSubString =
            new InternalAPIInfoElement<string>(string.Empty);

        /// <summary>
        /// Not readonly and not set inline, because its default depends on the port version. Both
        /// constructors assign it through SetVersionDependentDefaults; a constructor that skipped
        /// that call would leave it null and make SupportAvailableTasks throw.
        /// </summary>
        private InternalAPIInfoElement<bool> supportAvailableTasks;

        /// <summary>
        /// This constructor reads maPortIdentifier.Version directly, so unlike the public
        /// constructor it needs a non-null identifier.
        /// </summary>
        private ApiInfo(IMAPortIdentifier maPortIdentifier, string testbenchManifestFolder)
        {
            this.maPortIdentifier = maPortIdentifier;
            this.testbenchManifestFolder = testbenchManifestFolder;

            this.SetVersionDependentDefaults(maPortIdentifier.Version);
        }

        /// <summary>
        /// The check is an exact string comparison. "2.0.0" and "2.0.1" default to false, while
        /// every other value, such as "2.0", "2.1.0" or null, defaults to true.
        /// </summary>
        private void SetVersionDependentDefaults(string maPortVersion)
        {
            if (maPortVersion == "2.0.1" || maPortVersion == "2.0.0")
            {
                this.supportAvailableTasks = new InternalAPIInfoElement<bool>(false);
            }
            else
            {
                this.supportAvailableTasks = new InternalAPIInfoElement<bool>(true);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApiInfo"/> class.
        /// </summary>
        /// <param name="maPortIdentifier">The MA port identifier.</param>
        public ApiInfo(IMAPortIdentifier maPortIdentifier)
        {
            this.maPortIdentifier = maPortIdentifier;
            this.testbenchManifestFolder = string.Empty;

            // A null identifier passes a null version, which falls to the else branch, so
            // SupportAvailableTasks defaults to true.
            this.SetVersionDependentDefaults(maPortIdentifier != null ? maPortIdentifier.Version : null);
        }

        /// <inheritdoc />
        public IReadOnlyDictionary<APICall, SynchronizationType> APICallConfiguration
        {
            get
            {
                // Returns the assigned dictionary once set, otherwise the per-instance default
                // from SyncConfigurationDefault.
                return this.apiCallConfiguration.Value;
            }

            set
            {
                // Any assignment, including null or a dictionary equal to the default, marks the
                // element as set. Afterwards the getter returns exactly what was assigned and
                // never the default again.
                this.apiCallConfiguration.Value = value;
            }
        }

        /// <inheritdoc />
        public AutoRepeadBehavior AutoRepeadBehavior
        {
            get
            {
                return this.autoRepeadBehavior.Value;
            }

            set
            {
                this.autoRepeadBehavior.Value = value;
            }
        }

        /// <inheritdoc />
        public bool CheckAvailablePortTypes
        {
            get
            {
                return this.checkAvailablePortTypes.Value;
            }

            set
            {
                this.checkAvailablePortTypes.Value = value;
            }
        }

        /// <inheritdoc />
        public RelatedFileBehavior DefaultRelatedFileBehavior
        {
            get
            {
                return this.defaultRelatedFileBehavior.Value;
            }

            // Internal, so only this assembly can change it, for example
            // ConfigurationReader.InitApiInfo via CreateInstance. Callers of IAPIInfo can only
            // read it.
            internal set
            {
                this.defaultRelatedFileBehavior.Value = value;
            }
        }

        /// <inheritdoc />
        public bool EnableClockFailerDetector
        {
            get
            {
                return this.enableClockFailerDetector.Value;
            }

            internal set
            {
                this.enableClockFailerDetector.Value = value;
            }
        }

        /// <inheritdoc />
        public string FileExtension
        {
            get
            {
                return this.fileExtension.Value;
            }

            internal set
            {
                this.fileExtension.Value = value;
            }
        }

        /// <inheritdoc />
        public string FileExtensionDialogFormat
        {
            get
            {
                return this.fileExtensionDialogFormat.Value;
            }

            internal set
            {
                this.fileExtensionDialogFormat.Value = value;
            }
        }

        /// <inheritdoc />
        public IMAPortIdentifier MAPortIdentifier
        {
            get
            {
                return this.maPortIdentifier;
            }
        }

        /// <inheritdoc />
        public bool ObserverIgnoreNullValue
        {
            get
            {
                return this.observerIgnoreNullValue.Value;
            }

            set
            {
                this.observerIgnoreNullValue.Value = value;
            }
        }

        /// <inheritdoc />
        public bool RasterContainsVariableGroupName
        {
            get
            {
                return this.rasterContainsVariableGroupName.Value;
            }

            set
            {
                this.rasterContainsVariableGroupName.Value = value;
            }
        }

        /// <inheritdoc />
        public bool RestartIfNoStartOrStopTriggerDefined
        {
            get
            {
                return this.restartIfNoStartOrStopTriggerDefined.Value;
            }

            set
            {
                this.restartIfNoStartOrStopTriggerDefined.Value = value;
            }
        }

        /// <inheritdoc />
        public ISettings Settings
        {
            get
            {
                // Always the same Settings object for this ApiInfo. Its EnableSynchronization
                // reports true until a function is supplied through
                // SetEnableSynchronizationFunction.
                return this.settings;
            }
        }

        /// <inheritdoc />
        public int StopMeasurementErrorCount
        {
            get
            {
                return this.stopMeasurementErrorCount.Value;
            }

            set
            {
                this.stopMeasurementErrorCount.Value = value;
            }
        }

        /// <inheritdoc />
        public string SubElementMatrixFormat
        {
            get
            {
                return this.subElementMatrixFormat.Value;
            }

            internal set
            {
                this.subElementMatrixFormat.Value = value;
            }
        }

        /// <inheritdoc />
        public string SubElementVectorFormat
        {
            get
            {
                return this.subElementVectorFormat.Value;
            }

            internal set
            {
                this.subElementVectorFormat.Value = value;
            }
        }

        /// <inheritdoc />
        public bool SupportAvailableTasks
        {
            get
            {
                // Relies on the element assigned during construction; its default is the
                // version-dependent value unless configuration assigned another.
                return this.supportAvailableTasks.Value;
            }

            internal set
            {
                this.supportAvailableTasks.Value = value;
            }
        }

        /// <inheritdoc />
        public bool Supported
        {
            get
            {
                return this.supported.Value;
            }

            internal set
            {
                this.supported.Value = value;
            }
        }

        /// <inheritdoc />
        public IList<RelatedFileBehavior> SupportedRelatedFileBehaviors
        {
            get
            {
                return this.supportedRelatedFileBehavior.Value;
            }

            internal set
            {
                this.supportedRelatedFileBehavior.Value = value;
            }
        }

        /// <inheritdoc />
        public bool SupportMetaData
        {
            get
            {
                return this.supportMetaData.Value;
            }

            internal set
            {
                this.supportMetaData.Value = value;
            }
        }

        /// <inheritdoc />
        public bool SupportSubElementMeasurement
        {
            get
            {
                // Read by SignalInfo.UniqueVariableName to decide whether matrix and vector
                // element signals get formatted sub-element names.
                return this.supportSubElementMeasurement.Value;
            }

            internal set
            {
                this.supportSubElementMeasurement.Value = value;
            }
        }

        /// <inheritdoc />
        public bool SupportTrigger
        {
            get
            {
                return this.supportTrigger.Value;
            }

            internal set
            {
                this.supportTrigger.Value = value;
            }
        }

        /// <inheritdoc />
        public bool SynchronizeCalls
        {
            get
            {
                return this.synchronizeCalls.Value;
            }

            set
            {
                this.synchronizeCalls.Value = value;
            }
        }

        /// <inheritdoc />
        public string TestbenchManifestFolder
        {
            get
            {
                return this.testbenchManifestFolder;
            }
        }

        /// <inheritdoc />
        public bool UseVariableDescriptionFromOtherProductVersion
        {
            get
            {
                return this.useVariableDescriptionFromOtherProductVersion.Value;
            }

            set
            {
                this.useVariableDescriptionFromOtherProductVersion.Value = value;
            }
        }

        /// <inheritdoc />
        public string VariablePathSeperator
        {
            get
            {
                return this.variablePathSeperator.Value;
            }

            internal set
            {
                this.variablePathSeperator.Value = value;
            }
        }

        /// <inheritdoc />
        public string VariableSubString
        {
            get
            {
                return this.variableSubString.Value;
            }

            internal set
            {
                this.variableSubString.Value = value;
            }
        }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <param name="maPortIdentifier">The ma port identifier.</param>
        /// <returns></returns>
        public static ApiInfo GetInstance(IMAPortIdentifier maPortIdentifier)
        {
            // Gets the provider instance that owns the list of ApiInfo objects.
            var temp = XILAPIInfoProvider.GetInstance();

            // The match is done by comparing each ApiInfo's port identifier with the given one.
            var result = (ApiInfo)temp.ApiInfos.FirstOrDefault(x => x.MAPortIdentifier.Equals(maPortIdentifier));
            // The explicit cast to ApiInfo throws InvalidCastException if the matched entry is
            // another IAPIInfo implementation. When nothing matches, the cast of null stays null
            // and this branch runs.
            if (result == null)
            {
                // The fallback carries only defaults and a null manifest folder. This method does
                // not add it to the provider list, so each unmatched call returns a separate
                // object, and values set on one are not seen by later calls.
                result = new ApiInfo(maPortIdentifier, null);
            }

            return result;
        }

        /// <summary>
        /// Gets the default synchronization call configuration dictionary.
        /// </summary>
        /// <returns></returns>
        public static Dictionary<APICall, SynchronizationType> SyncConfigurationDefault()
        {
            // Every call returns a new dictionary, so callers may modify it freely. Only
            // RequestStatus and TimeSpanSinceMeasurementStopped use OnMeasurementStart; all other
            // listed calls use None, and any APICall not listed has no entry at all.
            return new Dictionary<APICall, SynchronizationType>
                       {
                           { APICall.GetErrorText, SynchronizationType.None },
                           { APICall.GetStatus, SynchronizationType.None },
                           { APICall.GetStatusCount, SynchronizationType.None },
                           {
                               APICall.ReadArrayElement,
                               SynchronizationType.None
                           },
                           {
                               APICall.ReadermessageAppendNameSpace,
                               SynchronizationType.None
                           },
                           {
                               APICall.ReadermessageAppendVarName,
                               SynchronizationType.None
                           },
                           { APICall.ReadMatrixElement, SynchronizationType.None },
                           {
                               APICall.ReadMetaDataFromFile,
                               SynchronizationType.None
                           },
                           { APICall.ReadValue, SynchronizationType.None },
                           {
                               APICall.ReadVectorElement,
                               SynchronizationType.None
                           },
                           { APICall.RequestStatus, SynchronizationType.OnMeasurementStart },
                           { APICall.SaveDownloadedVariables, SynchronizationType.None },
                           { APICall.SetInstrumentData, SynchronizationType.None },
                           {
                               APICall.TimeSpanSinceMeasurementStopped,
                               SynchronizationType.OnMeasurementStart
                           },
                           { APICall.TimeStampUTC, SynchronizationType.None },
                           {
                               APICall.WriteMatrixElement,
                               SynchronizationType.None
                           },
                           { APICall.WriteValue, SynchronizationType.None }
                       };
        }

        /// <inheritdoc />
        public int CompareTo(object obj)
        {
            // Orders by the ordinal comparison of both ToString results, so any object with a
            // matching string compares as equal. With MAPortIdentifier text the vendor name
            // decides first, and uppercase letters sort before lowercase. A null obj makes
            // obj.ToString() throw.
            return (String.Compare(this.ToString(), obj.ToString(), StringComparison.Ordinal));
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // Depends entirely on the identifier's ToString. For MAPortIdentifier this gives
            // vendor, product, product version and XIL API version, which is also the key used by
            // CompareTo.
            return this.maPortIdentifier.ToString();
        }

        internal static ApiInfo CreateInstance(
            ConfigurationReader configurationReader, 
            string testbenchManifestFolder, 
            IMAPortIdentifier maPortIdentifier)
        {
            // The order matters. The constructor first sets the defaults, including the
            // version-dependent one, and InitApiInfo then assigns configured values through the
            // setters. Those assignments mark elements as set, so they take precedence over the
            // defaults.
            var result = new ApiInfo(maPortIdentifier, testbenchManifestFolder);

            // Anything the reader does not assign keeps reporting its default.
            configurationReader.InitApiInfo(result);

            return result;
        }

        /// <summary>
        /// Internal class used to save a value.
        /// This class is used as element of <see cref="ApiInfo"/>
        /// Each element has an own default value.
        /// When the <see cref="Value"/> will be set this element is no longer using the default value.
        /// The <see cref="Value"/> will be used.
        /// </summary>
        /// <typeparam name="T">The type of the parameter.</typeparam>
        private class InternalAPIInfoElement<T>
        {
            private readonly T defaultValue;

            /// <summary>
            /// A flag is used rather than comparing with the default. That way an explicit
            /// assignment of null, or of a value equal to the default, still counts as configured.
            /// </summary>
            private bool isDefault = true;

            private T value;

            public InternalAPIInfoElement(T defaultValue)
            {
                this.defaultValue = defaultValue;
            }

            public T DefaultValue
            {
                get
                {
                    return this.defaultValue;
                }
            }

            public T Value
            {
                get
                {
                    // Example: an element created with default 3 returns 3, and after Value = 5 it
                    // returns 5. After Value = 3 it returns the stored 3 with isDefault false.
                    return this.isDefault ? this.defaultValue : this.value;
                }

                set
                {
                    this.value = value;
                    // There is no way back: once set, the element never reports its default again,
                    // because nothing resets isDefault to true.
                    this.isDefault = false;
                }
            }
        }
    }
}
