/*
 * Keeps the element, attribute and value names for the product description, settings and units XML
 * as string constants in internal structs, so code in the assembly spells each name the same way.
 * The structs hold no instance data and serve only as name scopes.
 */
using System;

namespace TELRETIA.Common.XML
{
	/// <summary>
	/// The tag names line up with the TELRETIAProductData and TELRETIAProductObject fields, and
	/// ASSEMBLY and COM match the TELRETIAProductObjectType members other than None, so a Type text
	/// can be paired with that enum by name.
	/// </summary>
	internal struct ProductTags {
		public const string PRODUCT = "TELRETIAProduct";
		public const string OBJECT = "Object";
		public const string TYPE = "Type";
		public const string ASSEMBLY = "Assembly";
		public const string COM = "COM";
		public const string LIBRARY = "Library";
		public const string CLASS = "Class";
		public const string NAME = "Name";
		public const string ICON = "Icon";
		public const string ABOUT = "About";
		public const string INFO = "Information";
		public const string URL = "URL";
		public const string DATA = "Data";
	}

	/// <summary>
	/// ATRUE and AFALSE are the lowercase text forms of boolean values.
	/// </summary>
	internal struct RobotOffice {
		public const string ROXML = "ROXML";
		public const string ATRUE = "true";
		public const string AFALSE = "false";
	}

	/// <summary>
	/// SETTINGS and CONTEXT carry the same text as the UnitsTags members of the same name, so a
	/// name alone does not tell which of the two files it belongs to.
	/// </summary>
	internal struct SettingsTags {
		public const string SETTINGS = "settings";
		public const string LANGUAGES = "languages";
		public const string REGIONALS = "regionals";
		public const string CONTROL = "control";
		public const string CONTEXT = "context";
		public const string AVERSION = "version";
		public const string AREGIONAL = "regional";
		public const string ACOUNTRY = "country";
		public const string ALANGUAGE = "language";
		public const string ACOUNTRYCODE = "countrycode";
		public const string ALIST = "list";
		public const string ANAME = "name";
		public const string ALCID = "LCID";
		public const string ASUPPORTED = "supported";
		public const string AOPTIONLIST = "optionlist";
	}

	/// <summary>
	/// Several names share one text: SYSTEM and ASYSTEM are both "system", and likewise UNIT and
	/// AUNIT, DISPLAY and ADISPLAY, and DEFINITION and ADEFINITION. Changing one of a pair leaves
	/// the other as it is.
	/// </summary>
	internal struct UnitsTags {
		public const string SYSTEMS = "systems";
		public const string SYSTEM = "system";
		public const string UNITGROUPS = "unitgroups";
		public const string UNITGROUP = "unitgroup";
		public const string CONVERSION = "conversion";
		public const string UNIT = "unit";
		public const string UNITS = "units";
		public const string CATEGORIES = "categories";
		public const string CATEGORYGROUP = "categorygroup";
		public const string CATEGORY = "category";
		public const string DEFINITION = "definition";
		public const string UNITSET = "unitset";
		public const string OPERATOR = "operator";
		public const string DISPLAY = "display";
		public const string TYPES = "types";
		public const string ENGEENERING = "engeenering";
		public const string FORMAT = "format";
		public const string SETTINGS = "settings";
		public const string CONTEXT = "context";

		public const string FORMULA_VAL = "%x";

		public const string ANAME = "name";
		public const string ASYSTEM = "system";
		public const string ATOSYSTEM = "tosystem";
		public const string ACOEFFICIENT = "coefficient";
		public const string AFORMULA = "formula";
		public const string AREVFORMULA = "revformula";
		public const string ADISPLAY = "display";
		public const string ATYPE = "type";
		public const string APRECISION = "precision";
		public const string AEXPONENTIAL = "exponential";
		public const string AID = "id";
		public const string AIDVALUE = "idvalue";
		public const string AGROUP = "group";
		public const string AUNIT = "unit";
		public const string APOWER = "power";
		public const string ATOPOWER = "topower";
		public const string ADEFINITION = "definition";
		public const string AINTERFACE = "interface";

		/// <summary>
		/// These values map one to one onto TELRETIAUnitsDisplayTypes: decimal, imperial fractional
		/// inches, imperial fractional feet and inches, and text.
		/// </summary>
		public const string VDECIMAL = "decimal";
		public const string VIFI = "imperial_fractional_inches";
		public const string VIFFI = "imperial_fractional_feet_inches";
		public const string VTEXT = "text";
	}

}
