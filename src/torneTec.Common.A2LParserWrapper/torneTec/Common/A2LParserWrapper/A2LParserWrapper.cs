using torneTec.Common.A2LParserWrapper.Model;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper
{
    /// <summary>
    /// Interface for A2L parser callbacks
    /// </summary>
    public interface IParseListener
    {
        /// <summary>
        /// The returned warnings are (non fatal) problems, found while parsing the file
        /// </summary>
        /// <param name="warning">An error code for the warning</param>
        /// <param name="warningText">The description of the warning</param>
        void OnA2LWarning(ParserMessage warning, string warningText);

        /// <summary>
        /// Reports a parse error with its source position. The file and line show where the problem
        /// was found, token holds the text the parser stopped at, and text describes the error.
        /// </summary>
        void OnA2LErrorDetailed(ParserMessage error, string file, int line, string token, string text);

        /// <summary>
        /// Returns a line information object (for validation by OnLineInfo absolutely necessary). 
        /// It is set before any other callback depending on it and after a file has been included.
        /// </summary>
        /// <param name="lineInfo">The line info structure</param>
        void OnA2LLineinfo(A2LLineInfo lineInfo);

        /// <summary>
        /// Called after a file was included and line info has been updated. 
        /// This callback is only called, when include file support is switched on.
        /// </summary>
        /// <param name="filename">The absolute path of the include file</param>
        /// <param name="origFilename">The original filename (as found in the /include statement)</param>
        void OnA2LInclude(string filename, string origFilename);

        /// <summary>
        /// Receives the contents of an IF_DATA block as a blob for the listener to interpret.
        /// </summary>
        void OnA2LIfData(A2LBlob ifData);

        /// <summary>
        /// Gets called once after the /begin ASAP2_VERSION (if available). 
        /// </summary>
        /// <param name="asap2Version">The ASAP2 version</param>
        void OnA2LAsap2Version(A2LAsap2Version asap2Version);

        /// <summary>
        /// Gets called after the /begin PROJECT. 
        /// </summary>
        /// <param name="project">The project</param>
        void OnA2LProject(A2LProject project);

        /// <summary>
        /// Gets called after the /begin HEADER. 
        /// </summary>
        /// <param name="header">The header</param>
        void OnA2LHeader(A2LHeader header);

        /// <summary>
        /// Gets called after /begin MODULE. 
        /// </summary>
        /// <param name="module">The module</param>
        void OnA2LModule(A2LModule module);

        /// <summary>
        /// Gets called after /begin MOD_PAR. 
        /// </summary>
        /// <param name="modPar">The mod par</param>
        void OnA2LModPar(A2LModPar modPar);

        /// <summary>
        /// Gets called after /begin MOD_COMMON. 
        /// </summary>
        /// <param name="modCommon">The mod common</param>
        void OnA2LModCommon(A2LModCommon modCommon);

        /// <summary>
        /// Gets called after /begin CHARACTERISTIC. 
        /// </summary>
        /// <param name="characteristic">The characteristic</param>
        void OnA2LCharacteristic(A2LCharacteristic characteristic);

        /// <summary>
        /// Gets called after /begin AXIS_PTS. 
        /// </summary>
        /// <param name="axisPts">The axis pts</param>
        void OnA2LAxisPts(A2LAxisPts axisPts);

        /// <summary>
        /// Gets called after /begin MEASUREMENT. 
        /// </summary>
        /// <param name="measurement">The measurement</param>
        void OnA2LMeasurement(A2LMeasurement measurement);

        /// <summary>
        /// Gets called after /begin COMPU_METHOD. 
        /// </summary>
        /// <param name="compuMethod">The compu method</param>
        void OnA2LCompuMethod(A2LCompuMethod compuMethod);

        /// <summary>
        /// Gets called after /begin COMPU_TAB. 
        /// </summary>
        /// <param name="compuTab">The compu tab</param>
        void OnA2LCompuTab(A2LCompuTab compuTab);

        /// <summary>
        /// Gets called after /begin COMPU_VTAB. 
        /// </summary>
        /// <param name="compuVtab">The compu vtab</param>
        void OnA2LCompuVtab(A2LCompuVtab compuVtab);

        /// <summary>
        /// Gets called after /begin FUNCTION. 
        /// </summary>
        /// <param name="function">The function</param>
        void OnA2LFunction(A2LFunction function);

        /// <summary>
        /// Gets called after /begin RECORD_LAYOUT. 
        /// </summary>
        /// <param name="recordLayout">The record layout</param>
        void OnA2LRecordLayout(A2LRecordLayout recordLayout);

        /// <summary>
        /// Gets called after /begin COMPU_VTAB_RANGE. 
        /// </summary>
        /// <param name="compuVtabRange">The compu vtab range</param>
        void OnA2LCompuVtabRange(A2LCompuVtabRange compuVtabRange);

        /// <summary>
        /// Gets called after /begin GROUP. 
        /// </summary>
        /// <param name="group">The group</param>
        void OnA2LGroup(A2LGroup group);

        /// <summary>
        /// Gets called after /begin FRAME. 
        /// </summary>
        /// <param name="frame">The frame</param>
        void OnA2LFrame(A2LFrame frame);

        /// <summary>
        /// Gets called after /begin USER_RIGHTS. 
        /// </summary>
        /// <param name="userRights">The user rights</param>
        void OnA2LUserRights(A2LUserRights userRights);

        /// <summary>
        /// Gets called after /begin VARIANT_CODING. 
        /// </summary>
        /// <param name="variantCoding">The variant coding</param>
        void OnA2LVariantCoding(A2LVariantCoding variantCoding);

        /// <summary>
        /// Gets called after /begin UNIT. 
        /// </summary>
        /// <param name="unit">The unit</param>
        void OnA2LUnit(A2LUnit unit);

        /// <summary>
        /// Gets called after /begin A2ML or /end A2ML (meta language section). 
        /// </summary>
        /// <param name="begin">if set to <c>true</c> [begin].</param>
        void OnA2LA2Ml(bool begin);

        /// <summary>
        /// Gets called after /begin A2ML_VERSION. 
        /// </summary>
        /// <param name="a2MlVersion">The a2 ml version</param>
        void OnA2LA2MlVersion(A2LA2mlVersion a2MlVersion);

        /// <summary>
        /// Gets called after /begin MAP. 
        /// </summary>
        /// <param name="moduleBlob">The module blob</param>
        void OnA2LBlob(A2LModuleBlob moduleBlob);

        /// <summary>
        /// Gets called after /begin INSTANCE. 
        /// </summary>
        /// <param name="instance">The instance</param>
        void OnA2LInstance(A2LInstance instance);

        /// <summary>
        /// Gets called after /begin TYPEDEF_AXIS. 
        /// </summary>
        /// <param name="typedefAxis">The typedef axis</param>
        void OnA2LTypedefAxis(A2LTypedefAxis typedefAxis);

        /// <summary>
        /// Gets called after /begin TYPEDEF_BLOB. 
        /// </summary>
        /// <param name="typedefBlob">The typedef blob</param>
        void OnA2LTypedefBlob(A2LTypedefBlob typedefBlob);

        /// <summary>
        /// Gets called after /begin TYPEDEF_CHARACTERISTIC. 
        /// </summary>
        /// <param name="typedefCharacteristic">The typedef characteristic.</param>
        void OnA2LTypedefCharacteristic(A2LTypedefCharacteristic typedefCharacteristic);

        /// <summary>
        /// Gets called after /begin TYPEDEF_MEASUREMENT. 
        /// </summary>
        /// <param name="typedefMeasurement">The typedef measurement</param>
        void OnA2LTypedefMeasurement(A2LTypedefMeasurement typedefMeasurement);

        /// <summary>
        /// Gets called after /begin TYPEDEF_STRUCTURE. 
        /// </summary>
        /// <param name="typedefStructure">The typedef structure</param>
        void OnA2LTypedefStruct(A2LTypedefStructure typedefStructure);

        /// <summary>
        /// Gets called after /begin TRANSFORMER. 
        /// </summary>
        /// <param name="transformer">The transformer</param>
        void OnA2LTransformer(A2LTransformer transformer);
    }


    /// <summary>
    /// P/Invoke entry points into the native parser. All of them use StdCall, so every signature
    /// here must match the exported functions exactly, or the stack is left unbalanced.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// Keeps the library name in one place so every DllImport points at the same native module.
        /// </summary>
        private static class DllInfo
        {
            /// <summary>
            /// Loaded by the usual native DLL search when the first call is made; if it cannot be
            /// found, that first call throws DllNotFoundException.
            /// </summary>
            public const string DllName = "CmnDSA2LParser.dll";
        }

        #region Parsing
        /// <summary>
        /// The file name is passed as a UTF-16 wide string. The directory list uses the default
        /// ANSI string array marshaling, and the bool is marshaled as a 4 byte Win32 BOOL. The
        /// return value is an int status whose meaning is defined by the native side. Register the
        /// callbacks before calling this, because the parser reports its results only through them.
        /// </summary>
        [DllImport(DllInfo.DllName, CallingConvention = CallingConvention.StdCall)]
        internal static extern int asap2_parse([MarshalAs(UnmanagedType.LPWStr)] string fileName, bool a2mlOnly, string[] dirList);

        /// <summary>
        /// Tells the native side to release what it holds after a parse. Records already copied
        /// into managed objects are not affected.
        /// </summary>
        [DllImport(DllInfo.DllName, CallingConvention = CallingConvention.StdCall)]
        internal static extern int asap2_cleanup();
        #endregion

        #region parserSettings
        /// <summary>
        /// The characters are passed as an ANSI string, so characters outside the current code page
        /// cannot be passed through correctly.
        /// </summary>
        [DllImport(DllInfo.DllName, CallingConvention = CallingConvention.StdCall)]
        internal static extern void allow_special_chars_in_idents([MarshalAs(UnmanagedType.LPStr)] string chars);

        /// <summary>
        /// ANSI marshaling as above; this sets which extra characters may appear at the start of an
        /// identifier.
        /// </summary>
        [DllImport(DllInfo.DllName, CallingConvention = CallingConvention.StdCall)]
        internal static extern void allow_special_chars_in_identsAtBegin([MarshalAs(UnmanagedType.LPStr)] string chars);

        /// <summary>
        /// Returns an int flag rather than a bool, so callers have to compare it with zero
        /// themselves.
        /// </summary>
        [DllImport(DllInfo.DllName, CallingConvention = CallingConvention.StdCall)]
        internal static extern int isAsapKeyword([MarshalAs(UnmanagedType.LPStr)] string text);

        /// <summary>
        /// Takes its items as one int chosen by the caller; no values are defined on the managed
        /// side.
        /// </summary>
        [DllImport(DllInfo.DllName, CallingConvention = CallingConvention.StdCall)]
        internal static extern void allow_special_syntax(int items);

        /// <summary>
        /// Passes the value to the native side as an int flag.
        /// </summary>
        [DllImport(DllInfo.DllName, CallingConvention = CallingConvention.StdCall)]
        internal static extern void suppress_long_identifier(int value);

        #endregion

        #region asap2 callbacks

        /// <summary>
        /// Every callback returns an int to the native parser, and the delegate has to match the
        /// native function pointer type. These delegates declare no calling convention, so the
        /// marshaler uses the platform default for them. Whatever holds a delegate instance must
        /// keep it referenced for as long as the native side can call it; once it is garbage
        /// collected, the function pointer is left dangling.
        /// </summary>
        internal delegate int WarningCallback(ParserMessage warning, [MarshalAs(UnmanagedType.LPWStr)] string warningText);

        /// <summary>
        /// All text arguments arrive as UTF-16 wide strings, matching the LPWStr marshaling on the
        /// warning and include callbacks.
        /// </summary>
        internal delegate int ErrorDetailedCallback(ParserMessage error, [MarshalAs(UnmanagedType.LPWStr)] string file, int line, [MarshalAs(UnmanagedType.LPWStr)] string token, [MarshalAs(UnmanagedType.LPWStr)] string text);

        /// <summary>
        /// The native record is passed by value as a class instance. The marshaler copies it in for
        /// the call, and the handler should turn it into a managed object before it returns.
        /// </summary>
        internal delegate int LineInfoCallback(A2LLineInfo.Native lineInfo);

        /// <summary>
        /// filename is the resolved path and origFilename is the text written in the include
        /// statement.
        /// </summary>
        internal delegate int IncludeCallback([MarshalAs(UnmanagedType.LPWStr)] string filename, [MarshalAs(UnmanagedType.LPWStr)] string origFilename);

        /// <summary>
        /// Carries the raw IF_DATA contents as a blob.
        /// </summary>
        internal delegate int IfDataCallback(A2LBlob.Native ifData);

        internal delegate int Asap2VersionCallback(A2LAsap2Version.Native asap2Version);

        internal delegate int ProjectCallback(A2LProject.Native project);

        internal delegate int HeaderCallback(A2LHeader.Native header);

        internal delegate int ModuleCallback(A2LModule.Native module);

        internal delegate int ModParCallback(A2LModPar.Native modPar);

        internal delegate int ModCommonCallback(A2LModCommon.Native modCommon);

        internal delegate int CharacteristicCallback(A2LCharacteristic.Native characteristic);

        internal delegate int AxisPtsCallback(A2LAxisPts.Native axisPts);

        internal delegate int MeasurementCallback(A2LMeasurement.Native measurement);

        internal delegate int CompuMethodCallback(A2LCompuMethod.Native compuMethod);

        internal delegate int CompuTabCallback(A2LCompuTab.Native compuTab);

        internal delegate int CompuVtabCallback(A2LCompuVtab.Native compuVtab);

        internal delegate int FunctionCallback(A2LFunction.Native function);

        internal delegate int RecordLayoutCallback(A2LRecordLayout.Native recordLayout);

        internal delegate int CompuVtabRangeCallback(A2LCompuVtabRange.Native compuVtabRange);

        internal delegate int GroupCallback(A2LGroup.Native group);

        internal delegate int FrameCallback(A2LFrame.Native frame);

        internal delegate int UserRightsCallback(A2LUserRights.Native userRights);

        internal delegate int VariantCodingCallback(A2LVariantCoding.Native variantCoding);

        internal delegate int UnitCallback(A2LUnit.Native unit);

        /// <summary>
        /// The flag says whether the meta language section is starting or ending. Without MarshalAs
        /// it is read as a 4 byte Win32 BOOL.
        /// </summary>
        internal delegate int A2mlCallback(bool begin);

        internal delegate int A2mlVersionCallback(A2LA2mlVersion.Native a2MlVersion);

        /// <summary>
        /// Delivers MAP blocks, which the listener receives through OnA2LBlob.
        /// </summary>
        internal delegate int BlobCallback(A2LModuleBlob.Native blob);

        internal delegate int InstanceCallback(A2LInstance.Native instance);

        internal delegate int TypedefAxisCallback(A2LTypedefAxis.Native typedefAxis);

        internal delegate int TypedefBlobCallback(A2LTypedefBlob.Native typedefBlob);

        internal delegate int TypedefCharacteristicCallback(A2LTypedefCharacteristic.Native typedefCharacteristic);

        internal delegate int TypedefMeasurementCallback(A2LTypedefMeasurement.Native typedefMeasurement);

        internal delegate int TypedefStructCallback(A2LTypedefStructure.Native typedefStructure);

        internal delegate int TransformerCallback(A2LTransformer.Native transformer);

        #endregion

        #region asap2 callbacks registration
        /// <summary>
        /// Stores a function pointer on the native side. The delegate passed here must stay
        /// referenced after this call returns, because the marshaler does not keep it alive.
        /// </summary>
        [DllImport(DllInfo.DllName, CallingConvention = CallingConvention.StdCall)]
        internal static extern void set_cb_warning([MarshalAs(UnmanagedType.FunctionPtr)]WarningCallback callback);

        [DllImport(DllInfo.DllName, CallingConvention = CallingConvention.StdCall)]
        internal static extern void set_cb_error_detailed([MarshalAs(UnmanagedType.FunctionPtr)]ErrorDetailedCallback callback);

        [DllImport(DllInfo.DllName, CallingConvention = CallingConvention.StdCall)]
        internal static extern void set_cb_lineinfo([MarshalAs(UnmanagedType.FunctionPtr)]LineInfoCallback callback);

        [DllImport(DllInfo.DllName, CallingConvention = CallingConvention.StdCall)]
        internal static extern void set_cb_include([MarshalAs(UnmanagedType.FunctionPtr)]IncludeCallback callback);

        [DllImport(DllInfo.DllName, CallingConvention = CallingConvention.StdCall)]
        internal static extern void set_cb_if_data([MarshalAs(UnmanagedType.FunctionPtr)]IfDataCallback callback);

        [DllImport(DllInfo.DllName, CallingConvention = CallingConvention.StdCall)]
        internal static extern void set_cb_asap2_version([MarshalAs(UnmanagedType.FunctionPtr)]Asap2VersionCallback callback);

        [DllImport(DllInfo.DllName, CallingConvention = CallingConvention.StdCall)]
        internal static extern void set_cb_project([MarshalAs(UnmanagedType.FunctionPtr)]ProjectCallback callback);

        [DllImport(DllInfo.DllName, CallingConvention = CallingConvention.StdCall)]
        internal static extern void set_cb_header([MarshalAs(UnmanagedType.FunctionPtr)]HeaderCallback callback);

        [DllImport(DllInfo.DllName, CallingConvention = CallingConvention.StdCall)]
        internal static extern void set_cb_module([MarshalAs(UnmanagedType.FunctionPtr)]ModuleCallback callback);

        [DllImport(DllInfo.DllName, CallingConvention = CallingConvention.StdCall)]
        internal static extern void set_cb_mod_par([MarshalAs(UnmanagedType.FunctionPtr)]ModParCallback callback);

        [DllImport(DllInfo.DllName, CallingConvention = CallingConvention.StdCall)]
        internal static extern void set_cb_mod_common([MarshalAs(UnmanagedType.FunctionPtr)]ModCommonCallback callback);

        [DllImport(DllInfo.DllName, CallingConvention = CallingConvention.StdCall)]
        internal static extern void set_cb_characteristic([MarshalAs(UnmanagedType.FunctionPtr)]CharacteristicCallback callback);

        [DllImport(DllInfo.DllName, CallingConvention = CallingConvention.StdCall)]
        internal static extern void set_cb_axis_pts([MarshalAs(UnmanagedType.FunctionPtr)]AxisPtsCallback callback);

        [DllImport(DllInfo.DllName, CallingConvention = CallingConvention.StdCall)]
        internal static extern void set_cb_measurement([MarshalAs(UnmanagedType.FunctionPtr)]MeasurementCallback callback);

        [DllImport(DllInfo.DllName, CallingConvention = CallingConvention.StdCall)]
        internal static extern void set_cb_compu_method([MarshalAs(UnmanagedType.FunctionPtr)]CompuMethodCallback callback);

        [DllImport(DllInfo.DllName, CallingConvention = CallingConvention.StdCall)]
        internal static extern void set_cb_compu_tab([MarshalAs(UnmanagedType.FunctionPtr)]CompuTabCallback callback);

        [DllImport(DllInfo.DllName, CallingConvention = CallingConvention.StdCall)]
        internal static extern void set_cb_compu_vtab([MarshalAs(UnmanagedType.FunctionPtr)]CompuVtabCallback callback);

        [DllImport(DllInfo.DllName, CallingConvention = CallingConvention.StdCall)]
        internal static extern void set_cb_function([MarshalAs(UnmanagedType.FunctionPtr)]FunctionCallback callback);

        [DllImport(DllInfo.DllName, CallingConvention = CallingConvention.StdCall)]
        internal static extern void set_cb_record_layout([MarshalAs(UnmanagedType.FunctionPtr)]RecordLayoutCallback callback);

        [DllImport(DllInfo.DllName, CallingConvention = CallingConvention.StdCall)]
        internal static extern void set_cb_compu_vtab_range([MarshalAs(UnmanagedType.FunctionPtr)]CompuVtabRangeCallback callback);

        [DllImport(DllInfo.DllName, CallingConvention = CallingConvention.StdCall)]
        internal static extern void set_cb_group([MarshalAs(UnmanagedType.FunctionPtr)]GroupCallback callback);

        [DllImport(DllInfo.DllName, CallingConvention = CallingConvention.StdCall)]
        internal static extern void set_cb_frame([MarshalAs(UnmanagedType.FunctionPtr)]FrameCallback callback);

        [DllImport(DllInfo.DllName, CallingConvention = CallingConvention.StdCall)]
        internal static extern void set_cb_user_rights([MarshalAs(UnmanagedType.FunctionPtr)]UserRightsCallback callback);

        [DllImport(DllInfo.DllName, CallingConvention = CallingConvention.StdCall)]
        internal static extern void set_cb_variant_coding([MarshalAs(UnmanagedType.FunctionPtr)]VariantCodingCallback callback);

        [DllImport(DllInfo.DllName, CallingConvention = CallingConvention.StdCall)]
        internal static extern void set_cb_unit([MarshalAs(UnmanagedType.FunctionPtr)]UnitCallback callback);

        /// <summary>
        /// The A2ML callback is called both when the section begins and when it ends, so handlers
        /// must check the flag.
        /// </summary>
        [DllImport(DllInfo.DllName, CallingConvention = CallingConvention.StdCall)]
        internal static extern void set_cb_a2ml([MarshalAs(UnmanagedType.FunctionPtr)]A2mlCallback callback);

        [DllImport(DllInfo.DllName, CallingConvention = CallingConvention.StdCall)]
        internal static extern void set_cb_a2ml_version([MarshalAs(UnmanagedType.FunctionPtr)]A2mlVersionCallback callback);

        [DllImport(DllInfo.DllName, CallingConvention = CallingConvention.StdCall)]
        internal static extern void set_cb_blob([MarshalAs(UnmanagedType.FunctionPtr)]BlobCallback callback);

        [DllImport(DllInfo.DllName, CallingConvention = CallingConvention.StdCall)]
        internal static extern void set_cb_instance([MarshalAs(UnmanagedType.FunctionPtr)]InstanceCallback callback);

        [DllImport(DllInfo.DllName, CallingConvention = CallingConvention.StdCall)]
        internal static extern void set_cb_type_def_axis([MarshalAs(UnmanagedType.FunctionPtr)]TypedefAxisCallback callback);

        [DllImport(DllInfo.DllName, CallingConvention = CallingConvention.StdCall)]
        internal static extern void set_cb_type_def_blob([MarshalAs(UnmanagedType.FunctionPtr)]TypedefBlobCallback callback);

        [DllImport(DllInfo.DllName, CallingConvention = CallingConvention.StdCall)]
        internal static extern void set_cb_type_def_characteristic([MarshalAs(UnmanagedType.FunctionPtr)]TypedefCharacteristicCallback callback);

        [DllImport(DllInfo.DllName, CallingConvention = CallingConvention.StdCall)]
        internal static extern void set_cb_type_def_measurement([MarshalAs(UnmanagedType.FunctionPtr)]TypedefMeasurementCallback callback);

        [DllImport(DllInfo.DllName, CallingConvention = CallingConvention.StdCall)]
        internal static extern void set_cb_type_def_struct([MarshalAs(UnmanagedType.FunctionPtr)]TypedefStructCallback callback);

        /// <summary>
        /// Like every other registration here, this must happen before asap2_parse for the callback
        /// to be called during that parse.
        /// </summary>
        [DllImport(DllInfo.DllName, CallingConvention = CallingConvention.StdCall)]
        internal static extern void set_cb_transformer([MarshalAs(UnmanagedType.FunctionPtr)]TransformerCallback callback);
        #endregion
    }
}
