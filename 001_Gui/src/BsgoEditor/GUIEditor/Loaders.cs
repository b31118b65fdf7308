/*
 * Reads and writes window layouts as JWindowDescription JSON. Layouts come from a file, a
 * ContentDB document, a raw string or a Unity resource; the first three go through Parse, which
 * keeps only label, button, image and pivot entries, while LoadResource uses the recursive
 * ParseJsonData, which also handles panels and other types by CLR name. Saving walks the editor
 * MainPanel's elements through GrabElement into a new description; CreateGuiElement goes the other
 * way for one element.
 */
namespace BsgoEditor.GUIEditor {
	using System;
	using System.IO;
	using System.Collections.Generic;
	using Gui.GameItem;
	
	using Json;
	
	using UnityEngine;
	using Label = global::GUILabel;
	using Button = global::GUIButton;
	using Image = global::GUIImage;

	public class Loaders {
		public Loaders() {
		}

		static readonly string BASE_DIRECTORY = "Assets/Resources/GUI/";
		static readonly string FIELD_NAME = "Elements";

		public static JWindowDescription Load(string documentName) {
			// The name is relative to BASE_DIRECTORY, e.g. "main.txt" opens
			// Assets/Resources/GUI/main.txt; the reader is closed once the whole text has been
			// read.
			documentName = BASE_DIRECTORY + documentName;
			StreamReader sr = new StreamReader(documentName);
			JsonData json = JsonReader.Parse(sr.ReadToEnd());
			sr.Close();
			JWindowDescription result = Parse(json);
			return result;
		}

		public static JWindowDescription LoadFromCDB(string documentName, string path) {
			JsonData json = ContentDB.GetDocumentRaw(documentName, path);
			JWindowDescription result = Parse(json);
			return result;
		}

		public static JWindowDescription LoadFromString(string layout) {
			JsonData json = JsonReader.Parse(layout);
			JWindowDescription result = Parse(json);
			return result;
		}

		private static JWindowDescription Parse(JsonData desc) {
			// Fields other than Elements come from the serializer; the Elements list is then
			// cleared and refilled by hand so each entry gets its concrete J type.
			JWindowDescription result = CouchDB.JsonSerializator.Deserialize<JWindowDescription>(desc);
			desc = desc.Object[FIELD_NAME];
			result.Elements.Clear();
			// Entries whose type is not label, button, image or pivot are dropped silently here,
			// unlike ParseJsonData, which also accepts panels and CLR type names.
			foreach (JsonData it in desc.Array) {
				string type = it.Object["type"].String;
				if (type == "label") {
					result.Elements.Add(CouchDB.JsonSerializator.Deserialize<JLabel>(it));
				}
				else if (type == "button") {
					result.Elements.Add(CouchDB.JsonSerializator.Deserialize<JButton>(it));
				}
				else if (type == "image") {
					result.Elements.Add(CouchDB.JsonSerializator.Deserialize<JImage>(it));
				}
				else if (type == "pivot") {
					result.Elements.Add(CouchDB.JsonSerializator.Deserialize<JPivot>(it));
				}
			}
			return result;
		}

		public static JWindowDescription LoadResource(string documentName) {
			// Removes the last ".txt" wherever it occurs, e.g. "shop/main.txt" becomes
			// "shop/main", before the name is passed to ResourceLoader.Load.
			if (documentName.Contains(".txt")) {
				int index = documentName.LastIndexOf(".txt");
				documentName = documentName.Remove(index, ".txt".Length);
			}

			TextAsset asset = (TextAsset)ResourceLoader.Load(documentName);
			JsonData json = JsonReader.Parse(asset.text);
			JWindowDescription result = CouchDB.JsonSerializator.Deserialize<JWindowDescription>(json);
			ParseJsonData(json, ref result.Elements);
			return result;
		}

