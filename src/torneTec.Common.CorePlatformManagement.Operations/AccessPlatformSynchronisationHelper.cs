using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using TorneTec.Hbc.Data;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;

namespace torneTec.Common.CorePlatformManagement.Operations
{    
    /// <summary>
    /// Static gateway: the host installs one functor per operation through Setter, and each public
    /// method checks its functor and arguments, then forwards the call. Until a functor is
    /// installed, calling its method throws NotSupportedException.
    /// </summary>
    public static class AccessPlatformSynchronisation
    {
        /// <summary>
        /// Holds the installed functors. Every property is set-only and write-once, so a host
        /// cannot read back or replace an operation after installing it.
        /// </summary>
        public class Setter
        {
            /// <summary>
            /// Each field below stays null until its property on Setter is assigned; the gateway
            /// methods treat null as "operation not set".
            /// </summary>
            internal static Func<Access> f_CreateAccessInstance;

            internal static Func<Access, IDisposable> f_GetSynchronizer;

            internal static Func<IDisposable, IDisposable, bool, bool, IObjectBase> f_AddPlatformToSynchronizer;

            internal static Action<IDisposable, IDisposable, bool> f_RemovePlatformFromSynchronizer;

            internal static Func<IDisposable, IDisposable, IObjectBase> f_GetPlatformEntity;

            internal static Func<IDisposable, Functor<IObjectBase, IDisposable>> f_GetPlatformHandle;

            internal static Func<Access, IEnumerable<Stream>, IResult> f_AdoptInventory;

            internal static Func<Access, XDocument, IObjectBase, Func<IObjectBase, bool>, IObjectBase> f_AdoptInventoryXDoc;

            internal static Func<Access, IDisposable, IResult> f_AdoptInventoryIDisposable;

            internal static Func<IDisposable, IDisposable, IEnumerable<Pair<IObjectBase, IDataAccessor<object>>>, IResult> f_WriteHardwareParameters;

            internal static Func<IDisposable, IDisposable, Stream, IResult> f_InitializeHardwareConfiguration;

            internal static Func<IDisposable, IObjectBase> f_GetLastModifiedProcessingUnitEntity;

            /// <summary>
            /// Setter for <see cref="AccessPlatformSynchronisation.CreateAccessInstance()"/>.
            /// <para>
            /// Non encapsulated analogue to the signature of <see cref="AccessPlatformSynchronisation.CreateAccessInstance()"/>
            /// </para>
            /// </summary>
            public static Func<Access> CreateAccessInstanceFunctor
            {
                // Write-once rule: a second assignment throws InvalidOperationException. Assigning
                // null leaves the field null, so a later assignment is still accepted. The check
                // and the store are not synchronised, so concurrent first assignments are not
                // guarded against each other.
                set
                {
                    // Every setter below follows this same write-once pattern against its own
                    // field.
                    if (f_CreateAccessInstance != null)
                    {
                        throw new InvalidOperationException(Exceptions.OperationFunctorAlreadySet);
                    }
                    f_CreateAccessInstance = value;
                }
            }

            /// <summary>
            /// Setter for <see cref="AccessPlatformSynchronisation.GetSynchronizer(Access)"/>.
            /// <para>
            /// Non encapsulated analogue to the signature of <see cref="AccessPlatformSynchronisation.GetSynchronizer(Access)"/>
            /// </para>
            /// </summary>
            public static Func<Access, IDisposable> GetSynchronizerFunctor
            {
                set
                {
                    if (f_GetSynchronizer != null)
                    {
                        throw new InvalidOperationException(Exceptions.OperationFunctorAlreadySet);
                    }
                    f_GetSynchronizer = value;
                }
            }

