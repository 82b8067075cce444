// Stand-in for the C runtime start-up support that a C++/CLI assembly carries (part 069): the
// handle holders, start-up states and module-load exceptions its <Module> code names.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>Holds a GCHandle to an object.</summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct cq
{
  private long data;
}

/// <summary>Holds a GCHandle to a Type.</summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct cr
{
  private long data;
}

/// <summary>Holds a GCHandle to a string.</summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct hh
{
  private long data;
}

internal enum Progress
{
  NotStarted,
  Started,
  Finished
}

internal enum __scrt_native_startup_state
{
  __scrt_native_startup_not_started,
  __scrt_native_startup_initializing,
  __scrt_native_startup_initialized
}

internal sealed class ThisModule
{
}

internal class ModuleLoadException : Exception
{
  public ModuleLoadException(string message) : base(message)
  {
  }

  public ModuleLoadException(string message, Exception innerException) : base(message, innerException)
  {
  }
}

internal class ModuleLoadExceptionHandlerException : ModuleLoadException
{
  public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException) : base(message, innerException)
  {
    NestedException = nestedException;
  }

  public Exception NestedException { get; }
}
