using System.Linq;
using torneTec.Common.A2LParserWrapper.Model;

namespace torneTec.Common.A2LParserWrapper
{
    /// <summary>
    /// Derive from this class if only some of the events should be handled
    /// </summary>
    public abstract class ParseListenerBase : IParseListener
    {
        ///<inheritdoc />
        public virtual void OnA2LWarning(ParserMessage warning, string warningText) { }

        /// <inheritdoc />
        public virtual void OnA2LErrorDetailed(ParserMessage error, string file, int line, string token, string text) { }

        /// <inheritdoc />
        public virtual void OnA2LLineinfo(A2LLineInfo lineInfo) { }

        /// <inheritdoc />
        public virtual void OnA2LInclude(string filename, string origFilename) { }

        /// <inheritdoc />
        public virtual void OnA2LIfData(A2LBlob ifData) { }

        /// <inheritdoc />
        public virtual void OnA2LAsap2Version(A2LAsap2Version asap2Version) { }

        /// <inheritdoc />
        public virtual void OnA2LProject(A2LProject project) { }

        /// <inheritdoc />
        public virtual void OnA2LHeader(A2LHeader header) { }

        /// <inheritdoc />
        public virtual void OnA2LModule(A2LModule module) { }

        /// <inheritdoc />
        public virtual void OnA2LModPar(A2LModPar modPar) { }

        /// <inheritdoc />
        public virtual void OnA2LModCommon(A2LModCommon modCommon) { }

        /// <inheritdoc />
        public virtual void OnA2LCharacteristic(A2LCharacteristic characteristic) { }

        /// <inheritdoc />
        public virtual void OnA2LAxisPts(A2LAxisPts axisPts) { }

        /// <inheritdoc />
        public virtual void OnA2LMeasurement(A2LMeasurement measurement) { }

        /// <inheritdoc />
        public virtual void OnA2LCompuMethod(A2LCompuMethod compuMethod) { }

        /// <inheritdoc />
        public virtual void OnA2LCompuTab(A2LCompuTab compuTab) { }

        /// <inheritdoc />
        public virtual void OnA2LCompuVtab(A2LCompuVtab compuVtab) { }

        /// <inheritdoc />
        public virtual void OnA2LFunction(A2LFunction function) { }

        /// <inheritdoc />
        public virtual void OnA2LRecordLayout(A2LRecordLayout recordLayout) { }

        /// <inheritdoc />
        public virtual void OnA2LCompuVtabRange(A2LCompuVtabRange compuVtabRange) { }

        /// <inheritdoc />
        public virtual void OnA2LGroup(A2LGroup group) { }

        /// <inheritdoc />
        public virtual void OnA2LFrame(A2LFrame frame) { }

        /// <inheritdoc />
        public virtual void OnA2LUserRights(A2LUserRights userRights) { }

        /// <inheritdoc />
        public virtual void OnA2LVariantCoding(A2LVariantCoding variantCoding) { }

        /// <inheritdoc />
        public virtual void OnA2LUnit(A2LUnit unit) { }

        /// <inheritdoc />
        public virtual void OnA2LA2Ml(bool begin) { }

        /// <inheritdoc />
        public virtual void OnA2LA2MlVersion(A2LA2mlVersion a2MlVersion) { }

        /// <inheritdoc />
        public virtual void OnA2LBlob(A2LModuleBlob moduleBlob) { }

        /// <inheritdoc />
        public virtual void OnA2LInstance(A2LInstance instance) { }

        /// <inheritdoc />
        public virtual void OnA2LTypedefAxis(A2LTypedefAxis typedefAxis) { }

        /// <inheritdoc />
        public virtual void OnA2LTypedefBlob(A2LTypedefBlob typedefBlob) { }

        /// <inheritdoc />
        public virtual void OnA2LTypedefCharacteristic(A2LTypedefCharacteristic typedefCharacteristic) { }

        /// <inheritdoc />
        public virtual void OnA2LTypedefMeasurement(A2LTypedefMeasurement typedefMeasurement) { }

        /// <inheritdoc />
        public virtual void OnA2LTypedefStruct(A2LTypedefStructure typedefStructure) { }

        /// <inheritdoc />
        public virtual void OnA2LTransformer(A2LTransformer transformer) { }
    }
}
