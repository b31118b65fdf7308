using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Assets.Scripts.EffectSystem.Effects;

namespace Assets.Scripts.EffectSystem
{
		/// <summary>
		/// Class defines the user configuration of an effect (uses xml serialization).
		/// Do not instantiate this class directly! Use EffectCatalogue and the AddGroup, AddEffect and AddParameter methods instead!
		/// </summary>
		[XmlRootAttribute("effect")]
		[System.Serializable]
    public class EffectConfig
    {
        /// <summary>
        /// Instantiates an new EffectConfig. ONLY use this for deserialization (xml)
        /// </summary>
        public EffectConfig()
        {
            // Starts empty so AddParameter works on new configs; XmlSerializer fills this same
            // list when reading.
            ParameterList = new List<EffectConfigParameter>();   
        }
		
		/// <summary>
		/// The effect type serialized as type name - but this parameter will only contain valid value for serializaion, not as NOT valid for work.
		/// To get the type for class: effect class type object = Type.GetType(this.EffectTypeName)
		/// </summary>
		[XmlAttribute("type")]
        public string EffectTypeName
        {
            get {
                // Throws NullReferenceException when EffectType is unset, so serializing a config
                // without a type fails.
                return EffectType.ToString();
            }
            set {
                // Type.GetType without an assembly qualifier resolves only types in the calling
                // assembly or mscorlib, and returns null otherwise; EffectType is then null and
                // CreateEffectInstance fails.
                EffectType = Type.GetType(value);
            }
        }
    
		/// <summary>
		/// The class type of the effect.
		/// </summary>
		[XmlIgnore]
        public Type EffectType
        {
            get;
            set;
        }
       
		/// <summary>
		/// Gets or sets the event identifier. The event identifier describes a type of event that will trigger this effects class.
		/// E.g. Action identifier "Click" will trigger all effects that are attached to that action identifier, when the widget is clicked.
		/// See EffectListener.ACTION_* for general identifiers that are dispatched by the listener.		
		/// </summary>
		/// <value>The event identifier.</value>
        [XmlAttribute("eventId")]
        public string EventId
        {
            get;
            set;
        }
		
		/// <summary>
		/// Gets or sets the name of the effect. (Optical representation of the effect, e.g. "Change color for Red when widget is clicked was pressed" or "Move Widget 10 units backwards") 
		/// </summary>
		/// <value>The name.</value>
		[XmlAttribute("name")]
        public string Name
        {
            get;
            set;
        }

		/// <summary>
		/// Parameters reflecting the effect's paramters in a serializable format (list of key-value pairs, i.e. EffectConfigParameters).
		/// </summary>
		/// <value>The parameter list.</value>
		[XmlArray("params")]
        [XmlArrayItem("param")]
        public List<EffectConfigParameter> ParameterList
        {
            get;
            set;
        }   
		
		/// <summary>
		/// Key index over ParameterList, built lazily on first access; it is not rebuilt if
		/// ParameterList is replaced later.
		/// </summary>
		protected Dictionary<string, EffectConfigParameter> parameters;
        
		protected Dictionary<string, EffectConfigParameter> Parameters
        {
            get
            {
                if (null == parameters)
                {
                    parameters = new Dictionary<string, EffectConfigParameter>();
                    foreach (EffectConfigParameter parameter in ParameterList)
                    {
                        // Indexer assignment lets a later duplicate key in the XML win in the
                        // index, while both copies stay in ParameterList.
                        parameters[parameter.Key] = parameter;
                    }
                }
                return parameters;
            }
        }
        
		/// <summary>
		/// Adds the parameter. Pass objects of primitive types, objects that implement IXmlSerializable, or string as value to this method.
		/// </summary>
		/// <returns>The newly create config parameter.</returns>
		/// <param name="key">Key for this parameter.</param>
		/// <param name="value">Value of the parameter - objects of primitive types, objects that implement IXmlSerializable or string objects.</param>
		public EffectConfigParameter AddParameter(string key, object value)
        {
            // new parameter replaces existing parameter
            RemoveParameter(key);

            EffectConfigParameter parameter = new EffectConfigParameter();
            parameter.Key = key;
            parameter.Value = value;
            // A null value throws here, after the old parameter was already removed, so the key is
            // lost.
            parameter.ParamType = value.GetType();
            Parameters[key] = parameter;
            ParameterList.Add(parameter);
            return parameter;
        }
		
		/// <summary>
		/// Gets the parameter object with given key.
		/// </summary>
		/// <returns>The parameter.</returns>
		/// <param name="key">Key.</param>
		public EffectConfigParameter GetParameter(string key)
		{
			EffectConfigParameter parameter = null;
			if (Parameters.ContainsKey(key))
			{
				parameter = Parameters[key];
			}
			return parameter;
		}
		
		/// <summary>
		/// Sets the value of the parameter with given key. Does nothing if no parameter under given key exists.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="value">The new value.</param>
		/// <typeparam name="TValueType">Must be primitive type, object that implements IXmlSerializable or a string.</typeparam>
		public void SetParameterValue<TValueType>(string key, TValueType value)
		{
			if (HasParameter(key))
			{
				EffectConfigParameter parameter = Parameters[key];
				parameter.Value = value;
                // A null value throws here after Value was already set, leaving ParamType out of
                // step with Value.
                parameter.ParamType = value.GetType();
			}
		}
		
		/// <summary>
		/// Gets the value of the parameter with given key. 
		/// </summary>
		/// <returns>The parameter value.</returns>
		/// <param name="key">Key.</param>
		/// <typeparam name="TValueType">Must be primitive type, object that implements IXmlSerializable or a string.</typeparam>
		public TValueType GetParameterValue<TValueType>(string key)
		{			
            // Missing key yields default(T): 0 for float, null for string, never an exception.
            TValueType result = default(TValueType);
			if (this.HasParameter(key))
			{
				// The conversion goes to the stored ParamType, then casts; requesting a different
				// type than stored throws InvalidCastException.
				result = Parameters[key].GetValue<TValueType>();
			}
			return result;
		}
		
		/// <summary>
		/// Removes the parameter with given key.
		/// </summary>
		/// <returns>The removed config parameter.</returns>
		/// <param name="key">Key.</param>
		public EffectConfigParameter RemoveParameter(string key)
        {
            EffectConfigParameter parameter = null;
            if (this.HasParameter(key))
            {
                parameter = Parameters[key]; 
                Parameters.Remove(key);
                ParameterList.Remove(parameter);
            }
            return parameter;
        }
		
		/// <summary>
		/// Determines whether this instance has a parameter value the given key.
		/// </summary>
		/// <returns><c>true</c> if this instance has a parameter with the given key; otherwise, <c>false</c>.</returns>
		/// <param name="key">Key.</param>
		public bool HasParameter(string key)
        {
            return Parameters.ContainsKey(key);
        }
		
		/// <summary>
		/// Creates an new instance of the effect based on the information in this config object. This instance must be provided with a target for the effect to work.
		/// The effect class must implement IEffect interface to be valid.
		/// </summary>
		/// <returns>New instance of the effect class.</returns>
		public IEffect CreateEffectInstance()
        {
            // Needs a public parameterless constructor; a null EffectType throws
            // ArgumentNullException.
            object result = Activator.CreateInstance(EffectType);
            if (!(result is IEffect))
            {
                throw new Exception("Effect-object does not implement IEffect!");
            }            
            IEffect ret = result as IEffect;
            // Assigning Config runs the effect's setter, which reads the parameters once; later
            // parameter changes do not reach this instance.
            ret.Config = this;
            return ret;
        }
    }	
}
