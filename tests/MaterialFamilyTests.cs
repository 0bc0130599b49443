/*
 * Tests that material definitions written as JSON come out as the expected MAPDL-style table
 * commands (TB, TBTEMP, TBDATA, TBPT, TBFIELD, TBIN, MP), compared string for string. Each test
 * builds properties with the MaterialJson helpers (Simple, Property, Table, Var, Dep, Temperature)
 * and passes them through Commands, which gives back the command text. Most tests go through Nmm,
 * so their numbers are checked after conversion into the N-mm-MPa-C system: Pa or GPa become MPa,
 * m becomes mm, F becomes C. The comma-culture cases check that decimals are still written with a
 * period.
 */
using System;
using System.Linq;
using Xunit;
using static Melmedex.SolverManager.Proxies.MELMEDEX.Tests.MaterialJson;

namespace Melmedex.SolverManager.Proxies.MELMEDEX.Tests
{
    // The nonlinear, field-variable and special families of GetMaterialDataRepresentation (unit system DS_SOLV_NMM).
    public class MaterialFamilyTests
    {
        /// <summary>
        /// Fixes material id 4, unit system DS_SOLV_NMM and a mechanical stress analysis, so the
        /// tests that call it differ only in their properties; the tests that need other analyses
        /// call Commands directly.
        /// </summary>
        private static string Nmm(params string[] properties)
        {
            return Commands(Material(properties), id: 4, unitSystem: "DS_SOLV_NMM", analysisType: ATStress, physicsType: ATMechanical);
        }

        [Fact]
        public void BilinearHardening_OverTwoTemperatures_GivesTBTEMPAndTBDATA()
        {
            // Temperatures in F are converted: 68 F becomes 20 and 212 F becomes 100. The
            // strengths in Pa become MPa: 2.5e8 becomes 250 and 1.45e9 becomes 1450. That gives
            // one TBTEMP/TBDATA pair per temperature.
            string commands = Nmm(Simple("Isotropic Hardening", null, "Bilinear", Temperature("68,212", "F"),
                Dep("Yield Strength", "Pa", "Stress", "2.5e8,2e8"), Dep("Tangent Modulus", "Pa", "Stress", "1.45e9,1.2e9")));

            Assert.Equal("\nTB,BISO,4,2,\nTBTEMP,20\nTBDATA,1,250,1450\nTBTEMP,100\nTBDATA,1,200,1200\n", commands);
        }

        [Fact]
        public void MultilinearHardening_OverTwoTemperatures_GivesTBPTPerTemperature()
        {
            // Points arrive unordered and are grouped by temperature. Three points sit at 20 and
            // two at 100, and the header's point count is 3, the larger group.
            string commands = Nmm(Simple("Isotropic Hardening", null, "Multilinear",
                Var("Plastic Strain", "", "Strain", false, "0.05,0,0.01,0.02,0"), Temperature("20,20,20,100,100"),
                Dep("Stress", "MPa", "Stress", "350,250,300,260,200")));

            // Within each temperature the points are sorted by plastic strain: at 20, (0.05,350),
            // (0,250), (0.01,300) come out as 0, 0.01, 0.05.
            Assert.Equal("\n\nTB,PLAS,4,2,3,MISO\nTBTEMP,20\nTBPT,,0,250\nTBPT,,0.01,300\nTBPT,,0.05,350\n" +
                         "TBTEMP,100\nTBPT,,0,200\nTBPT,,0.02,260\n", commands);
        }

        [Fact]
        public void UnknownHardeningDefinition_RaisesTheCodesError()
        {
            // A hardening definition other than the two above raises a plain Exception, and the
            // test pins its exact message.
            var e = Assert.Throws<Exception>(() => Nmm(Simple("Isotropic Hardening", null, "Trilinear", Temperature("20"), Dep("Yield Strength", "MPa", "Stress", "250"))));
            Assert.Equal("Behavior specification is missing for Hardening Plasticity", e.Message);
        }

