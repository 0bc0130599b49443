/*
 * Writes material property commands for constant or temperature-tabulated data. Temperature-only
 * data becomes MPTEMP temperature tables with MP or MPDATA values; data that depends on other
 * field variables goes through the interpolation library helpers in MELMEDEXMatPropCmdsUtils. The
 * constructor looks up the property data once, by the property's type name, definition method and
 * behavior, and Create reuses it. The ComposedMP type writes these value tables, while PairedMP
 * writes two MP values: a coercive force and a value derived from residual induction.
 * CreateMPandMPDATA and CreateMPTEMP are static, so they take their data and settings as
 * arguments.
 */
using Melmedex.EngineeringData.Core;
using Melmedex.EngineeringData.Material;
using Melmedex.Math;
using System;
using System.Collections.Generic;
using System.Text;

namespace Melmedex.SolverManager.Proxies.MELMEDEX.Materials
{
    internal class MELMEDEXMatPropConstantCmd : MELMEDEXMatPropCmd
    {
        /// <summary>
        /// Cached by the constructor. CreatePairedMP checks it for null, while CreateComposedMP
        /// reads it directly.
        /// </summary>
        private IMaterialPropertyData materialPropertyData;

        public MELMEDEXMatPropConstantCmd(IMaterial parentMaterial, IMaterialProperty MaterialProperty, MelmedexMaterialInputSettings InputSettings)
            : base(parentMaterial, MaterialProperty, InputSettings)
        {
            materialPropertyData = materialProperty.GetMaterialPropertyDataByType(materialProperty.TypeName, materialProperty.DefinitionMethod, materialProperty.Behavior);
        }

        public override string Create(MELMEDEXMaterialCommandType eMatPropCommand)
        {
            StringBuilder matPropCommand = new StringBuilder();

            switch (eMatPropCommand)
            {
                case MELMEDEXMaterialCommandType.ComposedMP:
                    // Isotropic elasticity writes Young's modulus, then Poisson's ratio, each
                    // fetched by name. Any other property writes every dependent variable that has
                    // a label.
                    if ((this.materialProperty.TypeName == "Elasticity") && (this.materialProperty.Behavior == "Isotropic"))
                    {
                        CreateComposedMP("Young's Modulus", matPropCommand);
                        CreateComposedMP("Poisson's Ratio", matPropCommand);
                    }
                    else
                    {
                        CreateComposedMP(string.Empty, matPropCommand);
                    }
                    break;
                case MELMEDEXMaterialCommandType.PairedMP:
                    CreatePairedMP(matPropCommand);
                    break;
            }

            return matPropCommand.ToString();
        }

        private void CreateComposedMP(string varName, StringBuilder command)
        {
            // Row count, used as the number of temperatures and values written.
            long vSize = materialPropertyData.RowsCount;

            bool doNotCreateTable = false;

            // Without nonlinear effects, conductivity and specific heat collapse to one value.
            // vSize 1 gives a single MP line, and doNotCreateTable makes CreateMPandMPDATA
            // interpolate that value at the body reference temperature.
            if (this.inputSettings.bNonlinearEffects == false)
            {
                if (materialProperty.TypeName == "Thermal Conductivity" || materialProperty.TypeName == "Specific Heat")
                {
                    doNotCreateTable = true;
                    vSize = 1;
                }
            }

            if (this.inputSettings.bDensity == false && materialProperty.TypeName == "Density")
            {
                return;
            }

            // With thermal strain effects off, a thermal expansion property still gets its MPTEMP
            // lines but no MP or MPDATA values.
            bool doNotGenerateCTE = false;
            if (this.inputSettings.bThermalStrainEffects == false && materialProperty.TypeName == "Coefficient of Thermal Expansion")
            {
                doNotGenerateCTE = true;
            }

            // find field variables
            Dictionary<IDataVariable, string> fieldVariables = MELMEDEXMatPropCmdsUtils.FindFieldVariables(materialPropertyData);
            // Data with no field variables, or with temperature as its only one, is written as a
            // plain temperature table. Anything else goes through the interpolation library.
            if ((fieldVariables.Count == 0) || MELMEDEXMatPropCmdsUtils.IsMaterialPropertyDataTemperatureDependentOnly(materialPropertyData))
            {
                CreateMPTEMP(materialPropertyData, vSize, command, this.inputSettings.UnitSystem);
                if (!doNotGenerateCTE)
                {
                    CreateMPandMPDATA(materialPropertyData, varName, vSize, doNotCreateTable, command, this.inputSettings);
                    // For FE modeler commands, a thermal expansion property also writes its
                    // Reference Temperature data as a separate table.
                    if ((this.inputSettings.bCommandsForFEModeler == true) && (materialProperty.TypeName == "Coefficient of Thermal Expansion"))
                    {
                        IMaterialPropertyData referenceTempData = materialProperty.GetMaterialPropertyDataByType("Reference Temperature", materialProperty.DefinitionMethod, materialProperty.Behavior);
                        if (referenceTempData != null)
                        {
                            CreateMPandMPDATA(referenceTempData, string.Empty, referenceTempData.RowsCount, false, command, this.inputSettings);
                        }
                    }
                }
            }
            else
            {
                Ans.GIL.Interop.GeneralInterpolationLibrary giLib = new Ans.GIL.Interop.GeneralInterpolationLibrary();
                // Sorted sets of Temperature and Frequency values, passed by reference to
                // PopulateGIL and then to the writer. SortedSet keeps each set ascending and
                // without duplicates.
                Dictionary<string, SortedSet<double>> fieldVarValues = new Dictionary<string, SortedSet<double>>()
                {
                    { "Temperature" , new SortedSet<double> () },
                    { "Frequency" , new SortedSet<double> () },
                };

                MELMEDEXMatPropCmdsUtils.PopulateGIL(giLib, materialPropertyData, ref fieldVarValues, this.inputSettings);
                MELMEDEXMatPropCmdsUtils.WriteProperMPCommandForFieldVariableDependentData(materialPropertyData, fieldVarValues, ref giLib, command, this.inputSettings);
            }

            // Determine if we need to write MPTEMP commands
            IMaterialVariable temp = materialPropertyData.GetMaterialVariableByType("Temperature");
            // The all-blank MPTEMP line is appended after the values whenever a temperature
            // variable exists and vSize is above 1, whichever branch wrote them. This matches the
            // blank line that CreateMPTEMP writes before its table.
            if ((temp != null) && (vSize > 1))
            {
                command.Append("MPTEMP,,,,,,,,\n");
            }

            // MPAMOD is written only for secant thermal expansion, with thermal strain effects on
            // and more than one row.
            if (this.inputSettings.bThermalStrainEffects && materialProperty.TypeName == "Coefficient of Thermal Expansion" && materialProperty.DefinitionMethod == "Secant")
            {
                if (vSize > 1)
                {
                    CreateMPAMOD(command);
                }
            }
        }

