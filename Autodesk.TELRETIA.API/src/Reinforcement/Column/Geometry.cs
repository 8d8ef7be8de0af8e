/*
 * Defines SectionType and Geometry, the cross-section that IReinforcementColumn.Geometry returns.
 * Type chooses Rectangle, Circular or Other, while b, h and rad are independent doubles that no
 * code here clears, checks or derives when Type changes.
 */
using System;

namespace Autodesk.TELRETIA.API.Reinforcement.Column
{
    public enum SectionType
    {
        Other,
        Rectangle,
        Circular
    }

    public class Geometry
    {
        /// <summary>
        /// A new Geometry starts as SectionType.Other with every dimension at 0.0.
        /// </summary>
        SectionType m_Type = SectionType.Other;
        double m_b = 0.0;
        double m_h = 0.0;
        double m_rad = 0.0;

        public SectionType Type
        {
            get
            {
                return m_Type;
            }
            set
            {
                m_Type = value;
            }
        }

        public double b
        {
            get
            {
                return m_b;
            }
            set
            {
                m_b = value;
            }
        }

        public double h
        {
            get
            {
                return m_h;
            }
            set
            {
                m_h = value;
            }
        }

        /// <summary>
        /// Radius for circular sections; nothing here ties it to Type, so callers must match the
        /// two.
        /// </summary>
        public double rad
        {
            get
            {
                return m_rad;
            }
            set
            {
                m_rad = value;
            }
        }


    }
}
