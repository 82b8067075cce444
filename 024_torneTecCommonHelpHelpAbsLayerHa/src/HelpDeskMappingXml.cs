namespace torneTec.Common.Help.HelpAbsLayerHandler {
  using System;
  using System.Xml.Serialization;
  using torneTec.Common.Help.HelpAbsLayerHandler.Properties;

  /// <remarks/>
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
  [global::System.SerializableAttribute()]
  public enum LanguageType {
    
    /// <remarks/>
    ENG,
    
    /// <remarks/>
    JPN,
    
    /// <remarks/>
    KOR,
    
    /// <remarks/>
    GER,
    
    /// <remarks/>
    CHN,
  }
  
  /// <remarks/>
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
  [global::System.SerializableAttribute()]
  public enum HelpDeskTypeType {
    
    /// <remarks/>
    CHM,
    
    /// <remarks/>
    HTML,
    
    /// <remarks/>
    Online,
  }
}
