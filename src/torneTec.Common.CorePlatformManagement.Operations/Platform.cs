using TorneTec.Hbc.Data;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace torneTec.Common.CorePlatformManagement.Operations
{
    /// <summary>
    /// Static entry point for platform handles, scans, inventory and change events; every method
    /// forwards directly to a delegate set once through Setter.
    /// </summary>
    public static class Platform
    {
        /// <summary>
        /// Minimal IResult carrying only a success flag with no message information.
        /// </summary>
        private class Result : IResult
        {
            internal Result(bool succeeded)
            {
                this.succeeded = succeeded;
            }

            bool IResult.Succeeded => this.succeeded;

            Triple<string, string, IList<Pair<string, object>>> IResult.MessageInformation => null;

            private readonly bool succeeded;
        }

        /// <summary>
        /// The properties are set-only and accept a value only while the slot is empty; a second
        /// assignment throws InvalidOperationException.
        /// </summary>
        public static class Setter
        {
            public static Func<IEnumerable<IPAddress>, ProductFamily, IDisposable> CreatePlatformHandleFunctor
            {
                set
                {
                    if (Setter.f_CreatePlatformHandle != null)
                    {
                        throw new InvalidOperationException(Exceptions.OperationFunctorAlreadySet);
                    }

                    Setter.f_CreatePlatformHandle = value;
                }
            }

            public static Func<IEnumerable<Pair<string, SearchPattern>>, ProductFamily, IDisposable> CreatePlatformHandleWithFilterFunctor
            {
                set
                {
                    if (Setter.f_CreatePlatformHandleWithFilter != null)
                    {
                        throw new InvalidOperationException(Exceptions.OperationFunctorAlreadySet);
                    }

                    Setter.f_CreatePlatformHandleWithFilter = value;
                }
            }

            public static Func<IDisposable, bool, IResult> ScanForPlatformWithHandleFunctor
            {
                set
                {
                    if (Setter.f_ScanForPlatformWithHandle != null)
                    {
                        throw new InvalidOperationException(Exceptions.OperationFunctorAlreadySet);
                    }

                    Setter.f_ScanForPlatformWithHandle = value;
                }
            }

            public static Action<IDisposable, Action<NewPlatformEventArgs>> RegisterOnPlatformConnected
            {
                set
                {
                    if (Setter.f_RegisterOnPlatformConnected != null)
                    {
                        throw new InvalidOperationException(Exceptions.OperationFunctorAlreadySet);
                    }

                    Setter.f_RegisterOnPlatformConnected = value;
                }
            }

            public static Action<IDisposable, Action<NewPlatformEventArgs>> UnregisterOnPlatformConnected
            {
                set
                {
                    if (Setter.f_UnregisterOnPlatformConnected != null)
                    {
                        throw new InvalidOperationException(Exceptions.OperationFunctorAlreadySet);
                    }

                    Setter.f_UnregisterOnPlatformConnected = value;
                }
            }

            public static Func<TimeSpan, ProductFamily, Pair<IResult, IEnumerable<IDisposable>>> ScanForPlatformsFunctor
            {
                set
                {
                    if (Setter.f_ScanForPlatforms != null)
                    {
                        throw new InvalidOperationException(Exceptions.OperationFunctorAlreadySet);
                    }

                    Setter.f_ScanForPlatforms = value;
                }
            }

            public static Func<IDisposable, Pair<IResult, IEnumerable<IFunction<string, object>>>> GetPlatformInformationFunctor
            {
                set
                {
                    if (Setter.f_GetPlatformInformation != null)
                    {
                        throw new InvalidOperationException(Exceptions.OperationFunctorAlreadySet);
                    }

                    Setter.f_GetPlatformInformation = value;
                }
            }

            public static Action<IDisposable, Action<PlatformChangedEventArgs>> RegisterOnPlatformChangedFunctor
            {
                set
                {
                    if (Setter.f_RegisterOnPlatformChanged != null)
                    {
                        throw new InvalidOperationException(Exceptions.OperationFunctorAlreadySet);
                    }

                    Setter.f_RegisterOnPlatformChanged = value;
                }
            }

            public static Action<IDisposable, Action<PlatformChangedEventArgs>> UnregisterOnPlatformChangedFunctor
            {
                set
                {
                    if (Setter.f_UnregisterOnPlatformChanged != null)
                    {
                        throw new InvalidOperationException(Exceptions.OperationFunctorAlreadySet);
                    }

                    Setter.f_UnregisterOnPlatformChanged = value;
                }
            }

            public static Func<IDisposable, Pair<IResult, IEnumerable<Stream>>> ReadInventoryFunctor
            {
                set
                {
                    if (Setter.f_ReadInventory != null)
                    {
                        throw new InvalidOperationException(Exceptions.OperationFunctorAlreadySet);
                    }

                    Setter.f_ReadInventory = value;
                }
            }

            public static Func<string, Stream> ConvertIBinFileFunctor
            {
                set
                {
                    if (Setter.f_ConvertIBinFile != null)
                    {
                        throw new InvalidOperationException(Exceptions.OperationFunctorAlreadySet);
                    }

                    Setter.f_ConvertIBinFile = value;
                }
            }

            public static Action<object> SubmitPlatformDiffMessages
            {
                set
                {
                    if (Setter.f_SubmitPlatformDiffMessages != null)
                    {
                        throw new InvalidOperationException(Exceptions.OperationFunctorAlreadySet);
                    }

                    Setter.f_SubmitPlatformDiffMessages = value;
                }
            }

            public static Func<Platform.ProductFamily, Pair<IResult, RtlibVersion>> GetRtlibVersionFunctor
            {
                set
                {
                    if (Setter.f_GetRtlibVersion != null)
                    {
                        throw new InvalidOperationException(Exceptions.OperationFunctorAlreadySet);
                    }

                    Setter.f_GetRtlibVersion = value;
                }
            }

            /// <summary>
            /// Unlike Topology, the forwarding methods here do not check these slots, so calling an
            /// operation before its delegate is set throws NullReferenceException rather than
            /// NotSupportedException.
            /// </summary>
            internal static Func<IEnumerable<IPAddress>, ProductFamily, IDisposable> f_CreatePlatformHandle;
            internal static Func<IEnumerable<Pair<string, SearchPattern>>, ProductFamily, IDisposable> f_CreatePlatformHandleWithFilter;
            internal static Func<IDisposable, bool, IResult> f_ScanForPlatformWithHandle;
            internal static Action<IDisposable, Action<NewPlatformEventArgs>> f_RegisterOnPlatformConnected;
            internal static Action<IDisposable, Action<NewPlatformEventArgs>> f_UnregisterOnPlatformConnected;
            internal static Func<TimeSpan, ProductFamily, Pair<IResult, IEnumerable<IDisposable>>> f_ScanForPlatforms;
            internal static Func<IDisposable, Pair<IResult, IEnumerable<IFunction<string, object>>>> f_GetPlatformInformation;
            internal static Action<IDisposable, Action<PlatformChangedEventArgs>> f_RegisterOnPlatformChanged;
            internal static Action<IDisposable, Action<PlatformChangedEventArgs>> f_UnregisterOnPlatformChanged;
            internal static Func<IDisposable, Pair<IResult, IEnumerable<Stream>>> f_ReadInventory;
            internal static Func<string, Stream> f_ConvertIBinFile;
            internal static Action<object> f_SubmitPlatformDiffMessages;
            internal static Func<ProductFamily, Pair<IResult, RtlibVersion>> f_GetRtlibVersion;
        }

        /// <summary>
        /// Flags enum, so families can be combined, for example SCALEXIO | VEOS is 3; None is 0 and
        /// has no bit set.
        /// </summary>
        [Flags]
        public enum ProductFamily
        {
            None = 0,
            SCALEXIO = 1 << 0,
            VEOS = 1 << 1,
            DS1007 = 1 << 2,
            MicroLabBox = 1 << 3,
            MicroAutoBox = 1 << 4
        }

        /// <summary>
        /// IpAddress is 0, so it cannot be tested with HasFlag and is what a value with no other
        /// bits set means.
        /// </summary>
        [Flags]
        public enum SearchPattern
        {
            /// <summary>
            /// This search pattern indicates that the filter expressions passed to
            /// <see cref="CreatePlatformHandle(IEnumerable{Pair{string, SearchPattern}}, ProductFamily)"/>
            /// are ip addresses.
            /// </summary>
            IpAddress = 0,

            /// <summary>
            /// This search pattern indicates that the filter expressions passed to
            /// <see cref="CreatePlatformHandle(IEnumerable{Pair{string, SearchPattern}}, ProductFamily)"/>
            /// are host names.
            /// </summary>
            HostName = 1 << 0,

            /// <summary>
            /// This search pattern indicates that the filter expressions passed to
            /// <see cref="CreatePlatformHandle(IEnumerable{Pair{string, SearchPattern}}, ProductFamily)"/>
            /// are mac addresses.
            /// </summary>
            MacAddress = 1 << 1,

            /// <summary>
            /// This search pattern indicates that the filter expressions passed to
            /// <see cref="CreatePlatformHandle(IEnumerable{Pair{string, SearchPattern}}, ProductFamily)"/>
            /// are board names.
            /// </summary>
            BoardName = 1 << 2,

            /// <summary>
            /// This search pattern indicates that the filter expressions passed to
            /// <see cref="CreatePlatformHandle(IEnumerable{Pair{string, SearchPattern}}, ProductFamily)"/>
            /// are serial numbers.
            /// </summary>
            SerialNumber = 1 << 3
        }

        /// <summary>
        /// Create a handle based on ip addresses.
        /// </summary>
        /// <param name="ipAddresses">the enumerable of ip addresses</param>
        /// <param name="type">the product type to look for</param>
        /// <returns>the platform handle</returns>
        public static IDisposable CreatePlatformHandle(IEnumerable<IPAddress> ipAddresses, ProductFamily type)
        {
            // Arguments are passed to the delegate unchecked; null handling is left to the
            // implementation.
            return Setter.f_CreatePlatformHandle(ipAddresses, type);
        }

        /// <summary>
        /// Creates a platform handle based on patterns.
        /// </summary>
        /// <param name="filter">the filter as pair of expression and type</param>
        /// <param name="type">the type of product to look for</param>
        /// <returns>the platform handle</returns>
        public static IDisposable CreatePlatformHandle(IEnumerable<Pair<string, SearchPattern>> filter, ProductFamily type)
        {
            return Setter.f_CreatePlatformHandleWithFilter(filter, type);
        }

        /// <summary>
        /// Scans for a platform.
        /// </summary>
        /// <param name="platform">the platform</param>
        /// <param name="complete">if true a complete scan is made</param>
        /// <returns>the result of the operation</returns>
        public static IResult ScanForPlatform(IDisposable platform, bool complete)
        {
            return Setter.f_ScanForPlatformWithHandle(platform, complete);
        }

        /// <summary>
        /// Registers a callback to be called when a platform was connected.
        /// </summary>
        /// <param name="platform">the platform</param>
        /// <param name="onConnectedCallback">the callback to be called on connect of a platform</param>
        public static void RegisterOnPlatformConnected(IDisposable platform, Action<NewPlatformEventArgs> onConnectedCallback)
        {
            Setter.f_RegisterOnPlatformConnected(platform, onConnectedCallback);
        }

        /// <summary>
        /// Unregisters a callback to be called when a platform was connected.
        /// </summary>
        /// <param name="platform">the platform</param>
        /// <param name="onConnectedCallback">the callback to be called on connect of a platform</param>
        public static void UnregisterOnPlatformConnected(IDisposable platform, Action<NewPlatformEventArgs> onConnectedCallback)
        {
            Setter.f_UnregisterOnPlatformConnected(platform, onConnectedCallback);
        }

        /// <summary>
        /// Scans for platforms.
        /// </summary>
        /// <param name="timeout">the timeout of the scan</param>
        /// <param name="platforms">the platform handles of the system scanned, one per platform</param>
        /// <returns>the result of the operation</returns>
        public static IResult ScanForPlatforms(TimeSpan timeout, out IEnumerable<IDisposable> platforms)
        {
            // Passes ProductFamily.None as the type; how the delegate treats None is up to the
            // implementation.
            var result = Setter.f_ScanForPlatforms(timeout, ProductFamily.None);
            // The delegate returns result and handles as a pair; the handles go to the out
            // parameter and the result is returned.
            platforms = result.Second;

            return result.First;
        }

        /// <summary>
        /// Scans for platforms.
        /// </summary>
        /// <param name="timeout">the timeout of the scan</param>
        /// <param name="type">the type of systems to look for</param>
        /// <param name="platforms">the platform handles of the system scanned, one per platform</param>
        /// <returns>the result of the operation</returns>
        public static IResult ScanForPlatforms(TimeSpan timeout, ProductFamily type, out IEnumerable<IDisposable> platforms)
        {
            var result = Setter.f_ScanForPlatforms(timeout, type);
            platforms = result.Second;

            return result.First;
        }

        /// <summary>
        /// Returns information about the platform.
        /// </summary>
        /// <param name="platformHandle">the platform to retrieve the information for</param>
        /// <param name="platformInformation">the platform information</param>
        /// <returns>the result of the operation</returns>
        public static IResult GetPlatformInformation(IDisposable platformHandle, out IEnumerable<IFunction<string, object>> platformInformation)
        {
            // Result and information come back as a pair and are split between the return value
            // and the out parameter.
            var result = Setter.f_GetPlatformInformation(platformHandle);
            platformInformation = result.Second;

            return result.First;
        }

        /// <summary>
        /// Implemented by the platform component; the flags report what changed for the given
        /// handle.
        /// </summary>
        public abstract class PlatformChangedEventArgs : EventArgs
        {
            public abstract IDisposable PlatformHandle { get; }

            public abstract bool InventoryChanged { get; }

            public abstract bool SystemInaccessible { get; }

            public abstract bool SystemInvisible { get; }
        }

        /// <summary>
        /// Implemented by the platform component; carries the handle of the platform that
        /// connected.
        /// </summary>
        public abstract class NewPlatformEventArgs : EventArgs
        {
            public abstract IDisposable PlatformHandle { get; }
        }

        /// <summary>
        /// Registers a callback to be called when a platform change occurs.
        /// </summary>
        /// <param name="platformHandle">the platform handle</param>
        /// <param name="onPlatformChanged">the callback</param>
        public static void RegisterOnPlatformChanged(IDisposable platformHandle, Action<PlatformChangedEventArgs> onPlatformChanged)
        {
            Setter.f_RegisterOnPlatformChanged(platformHandle, onPlatformChanged);
        }

        /// <summary>
        /// Unregisters a callback to be called when a platform change occurs.
        /// </summary>
        /// <param name="platformHandle">the platform handle</param>
        /// <param name="onPlatformChanged">the callback</param>
        public static void UnregisterOnPlatformChanged(IDisposable platformHandle, Action<PlatformChangedEventArgs> onPlatformChanged)
        {
            Setter.f_UnregisterOnPlatformChanged(platformHandle, onPlatformChanged);
        }

        /// <summary>
        /// Reads the platform inventory.
        /// </summary>
        /// <param name="platformHandle">the platform handle</param>
        /// <param name="inventory">the returned inventory(s)</param>
        /// <returns>the result of the operation</returns>
        public static IResult ReadInventory(IDisposable platformHandle, out IEnumerable<Stream> inventory)
        {
            // Result and inventory streams come back as a pair and are split between the return
            // value and the out parameter.
            var result = Setter.f_ReadInventory(platformHandle);
            inventory = result.Second;

            return result.First;
        }

        /// <summary>
        /// Returns a <see cref="Stream"/> with the converted content of the given ibin file.
        /// </summary>
        /// <param name="ibinFile">the filename of the ibin file</param>
        public static Stream ConvertIBinFile(string ibinFile)
        {
            return Setter.f_ConvertIBinFile(ibinFile);
        }

        /// <summary>
        /// Takes an untyped object and passes it to the delegate as is; its expected type is
        /// defined by the implementation.
        /// </summary>
        public static void SubmitPlatformDiffMessages(object platformDiff)
        {
            Setter.f_SubmitPlatformDiffMessages(platformDiff);
        }

        /// <summary>
        /// Returns the RTLib version for the given product family.
        /// </summary>
        /// <param name="platformType">the product type</param>
        /// <param name="version">the object with the information</param>
        /// <returns>the result of the operation</returns>
        public static IResult GetRtlibVersion(Platform.ProductFamily platformType, out RtlibVersion version)
        {
            // Result and version object come back as a pair and are split between the return value
            // and the out parameter.
            var result = Setter.f_GetRtlibVersion(platformType);
            version = result.Second;

            return result.First;
        }

        /// <summary>
        /// Implemented by the platform component; version parts are exposed as strings rather than
        /// numbers.
        /// </summary>
        public abstract class RtlibVersion
        {
            public abstract string Major { get; }

            public abstract string Minor { get; }

            public abstract string Patch { get; }

            public abstract string Directory { get; }
        }
    }
}
