/*
 * Turns GUI layout documents into GuiPanel trees and writes panels back out as JSON. Load is the
 * entry point: a name ending in .bmml goes through XMLBalsamiqDecoder, which does all its parsing
 * inside its constructor, and any other name goes through the JSON loader, which keeps each parsed
 * window description in a static cache keyed by document name until a clear method drops it.
 * Either way a temporary panel is built, and its name, placement, padding, alignment and children
 * are copied onto the caller's panel. Savers writes a panel as a one-element window description
 * under Assets/Resources/GUI/.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Gui
{
	using Json;
	using BsgoEditor.GUIEditor;

	#region Layout Management
	public class Loaders
	{
		/// <summary>
		/// Holds parsed descriptions, not built panels, so every load converts the elements again;
		/// an entry stays for the life of the process unless it is cleared, so edits to a cached
		/// document are not seen until then.
		/// </summary>
		private static Dictionary<string, JWindowDescription> m_layoutCache = new Dictionary<string, JWindowDescription>();

		public static void ClearJsonFromCache(string fileName)
		{
			// Removing a name that is not cached does nothing; a null name throws, as Dictionary
			// does.
			m_layoutCache.Remove(fileName);
		}

		public static void ClearJsonCache()
		{
			m_layoutCache.Clear();
		}

		private static GuiPanel LoadJsonResource(string documentName)
		{
			JWindowDescription windowDesciption;
			// On a miss the description is loaded and then cached; if LoadResource throws, nothing
			// is stored.
			if (!m_layoutCache.TryGetValue(documentName, out windowDesciption))
			{
				windowDesciption = BsgoEditor.GUIEditor.Loaders.LoadResource(documentName);
				m_layoutCache.Add(documentName, windowDesciption);
			}
			// An empty element list returns this bare panel unchanged.
			GuiPanel panel = new GuiPanel();

			if (windowDesciption.Elements.Count > 0)
			{
				// A leading panel element is the whole result; any later elements are only
				// reported and never converted.
				if (windowDesciption.Elements[0] is JPanel)
				{
                    panel = ((JPanel)windowDesciption.Elements[0]).Convert2Gui() as GuiPanel;

					if (windowDesciption.Elements.Count > 1)
					{
						Debug.LogError("There is more than one main panel.");
					}

					return panel;
				}
				else if (windowDesciption.Elements[0] is JImage)
				{
					panel.Size = (windowDesciption.Elements[0] as JImage).size.ToV2();
				}
				else
				{
					// default to 600x400... 
					panel.Size = new Vector2(600, 400);
				}

				// Every element, the leading image included, is converted; elements that convert
				// to null are skipped and each added one is shifted by FixPosition.
				foreach (JElementBase element in windowDesciption.Elements)
				{
					GuiElementBase guiElement = element.Convert2Gui();
					if (guiElement != null)
					{
						panel.AddChild(guiElement);
						FixPosition(panel, guiElement);
					}
				}
			}

			return panel;
		}

		private static GuiPanel LoadBalsamiqResource(string documentName)
		{			
			try
			{
				// StreamReader opens this as a plain file path, relative to the process's working
				// directory.
				documentName = "Assets/Resources/" + documentName;
				
				XMLBalsamiqDecoder decoder = new XMLBalsamiqDecoder(documentName);

				if (decoder.Panel == null)
				{
					Debug.Log("Panel is NULL");
				}

				GuiPanel panel = decoder.Panel;
				return panel;
			}
		  	catch
			{
				// Any failure while opening or decoding ends here; the logged name already has the
				// prefix, and the null return makes Load throw.
				Debug.LogError(documentName);
			}
			return null;
		}

		/// <summary>
		/// Loads a layout document into a given panel.
		/// </summary>
		/// <param name="panel">The panel to load the layout into.</param>
		/// <param name="documentName">The document name to load.</param>		
		public static void Load(GuiPanel panel, string documentName)
		{
			GuiPanel tempPanel = null;

			// Only a lowercase .bmml suffix picks the Balsamiq decoder; a null name throws here.
			if (documentName.EndsWith(".bmml"))
			{
				tempPanel = LoadBalsamiqResource(documentName);
			}
			else
			{
				tempPanel = LoadJsonResource(documentName);
			}

			if (tempPanel == null)
			{
				throw new System.IO.IOException("The document, " + documentName + ", was not.\nCheck that it is a Gui layout document and it is a valid file.");
			}

			// Only these five properties carry over; children already in the caller's panel stay,
			// and the loaded ones are appended after them.
			panel.Name = tempPanel.Name;
			panel.Position = tempPanel.Position;
			panel.Size = tempPanel.Size;
			panel.ElementPadding = tempPanel.ElementPadding;
			panel.Align = tempPanel.Align;

			foreach (GuiElementBase element in tempPanel.Children)
			{
				panel.AddChild(element);
			}
		}

		public static void FixPosition(GuiElementBase parent, GuiElementBase el)
		{
			// The stored position becomes an offset from the parent's centre: parent 600x400,
			// element 100x50 at (0,0) gives (300-50, 200-25) = (250,175).
			el.Position = el.Position + parent.Size / 2f - el.Size / 2f;
		}
	}

	public class Savers
	{
		private static readonly string BASE_DIRECTORY = "Assets/Resources/GUI/";

		/// <summary>
		/// Saves the given panel onto the file specified.
		/// Only supports NGUI Elements. All other elements will be fubar.
		/// </summary>
		/// <param name="panel">The panel to save</param>
		/// <param name="fileName">The fileName of the panel being saved</param>
		/// <returns>The filepath + fileName where it was saved</returns>
		public static string SavePanel(GuiPanel panel, string fileName)
		{
			// The name is appended as is, so it needs its own extension; the folder must already
			// exist, as StreamWriter does not create it, and an existing file is overwritten.
			fileName = BASE_DIRECTORY + fileName;

			var jsonData = SaveBase(panel);

			var output = new System.IO.StreamWriter(fileName);
			output.Write(jsonData.ToJsonString(string.Empty));
			output.Close();

			return fileName;
		}

		private static JsonData SaveBase(GuiPanel panel)
		{
			JWindowDescription json = new JWindowDescription();
			json.Elements = GrabElements(panel);
			return CouchDB.JsonSerializator.Serialize(json);
		}

		private static List<JElementBase> GrabElements(GuiPanel panel)
		{
			// The panel's JSON is the one and only element, matching the loader's
			// single-main-panel case.
			return new List<JElementBase> { panel.Convert2Json() };
		}
	}
	#endregion

	#region XML Balsamiq Parser 
	public class XMLBalsamiqDecoder
	{
		private System.Xml.XmlReader m_xmlReader;

		private GuiPanel m_panel;
		private GuiElementBase m_currentElement;

		public XMLBalsamiqDecoder(string documentName)
		{
			System.IO.StreamReader fileReader = new System.IO.StreamReader(documentName);

			System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
			// Dropping whitespace nodes keeps the fixed Read steps in ControlName, CustomData, SRC
			// and Text landing on text and end tags; a null resolver stops external resources from
			// being fetched.
			settings.IgnoreWhitespace = true;
			settings.XmlResolver = null;

			System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(fileReader);
			reader.XmlResolver = null;

			m_xmlReader = System.Xml.XmlReader.Create(reader, settings);

			// Parsing finishes before the constructor returns, so Panel is complete as soon as the
			// decoder exists.
			CreatePanel();

			reader.Close();
			fileReader.Close();
		}

		#region Properties
		public GuiPanel Panel
		{
			get { return m_panel; }
		}
		#endregion

		#region Internal Decoder Functions
		private void CreatePanel()
		{
			m_panel = new GuiPanel();
			// ReadChildTags reads to the end of the document, so this body runs once and every
			// node is visited in order, with no nesting kept.
			while (NextLine())
			{
				DecodeTags();
				ReadChildTags();
			}
		}
        
		private bool NextLine()
		{
			return m_xmlReader.Read();
		}

		private void ReadChildTags()
		{
			while (NextLine())
			{
				DecodeTags();
			}
		}

		private void DecodeTags()
		{
			// Self-closing tags and nodes without a name, such as text, are passed over.
			if (m_xmlReader.Name.Length > 0 && m_xmlReader.IsStartElement() &&
				!m_xmlReader.IsEmptyElement)
			{
				string name = m_xmlReader.Name;
				switch (name)
				{
					case "mockup":
						Mockup();
						break;
					case "controls":
						Controls();
						break;
					case "control":
						Control();
						break;
					case "controlProperties":
						ControlProperties();
						break;
					case "controlName":
						ControlName();
						break;
					case "groupChildrenDescriptors":
						GroupChildrenDescriptors();
						break;
					case "customData":
						CustomData();
						break;
					case "src":
						SRC();
						break;
					case "text":
						Text();
						break;
					default:
						// Unknown tags are only logged; the nodes inside them are still read by
						// the loop.
						Debug.Log(name);
						break;
				}
			}
		}

		/// <summary>
		/// Nothing important. 
		/// Does do a version check.
		/// </summary>
		private void Mockup()
		{
			string version = m_xmlReader["version"];
			// A different version only logs a warning; decoding goes on.
			if (version != "1.0")
			{
				Debug.Log("The Balsamiq version has changed! Make sure that the formatting is still the same.");
			}
		}

		/// <summary>
		/// Calls parents, no info to grab here.
		/// </summary>
		private void Controls()
		{
		}
		
		/// <summary>
		/// Grabs X, Y, W, H, controlTypeID
		/// </summary>
		private void Control()
		{
			// Cleared first so that customData, src and text after an unsupported control are
			// ignored rather than applied to the previous one.
			m_currentElement = null;

			string debug = string.Empty;

			string controlTypeID = m_xmlReader["controlTypeID"];

			if (controlTypeID.Contains("com.balsamiq.mockups::"))
			{
				controlTypeID = controlTypeID.Remove(0, "com.balsamiq.mockups::".Length);
				debug += "Found a(n) " + controlTypeID + "\n";
			}
            
			switch (controlTypeID)
			{
				case "__group__":
					debug += "The type should be a GuiPanel\n";
					m_currentElement = new GuiPanel();
					break;
				case "Button":
					debug += "The type should be a GuiButton\n";
					m_currentElement = new GuiButton(string.Empty);
					break;
				case "Image":
					debug += "The type should be a GuiImage\n";
					m_currentElement = new GuiImage();
					break;
				case "TextArea":
					debug += "The type should be a GuiLabel\n";
					m_currentElement = new GuiLabel();
					((GuiLabel)m_currentElement).AutoSize = false;
					((GuiLabel)m_currentElement).WordWrap = true;
					break;
				// Any other control type leaves the element null and the control is skipped.
				default:
					break;
			}

			if (m_currentElement == null)
			{
				return;
			}

			m_currentElement.Align = Align.UpLeft;
			debug += "Actual type == " + m_currentElement.GetType().ToString();

			string val = m_xmlReader["x"];
			m_currentElement.PositionX = (float)System.Convert.ToDouble(val);
			val = m_xmlReader["y"];
			m_currentElement.PositionY = (float)System.Convert.ToDouble(val);
			val = m_xmlReader["w"];
			m_currentElement.SizeX = (float)System.Convert.ToDouble(val);
			// A width of -1 falls back to the measured width: w="-1", measuredW="120" gives SizeX
			// 120.
			if (m_currentElement.SizeX == -1)
			{
				val = m_xmlReader["measuredW"];
				m_currentElement.SizeX = (float)System.Convert.ToDouble(val);
			}
			val = m_xmlReader["h"];
			m_currentElement.SizeY = (float)System.Convert.ToDouble(val);
			if (m_currentElement.SizeY == -1)
			{
				val = m_xmlReader["measuredH"];
				m_currentElement.SizeY = (float)System.Convert.ToDouble(val);
			}

			Debug.Log("Type: " + m_currentElement.GetType().ToString());
			if (m_currentElement.GetType().ToString() != "GuiPanel")
			{
				m_panel.AddChild(m_currentElement);
			}
			else
			{
				m_panel = (GuiPanel)m_currentElement;
			}
		}

		/// <summary>
		/// Implements nothing, calls parents.
		/// </summary>
		private void ControlProperties()
		{
		}

		/// <summary>
		/// Grab's the control's name.
		/// </summary>
		private void ControlName()
		{
			m_xmlReader.Read();
			// Takes the tag's text, then steps past the closing tag; the name goes to the panel,
			// not to the current control.
			string val = m_xmlReader.Value; // for the panel
			m_xmlReader.Read();
			m_panel.Name = val;
		}

		/// <summary>
		/// Next thing out is the panel.
		/// </summary>
		private void GroupChildrenDescriptors()
		{
		}

		/// <summary>
		/// Retrieves custom naming and tagging properties
		/// </summary>
		private void CustomData()
		{
			// The tag's text is the value and the text of a node further on is the key; only the
			// key "Name" is used, and it renames the current control.
			m_xmlReader.Read();
			string val = m_xmlReader.Value; // for the panel
			m_xmlReader.Read();

			NextLine();
			m_xmlReader.Read();
			string which = m_xmlReader.Value;
			m_xmlReader.Read();

			if (m_currentElement != null)
			{
				switch (which)
				{
					case "Name":
						m_currentElement.Name = val;
						break;
					default:
						break;
				}
			}
		}

		/// <summary>
		/// Gets the sprite name of a GuiImage tag.
		/// </summary>
		private void SRC()
		{
			m_xmlReader.Read();

			string path = m_xmlReader.Value;

			m_xmlReader.Read();

			// Leading "../" parts are stripped, "GUI/" is prefixed and everything from the last
			// dot is dropped: "../../img/ship.png" becomes "GUI/img/ship".
			while (path.StartsWith("../"))
			{
				path = path.Remove(0, "../".Length);
			}
			path = "GUI/" + path;
			int whereDot = path.LastIndexOf(".");
			if (whereDot > 0)
			{
				path = path.Remove(whereDot);
			}
			if (m_currentElement != null)
			{
				((GuiImage)m_currentElement).TexturePath = path;
			}
		}

		/// <summary>
		/// Gets the text of the element.
		/// </summary>
		private void Text()
		{
			//End Text Tag
			m_xmlReader.Read();
			//Get the value for End Text
			string txt = m_xmlReader.Value;
			//Finish TextValue section
			m_xmlReader.Read();
            
			// The text is wrapped as is: "Launch" becomes "%$Launch%".
			txt = "%$" + txt + "%";
			if (m_currentElement != null)
			{
				if (m_currentElement.GetType().ToString() == "GuiLabel")
				{
					((GuiLabel)m_currentElement).Text = txt;
				}
				else if(m_currentElement.GetType().ToString() == "GuiButton")
				{
					((GuiButton)m_currentElement).Label.Text = txt;
				}
			}
		}
		#endregion
	}
	#endregion //XML Balsamiq Parser
}
