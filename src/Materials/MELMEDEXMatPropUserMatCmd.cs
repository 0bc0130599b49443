using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;

using Ans.TabularData;
using Melmedex.EngineeringData.Core;
using Melmedex.EngineeringData.Material;
using Ans.Common.Utilities;

namespace Melmedex.SolverManager.Proxies.MELMEDEX.Materials
{
    /// <summary>
    /// User Material Proerty command creator.
    /// </summary>
    class MELMEDEXMatPropUserMatCmd : MELMEDEXMatPropCmd
    {
        /// <summary>
        /// Reassigned for every data block in CreateUserMat, so after Create it holds the data of
        /// the last block.
        /// </summary>
        IMaterialPropertyData materialPropertyData;
        List<string> variableNames;
        public MELMEDEXMatPropUserMatCmd(IMaterial parentMaterial, IMaterialProperty MaterialProperty, MelmedexMaterialInputSettings InputSettings)
            : base(parentMaterial, MaterialProperty, InputSettings)
        {
        }

        /// <summary>
        /// Returns an empty string for every command type except TB_USER_STATE.
        /// </summary>
        public override string Create(MELMEDEXMaterialCommandType eMatPropCommand)
        {
            StringBuilder cmdMatProp = new StringBuilder();

            if (eMatPropCommand == MELMEDEXMaterialCommandType.TB_USER_STATE)
                CreateUserMat(cmdMatProp);

            return cmdMatProp.ToString();
        }

