/*
 * Turns a gasket material property into solver table commands. Create reads the property label.
 * CreateGasket then sorts the property's data entries into groups keyed by type name and data set
 * number, and keeps temperature entries apart as a map from data set number to temperature. The
 * groups go to writer methods in a fixed order: parameters, compression, linear and nonlinear
 * unloading, transverse shear, then shear with membrane stiffness. ConstructGasketCommands picks
 * the groups for each writer by regular expression. Every writer walks the shared
 * data-set-to-temperature map, so temperature blocks appear only for data sets that have a
 * temperature entry.
 */
using Melmedex.EngineeringData.Core;
using Melmedex.EngineeringData.Material;
using Ans.TabularData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Melmedex.SolverManager.Proxies.MELMEDEX.Materials
{
    /// <summary>
    /// Holds the material, the property being written and the input settings that every derived
    /// command builder reads. Derived builders return the text for the requested command type and
    /// return an empty string for types they do not handle.
    /// </summary>
    internal abstract class MELMEDEXMatPropCmd
    {
        protected IMaterial parentMaterial;
        protected IMaterialProperty materialProperty;
        protected MelmedexMaterialInputSettings inputSettings;

        public abstract string Create(MELMEDEXMaterialCommandType eMatPropCommand);

        public MELMEDEXMatPropCmd(IMaterial parentMaterial, IMaterialProperty materialProperty, MelmedexMaterialInputSettings inputSettings)
        {
            this.parentMaterial = parentMaterial;
            this.materialProperty = materialProperty;
            this.inputSettings = inputSettings;
        }
    }

    internal class MELMEDEXMatPropGasketCmd : MELMEDEXMatPropCmd
    {
        /// <summary>
        /// Signature shared by the table writers, so ConstructGasketCommands can run the same
        /// filtering loop for each kind of gasket table. The dictionary maps data set number to
        /// that set's data.
        /// </summary>
        private delegate void GasketCommandConstructor(StringBuilder command, Dictionary<int, IMaterialPropertyData> matPropData);
        /// <summary>
        /// Label from GetMaterialPropertyLabel, set at the start of Create and used in the TB lines
        /// of the parameter and shear tables.
        /// </summary>
        private string _gasketPropLabel;
        /// <summary>
        /// Maps data set number to temperature in the active unit system. CreateGasket fills it
        /// from the ascending-temperature sorted map before any writer runs, and each writer walks
        /// it to emit TBTEMP blocks.
        /// </summary>
        private Dictionary<int, double> _dataSetTemperatures;

        public MELMEDEXMatPropGasketCmd(IMaterial parentMaterial, IMaterialProperty MaterialProperty, MelmedexMaterialInputSettings InputSettings)
            : base(parentMaterial, MaterialProperty, InputSettings)
        {
            _gasketPropLabel = string.Empty;
            _dataSetTemperatures = new Dictionary<int, double>();
        }

        public override string Create(MELMEDEXMaterialCommandType eMatPropCommand)
        {
            // The label must be set before CreateGasket runs, since the writers read it.
            this._gasketPropLabel = MELMEDEXMatPropCmdsUtils.GetMaterialPropertyLabel(materialProperty);
            StringBuilder gasketCommand = new StringBuilder();

            // Only the Gasket command type produces output; any other type returns an empty
            // string.
            if (eMatPropCommand == MELMEDEXMaterialCommandType.Gasket)
            {
                CreateGasket(gasketCommand);
            }

            return gasketCommand.ToString();
        }

        private void CreateGasket(StringBuilder command)
        {
            command.Append("! Gasket properties\n");

            // Collect all of the gasket property data by type name
            Dictionary<string/*Type name*/, Dictionary<int/*data set num*/, IMaterialPropertyData>> propdataTypeNameDatasForGasket = new Dictionary<string, Dictionary<int, IMaterialPropertyData>>();
            // Keyed by temperature so the map below is filled from lowest to highest temperature.
            // Add throws if two data sets convert to the same temperature.
            SortedDictionary<double/*temp value*/, int/*data set num*/> sortedDataTemps = new SortedDictionary<double, int>();
            foreach (IMaterialPropertyData propData in materialProperty.MaterialPropertyDatas)
            {
                IQualifier qualifier = propData.GetQualifierByName("Data Set");
                int iQualification = 0;
                if (!int.TryParse(qualifier.Qualification, out iQualification))
                {
                    // The "Data Set" qualifier is not always present; if it is not there we use "1"
                    iQualification = 1;
                }

                // Temperature entries are not grouped. Only their first converted value is kept,
                // which links the data set number to the temperature later written by TBTEMP.
                if (propData.TypeName == "Temperature")
                {
                    IDatum convertedDatum = propData.PrimaryIndependent.GetConvertedDatum(0, this.inputSettings.UnitSystem);
                    sortedDataTemps.Add(convertedDatum.Value, iQualification);
                    continue;
                }

                if (!propdataTypeNameDatasForGasket.ContainsKey(propData.TypeName))
                {
                    propdataTypeNameDatasForGasket.Add(propData.TypeName, new Dictionary<int, IMaterialPropertyData>());
                }

                Dictionary<int, IMaterialPropertyData> datas;
                propdataTypeNameDatasForGasket.TryGetValue(propData.TypeName, out datas);
                // Each type name holds one entry per data set number; a second entry with the same
                // type name and number makes Add throw.
                datas.Add(iQualification, propData);
            }

            // Inverts the sorted pairs into data set number to temperature. For example, set 1 at
            // 100 and set 2 at 20 are added as 2→20, then 1→100.
            foreach (var data in sortedDataTemps)
            {
                _dataSetTemperatures.Add(data.Value, data.Key);
            }


            // Create Gasket Parameter command first
            ConstructGasketCommands(propdataTypeNameDatasForGasket, command, "Gasket Parameters", GetGasketParamRep);

            // Create compression command
            ConstructGasketCommands(propdataTypeNameDatasForGasket, command, "Compression", CreateTBPTCommand);

            // Create unloading commands
            ConstructGasketCommands(propdataTypeNameDatasForGasket, command, "Linear Unloading", CreateTBPTCommand);
            // The patterns are case-sensitive, so the Linear Unloading pattern does not match the
            // key Nonlinear Unloading, and each unloading group is written once.
            ConstructGasketCommands(propdataTypeNameDatasForGasket, command, "Nonlinear Unloading", CreateTBPTCommand);

            // Create shear commands (two possible options)
            ConstructGasketCommands(propdataTypeNameDatasForGasket, command, @"Transverse Shear$", GetTransverseShearRep);
            // The $ on the previous pattern keeps it from also matching this longer type name, so
            // each shear group reaches only one writer.
            ConstructGasketCommands(propdataTypeNameDatasForGasket, command, "Transverse Shear and Membrane Stiffness", GetTransverseShearMembraneStiffnessRep);
        }

        /// <summary>
        /// Runs gasketConstructor once for every group whose type name matches
        /// materialPropertyDataType as an unanchored regular expression, in the dictionary's
        /// enumeration order. A pattern with no matching group produces no text.
        /// </summary>
        private void ConstructGasketCommands(
            Dictionary<string/*Type name*/, 
            Dictionary<int/*data set num*/, IMaterialPropertyData>> propdataTypeNameDatasForGasket, 
            StringBuilder command, 
            string materialPropertyDataType,
            GasketCommandConstructor gasketConstructor)
        {
            Regex typeRegExp = new Regex(materialPropertyDataType);

            // The Gasket Parameter might not be defined in the material data yet the initial gap might be specified and we need to
            // add Gasket Parameter command
            if (materialPropertyDataType == "Gasket Parameters")
            {
                // With no parameter group, the matching loop below calls nothing. The initial gap
                // alone is therefore written here by passing a null group.
                if (!propdataTypeNameDatasForGasket.Any(item=> item.Key == "Gasket Parameters"))
                {
                    // Write data
                    if (this.inputSettings.dGasketInitialGap > 0)
                    {
                        GetGasketParamRep(command, null);
                    }
                }
            }

            // Filter out list of the proper props for specific gasket command
            var propDatasForConstructor = propdataTypeNameDatasForGasket.Where(item => typeRegExp.Match(item.Key).Success);
            foreach (var propDatasEntry in propDatasForConstructor)
            {
                gasketConstructor(command, propDatasEntry.Value);
            }
        }

        /// <summary>
        /// Creates parameter table for TB = GASKET
        /// </summary>
        private void GetGasketParamRep(StringBuilder command, Dictionary<int, IMaterialPropertyData> gasketParameterDatas)
        {
            // The gap from the input settings goes into the first TBDATA field of every parameter
            // block.
            double dInitialGap = this.inputSettings.dGasketInitialGap;

            // Null arrives from ConstructGasketCommands when no parameter group exists. With a
            // positive gap, a single-temperature table holding only the gap is written; otherwise
            // nothing is written.
            if (gasketParameterDatas == null || gasketParameterDatas.Count <= 0)
            {
                if (dInitialGap > 0)
                {
                    command.AppendFormat("TB,{0},{1},{2},,PARA        ! general parameters\n", _gasketPropLabel, MELMEDEXMatPropCmdsUtils.MATERIAL_ID_TOKEN, 1);
                    command.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "TBDATA,1,{0}        ! - initial gap\n", dInitialGap);
                }
                return;
            }

            // The table declares one temperature per data set in the parameter group.
            command.AppendFormat("TB,{0},{1},{2},,PARA        ! general parameters\n", _gasketPropLabel, MELMEDEXMatPropCmdsUtils.MATERIAL_ID_TOKEN, gasketParameterDatas.Count);

            bool bFirst = true;

            // Example: temperatures 1→20 and 2→100, with parameters only in set 2. This gives
            // TBTEMP,20 with a gap-only TBDATA, then TBTEMP,100 with the gap and the tension
            // stress.
            foreach (var dataSetTempEntry in _dataSetTemperatures)
            {
                if (gasketParameterDatas.ContainsKey(dataSetTempEntry.Key))
                {
                    IMaterialPropertyData propData;
                    gasketParameterDatas.TryGetValue(dataSetTempEntry.Key, out propData);

                    command.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "TBTEMP,{0:g}\n", dataSetTempEntry.Value);

                    IDataVariable tensionStress = propData.GetVariableByType("Maximum Tension Stress");
                    // Without a maximum tension stress variable, the TBTEMP line is written with
                    // no TBDATA after it.
                    if (tensionStress != null)
                    {
                        IDatum max = tensionStress.GetConvertedDatum(0, inputSettings.UnitSystem, true);
                        // Starting at location 1, the gap fills the first slot, the empty field
                        // leaves the second slot blank and the tension stress fills the third.
                        command.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "TBDATA,1,{0},,{1}        ! - intial gap, maximum tension stress\n", dInitialGap, max.Value);
                    }
                }
                else
                {
                    // Only the first, lowest temperature gets a gap-only block when its data set
                    // lacks parameters. bFirst turns false after every entry, so later data sets
                    // without parameters write nothing.
                    if (bFirst)
                    {
                        command.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "TBTEMP,{0:g}\n", dataSetTempEntry.Value);
                        command.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "TBDATA,1,{0}        ! - initial gap\n", dInitialGap);
                    }
                }
                bFirst = false;
            }
        }

        /// <summary>
        /// Creates TB = GASKET transverse shear stiffness table
        /// </summary>
        private void GetTransverseShearRep(StringBuilder command, Dictionary<int, IMaterialPropertyData> transverseShearDatas)
        {
            // A null or empty group writes no table.
            if (transverseShearDatas == null || transverseShearDatas.Count <= 0)
            {
                return;
            }

            // Two values per temperature: the XY and XZ transverse shear.
            const int iNumOfData = 2;
            command.AppendFormat("TB,{0},{1},{2},{3},TSS        ! transverse shear stiffness\n", _gasketPropLabel, MELMEDEXMatPropCmdsUtils.MATERIAL_ID_TOKEN,
                transverseShearDatas.Count, iNumOfData);

            foreach (var dataSetTempEntry in _dataSetTemperatures)
            {
                if (transverseShearDatas.ContainsKey(dataSetTempEntry.Key))
                {
                    IMaterialPropertyData propData;
                    transverseShearDatas.TryGetValue(dataSetTempEntry.Key, out propData);
                    command.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "TBTEMP,{0:g}\n", dataSetTempEntry.Value);
                    IDataVariable varXY = propData.GetVariableByType("Transverse Shear XY");
                    IDataVariable varXZ = propData.GetVariableByType("Transverse Shear XZ");

                    // If either variable is missing, the TBTEMP line stands without data.
                    if (varXY != null && varXZ != null)
                    {
                        IDatum datXY = varXY.GetConvertedDatum(0, inputSettings.UnitSystem, true);
                        IDatum datXZ = varXZ.GetConvertedDatum(0, inputSettings.UnitSystem, true);
                        command.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "TBDATA,1,{0:g},{1:g}        ! - tssx, tssy\n", datXY.Value, datXZ.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Creates TB = GASKET transverse shear and membrane stiffness table
        /// </summary>
        private void GetTransverseShearMembraneStiffnessRep(StringBuilder command, Dictionary<int, IMaterialPropertyData> transverseShearMembraneStiffnessDatas)
        {
            if (transverseShearMembraneStiffnessDatas == null || transverseShearMembraneStiffnessDatas.Count <= 0)
            {
                return;
            }

            // Six values per temperature, in this order: XY and XZ transverse shear, YY and ZZ
            // elastic modulus, YZ shear modulus, YZ Poisson's ratio.
            const int iNumOfData = 6;
            command.AppendFormat("TB,{0},{1},{2},{3},TSMS        ! transverse shear and membrane stiffness\n", _gasketPropLabel, MELMEDEXMatPropCmdsUtils.MATERIAL_ID_TOKEN,
                transverseShearMembraneStiffnessDatas.Count, iNumOfData);

            foreach (var dataSetTempEntry in _dataSetTemperatures)
            {
                if (transverseShearMembraneStiffnessDatas.ContainsKey(dataSetTempEntry.Key))
                {
                    IMaterialPropertyData propData;
                    transverseShearMembraneStiffnessDatas.TryGetValue(dataSetTempEntry.Key, out propData);

                    command.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "TBTEMP,{0:g}\n", dataSetTempEntry.Value);

                    IDataVariable varXY  = propData.GetVariableByType("Transverse Shear XY");
                    IDataVariable varXZ  = propData.GetVariableByType("Transverse Shear XZ");
                    IDataVariable varEy  = propData.GetVariableByType("Elastic Modulus YY");
                    IDataVariable varEz  = propData.GetVariableByType("Elastic Modulus ZZ");
                    IDataVariable varGyz = propData.GetVariableByType("Shear Modulus YZ");
                    IDataVariable varNuyz= propData.GetVariableByType("Poisson's Ratio YZ");

                    // All six variables must be present; otherwise only TBTEMP is written for that
                    // data set.
                    if (varXY != null && varXZ != null && varEy != null && varEz != null && varGyz != null && varNuyz != null)
                    {
                        IDatum datXY  = varXY.GetConvertedDatum(0, inputSettings.UnitSystem, true);
                        IDatum datXZ  = varXZ.GetConvertedDatum(0, inputSettings.UnitSystem, true);
                        IDatum datEy  = varEy.GetConvertedDatum(0, inputSettings.UnitSystem, true);
                        IDatum datEz  = varEz.GetConvertedDatum(0, inputSettings.UnitSystem, true);
                        IDatum datGyz = varGyz.GetConvertedDatum(0, inputSettings.UnitSystem, true);
                        IDatum datNuyz= varNuyz.GetConvertedDatum(0, inputSettings.UnitSystem, true);

                        // The start location field is left blank in this TBDATA line, while the
                        // other gasket TBDATA lines start at 1.
                        command.AppendFormat(System.Globalization.CultureInfo.InvariantCulture,
                            "TBDATA, ,{0:g},{1:g},{2:g},{3:g},{4:g},{5:g}        ! - tsxy, tsxz, ey, ez, gyz, nuyz \n", datXY.Value, datXZ.Value, datEy.Value, datEz.Value, datGyz.Value, datNuyz.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Creates TB = GASKET table with TBPTs command
        /// </summary>
        private void CreateTBPTCommand(StringBuilder command, Dictionary<int, IMaterialPropertyData> propDatas)
        {
            if (propDatas == null || propDatas.Count <= 0)
            {
                return;
            }

            string strType = String.Empty;
            long iMaxPoints = 0;

            // All entries in one group share a type name, so strType becomes that name. iMaxPoints
            // is the largest row count among the data sets and is declared as the point count in
            // the TB line.
            foreach (KeyValuePair<int, IMaterialPropertyData> entry in propDatas)
            {
                if (entry.Value.RowsCount > iMaxPoints)
                {
                    iMaxPoints = entry.Value.RowsCount;
                }

                if (String.IsNullOrEmpty(strType))
                {
                    strType = entry.Value.TypeName;
                }
            }

            string strTempType;
            string strCurveKeyword;
            // check to see what type of data we are dealing with
            if (strType.StartsWith("Compression"))
            {
                strTempType = "Compression";
                strCurveKeyword = "COMP       ! compression curve ";
            }
            else if (strType.StartsWith("Linear Unloading"))
            {
                strTempType = "Linear Unloading";
                strCurveKeyword = "LUNL        ! unloading curve ";
            }
            else if (strType.StartsWith("Nonlinear Unloading"))
            {
                strTempType = "Nonlinear Unloading";
                strCurveKeyword = "NUNL        ! unloading curve ";
            }
            else
            {
                return;
            }

            // Any text after the matched curve name is appended to the curve keyword, inside its
            // trailing comment. For example, Compression followed by extra text puts that extra
            // text after the words compression curve.
            string suffix = String.Empty;
            if (strType.Length > strTempType.Length)
            {
                suffix = strType.Substring(strTempType.Length);
            }

            // Fields after the material token: the number of data sets in the group, the maximum
            // points per temperature, then the curve keyword.
            command.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "TB,GASKET,{0},{1},{2},{3}{4}\n", MELMEDEXMatPropCmdsUtils.MATERIAL_ID_TOKEN, propDatas.Count, iMaxPoints, strCurveKeyword, suffix);
            foreach (var dataSetTempEntry in _dataSetTemperatures)
            {
                if (propDatas.ContainsKey(dataSetTempEntry.Key))
                {
                    IMaterialPropertyData propData;
                    propDatas.TryGetValue(dataSetTempEntry.Key, out propData);
                    command.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "TBTEMP,{0:g}\n", dataSetTempEntry.Value);

                    // Rows come sorted by the primary independent variable, and the first
                    // dependent variable supplies the second value of each point.
                    ISortedVariableTable sortedVariableTable = propData.GetSortedRowSet(propData.PrimaryIndependent.TypeName);
                    IDataVariable secondIndependent = propData.Dependents.Get(0);

                    // Nonlinear unloading points are written from the last sorted row to the
                    // first, so rows sorted 0.1, 0.2, 0.3 come out as 0.3, 0.2, 0.1. The other
                    // curves keep ascending order.
                    if (strTempType == "Nonlinear Unloading")
                    {
                        for (int iRow = sortedVariableTable.Count - 1; iRow >= 0; iRow--)
                        {
                            IDatum compStrain = sortedVariableTable.GetDatum(iRow, propData.PrimaryIndependent.TypeName, inputSettings.UnitSystem);
                            IDatum compStress = sortedVariableTable.GetDatum(iRow, secondIndependent.TypeName, inputSettings.UnitSystem);

                            command.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "TBPT,,{0:g},{1:g}\n", compStrain.Value, compStress.Value);
                        }
                    }
                    else
                    {
                        for (int iCStrain = 0; iCStrain < sortedVariableTable.Count; iCStrain++)
                        {
                            IDatum compStrain = sortedVariableTable.GetDatum(iCStrain, propData.PrimaryIndependent.TypeName, inputSettings.UnitSystem);
                            IDatum compStress = sortedVariableTable.GetDatum(iCStrain, secondIndependent.TypeName, inputSettings.UnitSystem);

                            command.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "TBPT,,{0:g},{1:g}\n", compStrain.Value, compStress.Value);
                        }
                    }
                }
            }
        }
    }
}
