/*
 * Defines DowelType and Longitudinal, the longitudinal reinforcement that
 * IReinforcementColumn.Longitudinal returns. It holds two bar sets: the main bars, with a Rebar
 * and top and bottom Hooks, and the dowels, with a Rebar, top and bottom Hooks and LengthDowel. It
 * also holds three bar counts. Every reference starts null and every number at zero, and no
 * property checks its input, so readers must handle null Rebar and Hook values. Nothing ties the
 * dowel members to Type: with Type at NoDowels, BarDowel and its hooks keep whatever was last
 * assigned.
 */
using System;

namespace Autodesk.TELRETIA.API.Reinforcement.Column
{
    public enum DowelType
    {
        NoDowels,
        Simple,
        Additional
    }

    public class Longitudinal
    {
        /// <summary>
        /// NoDowels is the first DowelType member, so it is also default(DowelType).
        /// </summary>
        DowelType m_Type = DowelType.NoDowels;
        Rebar m_BarLongitudinal = null;
        Hook m_HookLongitudinalTop = null;
        Hook m_HookLongitudinalBottom = null;
        Rebar m_BarDowel = null;
        Hook m_HookDowelTop = null;
        Hook m_HookDowelBottom = null;
        double m_lDowel = 0.0;

        /// <summary>
        /// None of the three counts is computed from the others or from Geometry.Type, and no
        /// setter rejects negative values.
        /// </summary>
        int m_numberBarsOnCirc = 0;
        int m_numberBarsOnB = 0;
        int m_numberBarsOnH = 0;

        public DowelType Type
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

        public Rebar BarLongitudinal
        {
            get
            {
                return m_BarLongitudinal;
            }
            set
            {
                m_BarLongitudinal = value;
            }
        }

        public Rebar BarDowel
        {
            get
            {
                return m_BarDowel;
            }
            set
            {
                m_BarDowel = value;
            }
        }

        public Hook HookLongitudinalTop
        {
            get
            {
                return m_HookLongitudinalTop;
            }
            set
            {
                m_HookLongitudinalTop = value;
            }
        }

        public Hook HookLongitudinalBottom
        {
            get
            {
                return m_HookLongitudinalBottom;
            }
            set
            {
                m_HookLongitudinalBottom = value;
            }
        }

        public Hook HookDowelBottom
        {
            get
            {
                return m_HookDowelBottom;
            }
            set
            {
                m_HookDowelBottom = value;
            }
        }

        public Hook HookDowelTop
        {
            get
            {
                return m_HookDowelTop;
            }
            set
            {
                m_HookDowelTop = value;
            }
        }

        public double LengthDowel
        {
            get
            {
                return m_lDowel;
            }
            set
            {
                m_lDowel = value;
            }
        }

        public int NumberBarsOnCirc
        {
            get
            {
                return m_numberBarsOnCirc;
            }
            set
            {
                m_numberBarsOnCirc = value;
            }
        }

        public int NumberBarsOnB
        {
            get
            {
                return m_numberBarsOnB;
            }
            set
            {
                m_numberBarsOnB = value;
            }
        }

        public int NumberBarsOnH
        {
            get
            {
                return m_numberBarsOnH;
            }
            set
            {
                m_numberBarsOnH = value;
            }
        }

    }
}
