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

  /// <remarks>
  /// Root of a help mapping file (*.hmap): the products, their versions and where their help
  /// topics are.
  /// </remarks>
  [global::System.SerializableAttribute()]
  [global::System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
  public partial class HelpDeskMapping {
    
    /// <remarks/>
    public Products Products { get; set; }
  }
  
  /// <remarks/>
  [global::System.SerializableAttribute()]
  public partial class Products {
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlElementAttribute("Product")]
    public Product[] Product { get; set; }
  }
  
  /// <remarks/>
  [global::System.SerializableAttribute()]
  public partial class Product {
    
    /// <remarks/>
    public Versions Versions { get; set; }
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlAttributeAttribute()]
    public string Name { get; set; }
  }
  
  /// <remarks/>
  [global::System.SerializableAttribute()]
  public partial class Versions {
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlElementAttribute("Version")]
    public Version[] Version { get; set; }
  }
  
  /// <remarks/>
  [global::System.SerializableAttribute()]
  public partial class Version {
    
    /// <remarks/>
    public Destinations Destinations { get; set; }
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlArrayItemAttribute("ShellExecute", typeof(MediaElementShellExecute))]
    [global::System.Xml.Serialization.XmlArrayItemAttribute("OpenInternet", typeof(MediaElementOpenInternet))]
    public MediaElement[] MediaCollection { get; set; } = new MediaElement[0];
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlAttributeAttribute()]
    public uint Major { get; set; }
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlAttributeAttribute()]
    public uint Minor { get; set; }
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlAttributeAttribute()]
    public HelpDeskTypeType HelpDeskType { get; set; }
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlAttributeAttribute()]
    public LanguageType Language { get; set; }
  }
  
  /// <remarks/>
  [global::System.SerializableAttribute()]
  public partial class Destinations {
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlElementAttribute("Destination")]
    public Destination[] Destination { get; set; }
  }
  
  /// <remarks>
  /// One help file (CHM) or helpset (HTML) of a domain, with its topics by software id.
  /// </remarks>
  [global::System.SerializableAttribute()]
  public partial class Destination {
    
    /// <remarks/>
    public JumpMappings JumpMappings { get; set; }
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlAttributeAttribute()]
    public string Domain { get; set; }
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlAttributeAttribute()]
    public string AbsPath { get; set; }
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlAttributeAttribute()]
    public string FileName { get; set; }
  }
  
  /// <remarks/>
  [global::System.SerializableAttribute()]
  public partial class JumpMappings {
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlElementAttribute("JumpMapping")]
    public JumpMapping[] JumpMapping { get; set; }
  }
  
  /// <remarks/>
  [global::System.SerializableAttribute()]
  public partial class JumpMapping {
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlAttributeAttribute()]
    public string SoftwareID { get; set; }
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlAttributeAttribute()]
    public string DocID { get; set; }
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlAttributeAttribute()]
    public string TopicTitle { get; set; }
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlAttributeAttribute()]
    public bool Merge { get; set; }
  }
  
  /// <remarks/>
  [global::System.SerializableAttribute()]
  [global::System.Xml.Serialization.XmlIncludeAttribute(typeof(MediaElementShellExecute))]
  [global::System.Xml.Serialization.XmlIncludeAttribute(typeof(MediaElementOpenInternet))]
  public partial class MediaElement {
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlAttributeAttribute()]
    public string Domain { get; set; }
  }
  
  /// <remarks/>
  [global::System.SerializableAttribute()]
  public partial class MediaElementShellExecute : MediaElement {
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlAttributeAttribute()]
    public string AbsPath { get; set; }
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlAttributeAttribute()]
    public string Verb { get; set; }
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlAttributeAttribute()]
    public bool Show { get; set; } = true;
  }
  
  /// <remarks/>
  [global::System.SerializableAttribute()]
  public partial class MediaElementOpenInternet : MediaElement {
    
    /// <remarks/>
    [global::System.Xml.Serialization.XmlAttributeAttribute()]
    public string Url { get; set; }
  }
}
