using System.Data;
using Melmedex.EngineeringData.Material;
using Xunit;

namespace Melmedex.SolverManager.Proxies.MELMEDEX.Tests
{
    public class MaterialTests
    {
        private const int ATEmag = 0x20;
        private const int ATElectromagnetic = 0x8;

        // One property with one table: variables as "TypeName|unit|quantity type|dependent|values".
        internal static string Property(string typeName, string behavior, string definition, params string[] variables)
        {
            var vars = new System.Collections.Generic.List<string>();
            foreach (string v in variables)
            {
                string[] f = v.Split('|');
                vars.Add(string.Format("{{\"TypeName\":\"{0}\",\"Unit\":\"{1}\",\"QuantityType\":\"{2}\",\"Dependent\":{3},\"Values\":[{4}]}}",
                    f[0], f[1], f[2], f[3] == "d" ? "true" : "false", f[4]));
            }
            return string.Format("{{\"TypeName\":\"{0}\",\"Behavior\":{1},\"DefinitionMethod\":{2},\"Tables\":[{{\"Variables\":[{3}]}}]}}",
                typeName, behavior == null ? "null" : "\"" + behavior + "\"", definition == null ? "null" : "\"" + definition + "\"",
                string.Join(",", vars));
        }

        internal static IMaterial Material(params string[] properties)
        {
            return MaterialReader.FromJson("{\"Name\":\"M\",\"Properties\":[" + string.Join(",", properties) + "]}");
        }

        // The settings array: id, unit system, nonlinear, thermal strain, polarization +X, body temperature, FE modeler,
        // density, analysis type, physics type.
        internal static string Commands(IMaterial material, int id = 1, string unitSystem = "DS_SOLV_MKS", bool nonlinear = true,
            double bodyTemperature = 22.0, bool density = true, int analysisType = 0, int physicsType = 0)
        {
            object[] settings = { id, unitSystem, nonlinear, true, true, bodyTemperature, false, density, analysisType, physicsType };
            return new MELMEDEXProxy().GetMaterialDataRepresentation(material, settings);
        }

        private static readonly string Density = Property("Density", null, null, "Density|kg m^-3|Density|d|7850");
        private static readonly string Elasticity = Property("Elasticity", "Isotropic", null,
            "Young's Modulus|Pa|Stress|d|2e11", "Poisson's Ratio||Poisson's Ratio|d|0.3");

        [Fact]
        public void ConstantIsotropicProperties_GiveMPLinesUnderTheMaterialId()
        {
            string commands = Commands(Material(Density, Elasticity), id: 5);

            Assert.Equal("MP,DENS,5,7850,\t! kg m^-3\nMP,EX,5,200000000000,\t! Pa\nMP,NUXY,5,0.3,\n", commands);
        }

        [Fact]
        public void TemperatureTable_GivesMPTEMPAndMPDATAConvertedIntoTheUnitSystem()
        {
            IMaterial material = Material(Property("Elasticity", "Isotropic", null,
                "Temperature|F|Temperature|i|32,212", "Young's Modulus|MPa|Stress|d|200000,190000", "Poisson's Ratio||Poisson's Ratio|d|0.3,0.31"));

            string commands = Commands(material);

            Assert.Contains("MPTEMP,,,,,,,,\nMPTEMP,1,0\nMPTEMP,2,100\n", commands);
            Assert.Contains("MPDATA,EX,1, ,200000000000,190000000000,\t! Pa\n", commands);
            Assert.Contains("MPDATA,NUXY,1, ,0.3,0.31,\n", commands);
        }

        [Fact]
        public void NonlinearEffectsOff_GiveTheValueAtTheBodyReferenceTemperature()
        {
            IMaterial material = Material(Property("Thermal Conductivity", "Isotropic", null,
                "Temperature|F|Temperature|i|32,212,392", "Thermal Conductivity|W m^-1 C^-1|Thermal Conductivity|d|60.5,55,50"));

            Assert.Equal("MP,KXX,1,57.75,\t! W m^-1 C^-1\n", Commands(material, nonlinear: false, bodyTemperature: 50));
        }

        [Fact]
        public void DensityOff_LeavesDensityOut()
        {
            string commands = Commands(Material(Density, Elasticity), density: false);

            Assert.DoesNotContain("DENS", commands);
            Assert.Contains("MP,EX,1,", commands);
        }

        [Fact]
        public void CoerciveForceAndResidualInduction_GiveTheirPairedMPLines()
        {
            IMaterial material = Material(Property("Coercive Force & Residual Induction", null, null,
                "Coercive Force|A mm^-1|Coercive Force|i|800", "Residual Induction|T|Residual Induction|i|1.1"));

            string commands = Commands(material, id: 7);

            Assert.Equal("\nMP,MGXX,7,800000,\nMP,MURX,7,1.0941902872508134,\n", commands);
        }

        [Fact]
        public void DemagnetizationCurve_WithNonlinearEffectsOff_DerivesCoerciveForceAndResidualInduction()
        {
            IMaterial material = Material(Property("Demagnetization B-H Curve", null, null,
                "Magnetic Field Intensity|A m^-1|Magnetic Field Intensity|i|-900000,-450000,0",
                "Magnetic Flux Density|T|Magnetic Flux Density|d|0,0.6,1.2"));

            string commands = Commands(material, nonlinear: false, analysisType: ATEmag, physicsType: ATElectromagnetic);

            Assert.Equal("\nMP,MGXX,1,900000,\nMP,MURX,1,1.0610330058189703,\n", commands);
        }

        [Fact]
        public void BHCurve_WithNonlinearEffectsOff_AddsRelativePermeability()
        {
            IMaterial material = Material(Property("B-H Curve", null, null,
                "Magnetic Field Intensity|A m^-1|Magnetic Field Intensity|i|0,100,1000", "Magnetic Flux Density|T|Magnetic Flux Density|d|0,0.8,1.5"));

            Assert.Equal("MP,MURX,1,10000,\n", Commands(material, nonlinear: false, analysisType: ATEmag, physicsType: ATElectromagnetic));
        }

        [Fact]
        public void FieldVariableAliases_GiveAliasLinesAndAMalformedOneRaises()
        {
            string alias = "{\"TypeName\":\"Field Variable\",\"Qualifiers\":{\"Behavior\":\"x\",\"Humidity\":\"FV1:HUM\"}}";

            Assert.StartsWith("FV1 = 'HUM' ! Humidity\nMP,DENS,1,", Commands(Material(alias, Density)));
            Assert.Throws<DataException>(() => Commands(Material(alias.Replace("FV1:HUM", "FV1-HUM"), Density)));
        }

        [Fact]
        public void SameMaterialAndSettings_GiveTheCachedCommandsUnderTheNewId()
        {
            var proxy = new MELMEDEXProxy();
            object[] settings = { 1, "DS_SOLV_MKS", true, true, true, 22.0, false, true };
            string first = proxy.GetMaterialDataRepresentation(Material(Density), settings);

            settings[0] = 9;
            string again = proxy.GetMaterialDataRepresentation(Material(Density), settings);
            string other = proxy.GetMaterialDataRepresentation(Material(Density.Replace("7850", "7800")), settings);

            Assert.Equal(first.Replace(",1,", ",9,"), again);
            Assert.Equal("MP,DENS,9,7800,\t! kg m^-3\n", other);
        }
    }
}
