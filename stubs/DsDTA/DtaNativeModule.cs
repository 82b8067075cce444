// Stand-in for the native data-acquisition (DTA) library behind DsDTADotNetWrapper (part 033): the
// device stack can't be had, so its capture data reader and writer work over a plain text file of
// tab-separated records, and the logging level comes from the (emulated) registry.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;

internal static unsafe class DtaNativeModule
{
	internal const string FileHeader = "DTACAPTURE";

	/// <summary>uint.MaxValue until the logging level is read.</summary>
	internal static uint g_dwLoggingLevel = uint.MaxValue;

	static readonly Dictionary<IntPtr, object> s_Objects = new Dictionary<IntPtr, object>();

	sealed class Writer
	{
		internal StreamWriter File;
	}

	internal static void readLoggingLevelFromReg()
	{
		object level = Registry.GetValue(@"HKEY_CURRENT_USER\Software\DTA", "LoggingLevel", null);
		g_dwLoggingLevel = level is int ? (uint)(int)level : 0u;
	}

	static T* Attach<T>(object native) where T : unmanaged
	{
		IntPtr block = Marshal.AllocHGlobal(sizeof(T));
		lock (s_Objects)
		{
			s_Objects[block] = native;
		}
		return (T*)block;
	}

	static object Of(void* native)
	{
		lock (s_Objects)
		{
			return s_Objects[(IntPtr)native];
		}
	}

	internal static void release(void* native)
	{
		if (native == null)
		{
			return;
		}
		lock (s_Objects)
		{
			((Of(native) as Writer)?.File)?.Dispose();
			s_Objects.Remove((IntPtr)native);
		}
		Marshal.FreeHGlobal((IntPtr)native);
	}

	internal static IDsCDTACaptureDataReader* createCaptureDataReader()
	{
		return Attach<IDsCDTACaptureDataReader>(new object());
	}

	internal static IDsCDTACaptureDataWriter* createCaptureDataWriter()
	{
		return Attach<IDsCDTACaptureDataWriter>(new Writer());
	}

	/// <summary>The file format that the writer writes: MDF 4 (DsEDTADNStreamToDiskFormat.estdfMdf4).</summary>
	internal static int getCurrentMdfFileFormat()
	{
		return 2;
	}

	internal static void openFile(IDsCDTACaptureDataWriter* writer, string fileName)
	{
		Writer w = (Writer)Of(writer);
		w.File?.Dispose();
		w.File = new StreamWriter(fileName);
		w.File.WriteLine(FileHeader);
	}

	internal static void writeRecord(IDsCDTACaptureDataWriter* writer, string kind, params object[] fields)
	{
		var parts = new List<string> { kind };
		foreach (object field in fields)
		{
			parts.Add(field is byte[] ? Convert.ToBase64String((byte[])field) : Convert.ToString(field, CultureInfo.InvariantCulture));
		}
		((Writer)Of(writer)).File.WriteLine(string.Join("\t", parts));
	}

	internal static void closeFile(IDsCDTACaptureDataWriter* writer)
	{
		Writer w = (Writer)Of(writer);
		w.File?.Dispose();
		w.File = null;
	}

	/// <summary>
	/// Reads the records of a capture file: P (processor index, name), T (task name), X (step times),
	/// V (identifier, data type, steps, values). A damaged record is skipped and its error id
	/// handed to onError.
	/// </summary>
	internal static List<object[]> readRecords(IDsCDTACaptureDataReader* reader, string fileName, Action<string> onError)
	{
		Of(reader);
		var records = new List<object[]>();
		string[] lines = File.ReadAllLines(fileName);
		if (lines.Length == 0 || lines[0] != FileHeader)
		{
			onError("DTA_E_NO_CAPTURE_FILE");
			return records;
		}
		for (int i = 1; i < lines.Length; i++)
		{
			string[] f = lines[i].Split('\t');
			try
			{
				switch (f[0])
				{
					case "P":
						records.Add(new object[] { "P", int.Parse(f[1], CultureInfo.InvariantCulture), f[2] });
						break;
					case "T":
						records.Add(new object[] { "T", f[1] });
						break;
					case "X":
						var times = new double[f.Length - 1];
						for (int t = 1; t < f.Length; t++)
						{
							times[t - 1] = double.Parse(f[t], CultureInfo.InvariantCulture);
						}
						records.Add(new object[] { "X", times });
						break;
					case "V":
						records.Add(new object[] { "V", f[1], int.Parse(f[2], CultureInfo.InvariantCulture), uint.Parse(f[3], CultureInfo.InvariantCulture), Convert.FromBase64String(f[4]) });
						break;
					default:
						onError("DTA_E_DAMAGED_RECORD");
						break;
				}
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is OverflowException)
			{
				onError("DTA_E_DAMAGED_RECORD");
			}
		}
		return records;
	}
}
