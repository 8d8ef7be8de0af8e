/*
 * Static helpers read attributes from an XmlNode and convert them, returning a fallback ("", 0,
 * 0D, false or null) when the attribute is absent or does not parse. GetAttributeOrNull yields an
 * int, a non-empty string or null, and ValuesEqual compares two such results by runtime type.
 */
namespace XmlHelpers
{
	using System;
	using System.Globalization;
	using System.Xml;

	/// <summary>
	///  Read data from xml file
	/// </summary>
	internal class XmlAttributeReader
	{
		/// <summary>
		///  Constrcutor
		/// </summary>
		public XmlAttributeReader()
		{
		}

		/// <summary>
		///  Compare the node name with the given name, ignoring case
		/// </summary>
		/// <param name="node"> XML node </param>
		/// <param name="name"> name </param>
		/// <returns> Is equal </returns>
		public static bool HasName(XmlNode node, string name)
		{
 			// Both names are lowercased with the current culture before comparing, so "Item"
 			// matches "ITEM".
 			return node.Name.ToLower() == name.ToLower();
		}

		public static string GetAttributeValue(XmlNode node, string name)
		{
		 XmlAttribute xmlAttr = node.Attributes[name];
		 if (xmlAttr != null)
		 {
			 return xmlAttr.Value;
		 }

		 return "";
		}

		public static int GetIntAttribute(XmlNode node, string name)
		{
		 XmlAttribute xmlAttr = node.Attributes[name];
		 int result;

		 if (xmlAttr != null)
		 {
			 if (int.TryParse(xmlAttr.Value, out result))
			 {
				 return result;
			 }
		 }

		 return 0;
		}

		public static double GetDoubleAttribute(XmlNode node, string name)
		{
		 XmlAttribute xmlAttr = node.Attributes[name];
		 double result;

		 if (xmlAttr != null)
		 {
			 // The en-US number format is used whatever the machine culture, so "1,000.5" reads as
			 // 1000.5 under NumberStyles.Any.
			 if (double.TryParse(xmlAttr.Value, NumberStyles.Any, (new CultureInfo("en-US", false)).NumberFormat, out result))
			 {
				 return result;
			 }
		 }

		 return 0D;
		}

		public static bool GetBoolAttribute(XmlNode node, string name)
		{
		 XmlAttribute xmlAttr = node.Attributes[name];

		 if (xmlAttr != null)
		 {
			 // Only the exact lowercase text "true" gives true; "True" or "1" give false.
			 switch (xmlAttr.Value)
			 {
				 case "true":
					 return true;
			 }
		 }

		 return false;
		}

		public static object GetAttributeOrNull(XmlNode node, string name)
		{
		 XmlAttribute xmlAttr = node.Attributes[name];

		 if (xmlAttr != null)
		 {
			 int result;
			 if (int.TryParse(xmlAttr.Value, out result))
			 {
 				 // An attribute of "0" falls through to null, just like a missing attribute.
 				 if (result != 0)
				 {
 					 return result;
				 }
			 }
			 else
			 {
				 if (xmlAttr.Value != "")
				 {
					 return xmlAttr.Value;
				 }
			 }	
		 }

		 return null;
		}

		public static bool ValuesEqual(object first, object second)
		{
		 // Values of different types, such as 5 and "5", are never equal, and types other than int
		 // or string always give false.
		 if (first.GetType().Equals(second.GetType()))
		 {
			 if (first.GetType().Equals(typeof(int)))
			 {
				 if ((int) first == (int) second)
				 {
					 return true;
				 }
			 }
			 else
			 {
				 if (first.GetType().Equals(typeof(string)))
				 {
					 if ((string) first == (string) second)
					 {
						 return true;
					 }
				 }
			 }
		 }

		 return false;
		}
	}
}