        [Fact]
        public void Chaboche_GivesYieldStressAndBackstressConstants()
        {
            // With one backstress pair, the TB header's last field is 1 and a single TBDATA holds
            // the yield stress, C1 and γ1.
            string commands = Nmm(Simple("Kinematic Hardening", null, "Chaboche", Temperature("20"), Dep("Yield Stress", "MPa", "Stress", "250"),
                Dep("Material Constant C1", "MPa", "Stress", "5000"), Dep("Material Constant γ1", "", "Dimensionless", "50")));

            Assert.Equal("\nTB,CHABOCHE,4,,1\nTBDATA,1,250,5000,50\n", commands);

            // Six backstress pairs (C_i = 1000·i, γ_i = 10·i) plus the yield stress make 13
            // values.
            var backstresses = Enumerable.Range(1, 6).SelectMany(i => new[] { Dep("Material Constant C" + i, "MPa", "Stress", (1000 * i).ToString()),
                Dep("Material Constant γ" + i, "", "Dimensionless", (10 * i).ToString()) });
            commands = Nmm(Simple("Kinematic Hardening", null, "Chaboche",
                new[] { Temperature("20"), Dep("Yield Stress", "MPa", "Stress", "250") }.Concat(backstresses).ToArray()));
            // The 13 values are written six to a line, so the TBDATA lines start at positions 1, 7
            // and 13; the header's last field is the pair count, 6.
            Assert.Equal("\nTB,CHABOCHE,4,,6\nTBDATA,1,250,1000,10,2000,20,3000\nTBDATA,7,30,4000,40,5000,50,6000\nTBDATA,13,60\n", commands);
        }

        [Fact]
        public void MooneyRivlin_GivesHYPEWithItsConstants()
        {
            // The Pa constants become MPa: 5e5 becomes 0.5 and 1e5 becomes 0.1; D1 has no unit and
            // stays 0.
            string commands = Nmm(Simple("Mooney-Rivlin", null, "2 Parameter", Temperature("20"), Dep("Material Constant C10", "Pa", "Stress", "5e5"),
                Dep("Material Constant C01", "Pa", "Stress", "1e5"), Dep("Incompressibility Parameter D1", "", "Dimensionless", "0")));

            Assert.Equal("\nTB,HYPE,4,1,2,MOON\nTBTEMP,20\nTBDATA,1,0.5,0.1,0\n", commands);
        }

        [Fact]
        public void NortonCreep_GivesCREEPPerTemperature()
        {
            // There are two temperatures and three dimensionless constants per temperature; the
            // header carries 2, 3 and then 10.
            string commands = Nmm(Simple("Norton", null, null, Temperature("20,200"), Dep("Creep Constant 1", "", "Dimensionless", "1e-20,2e-20"),
                Dep("Creep Constant 2", "", "Dimensionless", "5,5"), Dep("Creep Constant 3", "", "Dimensionless", "0,0")));

            Assert.Equal("\nTB,CREEP,4,2,3,10\nTBTEMP,20\nTBDATA,1,1e-20,5,0\nTBTEMP,200\nTBDATA,1,2e-20,5,0\n", commands);
        }

        [Fact]
        public void AnisotropicElasticity_GivesTheLowerTriangleOfTheMatrix()
        {
            // Column D(j+1) holds 10·i + j + 1 for rows i = 1..6, so every entry reads as its row
            // digit followed by its column digit (row 3, column 2 is 32).
            var columns = new string[6];
            for (int j = 0; j < 6; j++)
                columns[j] = Dep("D" + (j + 1), "MPa", "Stress", string.Join(",", Enumerable.Range(1, 6).Select(i => 10 * i + j + 1)));

            string commands = Nmm(Simple("Elasticity", "Anisotropic", null, columns));

            // Only the lower triangle is written, column by column (11..61, then 22..62, then
            // 33..63, and so on), which gives 21 values, six per TBDATA line.
            Assert.Equal("\nTB,ELASTIC,4,,21,AELS\n\nTBDATA,1,11,21,31,41,51,61\nTBDATA,7,22,32,42,52,62,33\n" +
                         "TBDATA,13,43,53,63,44,54,64\nTBDATA,19,55,65,66\n", commands);
        }

