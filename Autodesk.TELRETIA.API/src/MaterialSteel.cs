/*
 * Extends Material with a yield strength and a tensile strength, both starting at 0.0. Neither
 * setter checks the values against each other or against Type.
 */
namespace Autodesk.TELRETIA.API
{
    public class MaterialSteel:Material
    {
        double m_YieldStrength = 0.0;
        double m_TensileStrength = 0.0;

        public double YieldStrength
        {
            get
            {
                return m_YieldStrength;
            }
            set
            {
                m_YieldStrength = value;
            }
        }

        public double TensileStrength
        {
            get
            {
                return m_TensileStrength;
            }
            set
            {
                m_TensileStrength = value;
            }
        }
    }

}
