/*
 * Turns engineering-data material properties into solver command text. For each property type it
 * picks a command keyword and an option string, lists the variable layout, maps variable names to
 * property labels, and writes MPTEMP/MPDATA or MP lines. The writers emit MATERIAL_ID_TOKEN
 * instead of a material number, and GetMatIDDependentCmdRep later puts the real ID in its place,
 * so one text can serve any material. For data that depends on field variables, PopulateGIL runs
 * first: it uses FindFieldVariables to load the varying independents and all dependents into an
 * interpolation library instance, and it widens a caller-owned set of unique field values.
 * WriteProperMPCommandForFieldVariableDependentData then reads that set to choose between a
 * temperature table and a single interpolated MP value. Every method is static and every field is
 * a constant, so no state is shared between calls.
 */
using Ans.GIL.Interop;
using Ans.TabularData;
using Melmedex.Math;
using Melmedex.Core.Units;
using Melmedex.EngineeringData;
using Melmedex.EngineeringData.Core;
using Melmedex.EngineeringData.Material;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Melmedex.SolverManager.Proxies.MELMEDEX.Materials
{
    /// <summary>
    /// Holds only constants and static methods, so nothing needs to be set up first. The string
    /// switches below match exact, case-sensitive display names, so a name that differs by one
    /// character falls through to the empty, default or throwing result of that method.
    /// </summary>
    internal class MELMEDEXMatPropCmdsUtils
    {
        #region Fields
        /// <summary>
        /// Differs from DATUM_DEFAULT_VALUE only past the sixth significant digit (7.888609...
        /// against 7.88861). That gap is far smaller than the 0.01 tolerance IsUndefinedValue
        /// passes to Compare.EqualRelative.
        /// </summary>
        public const double TINY_VAL = 7.888609052210118E-31;
        /// <summary>
        /// Placeholder that the MP and MPDATA writers put where the material number belongs.
        /// GetMatIDDependentCmdRep replaces every occurrence, so the same text must not appear in
        /// command strings for any other purpose.
        /// </summary>
        public const string MATERIAL_ID_TOKEN = "MELMEDEX_MATERIAL_ID";

        #endregion

        /// <summary>
        /// Delegates to Compare.EqualRelative with a tolerance argument of 1e-10. That is much
        /// tighter than the 0.01 that IsUndefinedValue uses for the marker comparison.
        /// </summary>
        public static bool DBL_Equal(double d1, double d2)
        {
            return Compare.EqualRelative(d1, d2, 1e-10);
        }

        /// <summary>
        /// Compares a value against DATUM_DEFAULT_VALUE with the loose tolerance 0.01. Ordinary
        /// physical values lie many orders of magnitude away from 7.88861E-31, so the looseness
        /// only widens the band around that marker.
        /// </summary>
        public static bool IsUndefinedValue(double value)
        {
            return Compare.EqualRelative(value, DATUM_DEFAULT_VALUE, 0.01);
        }

        /// <summary>
        /// Maps a property's type name to the solver material command keyword and returns
        /// String.Empty for any unlisted type. Many types share a keyword: every hyperelastic model
        /// gives HYPE, every creep law CREEP, every test-data set EXPE. The keyword alone therefore
        /// does not identify the model, and GetOptLabel supplies the distinguishing option text for
        /// the same property.
        /// </summary>
        public static string GetMaterialPropertyLabel(IMaterialProperty matProperty)
        {
            string label = String.Empty;
            switch (matProperty.TypeName)
            {
                case "Elasticity":
                    // Elasticity gets a keyword only for these three behaviors; any other behavior
                    // leaves the label empty.
                    if ((matProperty.Behavior == "Isotropic") || (matProperty.Behavior == "Orthotropic") || (matProperty.Behavior == "Anisotropic"))
                        label = "ELASTIC";
                    break;
                // Multilinear isotropic hardening shares PLAS with multilinear kinematic
                // hardening, and GetOptLabel tells them apart with ,MISO or ,KINH. Any definition
                // method other than the two listed leaves the label empty.
                case "Isotropic Hardening":
                    switch (matProperty.DefinitionMethod)
                    {
                        case "Bilinear":
                            label = "BISO";
                            break;
                        case "Multilinear":
                            label = "PLAS";
                            break;
                    }
                    break;
                // Kinematic hardening adds a Chaboche case to the bilinear and multilinear cases
                // that isotropic hardening has; Chaboche is the only one of the three that
                // GetVariableLayout sizes from the data itself.
                case "Kinematic Hardening":
                    switch (matProperty.DefinitionMethod)
                    {
                        case "Bilinear":
                            label = "BKIN";
                            break;
                        case "Multilinear":
                            label = "PLAS";
                            break;
                        case "Chaboche":
                            label = "CHABOCHE";
                            break;
                    }
                    break;
                case "Density":
                    label = "DENS";
                    break;
                case "Constant Damping Coefficient":
                    label = "DMPR";
                    break;
                // The damping factor cases match the full display names, including the Greek
                // letter in parentheses, so these exact characters must be kept.
                case "Damping Factor (β)":
                    label = "BETD";
                    break;
                case "Damping Factor (α)":
                    label = "ALPD";
                    break;
                case "Anand Viscoplasticity":
                    label = "RATE";
                    break;
                // The demagnetization curve shares the BH keyword with the ordinary curve, but
                // IsBHCurveWithZeroInitVals only inspects the type named exactly B-H Curve.
                case "Demagnetization B-H Curve":
                case "B-H Curve":
                    label = "BH";
                    break;
                // Every hyperelastic strain-energy model lands on the same keyword; GetOptLabel
                // encodes the model and its order, so a 2nd order Yeoh property gives HYPE with
                // option 2,YEOH.
                case "Mooney-Rivlin":
                case "Neo-Hookean":
                case "Polynomial":
                case "Yeoh":
                case "Ogden":
                case "Arruda-Boyce":
                case "Gent":
                case "Blatz-Ko":
                case "Response Function":
                case "Ogden Foam":
                case "Extended Tube":
                    label = "HYPE";
                    break;
                case "Mullins Effect":
                    label = "CDM";
                    break;
                case "Gasket Model":
                    label = "GASKET";
                    break;
                case "Gurson Model":
                    label = "GURSON";
                    break;
                // All thirteen creep laws share one keyword; GetOptLabel pairs each with a count
                // and a law number from 1 to 13, so Norton gives CREEP with option 3,10.
                case "Strain Hardening":
                case "Time Hardening":
                case "Generalized Exponential":
                case "Generalized Graham":
                case "Generalized Blackburn":
                case "Modified Time Hardening":
                case "Modified Strain Hardening":
                case "Generalized Garofalo":
                case "Exponential Form":
                case "Norton":
                case "Combined Time Hardening":
                case "Rational Polynomial":
                case "Generalized Time Hardening":
                    label = "CREEP";
                    break;
                // Every test-data kind shares EXPE; the option from GetOptLabel names the kind,
                // for example ,UNIAXIAL or ,VOLUME.
                case "Uniaxial Test Data":
                case "Biaxial Test Data":
                case "Shear Test Data":
                case "Volumetric Test Data":
                case "Simple Shear Test Data":
                case "Uniaxial Tension Test Data":
                case "Uniaxial Compression Test Data":
                    label = "EXPE";
                    break;
                case "Prony":
                    label = "PRONY";
                    break;
                case "Shift Function":
                    label = "SHIFT";
                    break;
                // Stress Limits and the three criteria constant sets get option 20,1 from
                // GetOptLabel, while Strain Limits gets 9,2, so the count differs even though the
                // keyword is shared.
                case "Stress Limits":
                case "Strain Limits":
                case "Tsai-Wu Constants":
                case "Puck Constants":
                case "LaRc03/04 Constants":
                    // all integrated into Fracture Criteria of Composites command
                    label = "FCLI";
                    break;
                case "Superelasticity":
                case "Shape Memory Effect":
                    label = "SMA";
                    break;
                // The anisotropic hyperelastic parts (potential, two direction vectors and
                // volumetric potential) share one keyword, and each gets its own option such as
                // 3,AVEC.
                case "Exponential Strain Energy Potential":
                case "Vector A":
                case "Vector B":
                case "Volumetric Potential":
                    label = "AHYPER";
                    break;
                case "Damage Initiation Criteria":
                    label = "DMGI";
                    break;
                case "Damage Evolution Law":
                    label = "DMGE";
                    break;
                // The interface delamination and debonding models share CZM; the option from
                // GetOptLabel (,EXPO, ,BILI, ,CBDD, ,CBDE) picks the model.
                case "Exponential for Interface Delamination":
                case "Bilinear for Interface Delamination":
                case "Separation-Distance based Debonding":
                case "Fracture-Energies based Debonding":
                    label = "CZM";
                    break;
                // The five fracture criteria share CGCR, and each criterion's option names it, for
                // example ,BK for B-K.
                case "Linear Fracture Criterion":
                case "Bilinear Fracture Criterion":
                case "B-K Fracture Criterion":
                case "Modified B-K Fracture Criterion":
                case "Power Law Fracture Criterion":
                    label = "CGCR";
                    break;
                case "Porous Elasticity":
                    label = "PELAS";
                    break;
                case "Cam-Clay":
                    label = "SOIL";
                    break;
                case "Mohr-Coulomb":
                    label = "MC";
                    break;
                // Drucker-Prager and Menetrey-Willam share CONCRETE. For these and the other
                // geomechanics models, the option comes from the individual data table's TypeName,
                // not from the property.
                case "Drucker-Prager":
                case "Menetrey-Willam":
                    label = "CONCRETE";
                    break;
                case "Jointed Rock":
                    label = "JROCK";
                    break;
                case "Complex Density and Velocity":
                case "Delany-Bazley":
                case "Johnson-Champoux-Allard":
                case "Miki":
                case "Complex Impedance and Propagating-Constant":
                    //this property uses multipoint through another mechanism and we manually add
                    //mp commands for them later, just create a placeholder mp property for now
                    label = "PERF";
                    break;
            }
            // Returns String.Empty for every unmatched type instead of throwing, unlike
            // GetResidualCode.
            return label;
        }

        /// <summary>
        /// Converts a coupling choice to its integer code, 0 to 3 in the order listed. Any other
        /// string, null included, matches no case and reaches the throw because the switch has no
        /// default.
        /// </summary>
        public static int GetResidualCode(string residual)
        {
            switch (residual)
            {
                case "No Coupling": return 0;
                case "Reduce Joint Surfaces to Residuals on Joint Yielding": return 1;
                case "Reduce Base Surfaces to Residuals on Base Yielding": return 2;
                case "Reduce All Surfaces to Residuals on Either Joint or Base Yielding": return 3;
            }
            throw new ArgumentException("Invalid coupling string");
        }

        /// <summary>
        /// Builds the option text that follows the command keyword. It is usually a count and a
        /// subtype joined by a comma, or a leading comma when there is no count. The input that
        /// decides the case varies: most cases use the data's DefinitionMethod, Elasticity uses the
        /// property's Behavior, and Gurson and the geomechanics models use the data's TypeName.
        /// Damage Evolution Law reads the Active Table qualifier. An unknown order of a counted
        /// hyperelastic model throws NotImplementedException, while an unknown property type falls
        /// to the default and returns an empty string.
        /// </summary>
        public static string GetOptLabel(IMaterialProperty matProperty, IMaterialPropertyData matPropertyData)
        {
            string label = String.Empty;
            switch (matProperty.TypeName)
            {
                case "Mooney-Rivlin":
                    // The leading number is the parameter count taken from the definition name, so
                    // 5 Parameter gives 5,MOON. It matches the number of C constants that
                    // GetVariableLayout lists for the same definition.
                    switch (matPropertyData.DefinitionMethod)
                    {
                        case "2 Parameter":
                            label = "2,MOON";
                            break;
                        case "3 Parameter":
                            label = "3,MOON";
                            break;
                        case "5 Parameter":
                            label = "5,MOON";
                            break;
                        case "9 Parameter":
                            label = "9,MOON";
                            break;
                        default:
                            throw new NotImplementedException();
                    }
                    break;
                case "Neo-Hookean":
                    // Single-form models such as this one have a fixed option and do not look at
                    // the definition method at all.
                    label = "1,NEO ";
                    break;
                case "Polynomial":
                    // The order becomes the leading count, so 3rd Order gives 3,POLY. Any other
                    // definition throws rather than returning an empty option.
                    switch (matPropertyData.DefinitionMethod)
                    {
                        case "1st Order":
                            label = "1,POLY";
                            break;
                        case "2nd Order":
                            label = "2,POLY";
                            break;
                        case "3rd Order":
                            label = "3,POLY";
                            break;
                        default:
                            throw new NotImplementedException();
                    }
                    break;
                case "Yeoh":
                    // Yeoh follows the same order-to-count pattern as Polynomial, and also throws
                    // on an unlisted order.
                    switch (matPropertyData.DefinitionMethod)
                    {
                        case "1st Order":
                            label = "1,YEOH";
                            break;
                        case "2nd Order":
                            label = "2,YEOH";
                            break;
                        case "3rd Order":
                            label = "3,YEOH";
                            break;
                        default:
                            throw new NotImplementedException();
                    }
                    break;
                case "Ogden":
                    // Ogden options count orders, and GetVariableLayout gives each order its own
                    // MU and A pair, so 2nd Order gives 2,OGDEN with MU1, A1, MU2 and A2.
                    switch (matPropertyData.DefinitionMethod)
                    {
                        case "1st Order":
                            label = "1,OGDEN";
                            break;
                        case "2nd Order":
                            label = "2,OGDEN";
                            break;
                        case "3rd Order":
                            label = "3,OGDEN";
                            break;
                        default:
                            throw new NotImplementedException();
                    }
                    break;
                case "Arruda-Boyce":
                    label = "1,BOYCE";
                    break;
                case "Gent":
                    label = "1,GENT";
                    break;
                case "Blatz-Ko":
                    label = "1,BLATZ";
                    break;
                case "Response Function":
                    label = ",RESPONSE";
                    break;
                case "Ogden Foam":
                    switch (matPropertyData.DefinitionMethod)
                    {
                        case "1st Order":
                            label = "1,FOAM";
                            break;
                        case "2nd Order":
                            label = "2,FOAM";
                            break;
                        case "3rd Order":
                            label = "3,FOAM";
                            break;
                        default:
                            throw new NotImplementedException();
                    }
                    break;
                case "Extended Tube":
                    label = "5,ETUBE";
                    break;
                case "Mullins Effect":
                    label = "3,PSE2";
                    break;
                case "Isotropic Hardening":
                    // Only multilinear hardening gets an option here. Bilinear and Chaboche return
                    // an empty option, even though GetMaterialPropertyLabel gives them BISO, BKIN
                    // or CHABOCHE.
                    if (matPropertyData.DefinitionMethod == "Multilinear")
                        label = ",MISO";
                    break;
                case "Kinematic Hardening":
                    if (matPropertyData.DefinitionMethod == "Multilinear")
                        label = ",KINH";
                    break;
                case "Anand Viscoplasticity":
                    label = "9,ANAND";
                    break;
                case "Strain Hardening":
                    // Creep options pair a constant count with the law number. For most laws the
                    // count equals the second argument of the first CREEP_CONSTANTS call in
                    // GetVariableLayout; Generalized Graham, for example, has 8 in both places.
                    label = "4,1";
                    break;
                case "Time Hardening":
                    label = "4,2";
                    break;
                case "Generalized Exponential":
                    label = "5,3";
                    break;
                case "Generalized Graham":
                    label = "8,4";
                    break;
                case "Generalized Blackburn":
                    label = "7,5";
                    break;
                case "Modified Time Hardening":
                    label = "4,6";
                    break;
                case "Modified Strain Hardening":
                    label = "4,7";
                    break;
                case "Generalized Garofalo":
                    label = "4,8";
                    break;
                case "Exponential Form":
                    label = "3,9";
                    break;
                case "Norton":
                    label = "3,10";
                    break;
                case "Combined Time Hardening":
                    label = "7,11";
                    break;
                case "Rational Polynomial":
                    // Rational Polynomial declares 12 here. Its layout in GetVariableLayout is
                    // built from two CREEP_CONSTANTS ranges with two dummy entries between them.
                    label = "12,12";
                    break;
                case "Generalized Time Hardening":
                    label = "6,13";
                    break;
                case "Uniaxial Test Data":
                    // Each test-data kind becomes its own option after an empty count slot; the
                    // keyword for all of them is EXPE.
                    label = ",UNIAXIAL";
                    break;
                case "Biaxial Test Data":
                    label = ",BIAXIAL";
                    break;
                case "Shear Test Data":
                    label = ",SHEAR";
                    break;
                case "Volumetric Test Data":
                    label = ",VOLUME";
                    break;
                case "Simple Shear Test Data":
                    label = ",SSHEAR";
                    break;
                case "Uniaxial Tension Test Data":
                    label = ",UNITENSION";
                    break;
                case "Uniaxial Compression Test Data":
                    label = ",UNICOMPRESSION";
                    break;
                case "Prony":
                    // add properties opt value based on number of Prony terms
                    IMaterialPropertyData prony = matPropertyData;
                    // The count is the number of rows in the first group of the table sorted on
                    // Temperature. A table with three terms at each of two temperatures therefore
                    // gives 3, and with Shear Relaxation the option becomes 3,SHEAR.
                    var tempSortedTable = prony.GetSortedRowSet("Temperature");
                    var uniqueSet = tempSortedTable.UniqueSet;
                    var firstTempSubTable = uniqueSet.Get(0);
                    int rowCount = firstTempSubTable.Count;
                    label = rowCount.ToString();

                    //if shear is the option then append ",SHEAR"
                    if (prony.DefinitionMethod == "Shear Relaxation")
                        label += ",SHEAR";
                    else
                      label += ",BULK";
                    break;
                case "Shift Function":
                    // A definition that matches neither test falls to ,FICT. This is the same case
                    // that GetVariableLayout expands table by table.
                    if (matPropertyData.DefinitionMethod == "Tool-Narayanaswamy")
                        label = "2,TN";
                    else
                        if (matProperty.DefinitionMethod == "William-Landel-Ferry")
                        label = "3,WLF";
                    else
                        label = ",FICT";
                    break;
                case "Stress Limits":
                    // Stress Limits and the three criteria constant sets all share 20,1. Strain
                    // Limits uses 9,2, and its 9 matches the nine non-temperature entries
                    // GetVariableLayout lists for it.
                    label = "20,1";
                    break;
                case "Strain Limits":
                    label = "9,2";
                    break;
                case "Tsai-Wu Constants":
                    label = "20,1";
                    break;
                case "Puck Constants":
                    label = "20,1";
                    break;
                case "LaRc03/04 Constants":
                    label = "20,1";
                    break;
                case "Superelasticity":
                    label = ",SUPE";
                    break;
                case "Shape Memory Effect":
                    label = ",MEFF";
                    break;
                case "Exponential Strain Energy Potential":
                    label = "10,EXPO";
                    break;
                case "Vector A":
                    label = "3,AVEC";
                    break;
                case "Vector B":
                    label = "3,BVEC";
                    break;
                case "Volumetric Potential":
                    label = "1,PVOL";
                    break;
                case "Damage Initiation Criteria":
                    label = "4,FCRT";
                    break;
                case "Damage Evolution Law":
                    // The Active Table qualifier chooses between the degradation and continuum
                    // damage options; any other qualification leaves the option empty.
                    switch (matPropertyData.GetQualifierByName("Active Table").Qualification)
                    {
                        case "Material Property Degradation":
                            label = "4,MPDG";
                            break;
                        case "Continuum Damage Mechanics":
                            label = "8,CDM";
                            break;
                    }
                    break;
                case "Exponential for Interface Delamination":
                    label = ",EXPO";
                    break;
                case "Bilinear for Interface Delamination":
                    label = ",BILI";
                    break;
                case "Separation-Distance based Debonding":
                    label = ",CBDD";
                    break;
                case "Fracture-Energies based Debonding":
                    label = ",CBDE";
                    break;
                case "Linear Fracture Criterion":
                    label = ",LINEAR";
                    break;
                case "Bilinear Fracture Criterion":
                    label = ",BILINEAR";
                    break;
                case "B-K Fracture Criterion":
                    label = ",BK";
                    break;
                case "Modified B-K Fracture Criterion":
                    label = ",MBK";
                    break;
                case "Power Law Fracture Criterion":
                    label = ",POWERLAW";
                    break;
                case "Elasticity":
                    // Elasticity keys on the property's Behavior, not on the data; a behavior
                    // outside these three leaves the option empty.
                    if (matProperty.Behavior == "Isotropic")
                        label = ",ISOT";
                    else
                        if (matProperty.Behavior == "Anisotropic")
                        label = ",AELS";
                    else
                        if (matProperty.Behavior == "Orthotropic")
                        label = ",OELM";
                    break;
                case "Gurson Model":
                    // Gurson properties carry several data tables, and each table's own TypeName
                    // picks the option. The same property therefore yields a different option for
                    // each table it is called with, and an unlisted table type gives an empty
                    // option.
                    switch (matPropertyData.TypeName)
                    {
                        case "Nucleation Stress Controlled":
                            label = "3,SSNU";
                            break;
                        case "Nucleation Strain Controlled":
                            label = "3,SNNU";
                            break;
                        case "Coalescence":
                            label = "2,COAL";
                            break;
                        case "Yield Function":
                            label = "5,BASE";
                            break;
                    }
                    break;
                case "Porous Elasticity":
                    label = ",POISSON";
                    break;
                case "Cam-Clay":
                    label = ",CAMCLAY";
                    break;
                case "Mohr-Coulomb":
                case "Drucker-Prager":
                case "Menetrey-Willam":
                case "Jointed Rock":
                    // Four geomechanics models share this switch on the data table's TypeName.
                    // Dilatancy and Dilatancy Angle both give ,DILA, and an unlisted table type
                    // leaves the option empty.
                    switch (matPropertyData.TypeName)
                    {
                        case "Yield Surface":
                            label = ",BASE";
                            break;
                        case "Tension Rankine Yield Surface":
                            label = ",RCUT";
                            break;
                        case "Drucker-Prager Base":
                            label = ",DP";
                            break;
                        case "Menetrey-Willam Base":
                            label = ",MW";
                            break;
                        case "Dilatancy":
                        case "Dilatancy Angle":
                            label = ",DILA";
                            break;
                        case "Failure Plane":
                            label = ",FPLANE";
                            break;
                        case "Tension Yield Surface":
                            label = ",FTCUT";
                            break;
                        case "Orientation":
                            label = ",FORIE";
                            break;
                        case "Softening":
                            // Softening reads the Table qualifier. Linear, Exponential and Steel
                            // Reinforcement have their own codes, and every other qualification
                            // falls to ,HSD5, which pairs with the default column list in
                            // GetVariableLayout(IMaterialPropertyData).
                            var table = matPropertyData.GetQualifierByName("Table");
                            switch (table.Qualification)
                            {
                                case "Linear":
                                    label = ",HSD6";
                                    break;
                                case "Exponential":
                                    label = ",HSD2";
                                    break;
                                case "Steel Reinforcement":
                                    label = ",HSD4";
                                    break;
                                default:
                                    label = ",HSD5";
                                    break;
                            }
                            break;
                    }
                    break;
                case "Complex Density and Velocity":
                    // The acoustic porous models each get a fixed option. Their keyword from
                    // GetMaterialPropertyLabel is PERF for all five.
                    label = ",CDV";
                    break;

                case "Delany-Bazley":
                    label = ",DLB";
                    break;

                case "Johnson-Champoux-Allard":
                    label = ",JCA";
                    break;

                case "Miki":
                    label = ",MIKI";
                    break;

                case "Complex Impedance and Propagating-Constant":
                    label = ",ZPRO";
                    break;

                default:
                    // Unlisted property types give an empty option rather than an exception.
                    label = "";
                    break;
            }
            return label;
        }

        /// <summary>
        /// Lists a property's variable names in a fixed order. Unmatched type names, and Elasticity
        /// behaviors other than Isotropic and Orthotropic, return an empty list; only Shift
        /// Function throws on an unknown definition method. Temperature has no fixed slot: it comes
        /// first for the hyperelastic, Chaboche and strength-limit layouts and last for bilinear
        /// and multilinear hardening, creep and Anand.
        /// </summary>
        public static List<string> GetVariableLayout(IMaterialProperty matProperty)
        {
            List<string> varLayout = new List<string>();
            switch (matProperty.TypeName)
            {
                case "Elasticity":
                    switch (matProperty.Behavior)
                    {
                        case "Isotropic":
                            varLayout.Add("Young's Modulus");
                            varLayout.Add("Poisson's Ratio");
                            break;
                        case "Orthotropic":
                            varLayout.Add("Young's Modulus X direction");
                            varLayout.Add("Young's Modulus Y direction");
                            varLayout.Add("Young's Modulus Z direction");
                            varLayout.Add("Shear Modulus XY");
                            varLayout.Add("Shear Modulus YZ");
                            varLayout.Add("Shear Modulus XZ");
                            varLayout.Add("Poisson's Ratio XY");
                            varLayout.Add("Poisson's Ratio YZ");
                            varLayout.Add("Poisson's Ratio XZ");
                            break;
                    }
                    break;
                case "Isotropic Hardening":
                case "Kinematic Hardening":
                    switch (matProperty.DefinitionMethod)
                    {
                        case "Bilinear":
                            varLayout.Add("Yield Strength");
                            varLayout.Add("Tangent Modulus");
                            varLayout.Add("Temperature");
                            break;
                        case "Multilinear":
                            varLayout.Add("Stress");
                            varLayout.Add("Plastic Strain");
                            varLayout.Add("Temperature");
                            break;
                        // The Chaboche layout is sized from the first data table: two fixed
                        // columns, then one C and γ pair per backstress. A table with 6 variables
                        // gives (6 - 2) / 2 = 2 pairs: C1, γ1, C2, γ2. The integer division drops
                        // a leftover odd column.
                        case "Chaboche":
                            varLayout.Add("Temperature");
                            varLayout.Add("Yield Stress");
                            IVariableTable chabocheBackstrain = matProperty.MaterialPropertyDatas.Get(0);
                            //substract one for temperature and subtract again for yield strength
                            int backStrainCount = (chabocheBackstrain.Variables.Count - 2) / 2;
                            for (int i = 0; i < backStrainCount; i++)
                            {
                                // Names are 1-based, so the first pair is C1 and γ1.
                                int varCount = i + 1;
                                varLayout.Add("Material Constant C" + varCount);
                                varLayout.Add("Material Constant γ" + varCount);
                            }
                            break;
                    }
                    break;
                case "Anand Viscoplasticity":
                    varLayout.Add("Initial Deformation Resistance So");
                    varLayout.Add("Activation Energy Q/Universal Gas Constant R");
                    varLayout.Add("Pre-exponential Factor A");
                    varLayout.Add("Multiplier of Stress ξ");
                    varLayout.Add("Strain Rate Sensitivity of Stress m");
                    varLayout.Add("Hardening/Softening Constant ho");
                    varLayout.Add("Coefficient for Deformation Resistance Saturation Ŝ");
                    varLayout.Add("Strain Rate Sensitivity of Saturation (Deformation Resistance) n");
                    varLayout.Add("Strain Rate Sensitivity of Hardening or Softening a");
                    varLayout.Add("Temperature");
                    break;
                case "Mooney-Rivlin":
                    varLayout.Add("Temperature");
                    // Each definition lists as many C constants as its name says, followed by one
                    // D1, so 9 Parameter yields ten entries after Temperature.
                    switch (matProperty.DefinitionMethod)
                    {
                        case "2 Parameter":
                            varLayout.Add("Material Constant C10");
                            varLayout.Add("Material Constant C01");
                            varLayout.Add("Incompressibility Parameter D1");
                            break;
                        case "3 Parameter":
                            varLayout.Add("Material Constant C10");
                            varLayout.Add("Material Constant C01");
                            varLayout.Add("Material Constant C11");
                            varLayout.Add("Incompressibility Parameter D1");
                            break;
                        case "5 Parameter":
                            varLayout.Add("Material Constant C10");
                            varLayout.Add("Material Constant C01");
                            varLayout.Add("Material Constant C20");
                            varLayout.Add("Material Constant C11");
                            varLayout.Add("Material Constant C02");
                            varLayout.Add("Incompressibility Parameter D1");
                            break;
                        case "9 Parameter":
                            varLayout.Add("Material Constant C10");
                            varLayout.Add("Material Constant C01");
                            varLayout.Add("Material Constant C20");
                            varLayout.Add("Material Constant C11");
                            varLayout.Add("Material Constant C02");
                            varLayout.Add("Material Constant C30");
                            varLayout.Add("Material Constant C21");
                            varLayout.Add("Material Constant C12");
                            varLayout.Add("Material Constant C03");
                            varLayout.Add("Incompressibility Parameter D1");
                            break;
                    }
                    break;
                case "Neo-Hookean":
                    varLayout.Add("Temperature");
                    varLayout.Add("Initial Shear Modulus Mu");
                    varLayout.Add("Incompressibility Parameter D1");
                    break;
                case "Arruda-Boyce":
                    varLayout.Add("Temperature");
                    varLayout.Add("Initial Shear Modulus Mu");
                    varLayout.Add("Limiting Network Stretch");
                    varLayout.Add("Incompressibility Parameter D1");
                    break;
                case "Gent":
                    varLayout.Add("Temperature");
                    varLayout.Add("Initial Shear Modulus Mu");
                    varLayout.Add("Limiting Value");
                    varLayout.Add("Incompressibility Parameter D1");
                    break;
                case "Blatz-Ko":
                    varLayout.Add("Temperature");
                    varLayout.Add("Initial Shear Modulus Mu");
                    break;
                case "Response Function":
                    varLayout.Add("Temperature");
                    varLayout.Add("Deformation Limit Cutoff");
                    varLayout.Add("Incompressibility Parameter Di");
                    break;
                case "Extended Tube":
                    varLayout.Add("Temperature");
                    varLayout.Add("Crosslinked Network Modulus");
                    varLayout.Add("Constraint Network Modulus");
                    varLayout.Add("Empirical Parameter");
                    varLayout.Add("Extensibility Parameter");
                    varLayout.Add("Incompressibility Parameter D1");
                    break;
                case "Polynomial":
                    varLayout.Add("Temperature");
                    // Order n adds incompressibility parameters D1 to Dn after the constants. 1st
                    // order has two constants and D1, 2nd order five constants with D1 and D2, 3rd
                    // order nine constants with D1 to D3.
                    switch (matProperty.DefinitionMethod)
                    {
                        case "1st Order":
                            varLayout.Add("Material Constant C10");
                            varLayout.Add("Material Constant C01");
                            varLayout.Add("Incompressibility Parameter D1");
                            break;
                        case "2nd Order":
                            varLayout.Add("Material Constant C10");
                            varLayout.Add("Material Constant C01");
                            varLayout.Add("Material Constant C20");
                            varLayout.Add("Material Constant C11");
                            varLayout.Add("Material Constant C02");
                            varLayout.Add("Incompressibility Parameter D1");
                            varLayout.Add("Incompressibility Parameter D2");
                            break;
                        case "3rd Order":
                            varLayout.Add("Material Constant C10");
                            varLayout.Add("Material Constant C01");
                            varLayout.Add("Material Constant C20");
                            varLayout.Add("Material Constant C11");
                            varLayout.Add("Material Constant C02");
                            varLayout.Add("Material Constant C30");
                            varLayout.Add("Material Constant C21");
                            varLayout.Add("Material Constant C12");
                            varLayout.Add("Material Constant C03");
                            varLayout.Add("Incompressibility Parameter D1");
                            varLayout.Add("Incompressibility Parameter D2");
                            varLayout.Add("Incompressibility Parameter D3");
                            break;
                    }
                    break;
                case "Yeoh":
                    varLayout.Add("Temperature");
                    // Yeoh uses one C constant per order (C10, C20, C30) followed by the same
                    // number of D parameters.
                    switch (matProperty.DefinitionMethod)
                    {
                        case "1st Order":
                            varLayout.Add("Material Constant C10");
                            varLayout.Add("Incompressibility Parameter D1");
                            break;
                        case "2nd Order":
                            varLayout.Add("Material Constant C10");
                            varLayout.Add("Material Constant C20");
                            varLayout.Add("Incompressibility Parameter D1");
                            varLayout.Add("Incompressibility Parameter D2");
                            break;
                        case "3rd Order":
                            varLayout.Add("Material Constant C10");
                            varLayout.Add("Material Constant C20");
                            varLayout.Add("Material Constant C30");
                            varLayout.Add("Incompressibility Parameter D1");
                            varLayout.Add("Incompressibility Parameter D2");
                            varLayout.Add("Incompressibility Parameter D3");
                            break;
                    }
                    break;
                case "Ogden":
                    varLayout.Add("Temperature");
                    // Ogden lists one MU and A pair per order, then one D per order, so 3rd Order
                    // gives six constants and D1 to D3.
                    switch (matProperty.DefinitionMethod)
                    {
                        case "1st Order":
                            varLayout.Add("Material Constant MU1");
                            varLayout.Add("Material Constant A1");
                            varLayout.Add("Incompressibility Parameter D1");
                            break;
                        case "2nd Order":
                            varLayout.Add("Material Constant MU1");
                            varLayout.Add("Material Constant A1");
                            varLayout.Add("Material Constant MU2");
                            varLayout.Add("Material Constant A2");
                            varLayout.Add("Incompressibility Parameter D1");
                            varLayout.Add("Incompressibility Parameter D2");
                            break;
                        case "3rd Order":
                            varLayout.Add("Material Constant MU1");
                            varLayout.Add("Material Constant A1");
                            varLayout.Add("Material Constant MU2");
                            varLayout.Add("Material Constant A2");
                            varLayout.Add("Material Constant MU3");
                            varLayout.Add("Material Constant A3");
                            varLayout.Add("Incompressibility Parameter D1");
                            varLayout.Add("Incompressibility Parameter D2");
                            varLayout.Add("Incompressibility Parameter D3");
                            break;
                    }
                    break;
                case "Ogden Foam":
                    varLayout.Add("Temperature");
                    // Ogden Foam mirrors Ogden but ends with compressibility B terms instead of D
                    // terms.
                    switch (matProperty.DefinitionMethod)
                    {
                        case "1st Order":
                            varLayout.Add("Material Constant MU1");
                            varLayout.Add("Material Constant A1");
                            varLayout.Add("Compressibility Parameter B1");
                            break;
                        case "2nd Order":
                            varLayout.Add("Material Constant MU1");
                            varLayout.Add("Material Constant A1");
                            varLayout.Add("Material Constant MU2");
                            varLayout.Add("Material Constant A2");
                            varLayout.Add("Compressibility Parameter B1");
                            varLayout.Add("Compressibility Parameter B2");
                            break;
                        case "3rd Order":
                            varLayout.Add("Material Constant MU1");
                            varLayout.Add("Material Constant A1");
                            varLayout.Add("Material Constant MU2");
                            varLayout.Add("Material Constant A2");
                            varLayout.Add("Material Constant MU3");
                            varLayout.Add("Material Constant A3");
                            varLayout.Add("Compressibility Parameter B1");
                            varLayout.Add("Compressibility Parameter B2");
                            varLayout.Add("Compressibility Parameter B3");
                            break;
                    }
                    break;
                case "Mullins Effect":
                    varLayout.Add("Temperature");
                    varLayout.Add("Material Constant R");
                    varLayout.Add("Material Constant M");
                    varLayout.Add("Material Constant B");
                    break;
                case "Strain Hardening":
                case "Time Hardening":
                case "Modified Time Hardening":
                case "Modified Strain Hardening":
                case "Generalized Garofalo":
                    // The creep laws list their constants before Temperature, with the ranges
                    // produced by MaterialVariableTypeName.CREEP_CONSTANTS.
                    varLayout.AddRange(MaterialVariableTypeName.CREEP_CONSTANTS(1, 4));
                    varLayout.Add("Temperature");
                    break;
                case "Generalized Exponential":
                    varLayout.AddRange(MaterialVariableTypeName.CREEP_CONSTANTS(1, 5));
                    varLayout.Add("Temperature");
                    break;
                case "Generalized Graham":
                    varLayout.AddRange(MaterialVariableTypeName.CREEP_CONSTANTS(1, 8));
                    varLayout.Add("Temperature");
                    break;
                case "Generalized Blackburn":
                case "Combined Time Hardening":
                    varLayout.AddRange(MaterialVariableTypeName.CREEP_CONSTANTS(1, 7));
                    varLayout.Add("Temperature");
                    break;
                case "Exponential Form":
                case "Norton":
                    varLayout.AddRange(MaterialVariableTypeName.CREEP_CONSTANTS(1, 3));
                    varLayout.Add("Temperature");
                    break;
                case "Rational Polynomial":
                    varLayout.AddRange(MaterialVariableTypeName.CREEP_CONSTANTS(1, 4));
                    // Two DUMMY_VARIABLE_NAME entries sit between the range that starts at 1 and
                    // the range that starts at 7. The second range therefore follows the first
                    // four constants with exactly two placeholder entries between them.
                    varLayout.AddRange(GetDummyVariables(2));
                    varLayout.AddRange(MaterialVariableTypeName.CREEP_CONSTANTS(7, 6));
                    varLayout.Add("Temperature");
                    break;
                case "Generalized Time Hardening":
                    varLayout.AddRange(MaterialVariableTypeName.CREEP_CONSTANTS(1, 6));
                    varLayout.Add("Temperature");
                    break;
                case "Uniaxial Test Data":
                    varLayout.Add("Strain");
                    varLayout.Add("Stress");
                    varLayout.Add("Temperature");
                    break;
                case "Biaxial Test Data":
                    varLayout.Add("Strain");
                    varLayout.Add("Lateral Strain");
                    varLayout.Add("Stress");
                    varLayout.Add("Temperature");
                    break;
                case "Shear Test Data":
                    varLayout.Add("Strain");
                    varLayout.Add("Lateral Strain");
                    varLayout.Add("Stress");
                    varLayout.Add("Temperature");
                    break;
                case "Volumetric Test Data":
                    varLayout.Add("Temperature");
                    varLayout.Add("Volume Ratio");
                    varLayout.Add("Hydrostatic Pressure");
                    break;
                case "Simple Shear Test Data":
                    varLayout.Add("Strain");
                    varLayout.Add("Stress");
                    varLayout.Add("Temperature");
                    break;
                case "Uniaxial Tension Test Data":
                    varLayout.Add("Strain");
                    varLayout.Add("Lateral Strain");
                    varLayout.Add("Stress");
                    varLayout.Add("Temperature");
                    break;
                case "Uniaxial Compression Test Data":
                    varLayout.Add("Strain");
                    varLayout.Add("Lateral Strain");
                    varLayout.Add("Stress");
                    varLayout.Add("Temperature");
                    break;
                case "Prony":
                    // Index i, Relative Moduli and Relaxation Time describe one Prony term per
                    // row. GetOptLabel counts those rows to build the option.
                    varLayout.Add("Index i");
                    varLayout.Add("Relative Moduli(i)");
                    varLayout.Add("Relaxation Time(i)");
                    varLayout.Add("Temperature");
                    break;
                case "Shift Function":
                    switch (matProperty.DefinitionMethod)
                    {
                        case "Tool-Narayanaswamy":
                            varLayout.Add("Reference Temperature");
                            varLayout.Add("Scaled Activation Energy");
                            break;
                        case "William-Landel-Ferry":
                            varLayout.Add("Reference Temperature");
                            varLayout.Add("WLF Constant 1");
                            varLayout.Add("WLF Constant 2");
                            break;
                        case "Tool-Narayanaswamy w/ Fictive Temperature":
                            // The fictive-temperature variant has no single table. Each data table
                            // whose TypeName is one of these five adds its own name, in collection
                            // order, and GetVariableLayout(IMaterialPropertyData) expands each
                            // name into its columns. Tables of other types are skipped, and two
                            // tables of the same type add the name twice.
                            foreach (IMaterialPropertyData data in matProperty.MaterialPropertyDatas)
                            {
                                if (data.TypeName == "C1-C3")
                                    varLayout.Add("C1-C3");
                                if (data.TypeName == "Partial Fictive Temperature Parameter Set")
                                    varLayout.Add("Partial Fictive Temperature Parameter Set");
                                if (data.TypeName == "Glass Coefficient of Thermal Expansion")
                                    varLayout.Add("Glass Coefficient of Thermal Expansion");
                                if (data.TypeName == "Liquid Coefficient of Thermal Expansion")
                                    varLayout.Add("Liquid Coefficient of Thermal Expansion");
                                if (data.TypeName == "Fictive Zero Thermal Strain Temperature")
                                    varLayout.Add("Fictive Zero Thermal Strain Temperature");
                            }
                            break;
                        default:
                            throw new NotImplementedException();
                    }
                    break;
                case "Stress Limits":
                case "Strain Limits":
                    // Stress and strain limits share these ten entries: Temperature, then tensile
                    // and compressive limits per axis, then three shear values.
                    varLayout.Add("Temperature");
                    varLayout.Add("Tensile X direction");
                    varLayout.Add("Compressive X direction");
                    varLayout.Add("Tensile Y direction");
                    varLayout.Add("Compressive Y direction");
                    varLayout.Add("Tensile Z direction");
                    varLayout.Add("Compressive Z direction");
                    varLayout.Add("Shear XY");
                    varLayout.Add("Shear YZ");
                    varLayout.Add("Shear XZ");
                    break;
                case "Tsai-Wu Constants":
                    varLayout.Add("Temperature");
                    // Nine placeholders stand where the stress limits sit, so the three coupling
                    // coefficients land at 1-based entries 11 to 13.
                    varLayout.AddRange(GetDummyVariables(9));
                    varLayout.Add("Coupling Coefficient XY");
                    varLayout.Add("Coupling Coefficient YZ");
                    varLayout.Add("Coupling Coefficient XZ");
                    break;
                case "Puck Constants":
                    varLayout.Add("Temperature");
                    // Twelve placeholders put the four Puck inclinations at 1-based entries 14 to
                    // 17.
                    varLayout.AddRange(GetDummyVariables(12));
                    varLayout.Add("Tensile Inclination XZ");
                    varLayout.Add("Compressive Inclination XZ");
                    varLayout.Add("Tensile Inclination YZ");
                    varLayout.Add("Compressive Inclination YZ");
                    break;
                case "LaRc03/04 Constants":
                    varLayout.Add("Temperature");
                    // Sixteen placeholders put the four LaRc values at 1-based entries 18 to 21.
                    varLayout.AddRange(GetDummyVariables(16));
                    varLayout.Add("Fracture Toughness Ratio");
                    varLayout.Add("Longitudinal Friction Coefficient");
                    varLayout.Add("Transverse Friction Coefficient");
                    varLayout.Add("Fracture Angle Under Compression");
                    break;
                case "Superelasticity":
                    varLayout.Add("Temperature");
                    varLayout.Add("Sigma SAS");
                    varLayout.Add("Sigma FAS");
                    varLayout.Add("Sigma SSA");
                    varLayout.Add("Sigma FSA");
                    varLayout.Add("Epsilon");
                    varLayout.Add("Alpha");
                    break;
                case "Shape Memory Effect":
                    varLayout.Add("Temperature");
                    varLayout.Add("Hardening Parameter");
                    varLayout.Add("Reference Temperature");
                    varLayout.Add("Elastic Limit");
                    varLayout.Add("Temperature Scaling Parameter");
                    varLayout.Add("Maximum Transformation Strain");
                    varLayout.Add("Martensite Modulus");
                    varLayout.Add("Lode Dependency Parameter");
                    break;
                case "Exponential Strain Energy Potential":
                    varLayout.AddRange(MaterialVariableTypeName.CONSTANTS_A(1, 3));
                    varLayout.AddRange(MaterialVariableTypeName.CONSTANTS_B(1, 3));
                    varLayout.AddRange(MaterialVariableTypeName.CONSTANTS_C(1, 2));
                    varLayout.AddRange(MaterialVariableTypeName.CONSTANTS_E(1, 2));
                    varLayout.Add("Temperature");
                    break;
                case "Vector A":
                    varLayout.AddRange(MaterialVariableTypeName.MATERIAL_DIRECTION_CONSTANTS_A(1, 3));
                    varLayout.Add("Temperature");
                    break;
                case "Vector B":
                    varLayout.AddRange(MaterialVariableTypeName.MATERIAL_DIRECTION_CONSTANTS_B(1, 3));
                    varLayout.Add("Temperature");
                    break;
                case "Volumetric Potential":
                    varLayout.Add("Constant D");
                    varLayout.Add("Temperature");
                    break;
                case "Damage Initiation Criteria":
                    // The damage initiation layout has no Temperature entry, unlike most other
                    // layouts here.
                    varLayout.Add("Tensile Fiber Failure Mode");
                    varLayout.Add("Compressive Fiber Failure Mode");
                    varLayout.Add("Tensile Matrix Failure Mode");
                    varLayout.Add("Compressive Matrix Failure Mode");
                    break;
                case "Exponential for Interface Delamination":
                    varLayout.Add("Temperature");
                    varLayout.Add("Maximum Normal Traction");
                    varLayout.Add("Normal Separation Across the Interface");
                    varLayout.Add("Shear Separation at Maximum Shear Traction");
                    break;
                case "Bilinear for Interface Delamination":
                    varLayout.Add("Temperature");
                    varLayout.Add("Maximum Normal Traction");
                    varLayout.Add("Normal Displacement Jump at Completion of Debonding");
                    varLayout.Add("Maximum Tangential Traction");
                    varLayout.Add("Tangential Displacement Jump at Completion of Debonding");
                    varLayout.Add("Ratio");
                    varLayout.Add("Non-Dimensional Weighting Parameter");
                    break;
                case "Separation-Distance based Debonding":
                    varLayout.Add("Temperature");
                    varLayout.Add("Maximum Normal Contact Stress");
                    varLayout.Add("Contact Gap at the Completion of Debonding");
                    varLayout.Add("Maximum Equivalent Tangential Contact Stress");
                    varLayout.Add("Tangential Slip at the Completion of Debonding");
                    varLayout.Add("Artificial Damping Coefficient");
                    break;
                case "Fracture-Energies based Debonding":
                    varLayout.Add("Temperature");
                    varLayout.Add("Maximum Normal Contact Stress");
                    varLayout.Add("Critical Fracture Energy for Normal Separation");
                    varLayout.Add("Maximum Equivalent Tangential Contact Stress");
                    varLayout.Add("Critical Fracture Energy for Tangential Slip");
                    varLayout.Add("Artificial Damping Coefficient");
                    break;
                case "Linear Fracture Criterion":
                    varLayout.Add("Temperature");
                    varLayout.Add("Critical Mode I Energy-Release Rate");
                    varLayout.Add("Critical Mode II Energy-Release Rate");
                    varLayout.Add("Critical Mode III Energy-Release Rate");
                    break;
                case "Bilinear Fracture Criterion":
                    varLayout.Add("Temperature");
                    varLayout.Add("Critical Mode I Energy-Release Rate");
                    varLayout.Add("Critical Mode II Energy-Release Rate");
                    varLayout.Add("Material Constant ξ");
                    varLayout.Add("Material Constant ζ");
                    break;
                case "B-K Fracture Criterion":
                    varLayout.Add("Temperature");
                    varLayout.Add("Critical Mode I Energy-Release Rate");
                    varLayout.Add("Critical Mode II Energy-Release Rate");
                    varLayout.Add("Material Constant η");
                    break;
                case "Modified B-K Fracture Criterion":
                    varLayout.Add("Temperature");
                    varLayout.Add("Critical Mode I Energy-Release Rate");
                    varLayout.Add("Critical Mode II Energy-Release Rate");
                    varLayout.Add("Critical Mode III Energy-Release Rate");
                    varLayout.Add("Material Constant η");
                    break;
                case "Power Law Fracture Criterion":
                    varLayout.Add("Temperature");
                    varLayout.Add("Critical Mode I Energy-Release Rate");
                    varLayout.Add("Critical Mode II Energy-Release Rate");
                    varLayout.Add("Critical Mode III Energy-Release Rate");
                    varLayout.Add("Material Constant n1");
                    varLayout.Add("Material Constant n2");
                    varLayout.Add("Material Constant n3");
                    break;
                case "Johnson-Champoux-Allard":
                    // The acoustic layouts have no Temperature entry. Delany-Bazley and Miki share
                    // a single fluid resistivity column.
                    varLayout.Add("Fluid Resistivity");
                    varLayout.Add("Porosity");
                    varLayout.Add("Tortuosity");
                    varLayout.Add("Viscous Characteristic Length");
                    varLayout.Add("Thermal Characteristic Length");
                    break;
                case "Delany-Bazley":
                case "Miki":
                    varLayout.Add("Fluid Resistivity");
                    break;
 

                case "Complex Impedance and Propagating-Constant":
                    varLayout.Add("Resistance");
                    varLayout.Add("Reactance");
                    varLayout.Add("Attenuation Constant (Nepers/Length)");
                    varLayout.Add("Phase Constant (Radians/Length)");
                    break;
                case "Complex Density and Velocity":
                    varLayout.Add("Density (real)");
                    varLayout.Add("Density (imag)");
                    varLayout.Add("Speed of Sound (real)");
                    varLayout.Add("Speed of Sound (imag)");
                    break;
            }

            // The list is newly built on each call, so callers can modify it without affecting
            // later results.
            return varLayout;
        }

        /// <summary>
        /// Gives the columns of one data table. It covers the parts of multi-table properties
        /// (fictive temperature sets, Gurson parts, geomechanics parts, damage evolution) plus
        /// Cam-Clay and Porous Elasticity. Unlike the property overload, it throws
        /// NotImplementedException for any unlisted type name. An unrecognised Active Table option
        /// for Damage Evolution Law returns an empty list.
        /// </summary>
        public static List<string> GetVariableLayout(IMaterialPropertyData matPropertyData)
        {
            List<string> varLayout = new List<string>();
            switch (matPropertyData.TypeName)
            {
                // These four table types are the names that the fictive-temperature branch of the
                // property overload collects.
                case "C1-C3":
                    varLayout.Add("Reference Temperature");
                    varLayout.Add("Scaled Activation Energy");
                    varLayout.Add("Fictive Temperature Weight");
                    break;
                case "Partial Fictive Temperature Parameter Set":
                    varLayout.Add("Index i");
                    varLayout.Add("Temperature(i)");
                    varLayout.Add("Weight(i)");
                    varLayout.Add("Relaxation Time(i)");
                    break;
                case "Glass Coefficient of Thermal Expansion":
                case "Liquid Coefficient of Thermal Expansion":
                    varLayout.Add("Index i");
                    varLayout.Add("a(i)");
                    break;
                case "Fictive Zero Thermal Strain Temperature":
                    varLayout.Add("Fictive Zero Thermal Strain Temperature");
                    break;
                // The four Gurson table types match the four Gurson options in GetOptLabel:
                // 5,BASE, 3,SSNU, 3,SNNU and 2,COAL.
                case "Yield Function":
                    varLayout.Add("Temperature");
                    varLayout.Add("Initial Yield Strength");
                    varLayout.Add("Initial Porosity");
                    varLayout.Add("First Tvergaard-Needleman Constant");
                    varLayout.Add("Second Tvergaard-Needleman Constant");
                    varLayout.Add("Third Tvergaard-Needleman Constant");
                    break;
                case "Nucleation Stress Controlled":
                    varLayout.Add("Temperature");
                    varLayout.Add("Nucleation Porosity");
                    varLayout.Add("Mean Stress");
                    varLayout.Add("Stress Standard Deviation");
                    break;
                case "Nucleation Strain Controlled":
                    varLayout.Add("Temperature");
                    varLayout.Add("Nucleation Porosity");
                    varLayout.Add("Mean Strain");
                    varLayout.Add("Strain Standard Deviation");
                    break;
                case "Coalescence":
                    varLayout.Add("Temperature");
                    varLayout.Add("Critical Porosity");
                    varLayout.Add("Failure Porosity");
                    break;
                case "Damage Evolution Law":
                    // Reads the Active Table option here through GetQualifierActiveOptionByName,
                    // while GetOptLabel reads GetQualifierByName(...).Qualification. Both branch
                    // on the same two option names.
                    switch (matPropertyData.GetQualifierActiveOptionByName("Active Table"))
                    {
                        case "Material Property Degradation":
                            varLayout.Add("Tensile Fiber Stiffness Reduction");
                            varLayout.Add("Compressive Fiber Stiffness Reduction");
                            varLayout.Add("Tensile Matrix Stiffness Reduction");
                            varLayout.Add("Compressive Matrix Stiffness Reduction");
                            break;
                        case "Continuum Damage Mechanics":
                            varLayout.Add("Energy Dissipated per Unit Area from Tensile Fiber Damage");
                            varLayout.Add("Viscous Damping Coefficient for Tensile Fiber Damage");
                            varLayout.Add("Energy Dissipated per Unit Area from Compressive Fiber Damage");
                            varLayout.Add("Viscous Damping Coefficient for Compressive Fiber Damage");
                            varLayout.Add("Energy Dissipated per Unit Area from Tensile Matrix Damage");
                            varLayout.Add("Viscous Damping Coefficient for Tensile Matrix Damage");
                            varLayout.Add("Energy Dissipated per Unit Area from Compressive Matrix Damage");
                            varLayout.Add("Viscous Damping Coefficient for Compressive Matrix Damage");
                            break;
                    }
                    break;
                // The geomechanics tables that follow pair with the options in GetOptLabel's
                // shared Mohr-Coulomb, Drucker-Prager, Menetrey-Willam and Jointed Rock switch.
                case "Yield Surface":
                    varLayout.Add("Temperature");
                    varLayout.Add("Initial Inner Friction Angle");
                    varLayout.Add("Initial Cohesion");
                    varLayout.Add("Dilatancy Angle");
                    varLayout.Add("Residual Inner Friction Angle");
                    varLayout.Add("Residual Cohesion");
                    break;
                case "Tension Rankine Yield Surface":
                    varLayout.Add("Temperature");
                    varLayout.Add("Initial Tensile Strength");
                    varLayout.Add("Residual Tensile Strength");
                    break;
                case "Drucker-Prager Base":
                    varLayout.Add("Temperature");
                    varLayout.Add("Uniaxial Compressive Strength");
                    varLayout.Add("Uniaxial Tensile Strength");
                    varLayout.Add("Biaxial Compressive Strength");
                    break;
                case "Menetrey-Willam Base":
                    varLayout.Add("Temperature");
                    varLayout.Add("Uniaxial Compressive Strength");
                    varLayout.Add("Uniaxial Tensile Strength");
                    varLayout.Add("Biaxial Compressive Strength");
                    break;
                case "Dilatancy":
                    varLayout.Add("Temperature");
                    varLayout.Add("Tensile and Tension-Compression Dilatancy");
                    varLayout.Add("Compression Dilatancy");
                    break;
                case "Dilatancy Angle":
                    // Dilatancy Angle is a single column with no Temperature entry, unlike the
                    // Dilatancy table that shares its option.
                    varLayout.Add("Dilatancy Angle");
                    break;
                case "Failure Plane":
                    varLayout.Add("Temperature");
                    varLayout.Add("Inner Friction Angle");
                    varLayout.Add("Initial Cohesion");
                    varLayout.Add("Dilatancy Angle");
                    varLayout.Add("Residual Inner Friction Angle");
                    varLayout.Add("Residual Cohesion");
                    break;
                case "Tension Yield Surface":
                    varLayout.Add("Temperature");
                    varLayout.Add("Initial Tensile Strength");
                    varLayout.Add("Residual Tensile Strength");
                    break;
                case "Orientation":
                    varLayout.Add("Temperature");
                    varLayout.Add("Reorientation About Negative Z Axis");
                    varLayout.Add("Reorientation About New Y Axis");
                    break;
                case "Softening":
                    // The same Table qualifier that picks the HSD code in GetOptLabel picks the
                    // columns here. Any qualification not listed falls to the default set, which
                    // includes fracture energies for compression and tension.
                    var table = matPropertyData.GetQualifierByName("Table");
                    switch (table.Qualification)
                    {
                        case "Linear":
                            varLayout.Add("Temperature");
                            varLayout.Add("Plastic Strain at Uniaxial Compressive Strength");
                            varLayout.Add("Ultimate Effective Plastic Strain in Compression");
                            varLayout.Add("Relative Stress at Start of Nonlinear Hardening");
                            varLayout.Add("Residual Compressive Relative Stress");
                            varLayout.Add("Plastic Strain Limit in Tension");
                            varLayout.Add("Residual Tensile Relative Stress");
                            break;
                        case "Exponential":
                            varLayout.Add("Temperature");
                            varLayout.Add("Plastic Strain at Uniaxial Compressive Strength");
                            varLayout.Add("Plastic Strain at Transition from Power Law to Exponential Softening");
                            varLayout.Add("Relative Stress at Start of Nonlinear Hardening");
                            varLayout.Add("Residual Relative Stress at Transition from Power Law to Exponential Softening ");
                            varLayout.Add("Residual Compressive Relative Stress");
                            varLayout.Add("Mode 1 Area Specific Fracture Energy");
                            varLayout.Add("Residual Tensile Relative Stress");
                            break;
                        case "Steel Reinforcement":
                            varLayout.Add("Temperature");
                            varLayout.Add("Plastic Strain at Uniaxial Compressive Strength");
                            varLayout.Add("Relative Stress at Start of Nonlinear Hardening");
                            varLayout.Add("Residual Compressive Relative Stress");
                            varLayout.Add("Softening Plastic Strain Point 1");
                            varLayout.Add("Softening Plastic Strain Point 2");
                            varLayout.Add("Softening Plastic Strain Point 3");
                            varLayout.Add("Residual Tensile Relative Stress Point 1");
                            varLayout.Add("Residual Tensile Relative Stress Point 2");
                            varLayout.Add("Residual Tensile Relative Stress Point 3");
                            varLayout.Add("Initial Tensile Dilatancy Parameter");
                            varLayout.Add("Tensile Dilatancy Parameter Point 1");
                            varLayout.Add("Tensile Dilatancy Parameter Point 2");
                            varLayout.Add("Tensile Dilatancy Parameter Point 3");
                            break;
                        default:
                            varLayout.Add("Temperature");
                            varLayout.Add("Plastic Strain at Uniaxial Compressive Strength");
                            varLayout.Add("Relative Stress at Start of Nonlinear Hardening");
                            varLayout.Add("Residual Compressive Relative Stress");
                            varLayout.Add("Mode 1 Area Specific Fracture Energy in Compression");
                            varLayout.Add("Mode 1 Area Specific Fracture Energy in Tension");
                            varLayout.Add("Residual Tensile Relative Stress");
                            break;
                    }
                    break;
                case "Cam-Clay":
                    varLayout.Add("Temperature");
                    varLayout.Add("Plastic Slope Parameter");
                    varLayout.Add("Slope of Critical State Line");
                    varLayout.Add("Initial Size of Yield Surface");
                    varLayout.Add("Minimum Size of Yield Surface");
                    varLayout.Add("Dry Part of Yield Surface Modifier");
                    varLayout.Add("Wetting Part of Yield Surface Modifier");
                    varLayout.Add("Anisotropic Yield Surface Parameter");
                    break;
                case "Porous Elasticity":
                    varLayout.Add("Temperature");
                    varLayout.Add("Swell Index");
                    varLayout.Add("Elastic Limit of Tensile Strength");
                    varLayout.Add("Poisson's Ratio");
                    varLayout.Add("Initial Void Ratio");
                    break;
                default:
                    throw new NotImplementedException();
            }
            return varLayout;
        }

        /// <summary>
        /// Maps one variable's type name to the material property label used in MP and MPDATA
        /// lines, returning an empty string for unlisted names. propDefinition only matters for
        /// Specific Heat, Viscosity and thermal expansion. Names without a direction give the
        /// X-direction label: Thermal Conductivity and its X direction both give KXX.
        /// </summary>
        public static string GetMaterialVariableLabel(string variableTypeName, string propDefinition)
        {
            string label = string.Empty;
            switch (variableTypeName)
            {
                case "Poisson's Ratio":
                    label = "NUXY";
                    break;
                case "Density":
                    label = "DENS";
                    break;
                case "Constant Damping Coefficient":
                    label = "DMPR";
                    break;
                case "Mass-Matrix Damping Multiplier":
                    label = "ALPD";
                    break;
                case "k-Matrix Damping Multiplier":
                    label = "BETD";
                    break;
                case "Young's Modulus":
                    label = "EX";
                    break;
                case "Specific Heat":
                    // Specific heat defaults to C; only the Constant Volume definition switches it
                    // to CVH.
                    label = "C";
                    if (propDefinition == "Constant Volume")
                        label = "CVH";
                    break;
                case "Reference Temperature":
                case "Zero-Thermal-Strain Reference Temperature":
                    label = "REFT";
                    break;
                case "Thermal Conductivity":
                    label = "KXX";
                    break;
                case "Relative Permeability":
                    label = "MURX";
                    break;
                case "Resistivity":
                    label = "RSVX";
                    break;
                case "Resistivity X direction":
                    label = "RSVX";
                    break;
                case "Resistivity Y direction":
                    label = "RSVY";
                    break;
                case "Resistivity Z direction":
                    label = "RSVZ";
                    break;
                case "Relative Permeability X direction":
                    label = "MURX";
                    break;
                case "Relative Permeability Y direction":
                    label = "MURY";
                    break;
                case "Relative Permeability Z direction":
                    label = "MURZ";
                    break;
                case "Relative Permittivity":
                    label = "PERX";
                    break;
                case "Relative Permittivity X direction":
                    label = "PERX";
                    break;
                case "Relative Permittivity Y direction":
                    label = "PERY";
                    break;
                case "Relative Permittivity Z direction":
                    label = "PERZ";
                    break;
                case "Coercive Force":
                    label = "MGXX";
                    break;
                case "Residual Induction":
                    label = "MURX";
                    break;
                case "Electric Loss Tangent":
                    label = "LSST";
                    break;
                case "Seebeck Coefficient":
                    label = "SBKX";
                    break;
                case "Seebeck Coefficient X direction":
                    label = "SBKX";
                    break;
                case "Seebeck Coefficient Y direction":
                    label = "SBKY";
                    break;
                case "Seebeck Coefficient Z direction":
                    label = "SBKZ";
                    break;
                case "Young's Modulus X direction":
                    label = "EX";
                    break;
                case "Young's Modulus Y direction":
                    label = "EY";
                    break;
                case "Young's Modulus Z direction":
                    label = "EZ";
                    break;
                case "Poisson's Ratio XY":
                    label = "PRXY";
                    break;
                case "Poisson's Ratio YZ":
                    label = "PRYZ";
                    break;
                case "Poisson's Ratio XZ":
                    label = "PRXZ";
                    break;
                case "Shear Modulus XY":
                    label = "GXY";
                    break;
                case "Shear Modulus YZ":
                    label = "GYZ";
                    break;
                case "Shear Modulus XZ":
                    label = "GXZ";
                    break;
                case "Thermal Conductivity X direction":
                    label = "KXX";
                    break;
                case "Thermal Conductivity Y direction":
                    label = "KYY";
                    break;
                case "Thermal Conductivity Z direction":
                    label = "KZZ";
                    break;
                case "Enthalpy":
                    label = "ENTH";
                    break;
                case "Viscosity":
                    // Viscosity defaults to VISC; only the Bulk definition switches it to BVIS.
                    label = "VISC";
                    if (propDefinition == "Bulk")
                        label = "BVIS";
                    break;
                case "Coefficient of Thermal Expansion":
                    // The definition picks the form: Secant gives ALP, Instantaneous gives CTE and
                    // Thermal strain gives THS, with the axis letter appended. Any other
                    // definition leaves the label empty.
                    switch (propDefinition)
                    {
                        case "Secant":
                            label = "ALPX";
                            break;
                        case "Instantaneous":
                            label = "CTEX";
                            break;
                        case "Thermal strain":
                            label = "THSX";
                            break;
                    }
                    break;
                case "Coefficient of Thermal Expansion X direction":
                    switch (propDefinition)
                    {
                        case "Secant":
                            label = "ALPX";
                            break;
                        case "Instantaneous":
                            label = "CTEX";
                            break;
                        case "Thermal strain":
                            label = "THSX";
                            break;
                    }
                    break;
                case "Coefficient of Thermal Expansion Y direction":
                    // Same scheme for the Y axis, so Instantaneous in the Y direction gives CTEY.
                    switch (propDefinition)
                    {
                        case "Secant":
                            label = "ALPY";
                            break;
                        case "Instantaneous":
                            label = "CTEY";
                            break;
                        case "Thermal strain":
                            label = "THSY";
                            break;
                    }
                    break;
                case "Coefficient of Thermal Expansion Z direction":
                    switch (propDefinition)
                    {
                        case "Secant":
                            label = "ALPZ";
                            break;
                        case "Instantaneous":
                            label = "CTEZ";
                            break;
                        case "Thermal strain":
                            label = "THSZ";
                            break;
                    }
                    break;
                case "Speed of Sound":
                    label = "SONC";
                    break;
            }

            // An empty string here means no label matched; GetMaterialVariableLabel raises no
            // exception.
            return label;

        }    
    
        /// <summary>
        /// Returns true only for a property named exactly B-H Curve whose matching table has rows
        /// and both a flux density and a field intensity variable, and whose first B or first H
        /// datum, converted to unitSystem, is exactly zero. A missing table, an empty table or a
        /// missing variable gives false. The test is == 0, so a tiny nonzero first value does not
        /// count.
        /// </summary>
        public static bool IsBHCurveWithZeroInitVals(IMaterialProperty matProperty, string unitSystem)
        {
            bool isBHCurveWithZeroInitVals = false;
            //if the property is B-H curve then check to see if the datum intial values are 0
            //if this is the case then they aren't defined and should not be written to file.
            //we don't want to write a 0 to file for any other variables because we don't know what
            //are user defined value.
            if (matProperty.TypeName == "B-H Curve")
            {
                // The lookup passes the property's own type, definition and behavior to select its
                // matching data table.
                var table = matProperty.GetMaterialPropertyDataByType(matProperty.TypeName, matProperty.DefinitionMethod, matProperty.Behavior);
                if (table != null && table.RowsCount > 0)
                {
                    var bVar = table.GetVariableByType("Magnetic Flux Density");
                    var hVar = table.GetVariableByType("Magnetic Field Intensity");
                    if (bVar != null && hVar != null)
                    {
                        // Only row 0 is examined; zero values in later rows do not affect the
                        // result.
                        var bDatum = bVar.GetConvertedDatum(0, unitSystem, true);
                        var hDatum = hVar.GetConvertedDatum(0, unitSystem, true);
                        if (bDatum.Value == 0 || hDatum.Value == 0)
                            isBHCurveWithZeroInitVals = true;
                    }
                }
            }

            return isBHCurveWithZeroInitVals;
        }

        /// <summary>
        /// Every padding entry from GetDummyVariables carries this one name, so a layout can hold
        /// it many times.
        /// </summary>
        internal const string DUMMY_VARIABLE_NAME = "DUMMY_VARIABLE_NAME";
        /// <summary>
        /// Value compared against by IsUndefinedValue using a 0.01 tolerance.
        /// </summary>
        public const double DATUM_DEFAULT_VALUE = 7.88861E-31;
        /// <summary>
        /// variable Seperation
        /// </summary>
        public const string VARIABLE_SEPARATOR = "::";
        /// <summary>
        /// Replaces every MATERIAL_ID_TOKEN with the ID formatted under InvariantCulture. For
        /// example, MP,DENS,MELMEDEX_MATERIAL_ID,7850 with matId 12 becomes MP,DENS,12,7850, and an
        /// MPDATA block is rewritten on each of its lines.
        /// </summary>
        public static string GetMatIDDependentCmdRep(string matIDIndependentCmdRep, int matId)
        {
            string appendMatId = matId.ToString(CultureInfo.InvariantCulture);
            return matIDIndependentCmdRep.Replace(MATERIAL_ID_TOKEN, appendMatId);
        }

        /// <summary>
        /// Returns a new list holding count copies of DUMMY_VARIABLE_NAME. A count of zero or less
        /// gives an empty list because the loop never runs.
        /// </summary>
        private static List<string> GetDummyVariables(int count)
        {
            List<string> varLayout = new List<string>();
            for (int i = 0; i < count; i++)
            {
                varLayout.Add(DUMMY_VARIABLE_NAME);
            }
            return varLayout;
        }

        #region Query Information

        /// <summary>
        /// True for Stress Limits and the three criteria constant sets. Strain Limits shares their
        /// FCLI keyword but returns false here.
        /// </summary>
        public static bool IsStrengthLimitsProperty(IMaterialProperty prop)
        {
            switch (prop.TypeName)
            {
                case "Stress Limits":
                case "Tsai-Wu Constants":
                case "Puck Constants":
                case "LaRc03/04 Constants":
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Chooses a writer by whether any temperatures were collected. With none, one MP line is
        /// interpolated at the other field variables' defaults; otherwise an MPTEMP/MPDATA table is
        /// written. uniqueFieldData must contain a Temperature key, because the indexer throws
        /// KeyNotFoundException when it is missing. gilInstance is only queried here, so
        /// PopulateGIL must already have loaded the same data into it.
        /// </summary>
        public static void WriteProperMPCommandForFieldVariableDependentData(IMaterialPropertyData materialPropertyData, Dictionary<string, SortedSet<double>> uniqueFieldData, ref GeneralInterpolationLibrary gilInstance, StringBuilder commandString, MelmedexMaterialInputSettings inputSettings)
        {
            bool containsTemperatures = uniqueFieldData["Temperature"].Count > 0;
            if (!containsTemperatures)
            {
                WriteMPCommandForFieldVariableDependentData(materialPropertyData, uniqueFieldData, ref gilInstance, commandString, inputSettings);
            }
            else
            {
                WriteMPTempMPDataCommandForFieldVariableDependentData(materialPropertyData, uniqueFieldData, ref gilInstance, commandString);
            }
        }

        /// <summary>
        /// Writes a blank MPTEMP line, then one numbered MPTEMP line per unique temperature in the
        /// SortedSet's ascending order. At each temperature it queries the interpolator for the
        /// first dependent, then writes the values as MPDATA lines of at most six values, each line
        /// starting with the 1-based index of its first value.
        /// </summary>
        public static void WriteMPTempMPDataCommandForFieldVariableDependentData(IMaterialPropertyData materialPropertyData, Dictionary<string, SortedSet<double>> uniqueFieldData, ref GeneralInterpolationLibrary gilInstance, StringBuilder commandString)
        {
            // Returns without writing anything if the Temperature key is absent or its set is
            // empty.
            if (!uniqueFieldData.ContainsKey("Temperature"))
                return;

            if (uniqueFieldData["Temperature"].Count == 0)
                return;

            // Only the first dependent variable is written. Its label comes from
            // GetMaterialVariableLabel with the data's definition method, so an unmapped variable
            // leaves the label slot empty.
            IDataVariable dependentVariable = materialPropertyData.Dependents.Get(0);
            string variableTypeLabel = GetMaterialVariableLabel(dependentVariable.TypeName, materialPropertyData.DefinitionMethod);

            int tempVarCount = 1;
            List<double> dependentVals = new List<double>();

            commandString.AppendFormat("MPTEMP,,,,,,,,\n");
            foreach (double curTemp in uniqueFieldData["Temperature"])
            {
                // Each temperature gets a fresh query that sets only Temperature; [0, 0] keeps the
                // first entry of the result.
                var query = new GeneralInterpolationLibraryQuery();
                // Temperatures use the g format under InvariantCulture, so 23.5 is written
                // MPTEMP,1,23.5 with a period whatever the current locale.
                commandString.AppendFormat(CultureInfo.InvariantCulture, "MPTEMP,{0},{1:g}\n", tempVarCount++, curTemp);
                query.AddQueryVariable("Temperature", new double[] { curTemp });
                dependentVals.Add(gilInstance.Query(query)[0, 0]);
            }

            int count = 1;
            string newlineChar = string.Empty;

            foreach (double dependentVal in dependentVals)
            {
                // Worked example with 8 temperatures: values 1 to 6 follow MPDATA,label,token,1.
                // Value 7 starts a new line, prefixed by a newline, with MPDATA,label,token,7, and
                // value 8 follows it. The closing newline is added after the loop.
                if (count == 1 || (count - 1) % 6 == 0)
                {
                    if (count == 1)
                        newlineChar = string.Empty;

                    if (count != 1 && (count - 1) % 6 == 0)
                        newlineChar = "\n";

                    // Each header carries MATERIAL_ID_TOKEN rather than a number, so
                    // GetMatIDDependentCmdRep must be applied before the text holds a real
                    // material ID.
                    commandString.AppendFormat("{0}MPDATA,{1},{2},{3}", newlineChar, variableTypeLabel, MELMEDEXMatPropCmdsUtils.MATERIAL_ID_TOKEN, count);
                }

                // Values use InvariantCulture so a comma can only ever be a field separator, never
                // a decimal mark.
                commandString.AppendFormat(CultureInfo.InvariantCulture, ",{0}", dependentVal);
                ++count;
            }
            commandString.AppendFormat("\n");
        }

        /// <summary>
        /// Writes a single MP line for data without temperature dependence. Every other key in
        /// uniqueFieldData is set on the query at its Default Data value, and the first entry of
        /// the interpolated result is written with MATERIAL_ID_TOKEN in place of the ID. It returns
        /// at once if any temperatures exist and needs a Temperature key for that check.
        /// </summary>
        public static void WriteMPCommandForFieldVariableDependentData(IMaterialPropertyData materialPropertyData, Dictionary<string, SortedSet<double>> uniqueFieldData, ref GeneralInterpolationLibrary gilInstance, StringBuilder commandString, MelmedexMaterialInputSettings inputSettings)
        {
            if (uniqueFieldData["Temperature"].Count > 0)
                return;

            var query = new GeneralInterpolationLibraryQuery();
            foreach (string fieldTypeName in uniqueFieldData.Keys)
            {
                if (fieldTypeName == "Temperature")
                    continue;
                // The default lookup returns double.MinValue for a field that is not defined or
                // not present in the data, and double.MaxValue when no parsable Default Data
                // exists. Either value goes into the query unchanged.
                double fieldVariableValue = GetDefaultDataValueForFieldVariable(materialPropertyData, fieldTypeName, inputSettings);
                query.AddQueryVariable(fieldTypeName, new double[] { fieldVariableValue });
            }

            IDataVariable dependentVariable = materialPropertyData.Dependents.Get(0);
            string variableTypeLabel = GetMaterialVariableLabel(dependentVariable.TypeName, materialPropertyData.DefinitionMethod);
            var result = gilInstance.Query(query);
            // The output shape is MP,label,MELMEDEX_MATERIAL_ID,value followed by a newline, for
            // example MP,DENS,MELMEDEX_MATERIAL_ID,7850, with the value in InvariantCulture
            // default format.
            commandString.AppendFormat(CultureInfo.InvariantCulture, "MP,{0},{1},{2}\n", variableTypeLabel, MELMEDEXMatPropCmdsUtils.MATERIAL_ID_TOKEN, result[0, 0]);
        }

        /// <summary>
        /// Loads one data table into the interpolator. Field variables found by FindFieldVariables
        /// become independent variables, every dependent becomes a dependent variable, and the
        /// library is initialised for linear interpolation. All values are converted to
        /// inputSettings.UnitSystem. uniqueFieldData is widened only for names the caller already
        /// put in it; a field whose name is not a key is still registered but contributes no unique
        /// values.
        /// </summary>
        public static void PopulateGIL(GeneralInterpolationLibrary gil, IMaterialPropertyData materialPropertyData, ref Dictionary<string, SortedSet<double>> uniqueFieldData, MelmedexMaterialInputSettings inputSettings)
        {
            //get the list of variables that vary with 
            var effectiveFieldVariables = FindFieldVariables(materialPropertyData);
            if (effectiveFieldVariables == null)
                return;

            foreach (var fv in effectiveFieldVariables)
            {
                var iv = fv.Key;
                var fieldTypeName = iv.TypeName;

                var sortedTable = materialPropertyData.GetSortedRowSet(fieldTypeName);
                // A field variable is registered only when the table sorted on it does not form
                // exactly one group. A single group means it does not vary across rows, so it is
                // left out of the interpolation.
                if (sortedTable.UniqueSet.Count != 1)
                {
                    var giv = gil.AddIndependentVariable(fieldTypeName);
                    List<double> curVarData = new List<double>();
                    foreach (var datum in iv.DatumColl)
                    {
                        double value = datum.GetConvertedDatum(inputSettings.UnitSystem, iv.QuantityType).Value;
                        curVarData.Add(value);
                    }

                    // Range is the minimum and maximum of the converted values, so temperatures
                    // 20, 100 and 200 give (20, 200). Default comes from
                    // GetDefaultDataValueForFieldVariable, with its MinValue and MaxValue
                    // fallbacks.
                    giv.Range = new System.Tuple<double, double>(curVarData.Min(), curVarData.Max());
                    giv.Default = GetDefaultDataValueForFieldVariable(iv, inputSettings);
                    giv.Data = (Ans.GIL.Interop.VariableData)curVarData;
                    // The union keeps the set sorted and free of duplicates across repeated calls:
                    // {20, 100} merged with 20, 100 and 200 becomes {20, 100, 200}.
                    if (uniqueFieldData.ContainsKey(fieldTypeName))
                        uniqueFieldData[fieldTypeName] = new SortedSet<double>(uniqueFieldData[fieldTypeName].Union(curVarData));
                }
            }

            // Every dependent is loaded, although the MP writers read only the first one.
            foreach (var dv in materialPropertyData.Dependents)
            {
                var typeName = dv.TypeName;
                var gilDependentVar = gil.AddDependentVariable(typeName);
                List<double> curVarData = new List<double>();

                foreach (var datum in dv.DatumColl)
                {
                    double value = datum.GetConvertedDatum(inputSettings.UnitSystem, dv.QuantityType).Value;
                    curVarData.Add(value);
                }

                gilDependentVar.Data = (Ans.GIL.Interop.VariableData)curVarData;
            }

            // Initialize runs last, after all independent and dependent variables have been added.
            gil.Initialize(Ans.GIL.Interop.GIL.Algorithm.LINEAR);
        }

        /// <summary>
        /// Looks up the named field variable in the table and defers to the variable overload. It
        /// returns double.MinValue when the name is not a defined field variable or the table is
        /// null, and a table without that variable passes null on, which gives the same result.
        /// </summary>
        public static double GetDefaultDataValueForFieldVariable(IMaterialPropertyData materialPropertyData, string fieldVariableTypeName, MelmedexMaterialInputSettings settings)
        {
            if (!Melmedex.EngineeringData.MaterialVariableTypeName.DefinedFieldVariables.ContainsKey(fieldVariableTypeName))
                return double.MinValue;

            if (materialPropertyData == null)
                return double.MinValue;
            var d = materialPropertyData.GetVariableByType(fieldVariableTypeName);
            return GetDefaultDataValueForFieldVariable(d, settings);
        }

        /// <summary>
        /// Reads the Default Data qualifier and converts it from the variable's unit to
        /// settings.UnitSystem. double.MinValue means there is no usable variable; double.MaxValue
        /// means the qualifier is missing or its text does not parse. TryParse uses the current
        /// culture, because no format provider is given.
        /// </summary>
        public static double GetDefaultDataValueForFieldVariable(IDataVariable fieldVariable, MelmedexMaterialInputSettings settings)
        {
            if (fieldVariable == null)
                return double.MinValue;

            if (!Melmedex.EngineeringData.MaterialVariableTypeName.DefinedFieldVariables.ContainsKey(fieldVariable.TypeName))
                return double.MinValue;
            IQualifier defaultQualifier = fieldVariable.GetQualifierByName("Default Data");

            double defaultValue = double.MaxValue;
            double parsedValue;
            if (defaultQualifier != null && double.TryParse(defaultQualifier.Qualification, out parsedValue))
                defaultValue = UnitsManager.ConvertToUnitSystem(parsedValue, fieldVariable.Unit, settings.UnitSystem, fieldVariable.QuantityType);
            return defaultValue;
        }

        /// <summary>
        /// True only when exactly one field variable varies and that variable's own TypeName is
        /// Temperature; none, or two or more, give false.
        /// </summary>
        public static bool IsMaterialPropertyDataTemperatureDependentOnly(IMaterialPropertyData materialPropertyData)
        {
            var fieldVariables = FindFieldVariables(materialPropertyData);
            if (fieldVariables.Count == 1)
                return fieldVariables.Any(fv => fv.Key.TypeName.Equals("Temperature"));
            return false;
        }

        /// <summary>
        /// Keys are the variable objects. Each value is the field name: the qualifier text mapped
        /// through DefinedFieldVariables when it is a known key, otherwise the text itself.
        /// </summary>
        public static Dictionary<IDataVariable, string> FindFieldVariables(IMaterialPropertyData materialPropertyData)
        {
            // Find variable with qualification and not a dependent variable and has
            // more than one value. 
            // Note : Dependent variables cannot be field variables.
            var effectiveFieldVariables = new Dictionary<IDataVariable, string>();
            foreach (IDataVariable iv in materialPropertyData.Variables)
            {
                if (iv.Dependent)
                    continue;
                var qualifier = iv.GetQualifierByName("Field Variable");
                if (qualifier == null)
                    continue;
                var varTypeName = qualifier.Qualification;
                if (Melmedex.EngineeringData.MaterialVariableTypeName.DefinedFieldVariables.ContainsKey(varTypeName))
                    varTypeName = Melmedex.EngineeringData.MaterialVariableTypeName.DefinedFieldVariables[varTypeName];

                List<double> curVarData = new List<double>();
                foreach (var datum in iv.DatumColl)
                {
                    // Variation is tested in SI units, so the outcome does not depend on the
                    // output unit system. A variable with no data makes Min throw
                    // InvalidOperationException.
                    double local = datum.GetConvertedDatum("SI", iv.QuantityType).Value;
                    curVarData.Add(local);
                }

                var min = curVarData.Min();
                var max = curVarData.Max();

                // Called without a tolerance argument: data 20 and 20 is dropped as constant,
                // while 20 and 100 is kept.
                if (!Compare.EqualRelative(min, max))
                {
                    effectiveFieldVariables.Add(iv, varTypeName);
                }
            }
            return effectiveFieldVariables;
        }

        /// <summary>
        /// return empty dictionary rather than null
        /// </summary>
        /// <param name="material"></param>
        /// <returns></returns>
        public static Dictionary<string, List<IDataVariable>> FindFieldVariables(IMaterial material)
        {
            // Groups every variable of each field-variable-compatible data table by Name, across
            // all properties of the material. Variables with the same name in different tables
            // share one list, in traversal order. Only the presence of the Field Variable
            // Compatible qualifier is checked. Unlike the single-table overload, it keeps
            // dependents and constant variables.
            Dictionary<string, List<IDataVariable>> fieldVariables = new Dictionary<string, List<IDataVariable>>();
            foreach (IMaterialProperty properties in material.MaterialProperties)
            {
                foreach (IMaterialPropertyData data in properties.MaterialPropertyDatas)
                {
                    if (data.GetQualifierByName("Field Variable Compatible") != null)
                    {

                        foreach (IDataVariable fv in data.Variables)
                        {
                            // Null entries are skipped so they never reach a list.
                            if (fv != null)
                            {
                                List<IDataVariable> list;
                                // The first variable seen with a given name creates that name's
                                // list; later ones are appended to it.
                                if (!fieldVariables.TryGetValue(fv.Name, out list))
                                {
                                    list = new List<IDataVariable>();
                                    fieldVariables.Add(fv.Name, list);
                                }

                                list.Add(fv);
                            }
                        }

                    }
                }

            }

            return fieldVariables;
        }
        #endregion
    }
}