            /// <summary>
            /// Setter for <see cref="AccessPlatformSynchronisation.AddPlatformToSynchronizer(IDisposable, IDisposable, bool, bool)"/>.
            /// <para>
            /// Non encapsulated analogue to the signature of 
            /// <see cref="AccessPlatformSynchronisation.AddPlatformToSynchronizer(IDisposable, IDisposable, bool, bool)"/>
            /// </para>
            /// </summary>
            public static Func<IDisposable, IDisposable, bool, bool, IObjectBase> AddPlatformToSynchronizerFunctor
            {
                set
                {
                    if (f_AddPlatformToSynchronizer != null)
                    {
                        throw new InvalidOperationException(Exceptions.OperationFunctorAlreadySet);
                    }
                    f_AddPlatformToSynchronizer = value;
                }
            }

            /// <summary>
            /// Setter for <see cref="AccessPlatformSynchronisation.RemovePlatformFromSynchronizer(IDisposable, IDisposable, bool)"/>.
            /// <para>
            /// Non encapsulated analogue to the signature of 
            /// <see cref="AccessPlatformSynchronisation.RemovePlatformFromSynchronizer(IDisposable, IDisposable, bool)"/>
            /// </para>
            /// </summary>
            public static Action<IDisposable, IDisposable, bool> RemovePlatformFromSynchronizerFunctor
            {
                set
                {
                    if (f_RemovePlatformFromSynchronizer != null)
                    {
                        throw new InvalidOperationException(Exceptions.OperationFunctorAlreadySet);
                    }
                    f_RemovePlatformFromSynchronizer = value;
                }
            }

            /// <summary>
            /// Setter for <see cref="AccessPlatformSynchronisation.GetPlatformEntity(IDisposable, IDisposable)"/>.
            /// <para>
            /// Non encapsulated analogue to the signature of <see cref="AccessPlatformSynchronisation.GetPlatformEntity(IDisposable, IDisposable)"/>
            /// </para>
            /// </summary>
            public static Func<IDisposable, IDisposable, IObjectBase> GetPlatformEntityFunctor
            {
                set
                {
                    if (f_GetPlatformEntity != null)
                    {
                        throw new InvalidOperationException(Exceptions.OperationFunctorAlreadySet);
                    }
                    f_GetPlatformEntity = value;
                }
            }

            /// <summary>
            /// Setter for <see cref="AccessPlatformSynchronisation.GetPlatformHandleFunctor(IDisposable)"/>.
            /// <para>
            /// Non encapsulated analogue to the signature of <see cref="AccessPlatformSynchronisation.GetPlatformHandleFunctor(IDisposable)"/>
            /// </para>
            /// </summary>
            public static Func<IDisposable, Functor<IObjectBase, IDisposable>> GetPlatformHandleFunctor
            {
                set
                {
                    if (f_GetPlatformHandle != null)
                    {
                        throw new InvalidOperationException(Exceptions.OperationFunctorAlreadySet);
                    }
                    f_GetPlatformHandle = value;
                }
            }

            /// <summary>
            /// Setter for <see cref="AccessPlatformSynchronisation.AdoptInventory(Access, IEnumerable{Stream})"/>.
            /// <para>
            /// Non encapsulated analogue to the signature of <see cref="AccessPlatformSynchronisation.AdoptInventory(Access, IEnumerable{Stream})"/>
            /// </para>
            /// </summary>
            public static Func<Access, IEnumerable<Stream>, IResult> AdoptInventoryFunctor
            {
                set
                {
                    if (f_AdoptInventory != null)
                    {
                        throw new InvalidOperationException(Exceptions.OperationFunctorAlreadySet);
                    }
                    f_AdoptInventory = value;
                }
            }

            /// <summary>
            /// Setter for <see cref="AccessPlatformSynchronisation.AdoptInventory(Access, XDocument, IObjectBase,Func{IObjectBase, bool})"/>.
            /// <para>
            /// Non encapsulated analogue to the signature of <see cref="AccessPlatformSynchronisation.AdoptInventory(Access, XDocument, IObjectBase,Func{IObjectBase, bool})"/>
            /// </para>
            /// </summary>
            public static Func<Access, XDocument, IObjectBase, Func<IObjectBase, bool>, IObjectBase> AdoptInventoryFunctorXDoc
            {
                set
                {
                    if (f_AdoptInventoryXDoc != null)
                    {
                        throw new InvalidOperationException(Exceptions.OperationFunctorAlreadySet);
                    }
                    f_AdoptInventoryXDoc = value;
                }
            }