        [Fact]
        public void Elasticity_VaryingWithAUserFieldVariable_GivesTBFIELDAndTBIN()
        {
            // Bounds left to the program come from the table (in F), already in the unit system.
            string commands = Nmm(Property("Elasticity", "Isotropic", null, "{}", Table(null, "{\"Field Variable Compatible\":\"\"}",
                Var("Humidity", "", "Dimensionless", false, "0,50,0,50", "{\"Field Variable\":\"UF01\",\"Default Data\":\"0\",\"Lower Limit\":\"0\",\"Upper Limit\":\"100\"}"),
                Var("Temperature", "F", "Temperature", false, "68,68,212,212",
                    "{\"Field Variable\":\"Temperature\",\"Lower Limit\":\"Program Controlled\",\"Upper Limit\":\"Program Controlled\"}"),
                Dep("Young's Modulus", "GPa", "Stress", "200,180,190,170"), Dep("Poisson's Ratio", "", "Poisson's Ratio", "0.3,0.3,0.31,0.31"),
                Var("Interpolation Options", "", "Dimensionless", false, "", "{\"AlgorithmType\":\"Linear Multivariate\"}"))));

            // Data points are emitted ordered by humidity, then by temperature: (0,20), (0,100),
            // (50,20), (50,100). The table rows were listed in a different order. 200 GPa becomes
            // 200000 MPa.
            Assert.Equal("\nTB,ELASTIC,4,,,ISOT\n" +
                         "TBFIELD,UF01,0 ! Humidity\nTBFIELD,TEMP,20 ! Temperature\nTBDATA,1,200000,0.3\n" +
                         "TBFIELD,UF01,0 ! Humidity\nTBFIELD,TEMP,100 ! Temperature\nTBDATA,1,190000,0.31\n" +
                         "TBFIELD,UF01,50 ! Humidity\nTBFIELD,TEMP,20 ! Temperature\nTBDATA,1,180000,0.3\n" +
                         "TBFIELD,UF01,50 ! Humidity\nTBFIELD,TEMP,100 ! Temperature\nTBDATA,1,170000,0.31\n" +
                         "TBIN,ALGO,LMUL\nTBIN,DEFA,UF01,0\nTBIN,BNDS,UF01,0,100\nTBIN,BNDS,Temperature,20,100\n", commands);
        }

        [Fact]
        public void BHCurve_InAnElectromagneticAnalysis_GivesTBPTWithoutTheZeroRow()
        {
            // No unit system is passed here, so the SI values stay as given.
            string commands = Commands(Material(Simple("B-H Curve", null, null,
                Var("Magnetic Field Intensity", "A m^-1", "Magnetic Field Intensity", false, "0,100,1000"),
                Dep("Magnetic Flux Density", "T", "Magnetic Flux Density", "0,0.8,1.5"))), id: 2, analysisType: ATEmag, physicsType: ATElectromagnetic);

            // The (0,0) row is not written, and the header counts the two remaining points.
            Assert.Equal("\nTB,BH,2,,2\nTBPT,,100,0.8\nTBPT,,1000,1.5\n", commands);
        }

        [Fact]
        public void DemagnetizationCurve_WithNonlinearEffectsOn_GivesTBPTAndCoerciveForce()
        {
            // The curve's H values run from -900000 to 0, so the coercive force is 900000.
            string commands = Commands(Material(Simple("Demagnetization B-H Curve", null, null,
                Var("Magnetic Field Intensity", "A m^-1", "Magnetic Field Intensity", false, "-900000,-450000,0"),
                Dep("Magnetic Flux Density", "T", "Magnetic Flux Density", "0,0.6,1.2"))), id: 7, analysisType: ATEmag, physicsType: ATElectromagnetic);

            // Each H is shifted by the coercive force: -900000 becomes 0 and -450000 becomes
            // 450000. The curve then ends with MP,MGXX carrying 900000.
            Assert.Equal("\nTB,BH,7,,3\nTBPT,,0,0\nTBPT,,450000,0.6\nTBPT,,900000,1.2\nMP,MGXX,7,900000\n", commands);
        }

        [Fact]
        public void StressLimitsWithTsaiWuConstants_GiveOneFCLIBlock()
        {
            // Stress limits and Tsai-Wu constants are two properties, but they share one TB,FCLI
            // block.
            string limits = Simple("Stress Limits", "Orthotropic", null, Temperature("20"),
                Dep("Tensile X direction", "MPa", "Stress", "1000"), Dep("Compressive X direction", "MPa", "Stress", "-800"),
                Dep("Shear XZ", "MPa", "Stress", "70"));
            string tsaiWu = Simple("Tsai-Wu Constants", null, null, Temperature("20"), Dep("Coupling Coefficient XY", "", "Dimensionless", "-1"));

            // Each value lands at a fixed TBDATA position: tensile X at 1, compressive X at 2,
            // shear XZ at 9 and the XY coupling at 10.
            Assert.Equal("\nTB,FCLI,4,1,20,1\nTBDATA,1,1000\nTBDATA,2,-800\nTBDATA,9,70\nTBDATA,10,-1\n", Nmm(limits, tsaiWu));
        }

