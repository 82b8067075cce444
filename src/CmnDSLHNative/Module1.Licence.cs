using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

internal partial class Module1
{
	/// <summary>The licence adapter of each build product and release, created on first use.</summary>
	static readonly Dictionary<string, IntPtr> s_Adapters = new Dictionary<string, IntPtr>();

	/// <summary>Gets the licence adapter of a build product and release, initializing it on first use.</summary>
	internal unsafe static CmnDSLH.DSLHAdapter* vo(char* buildProduct, char* release)
	{
		string product = new string(buildProduct);
		string version = new string(release);
		lock (s_Adapters)
		{
			IntPtr block;
			if (!s_Adapters.TryGetValue(product + "\n" + version, out block))
			{
				block = Marshal.AllocHGlobal(sizeof(CmnDSLH.DSLHAdapter));
				*(CmnDSLH.DSLHAdapter*)block = default(CmnDSLH.DSLHAdapter);
				vr((CmnDSLH.DSLHAdapter*)block, "initialize", new object[] { product, version });
				s_Adapters[product + "\n" + version] = block;
			}
			return (CmnDSLH.DSLHAdapter*)block;
		}
	}

	/// <summary>Calls a method of the licence adapter by name.</summary>
	internal unsafe static object vr(CmnDSLH.DSLHAdapter* adapter, string methodName, object[] arguments)
	{
		object target = *adapter;
		MethodInfo method = typeof(CmnDSLH.DSLHAdapter).GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		object result = method.Invoke(target, arguments);
		*adapter = (CmnDSLH.DSLHAdapter)target;
		return result;
	}

	/// <summary>Copies a text into the caller's buffer when it fits; returns the size in bytes that it needs.</summary>
	internal unsafe static ulong vs(CmnDSLH.DSLHAdapter* adapter, string text, char* buffer, ulong bufferSize)
	{
		ulong requiredSize = (ulong)(text.Length + 1) * 2uL;
		if (buffer != null && bufferSize >= requiredSize)
		{
			fixed (char* source = text)
			{
				wcscpy_s(buffer, bufferSize / 2uL, source);
			}
		}
		return requiredSize;
	}
}
