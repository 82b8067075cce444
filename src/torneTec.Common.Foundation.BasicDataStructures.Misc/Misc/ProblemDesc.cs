/*
 * Holds one success flag fixed at construction and exposes it read-only through IProblemDesc.
 */
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.Foundation.BasicDataStructures.Misc
{
    public class ProblemDesc : IProblemDesc
    {
        private bool m_Success;

        public ProblemDesc(bool success)
        {
            m_Success = success;
        }

        public bool Success
        {
            get { return m_Success; }
        }
    }
}
