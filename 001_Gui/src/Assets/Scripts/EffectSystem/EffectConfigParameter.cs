using System;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Assets.Scripts.EffectSystem.Effects;

namespace Assets.Scripts.EffectSystem
{
		/// <summary>
		/// Holds the configuration for an effect parameter. Can store values of primitive types, objects that implement IXmlSerializable or simple strings.
		/// Do not instantiate this class directly! Use EffectCatalogue and the EffectConfig's AddParameter method instead.
		/// </summary>
    public class EffectConfigParameter : IXmlSerializable
    {
		public EffectConfigParameter()
		{
		}
		
		/// <summary>
		/// Gets the key.
		/// </summary>
		/// <value>The key.</value>
        public string Key
        {
            get;
			set;
        }
		
		/// <summary>
		/// The parameter type serialized as type name - but this parameter will only contain valid value for serializaion, not as NOT valid for work.
		/// To get the type for class: parameter class type object = Type.GetType(this.ParamTypeName)
		/// </summary>
		[XmlAttribute("type")]
        public string ParamTypeName
        {
            get
            {            
                return ParamType.ToString();
            }
            set
            {
                ParamType = Type.GetType(value);
            }
        }
    
		/// <summary>
		/// The class type of the stored parameter.
		/// </summary>
		[XmlIgnore]
        public Type ParamType
        {
            get;
            set;
        }
		
		/// <summary>
		/// Gets or sets the value of this parameter.
		/// </summary>
		/// <value>The value.</value>
        public object Value
        {
            get;
            set;
        }
    
		/// <summary>
		/// Returns null, required for interface implementation.
		/// </summary>
		/// <returns>null.</returns>
		public XmlSchema GetSchema()
        {
            return null;
        }
    
		/// <summary>
		/// Deserializes from xml.
		/// </summary>
		/// <param name="reader">Reader.</param>
        public void ReadXml(XmlReader reader)
        {
            reader.MoveToContent();

            // Key may be null when the attribute is absent; nothing rejects it here.
            Key = reader.GetAttribute("key");          
            string type = reader.GetAttribute("type");
            if (type == null || string.Empty == type)
            {
                throw new Exception("No valid type-attribute given!");
            }
            
            // throwOnError is true, so an unresolvable name throws TypeLoadException and the null
            // check below never triggers.
            ParamType = Type.GetType(type, true);
            if (ParamType == null)
            {
                throw new Exception("Parameter-type " + type + " could not be resolved!");
            }
                        
            // Attributes must be read before this call, since ReadStartElement moves past the
            // element start and its attributes.
            reader.ReadStartElement("param");
            if (ParamType.IsPrimitive)
            {
                // Primitive text is parsed by the XmlReader in XML format (invariant culture),
                // e.g. "0.2" for a float.
                Value = reader.ReadContentAs(ParamType, null);
            } 
            else if (ParamType == typeof(string))
            {
                Value = reader.ReadContentAsString();
            } 
            else
            {               
                // Non-primitive, non-string types need a public parameterless constructor and must
                // read their own content up to the closing param tag.
                object newInstance = Activator.CreateInstance(ParamType);
                if (!(newInstance is IXmlSerializable))
                {
                    throw new Exception("Parameter " + this.Key + " is not of type IXmlSerializable!");
                }
                IXmlSerializable paramType = newInstance as IXmlSerializable;
                paramType.ReadXml(reader);  
                Value = paramType;
            }
            // Expects the reader positioned on </param>; a nested ReadXml that reads too far or
            // too little throws here.
            reader.ReadEndElement();
        }
    
		/// <summary>
		/// Serializes to xml.
		/// </summary>
		/// <param name="writer">Writer.</param>
        public void WriteXml(XmlWriter writer)
        {
            // The type attribute is written from Value rather than ParamType, so the file always
            // reflects the actual value; a null Value throws.
            writer.WriteAttributeString("type", Value.GetType().ToString());
            writer.WriteAttributeString("key", Key);
            
            if (Value.GetType().IsPrimitive)
            {
                // Written with the invariant culture so the text parses back under XML rules,
                // e.g. "0.2" for a float.
                writer.WriteString(Convert.ToString(Value, CultureInfo.InvariantCulture));
            } 
            else if (Value is string)
            {
                writer.WriteString((string) Value);
            } 
            else
            {
                if (!(Value is IXmlSerializable))
                {
                    throw new Exception("Parameter " + this.Key + " is not of type IXmlSerializable!");
                }
                IXmlSerializable paramType = Value as IXmlSerializable;
                paramType.WriteXml(writer);
            }
        }
		
		/// <summary>
		/// Gets the value of this parameter.
		/// </summary>
		/// <returns>The parameter value.</returns>
		/// <typeparam name="TValueType">Must be primitive type, object that implements IXmlSerializable or a string.</typeparam>
		public TValueType GetValue<TValueType>()
		{
			// Convert.ChangeType requires Value to implement IConvertible unless it already is
			// ParamType, so IXmlSerializable values only pass if ParamType matches their own type.
			return (TValueType) Convert.ChangeType(Value, ParamType);
		}
    }
}
