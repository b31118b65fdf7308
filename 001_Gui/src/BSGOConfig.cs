using System;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Serialization;

/** @file BSGOConfig.cs
 * 
 * Config file parser for BSGO specific properties (contentdbpath).
 * Default path to the configuration file is is "bsgo.config".
 * The configuration file must include the following xml
 * 
 *  <c>&lt;?xml version="1.0" encoding="utf-8" ?&gt;</c>
 *  <c>&lt;BSGOConfigReader&gt;</c>
 *      <c>&lt;contentDBPath&gt;THE PATH!&lt;/contentDBPath&gt;</c>
 *  <c>&lt;/BSGOConfigReader&gt;</c>
 */
public class BSGOConfig
{
    /// <summary>
    /// A relative path, resolved against the process working directory.
    /// </summary>
    public static string BSGO_CONFIG_PATH = "bsgo.config";

    /** static instance of this class (a singleton) */
    public static BSGOConfig instance = new BSGOConfig();

    /** parser of the actual XML configuration file */
    private BSGOConfigReader reader;

    /** @brief Constructor
     *
     * Initializes the config parser (#reader) and loads the configuration file into it.
     */
    private BSGOConfig()
    {
        try
        {
            // If this throws an IOException, only a warning is logged and reader stays null.
            // ContentDBPath then returns an empty string and ignores writes.
            Stream fileStream = File.Open(BSGO_CONFIG_PATH, FileMode.Open);
            XmlSerializer deserializer = new XmlSerializer(typeof(BSGOConfigReader));
            this.reader = (BSGOConfigReader)deserializer.Deserialize(fileStream);
            fileStream.Close();
        }
        catch (IOException e)
        {
            Log.Warning(e.ToString());
        }
    }

    /** Configuration file property to the content DB. Can be changed and the config file will then be updated accordingly */
    public static String ContentDBPath
    {
        get
        {
            if (instance != null && instance.reader != null)
                return instance.reader.contentDBPath;
            return String.Empty;
        }
        set
        {
            if (instance != null && instance.reader != null)
            {
                instance.reader.contentDBPath = value;
                // FileMode.Create truncates the existing file, so the whole reader is written out
                // again.
                Stream fileStream = File.Open(BSGO_CONFIG_PATH, FileMode.Create);
                XmlSerializer serializer = new XmlSerializer(typeof(BSGOConfigReader));
                serializer.Serialize(fileStream, instance.reader);
                fileStream.Close();
            }
        }
    }

    /**
     * Defines the underpinnings of how we are saving and loading the
     * configuration file. Makes sure we can find everything correctly.
     */
    [Serializable]
    public class BSGOConfigReader : ISerializable
    {
        public string contentDBPath;

        public BSGOConfigReader()
        {
        }

        public BSGOConfigReader(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
        {
            // This key is used only by formatter serialization. XmlSerializer reads and writes the
            // public field, so the XML element must be named contentDBPath.
            this.contentDBPath = (string)info.GetValue("contentdbpath", typeof(string));
        }

        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
        {
            info.AddValue("contentdbpath", this.contentDBPath);
        }
    }
}
