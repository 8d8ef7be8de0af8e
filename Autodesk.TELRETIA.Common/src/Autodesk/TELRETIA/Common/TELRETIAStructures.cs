/*
 * Holds the data passed between host, engine and product: settings and regional entries parsed
 * from settings.xml, and the context whose control, extension, engine and product parts LoadEngine
 * and LoadProduct fill. The constructor marks language and culture as unset and creates every
 * dictionary, so the Set overloads and the loaders can clear and add without null checks. The Set
 * overloads convert between this context and the flat application context, turning arrays into
 * position-keyed dictionaries and back. They can also copy one context into another with fresh
 * dictionaries.
 */
using System;

namespace Autodesk.TELRETIA.Common
{
	/// <summary>
	/// One regional entry from settings.xml; the numeric fields default to 0 and Supported defaults
	/// to false.
	/// </summary>
	public class TELRETIARegional
	{
		public string Name;
		public string Country;
		public string Language;
		public long CountryCode = 0;
		public long LCID = 0;
		public bool Supported = false;
	}
	
	/// <summary>
	/// Hidden from COM; both lists only grow by appending, so loading both settings files collects
	/// the entries of both.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class TELRETIASettings
	{
		public System.Collections.Generic.List<string> Languages = new System.Collections.Generic.List<string>();
		public System.Collections.Generic.List<TELRETIARegional> Regionals = new System.Collections.Generic.List<TELRETIARegional>();
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	public class TELRETIAContext
	{
		public TELRETIAContextControl Control;
		public TELRETIAContextProduct Product;
		public TELRETIAContextEngine Engine;
		public TELRETIAContextExtension Extension;

		public TELRETIAContext()
		{
			// Language -1 and an empty culture name mean unset, which LoadEngine fills from the
			// client, the environment or the en-US fallback.
			Control.Parent = null;
			Control.Language = -1;
			Control.CultureInfoName = "";
			Control.UnitsSystem = TELRETIAUnitsSystemType.Metric;
			Control.EngineVersion = "";
			Control.Mode = TELRETIAMode.Dialog;
			Control.ControlMode = TELRETIAControlMode.ModalDialog;
			Control.References = new System.Collections.Generic.Dictionary<string, object>();

			Extension.Result = TELRETIAResultType.None;
			Extension.Name = "";
			Extension.Description = "";
			Extension.References = new System.Collections.Generic.Dictionary<string, object>();

			Engine.Preferences = null;
			Engine.Units = null;
			Engine.System = null;
			Engine.Manager = null;
			Engine.References = new System.Collections.Generic.Dictionary<string, object>();

			Product.Type = TELRETIAInterfaceType.None;
			Product.Objects = new System.Collections.Generic.Dictionary<string, object>();
			Product.Data = new System.Collections.Generic.Dictionary<string, string>();
			Product.Resources = new System.Collections.Generic.Dictionary<string, object>();
			Product.References = new System.Collections.Generic.Dictionary<string, object>();
			Product.Version = new System.Version();
			Product.VersionName = "";
		}
		
		/// <summary>
		/// Returns null when the dictionary is null or the key is missing.
		/// </summary>
		public static object GetObject(string Key, ref System.Collections.Generic.Dictionary<string, object> Data)
		{
			object Obj = null;
			if (Data != null)
				Data.TryGetValue(Key, out Obj);
			return Obj;
		}
		
		/// <summary>
		/// Never returns null: a null dictionary, a missing key or a null stored value all give "",
		/// which is what callers compare against.
		/// </summary>
		public static string GetObject(string Key, ref System.Collections.Generic.Dictionary<string, string> Data)
		{
			string Str = "";
			if (Data != null)
				Data.TryGetValue(Key, out Str);
			return (Str != null ? Str : "");
		}

		/// <summary>
		/// The culture is always derived from the language id, even when that id is -1. Arrays
		/// become dictionaries keyed by position, so two data strings give keys "0" and "1", and a
		/// non-empty product name is added under TELRETIA_ProductName. Each target dictionary is
		/// cleared first and must already exist, which the constructor ensures.
		/// </summary>
		public static void Set(ref TELRETIAContext ToContext, ref TELRETIAApplicationContext FromContext)
		{
			ToContext.Control.EngineVersion = FromContext.EngineVersion;
			ToContext.Control.Parent = FromContext.Parent;
			ToContext.Control.Language = FromContext.Language;
			ToContext.Control.CultureInfoName = Autodesk.Common.AResourcesControl.Manager.GetCultureInfoName(FromContext.Language);
			ToContext.Control.UnitsSystem = FromContext.UnitsSystem;
			ToContext.Control.Mode = FromContext.Mode;
			ToContext.Control.ControlMode = FromContext.ControlMode;
			
			ToContext.Extension.Name = FromContext.Name;
			ToContext.Extension.Description = FromContext.Description;
			ToContext.Extension.Result = FromContext.Result;

			ToContext.Engine.Preferences = FromContext.Preferences;
			ToContext.Engine.Units = FromContext.Units;
			ToContext.Engine.System = FromContext.System;
			ToContext.Engine.Manager = FromContext.Manager;

			ToContext.Product.Type = FromContext.Product.Type;
			
			ToContext.Product.Objects.Clear();
			if (FromContext.Product.Objects != null)
			{
				for (int i = 0; i < FromContext.Product.Objects.Length; i++)
					ToContext.Product.Objects.Add(i.ToString(), FromContext.Product.Objects[i]);
			}
			ToContext.Product.Data.Clear();
			if (FromContext.Product.Data != null)
			{
				for (int i = 0; i < FromContext.Product.Data.Length; i++)
					ToContext.Product.Data.Add(i.ToString(), FromContext.Product.Data[i]);
			}
			if ((FromContext.Product.Name != "") && (FromContext.Product.Name != null))
				ToContext.Product.Data.Add(@"TELRETIA_ProductName", FromContext.Product.Name);

			ToContext.Product.Resources.Clear();
			if (FromContext.Product.Resources != null)
			{
				for (int i = 0; i < FromContext.Product.Resources.Length; i++)
					ToContext.Product.Resources.Add(i.ToString(), FromContext.Product.Resources[i]);
			}
			ToContext.Product.References.Clear();
			if (FromContext.Product.Product != null)
				ToContext.Product.References.Add(@"TELRETIA_ProductObject", FromContext.Product.Product);
		}
		
		/// <summary>
		/// This default copy leaves the target's extension part untouched.
		/// </summary>
		public static void Set(ref TELRETIAContext ToContext, ref TELRETIAContext FromContext)
		{
			Set(ref ToContext, ref FromContext, false);
		}
		
		/// <summary>
		/// Referenced objects are shared, but each dictionary is a new copy, so adding to or
		/// clearing the target's dictionaries leaves the source unchanged. The version is cloned
		/// for the same reason.
		/// </summary>
		public static void Set(ref TELRETIAContext ToContext, ref TELRETIAContext FromContext, bool Extension)
		{
			ToContext.Control.EngineVersion = FromContext.Control.EngineVersion;
			ToContext.Control.Parent = FromContext.Control.Parent;
			ToContext.Control.Language = FromContext.Control.Language;
			ToContext.Control.CultureInfoName = FromContext.Control.CultureInfoName;
			ToContext.Control.UnitsSystem = FromContext.Control.UnitsSystem;
			ToContext.Control.Mode = FromContext.Control.Mode;
			ToContext.Control.ControlMode = FromContext.Control.ControlMode;

			if (Extension)
			{
				ToContext.Extension.Name = FromContext.Extension.Name;
				ToContext.Extension.Description = FromContext.Extension.Description;
				ToContext.Extension.Result = FromContext.Extension.Result;
				ToContext.Extension.References = new System.Collections.Generic.Dictionary<string, object>(FromContext.Extension.References);
			}
			
			ToContext.Engine.Preferences = FromContext.Engine.Preferences;
			ToContext.Engine.Units = FromContext.Engine.Units;
			ToContext.Engine.System = FromContext.Engine.System;
			ToContext.Engine.Manager = FromContext.Engine.Manager;
			ToContext.Engine.References = new System.Collections.Generic.Dictionary<string, object>(FromContext.Engine.References);

			ToContext.Product.Type = FromContext.Product.Type;
			ToContext.Product.References = new System.Collections.Generic.Dictionary<string, object>(FromContext.Product.References);
			ToContext.Product.Objects = new System.Collections.Generic.Dictionary<string, object>(FromContext.Product.Objects);
			ToContext.Product.Data = new System.Collections.Generic.Dictionary<string, string>(FromContext.Product.Data);
			ToContext.Product.Resources = new System.Collections.Generic.Dictionary<string, object>(FromContext.Product.Resources);

			if (FromContext.Product.Version != null)
				ToContext.Product.Version = (System.Version)FromContext.Product.Version.Clone();
			else
				ToContext.Product.Version = null;
				
			ToContext.Product.VersionName = FromContext.Product.VersionName;
		}

		/// <summary>
		/// A language of -1 is recovered from the culture name. Dictionaries are flattened to
		/// arrays of their values in enumeration order, so keys are lost and entries such as the
		/// product name and URL come back as plain elements. An empty dictionary leaves the
		/// target's array as it was.
		/// </summary>
		public static void Set(ref TELRETIAApplicationContext ToContext, ref TELRETIAContext FromContext)
		{
			ToContext.EngineVersion = FromContext.Control.EngineVersion;
			ToContext.Parent = FromContext.Control.Parent;
			ToContext.Language = FromContext.Control.Language;
			if (ToContext.Language == -1)
				ToContext.Language = Autodesk.Common.AResourcesControl.Manager.GetLanguage(FromContext.Control.CultureInfoName);
			ToContext.UnitsSystem = FromContext.Control.UnitsSystem;
			ToContext.Mode = FromContext.Control.Mode;
			ToContext.ControlMode = FromContext.Control.ControlMode;

			ToContext.Name = FromContext.Extension.Name;
			ToContext.Description = FromContext.Extension.Description;
			ToContext.Result = FromContext.Extension.Result;
			
			ToContext.Preferences = FromContext.Engine.Preferences;
			ToContext.Units = FromContext.Engine.Units;
			ToContext.System = FromContext.Engine.System;
			ToContext.Manager = FromContext.Engine.Manager;

			ToContext.Product.Type = FromContext.Product.Type;

			if (FromContext.Product.Objects.Count > 0)
			{
				ToContext.Product.Objects = new System.Object[FromContext.Product.Objects.Count];
				int i = 0;
				foreach (object Obj in FromContext.Product.Objects.Values)
				{
					ToContext.Product.Objects[i] = Obj;
					++i;
				}
			}
			if (FromContext.Product.Data.Count > 0)
			{
				ToContext.Product.Data = new System.String[FromContext.Product.Data.Count];
				int i = 0;
				foreach (string Str in FromContext.Product.Data.Values)
				{
					ToContext.Product.Data[i] = Str;
					++i;
				}
			}
			if (FromContext.Product.Resources.Count > 0)
			{
				ToContext.Product.Resources = new System.String[FromContext.Product.Resources.Count];
				int i = 0;
				// The foreach casts each resource value to string, so a resource of any other type
				// throws InvalidCastException.
				foreach (string Str in FromContext.Product.Resources.Values)
				{
					ToContext.Product.Resources[i] = Str;
					++i;
				}
			}
			
			object Tmp = null;
			// The product object is copied only when present; otherwise the target keeps its
			// previous value.
			if (FromContext.Product.References.TryGetValue(@"TELRETIA_ProductObject", out Tmp))
				ToContext.Product.Product = Tmp;
		}
	}
}
