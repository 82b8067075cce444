using System;

/// <summary>Exception for ControlDesk API.</summary>
public class DsDTADNException : Exception
{
	/// <summary>Constructor.</summary>
	/// <param name="strMessage">Error message for exception description [Message]</param>
	/// <param name="errorCode">Corresponding error code.</param>
	public DsDTADNException(string strMessage, uint errorCode) : base(strMessage)
	{
		// The error code comes from the native API unchanged.
		errorId = errorCode;
    }

	/// <summary>	Time Constructor for the exception that does not use an error code. </summary>
	/// <param name="strMessage"> Message describing the error. </param>
	public DsDTADNException(string strMessage) : base(strMessage)
	{
		// 0 stands for "no error code given"; callers cannot tell this apart from a native code of
		// 0.
		errorId = 0;
    }

	/// <summary>Returns the error code (ID).</summary>
	/// <returns>Error code (ID), corresponds to an error code of the C++-API.</returns>
	public UInt32 getErrorId()
	{
		return errorId;
	}

	/// <summary>Member variable for containing the error code.</summary>
	private UInt32 errorId;
}
