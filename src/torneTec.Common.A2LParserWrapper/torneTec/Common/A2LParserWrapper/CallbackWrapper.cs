/*
 * Bridges the native parser's event callbacks to a managed IParseListener for the length of one
 * parse. The constructor builds one delegate per native event. Each delegate converts its native
 * argument to the managed model with MarshalToManaged and forwards it to the matching listener
 * method. The constructor then registers all of them with the native library. The delegates live
 * in fields so they stay reachable while native code may call them, and Cleanup must run after
 * parsing to unregister every callback and then call asap2_cleanup.
 */
namespace torneTec.Common.A2LParserWrapper
{
    /// <summary>
    /// Instances are short-lived: Parser.Parse creates one per call and calls Cleanup once the
    /// native parse returns.
    /// </summary>
    internal class CallbackWrapper
    {
        #region Callback Defintions

        /// <summary>
        /// All 35 delegates are kept in readonly fields because native code holds only a function
        /// pointer. If a delegate were a temporary, the garbage collector could reclaim it while
        /// the native parser still calls through that pointer.
        /// </summary>
        private readonly NativeMethods.A2mlCallback _a2ml;
        private readonly NativeMethods.A2mlVersionCallback _a2mlVersion;
        private readonly NativeMethods.Asap2VersionCallback _asap2Version;
        private readonly NativeMethods.AxisPtsCallback _axisPts;
        private readonly NativeMethods.BlobCallback _blob;
        private readonly NativeMethods.CharacteristicCallback _characteristic;
        private readonly NativeMethods.CompuMethodCallback _compuMethod;
        private readonly NativeMethods.CompuTabCallback _compuTab;
        private readonly NativeMethods.CompuVtabCallback _compuVtab;
        private readonly NativeMethods.CompuVtabRangeCallback _compuVtabRange;
        private readonly NativeMethods.ErrorDetailedCallback _errorDetailed;
        private readonly NativeMethods.FrameCallback _frame;
        private readonly NativeMethods.FunctionCallback _function;
        private readonly NativeMethods.GroupCallback _group;
        private readonly NativeMethods.HeaderCallback _header;
        private readonly NativeMethods.IfDataCallback _ifData;
        private readonly NativeMethods.IncludeCallback _include;
        private readonly NativeMethods.InstanceCallback _instance;
        private readonly NativeMethods.LineInfoCallback _lineInfo;
        private readonly NativeMethods.MeasurementCallback _measurement;
        private readonly NativeMethods.ModCommonCallback _modCommon;
        private readonly NativeMethods.ModParCallback _modPar;
        private readonly NativeMethods.ModuleCallback _module;
        private readonly NativeMethods.ProjectCallback _project;
        private readonly NativeMethods.RecordLayoutCallback _recordLayout;
        private readonly NativeMethods.TransformerCallback _transformer;
        private readonly NativeMethods.TypedefAxisCallback _typedefAxis;
        private readonly NativeMethods.TypedefBlobCallback _typedefBlob;
        private readonly NativeMethods.TypedefCharacteristicCallback _typedefCharacteristic;
        private readonly NativeMethods.TypedefMeasurementCallback _typedefMeasurement;
        private readonly NativeMethods.TypedefStructCallback _typedefStruct;
        private readonly NativeMethods.UnitCallback _unit;
        private readonly NativeMethods.UserRightsCallback _userRights;
        private readonly NativeMethods.VariantCodingCallback _variantCoding;
        private readonly NativeMethods.WarningCallback _warning;

