namespace Autodesk.TELRETIA.Common
{
	/// <summary>
	/// System can be set, while Units is read only and exposed as a method.
	/// </summary>
	public interface IREXPreferences
    {

        /// <summary>
        /// Gets or sets the System
        /// </summary>
        IREXSystem System { get; set; }

        /// <summary>
        /// Gets the Units (Read only)
        /// </summary>
        IREXUnits Units();

    }
}
