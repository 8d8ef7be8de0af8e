using System.IO;

namespace TELRETIA.AREXService
{
    /// <summary>
    /// All extended support and extension functions around security.
    /// </summary>
    class Security
    {
        /// <summary>
        /// Add the specified account to the FileSystemAccessRule.
        /// </summary>
        /// <param name="FileName">The directory</param>
        /// <param name="Account">The account</param>
        /// <param name="Rights">The rights</param>
        /// <param name="Inheritance">The inheritance flags</param>
        /// <param name="Propogation">The propagation flags</param>
        /// <param name="ControlType">The access control type</param>
        public static void AddDirectorySecurity(string FileName, string Account, 
                                                System.Security.AccessControl.FileSystemRights Rights,
                                                System.Security.AccessControl.InheritanceFlags Inheritance,
                                                System.Security.AccessControl.PropagationFlags Propogation,
                                                System.Security.AccessControl.AccessControlType ControlType)
        {
            // Create a new DirectoryInfo object.
            DirectoryInfo dInfo = new DirectoryInfo(FileName);

            // Get a DirectorySecurity object that represents the current security settings.
            System.Security.AccessControl.DirectorySecurity dSecurity = dInfo.GetAccessControl();

            // Add the FileSystemAccessRule to the security settings. 
            dSecurity.AddAccessRule(new System.Security.AccessControl.FileSystemAccessRule(Account, Rights, Inheritance, Propogation, ControlType));

            // Set the new access settings.
            dInfo.SetAccessControl(dSecurity);
        }


        /// <summary>
        /// Removes all access from the specified account to the FileSystemAccessRule.
        /// </summary>
        /// <param name="FileName">The directory</param>
        /// <param name="Account">The account</param>
        /// <param name="Rights">The rights</param>
        /// <param name="ControlType">The access control type</param>
        public static void RemoveDirectorySecurity(string FileName, string Account,
                                                System.Security.AccessControl.FileSystemRights Rights,
                                                System.Security.AccessControl.AccessControlType ControlType)
        {
            // Create a new DirectoryInfo object.
            DirectoryInfo dInfo = new DirectoryInfo(FileName);

            // Get a DirectorySecurity object that represents the current security settings.
            System.Security.AccessControl.DirectorySecurity dSecurity = dInfo.GetAccessControl();

            // Remove every FileSystemAccessRule of the account and control type, whatever its
            // rights and inheritance flags.
            dSecurity.RemoveAccessRuleAll(new System.Security.AccessControl.FileSystemAccessRule(Account, Rights, ControlType));

            // Set the new access settings.
            dInfo.SetAccessControl(dSecurity);
        }


        /// <summary>
        /// Removes inheritance from parent rules.
        /// </summary>
        /// <param name="FileName">The directory</param>
        public static void RemoveInheritablePermissons(string FileName)
        {
            // Create a new DirectoryInfo object.
            DirectoryInfo dInfo = new DirectoryInfo(FileName);

            // Get a DirectorySecurity object that represents the current security settings.
            System.Security.AccessControl.DirectorySecurity dSecurity = dInfo.GetAccessControl();

            // Protect the security settings from inherited rules.
            dSecurity.SetAccessRuleProtection(true, false);

            // Set the new access settings.
            dInfo.SetAccessControl(dSecurity);
        }
    }
}