        //Creates a new instance of CallbackWrapper
        public CallbackWrapper(IParseListener listener)
        {
            // The warning delegate passes the message and text straight through. Like every
            // delegate here, it returns 0 whatever the listener does, so the listener has no way
            // to send a result back to the native parser.
            _warning = (e, w) =>
                {
                    listener.OnA2LWarning(e, w);
                    return 0;
                };

            // Error details arrive as five separate values (message, file, line, token, text) and
            // are forwarded unchanged, with no conversion.
            _errorDetailed = (e, f, l, t, x) =>
                {
                    listener.OnA2LErrorDetailed(e, f, l, t, x);
                    return 0;
                };

            // Struct-carrying callbacks use g?.MarshalToManaged(). A null native argument reaches
            // the listener as null; otherwise the listener gets a fresh managed copy it may keep
            // after the callback returns.
            _lineInfo = g =>
                {
                    listener.OnA2LLineinfo(g?.MarshalToManaged());
                    return 0;
                };

            // The include callback forwards the file name and the original file name as given,
            // without opening either file.
            _include = (f, o) =>
                {
                    listener.OnA2LInclude(f, o);
                    return 0;
                };

            // IF_DATA content goes to OnA2LIfData, whose parameter is an A2LBlob, so the
            // conversion here must yield that type.
            _ifData = g =>
                {
                    listener.OnA2LIfData(g?.MarshalToManaged());
                    return 0;
                };

            _asap2Version = g =>
                {
                    listener.OnA2LAsap2Version(g?.MarshalToManaged());
                    return 0;
                };

            // Project, header and module events each arrive as separate calls. The wrapper keeps
            // no state between them, so any nesting must be rebuilt by the listener.
            _project = g =>
                {
                    listener.OnA2LProject(g?.MarshalToManaged());
                    return 0;
                };

            _header = g =>
                {
                    listener.OnA2LHeader(g?.MarshalToManaged());
                    return 0;
                };

            _module = g =>
                {
                    listener.OnA2LModule(g?.MarshalToManaged());
                    return 0;
                };

            _modPar = g =>
                {
                    listener.OnA2LModPar(g?.MarshalToManaged());
                    return 0;
                };

            _modCommon = g =>
                {
                    listener.OnA2LModCommon(g?.MarshalToManaged());
                    return 0;
                };

            // Conversion finishes before the listener is called, so the listener only ever sees
            // managed objects and never touches native memory.
            _characteristic = g =>
                {
                    listener.OnA2LCharacteristic(g?.MarshalToManaged());
                    return 0;
                };

            _axisPts = g =>
                {
                    listener.OnA2LAxisPts(g?.MarshalToManaged());
                    return 0;
                };

            _measurement = g =>
                {
                    listener.OnA2LMeasurement(g?.MarshalToManaged());
                    return 0;
                };

            _compuMethod = g =>
                {
                    listener.OnA2LCompuMethod(g?.MarshalToManaged());
                    return 0;
                };

            _compuTab = g =>
                {
                    listener.OnA2LCompuTab(g?.MarshalToManaged());
                    return 0;
                };

            _compuVtab = g =>
                {
                    listener.OnA2LCompuVtab(g?.MarshalToManaged());
                    return 0;
                };

            _function = g =>
                {
                    listener.OnA2LFunction(g?.MarshalToManaged());
                    return 0;
                };

            _recordLayout = g =>
                {
                    listener.OnA2LRecordLayout(g?.MarshalToManaged());
                    return 0;
                };

            _compuVtabRange = g =>
                {
                    listener.OnA2LCompuVtabRange(g?.MarshalToManaged());
                    return 0;
                };

            _group = g =>
                {
                    listener.OnA2LGroup(g?.MarshalToManaged());
                    return 0;
                };

            _frame = g =>
                {
                    listener.OnA2LFrame(g?.MarshalToManaged());
                    return 0;
                };

            _userRights = g =>
                {
                    listener.OnA2LUserRights(g?.MarshalToManaged());
                    return 0;
                };

            _variantCoding = g =>
                {
                    listener.OnA2LVariantCoding(g?.MarshalToManaged());
                    return 0;
                };

            _unit = g =>
                {
                    listener.OnA2LUnit(g?.MarshalToManaged());
                    return 0;
                };

            // _a2ml is the one delegate with no conversion: its argument goes directly to
            // OnA2LA2Ml, whose parameter is a bool named begin.
            _a2ml = g =>
                {
                    listener.OnA2LA2Ml(g);
                    return 0;
                };

            // A2ML version data arrives apart from the bool-only _a2ml event and is converted like
            // any struct argument.
            _a2mlVersion = g =>
                {
                    listener.OnA2LA2MlVersion(g?.MarshalToManaged());
                    return 0;
                };

            // Module-level BLOB events go to OnA2LBlob as A2LModuleBlob, a different type from the
            // A2LBlob used for IF_DATA.
            _blob = g =>
                {
                    listener.OnA2LBlob(g?.MarshalToManaged());
                    return 0;
                };

            _instance = g =>
                {
                    listener.OnA2LInstance(g?.MarshalToManaged());
                    return 0;
                };

            _typedefAxis = g =>
                {
                    listener.OnA2LTypedefAxis(g?.MarshalToManaged());
                    return 0;
                };

            _typedefBlob = g =>
                {
                    listener.OnA2LTypedefBlob(g?.MarshalToManaged());
                    return 0;
                };

            _typedefCharacteristic = g =>
                {
                    listener.OnA2LTypedefCharacteristic(g?.MarshalToManaged());
                    return 0;
                };

            _typedefMeasurement = g =>
                {
                    listener.OnA2LTypedefMeasurement(g?.MarshalToManaged());
                    return 0;
                };

            _typedefStruct = g =>
                {
                    listener.OnA2LTypedefStruct(g?.MarshalToManaged());
                    return 0;
                };

            // Adding an event takes matching edits: a field, a delegate here, and one line each in
            // SetCallbacks and ResetCallbacks.
            _transformer = g =>
                {
                    listener.OnA2LTransformer(g?.MarshalToManaged());
                    return 0;
                };

            // Registration comes last so every field is assigned before its delegate is handed to
            // native code. Registering earlier would pass null for callbacks not yet built.
            SetCallbacks();
        }

