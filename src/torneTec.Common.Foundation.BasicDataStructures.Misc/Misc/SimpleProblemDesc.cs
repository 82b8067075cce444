/*
 * Holds one success flag set in the constructor and exposes it read-only as the IProblemDesc
 * result; nothing else changes it.
 */
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.Foundation.BasicDataStructures.Misc
{
    public class SimpleProblemDesc : IProblemDesc
    {
        private bool m_Success;

        public SimpleProblemDesc(bool success)
        {
            m_Success = success;
        }

        public bool Success
        {
            get { return m_Success; }
        }
    }
}