            /// <summary>
            /// Setter for <see cref="AccessPlatformSynchronisation.AdoptInventory(Access, IDisposable)"/>.
            /// <para>
            /// Non encapsulated analogue to the signature of <see cref="AccessPlatformSynchronisation.AdoptInventory(Access, IDisposable)"/>
            /// </para>
            /// </summary>
            public static Func<Access, IDisposable, IResult> AdoptInventoryFunctorIDisposable
            {
                set
                {
                    if (f_AdoptInventoryIDisposable != null)
                    {
                        throw new InvalidOperationException(Exceptions.OperationFunctorAlreadySet);
                    }
                    f_AdoptInventoryIDisposable = value;
                }
            }

            /// <summary>
            /// Setter for <see cref="AccessPlatformSynchronisation.WriteHardwareParameters(IDisposable, IDisposable, IEnumerable{Pair{IObjectBase, IDataAccessor{object}}})"/>.
            /// <para>
            /// Non encapsulated analogue to the signature of <see cref="AccessPlatformSynchronisation.WriteHardwareParameters(IDisposable, IDisposable, IEnumerable{Pair{IObjectBase, IDataAccessor{object}}})"/>
            /// </para>
            /// </summary>
            public static Func<IDisposable, IDisposable, IEnumerable<Pair<IObjectBase, IDataAccessor<object>>>, IResult> WriteHardwareParametersFunctor
            {
                set
                {
                    if (f_WriteHardwareParameters != null)
                    {
                        throw new InvalidOperationException(Exceptions.OperationFunctorAlreadySet);
                    }
                    f_WriteHardwareParameters = value;
                }
            }

            /// <summary>
            /// Setter for <see cref="AccessPlatformSynchronisation.InitializeHardwareConfiguration(IDisposable, IDisposable, Stream)"/>.
            /// <para>
            /// Non encapsulated analogue to the signature of <see cref="AccessPlatformSynchronisation.InitializeHardwareConfiguration(IDisposable, IDisposable, Stream)"/>
            /// </para>
            /// </summary>
            public static Func<IDisposable, IDisposable, Stream, IResult> InitializeHardwareConfigurationFunctor
            {
                set
                {
                    if (f_InitializeHardwareConfiguration != null)
                    {
                        throw new InvalidOperationException(Exceptions.OperationFunctorAlreadySet);
                    }
                    f_InitializeHardwareConfiguration = value;
                }
            }

            /// <summary>
            /// Setter for <see cref="AccessPlatformSynchronisation.GetLastModifiedProcessingUnitEntity(IDisposable)"/>.
            /// <para>
            /// Non encapsulated analogue to the signature of <see cref="AccessPlatformSynchronisation.GetLastModifiedProcessingUnitEntity(IDisposable)"/>
            /// </para>
            /// </summary>
            public static Func<IDisposable, IObjectBase> GetLastModifiedProcessingUnitEntityFunctor
            {
                set
                {
                    if (f_GetLastModifiedProcessingUnitEntity != null)
                    {
                        throw new InvalidOperationException(Exceptions.OperationFunctorAlreadySet);
                    }
                    f_GetLastModifiedProcessingUnitEntity = value;
                }
            }
        }

        /// <summary>
        /// Encapsulated analogue to the signature of 
        /// <see cref="TorneTec.Hbc.CorePlatformManagement.ICorePlatformManagementService.CreateAccessInstance()"/>
        /// </summary>
        public static Access CreateAccessInstance()
        {
            // In every gateway method the functor check comes before the argument checks. With an
            // uninstalled functor and a null argument, the caller therefore gets
            // NotSupportedException, not ArgumentNullException.
            if (Setter.f_CreateAccessInstance == null)
            {
                throw new NotSupportedException(Exceptions.OperationFunctorNotSet);
            }
            return Setter.f_CreateAccessInstance();
        }

