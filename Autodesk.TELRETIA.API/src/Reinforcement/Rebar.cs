/*
 * Describes a reinforcing bar by material, diameter, bend diameter and name. Numbers start at 0.0
 * and the name empty, and no setter validates them.
 */
namespace Autodesk.TELRETIA.API.Reinforcement
{
    public class Rebar
    {
        /// <summary>
        /// This field is typed as the base Material, so any subclass can be assigned; it holds a
        /// reference, so edits to that Material show through every Rebar pointing at it. It starts
        /// null.
        /// </summary>
        Material m_MaterialBar = null;
        double m_Diameter = 0.0;
        double m_BendDiameter = 0.0;
        string m_Name = "";

        public Material MaterialBar
        {
            get
            {
                return m_MaterialBar;
            }
            set
            {
                m_MaterialBar = value;
            }
        }

        public double Diameter
        {
            get
            {
                return m_Diameter;
            }
            set
            {
                m_Diameter = value;
            }
        }

        public double BendDiameter
        {
            get
            {
                return m_BendDiameter;
            }
            set
            {
                m_BendDiameter = value;
            }
        }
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

    }
}
