/*
 * Creates the MA port wrapper for an API description through reflection. It picks an assembly name
 * from the XIL version, loads that assembly, and finds a static CreateInstance(IAPIInfo,
 * MessageHandlerWrapper) on a fixed type name. It then invokes that method and casts the result.
 * Every failure on this path ends as an APIException with ErrorCode.InitializeMaPort.
 */
namespace torneTec.Common.XILAPIAccess.Wrapper
{
    using System;
    using System.Reflection;

    using torneTec.Common.XILAPIAccess.Exception;
    using torneTec.Common.XILAPIAccess.Messages;
    using torneTec.Common.XILAPIInterfaces.Interfaces.Model;

    /// <summary>
    /// Helper methods to create wrapper instances.
    /// </summary>
    internal static class MAPortFactory
    {
        /// <summary>
        /// Creates the API instance.
        /// </summary>
        /// <param name="apiInfo">The API information.</param>
        /// <param name="messageHandlerWrapper">The message handler wrapper.</param>
        /// <returns>Returns the xil api wrapper instance.</returns>
        /// <exception cref="APIException">if instance could not be created</exception>
        public static IMAPortWrapper CreateApiInstance(IAPIInfo apiInfo, MessageHandlerWrapper messageHandlerWrapper)
        {
            IMAPortWrapper wrapper = null;
            
            try
            {
                Assembly assembly = null;
                if (!apiInfo.Supported)
                {
                    // This throw happens inside the try, so the general catch below wraps it, and
                    // its text becomes the reason in the APIException message.
                    throw new NotSupportedException(string.Format(
                        Resource.MAPortFactory_CreateApiInstance_Not_Supported, apiInfo));
                }

                string assemblyName = GetMaPortWrapperAssemblyName(apiInfo.MAPortIdentifier);

                // For a version that the name mapping does not know, the name is empty and this
                // load throws, so the general catch reports it as an APIException.
                assembly = Assembly.Load(assemblyName);

                const string MAPortWrapperType = "torneTec.Common.XILAPIAccess.Wrapper.XIL.MAPortWrapper";
                Type wrapperType = assembly.GetType(MAPortWrapperType);
                MethodInfo methodInfo = wrapperType.GetMethod(
                    "CreateInstance", new[] { typeof(IAPIInfo), typeof(MessageHandlerWrapper) });

                if (methodInfo != null)
                {
                    // The target is null because CreateInstance is static. Any exception raised
                    // inside the method arrives wrapped in a TargetInvocationException.
                    object instance = methodInfo.Invoke(null, new object[] { apiInfo, messageHandlerWrapper });
                    if (instance != null)
                    {
                        // An object that does not implement IMAPortWrapper gives null here, which
                        // the check after the try turns into an APIException.
                        wrapper = instance as IMAPortWrapper;
                    }
                }
            }
            catch (TargetInvocationException targetEx)
            {
                // GetBaseException unwraps to the innermost exception, so the message names the
                // real cause inside CreateInstance rather than the reflection wrapper.
                throw new APIException(
                    string.Format(
                        Resource.MAPortFactory_CreateApiInstance_Create_model_access_port_failed_error,
                        apiInfo,
                        targetEx.GetBaseException().Message),
                    ErrorCode.InitializeMaPort);
            }
            catch (Exception ex)
            {
                throw new APIException(
                    string.Format(
                        Resource.MAPortFactory_CreateApiInstance_Create_model_access_port_failed_error,
                        apiInfo,
                        ex.Message),
                    ErrorCode.InitializeMaPort);
            }

            // This is reached when CreateInstance is not found or returns null or an incompatible
            // object.
            if (wrapper == null)
            {
                throw new APIException(
                    string.Format(Resource.MAPortFactory_CreateApiInstance_Create_model_access_port_failed, apiInfo),
                    ErrorCode.InitializeMaPort);
            }

            return wrapper;
        }

        /// <summary>
        /// Gets the name of the wrapper assembly, based on ma port identifier information.
        /// </summary>
        /// <param name="maPortIdentifier">The information about the ma port.</param>
        /// <returns>Returns the name of the assembly for this ma port.</returns>
        public static string GetMaPortWrapperAssemblyName(IMAPortIdentifier maPortIdentifier)
        {
            string result = string.Empty;

            // The match is exact against the string. For example, "2.1.0" gives XILMAWrapper210,
            // while "2.1" matches neither case and leaves the empty result.
            switch (maPortIdentifier.Version)
            {
                case "2.0.1":
                    result = "XILMAWrapper201";
                    break;
                case "2.1.0":
                    result = "XILMAWrapper210";
                    break;
                default:
                    new APIException(
                        string.Format(
                            Resource.MAPortFactory_CreateApiInstance_XIL_API_version__not_supported,
                            maPortIdentifier.Version),
                            ErrorCode.InitializeMaPort);
                    break;
            }
            
            return result;
        }
    }
}
