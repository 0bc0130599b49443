/*
 * Checks the command text the proxy writes for materials built from JSON with MaterialJson,
 * asserting exact strings or fragments. Each test assembles properties with Simple, Dep, Var and
 * Temperature, wraps them with Material and passes the result through Commands, whose named
 * arguments select the setting under test. The expectations cover conversion into the MKS unit
 * system, temperature tables, interpolation when nonlinear effects are off, magnetic properties,
 * field variable aliases and reuse of commands for an unchanged material.
 */
using System.Data;
using Melmedex.EngineeringData.Material;
using Xunit;
using static Melmedex.SolverManager.Proxies.MELMEDEX.Tests.MaterialJson;

namespace Melmedex.SolverManager.Proxies.MELMEDEX.Tests
{
    public class MaterialTests
    {
        /// <summary>
        /// Shared one-table density of 7850 kg m^-3 with no behavior or definition method, reused
        /// as a companion property in several tests.
        /// </summary>
        private static readonly string Density = Simple("Density", null, null, Dep("Density", "kg m^-3", "Density", "7850"));
        /// <summary>
        /// Given in Pa, so no unit conversion is expected; Poisson's ratio has an empty unit.
        /// </summary>
        private static readonly string Elasticity = Simple("Elasticity", "Isotropic", null,
            Dep("Young's Modulus", "Pa", "Stress", "2e11"), Dep("Poisson's Ratio", "", "Poisson's Ratio", "0.3"));

        [Fact]
        public void ConstantIsotropicProperties_GiveMPLinesUnderTheMaterialId()
        {
            string commands = Commands(Material(Density, Elasticity), id: 5);

            // Young's modulus 2e11 is expected in full digits with no exponent, and a value with
            // an empty unit gets no tab-and-bang unit comment after its trailing comma.
            Assert.Equal("MP,DENS,5,7850,\t! kg m^-3\nMP,EX,5,200000000000,\t! Pa\nMP,NUXY,5,0.3,\n", commands);
        }

        [Fact]
        public void TemperatureTable_GivesMPTEMPAndMPDATAConvertedIntoTheUnitSystem()
        {
            IMaterial material = Material(Simple("Elasticity", "Isotropic", null,
                Temperature("32,212", "F"), Dep("Young's Modulus", "MPa", "Stress", "200000,190000"), Dep("Poisson's Ratio", "", "Poisson's Ratio", "0.3,0.31")));

            string commands = Commands(material);

            // 32 F and 212 F are expected as 0 and 100, listed after a blank MPTEMP line.
            Assert.Contains("MPTEMP,,,,,,,,\nMPTEMP,1,0\nMPTEMP,2,100\n", commands);
            // 200000 and 190000 MPa become 2e11 and 1.9e11 Pa on one MPDATA line.
            Assert.Contains("MPDATA,EX,1, ,200000000000,190000000000,\t! Pa\n", commands);
            Assert.Contains("MPDATA,NUXY,1, ,0.3,0.31,\n", commands);
        }

        [Fact]
        public void NonlinearEffectsOff_GiveTheValueAtTheBodyReferenceTemperature()
        {
            IMaterial material = Material(Simple("Thermal Conductivity", "Isotropic", null,
                Temperature("32,212,392", "F"), Dep("Thermal Conductivity", "W m^-1 C^-1", "Thermal Conductivity", "60.5,55,50")));

            // With the table at 0, 100 and 200 C, a body temperature of 50 lies halfway between
            // 60.5 and 55, giving 57.75 as a single MP line.
            Assert.Equal("MP,KXX,1,57.75,\t! W m^-1 C^-1\n", Commands(material, nonlinear: false, bodyTemperature: 50));
        }

        [Fact]
        public void ConstantVaryingWithTemperatureAndFrequency_InterpolatesAtTheFrequencyDefault()
        {
            IMaterial material = Material(Simple("Density", null, null,
                Var("Temperature", "C", "Temperature", false, "20,100,20,100", "{\"Field Variable\":\"Temperature\"}"),
                Var("Frequency", "Hz", "Frequency", false, "10,10,100,100", "{\"Field Variable\":\"Frequency\",\"Default Data\":\"55\"}"),
                Dep("Density", "kg m^-3", "Density", "1000,900,2000,1800")));

            // The frequency default 55 lies halfway between 10 and 100, so at 20 C the density is
            // (1000+2000)/2 = 1500 and at 100 C (900+1800)/2 = 1350, while the temperature table
            // remains.
            Assert.StartsWith("MPTEMP,,,,,,,,\nMPTEMP,1,20\nMPTEMP,2,100\nMPDATA,DENS,1,1,1500,1350\n", Commands(material));

            IMaterial fractional = Material(Simple("Density", null, null,
                Var("Temperature", "C", "Temperature", false, "20.5,100.5,20.5,100.5", "{\"Field Variable\":\"Temperature\"}"),
                Var("Frequency", "Hz", "Frequency", false, "10,10,100,100", "{\"Field Variable\":\"Frequency\",\"Default Data\":\"55\"}"),
                Dep("Density", "kg m^-3", "Density", "1000.5,900,2000,1800")));
            // Under a comma-decimal culture the output still uses points: 20.5, 100.5 and
            // (1000.5+2000)/2 = 1500.25.
            Assert.StartsWith("MPTEMP,,,,,,,,\nMPTEMP,1,20.5\nMPTEMP,2,100.5\nMPDATA,DENS,1,1,1500.25,1350\n",
                UnderCommaCulture(() => Commands(fractional)));

            // a default that is no number counts as none: the frequency's upper end, not zero
            IMaterial noNumber = Material(Simple("Density", null, null,
                Var("Frequency", "Hz", "Frequency", false, "10,100", "{\"Field Variable\":\"Frequency\",\"Default Data\":\"n/a\"}"),
                Dep("Density", "kg m^-3", "Density", "1000,2000")));
            // Only frequency varies here, so the whole output is one MP line with no MPTEMP table.
            Assert.Equal("MP,DENS,1,2000\n", Commands(noNumber));
        }