        /// <summary>
        /// Writes one MP line (nData 1) or MPDATA lines (nData above 1) per dependent variable with
        /// a non-empty label. With varName set, the loop fetches that variable by name and stops
        /// after writing it. With bValueAtRefTemp, every one of the nData values is the same
        /// interpolation at the body reference temperature.
        /// </summary>
        public static void CreateMPandMPDATA(IMaterialPropertyData matPropertyData, string varName, long nData, bool bValueAtRefTemp, StringBuilder command, MelmedexMaterialInputSettings inputSettings)
        {
            for (int depIndex = 0; depIndex < matPropertyData.Dependents.Count; depIndex++)
            {
                IDataVariable dependentVariable;
                if (string.IsNullOrEmpty(varName))
                {
                    dependentVariable = matPropertyData.Dependents.Get(depIndex);
                }
                else
                {
                    dependentVariable = matPropertyData.Dependents.GetByType(varName);
                }

                string keyword = MELMEDEXMatPropCmdsUtils.GetMaterialVariableLabel(dependentVariable.TypeName, matPropertyData.DefinitionMethod);

                if (!string.IsNullOrEmpty(keyword))
                {
                    string varUnit = string.Empty;
                    List<double> dependentVariableVals = new List<double>();
                    for (uint ndataCount = 0; ndataCount < nData; ndataCount++)
                    {
                        IDatum datum;

                        if (bValueAtRefTemp)
                        {
                            datum = matPropertyData.GetInterpolatedDatum(inputSettings.dBodyReferenceTemp, inputSettings.UnitSystem, dependentVariable.TypeName, inputSettings.UnitSystem);
                        }
                        else
                        {
                            datum = dependentVariable.GetConvertedDatum(ndataCount, inputSettings.UnitSystem);
                        }

                        dependentVariableVals.Add(datum.Value);
                        varUnit = datum.Unit;
                    }

                    // Six values fit on a line: numFields reaches 7 on the seventh value, which
                    // starts a new MPDATA line. For example, nData 8 gives MPDATA with values 1 to
                    // 6, then MPDATA with values 7 and 8, each value followed by a comma.
                    int numFields = 0;
                    for (int index = 0; index < nData; index++)
                    {
                        if (++numFields == 7)
                        {
                            numFields = 1;
                            command.Append("\n");
                        }

                        if (numFields == 1)
                        {
                            if (nData > 1)
                            {
                                command.AppendFormat("MPDATA,{0},{1}, ,", keyword, MELMEDEXMatPropCmdsUtils.MATERIAL_ID_TOKEN);
                            }
                            else
                            {
                                command.AppendFormat("MP,{0},{1},", keyword, MELMEDEXMatPropCmdsUtils.MATERIAL_ID_TOKEN);
                            }
                        }

                        command.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "{0:g},", dependentVariableVals[index]);
                    }

                    // The unit of the last datum goes as a tab-led comment on the final line only.
                    if (!string.IsNullOrEmpty(varUnit))
                    {
                        command.AppendFormat("\t! {0}", varUnit);
                    }

                    command.Append("\n");

                    if (!string.IsNullOrEmpty(varName)) break;
                }
            }
        }

