using System;
using System.Xml;

namespace TELRETIA.Common
{
    /// <summary>
    /// All extension functions related to TELRETIA's RobotOffice XML (*.ROXML).
    /// This is a private class for internal use only.
    /// </summary>
    class TELRETIAExtensionXML
    {
        /// <summary>
        /// Hard coded strings used to access common Xml elements
        /// </summary>
        internal struct TagsRobotOffice
        {
            /// <summary>
            /// Name of the root element of a RobotOffice XML file.
            /// </summary>
            public const string ROXML = "ROXML";

            public const string ATRUE = "true";
            public const string AFALSE = "false";
        }

        internal struct TagsSettings
        {
            public const string SETTINGS = "settings";

            public const string LANGUAGES = "languages";
            public const string REGIONALS = "regionals";

            public const string CONTROL = "control";
            public const string CONTEXT = "context";
            public const string USERINTERFACE = "userinterface";

            public const string AVERSION = "version";
            public const string AREGIONAL = "regional";
            public const string ACOUNTRY = "country";
            public const string ALANGUAGE = "language";
            public const string ALANGUAGES = "languages";
            public const string AARCHITECTURE = "architecture";
            public const string APARAMETERS = "parameters";
            public const string ACOUNTRYCODE = "countrycode";
            public const string ALIST = "list";
            public const string ANAME = "name";
            public const string ASUBNAME = "subname";
            public const string ALCID = "LCID";
            public const string ASUPPORTED = "supported";
            public const string AOPTIONLIST = "optionlist";

            public const string Vx86 = "x86";
            public const string Vx64 = "x64";
            public const string VxAny = "";
        }

        /// <summary>
        /// Determines whether the specified XmlNode is of type specified.
        /// </summary>
        /// <param name="Node">The Xml node to test.</param>
        /// <param name="Name">The name of the type to test.</param>
        /// <returns>true or false</returns>
        public static bool IsNode(XmlNode Node, string Name)
        {
            // Both names are lowercased before comparing, so "Settings" matches "settings". Node
            // and Name must not be null.
            return (Node.Name.ToLower()==Name.ToLower());
        }

        /// <summary>
        /// Gets an attribute value as string.
        /// </summary>
        /// <param name="Node">The XmlNode.</param>
        /// <param name="Name">The attribute name.</param>
        /// <returns>Returns a string.</returns>
        public static string GetAttributeAsString(XmlNode Node, string Name)
        {
            XmlAttribute item = Node.Attributes[Name];

            if (item!=null)
            {
                return item.Value;
            }

            // A missing attribute gives the same empty string as an attribute that is present but
            // empty.
            return "";
        }

        /// <summary>
        /// Gets an attribute value as integer.
        /// </summary>
        /// <param name="Node">The XmlNode.</param>
        /// <param name="Name">The attribute name.</param>
        /// <returns>Returns an integer.</returns>
        public static int GetAttributeAsInteger(XmlNode Node, string Name)
        {
            XmlAttribute item = Node.Attributes[Name];

            if (item!=null)
            {
                int val;
                if (int.TryParse(item.Value, out val))
                    return val;
            }

            // A missing attribute and one that does not parse both give 0. Thousands separators
            // and decimals are not accepted, so "1,000" or "1.5" also give 0.
            return 0;
        }

        public static double GetAttributeAsDouble(XmlNode Node, string Name)
        {
            XmlAttribute item = Node.Attributes[Name];

            if (item!=null)
            {
                double val;
                // The en-US number format is used whatever the machine culture is, so "1.5" reads
                // as 1.5 even where the comma is the decimal mark. NumberStyles.Any also accepts
                // grouping, so "1,000.5" gives 1000.5.
                if (double.TryParse(item.Value,
                                    System.Globalization.NumberStyles.Any,
                                    new System.Globalization.CultureInfo("en-US", false).NumberFormat,
                                    out val))
                    return val;
            }

            // A missing or unparsable value is indistinguishable from a real 0.
            return 0;
        }

        /// <summary>
        /// Gets an attribute value as boolean.
        /// </summary>
        /// <param name="Node">The XmlNode.</param>
        /// <param name="Name">The attribute name.</param>
        /// <returns>Returns a boolean.</returns>
        public static bool GetAttributeAsBool(XmlNode Node, string Name)
        {
            XmlAttribute item = Node.Attributes[Name];

            if (item!=null)
            {
                string val = item.Value;

                // Only the exact lowercase "true" counts. "True", "TRUE" or "1" give false.
                if (val=="true")
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets an attribute value as an object of unknown type.
        /// </summary>
        /// <param name="Node">The XmlNode.</param>
        /// <param name="Name">The attribute name.</param>
        /// <returns>Returns an object.</returns>
        public static object GetAttributeAsObject(XmlNode Node, string Name)
        {
            XmlAttribute item = Node.Attributes[Name];

            if (item!=null)
            {
                // determine type
                int val;
                // An integer text comes back boxed as int and any other non-empty text as string.
                // "0" gives null, the same as a missing or empty attribute.
                if (int.TryParse(item.Value, out val))
                {
                    if (val!=0) return val;
                }
                else if (item.Value!="")
                {
                    return item.Value;
                }
            }

            return null;
        }

        public static bool CompareObjectsValues(object V1, object V2)
        {
            // Neither argument may be null, because GetType is called on both.
            Type T1 = V1.GetType();
            Type T2 = V2.GetType();
            // Different runtime types are never equal, so a boxed int 5 and a boxed long 5 compare
            // false. Only int, string, double and long are compared. Any other type gives false
            // even when the values are equal.
            if (T1.Equals(T2))
            {
                if (T1.Equals(typeof(int)) && (int)V1 == (int)V2) return true;
                if (T1.Equals(typeof(string)) && (string)V1 == (string)V2) return true;
                if (T1.Equals(typeof(double)) && (double)V1 == (double)V2) return true;
                if (T1.Equals(typeof(long)) && (long)V1 == (long)V2) return true;
            }
            return false;
        }
    }
}