        [Fact]
        public void DamageInitiationCriteria_GiveOneFieldPerCriterionSixToATBDATALine()
        {
            // Seven criteria give seven fields. "Maximum Stress" appears twice and is written as 2
            // both times.
            string[] options = { "Maximum Strain", "Maximum Stress", "Puck", "Hashin", "LaRc03", "LaRc04", "Maximum Stress" };
            string commands = Nmm(Simple("Damage Initiation Criteria", null, null, options.Select((o, i) =>
                Dep("Criterion " + i, "", "Dimensionless", "0", "{\"Failure Criteria Option\":\"" + o + "\"}")).ToArray()));

            // The options map to 1 (Maximum Strain), 2 (Maximum Stress), 3 (Puck), 4 (Hashin), 5
            // (LaRc03) and 6 (LaRc04), and the fields run six to a line.
            Assert.Equal("\nTB,DMGI,4,0,4,FCRT\nTBDATA,1,1,2,3,4,5,6\nTBDATA,7,2\n", commands);
        }

        [Fact]
        public void GasketModel_GivesCompressionAndTransverseShearTables()
        {
            // All three tables carry the same Data Set, which ties them to one gasket model.
            string set1 = "{\"Data Set\":\"1\"}";
            string commands = Nmm(Property("Gasket Model", null, null, "{}",
                Table("Temperature", set1, Temperature("20")),
                Table("Compression", set1, Var("Closure", "m", "Length", false, "0.0002,0,0.0001"), Dep("Pressure", "MPa", "Stress", "40,0,10")),
                Table("Transverse Shear", set1, Dep("Transverse Shear XY", "MPa", "Stress", "5"), Dep("Transverse Shear XZ", "MPa", "Stress", "6"))));

            // Closure in m becomes mm (0.0002 becomes 0.2) and the points are sorted by closure,
            // so (0.2,40) comes last.
            Assert.Equal("! Gasket properties\nTB,GASKET,4,1,3,COMP       ! compression curve \nTBTEMP,20\n" +
                         "TBPT,,0,0\nTBPT,,0.1,10\nTBPT,,0.2,40\n" +
                         "TB,GASKET,4,1,2,TSS        ! transverse shear stiffness\nTBTEMP,20\nTBDATA,1,5,6        ! - tssx, tssy\n", commands);

            // an initial gap, alone or with a maximum tension stress, under a culture whose decimal separator is a comma
            string gap = Property("Gasket Model", null, null, "{}", Table("Temperature", set1, Temperature("20")));
            // The gasketGap argument adds a PARA block with the initial gap ahead of the other
            // tables. The value is written as 0.05 even under a comma culture.
            Assert.StartsWith("! Gasket properties\nTB,GASKET,4,1,,PARA        ! general parameters\nTBDATA,1,0.05        ! - initial gap\n",
                UnderCommaCulture(() => Commands(Material(gap), id: 4, unitSystem: "DS_SOLV_NMM", gasketGap: 0.05)));
            string tension = Property("Gasket Model", null, null, "{}", Table("Temperature", set1, Temperature("20")),
                Table("Gasket Parameters", set1, Dep("Maximum Tension Stress", "MPa", "Stress", "1.5")));
            // With a maximum tension stress the second field stays empty and the stress goes
            // third, after the gap.
            Assert.Contains("TBTEMP,20\nTBDATA,1,0.05,,1.5        ! - intial gap, maximum tension stress\n",
                UnderCommaCulture(() => Commands(Material(tension), id: 4, unitSystem: "DS_SOLV_NMM", gasketGap: 0.05)));
        }

