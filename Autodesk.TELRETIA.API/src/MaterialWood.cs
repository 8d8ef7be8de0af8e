/*
 * Extends Material with five wood strength values: bending, compression parallel and
 * perpendicular, shear parallel and tension perpendicular. Each is a separate double that starts
 * at 0.0 and is exposed through a plain get/set property with no range checks, so a value never
 * assigned reads back the same as an explicit zero.
 */
namespace Autodesk.TELRETIA.API
{
    public class MaterialWood : Material
    {
        double m_Bending = 0.0;

        /// <summary>
        /// The parallel and perpendicular compression values live in separate fields, so setting
        /// one never changes the other.
        /// </summary>
        double m_CompresionParallel = 0.0;

        double m_CompresionPerpendicular = 0.0;

        double m_ShearParallel = 0.0;

        double m_TensionPerpendicular = 0.0;


        public double Bending
        {
            get
            {
                return m_Bending;
            }
            set
            {
                m_Bending = value;
            }
        }

        public double CompresionParallel
        {
            get
            {
                return m_CompresionParallel;
            }
            set
            {
                m_CompresionParallel = value;
            }
        }

        public double CompresionPerpendicular
        {
            get
            {
                return m_CompresionPerpendicular;
            }
            set
            {
                m_CompresionPerpendicular = value;
            }
        }

        public double ShearParallel
        {
            get
            {
                return m_ShearParallel;
            }
            set
            {
                m_ShearParallel = value;
            }
        }

        public double TensionPerpendicular
        {
            get
            {
                return m_TensionPerpendicular;
            }
            set
            {
                m_TensionPerpendicular = value;
            }
        }

    }
}
