/*
 * Signals that a GetDictVal read found no usable value for a key.
 */
using System;

namespace torneTec.PlatformManagement.FwUpdateManager
{
    internal class DictionaryAccessException : Exception
    {
        public DictionaryAccessException() { }
    }
}