        /// <summary>
        /// Encapsulated analogue to the signature of 
        /// <see cref="TorneTec.Hbc.CorePlatformManagement.ICorePlatformManagementService.GetSynchronizer(Access)"/>
        /// </summary>
        public static IDisposable GetSynchronizer(Access access)
        {
            if (Setter.f_GetSynchronizer == null)
            {
                throw new NotSupportedException(Exceptions.OperationFunctorNotSet);
            }
            // Arguments are null-checked here so that installed functors never receive a null for
            // the parameters checked.
            if (access == null)
            {
                throw new ArgumentNullException(nameof(access));
            }
            return Setter.f_GetSynchronizer(access);
        }

        /// <summary>
        /// Encapsulated analogue to the signature of 
        /// <see cref="TorneTec.Hbc.CorePlatformManagement.ICorePlatformManagementService.AddPlatformToSynchronizer(IDisposable, IDisposable, bool, bool)"/>
        /// </summary>
        public static IObjectBase AddPlatformToSynchronizer(IDisposable platform, IDisposable synchronizer, bool syncRTAs, bool syncInventory)
        {
            if (Setter.f_AddPlatformToSynchronizer == null)
            {
                throw new NotSupportedException(Exceptions.OperationFunctorNotSet);
            }
            // The boolean flags are passed through unchanged; only the two handles are required to
            // be non-null.
            if (platform == null)
            {
                throw new ArgumentNullException(nameof(platform));
            }
            if (synchronizer == null)
            {
                throw new ArgumentNullException(nameof(synchronizer));
            }
            return Setter.f_AddPlatformToSynchronizer(platform, synchronizer, syncRTAs, syncInventory);
        }

        /// <summary>
        /// Encapsulated analogue to the signature of 
        /// <see cref="TorneTec.Hbc.CorePlatformManagement.ICorePlatformManagementService.RemovePlatformFromSynchronizer(IDisposable, IDisposable, bool)"/>
        /// </summary>
        public static void RemovePlatformFromSynchronizer(IDisposable platform, IDisposable synchronizer, bool cleanup)
        {
            // Returns nothing, so any failure of the removal surfaces only as an exception thrown
            // by the installed functor.
            if (Setter.f_RemovePlatformFromSynchronizer == null)
            {
                throw new NotSupportedException(Exceptions.OperationFunctorNotSet);
            }
            if (platform == null)
            {
                throw new ArgumentNullException(nameof(platform));
            }
            if (synchronizer == null)
            {
                throw new ArgumentNullException(nameof(synchronizer));
            }
            Setter.f_RemovePlatformFromSynchronizer(platform, synchronizer, cleanup);
        }

        /// <summary>
        /// Encapsulated analogue to the signature of 
        /// <see cref="TorneTec.Hbc.CorePlatformManagement.ICorePlatformManagementService.GetPlatformEntity(IDisposable, IDisposable)"/>
        /// </summary>
        public static IObjectBase GetPlatformEntity(IDisposable platform, IDisposable synchronizer)
        {
            if (Setter.f_GetPlatformEntity == null)
            {
                throw new NotSupportedException(Exceptions.OperationFunctorNotSet);
            }
            if (platform == null)
            {
                throw new ArgumentNullException(nameof(platform));
            }
            if (synchronizer == null)
            {
                throw new ArgumentNullException(nameof(synchronizer));
            }
            return Setter.f_GetPlatformEntity(platform, synchronizer);
        }

