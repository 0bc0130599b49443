/*
 * Builds the solver command text for a material's acoustic properties, and returns an empty string
 * unless the physics flags include acoustics. CreateCommand looks up seven fixed property slots
 * and records which of them are defined. It then writes one of two outputs: separate
 * MP/MPTEMP/MPDATA commands for each property when no data depends on frequency or the analysis is
 * modal, or a single frequency-dependent TB,AFDM table otherwise. PopulateGIL loads the tabular
 * data for the interpolated paths into GeneralInterpolationLibrary instances and gathers the
 * sorted union of temperature and frequency points that drive the output loops. CreateCommand
 * fills two lists that the table writer and the dependency checks also read, so those lists are
 * only meaningful after CreateCommand has run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Ans.ComponentSystem;
using Ans.GIL.Interop;
using Ans.TabularData;
using Melmedex.Core.Units;
using Melmedex.EngineeringData;
using Melmedex.EngineeringData.Core;
using Melmedex.EngineeringData.Material;

namespace Melmedex.SolverManager.Proxies.MELMEDEX.Materials
{
    /// <summary>
    /// Command factory for one material and one set of input settings; the write-only Material and
    /// InputSettings properties can swap either one before CreateCommand is called again.
    /// </summary>
    internal class MELMEDEXAcousticCmdsFactory : ICommandFactory
    {
        private IMaterial material;
        private MelmedexMaterialInputSettings inputSettings;
        /// <summary>
        /// Property data found by CreateCommand, in slot order, with undefined slots skipped. The
        /// table path builds one interpolator per entry, so the Nth interpolator belongs to the Nth
        /// entry here.
        /// </summary>
        private List<IMaterialPropertyData> definedMaterialPropertyDatas;
        /// <summary>
        /// One flag per acoustic slot, seven once CreateCommand has done its lookups: density,
        /// speed of sound, dynamic viscosity, thermal conductivity, specific heat at constant
        /// pressure, specific heat at constant volume, bulk viscosity. This order decides which
        /// TBDATA column each value lands in.
        /// </summary>
        private List<bool> definedAcousticPropertyList;

        public MELMEDEXAcousticCmdsFactory(IMaterial material, MelmedexMaterialInputSettings inputSettings)
        {
            this.material = material;
            this.inputSettings = inputSettings;
            definedMaterialPropertyDatas = new List<IMaterialPropertyData>();
            definedAcousticPropertyList = new List<bool>();
        }

        public string CreateCommand()
        {
            // Both lists are cleared so that calling this again on the same instance does not
            // append a second set of seven slots.
            definedMaterialPropertyDatas.Clear();
            definedAcousticPropertyList.Clear();
            var commandString = new StringBuilder();
            // Settings without the acoustic flag return an empty string before any property is
            // looked up.
            if (!IsAcousticAnalysis(inputSettings))
            {
                return commandString.ToString();
            }

            IMaterialPropertyData mtDensityData;
            // GetPropertyData returns true exactly when it sets non-null data, so each flag
            // matches whether its data was added to the list.
            bool defDensity = GetPropertyData(material, "Density", null, null, out mtDensityData);
            if (mtDensityData != null)
            {
                definedMaterialPropertyDatas.Add(mtDensityData);
            }
            definedAcousticPropertyList.Add(defDensity);

            IMaterialPropertyData mtSoundSpeedData;
            bool defSoundSpeed = GetPropertyData(material, "Speed of Sound", null, null, out mtSoundSpeedData);
            if (mtSoundSpeedData != null)
            {
                definedMaterialPropertyDatas.Add(mtSoundSpeedData);
            }
            definedAcousticPropertyList.Add(defSoundSpeed);

            IMaterialPropertyData mtVisDynData;
            // Dynamic viscosity is first looked up with no definition method and, failing that,
            // with "Dynamic", so either form fills the same slot.
            bool defVisDyn = GetPropertyData(material, "Viscosity", null, null, out mtVisDynData);
            if (!defVisDyn)
            {
                defVisDyn = GetPropertyData(material, "Viscosity", "Dynamic", null, out mtVisDynData);
            }
            if (mtVisDynData != null)
            {
                definedMaterialPropertyDatas.Add(mtVisDynData);
            }
            definedAcousticPropertyList.Add(defVisDyn);

            IMaterialPropertyData mtThermCondData;
            bool defThermCond = GetPropertyData(material, "Thermal Conductivity", null, "Isotropic", out mtThermCondData);
            if (mtThermCondData != null)
            {
                definedMaterialPropertyDatas.Add(mtThermCondData);
            }
            definedAcousticPropertyList.Add(defThermCond);

            IMaterialPropertyData mtSpecHeatData;
            // Specific heat uses the same fallback: an entry without a definition method wins over
            // one marked "Constant Pressure".
            bool defSpecHeat = GetPropertyData(material, "Specific Heat", null, null, out mtSpecHeatData);
            if (!defSpecHeat)
            {
                defSpecHeat = GetPropertyData(material, "Specific Heat", "Constant Pressure", null, out mtSpecHeatData);
            }
            if (mtSpecHeatData != null)
            {
                definedMaterialPropertyDatas.Add(mtSpecHeatData);
            }
            definedAcousticPropertyList.Add(defSpecHeat);

            IMaterialPropertyData mtSpecHeatConstVolumeData;
            bool defSpecHeatConstVolume = GetPropertyData(material, "Specific Heat", "Constant Volume", null,
                out mtSpecHeatConstVolumeData);
            if (mtSpecHeatConstVolumeData != null)
            {
                definedMaterialPropertyDatas.Add(mtSpecHeatConstVolumeData);
            }
            definedAcousticPropertyList.Add(defSpecHeatConstVolume);

            IMaterialPropertyData mtVisBulkData;
            bool defVisBulk = GetPropertyData(material, "Viscosity", "Bulk", null, out mtVisBulkData);
            if (mtVisBulkData != null)
            {
                definedMaterialPropertyDatas.Add(mtVisBulkData);
            }
            definedAcousticPropertyList.Add(defVisBulk);

            IsMaterialDataTemperatureDependentOnly();
            // True when any defined property has a Frequency field variable.
            bool isFreqDependent = IsMaterialDataFreqDependent();

            var isModalAcouMA = IsModalAcousticsAnalysis(inputSettings);

            // Modal acoustic analyses always take this per-property path, even with
            // frequency-dependent data. AddCommandForMaterialPropertyData may still evaluate
            // frequency data at its default value.
            if (!isFreqDependent || isModalAcouMA)
            {
                if (defDensity)
                {
                    AddCommandForMaterialPropertyData(mtDensityData, commandString);
                }
                if (defSoundSpeed)
                {
                    AddCommandForMaterialPropertyData(mtSoundSpeedData, commandString);
                }
                if (defVisDyn)
                {
                    AddCommandForMaterialPropertyData(mtVisDynData, commandString);
                }
                if (defThermCond)
                {
                    AddCommandForMaterialPropertyData(mtThermCondData, commandString);
                }
                if (defSpecHeat)
                {
                    AddCommandForMaterialPropertyData(mtSpecHeatData, commandString);
                }
                if (defSpecHeatConstVolume)
                {
                    AddCommandForMaterialPropertyData(mtSpecHeatConstVolumeData, commandString);
                }
                if (defVisBulk)
                {
                    AddCommandForMaterialPropertyData(mtVisBulkData, commandString);
                }
            }
            else
            {
                // One interpolator is built per entry of definedMaterialPropertyDatas, in the same
                // order. uniqueFieldData collects every temperature and frequency point across all
                // properties, sorted and without duplicates, so the table is written on the
                // combined grid. Example: density given at 20 and 40 and sound speed at 30 produce
                // rows for 20, 30 and 40.
                var gilInstances = new List<GeneralInterpolationLibrary>();
                var uniqueFieldData = new Dictionary<string, SortedSet<double>>
                {
                    { "Temperature", new SortedSet<double>() },
                    { "Frequency", new SortedSet<double>() }
                };
                foreach (IMaterialPropertyData materialPropertyData in definedMaterialPropertyDatas)
                {
                    gilInstances.Add(new GeneralInterpolationLibrary());
                    PopulateGIL(gilInstances.Last(), materialPropertyData, ref uniqueFieldData);
                }
                // The table header names the material through MATERIAL_ID_TOKEN rather than a
                // numeric ID.
                commandString.AppendFormat("TB,AFDM,{0}, , ,MAT\n", MELMEDEXMatPropCmdsUtils.MATERIAL_ID_TOKEN);

                bool hasTempData = uniqueFieldData["Temperature"].Count > 0;
                // With temperature data, each temperature gets a full set of frequency blocks.
                // Without it, WriteFrequencyData runs once with its default temperature, which is
                // never written or queried because no interpolator then has a Temperature
                // variable.
                if (hasTempData)
                {
                    foreach (double temp in uniqueFieldData["Temperature"])
                    {
                        WriteFrequencyData(uniqueFieldData, ref gilInstances, commandString, hasTempData, temp);
                    }
                }
                else
                {
                    WriteFrequencyData(uniqueFieldData, ref gilInstances, commandString, hasTempData);
                }
            }
            return commandString.ToString();
        }

        private void AddCommandForMaterialPropertyData(IMaterialPropertyData materialPropertyData, StringBuilder commandString)
        {
            // Properties with no field variables, or with Temperature as their only field
            // variable, go to the constant and temperature-table writers using the raw row count;
            // a single row is flagged as a constant. Every other property is interpolated.
            var fieldVariables = MELMEDEXMatPropCmdsUtils.FindFieldVariables(materialPropertyData);
            if (fieldVariables.Count == 0 || IsMaterialPropertyDataTemperatureDependentOnly(materialPropertyData))
            {
                var rowsCount = materialPropertyData.RowsCount;
                MELMEDEXMatPropConstantCmd.CreateMPTEMP(materialPropertyData, rowsCount, commandString, inputSettings.UnitSystem);
                MELMEDEXMatPropConstantCmd.CreateMPandMPDATA(materialPropertyData, null, rowsCount, 1 == rowsCount, commandString, inputSettings);
            }
            else
            {
                var gilInstance = new GeneralInterpolationLibrary();
                var uniqueFieldData = new Dictionary<string, SortedSet<double>>
                {
                    { "Temperature", new SortedSet<double>() },
                    { "Frequency", new SortedSet<double>() }
                };
                PopulateGIL(gilInstance, materialPropertyData, ref uniqueFieldData);
                WriteMPTempCommandForFrequencyDependentData(materialPropertyData, uniqueFieldData, ref gilInstance, commandString);
            }
        }

        /// <summary>
        /// Writes nothing when the property has no frequency points. Otherwise it picks the
        /// single-MP writer when there is no temperature data, or the MPTEMP/MPDATA writer when
        /// there is.
        /// </summary>
        private void WriteMPTempCommandForFrequencyDependentData(IMaterialPropertyData materialPropertyData,
            Dictionary<string, SortedSet<double>> uniqueFieldData, ref GeneralInterpolationLibrary gilInstance, StringBuilder commandString)
        {
            bool hasFreqData = uniqueFieldData["Frequency"].Count > 0;
            if (!hasFreqData)
            {
                return;
            }
            bool hasTempData = uniqueFieldData["Temperature"].Count > 0;
            if (!hasTempData)
            {
                WriteMPCommandForFieldVariableDependentData(materialPropertyData, uniqueFieldData, ref gilInstance, commandString);
            }
            else
            {
                WriteMPTempMPDataCommandForFieldVariableDependentData(materialPropertyData, uniqueFieldData, ref gilInstance, commandString);
            }
        }

        private void WriteMPTempMPDataCommandForFieldVariableDependentData(IMaterialPropertyData materialPropertyData,
            Dictionary<string, SortedSet<double>> uniqueFieldData, ref GeneralInterpolationLibrary gilInstance, StringBuilder commandString)
        {
            if (!uniqueFieldData.ContainsKey("Temperature") || uniqueFieldData["Temperature"].Count == 0)
            {
                return;
            }
            // Only the first dependent variable is written; its type name and the data's
            // definition method give the label used on every MPDATA line.
            IDataVariable dependentVariable = materialPropertyData.Dependents.Get(0);
            var dependentCmdSuffix = MELMEDEXMatPropCmdsUtils.GetMaterialVariableLabel(dependentVariable.TypeName,
                materialPropertyData.DefinitionMethod);

            int index = 1;
            var datumData = new List<double>();
            // A blank MPTEMP line comes before the numbered entries. Each temperature point is
            // then numbered from 1, and the interpolator is queried with Temperature alone, taking
            // element [0,0] of the result.
            commandString.AppendFormat("MPTEMP,,,,,,,,\n");
            foreach (double fieldData in uniqueFieldData["Temperature"])
            {
                Ans.GIL.Interop.GeneralInterpolationLibraryQuery query = new GeneralInterpolationLibraryQuery();
                commandString.AppendFormat(CultureInfo.InvariantCulture, "MPTEMP,{0},{1:g}\n", index++, fieldData);
                query.AddQueryVariable("Temperature", new[] { fieldData });
                datumData.Add((gilInstance.Query(query))[0, 0]);
            }

            int mpDataIndex = 1;
            var newlineChar = string.Empty;
            foreach (double datum in datumData)
            {
                // Each MPDATA line holds at most six values and starts with the 1-based index of
                // its first value; every line after the first is preceded by a newline. Example:
                // eight temperatures give "MPDATA,label,token,1" with values 1 to 6, then a new
                // line "MPDATA,label,token,7" with values 7 and 8, then the closing newline.
                if (mpDataIndex == 1 || ((mpDataIndex - 1) % 6) == 0)
                {
                    if (mpDataIndex == 1)
                    {
                        newlineChar = string.Empty;
                    }
                    if (mpDataIndex != 1 && (mpDataIndex - 1) % 6 == 0)
                    {
                        newlineChar = "\n";
                    }
                    commandString.AppendFormat("{0}MPDATA,{1},{2},{3}", newlineChar, dependentCmdSuffix, MELMEDEXMatPropCmdsUtils.MATERIAL_ID_TOKEN, mpDataIndex);
                }
                commandString.AppendFormat(CultureInfo.InvariantCulture, ",{0}", datum);
                mpDataIndex++;
            }
            commandString.AppendFormat("\n");
        }

        private void WriteMPCommandForFieldVariableDependentData(IMaterialPropertyData materialPropertyData,
            Dictionary<string, SortedSet<double>> uniqueFieldData, ref GeneralInterpolationLibrary gilInstance, StringBuilder commandString)
        {
            // This writer produces output only when there is no temperature data.
            bool hasTempData = uniqueFieldData["Temperature"].Count > 0;
            if (hasTempData)
            {
                return;
            }
            Ans.GIL.Interop.GeneralInterpolationLibraryQuery query = new GeneralInterpolationLibraryQuery();
            // Every field variable other than Temperature is fixed at its "Default Data" value, so
            // the single MP value is the property evaluated at, for example, the default
            // frequency.
            foreach (var fieldVariableName in uniqueFieldData.Keys)
            {
                if (fieldVariableName == "Temperature")
                {
                    continue;
                }
                var fieldVariableData = GetDefaultDataValueForFieldVariable(materialPropertyData, fieldVariableName, inputSettings);
                query.AddQueryVariable(fieldVariableName, new[] { fieldVariableData});
            }
            IDataVariable dependentVariable = materialPropertyData.Dependents.Get(0);
            var dependentCmdSuffix = MELMEDEXMatPropCmdsUtils.GetMaterialVariableLabel(dependentVariable.TypeName,
                materialPropertyData.DefinitionMethod);
            var datumData = gilInstance.Query(query);
            commandString.AppendFormat(CultureInfo.InvariantCulture, "MP,{0},{1},{2}\n", dependentCmdSuffix, MELMEDEXMatPropCmdsUtils.MATERIAL_ID_TOKEN, datumData[0, 0]);
        }

        private void WriteFrequencyData(Dictionary<string, SortedSet<double>> uniqueFieldData, ref List<GeneralInterpolationLibrary> gilInstances,
            StringBuilder commandString, bool hasTempData, double temp = double.MaxValue)
        {
            // Each frequency point produces one block: a TBFIELD line for temperature when
            // temperature data exists, one for frequency, then the seven slot values as TBDATA.
            foreach (double freq in uniqueFieldData["Frequency"])
            {
                if (hasTempData)
                {
                    commandString.AppendFormat(CultureInfo.InvariantCulture, "TBFIELD,{0},{1}\n", MaterialVariableTypeName.DefinedFieldVariables["Temperature"], temp);
                }
                commandString.AppendFormat(CultureInfo.InvariantCulture, "TBFIELD,{0},{1}\n", MaterialVariableTypeName.DefinedFieldVariables["Frequency"], freq);
                int index = 1;
                var str = string.Empty;
                var gilIndex = 0;
                foreach (bool isDefined in definedAcousticPropertyList)
                {
                    // The seven slots are split into six on a line starting "TBDATA,1" and the
                    // seventh on a new line starting "TBDATA,7".
                    if (index == 1 || index == 7)
                    {
                        str = index == 7 ? "\n" : string.Empty;
                        commandString.AppendFormat("{0}TBDATA,", str);
                        commandString.AppendFormat("{0}", index);
                    }
                    // An undefined slot writes an empty field so that later values keep their
                    // column positions.
                    if (!isDefined)
                    {
                        commandString.AppendFormat(", ");
                    }
                    else
                    {
                        // get the instance data
                        var query = new GeneralInterpolationLibraryQuery();
                        // Each interpolator is queried only with the variables it actually has, so
                        // a temperature-only property gets its value at this temperature whatever
                        // the frequency. gilIndex advances only on defined slots, which matches
                        // the one-interpolator-per-defined-property order built in CreateCommand.
                        var hasTemp = gilInstances[gilIndex].IndependentNames.Contains("Temperature");
                        var hasFreq = gilInstances[gilIndex].IndependentNames.Contains("Frequency");
                        if (hasTemp)
                        {
                            query.AddQueryVariable("Temperature", new[] { temp });
                        }
                        if (hasFreq)
                        {
                            query.AddQueryVariable("Frequency", new[] { freq });
                        }
                        var datumData = gilInstances[gilIndex++].Query(query);
                        // When the query yields nothing, no field is written for that slot.
                        if (datumData != null && datumData.Length > 0)
                        {
                            commandString.AppendFormat(CultureInfo.InvariantCulture, ",{0}", datumData[0, 0]);
                        }
                    }
                    index++;
                }
                commandString.AppendFormat("\n");
            }
        }

        /// <summary>
        /// Each field variable becomes an independent variable. Its values are converted to the
        /// settings' unit system, its range is set to their minimum and maximum, and its default
        /// comes from its "Default Data" qualifier. The values are merged into uniqueFieldData
        /// under the variable's type name, which must already be a key there. Dependent variables
        /// are loaded the same way, and then the interpolator is initialized as a linear spline.
        /// </summary>
        private void PopulateGIL(GeneralInterpolationLibrary gil, IMaterialPropertyData materialPropertyData,
            ref Dictionary<string, SortedSet<double>> uniqueFieldData)
        {
            Dictionary<IDataVariable, string> fieldVariables = MELMEDEXMatPropCmdsUtils.FindFieldVariables(materialPropertyData);
            if (fieldVariables == null)
            {
                return;
            }

            foreach (KeyValuePair<IDataVariable, string> fieldVariable in fieldVariables)
            {
                IDataVariable variable = fieldVariable.Key;
                var fieldData = new List<double>();
                foreach (IDatum datum in variable.DatumColl)
                {
                    var datumFieldData = datum.GetConvertedDatum(inputSettings.UnitSystem, variable.QuantityType).Value;
                    fieldData.Add(datumFieldData);
                }
                string typeName = variable.TypeName;
                IndependentVariable gilIndependentVariable = gil.AddIndependentVariable(typeName);
                gilIndependentVariable.Default = GetDefaultDataValueForFieldVariable(variable, inputSettings);
                gilIndependentVariable.Range = new Tuple<double, double>(fieldData.Min(), fieldData.Max());
                gilIndependentVariable.Data = fieldData;
                // The set is replaced by the sorted union, so points shared by several properties
                // appear only once.
                uniqueFieldData[typeName] = new SortedSet<double>(uniqueFieldData[typeName].Union(fieldData));
            }

            foreach (IDataVariable variable in materialPropertyData.Dependents)
            {
                string typeName = variable.TypeName;
                DependentVariable gilDependentVariable = gil.AddDependentVariable(typeName);
                var fieldData = new List<double>();
                foreach (IDatum datum in variable.DatumColl)
                {
                    var datumFieldData = datum.GetConvertedDatum(inputSettings.UnitSystem, variable.QuantityType).Value;
                    fieldData.Add(datumFieldData);
                }
                gilDependentVariable.Data = fieldData;
            }

            // Initialize runs only after every variable and its data have been set.
            gil.Initialize(Ans.GIL.Interop.GIL.Algorithm.LinearSpline);
        }

        /// <summary>
        /// Returns double.MinValue when the type name is not a defined field variable or no
        /// property data is given; otherwise it uses the overload below on the variable of that
        /// type.
        /// </summary>
        public static double GetDefaultDataValueForFieldVariable(IMaterialPropertyData materialPropertyData, string fieldVariableTypeName,
            MelmedexMaterialInputSettings settings)
        {
            if (!MaterialVariableTypeName.DefinedFieldVariables.ContainsKey(fieldVariableTypeName))
            {
                return double.MinValue;
            }
            if (materialPropertyData == null)
            {
                return double.MinValue;
            }
            var fieldVariable = materialPropertyData.GetVariableByType(fieldVariableTypeName);
            return GetDefaultDataValueForFieldVariable(fieldVariable, settings);
        }

        /// <summary>
        /// Reads the "Default Data" qualifier of a recognised field variable and converts it from
        /// the variable's unit to the settings' unit system. Returns double.MinValue for a null or
        /// unrecognised variable, and double.MaxValue when the qualifier is missing or its text
        /// does not parse as a number.
        /// </summary>
        public static double GetDefaultDataValueForFieldVariable(IDataVariable fieldVariable, MelmedexMaterialInputSettings settings)
        {
            if (fieldVariable == null ||
                !MaterialVariableTypeName.DefinedFieldVariables.ContainsKey(fieldVariable.TypeName))
            {
                return double.MinValue;
            }
            IQualifier qualifier = fieldVariable.GetQualifierByName("Default Data");

            double fieldData = double.MaxValue;
            double parsedData;
            if (qualifier != null && double.TryParse(qualifier.Qualification, out parsedData))
            {
                fieldData = UnitsManager.ConvertToUnitSystem(parsedData, fieldVariable.Unit, settings.UnitSystem, fieldVariable.QuantityType);
            }
            return fieldData;
        }

        private bool IsMaterialDataTemperatureDependentOnly()
        {
            foreach (var materialPropertyData in definedMaterialPropertyDatas)
            {
                var condition = IsMaterialPropertyDataTemperatureDependentOnly(materialPropertyData);

                if (condition == false)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// True only when the property has exactly one field variable and it is Temperature; no
        /// field variables, or Temperature plus Frequency, give false.
        /// </summary>
        private bool IsMaterialPropertyDataTemperatureDependentOnly(IMaterialPropertyData materialPropertyData)
        {
            var fieldVariables = MELMEDEXMatPropCmdsUtils.FindFieldVariables(materialPropertyData);
            if (fieldVariables.Count == 1)
            {
                return fieldVariables.Any(fv => fv.Key.TypeName.Equals("Temperature"));
            }
            return false;
        }

        private bool IsMaterialDataFreqDependent()
        {
            foreach (var materialPropertyData in definedMaterialPropertyDatas)
            {
                var fieldVariables = MELMEDEXMatPropCmdsUtils.FindFieldVariables(materialPropertyData);
                if (fieldVariables.Count >= 1 && fieldVariables.Any(fv => fv.Key.TypeName.Equals("Frequency")))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first data set of the named property whose definition method and behavior
        /// match the requested ones, with null and empty counting as equal. Example: asking for a
        /// null definition method matches data whose method is "" but not data marked "Dynamic".
        /// Returns false with null data when the property is absent or nothing matches.
        /// </summary>
        public bool GetPropertyData(IMaterial material, string typeName, string definitionMethod, string behavior, 
            out IMaterialPropertyData propertyData)
        {
            propertyData = null;
            IMaterialProperty property = material.GetPropertyByType(typeName);
            if (property == null)
            {
                return false;
            }
            foreach (IMaterialPropertyData data in property.MaterialPropertyDatas)
            {
                // && binds tighter than ||, so this reads as exact equality or both values empty.
                bool isDefEqual = data.DefinitionMethod == definitionMethod || string.IsNullOrEmpty(data.DefinitionMethod)
                             && string.IsNullOrEmpty(definitionMethod);
                bool isBehaviorEqual = data.Behavior == behavior || string.IsNullOrEmpty(data.Behavior)
                                  && string.IsNullOrEmpty(behavior);

                if (isDefEqual && isBehaviorEqual)
                {
                    propertyData = data;
                    return true;
                }
            }
            return false;
        }

        public IMaterial Material
        {
            set { material = value; }
        }

        public MelmedexMaterialInputSettings InputSettings
        {
            set { inputSettings = value; }
        }

        public static bool IsAcousticAnalysis(MelmedexMaterialInputSettings inputSettings)
        {
            // The physics type is a set of bit flags; acoustics only needs its own flag to be
            // among them.
            return ((inputSettings.kPhysicsType & PhysicsType.ATAcoustic) == PhysicsType.ATAcoustic);
        }

        public static bool IsModalAcousticsAnalysis(MelmedexMaterialInputSettings inputSettings)
        {
            // Modal acoustics needs both the acoustic physics flag and the modal analysis flag.
            return IsAcousticAnalysis(inputSettings) && ((inputSettings.kAnalysisType & AnalysisType.ATModal) == AnalysisType.ATModal);
        }

        /// <summary>
        /// Classifies a property as acoustic by its type name, and for specific heat and viscosity
        /// also by definition method. Example: specific heat with no definition method gives false,
        /// while viscosity with none gives true.
        /// </summary>
        public static bool IsAcousticProperty(IMaterialProperty prop)
        {
            switch (prop.TypeName)
            {
                case "Density":
                case "Speed of Sound":
                case "Thermal Conductivity":
                    return true;
                case "Specific Heat":
                    var condPres = prop.DefinitionMethod == "Constant Pressure";
                    var condVol = prop.DefinitionMethod == "Constant Volume";
                    return condPres || condVol;
                case "Viscosity":
                    var condDyn = string.IsNullOrEmpty(prop.DefinitionMethod) || prop.DefinitionMethod == "Dynamic";
                    var condBulk = prop.DefinitionMethod == "Bulk";
                    return condDyn || condBulk;
                default: return false;
            }
        }
    }
}
