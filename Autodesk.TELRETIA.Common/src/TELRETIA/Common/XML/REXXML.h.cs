using System;
using System.Xml;
using System.Globalization;

namespace TELRETIA.Common.XML
{
    class REXXML
	{
		//
		public static bool IsNode(XmlNode Node, string Name)
		{
			// Case is ignored by lower-casing both names with the current culture, and a null Node
			// or Name throws.
			if (Node.Name.ToLower() == Name.ToLower())
				return true;
			return false;
		}
        public static string GetAttributeAsString(XmlNode Node, string Name)
        {
            // Node must be an element, since Attributes is null for other node types. A missing
            // attribute returns "", the same as an empty value.
            XmlAttribute Attr = Node.Attributes[Name];
            if (Attr != null)
                return Attr.Value;
            return "";
        }

        /// <summary>
        /// Gets a Int32 from the passed node and atribute string
        /// </summary>
        /// <param name="Node">XmlNode</param>
        /// <param name="Name">string - Attribute to extract</param>
        /// <returns>Int32</returns>
        public static int GetAttributeAsInteger(XmlNode Node, string Name)
        {
            XmlAttribute Attr = Node.Attributes[Name];
            if (Attr != null)
            {
                int V;
                if (Int32.TryParse(Attr.Value, out V))
                    return V;
            }
            // Missing, non-numeric and out-of-range values all give 0.
            return 0;
        }
        /// <summary>
        /// Gets a double from the passed node and atribute string
        /// </summary>
        /// <param name="Node">XmlNode</param>
        /// <param name="Name">string - Attribute to extract</param>
        /// <returns>double</returns>
        public static double GetAttributeAsDouble(XmlNode Node, string Name)
        {
            XmlAttribute Attr = Node.Attributes[Name];
            if (Attr != null)
            {
                double V;
                // The en-US format makes '.' the decimal separator on any machine.
                // NumberStyles.Any also allows grouping and currency, so "1,234.5" gives 1234.5.
                NumberFormatInfo Nfi = new CultureInfo("en-US", false).NumberFormat;
                if (Double.TryParse(Attr.Value, NumberStyles.Any, Nfi, out V))
                    return V;
            }
            return 0.0;
        }

        /// <summary>
        /// Gets a bool from the passed node and atribute string
        /// </summary>
        /// <param name="Node">XmlNode</param>
        /// <param name="Name">string - Attribute to extract</param>
        /// <returns>bool</returns>
        public static bool GetAttributeAsBool(XmlNode Node, string Name)
        {
            XmlAttribute Attr = Node.Attributes[Name];
            if (Attr != null)
            {
                string V = Attr.Value;
                // The match is case-sensitive: only "true" counts, so "True" or "1" give false.
                if (V == "true")
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Gets a object from the passed node and atribute string
        /// </summary>
        /// <param name="Node">XmlNode</param>
        /// <param name="Name">string - Attribute to extract</param>
        /// <returns>object</returns>
        public static object GetAttributeAsObject(XmlNode Node, string Name)
        {
            // "12" gives int 12 and "abc" gives the string, while a missing attribute, "" or "0"
            // gives null.
            XmlAttribute Attr = Node.Attributes[Name];
            if (Attr != null)
            {
                int Int;
                if (Int32.TryParse(Attr.Value, out Int))
                {
                    if (Int != 0)
                        return Int;
                }
                else
                    if (Attr.Value != "")
                        return Attr.Value;
            }
            return null;
        }

        public static bool CompareObjectsValues(object V1, object V2)
        {
            // Values count as equal only when both are int or both are string and they match;
            // other types always compare false. Neither argument may be null.
            if (V1.GetType().Equals(V2.GetType()))
            {
                if (V1.GetType().Equals(typeof(int)))
                {
                    if ((int)V1 == (int)V2)
                        return true;

                }
                if (V1.GetType().Equals(typeof(string)))
                {
                    if ((string)V1 == (string)V2)
                        return true;
                }
            }
            return false;
        }
	}

}
