using DevExpress.Utils;

using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.TreeView
{
    /// <summary>
    /// Used to cast object value ro string, mont simply to gt rid of CulturalInfo issues
    /// </summary>
    /// <example>
    ///  FormatInfoGeneric fM = new FormatInfoGeneric
    ///  (
    ///   delegate(object val)
    ///  {
    ///     if (val == null) 
    ///         return null;
    ///     if (!(val is bool))
    ///       return null;
    ///     return ((bool)val) ? "True" : "False";
    ///   }
    ///);
    ///</example>
    public class FormatInfoGeneric : FormatInfo
    {
        private readonly Functor<object, string> m_DisplayTextFunctor;
        /// <summary>
        /// The functor is not checked for null; a null functor throws when text is requested.
        /// </summary>
        public FormatInfoGeneric(Functor<object, string> f) { m_DisplayTextFunctor = f; }
        public override string GetDisplayText(object val)
        {
            // A null result is passed straight to DevExpress as the display text.
            return m_DisplayTextFunctor(val);
        }
    }
}
