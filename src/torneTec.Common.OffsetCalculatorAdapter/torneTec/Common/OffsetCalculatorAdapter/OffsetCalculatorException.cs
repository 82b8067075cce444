/*
 * Exception type whose only constructor passes its message unchanged to Exception.
 */
using System;

namespace torneTec.Common.OffsetCalculatorAdapter
{
    public class OffsetCalculatorException : Exception
    {
        public OffsetCalculatorException(string message) : base(message)
        { }
    }
}
