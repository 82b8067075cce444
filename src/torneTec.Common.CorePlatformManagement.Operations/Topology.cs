/*
 * Topology forwards model import and data-model-manager calls to delegates that are installed
 * once, at runtime, through the nested Setter. Each public method first checks that its delegate
 * is installed and throws NotSupportedException if not. It then rejects null required arguments,
 * calls the delegate and unpacks any Pair or Triple result into the IResult it returns plus its
 * out parameters. The delegates live in static fields shared by the whole process, so the matching
 * Setter property must be assigned before the operation is first called.
 */
using TorneTec.Hbc.Data;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;
using System;
using System.Collections.Generic;
using System.IO;

namespace torneTec.Common.CorePlatformManagement.Operations
{
    public static class Topology
    {
        /// <summary>
        /// Each property here is a write-once slot. The getter returns the current delegate, or
        /// null while none is installed. The setter throws InvalidOperationException once the slot
        /// holds a non-null delegate, so an installed delegate can be neither replaced nor cleared
        /// through the property.
        /// </summary>
        public static class Setter
        {
            public static Functor<Access, Stream, IResult> ImportFunctor
            {
                get
                {
                    return f_import;
                }
                set
                {
                    // The check looks at the stored field, not at the incoming value. Assigning
                    // null to an empty slot therefore succeeds, leaves it empty, and a later
                    // non-null assignment still works.
                    if (f_import != null)
                    {
                        throw new InvalidOperationException(Exceptions.OperationFunctorAlreadySet);
                    }

                    f_import = value;
                }
            }

            public static Functor<Access, Stream, ImportMode, int, Pair<IResult, ICollection<ICollection<IObjectBase>>>> ImportMultipleFunctor
            {
                get
                {
                    return f_importMultiple;
                }
                set
                {
                    if (f_importMultiple != null)
                    {
                        throw new InvalidOperationException(Exceptions.OperationFunctorAlreadySet);
                    }

                    f_importMultiple = value;
                }
            }

            public static Functor<Access, ICollection<IObjectBase>, Stream, ImportMode, int, Triple<IResult, ICollection<ICollection<IObjectBase>>, ICollection<IObjectBase>>> ImportMultipleContextFunctor
            {
                get
                {
                    return f_importMultipleContext;
                }
                set
                {
                    if (f_importMultipleContext != null)
                    {
                        throw new InvalidOperationException(Exceptions.OperationFunctorAlreadySet);
                    }

                    f_importMultipleContext = value;
                }
            }

            public static Functor<string, IPublicDataModelViewConfigurationFactory, IResult> AddPublicDataModelViewConfigurationFactoryFunctor
            {
                get
                {
                    return f_AddPublicDataModelViewConfigurationFactory;
                }
                set
                {
                    if (f_AddPublicDataModelViewConfigurationFactory != null)
                    {
                        throw new InvalidOperationException(Exceptions.OperationFunctorAlreadySet);
                    }

                    f_AddPublicDataModelViewConfigurationFactory = value;
                }
            }

            public static Functor<Access, string, IPublicDataModelManager> CreatePublicDataModelManagerFunctor
            {
                get
                {
                    return f_createPublicDataModelManager;
                }
                set
                {
                    if (f_createPublicDataModelManager != null)
                    {
                        throw new InvalidOperationException(Exceptions.OperationFunctorAlreadySet);
                    }

                    f_createPublicDataModelManager = value;
                }
            }

            /// <summary>
            /// These fields are the storage behind the properties above and are what the public
            /// Topology methods read and invoke.
            /// </summary>
            internal static Functor<Access, Stream, IResult> f_import;
            internal static Functor<Access, Stream, ImportMode, int, Pair<IResult, ICollection<ICollection<IObjectBase>>>> f_importMultiple;
            internal static Functor<Access, ICollection<IObjectBase>, Stream, ImportMode, int, Triple<IResult, ICollection<ICollection<IObjectBase>>, ICollection<IObjectBase>>> f_importMultipleContext;
            internal static Functor<string, IPublicDataModelViewConfigurationFactory, IResult> f_AddPublicDataModelViewConfigurationFactory;
            internal static Functor<Access, string, IPublicDataModelManager> f_createPublicDataModelManager;
        }