        [Fact]
        public void DensityOff_LeavesDensityOut()
        {
            string commands = Commands(Material(Density, Elasticity), density: false);

            // Density off drops the DENS line but keeps the other properties.
            Assert.DoesNotContain("DENS", commands);
            Assert.Contains("MP,EX,1,", commands);
        }

        [Fact]
        public void CoerciveForceAndResidualInduction_GiveTheirPairedMPLines()
        {
            IMaterial material = Material(Simple("Coercive Force & Residual Induction", null, null,
                Var("Coercive Force", "A mm^-1", "Coercive Force", false, "800"), Var("Residual Induction", "T", "Residual Induction", false, "1.1")));

            string commands = Commands(material, id: 7);

            // 800 A mm^-1 becomes 800000 A m^-1, and the MURX value equals 1.1 / (4π·10^-7 ·
            // 800000); the text starts with an empty line.
            Assert.Equal("\nMP,MGXX,7,800000,\nMP,MURX,7,1.0941902872508134,\n", commands);
        }

        [Fact]
        public void DemagnetizationCurve_WithNonlinearEffectsOff_DerivesCoerciveForceAndResidualInduction()
        {
            IMaterial material = Material(Simple("Demagnetization B-H Curve", null, null,
                Var("Magnetic Field Intensity", "A m^-1", "Magnetic Field Intensity", false, "-900000,-450000,0"),
                Dep("Magnetic Flux Density", "T", "Magnetic Flux Density", "0,0.6,1.2")));

            string commands = Commands(material, nonlinear: false, analysisType: ATEmag, physicsType: ATElectromagnetic);

            // The curve gives a coercive force of 900000 where B is 0 and a residual induction of
            // 1.2 at H = 0, and MURX equals 1.2 / (4π·10^-7 · 900000).
            Assert.Equal("\nMP,MGXX,1,900000,\nMP,MURX,1,1.0610330058189703,\n", commands);
        }

        [Fact]
        public void BHCurve_WithNonlinearEffectsOff_AddsRelativePermeability()
        {
            IMaterial material = Material(Simple("B-H Curve", null, null,
                Var("Magnetic Field Intensity", "A m^-1", "Magnetic Field Intensity", false, "0,100,1000"), Dep("Magnetic Flux Density", "T", "Magnetic Flux Density", "0,0.8,1.5")));

            // The whole output is one MURX line of 10000, with no curve lines.
            Assert.Equal("MP,MURX,1,10000,\n", Commands(material, nonlinear: false, analysisType: ATEmag, physicsType: ATElectromagnetic));
        }

        [Fact]
        public void FieldVariableAliases_GiveAliasLinesAndAMalformedOneRaises()
        {
            string alias = "{\"TypeName\":\"Field Variable\",\"Qualifiers\":{\"Behavior\":\"x\",\"Humidity\":\"FV1:HUM\"}}";

            // The qualifier value FV1:HUM is split at its colon into the alias line, which comes
            // before the density commands.
            Assert.StartsWith("FV1 = 'HUM' ! Humidity\nMP,DENS,1,", Commands(Material(alias, Density)));
            // Without the colon the alias value is rejected with a DataException.
            Assert.Throws<DataException>(() => Commands(Material(alias.Replace("FV1:HUM", "FV1-HUM"), Density)));
        }

        [Fact]
        public void SameMaterialAndSettings_GiveTheCachedCommandsUnderTheNewId()
        {
            var proxy = new MELMEDEXProxy();
            // Eight entries, without the analysis type, physics type and gasket gap that Commands
            // passes.
            object[] settings = { 1, "DS_SOLV_MKS", true, true, true, 22.0, false, true };
            string first = proxy.GetMaterialDataRepresentation(Material(Density), settings);

            settings[0] = 9;
            string again = proxy.GetMaterialDataRepresentation(Material(Density), settings);
            string other = proxy.GetMaterialDataRepresentation(Material(Density.Replace("7850", "7800")), settings);

            // The second output is the first with only the id swapped; a changed density gives
            // text built from the new value under the new id.
            Assert.Equal(first.Replace(",1,", ",9,"), again);
            Assert.Equal("MP,DENS,9,7800,\t! kg m^-3\n", other);
        }
    }
}
