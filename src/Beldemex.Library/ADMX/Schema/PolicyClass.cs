namespace Beldemex.Library.ADMX.Schema
{
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/GroupPolicy/2006/07/PolicyDefinitions")]
    public enum PolicyClass {
        
        /// <remarks/>
        User,
        
        /// <remarks/>
        Machine,
        
        /// <remarks/>
        Both,
    }
}
