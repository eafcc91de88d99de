/*
 * Reads and writes map files through one shared XmlSerializer for Map, with classes that mirror
 * the file's layers, image layers, object groups and objects. Most of them inherit
 * PropertyContainer. It looks up named, typed entries in an optional properties list and falls
 * back to a default when the list or the key is absent.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace TiledMapParser
{
	public class MapParser
	{
		/// <summary>
		/// Created once and reused by both ReadMap and WriteMap.
		/// </summary>
		static XmlSerializer serial = new XmlSerializer(typeof(Map));
	
		public static Map ReadMap(string filename)
		{
			using (TextReader reader = new StreamReader(filename))
			{
				// Deserialize throws on malformed XML rather than returning null; the file is closed
				// either way.
				return serial.Deserialize(reader) as Map;
			}
		}

        public static void WriteMap(string filename, Map map)
        {
            // StreamWriter creates the file or overwrites an existing one.
            TextWriter writer = new StreamWriter(filename);
            serial.Serialize(writer, map);
            writer.Close();
        }
	}

	public class PropertyContainer
	{
		[XmlElement("properties")]
		public PropertyList propertyList;

        public bool HasProperty(string key, string type)
        {
            // A missing properties element leaves this null, which every lookup treats as having
            // no properties.
            if (propertyList == null)
                return false;
            foreach (Property p in propertyList.properties)
            {
                // Both the name and the type must match, and the first match wins.
                if (p.Name == key && p.Type == type)
                    return true;
            }
            return false;
        }

        public string GetStringProperty(string key, string defaultValue = "")
        {
            if (propertyList == null)
                return defaultValue;
            foreach (Property p in propertyList.properties)
            {
                // Matches on the name only, whatever the type, and returns the raw text of the
                // first such property.
                if (p.Name == key)
                    return p.Value;
            }
            return defaultValue;
        }

        /// <summary>
        /// The default is 1 rather than 0, and it is used when the key is absent, has another type,
        /// or there are no properties.
        /// </summary>
        public float GetFloatProperty(string key, float defaultValue = 1)
        {
            if (propertyList == null)
                return defaultValue;
            foreach (Property p in propertyList.properties)
            {
                // Only a property typed "float" counts; float.Parse reads its text using the
                // current culture's number format.
                if (p.Name == key && p.Type == "float")
                    return float.Parse(p.Value);
            }
            return defaultValue;
        }

        public int GetIntProperty(string key, int defaultValue = 1)
        {
            if (propertyList == null)
                return defaultValue;
            foreach (Property p in propertyList.properties)
            {
                // Follows the same rule as floats but with type "int"; text that is not an integer
                // makes int.Parse throw.
                if (p.Name == key && p.Type == "int")
                    return int.Parse(p.Value);
            }
            return defaultValue;
        }
	}
	
	/// <summary>
	/// XmlRoot names apply only when the type is the document root; as a field, the element name
	/// comes from that field's XmlElement.
	/// </summary>
	[XmlRoot("imagelayer")]
	public class ImageLayer : PropertyContainer
	{
		[XmlAttribute("name")]
		public string Name;

		[XmlElement("image")]
		public Image Image;

		public override string ToString()
		{
			return "Image layer: " + Name + " Image: " + Image + "\n";
		}
	}

	[XmlRoot("layer")]
	public class Layer : PropertyContainer
	{

		[XmlAttribute("name")]
		public string Name;

		[XmlAttribute("width")]
		public int Width;

		[XmlAttribute("height")]
		public int Height;

		[XmlElement("data")]
		public Data Data;

		public override string ToString()
		{
			string op = " Layer name: " + Name;
			op += "Properties:\n" + propertyList;
			op += "Data:" + Data.ToString();
			return op;
		}
	}

	[XmlRoot("properties")]
	public class PropertyList
	{

		/// <summary>
		/// Each repeated property element becomes one array entry, in file order.
		/// </summary>
		[XmlElement("property")]
		public Property[] properties;

		public override string ToString()
		{
			string op = "";
			foreach(Property p in properties)
				op += p.ToString();
			return op;
		}
	}

	[XmlRoot("objectgroup")]
	public class ObjectGroup : PropertyContainer
	{

		[XmlAttribute("name")]
		public string Name;

		[XmlElement("object")]
		public TiledObject[] Objects;

		public override string ToString()
		{
			string op = "Object group: Name: " + Name + " Objects:\n";
			foreach (TiledObject to in Objects ?? new TiledObject[0])
				op += to.ToString();
			return op;
		}
	}

	[XmlRoot("object")]
	public class TiledObject : PropertyContainer
	{
		[XmlAttribute("id")]
		public int ID;


		/// <summary>
		/// Attributes absent from the element keep the field's default: 0 for numbers and null for
		/// strings.
		/// </summary>
		[XmlAttribute("gid")]
		public int GID;

		[XmlAttribute("name")]
		public string Name;

		[XmlAttribute("type")]
		public string Type;

		[XmlAttribute("width")]
		public float Width;

		[XmlAttribute("height")]
		public float Height;

		[XmlAttribute("x")]
		public float X;

		[XmlAttribute("y")]
		public float Y;

		public override string ToString()
		{
			return "Object: " + Name + " ID: " + ID + " Type: " + Type + " coordinates: (" + X + "," + Y + ") dimensions: (" + Width + "," + Height + ")\n";
		}
	}

	[XmlRoot("map")]
	public class Map
	{
		[XmlElement("tileset")]
		public TileSet[] TileSets;

		[XmlElement("layer")]
		public Layer[] Layers;

		[XmlElement("objectgroup")]
		public ObjectGroup[] ObjectGroups;

		[XmlElement("imagelayer")]
		public ImageLayer[] ImageLayers;
	}

	[XmlRoot("tileset")]
	public class TileSet
	{
		[XmlAttribute("columns")]
		public int Columns;

		[XmlAttribute("tilecount")]
		public int TileCount;

		[XmlElement("image")]
		public Image Image;

		public int Rows
		{
			get { return TileCount / Columns; }
		}
	}

	[XmlRoot("image")]
	public class Image
	{
		[XmlAttribute("source")]
		public string FileName;

		public override string ToString()
		{
			return FileName;
		}
	}

	[XmlRoot("data")]
	public class Data
	{
		/// <summary>
		/// The element's text: for a CSV layer, one line of comma separated tile numbers per row.
		/// </summary>
		[XmlText]
		public string innerXML;

		public override string ToString()
		{
			return innerXML;
		}
	}

	[XmlRoot("property")]
	public class Property
	{
		[XmlAttribute("name")]
		public string Name;

		[XmlAttribute("type")]
		public string Type;

		[XmlAttribute("value")]
		public string Value;

		public override string ToString()
		{
			return Name + " (" + Type + "): " + Value + "\n";
		}
	}
}
