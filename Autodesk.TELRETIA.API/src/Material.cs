/*
 * Defines MaterialType and the Material base class, a mutable set of named mechanical and physical
 * values that MaterialConcrete, MaterialSteel and MaterialWood extend. Every property is a plain
 * read/write wrapper over a private field, with no validation, unit conversion or link between
 * values. For example, ShearModulus is stored on its own and is never computed from YoungModulus
 * and PissonRatio. A new instance starts as MaterialType.Other with an empty name and every number
 * at 0.0.
 */
using System;

namespace Autodesk.TELRETIA.API
{
    public enum MaterialType
    {
        Other,
        Steel,
        Concrete,
        Wood
    }

    public class Material
    {
        /// <summary>
        /// None of the subclasses shown sets Type, so a new MaterialSteel, MaterialWood or
        /// MaterialConcrete still reports Other until a caller assigns it.
        /// </summary>
        MaterialType m_Type = MaterialType.Other;
        string m_Name = "";
        double m_YoungModulus = 0.0;
        double m_PissonRatio = 0.0;
        double m_ShearModulus = 0.0;
        double m_ThermalExpansionCoeff = 0.0;
        double m_UnitWeight = 0.0;
        double m_DampingRatio = 0.0;

        public MaterialType Type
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

        public double YoungModulus
        {
            get
            {
                return m_YoungModulus;
            }
            set
            {
                m_YoungModulus = value;
            }
        }

        public double PissonRatio
        {
            get
            {
                return m_PissonRatio;
            }
            set
            {
                m_PissonRatio = value;
            }
        }

        public double ShearModulus
        {
            get
            {
                return m_ShearModulus;
            }
            set
            {
                m_ShearModulus = value;
            }
        }

        public double ThermalExpansionCoeff
        {
            get
            {
                return m_ThermalExpansionCoeff;
            }
            set
            {
                m_ThermalExpansionCoeff = value;
            }
        }

        public double UnitWeight
        {
            get
            {
                return m_UnitWeight;
            }
            set
            {
                m_UnitWeight = value;
            }
        }

        public double DampingRatio
        {
            get
            {
                return m_DampingRatio;
            }
            set
            {
                m_DampingRatio = value;
            }
        }
    }
}
