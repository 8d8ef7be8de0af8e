/*
 * Defines StirrupShape, DistanceType and Stirrup, the transverse reinforcement that
 * IReinforcementColumn.Stirrup returns. A stirrup combines a shape and a spacing scheme with five
 * distances (Space_n, Space_t, Length_t, Cover and Lap), a Rebar and a Hook. A new Stirrup is
 * Closed with Simple spacing, all distances at 0.0, and Bar and HookBar null. The properties only
 * store and return values: nothing checks ranges, and changing TypeDistance neither requires nor
 * clears any distance.
 */
namespace Autodesk.TELRETIA.API.Reinforcement.Column
{
    public enum StirrupShape
    {
        Closed,
        FourLegs,
        ULetter,
        Seismic
    }

    public enum DistanceType
    {
        Simple,
        BottomDense,
        BothDense
    }

    public class Stirrup
    {
        StirrupShape m_TypeShape = StirrupShape.Closed;
        DistanceType m_TypeDistance = DistanceType.Simple;
        double m_dn = 0.0;
        double m_dt = 0.0;
        double m_lt = 0.0;
        double m_cover = 0.0;
        double m_Lap = 0.0;
        /// <summary>
        /// Bar and HookBar hold references, so a Rebar or Hook instance that is also assigned to
        /// Longitudinal shows any edit in both places.
        /// </summary>
        Rebar m_Bar = null;
        Hook m_HookBar = null;

        public StirrupShape TypeShape
        {
            get
            {
                return m_TypeShape;
            }
            set
            {
                m_TypeShape = value;
            }
        }

        public DistanceType TypeDistance
        {
            get
            {
                return m_TypeDistance;
            }
            set
            {
                m_TypeDistance = value;
            }
        }

        public double Space_n
        {
            get
            {
                return m_dn;
            }
            set
            {
                m_dn = value;
            }
        }

        public double Space_t
        {
            get
            {
                return m_dt;
            }
            set
            {
                m_dt = value;
            }
        }

        public double Length_t
        {
            get
            {
                return m_lt;
            }
            set
            {
                m_lt = value;
            }
        }

        public double Cover
        {
            get
            {
                return m_cover;
            }
            set
            {
                m_cover = value;
            }
        }

        public double Lap
        {
            get
            {
                return m_Lap;
            }
            set
            {
                m_Lap = value;
            }
        }

        public Rebar Bar
        {
            get
            {
                return m_Bar;
            }
            set
            {
                m_Bar = value;
            }
        }

        public Hook HookBar
        {
            get
            {
                return m_HookBar;
            }
            set
            {
                m_HookBar = value;
            }
        }


    }
}