        //Registers wrapper methods as callbacks in the native parser dll
        private void SetCallbacks()
        {
            // The setters are static and take no handle, so registration is not tied to this
            // instance.
            NativeMethods.set_cb_a2ml(_a2ml);
            NativeMethods.set_cb_a2ml_version(_a2mlVersion);
            NativeMethods.set_cb_asap2_version(_asap2Version);
            NativeMethods.set_cb_axis_pts(_axisPts);
            NativeMethods.set_cb_blob(_blob);
            NativeMethods.set_cb_characteristic(_characteristic);
            NativeMethods.set_cb_compu_method(_compuMethod);
            NativeMethods.set_cb_compu_tab(_compuTab);
            NativeMethods.set_cb_compu_vtab(_compuVtab);
            NativeMethods.set_cb_compu_vtab_range(_compuVtabRange);
            NativeMethods.set_cb_error_detailed(_errorDetailed);
            NativeMethods.set_cb_frame(_frame);
            NativeMethods.set_cb_function(_function);
            NativeMethods.set_cb_group(_group);
            NativeMethods.set_cb_header(_header);
            NativeMethods.set_cb_if_data(_ifData);
            NativeMethods.set_cb_include(_include);
            NativeMethods.set_cb_instance(_instance);
            NativeMethods.set_cb_lineinfo(_lineInfo);
            NativeMethods.set_cb_measurement(_measurement);
            NativeMethods.set_cb_mod_common(_modCommon);
            NativeMethods.set_cb_mod_par(_modPar);
            NativeMethods.set_cb_module(_module);
            NativeMethods.set_cb_project(_project);
            NativeMethods.set_cb_record_layout(_recordLayout);
            NativeMethods.set_cb_transformer(_transformer);
            NativeMethods.set_cb_type_def_axis(_typedefAxis);
            NativeMethods.set_cb_type_def_blob(_typedefBlob);
            NativeMethods.set_cb_type_def_characteristic(_typedefCharacteristic);
            NativeMethods.set_cb_type_def_measurement(_typedefMeasurement);
            NativeMethods.set_cb_type_def_struct(_typedefStruct);
            NativeMethods.set_cb_unit(_unit);
            NativeMethods.set_cb_user_rights(_userRights);
            NativeMethods.set_cb_variant_coding(_variantCoding);
            NativeMethods.set_cb_warning(_warning);
        }

        // Resets every callback in the native parser dll
        private void ResetCallbacks()
        {
            // Each setter gets null in place of the delegate registered in SetCallbacks. The two
            // lists cover the same 35 events and must be kept in step.
            NativeMethods.set_cb_a2ml(null);
            NativeMethods.set_cb_a2ml_version(null);
            NativeMethods.set_cb_asap2_version(null);
            NativeMethods.set_cb_axis_pts(null);
            NativeMethods.set_cb_blob(null);
            NativeMethods.set_cb_characteristic(null);
            NativeMethods.set_cb_compu_method(null);
            NativeMethods.set_cb_compu_tab(null);
            NativeMethods.set_cb_compu_vtab(null);
            NativeMethods.set_cb_compu_vtab_range(null);
            NativeMethods.set_cb_error_detailed(null);
            NativeMethods.set_cb_frame(null);
            NativeMethods.set_cb_function(null);
            NativeMethods.set_cb_group(null);
            NativeMethods.set_cb_header(null);
            NativeMethods.set_cb_if_data(null);
            NativeMethods.set_cb_include(null);
            NativeMethods.set_cb_instance(null);
            NativeMethods.set_cb_lineinfo(null);
            NativeMethods.set_cb_measurement(null);
            NativeMethods.set_cb_mod_common(null);
            NativeMethods.set_cb_mod_par(null);
            NativeMethods.set_cb_module(null);
            NativeMethods.set_cb_project(null);
            NativeMethods.set_cb_record_layout(null);
            NativeMethods.set_cb_transformer(null);
            NativeMethods.set_cb_type_def_axis(null);
            NativeMethods.set_cb_type_def_blob(null);
            NativeMethods.set_cb_type_def_characteristic(null);
            NativeMethods.set_cb_type_def_measurement(null);
            NativeMethods.set_cb_type_def_struct(null);
            NativeMethods.set_cb_unit(null);
            NativeMethods.set_cb_user_rights(null);
            NativeMethods.set_cb_variant_coding(null);
            NativeMethods.set_cb_warning(null);
        }

        /// <summary>
        /// Parser.Parse calls this right after asap2_parse returns, while the wrapper, and so its
        /// delegates, is still reachable.
        /// </summary>
        public void Cleanup()
        {
            // ResetCallbacks runs before asap2_cleanup, so the delegates are already unset when
            // the native cleanup runs.
            ResetCallbacks();
            NativeMethods.asap2_cleanup();
        }
        #endregion

    }

}