        /// <summary>
        /// Encapsulated analogue to the signature of 
        /// <see cref="TorneTec.Hbc.CorePlatformManagement.ICorePlatformManagementService.GetPlatformHandle(IDisposable)"/>
        /// </summary>
        public static Functor<IObjectBase, IDisposable> GetPlatformHandleFunctor(IDisposable synchronizer)
        {
            if (Setter.f_GetPlatformHandle == null)
            {
                throw new NotSupportedException(Exceptions.OperationFunctorNotSet);
            }
            // synchronizer is forwarded without a null check, unlike the other methods, so how a
            // null is handled depends on the installed functor.
            return Setter.f_GetPlatformHandle(synchronizer);
        }

        /// <summary>
        /// Encapsulated analogue to the signature of 
        /// <see cref="TorneTec.Hbc.CorePlatformManagement.ICorePlatformManagementService.AdoptInventory(Access, IEnumerable{Stream})"/>
        /// </summary>
        public static IResult AdoptInventory(Access access, IEnumerable<Stream> inventory)
        {
            if (Setter.f_AdoptInventory == null)
            {
                throw new NotSupportedException(Exceptions.OperationFunctorNotSet);
            }
            if (access == null)
            {
                throw new ArgumentNullException(nameof(access));
            }
            if (inventory == null)
            {
                throw new ArgumentNullException(nameof(inventory));
            }
            return Setter.f_AdoptInventory(access, inventory);
        }
        
        /// <summary>
        /// Encapsulated analogue to the signature of 
        /// <see cref="TorneTec.Hbc.CorePlatformManagement.ICorePlatformManagementService.AdoptInventory(Access, Stream)"/>
        /// </summary>
        [Obsolete("Use AdoptInventory(Access access, IEnumerable<Stream> inventory) instead. Does not return a IObjectBase anymore!")]
        public static IObjectBase AdoptInventory(Access access, Stream inventory)
        {
            // Legacy single-stream overload. It reuses the multi-stream functor, so it depends on
            // AdoptInventoryFunctor, not on a functor of its own.
            if (Setter.f_AdoptInventory == null)
            {
                throw new NotSupportedException(Exceptions.OperationFunctorNotSet);
            }
            if (access == null)
            {
                throw new ArgumentNullException(nameof(access));
            }
            if (inventory == null)
            {
                throw new ArgumentNullException(nameof(inventory));
            }
            // Wraps the one stream in a one-element array to match the multi-stream signature.
            var result = Setter.f_AdoptInventory(access, new[] { inventory });
            // The functor now returns an IResult, so the entity this overload used to return is
            // looked up again from the data model.
            if (result.Succeeded)
            {
                // Returns the first top node of the "ProcessingUnits" relation, or null when that
                // forest has no top nodes. With more than one top node, only the first is
                // returned, and it is not necessarily the unit just adopted.
                return ((IForest<IObjectBase>)access.DataAspect.GetRelationAccessor("ProcessingUnits", System.Array.Empty<object>())).TopNodes.FirstOrDefault();
            }
            // A failed adoption also yields null, so callers cannot tell failure apart from an
            // empty forest.
            return null;
        }

        /// <summary>
        /// Encapsulated analogue to the signature of 
        /// <see cref="TorneTec.Hbc.CorePlatformManagement.ICorePlatformManagementService.AdoptInventory(Access, XDocument, IObjectBase)"/>
        /// </summary>
        public static IObjectBase AdoptInventory(Access access, XDocument inventory, IObjectBase parent)
        {
            if (Setter.f_AdoptInventoryXDoc == null)
            {
                throw new NotSupportedException(Exceptions.OperationFunctorNotSet);
            }
            if (access == null)
            {
                throw new ArgumentNullException(nameof(access));
            }
            // parent is not checked and may be null; it is forwarded unchanged.
            if (inventory == null)
            {
                throw new ArgumentNullException(nameof(inventory));
            }
            // Passes null for validateReuse, so this overload is the four-argument form with no
            // reuse check supplied.
            return Setter.f_AdoptInventoryXDoc(access, inventory, parent, null);
        }

