// Stand-in for the host library Melmedex.Core.Units: quantities, unit systems and unit conversion over a small
// table of the units that the solver's unit systems use. Not the maker's code; only what this plug-in calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Melmedex.Core.Units
{
    /// <summary>A value with its unit. ToString writes "value [unit]", which Parse reads back.</summary>
    [Serializable]
    public class Quantity
    {
        public Quantity(double value, string unit)
        {
            Value = value;
            Unit = unit ?? string.Empty;
        }

        public double Value { get; private set; }
        public string Unit { get; private set; }

        public Quantity ConvertToUnitSystem(string unitSystem, string quantityType)
        {
            string unit = UnitsManager.GetQuantityUnitForUnitSystem(unitSystem, quantityType);
            return new Quantity(UnitsManager.Convert(Value, Unit, unit), unit);
        }

        public static Quantity Parse(string text)
        {
            text = text.Trim();
            string unit = string.Empty;
            int open = text.IndexOf('[');
            if (open >= 0)
            {
                int close = text.IndexOf(']', open);
                if (close < 0) throw new FormatException("Missing ']' in quantity '" + text + "'");
                unit = text.Substring(open + 1, close - open - 1).Trim();
                text = text.Substring(0, open).Trim();
            }
            return new Quantity(double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture), unit);
        }

        public override string ToString()
        {
            string value = Value.ToString("R", CultureInfo.InvariantCulture);
            return Unit.Length == 0 ? value : value + " [" + Unit + "]";
        }

        public static bool operator >(Quantity a, Quantity b) { return a.Value > UnitsManager.Convert(b.Value, b.Unit, a.Unit); }
        public static bool operator <(Quantity a, Quantity b) { return a.Value < UnitsManager.Convert(b.Value, b.Unit, a.Unit); }
    }

    /// <summary>Unit systems and conversions: value in base unit = value * Factor + Offset.</summary>
    public static class UnitsManager
    {
        private class UnitDef
        {
            public string Dimension;
            public double Factor;
            public double Offset;
        }

        private static readonly Dictionary<string, UnitDef> units = new Dictionary<string, UnitDef>();

        // quantity type -> dimension
        private static readonly Dictionary<string, string> quantityDimensions = new Dictionary<string, string>();

        // unit system -> dimension -> unit
        private static readonly Dictionary<string, Dictionary<string, string>> systems = new Dictionary<string, Dictionary<string, string>>();

        static UnitsManager()
        {
            AddUnits("Length", "m", 1, "mm", 1e-3, "cm", 1e-2, "in", 0.0254, "ft", 0.3048);
            AddUnits("Mass", "kg", 1, "g", 1e-3, "tonne", 1e3, "lbm", 0.45359237);
            AddUnits("Time", "s", 1, "ms", 1e-3, "min", 60, "hr", 3600);
            AddUnits("Frequency", "Hz", 1, "kHz", 1e3, "MHz", 1e6);
            AddUnits("Angle", "radian", 1, "degree", System.Math.PI / 180);
            AddUnits("Stress", "Pa", 1, "kPa", 1e3, "MPa", 1e6, "GPa", 1e9, "psi", 6894.757293168, "ksi", 6894757.293168);
            AddUnits("Density", "kg m^-3", 1, "g cm^-3", 1e3, "tonne mm^-3", 1e12, "lbm in^-3", 27679.9047102);
            AddUnits("Inverse Temperature", "C^-1", 1, "K^-1", 1, "F^-1", 1.8);
            AddUnits("Thermal Conductivity", "W m^-1 C^-1", 1, "W m^-1 K^-1", 1, "W mm^-1 C^-1", 1e3);
            AddUnits("Specific Heat", "J kg^-1 C^-1", 1, "J kg^-1 K^-1", 1, "mJ tonne^-1 C^-1", 1e-6);
            AddUnits("Magnetic Field Intensity", "A m^-1", 1, "A mm^-1", 1e3, "kA m^-1", 1e3);
            AddUnits("Magnetic Flux Density", "T", 1, "mT", 1e-3, "G", 1e-4);
            AddUnits("Velocity", "m s^-1", 1, "mm s^-1", 1e-3);
            AddUnits("Electric Resistivity", "ohm m", 1, "ohm mm", 1e-3, "ohm cm", 1e-2);
            AddUnits("Energy per Area", "J m^-2", 1, "mJ mm^-2", 1e3);
            AddUnits("Dimensionless", string.Empty, 1);
            units["K"] = new UnitDef { Dimension = "Temperature", Factor = 1, Offset = 0 };
            units["C"] = new UnitDef { Dimension = "Temperature", Factor = 1, Offset = 273.15 };
            units["F"] = new UnitDef { Dimension = "Temperature", Factor = 5.0 / 9.0, Offset = 273.15 - 32 * 5.0 / 9.0 };

            string[] dimensionless = { "Dimensionless", "Relative Permeability", "Poisson's Ratio", "Strain", "Relative Permittivity",
                                       "Damping Factor", "Electric Loss Tangent", "Ratio" };
            foreach (string q in dimensionless) quantityDimensions[q] = "Dimensionless";
            foreach (string d in units.Values.Select(u => u.Dimension).Distinct()) quantityDimensions[d] = d;
            quantityDimensions["Pressure"] = "Stress";
            quantityDimensions["Young's Modulus"] = "Stress";
            quantityDimensions["Shear Modulus"] = "Stress";
            quantityDimensions["Thermal Expansion"] = "Inverse Temperature";
            quantityDimensions["Coercive Force"] = "Magnetic Field Intensity";
            quantityDimensions["Residual Induction"] = "Magnetic Flux Density";
            quantityDimensions["Speed of Sound"] = "Velocity";
            quantityDimensions["Resistivity"] = "Electric Resistivity";

            AddSystem("DS_SOLV_MKS", "m", "kg", "s", "C", "Pa", "kg m^-3", "C^-1", "W m^-1 C^-1", "J kg^-1 C^-1", "m s^-1", "ohm m", "J m^-2");
            AddSystem("SI", "m", "kg", "s", "K", "Pa", "kg m^-3", "K^-1", "W m^-1 K^-1", "J kg^-1 K^-1", "m s^-1", "ohm m", "J m^-2");
            AddSystem("DS_SOLV_NMM", "mm", "tonne", "s", "C", "MPa", "tonne mm^-3", "C^-1", "W mm^-1 C^-1", "mJ tonne^-1 C^-1", "mm s^-1", "ohm mm", "mJ mm^-2");
        }

        private static void AddUnits(string dimension, params object[] namesAndFactors)
        {
            for (int i = 0; i < namesAndFactors.Length; i += 2)
                units[(string)namesAndFactors[i]] = new UnitDef { Dimension = dimension, Factor = System.Convert.ToDouble(namesAndFactors[i + 1]) };
        }

        private static void AddSystem(string name, string length, string mass, string time, string temperature, string stress, string density,
            string inverseTemperature, string conductivity, string specificHeat, string velocity, string resistivity, string energyPerArea)
        {
            string magneticField = length == "mm" ? "A mm^-1" : "A m^-1";
            systems[name] = new Dictionary<string, string>
            {
                { "Length", length }, { "Mass", mass }, { "Time", time }, { "Frequency", "Hz" }, { "Angle", "radian" },
                { "Temperature", temperature }, { "Stress", stress }, { "Density", density }, { "Inverse Temperature", inverseTemperature },
                { "Thermal Conductivity", conductivity }, { "Specific Heat", specificHeat }, { "Magnetic Field Intensity", magneticField },
                { "Magnetic Flux Density", "T" }, { "Velocity", velocity }, { "Electric Resistivity", resistivity },
                { "Energy per Area", energyPerArea }, { "Dimensionless", string.Empty },
            };
        }

        public static string[] GetUnitSystemNames()
        {
            return systems.Keys.ToArray();
        }

        public static bool IsUnitSystem(string name)
        {
            return name != null && systems.ContainsKey(name);
        }

        /// <summary>The unit of a quantity type in a unit system; null when the quantity type is not known.</summary>
        public static string GetQuantityUnitForUnitSystem(string unitSystem, string quantityType)
        {
            Dictionary<string, string> system;
            if (!systems.TryGetValue(unitSystem ?? string.Empty, out system))
                throw new ArgumentException("Unknown unit system '" + unitSystem + "'");
            string dimension;
            if (!quantityDimensions.TryGetValue(quantityType ?? string.Empty, out dimension))
                return null;
            return system[dimension];
        }

        public static double ConvertToUnitSystem(double value, string fromUnit, string unitSystem, string quantityType)
        {
            return Convert(value, fromUnit, GetQuantityUnitForUnitSystem(unitSystem, quantityType));
        }

        /// <summary>Converts between two units of one dimension; a null target (unknown quantity) keeps the value.</summary>
        public static double Convert(double value, string fromUnit, string toUnit)
        {
            fromUnit = fromUnit ?? string.Empty;
            if (toUnit == null || toUnit == fromUnit) return value;
            UnitDef from, to;
            if (!units.TryGetValue(fromUnit, out from)) throw new ArgumentException("Unknown unit '" + fromUnit + "'");
            if (!units.TryGetValue(toUnit, out to)) throw new ArgumentException("Unknown unit '" + toUnit + "'");
            if (from.Dimension != to.Dimension)
                throw new ArgumentException("Cannot convert '" + fromUnit + "' to '" + toUnit + "'");
            return (value * from.Factor + from.Offset - to.Offset) / to.Factor;
        }
    }
}

namespace Melmedex.Core.Units.UnitDefs { internal static class NamespaceMarker { } }
namespace Melmedex.Core.Units.Conversion { internal static class NamespaceMarker { } }
namespace Melmedex.Core.Units.Dimensions { internal static class NamespaceMarker { } }