        /// <summary>
        /// The mode is passed unchanged to the installed import delegate; this class gives the four
        /// values no meaning of its own.
        /// </summary>
        public enum ImportMode
        {
            Add,
            Merge,
            Replace,
            AlwaysReuse
        }

        public static IResult Import(Access application, Stream stream)
        {
            // The delegate check comes before the argument checks. With no delegate installed, a
            // call with a null application or stream throws NotSupportedException, not
            // ArgumentNullException.
            if (Setter.f_import == null)
            {
                throw new NotSupportedException(Exceptions.OperationFunctorNotSet);
            }

            if (application == null)
            {
                throw new ArgumentNullException(nameof(application));
            }

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            // The delegate's IResult is returned as is, with no wrapping or null check.
            return Setter.f_import(application, stream);
        }

        public static IResult ImportMultiple(Access application, Stream stream, ImportMode mode, int quantity, out ICollection<ICollection<IObjectBase>> generatedTopEntities)
        {
            if (Setter.f_importMultiple == null)
            {
                throw new NotSupportedException(Exceptions.OperationFunctorNotSet);
            }

            if (application == null)
            {
                throw new ArgumentNullException(nameof(application));
            }

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            // Neither mode nor quantity is range-checked here, so a zero or negative quantity
            // reaches the delegate as given.
            var result = Setter.f_importMultiple(application, stream, mode, quantity);
            // The Pair is split: Second becomes the out collection and First is returned. The out
            // value is whatever the delegate put there, including null.
            generatedTopEntities = result.Second;

            return result.First;
        }

        /// <summary>
        /// Unlike application and stream, contextEntities is not null-checked and is forwarded to
        /// the delegate even when null or empty.
        /// </summary>
        public static IResult ImportMultiple(Access application, ICollection<IObjectBase> contextEntities, Stream stream, ImportMode mode, int quantity, out ICollection<ICollection<IObjectBase>> generatedTopEntities, out ICollection<IObjectBase> usedContextEntities)
        {
            if (Setter.f_importMultipleContext == null)
            {
                throw new NotSupportedException(Exceptions.OperationFunctorNotSet);
            }

            if (application == null)
            {
                throw new ArgumentNullException(nameof(application));
            }

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            // The Triple is split in order: Second becomes generatedTopEntities, Third becomes
            // usedContextEntities, and First is the returned result.
            var result = Setter.f_importMultipleContext(application, contextEntities, stream, mode, quantity);
            generatedTopEntities = result.Second;
            usedContextEntities = result.Third;
            return result.First;
        }

        public static IResult AddPublicDataModelViewConfigurationFactory(string id, IPublicDataModelViewConfigurationFactory viewConfiguration)
        {
            if (Setter.f_AddPublicDataModelViewConfigurationFactory == null)
            {
                throw new NotSupportedException(Exceptions.OperationFunctorNotSet);
            }

            // Only the factory is required here. A null id is not rejected and is passed on to the
            // delegate.
            if (viewConfiguration == null)
            {
                throw new ArgumentNullException(nameof(viewConfiguration));
            }

            return Setter.f_AddPublicDataModelViewConfigurationFactory(id, viewConfiguration);
        }

        /// <summary>
        /// Creates an <see cref="IPublicDataModelManager"/> for the view configuration with the given identifier.
        /// </summary>
        /// <param name="application">The <see cref="Access"/> object</param>
        /// <param name="viewConfigurationId">unique identifier for this configuration</param>
        /// <returns>an object implementing <see cref="IPublicDataModelManager"/></returns>
        public static IPublicDataModelManager CreatePublicDataModelManager(Access application, string viewConfigurationId)
        {
            // Both application and viewConfigurationId must be non-null. An empty identifier
            // passes these checks and is left for the delegate to handle.
            if (Setter.f_createPublicDataModelManager == null)
            {
                throw new NotSupportedException(Exceptions.OperationFunctorNotSet);
            }

            if (application == null)
            {
                throw new ArgumentNullException(nameof(application));
            }

            if (viewConfigurationId == null)
            {
                throw new ArgumentNullException(nameof(viewConfigurationId));
            }

            return Setter.f_createPublicDataModelManager(application, viewConfigurationId);
        }
    }
}