        /// <summary>
        /// Writes nothing unless the data has a Temperature variable and more than one row. In that
        /// case, an all-blank MPTEMP line precedes one MPTEMP line per row, numbered from 1, e.g.
        /// MPTEMP,1,20 and MPTEMP,2,100.
        /// </summary>
        public static void CreateMPTEMP(IMaterialPropertyData matPropertyData, long nData, StringBuilder command, string unitSystem)
        {
            // Determine if we need to write MPTEMP commands
            IMaterialVariable temp = matPropertyData.GetMaterialVariableByType("Temperature");
            if ((temp != null) && (nData > 1))
            {
                command.Append("MPTEMP,,,,,,,,\n");

                uint tableNum;
                for (uint ndataCount = 0; ndataCount < nData; ndataCount++)
                {
                    tableNum = ndataCount + 1;

                    IDatum datum = temp.GetConvertedDatum(ndataCount, unitSystem, true);
                    command.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "MPTEMP,{0},{1:g}\n", tableNum, datum.Value);
                }
            }
        }

        /// <summary>
        /// Writes MPAMOD with the value from the property's Reference Temperature data. It is
        /// skipped when that data, variable or value is missing, or when the value equals the body
        /// reference temperature under Compare.EqualRelative.
        /// </summary>
        private void CreateMPAMOD(StringBuilder command)
        {
            IMaterialPropertyData referenceTempData = materialProperty.GetMaterialPropertyDataByType("Reference Temperature", materialProperty.DefinitionMethod, materialProperty.Behavior);
            if (referenceTempData == null || referenceTempData.RowsCount <= 0)
            {
                return;
            }

            IDataVariable refTemp = referenceTempData.GetVariableByType("Reference Temperature");
            if (refTemp == null)
            {
                return;
            }

            IDatum refTempVal = refTemp.GetConvertedDatum(0, inputSettings.UnitSystem);
            if (refTempVal == null)
            {
                return;
            }

            if (!Compare.EqualRelative(refTempVal.Value, inputSettings.dBodyReferenceTemp))
            {
                command.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "MPAMOD,{0},{1:g},", MELMEDEXMatPropCmdsUtils.MATERIAL_ID_TOKEN, refTempVal.Value);
                if (!string.IsNullOrEmpty(refTempVal.Unit))
                {
                    command.AppendFormat("\t! {0}\n", refTempVal.Unit);
                }
                else
                {
                    command.Append("\n");
                }
            }
        }

        private void CreatePairedMP(StringBuilder command)
        {
            // Null data or no rows writes nothing.
            if (materialPropertyData == null || materialPropertyData.RowsCount <= 0) return;

            command.Append("\n");
            double forceVal = 0;

            // Only the first row of each variable is used.
            IDataVariable coercive = materialPropertyData.GetVariableByType("Coercive Force");
            IDatum forcedatum = coercive.GetConvertedDatum(0, inputSettings.UnitSystem, false);
            // The sign follows the polarization direction, as in the composed table writer.
            if (inputSettings.bMatPolarizationDirectionPosX)
            {
                forceVal = forcedatum.Value;
            }
            else
            {
                forceVal = -forcedatum.Value;
            }

            string coerciveName = MELMEDEXMatPropCmdsUtils.GetMaterialVariableLabel("Coercive Force", materialProperty.DefinitionMethod);
            command.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "MP,{0},{1},{2:g},\n", coerciveName, MELMEDEXMatPropCmdsUtils.MATERIAL_ID_TOKEN, forceVal);

            IDataVariable IndependVar = materialPropertyData.GetVariableByType("Residual Induction");
            IDatum inddatum = IndependVar.GetConvertedDatum(0, inputSettings.UnitSystem, false);

            // Residual induction is divided by the constant times the absolute coercive force, so
            // the sign choice above does not affect it. For example, 1.2 and 800000 give 1.2 /
            // 1.0053096, about 1.1937. A zero coercive force makes the divisor zero, which in
            // double arithmetic yields infinity or NaN rather than an exception.
            double indVarVal = inddatum.Value / (1.256637e-06 * System.Math.Abs(forcedatum.Value));

            string independName = MELMEDEXMatPropCmdsUtils.GetMaterialVariableLabel("Residual Induction", materialProperty.DefinitionMethod);
            command.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "MP,{0},{1},{2:g},\n", independName, MELMEDEXMatPropCmdsUtils.MATERIAL_ID_TOKEN, indVarVal);
        }
    }
}