        [Fact]
        public void UserMaterial_GivesTBUSERWithItsConstantsPerTemperature()
        {
            // The same UserMat JSON is set on both the property and its table.
            string user = "{\"UserMat\":\"USER\"}";
            string commands = Nmm(Property("User Parameters", null, null, user, Table("Model Coefficients", user, Temperature("20,100"),
                Dep("Param1", "", "Dimensionless", "1.5,2.5", "{\"UserMat Constant\":\"1\"}"),
                Dep("Param2", "", "Dimensionless", "3,4", "{\"UserMat Constant\":\"2\"}"))));

            // The header counts 2 temperatures and 2 constants. Each TBDATA lists the constants in
            // their UserMat Constant order for one temperature, and START/END comment lines wrap
            // the block.
            Assert.Equal("! Start User Defined Material Model\nTB,USER,4,2,2\nTBTEMP,20\nTBDATA,1,1.5,3\nTBTEMP,100\nTBDATA,1,2.5,4\n" +
                         "! End User Defined Material Model\n", commands);

            // constants 2, 8 and 14: empty fields fill the gaps, six to a TBDATA line
            commands = Nmm(Property("User Parameters", null, null, user, Table("Model Coefficients", user, Temperature("20"),
                Dep("Param2", "", "Dimensionless", "2.5", "{\"UserMat Constant\":\"2\"}"),
                Dep("Param8", "", "Dimensionless", "8.5", "{\"UserMat Constant\":\"8\"}"),
                Dep("Param14", "", "Dimensionless", "14.5", "{\"UserMat Constant\":\"14\"}"))));
            // Constants 2, 8 and 14 land at positions 2, 8 and 14. The unused positions are
            // written as empty fields, so each line starts at 1, 7 or 13.
            Assert.Contains("TBDATA,1,,2.5,,,,\nTBDATA,7,,8.5,,,,\nTBDATA,13,,14.5\n", commands);
        }

        [Fact]
        public void AcousticAnalysis_WritesDensityAndSpeedOfSoundThroughTheAcousticFactory()
        {
            // Acoustic physics writes a constant property as one MP line that ends with a tab and
            // the unit as a comment.
            string commands = Commands(Material(Simple("Density", null, null, Dep("Density", "kg m^-3", "Density", "1.2")),
                Simple("Speed of Sound", null, null, Dep("Speed of Sound", "m s^-1", "Velocity", "343"))), id: 2, analysisType: ATHarmonic, physicsType: ATAcoustic);

            Assert.Equal("MP,DENS,2,1.2,\t! kg m^-3\nMP,SONC,2,343,\t! m s^-1\n", commands);

            // varying with frequency, under a culture whose decimal separator is a comma
            string frequency = Var("Frequency", "Hz", "Frequency", false, "10.5,100.5", "{\"Field Variable\":\"Frequency\"}");
            commands = UnderCommaCulture(() => Commands(Material(Simple("Density", null, null, frequency, Dep("Density", "kg m^-3", "Density", "1.25,1.5"))),
                id: 2, analysisType: ATHarmonic, physicsType: ATAcoustic));
            // When density varies with frequency, a TB,AFDM table is written instead. Each
            // TBFIELD,FREQ is followed by two TBDATA lines padded with space fields, and 10.5
            // keeps its period under the comma culture.
            Assert.Equal("TB,AFDM,2, , ,MAT\nTBFIELD,FREQ,10.5\nTBDATA,1,1.25, , , , , \nTBDATA,7, \n" +
                         "TBFIELD,FREQ,100.5\nTBDATA,1,1.5, , , , , \nTBDATA,7, \n", commands);

            // in a modal acoustic analysis, at the frequency's default; one that is no number counts as none (the upper end)
            frequency = Var("Frequency", "Hz", "Frequency", false, "10,100", "{\"Field Variable\":\"Frequency\",\"Default Data\":\"n/a\"}");
            // No id is passed, and the expected output shows material 1.
            commands = Commands(Material(Simple("Density", null, null, frequency, Dep("Density", "kg m^-3", "Density", "1000,2000"))),
                analysisType: ATModal, physicsType: ATAcoustic);
            // The default "n/a" is not a number, so the upper end, 100 Hz, is used and only its
            // density, 2000, is written as an MP line.
            Assert.Equal("MP,DENS,1,2000\n", commands);
        }