        /// <summary>
        /// Encapsulated analogue to the signature of
        /// <see cref="TorneTec.Hbc.CorePlatformManagement.ICorePlatformManagementService.AdoptInventory(Access, XDocument, IObjectBase, Func{IObjectBase, bool})"/>
        /// </summary>
        public static IObjectBase AdoptInventory(Access access, XDocument inventory, IObjectBase parent, Func<IObjectBase, bool> validateReuse)
        {
            if (Setter.f_AdoptInventoryXDoc == null)
            {
                throw new NotSupportedException(Exceptions.OperationFunctorNotSet);
            }
            if (access == null)
            {
                throw new ArgumentNullException(nameof(access));
            }
            if (inventory == null)
            {
                throw new ArgumentNullException(nameof(inventory));
            }
            // validateReuse may be null here as well; what a null predicate means is left to the
            // installed functor.
            return Setter.f_AdoptInventoryXDoc(access, inventory, parent, validateReuse);
        }

        /// <summary>
        /// Encapsulated analogue to the signature of 
        /// <see cref="TorneTec.Hbc.CorePlatformManagement.ICorePlatformManagementService.AdoptInventory(Access, IDisposable)"/>
        /// </summary>
        public static IResult AdoptInventory(Access access, IDisposable platform)
        {
            if (Setter.f_AdoptInventoryIDisposable == null)
            {
                throw new NotSupportedException(Exceptions.OperationFunctorNotSet);
            }
            if (access == null)
            {
                throw new ArgumentNullException(nameof(access));
            }
            if (platform == null)
            {
                throw new ArgumentNullException(nameof(platform));
            }
            return Setter.f_AdoptInventoryIDisposable(access, platform);
        }

        /// <summary>
        /// Encapsulated analogue to the signature of 
        /// <see cref="TorneTec.Hbc.CorePlatformManagement.ICorePlatformManagementService.WriteHardwareParameters(IDisposable, IDisposable, IEnumerable{Pair{IObjectBase, IDataAccessor{object}}})"/>
        /// </summary>
        public static IResult WriteHardwareParameters(IDisposable platformHandle, IDisposable synchronizer, params Pair<IObjectBase, IDataAccessor<object>>[] hardwareParameters)
        {
            // Cast on an array of the same element type only exposes it as IEnumerable and does no
            // conversion. A null params array makes Cast throw ArgumentNullException before the
            // functor check runs. An empty array is forwarded as an empty sequence.
            return WriteHardwareParameters(platformHandle, synchronizer, hardwareParameters.Cast<Pair<IObjectBase, IDataAccessor<object>>>());
        }
        
        /// <summary>
        /// Encapsulated analogue to the signature of 
        /// <see cref="TorneTec.Hbc.CorePlatformManagement.ICorePlatformManagementService.WriteHardwareParameters(IDisposable, IDisposable, IEnumerable{Pair{IObjectBase, IDataAccessor{object}}})"/>
        /// </summary>
        public static IResult WriteHardwareParameters(IDisposable platformHandle, IDisposable synchronizer, IEnumerable<Pair<IObjectBase, IDataAccessor<object>>> hardwareParameters)
        {
            if (Setter.f_WriteHardwareParameters == null)
            {
                throw new NotSupportedException(Exceptions.OperationFunctorNotSet);
            }
            if (platformHandle == null)
            {
                throw new ArgumentNullException(nameof(platformHandle));
            }
            if (synchronizer == null)
            {
                throw new ArgumentNullException(nameof(synchronizer));
            }
            // An empty sequence passes this check; only null is rejected.
            if (hardwareParameters == null)
            {
                throw new ArgumentNullException(nameof(hardwareParameters));
            }
            return Setter.f_WriteHardwareParameters(platformHandle, synchronizer, hardwareParameters);
        }
        
