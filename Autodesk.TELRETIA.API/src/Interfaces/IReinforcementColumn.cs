/*
 * Groups a column's Geometry, Stirrup and Longitudinal objects behind get-only properties; the
 * objects they return are themselves mutable.
 */
using Autodesk.TELRETIA.API.Reinforcement.Column;

namespace Autodesk.TELRETIA.API.Interfaces
{
    public interface IReinforcementColumn
    {
        Geometry Geometry { get; }
        Stirrup Stirrup { get; }
        Longitudinal Longitudinal { get; }
    }
}
