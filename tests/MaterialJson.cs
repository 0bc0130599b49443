using System;
using System.Globalization;
using System.Linq;
using Melmedex.EngineeringData.Material;

namespace Melmedex.SolverManager.Proxies.MELMEDEX.Tests
{
    // Builds materials from the JSON description that the stand-in's MaterialReader reads, and asks the proxy for them.
    internal static class MaterialJson
    {
        // A variable; values as JSON numbers ("1,2"), qualifiers as a JSON object ("{\"A\":\"B\"}").
        public static string Var(string typeName, string unit, string quantityType, bool dependent, string values, string qualifiers = "{}")
        {
            // The values and qualifiers are inserted as raw JSON. Values must be invariant-format
            // numbers separated by commas, and an empty string gives an empty array.
            return string.Format("{{\"TypeName\":\"{0}\",\"Unit\":\"{1}\",\"QuantityType\":\"{2}\",\"Dependent\":{3},\"Values\":[{4}],\"Qualifiers\":{5}}}",
                typeName, unit, quantityType, dependent ? "true" : "false", values, qualifiers);
        }

        public static string Dep(string typeName, string unit, string quantityType, string values, string qualifiers = "{}")
        {
            return Var(typeName, unit, quantityType, true, values, qualifiers);
        }

        public static string Temperature(string values, string unit = "C")
        {
            return Var("Temperature", unit, "Temperature", false, values);
        }

        public static string Table(string typeName, string qualifiers, params string[] variables)
        {
            // A null typeName becomes a JSON null, not an empty string.
            return string.Format("{{\"TypeName\":{0},\"Qualifiers\":{1},\"Variables\":[{2}]}}",
                typeName == null ? "null" : "\"" + typeName + "\"", qualifiers, string.Join(",", variables));
        }

        public static string Property(string typeName, string behavior, string definition, string qualifiers, params string[] tables)
        {
            return string.Format("{{\"TypeName\":\"{0}\",\"Behavior\":{1},\"DefinitionMethod\":{2},\"Qualifiers\":{3},\"Tables\":[{4}]}}",
                typeName, behavior == null ? "null" : "\"" + behavior + "\"", definition == null ? "null" : "\"" + definition + "\"",
                qualifiers, string.Join(",", tables));
        }

        // A property with one plain table.
        public static string Simple(string typeName, string behavior, string definition, params string[] variables)
        {
            return Property(typeName, behavior, definition, "{}", Table(null, "{}", variables));
        }

        public static IMaterial Material(params string[] properties)
        {
            // Every property string must already be a complete JSON object, because they are only
            // joined with commas.
            return MaterialReader.FromJson("{\"Name\":\"M\",\"Properties\":[" + string.Join(",", properties) + "]}");
        }

        // The plug-in's AnalysisType and PhysicsType flags (internal there) that the tests hand in.
        public const int ATStress = 0x1, ATModal = 0x2, ATHarmonic = 0x10, ATEmag = 0x20;
        public const int ATMechanical = 0x1, ATElectromagnetic = 0x8, ATAcoustic = 0x40;

        // The settings array: id, unit system, nonlinear, thermal strain, polarization +X, body temperature, FE modeler,
        // density, analysis type, physics type (the plug-in's AnalysisType / PhysicsType flags, as ints), gasket initial gap.
        public static string Commands(IMaterial material, int id = 1, string unitSystem = "DS_SOLV_MKS", bool nonlinear = true,
            double bodyTemperature = 22.0, bool density = true, int analysisType = 0, int physicsType = 0, double gasketGap = 0.0)
        {
            // The order of this array is what the proxy reads. Thermal strain and polarization +X
            // are always true, and the FE modeler is always false.
            object[] settings = { id, unitSystem, nonlinear, true, true, bodyTemperature, false, density, analysisType, physicsType, gasketGap };
            return new MELMEDEXProxy().GetMaterialDataRepresentation(material, settings);
        }

        // The commands as a host on a machine whose decimal separator is a comma gets them.
        public static string UnderCommaCulture(Func<string> commands)
        {
            // Only CurrentCulture is switched. The finally block restores it even if the commands
            // throw, so later tests see the original culture.
            CultureInfo before = CultureInfo.CurrentCulture;
            // de-DE uses a comma as its decimal separator.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                return commands();
            }
            finally
            {
                CultureInfo.CurrentCulture = before;
            }
        }
    }
}