		/// <summary>
		/// Fills result, cleared first, from json's "Elements" array; short names such as "label"
		/// and full names such as "Gui.GuiLabel" are both accepted, and any entry that ends up null
		/// is logged instead of added.
		/// </summary>
		private static void ParseJsonData(JsonData json, ref List<JElementBase> result) {
			result.Clear();
			json = json.Object[FIELD_NAME];
			foreach (JsonData n in json.Array) {
				JElementBase element = null;
				string type = n.Object["type"].String;
				if (type == "label" || type == "Gui.GuiLabel") {
					JLabel jsonLabel = CouchDB.JsonSerializator.Deserialize<JLabel>(n);
					element = jsonLabel;
				}
				else if (type == "button" || type == "Gui.GuiButton") {
					JButton jsonButton = CouchDB.JsonSerializator.Deserialize<JButton>(n);
					element = jsonButton;
				}
				else if (type == "image" || type == "Gui.GuiImage") {
					element = CouchDB.JsonSerializator.Deserialize<JImage>(n);
				}
				else if (type == "pivot" || type == "Gui.GuiPivot") {
					element = CouchDB.JsonSerializator.Deserialize<JPivot>(n);
				}
				else if (type == "Gui.GuiPanel") {
					JPanel panel = CouchDB.JsonSerializator.Deserialize<JPanel>(n);
					List<JElementBase> childResults = new List<JElementBase>();
					ParseJsonData(n, ref childResults);
					panel.Elements.Clear();
					for (int i = 0; i < childResults.Count; i++) {
						panel.Elements.Add(childResults[i]);
					}
					element = panel;
				}
				else {
					element = CouchDB.JsonSerializator.Deserialize(Type.GetType(type), n) as JElementBase;
					if (element != null) {
						element.Deserialize(n);
					}
				}

				if (element != null) {
					result.Add(element);
				}
				else {
					Debug.LogError("The current json element, " + type + ", was not Deserialized correctly");
				}
			}
		}

		public static void Save(string documentName, MainPanel panel) {
			documentName = BASE_DIRECTORY + documentName;
			StreamWriter sw = new StreamWriter(documentName);
			JsonData data = SaveBase(panel);
			sw.Write(data.ToJsonString(string.Empty));
			sw.Close();
			Debug.Log(documentName + " saved.");
		}

		public static void SaveToCDB(string documentName, string path, MainPanel panel) {
			JsonData data = SaveBase(panel);
			ContentDB.UpdateDocumentJson(documentName, path, data);
			Debug.Log(documentName + " saved to CDB");
		}

		private static JsonData SaveBase(MainPanel panel) {
			return CouchDB.JsonSerializator.Serialize(new JWindowDescription {
				Elements = GrabElements(panel.elements)
			});
		}

		private static List<JElementBase> GrabElements(List<CustomGUIElement> elements) {
			List<JElementBase> result = new List<JElementBase>();
			foreach (CustomGUIElement it in elements) {
				Debug.Log(it.GetType());
				JElementBase current = GrabElement(it);
				result.Add(current);
			}
			return result;
		}

		/// <summary>
		/// Maps an editor element to its J description by concrete type, checked in the order
		/// label, button, image, pivot, panel; null input gives null and any other type throws.
		/// </summary>
		public static JElementBase GrabElement(CustomGUIElement el) {
			if (el == null) {
				return null;
			}
			JElementBase e = null;
			if (el is Label) {
				e = new JLabel(el as Label);
			}
			else if (el is Button) {
				e = new JButton(el as Button);
			}
			else if (el is Image) {
				e = new JImage(el as Image);
			}
			else if (el is Pivot) {
				e = new JPivot(el as Pivot);
			}
			else if (el is Panel) {
				e = new JPanel(el as Panel);
			}
			else {
				throw new Exception("Type " + el.GetType().ToString() + " is not supported.");
			}
			// Scalable elements also carry their current Size into the description.
			if (el is IScalable) {
				e.size = (el as IScalable).Size;
			}
			return e;
		}

		/// <summary>
		/// Inverse of GrabElement, keyed by the type string rather than the CLR type: e.g. type
		/// "panel" calls JPanel.GetGUIElement, which builds a Panel; unknown strings throw
		/// ArgumentException.
		/// </summary>
		public static CustomGUIElement CreateGuiElement(JElementBase el) {
			CustomGUIElement item = null;
			switch (el.type) {
			case "image":
				item = (el as JImage).GetGUIElement();
				break;
			case "button":
				item = (el as JButton).GetGUIElement();
				break;
			case "label":
				item = (el as JLabel).GetGUIElement();
				break;
			case "pivot":
				item = (el as JPivot).GetGUIElement();
				break;
			case "panel":
				item = (el as JPanel).GetGUIElement();
				break;
			default:
				throw new System.ArgumentException("This type is not supported:" + el.type);
			}
			return item;
		}
	}
}
