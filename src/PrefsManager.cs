/*
 * Stores objects in PlayerPrefs as XML text. Save serializes an instance with XmlSerializer and
 * saves the text under a key. Load reads that key back and deserializes it as the same type.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

public class PrefsManager {

	public static void Save<T>(string name, T instance)
	{
		var serializer = new XmlSerializer(typeof(T));
		using (MemoryStream stream = new MemoryStream()) {
			serializer.Serialize (stream, instance);
			PlayerPrefs.SetString (name, Encoding.ASCII.GetString (stream.ToArray ()));
		}
	}

	public static T Load<T>(string name)
	{
		if (!PlayerPrefs.HasKey (name)) {
			// A missing key returns default(T), which is null for reference types, so callers
			// can't tell a missing key from a stored default.
			return default(T);
		}	
			
		var deserializer = new XmlSerializer(typeof(T));
		using (var reader = new MemoryStream (Encoding.ASCII.GetBytes(PlayerPrefs.GetString(name)))) {
			return (T)deserializer.Deserialize (XmlReader.Create (reader, new XmlReaderSettings { XmlResolver = null }));
		}
	}
}
