/*
 * Describes a bar-end hook by name, angle and multiplier, all plain settable values. A new Hook
 * has an empty name and a zero angle and multiplier. Stirrup and Longitudinal hold Hook references
 * that start null.
 */
namespace Autodesk.TELRETIA.API.Reinforcement
{
    public class Hook
    {
        string m_Name = "";
        double m_Angle = 0.0;
        double m_Multiplier = 0.0;

        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }

        public double Angle
        {
            get
            {
                return m_Angle;
            }
            set
            {
                m_Angle = value;
            }
        }

        public double Multiplier
        {
            get
            {
                return m_Multiplier;
            }
            set
            {
                m_Multiplier = value;
            }
        }
    }
}
