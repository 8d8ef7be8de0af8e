/*
 * Extends Material with one compression value, kept in a public field that callers can also write
 * directly, bypassing Compresion.
 */
namespace Autodesk.TELRETIA.API
{
    public class MaterialConcrete : Material
    {
        public double m_Compresion = 0.0;
        
        public double Compresion
        {
            get
            {
                return m_Compresion;
            }
            set
            {
                m_Compresion = value;
            }
        }
    }

}
