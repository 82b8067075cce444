namespace torneTec.Common.PlatformNavigator.Messages {
    
    
    using torneTec.Common.MessageHandler;
    
    
    /// <summary>
    ///  MH Message class for message: IDS_FILE_OPEN_ERROR = 2043
    /// </summary>
    public class IDS_FILE_OPEN_ERROR : BaseMessage {
        
        /// <summary>
        ///  Constructor for IDS_FILE_OPEN_ERROR = 2043
        ///
        ///  Message default format: x_EXE cannot open file x_PARAMETER.
        ///  Message short format: Cannot open file x_PARAMETER.
        /// </summary>
        /// <param name="param1">Parameter </param>
        public IDS_FILE_OPEN_ERROR(object param1) : 
                base(Severity.Error) {
            // Every message in this file reports under the same module name and numbers 6 and
            // 1303; only the message code, the dialog format and the parameters differ.
            this.ModuleName = "Platform Management";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1303;
            // The code must match the number in the class summary, because the message is
            // identified by these three numbers together.
            this.MessageCode = 2043;
            // Required is used for the file and internal errors; the device errors use
            // ShortMessageOnly.
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.Required;
            // The parameter fills the x_PARAMETER placeholder in the message format.
            this.AddParameter(param1);
        }
    }
    
    /// <summary>
    ///  MH Message class for message: IDS_COULD_NOT_SAVE_MMF = 2093
    /// </summary>
    public class IDS_COULD_NOT_SAVE_MMF : BaseMessage {
        
        /// <summary>
        ///  Constructor for IDS_COULD_NOT_SAVE_MMF = 2093
        ///
        ///  Message default format: x_EXE cannot write the device manager file x_PARAMETER.
        ///  Message short format: Cannot write the device manager file x_PARAMETER.
        /// </summary>
        /// <param name="param1">Parameter </param>
        public IDS_COULD_NOT_SAVE_MMF(object param1) : 
                base(Severity.Error) {
            this.ModuleName = "Platform Management";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1303;
            this.MessageCode = 2093;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.Required;
            this.AddParameter(param1);
        }
    }
    
    /// <summary>
    ///  MH Message class for message: IDS_INVALID_PARENT = 5200
    /// </summary>
    public class IDS_INVALID_PARENT : BaseMessage {
        
        /// <summary>
        ///  Constructor for IDS_INVALID_PARENT = 5200
        ///
        ///  Message default format: The device  &quot;x_PARAMETER&quot; must have a parent device of type x_PARAMETER.
        ///  Message short format: The device  &quot;x_PARAMETER&quot; must have a predecessor x_PARAMETER..
        /// </summary>
        /// <param name="deviceNode">Parameter for the device node. </param>
        /// <param name="parentId">Parameter for the parent id. </param>
        public IDS_INVALID_PARENT(object deviceNode, object parentId) : 
                base(Severity.Error) {
            // This message takes two parameters, added in the order the format text uses them:
            // first the device node, then the parent id.
            this.ModuleName = "Platform Management";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1303;
            this.MessageCode = 5200;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.ShortMessageOnly;
            // Swapping these two calls would swap the device and the parent type in the displayed
            // text.
            this.AddParameter(deviceNode);
            this.AddParameter(parentId);
        }
    }
    
    /// <summary>
    ///  MH Message class for message: IDS_INVALID_ENTRY = 5201
    /// </summary>
    public class IDS_INVALID_ENTRY : BaseMessage {
        
        /// <summary>
        ///  Constructor for IDS_INVALID_ENTRY = 5201
        ///
        ///  Message default format: The device  &quot;x_PARAMETER&quot; has unsupported menu entries.
        ///  Message short format: The device  &quot;x_PARAMETER&quot; has unsupported menu entries..
        /// </summary>
        /// <param name="menuEntry">Parameter for the menu entry. </param>
        public IDS_INVALID_ENTRY(object menuEntry) : 
                base(Severity.Error) {
            this.ModuleName = "Platform Management";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1303;
            this.MessageCode = 5201;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.ShortMessageOnly;
            this.AddParameter(menuEntry);
        }
    }
    
    /// <summary>
    ///  MH Message class for message: IDS_MH_INTERNAL = 7006
    /// </summary>
    public class IDS_MH_INTERNAL : BaseMessage {
        
        /// <summary>
        ///  Constructor for IDS_MH_INTERNAL = 7006
        ///
        ///  Message default format: x_EXE has detected an internal error which might lead to unpredictable behaviour of the tool. You should try to restart x_EXE to get reliable behaviour It can also happen that a partial re-drawing of this window fails. You should try to scroll the window to get the whole content re-drawn. x_ADDITIONAL_SEND_BUG_REPORT.
        ///  Message short format: x_EXE has detected an internal error which might lead to unpredictable behaviour of the tool. You should try to restart x_EXE to get reliable behaviour It can also happen that a partial re-drawing of this window fails. You should try to scroll the window to get the whole content re-drawn. x_ADDITIONAL_SEND_BUG_REPORT.
        /// </summary>
        /// <param name="param1">Parameter </param>
        public IDS_MH_INTERNAL(object param1) : 
                base(Severity.Error) {
            // The object passed in is added as the message parameter even though the format text
            // shows only x_EXE and x_ADDITIONAL_SEND_BUG_REPORT placeholders.
            this.ModuleName = "Platform Management";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1303;
            this.MessageCode = 7006;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.Required;
            this.AddParameter(param1);
        }
    }
    
    /// <summary>
    ///  MH Message class for message: INFO_PlatformNavigator_CreateSuccess = 7007
    /// </summary>
    public class INFO_PlatformNavigator_CreateSuccess : BaseMessage {
        
        /// <summary>
        ///  Constructor for INFO_PlatformNavigator_CreateSuccess = 7007
        ///
        ///  Message default format: x_PlatformNavigator has been successfully created.
        ///  Message short format: x_PlatformNavigator has been successfully created..
        /// </summary>
        public INFO_PlatformNavigator_CreateSuccess() : 
                base(Severity.Information) {
            // This Information message takes no parameters, so AddParameter is never called here.
            this.ModuleName = "Platform Management";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1303;
            this.MessageCode = 7007;
            this.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.ShortMessageOnly;
        }
    }
}
#pragma warning restore 1591