        /// <summary>
        /// Writes one TB command per data block, each followed by an optional TBTEMP line and the
        /// TBDATA lines for every constant set, all between the start and end comment lines.
        /// </summary>
        private void CreateUserMat(StringBuilder command)
        {
            // No newline here: each TB line begins with its own "\n".
            command.Append("! Start User Defined Material Model");
            foreach (IMaterialPropertyData matpropData in materialProperty.MaterialPropertyDatas)
            {
                // A data block exists for each of the Model Coefficients and Model State Variables
                // get the qualifier for the data block as we will create correct TB command
                IQualifier qual = matpropData.GetQualifierByName("UserMat");
                // Any qualification other than "STATE" takes the coefficient block.
                string dataType = "Model Coefficients";
                if (qual.Qualification == "STATE")
                    dataType = "Model State Variables";
                
                // Now that we have all constituent data blocks we need to combine them into single TB command
                materialPropertyData = materialProperty.GetMaterialPropertyDataByType(dataType, materialProperty.DefinitionMethod, materialProperty.Behavior);


                // Get the rowset for the UserMat, predefined for the usermat itself
                ISortedVariableTable table = materialPropertyData.GetSortedRowSet("Temperature");

                // Number of constant sets..
                int numConstSets = table.UniqueSet.Count;

                // Example: qualification "CREEP", two constant sets and four dependents give
                // "TB,CREEP,<material id token>,2,4,100".
                command.AppendFormat("\nTB,{0},{1}",qual.Qualification,MELMEDEXMatPropCmdsUtils.MATERIAL_ID_TOKEN);

                // now append the number of data sets..
                if (numConstSets != -1)
                    command.AppendFormat(CultureInfo.InvariantCulture, ",{0}", numConstSets);
                else
                    command.Append(",");

                command.AppendFormat(CultureInfo.InvariantCulture, ",{0}", materialPropertyData.Dependents.Count);

                if (!qual.Qualification.Equals("USER") && !qual.Qualification.Equals("STATE"))
                    command.Append(qual.Qualification == "CREEP" ? ",100" : ",USER");

                // Ends the header line; the TBTEMP and TBDATA lines each end with their own
                // newline.
                command.Append("\n");

                // Now we accumulate the UserMat variable definitions as we will need them to check for 
                // the TB command array index values
                variableNames = new List<string>();
                for (int ivar = 0; ivar < materialPropertyData.Variables.Count; ++ivar)
                {
                    variableNames.Add(materialPropertyData.Variables.Get(ivar).Name);
                }

                // create a dictionary of variable definitions
                SortedDictionary<int, string> varDef = new SortedDictionary<int, string>();
                for (int ivar = 0; ivar < materialPropertyData.Dependents.Count; ++ivar)
                {
                    // get the variable indices
                    string optVarIndex = materialPropertyData.Dependents.Get(ivar).GetQualifierActiveOptionByName("UserMat Constant");
                    // The sorted keys make constants come out in ascending index order, whatever
                    // the order of the dependents. Convert.ToInt32 gives 0 for a null option and
                    // throws FormatException for text that is not an integer; a repeated index
                    // makes Add throw ArgumentException.
                    varDef.Add(Convert.ToInt32(optVarIndex), materialPropertyData.Dependents.Get(ivar).Name);
                }

                // Get the independent variable; should be only one..
                IDataVariable indepVar = materialPropertyData.GetVariableByType("Temperature");

                // For every constant set..
                for (int icset = 0; icset < numConstSets; icset++)
                {
                    // <nset> constant sets
                    // Get k-th constant set of the variables.
                    // There must be only one independent variable left
                    ISortedVariableTable rSet = table.UniqueSet.Get(icset);

                    if (indepVar != null)
                    {
                        IDatum temp = rSet.GetDatum(0, "Temperature", inputSettings.UnitSystem);
                        // A set with no temperature datum gets no TBTEMP line.
                        if (temp != null)
                        {
                            // The value is in the input unit system, so TBTEMP is written in those
                            // units.
                            double dTempVal = temp.GetConvertedDatum(inputSettings.UnitSystem, "Temperature").Value;
                            // MELMEDEX will always assume the temperature dependent data unless the TBTEMP is
                            // specified. If there's just one dataset and it has zero-temperature then we
                            // don't need to explicitly write out the TBTEMP command. Otherwise we want to be
                            // explicit.
                            if (numConstSets > 1 || (numConstSets == 1 && !Melmedex.Math.Compare.EqualRelative(MELMEDEXMatPropCmdsUtils.TINY_VAL, dTempVal)))
                                command.AppendFormat(CultureInfo.InvariantCulture, "TBTEMP,{0:g}\n", dTempVal);
                        }
                    }

                    // irecord is the 1-based index of the next constant; irecfield counts the
                    // values on the current TBDATA line (0 to 5). Both carry on across rows but
                    // restart for each constant set.
                    int irecord = 1;
                    int irecfield = 0;

                    for (int irow = 0; irow < rSet.Count; irow++)
                    {
                        foreach (KeyValuePair<int, string> var in varDef)
                        {
                            // A new line ends in "," after the header, so the first value goes
                            // straight after it.
                            if (irecfield == 0)
                            {
                                // Set the variable index array
                                command.AppendFormat(CultureInfo.InvariantCulture, "TBDATA,{0},", irecord);
                            }
                            // Fills skipped indices with empty fields. The loop only counts
                            // upward, so it assumes the key is not below irecord. Example: keys 1,
                            // 2, 4 with values a, b, c give "TBDATA,1,a,b,,c".
                            while (irecord != var.Key)
                            {
                                // Remove the last newline in the field (or the last "," of the header), and change it to ",\n"
                                command.Length -= 1;
                                command.Append(",\n");
                                ++irecord;
                                if (++irecfield == 6)
                                {
                                    // A line of six fields is full, so the gap goes on in a new
                                    // TBDATA line starting at the next index.
                                    irecfield = 0;
                                    command.AppendFormat(CultureInfo.InvariantCulture, "TBDATA,{0},", irecord);
                                }
                            }
                            // Get the variable data from the dependent variables
                            IDatum dep = rSet.GetDatum(irow, var.Value, inputSettings.UnitSystem);

                            // A null datum writes nothing and leaves irecord on this key, so the
                            // gap loop for the next key turns it into an empty field.
                            if (dep != null)
                            {
                                
                                // Remove the last newline in the field, and change it to ","
                                if(irecfield != 0)
                                {
                                    // Only when irecfield is not 0; at 0 the text ends in the
                                    // header's ",", so nothing is stripped.
                                    command.Length -= 1;
                                    command.Append(",");
                                }

                                // Format as exact as possible to avoid unnecessary total size of the rst/rth/rmg
                                command.AppendFormat(CultureInfo.InvariantCulture, "{0:g}\n", dep.Value);
                                // Six values per line: eight constants give "TBDATA,1,v1,...,v6"
                                // and then "TBDATA,7,v7,v8".
                                ++irecord;
                                if (++irecfield == 6)
                                    irecfield = 0;
                            }
                        }
                    }
                }
            }
            command.Append("! End User Defined Material Model\n");
        }
    }
}
