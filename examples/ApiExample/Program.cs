/*
 * Builds one column reinforcement description from object initializers and prints it to the
 * console. One steel material and one hook object are built first and then referenced from both
 * bar definitions and from the stirrup. The geometry, longitudinal bars and stirrup are printed in
 * turn, and the material last. Nothing is computed: every printed value is one of those set here.
 */
using System;
using Autodesk.TELRETIA.API;
using Autodesk.TELRETIA.API.Reinforcement;
using Autodesk.TELRETIA.API.Reinforcement.Column;

// The API library's example: a column reinforcement description, built and printed.
class Program
{
    static void Main()
    {
        var steel = new MaterialSteel { Type = MaterialType.Steel, Name = "B500", YoungModulus = 200000, YieldStrength = 500, TensileStrength = 550 };
        var hook = new Hook { Name = "135deg", Angle = 135, Multiplier = 10 };
        var geometry = new Geometry { Type = SectionType.Rectangle, b = 0.4, h = 0.6 };
        // Bar counts are given per side of the section, on b and on h, alongside the matching
        // dimensions of the geometry above.
        var longitudinal = new Longitudinal
        {
            Type = DowelType.Simple,
            BarLongitudinal = new Rebar { Name = "#20", Diameter = 0.020, BendDiameter = 0.08, MaterialBar = steel },
            HookLongitudinalTop = hook,
            HookLongitudinalBottom = hook,
            NumberBarsOnB = 3,
            NumberBarsOnH = 4,
            LengthDowel = 0.8
        };
        var stirrup = new Stirrup
        {
            TypeShape = StirrupShape.Closed,
            Bar = new Rebar { Name = "#8", Diameter = 0.008, BendDiameter = 0.032, MaterialBar = steel },
            HookBar = hook,
            Space_n = 0.2, Space_t = 0.1, Length_t = 0.6, Cover = 0.03
        };

        Console.WriteLine("Geometry: {0} b={1} h={2}", geometry.Type, geometry.b, geometry.h);
        // Placeholder {5} is the top hook's Name and {6} is the bottom hook's Angle, so with the
        // shared hook above this part prints as "135deg/135".
        Console.WriteLine("Longitudinal: {0} bars {1} d={2} ({3} on b, {4} on h), hooks {5}/{6}, dowels {7} l={8}",
            longitudinal.BarLongitudinal.Name, longitudinal.BarLongitudinal.MaterialBar.Name, longitudinal.BarLongitudinal.Diameter,
            longitudinal.NumberBarsOnB, longitudinal.NumberBarsOnH, longitudinal.HookLongitudinalTop.Name,
            longitudinal.HookLongitudinalBottom.Angle, longitudinal.Type, longitudinal.LengthDowel);
        // Spacing prints Space_n, then Space_t, then the length Length_t it is printed "over".
        Console.WriteLine("Stirrup: {0} {1} d={2} spacing {3}/{4} over {5}, cover {6}, hook {7}",
            stirrup.TypeShape, stirrup.Bar.Name, stirrup.Bar.Diameter, stirrup.Space_n, stirrup.Space_t,
            stirrup.Length_t, stirrup.Cover, stirrup.HookBar.Name);
        Console.WriteLine("Material: {0} {1} E={2} fy={3} fu={4}", steel.Type, steel.Name, steel.YoungModulus,
            steel.YieldStrength, steel.TensileStrength);
    }
}
