/*
 * Builds the solver command text for one material by concatenating the command strings of its
 * properties. When nonlinear effects are off, CreateCommand first changes the material itself: a
 * B-H curve forces an isotropic relative permeability of 10000, and a demagnetization curve fills
 * a coercive force and residual induction property. Properties added this way are emitted by the
 * same pass as the user's own properties. Field-variable aliases come first, then each remaining
 * property goes to MELMEDEXMatPropCmdsFactory. Strength-limit properties are held back and written
 * together at the end as one TB block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

using Ans.ComponentSystem;
using Ans.TabularData;
using Melmedex.Core.Units;
using Melmedex.EngineeringData.Core;
using Melmedex.EngineeringData.Material;

namespace Melmedex.SolverManager.Proxies.MELMEDEX.Materials
{
    /// <summary>
    /// This class is responsible for the generation of MELMEDEX material model comamnds
    /// </summary>
    class MELMEDEXMatCmdsFactory : ICommandFactory
    {
        /// <summary>
        /// Shared by every method here. The preprocessing step adds properties to it and rewrites
        /// their data, so the caller's material is changed by CreateCommand. The write-only setter
        /// can swap it between calls.
        /// </summary>
        private IMaterial material;
        /// <summary>
        /// Read for the nonlinear flag, the analysis type and the unit system used in every
        /// conversion and unit lookup below.
        /// </summary>
        private MelmedexMaterialInputSettings inputSettings;
       
        public MELMEDEXMatCmdsFactory(IMaterial material, MelmedexMaterialInputSettings inputSettings)
        {
            this.material = material;
            this.inputSettings = inputSettings;
        }

        /// <summary>
        /// Output order: alias lines, then per-property commands in collection order, then the
        /// strength-limits block. When the nonlinear flag is false the material is modified before
        /// anything is emitted.
        /// </summary>
        public string CreateCommand()
        {
            string cmd = string.Empty;

            // Do some preprocessing if any.
            if(!this.inputSettings.bNonlinearEffects) {
                // Runs before the property loop, so the permeability and coercive-force properties
                // it may add are emitted by that loop like any user-defined property.
                this.PreProcessNonLinearCases();
            }
            if (material != null && material.GetPropertyByType("Field Variable") != null) {
                // Alias assignments are written before any property command.
                cmd += ProcessFieldVariableAliases();
            }
            var isAcousticAnalysis = MELMEDEXAcousticCmdsFactory.IsAcousticAnalysis(inputSettings);
            // Strength-limit properties are not emitted one by one in the loop; this flag only
            // records that at least one was seen.
            bool isStrengthLimitsProperty= false;
            foreach (IMaterialProperty property in material.MaterialProperties)
            {
                // Field Variable is skipped here because its aliases were already written above.
                if (property.TypeName != "Field Variable")
                {
                    // Acoustic properties in an acoustic analysis fall through both branches and
                    // produce no command here.
                    if (MELMEDEXMatPropCmdsUtils.IsStrengthLimitsProperty(property))
                    {
                        isStrengthLimitsProperty = true;
                    }

                    else if (!(isAcousticAnalysis && MELMEDEXAcousticCmdsFactory.IsAcousticProperty(property)))
                    {
                        // We need mutual exceptions here
                        if (SupportsMutualExceptions(property))
                        {
                            // Viscosity and Specific Heat emit one command per data set. Behavior
                            // and DefinitionMethod are copied from each data set onto the shared
                            // property before its factory is built. After the loop the property is
                            // left holding the last data set's values.
                            foreach(IMaterialPropertyData matpropertydata in property.MaterialPropertyDatas)
                            {
                                property.Behavior = matpropertydata.Behavior;
                                property.DefinitionMethod = matpropertydata.DefinitionMethod;
                                ICommandFactory cmdsFactory = new MELMEDEXMatPropCmdsFactory(material, property, inputSettings);
                                cmd += cmdsFactory.CreateCommand();
                            }
                            // Prevents the single-command path below from emitting the property a
                            // second time.
                            continue;
                        }
                        ICommandFactory propertyCmdsFactory = new MELMEDEXMatPropCmdsFactory(material, property, inputSettings);
                        cmd += propertyCmdsFactory.CreateCommand();
                    }
                }
            }
            if(isStrengthLimitsProperty)
            {
                // Appended after all other property commands.
                cmd += ProcessStrengthLimitsProperties();
            }
            return cmd;
        }

        public IMaterial Material
        {
            set { material = value; }
        }
        public MelmedexMaterialInputSettings InputSettings
        {
            set { inputSettings = value; }
        }

        /// <summary>
        /// adding any new code for supporting mutual exceptions in a separte function to reduce 
        /// confusion
        /// </summary>
        /// <param name="materialProperty"></param>
        /// <returns></returns>
        bool SupportsMutualExceptions(IMaterialProperty materialProperty)
        {
            // Returns true only for these two type names; every other property is emitted once
            // with its own Behavior and DefinitionMethod.
            switch (materialProperty.TypeName)
            {
                case "Viscosity":
                case "Specific Heat":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// For B-H Curve, relative permeability is auto-generated as isotropic with a value of 10,000.
        /// For a Demagnetization B-H Curve, coercive force and residual induction are derived from the curve.
        /// </summary>
        private void PreProcessNonLinearCases()
        {
            IMaterialProperty bhCurve = material.GetPropertyByType("B-H Curve");
            IMaterialProperty demagCurve = material.GetPropertyByType("Demagnetization B-H Curve");
            bool isOrthotropicBHCurve = false;
            var mp = material.GetPropertyByType("Relative Permeability");
            // isOrthotropicBHCurve can only be true when bhCurve is non-null, so the branch below
            // runs for any B-H curve, whatever behavior the permeability had.
            if (mp != null && mp.Behavior == "Orthotropic" && bhCurve != null)
                isOrthotropicBHCurve = true;

            // For orthotropic B-H curve, relative permeability is auto-generated as isotropic.
            if (isOrthotropicBHCurve || bhCurve != null)
            {
                // Relative permeability is auto-generated.
                if (mp == null)
                {
                    // A permeability property is created when the material has none, so a B-H
                    // curve always leaves one behind.
                    mp = material.MaterialProperties.AddNew();
                    mp.TypeName = "Relative Permeability";
                }

                // Overwrites an orthotropic behavior, so the isotropic data set is the one the
                // permeability command is built from.
                mp.Behavior = "Isotropic";
                IVariableTable permeability = mp.GetMaterialPropertyDataByType("Relative Permeability", null, "Isotropic");
                IDataVariable relVar = null;
                if (permeability == null)
                {
                    // No isotropic data set exists yet, so one is created with a new permeability
                    // variable to hold the value.
                    permeability = mp.MaterialPropertyDatas.AddNew();
                    permeability.TypeName = "Relative Permeability";
                    permeability.Behavior = "Isotropic";
                    relVar = permeability.Variables.AddNew("Relative Permeability", true, String.Empty);
                }

                else
                {
                    relVar = permeability.GetVariableByType("Relative Permeability");
                }

                // Get the unit on the fly.
                String unit = String.Empty;
                // The unit is looked up only when the settings name a known unit system; otherwise
                // the value is stored with an empty unit string.
                List<String> unitSysNames = new List<string>(UnitsManager.GetUnitSystemNames());
                if (unitSysNames.Contains(inputSettings.UnitSystem))
                {
                    unit = UnitsManager.GetQuantityUnitForUnitSystem(inputSettings.UnitSystem, "Relative Permeability");
                }

                // Writes 10000 into row 0, replacing any isotropic permeability value the user had
                // entered.
                if (relVar != null)
                    relVar.SetDatum(0, 10000, unit, false);
            }

            // Derive coercive force from the first row and residual induction from the last row of the demag curve.
            if (demagCurve != null)
            {
                double hfield = 0.0;
                double bfield = 0.0;
                String hUnit = String.Empty;
                String bUnit = String.Empty;

                var curve = demagCurve.GetMaterialPropertyDataByType("Demagnetization B-H Curve", null, null);
                // If the curve data is missing or has no rows, H and B stay 0.0 with empty units.
                // The coercive-force property is still created or updated, and receives those
                // zeros.
                if (curve != null && curve.RowsCount > 0)
                {
                    var hVariable = curve.GetMaterialVariableByType("Magnetic Field Intensity");
                    // Coercive force is taken from the first row, converted to the settings' unit
                    // system.
                    var hDatum = hVariable.GetConvertedDatum(0, inputSettings.UnitSystem, false);

                    hfield = hDatum.Value;
                    hUnit = hDatum.Unit;

                    var bVariable = curve.GetMaterialVariableByType("Magnetic Flux Density");
                    // RowsCount > 0 is checked above, so the cast cannot wrap. For example, 6 rows
                    // read row 5.
                    uint lastRow = (uint)(curve.RowsCount - 1);
                    var bDatum = bVariable.GetConvertedDatum(lastRow, inputSettings.UnitSystem, false);

                    bfield = bDatum.Value;
                    bUnit = bDatum.Unit;
                }

                IDataVariable coerceVar = null;
                IDataVariable remainingVar = null;
                IMaterialProperty prop = material.GetPropertyByType("Coercive Force & Residual Induction");
                if (prop == null)
                {
                    // Creates the derived property with a single data set holding both variables.
                    prop = material.MaterialProperties.AddNew();
                    prop.TypeName = "Coercive Force & Residual Induction";

                    var d = prop.MaterialPropertyDatas.AddNew();
                    d.TypeName = "Coercive Force & Residual Induction";
                    coerceVar = d.Variables.AddNew("Coercive Force", false, String.Empty);
                    remainingVar = d.Variables.AddNew("Residual Induction", false, String.Empty);
                }

                else
                {
                    // Reuses the existing property's variables. If either lookup returns null,
                    // nothing is written below.
                    var d = prop.GetMaterialPropertyDataByType("Coercive Force & Residual Induction", null, null);
                    coerceVar = d.Variables.GetByType("Coercive Force");
                    remainingVar = d.Variables.GetByType("Residual Induction");
                }

                // Set the data.
                if (coerceVar != null && remainingVar != null)
                {
                    // Coercive force is stored as a magnitude, so a first-row H of -900 becomes
                    // 900. Residual induction keeps its sign.
                    coerceVar.SetDatum(0, System.Math.Abs(hfield), hUnit, false);
                    remainingVar.SetDatum(0, bfield, bUnit, false);
                }
            }
        }

        /// <summary>
        /// Processes the strength limits material properties; 'Stress Limits', 'Tsai-Wu Constants', 
        /// 'Puck Constants' and 'LaRc03/04 Constants'
        /// </summary>
        /// <returns></returns>
        private string ProcessStrengthLimitsProperties()
        {
            // This fixed order decides which property's label heads the TB line (the first one
            // accepted) and the order in which their TBDATA lines are written.
            string[] strengthLimitsproperties = new[] { "Stress Limits", "Tsai-Wu Constants", "Puck Constants", "LaRc03/04 Constants" };
            // The TB,FAIL command support either multi-variate with 
            // temperature as sweep or only single variate with temperature, hence hanlding it 
            // separetly
            // Iterate through all associated properties and find the properties with sweepable
            // temperature variable

            ISortedVariableTable temperatureTableForMaxPoints = null;
            // Keyed by type name. Each type is looked up once per material, so Add cannot meet a
            // duplicate key.
            Dictionary<string, Tuple<IMaterialProperty, ISortedVariableTable>> strengthLimitToTemperatureMap = new Dictionary<string, Tuple<IMaterialProperty, ISortedVariableTable>>();
            StringBuilder outputString = new StringBuilder();
            foreach (var strengthLimitProperty in strengthLimitsproperties)
            {
                
                var property = this.material.GetPropertyByType(strengthLimitProperty);
                if (property == null)
                    continue;
                var data = property.GetMaterialPropertyDataByType(property.TypeName, property.DefinitionMethod, property.Behavior);
                if (data == null)
                    continue;
                // We support strength limits properties only with temperature.
                var fieldVariables = MELMEDEXMatPropCmdsUtils.FindFieldVariables(data);
                // Rejects more than one field variable, or a single one that is not Temperature.
                // The property is skipped, and only a comment line is written for it.
                if(fieldVariables.Count > 1 || 
                    (fieldVariables.Count == 1 && 
                    fieldVariables.Keys.First().TypeName != "Temperature" ))
                {
                    outputString.AppendFormat("\n! Material property {0}, doesn't support field variables (other than {2}) for TB,{1}.",
                        property.Name, MELMEDEXMatPropCmdsUtils.GetMaterialPropertyLabel(property), "Temperature");
                    continue;
                }
                // Rows grouped and sorted by temperature; UniqueSet holds one entry per distinct
                // temperature.
                var temperatureTable = data.GetSortedRowSet("Temperature");
                strengthLimitToTemperatureMap.Add(strengthLimitProperty, Tuple.Create(property, temperatureTable));
                // Sort and find the maximum temperature data sample
                if (temperatureTableForMaxPoints == null || temperatureTable.UniqueSet.Count > temperatureTableForMaxPoints.UniqueSet.Count)
                {
                    // Keeps the table with the most distinct temperatures. With Stress Limits at 3
                    // temperatures and Puck at 5, the block uses 5.
                    temperatureTableForMaxPoints = temperatureTable;
                }
            }
            // Nothing accepted: the result is any warning lines followed by a newline.
            if (temperatureTableForMaxPoints == null || strengthLimitToTemperatureMap.Count == 0)
            {
                outputString.AppendFormat("\n");
                return outputString.ToString();
            }
            // Currently we only use temperature dependent multi-variate for input.
            var firstPropertytable = strengthLimitToTemperatureMap.First().Value;
            // One header for all accepted properties. Its third field is the distinct-temperature
            // count of the largest table.
            outputString.AppendFormat(System.Globalization.CultureInfo.InvariantCulture,
                "\nTB,{0},{1},{2},20,1\n", MELMEDEXMatPropCmdsUtils.GetMaterialPropertyLabel(firstPropertytable.Item1), MELMEDEXMatPropCmdsUtils.MATERIAL_ID_TOKEN, temperatureTableForMaxPoints.UniqueSet.Count);

            foreach (var strengthLimitProperty in strengthLimitsproperties)
            {
                if (!strengthLimitToTemperatureMap.ContainsKey(strengthLimitProperty))
                    continue;
                var strengthLimitProperyTable = strengthLimitToTemperatureMap[strengthLimitProperty];
                var temperatureTable = strengthLimitProperyTable.Item2;

                // Get the temperature values if needed, issue already sorted table if temperatures
                // are not available
                for(int i=0;i<temperatureTableForMaxPoints.UniqueSet.Count;i++)
                {
                    // TBTEMP lines are written only when there are several temperatures. They are
                    // repeated for every property and use the temperatures of the largest table,
                    // not the property's own.
                    if(temperatureTableForMaxPoints.UniqueSet.Count >  1)
                    {
                        var temperature = temperatureTableForMaxPoints.UniqueSet.Get(i).GetDatum(0, "Temperature", inputSettings.UnitSystem);
                        outputString.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "TBTEMP,{0:g}\n", temperature.GetConvertedDatum(inputSettings.UnitSystem, "Temperature").Value);
                    }
                    // A property with fewer temperatures repeats its first row. With 2
                    // temperatures in a 5-point block, i = 0 and 1 use its own rows, and i = 2 to
                    // 4 reuse row 0.
                    var temperaturetablerow = (temperatureTable.UniqueSet.Count > i) ? temperatureTable.UniqueSet.Get(i) : temperatureTable.UniqueSet.Get(0);
                    // The TBDATA index is the variable's position in this layout. Skipped
                    // Temperature and dummy entries leave gaps rather than shifting later indices.
                    var layout = MELMEDEXMatPropCmdsUtils.GetVariableLayout(strengthLimitToTemperatureMap[strengthLimitProperty].Item1);
                    for(int k=0;k<layout.Count; k++)
                    {
                        if (layout[k] == "Temperature"
                           || layout[k] == MELMEDEXMatPropCmdsUtils.DUMMY_VARIABLE_NAME)
                        {
                            continue;
                        }
                        // Variables with no datum in this row produce no TBDATA line.
                        var datumVariable = temperaturetablerow.GetDatum(0, layout[k], inputSettings.UnitSystem);
                        if (datumVariable != null)
                        {
                            outputString.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "TBDATA,{0},{1:g}\n", k, datumVariable.Value);
                        }
                    }
                }
            }


            return outputString.ToString();
        }


        /// <summary>
        /// Writes one alias assignment line per qualifier, excluding the localized-name, behavior
        /// and definition qualifiers. A qualification "X:Y" on qualifier Q gives "X = 'Y' ! Q".
        /// </summary>
        private string ProcessFieldVariableAliases()
        {
            StringBuilder command = new StringBuilder();
            IMaterialProperty prop = material.GetPropertyByType("Field Variable");
            if (prop == null)
            {
                return "";
            }

            // Qualifiers are read from the Field Variable data set when it exists, otherwise from
            // the property itself.
            IMaterialPropertyData d = prop.GetMaterialPropertyDataByType(
                "Field Variable", string.Empty, string.Empty);
            IQualifierColl qc;
            if (d != null)
            {
                qc = d.QualifierColl;
            }

            else
            {
                qc = prop.QualifierColl;
            }

            foreach (IQualifier iq in qc)
            {
                if (iq.Name != "Localized Name" && 
                    iq.Name != "Behavior" &&
                    iq.Name != "Definition")
                {
                   // The qualification must split into exactly two parts. No colon, or more than
                   // one, throws and aborts the whole material's CreateCommand.
                   var tokens = iq.Qualification.Split(':');
                   if(tokens.Length != 2)
                   {
                       throw new DataException("Field variable qualifier collection contains qualifiers that are not in the proper format");
                   }

                    command.AppendFormat(
                        System.Globalization.CultureInfo.InvariantCulture,
                        "{0} = '{1}' ! {2}\n", tokens[0], tokens[1], iq.Name);
                }
            }

            return command.ToString();
        }

    }
}