        [Fact]
        public void MohrCoulomb_GivesItsFailurePlaneWithAnglesInDegrees()
        {
            // The angles are given in mixed units: two in radian and one in degree.
            string commands = Nmm(Property("Mohr-Coulomb", null, null, "{}", Table("Failure Plane", "{}", Temperature("20"),
                Dep("Inner Friction Angle", "radian", "Angle", "0.5"), Dep("Initial Cohesion", "MPa", "Stress", "2"),
                Dep("Dilatancy Angle", "degree", "Angle", "10"), Dep("Residual Inner Friction Angle", "radian", "Angle", "0.4"),
                Dep("Residual Cohesion", "MPa", "Stress", "1"))));

            // Radian angles are written in degrees: 0.5·180/π = 28.6479… and 0.4·180/π = 22.9183….
            // The 10-degree angle and the MPa cohesions pass through unchanged.
            Assert.Equal("\nTB,MC,4,1,,FPLANE\nTBTEMP,20\nTBDATA,1,28.64788975654116,2,10,22.91831180523293,1\n", commands);
        }

        [Fact]
        public void CohesiveZoneDebonding_InTangentialMode_WritesZeroForTheNormalVariables()
        {
            // The table JSON sets the debonding mode and the slip-under-compression option that
            // the output depends on.
            string commands = Nmm(Property("Separation-Distance based Debonding", null, null, "{}",
                Table(null, "{\"Debonding Interface Mode\":\"Tangential Slip\",\"Tangential Slip Under Normal Compression\":\"Yes\"}",
                    Temperature("20"), Dep("Maximum Normal Contact Stress", "MPa", "Stress", "50"),
                    Dep("Contact Gap at the Completion of Debonding", "mm", "Length", "0.1"), Dep("Maximum Equivalent Tangential Contact Stress", "MPa", "Stress", "40"),
                    Dep("Tangential Slip at the Completion of Debonding", "m", "Length", "0.0002"), Dep("Artificial Damping Coefficient", "s", "Time", "0.01"))));

            // In tangential-slip mode the normal stress (50) and the gap (0.1 mm) are written as
            // 0. The slip of 0.0002 m becomes 0.2 mm, and the last field is 1 because slip under
            // normal compression is "Yes".
            Assert.Equal("\nTB,CZM,4,1,,CBDD\nTBTEMP,20\nTBDATA,1,0,0,40,0.2,0.01,1\n", commands);
        }

        [Fact]
        public void PronySeriesAndShiftFunction_GivePRONYAndSHIFT()
        {
            // The Prony table is written as raw JSON so that its definition method, Shear
            // Relaxation, is set.
            string prony = Property("Prony", null, null, "{}", "{\"TypeName\":\"Prony\",\"DefinitionMethod\":\"Shear Relaxation\",\"Variables\":[" +
                string.Join(",", Var("Index i", "", "Dimensionless", false, "1,2"), Dep("Relative Moduli(i)", "", "Dimensionless", "0.3,0.2"),
                    Dep("Relaxation Time(i)", "s", "Time", "1,10")) + "]}");
            string shift = Simple("Shift Function", null, "William-Landel-Ferry", Dep("Reference Temperature", "C", "Temperature", "100"),
                Dep("WLF Constant 1", "", "Dimensionless", "17.4"), Dep("WLF Constant 2", "C", "Temperature", "51.6"));

            // The series writes each modulus next to its relaxation time (0.3,1 and then 0.2,10),
            // with the term count 2 in the header. WLF writes its three constants as given.
            Assert.Equal("\nTB,PRONY,4,1,2,SHEAR\nTBDATA,1,0.3,1,0.2,10\n\nTB,SHIFT,4,1,3,WLF\nTBDATA,1,100,17.4,51.6\n", Nmm(prony, shift));
        }

        [Fact]
        public void DamageEvolution_GivesDMGEForTheActiveTable()
        {
            // The Active Table setting chooses which data is written; here it is the four
            // stiffness reductions.
            string commands = Nmm(Property("Damage Evolution Law", null, null, "{}", Table(null, "{\"Active Table\":\"Material Property Degradation\"}",
                Dep("Tensile Fiber Stiffness Reduction", "", "Dimensionless", "0.9"), Dep("Compressive Fiber Stiffness Reduction", "", "Dimensionless", "0.8"),
                Dep("Tensile Matrix Stiffness Reduction", "", "Dimensionless", "0.7"), Dep("Compressive Matrix Stiffness Reduction", "", "Dimensionless", "0.6"))));

            // The four reductions go in order on one TBDATA line, under the MPDG label that the
            // active table selects.
            Assert.Equal("\nTB,DMGE,4,0,4,MPDG\nTBDATA,1,0.9,0.8,0.7,0.6\n", commands);
        }
    }
}
