using System;
using System.Reflection;
using System.Runtime.InteropServices;

#pragma warning disable 1699

// General Information about an assembly is controlled through the following
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
[assembly: AssemblyTitle("Autodesk.Common.DTabControlSelector")]
[assembly: AssemblyDescription("Tab Control Selector Dialog")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Autodesk GmbH")]
[assembly: AssemblyProduct(global::Resources.Version.ProductName)]
[assembly: AssemblyCopyright(global::Resources.Version.AssemblyCopyright)]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]
[assembly: AssemblyVersion(Autodesk.ProductVersion.Label.ProductVersion)]
[assembly: AssemblyInformationalVersionAttribute(Autodesk.ProductVersion.Label.InformationalVersion)]

#pragma warning restore 1699

[assembly: ComVisible(false)]
[assembly: CLSCompliant(true)]