        /// <summary>
        /// Encapsulated analogue to the signature of 
        /// <see cref="TorneTec.Hbc.CorePlatformManagement.ICorePlatformManagementService.InitializeHardwareConfiguration(IDisposable, IDisposable, Stream)"/>
        /// </summary>
        public static IResult InitializeHardwareConfiguration(IDisposable platformHandle, IDisposable synchronizer, string htfxFilePath)
        {
            // The path is validated and the file opened before the functor check. A missing or
            // unreadable file throws from File.OpenRead even when no functor is installed.
            if (string.IsNullOrEmpty(htfxFilePath))
            {
                throw new ArgumentException("Parameter is null or empty.", nameof(htfxFilePath));
            }
            // The stream is disposed as soon as the call returns, so the installed functor must
            // finish reading it before it returns and must not keep a reference to it.
            using (var htfxFile = File.OpenRead(htfxFilePath))
            {
                return InitializeHardwareConfiguration(platformHandle, synchronizer, htfxFile);
            }
        }
        
        /// <summary>
        /// Encapsulated analogue to the signature of 
        /// <see cref="TorneTec.Hbc.CorePlatformManagement.ICorePlatformManagementService.InitializeHardwareConfiguration(IDisposable, IDisposable, Stream)"/>
        /// </summary>
        public static IResult InitializeHardwareConfiguration(IDisposable platformHandle, IDisposable synchronizer, Stream htfxFile)
        {
            if (Setter.f_InitializeHardwareConfiguration == null)
            {
                throw new NotSupportedException(Exceptions.OperationFunctorNotSet);
            }
            if (platformHandle == null)
            {
                throw new ArgumentNullException(nameof(platformHandle));
            }
            if (synchronizer == null)
            {
                throw new ArgumentNullException(nameof(synchronizer));
            }
            if (htfxFile == null)
            {
                throw new ArgumentNullException(nameof(htfxFile));
            }
            return Setter.f_InitializeHardwareConfiguration(platformHandle, synchronizer, htfxFile);
        }

        /// <summary>
        /// Encapsulated analogue to the signature of 
        /// <see cref="TorneTec.Hbc.CorePlatformManagement.ICorePlatformManagementService.GetLastModifiedProcessingUnitEntity(IDisposable)"/>
        /// </summary>
        public static IObjectBase GetLastModifiedProcessingUnitEntity(IDisposable synchronizer)
        {
            if (Setter.f_GetLastModifiedProcessingUnitEntity == null)
            {
                throw new NotSupportedException(Exceptions.OperationFunctorNotSet);
            }
            // Returns whatever the functor yields; whether null means "no processing unit" is up
            // to the installed functor.
            if (synchronizer == null)
            {
                throw new ArgumentNullException(nameof(synchronizer));
            }
            return Setter.f_GetLastModifiedProcessingUnitEntity(synchronizer);
        }

    }

    /// <summary>
    /// A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // This class was auto-generated by the StronglyTypedResourceBuilder
    // class via a tool like ResGen or Visual Studio.
    // To add or remove a member, edit your .ResX file then rerun ResGen
    // with the /str option, or rebuild your VS project.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Exceptions
    {
        
        /// <summary>
        /// Created lazily on first access. The null check is not locked, so two threads may each
        /// build a ResourceManager, and the last assignment wins.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Exceptions()
        {
        }
        
        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The resource base name must match the embedded .resx name and namespace, or
                // GetString returns null for every key.
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("torneTec.Common.CorePlatformManagement.Operations.Exceptions", typeof(Exceptions).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all
        /// resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                // Null by default, which makes ResourceManager use the current thread's UI
                // culture.
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Operation was already set..
        /// </summary>
        internal static string OperationFunctorAlreadySet
        {
            get
            {
                return ResourceManager.GetString("OperationFunctorAlreadySet", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Calling a method that relies on a functor that has not yet been set..
        /// </summary>
        internal static string OperationFunctorNotSet
        {
            get
            {
                return ResourceManager.GetString("OperationFunctorNotSet", resourceCulture);
            }
        }
    }
}
