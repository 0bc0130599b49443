/*
 * Holds the settings for a harmonic analysis and answers per-property questions from a
 * property-grid host: whether a property is shown, editable or valid, which editor style and
 * numeric range it uses, how it is displayed, and which fixed choices it offers. Defaults are set
 * in the constructor, and each public property writes through SetPropertyAndFireEvent. The query
 * methods dispatch on string property names, which must match the public property names exactly.
 * Many answers read the current solution method, clustering, modal range, beta damping and
 * future-analysis fields, so they change when those settings change.
 */
using Melmedex.ComponentSystem.Diagnostic;
using System;
using Melmedex.SolverManager.SolverLib;
using Melmedex.SolverManager.ServerLib;
using Melmedex.Core.Units;
using Melmedex.Core.Units.UnitDefs;
using Melmedex.Core.Units.Conversion;
using Melmedex.TabularData;
using Melmedex.SolverManager.Proxies.MELMEDEX.Localization;
using Melmedex.Core.Units.Dimensions;
using Melmedex.Core.DataModel;
using Melmedex.Core.DataModel.DataObjects;
using Melmedex.Core.DataModel.DataObjectConstraints;
using Melmedex.Core.DataSpecs;
using Melmedex.SolverManager.ServerLib.Attributes;

namespace Melmedex.SolverManager.Proxies.MELMEDEX
{
    /// <summary>
    /// SolverSettings Class
    /// </summary>
    [Serializable]
    [DataEntity(Exposure = ExposureLevel.Normal)]    
    public class MELMEDEXHarmonicMechanicalSettings : SolverSettings
    {
        #region SolverSettings Implementation

        /// <summary>
        /// Frequency quantities bounding the sweep; IsValid accepts RangeMaximum only when it is
        /// above zero and above rangeMinimum.
        /// </summary>
        Quantity rangeMinimum;
        Quantity rangeMaximum;
        /// <summary>
        /// Shown unless mode superposition with clustering is selected; Range allows 1 up to
        /// int.MaxValue.
        /// </summary>
        int solutionIntervals;
        /// <summary>
        /// Range limits this to 2 through 20; it is shown only under mode superposition with
        /// clustering on.
        /// </summary>
        int clusterNumber;
        /// <summary>
        /// Drives most visibility rules in AllowDisplay and the ClusterResults editor style in
        /// GetType.
        /// </summary>
        SolutionMethod solutionMethod;
        bool clusterResults;
        /// <summary>
        /// Manual, together with mode superposition, reveals MaxNodesToFind and the modal range
        /// bounds.
        /// </summary>
        ProgramControlType2 modalFrequencyRange;
        /// <summary>
        /// The default of 0 fails IsValid, and Range allows 1 through 100000.
        /// </summary>
        int maxNodesToFind;
        /// <summary>
        /// The modal bounds are plain doubles, not Quantity values, and Range limits them to 0
        /// through 1000.
        /// </summary>
        double modalRangeMinimum;
        double modalRangeMaximum;
        /// <summary>
        /// When false under mode superposition, AllowDisplay hides CalculateStress and
        /// CalculateStrain.
        /// </summary>
        bool storeResultsAtAllFrequencies;
        bool calculateStress;
        bool calculateStrain;
        /// <summary>
        /// Range limits this to 0 through 200.
        /// </summary>
        double constantDampingRatio;
        double betaDampingValue;
        double betaDampingMeasure;
        Quantity betaDampingFrequency; 
        /// <summary>
        /// DampingVsFrequency reveals the beta damping frequency and measure, and switches
        /// BetaDampingValue to the TableOrString style.
        /// </summary>
        BetaDampingDefinition betaDampingDefinedBy;
        /// <summary>
        /// Shown in every state, but AllowEdit does not list it.
        /// </summary>
        string solverFilesDirectory;
        /// <summary>
        /// Any value other than SaveNone switches the stress, strain and SaveMelmedexDb editors to
        /// TableOrString.
        /// </summary>
        FutureIntent futureAnalysis;
        bool saveMelmedexDb;
        bool deleteUnneededFiles;

        public MELMEDEXHarmonicMechanicalSettings()
        {
            // Both bounds start at zero, so RangeMaximum reports invalid until it is set above
            // zero and above the minimum. For example, with a minimum of 0 and a maximum of 100 in
            // the same unit, it is valid.
            rangeMinimum = CreateQuantity(0.0, "Frequency");
            rangeMaximum = CreateQuantity(0.0, "Frequency");

            solutionIntervals = 10;
            clusterNumber = 4;
            solutionMethod = SolutionMethod.ModeSuperposition;
            clusterResults = false;
            modalFrequencyRange = ProgramControlType2.ProgramControlled;
            // A zero start means MaxNodesToFind reports invalid whenever it is shown, until the
            // user enters a positive count.
            maxNodesToFind = 0;
            modalRangeMinimum = 0.0;
            modalRangeMaximum = 0.0;
            storeResultsAtAllFrequencies = true;
            calculateStress = true;
            calculateStrain = true;
            constantDampingRatio = 0.0;
            betaDampingDefinedBy = BetaDampingDefinition.DirectInput;
            betaDampingFrequency = CreateQuantity(0.0, "Frequency");
            betaDampingMeasure = 0.0;
            betaDampingValue = 0.0;
            // GetTempPath gives the current user's temporary folder, so the default depends on the
            // machine and the account.
            solverFilesDirectory = System.IO.Path.GetTempPath();
            futureAnalysis = FutureIntent.SaveNone;
            saveMelmedexDb = false;
            deleteUnneededFiles = true;
        }

        /// <summary>
        /// Rules run top to bottom and the first rule that returns decides. Any name that no rule
        /// matches, or whose condition fails, reaches the final false and is hidden.
        /// </summary>
        public override bool AllowDisplay(string propertyName)
        {
            if ((propertyName == "RangeMinimum") ||
                (propertyName == "RangeMaximum")||
                (propertyName == "ConstantDampingRatio") ||
                (propertyName == "SolutionMethodSetting") ||
                (propertyName == "FutureAnalysis") ||
                (propertyName == "SolverFilesDirectory") ||
                (propertyName == "SaveMelmedexDb") ||
                (propertyName == "DeleteUnneededFiles"))
                return true;

            // Stress and strain are hidden only for mode superposition with
            // storeResultsAtAllFrequencies false. For the Full method, they are always shown.
            if ((propertyName == "CalculateStress") ||
                (propertyName == "CalculateStrain"))
            {
                if (solutionMethod == SolutionMethod.ModeSuperposition)
                {
                    if (storeResultsAtAllFrequencies == false)
                        return false;
                }
                return true;
            }

            // The definition mode and the value are shown whatever mode is chosen.
            if ((propertyName == "BetaDampingDefinedBy") ||
                (propertyName == "BetaDampingValue"))
                return true;
            // Under DirectInput, these names skip this rule and reach the final false.
            if ((propertyName == "BetaDampingFrequency") ||
                (propertyName == "ConstantDampingRatio") ||
                (propertyName == "BetaDampingMeasure"))
                if(betaDampingDefinedBy == BetaDampingDefinition.DampingVsFrequency)
                    return true;

            // SolutionIntervals and ClusterNumber are complementary, so exactly one is shown. Full
            // shows intervals only. Mode superposition with clustering shows the cluster number
            // only. Mode superposition without clustering shows intervals only.
            if (propertyName == "SolutionIntervals")
            {
                if (solutionMethod == SolutionMethod.ModeSuperposition)
                {
                    if (clusterResults == true)
                        return false;
                }
                return true;
            }
            if (propertyName == "ClusterNumber")
            {
                if (solutionMethod == SolutionMethod.ModeSuperposition)
                {
                    if (clusterResults == true)
                        return true;
                }
                return false;
            }
            // With the Full method, these three fall through to the final false.
            if ((propertyName == "ClusterResults") ||
                (propertyName == "ModalFrequencyRange") ||
                (propertyName == "StoreResultsAtAllFrequencies"))
                if (solutionMethod == SolutionMethod.ModeSuperposition)
                    return true;

            // Both conditions must hold. Manual with the Full method still hides these three.
            if ((propertyName == "MaxNodesToFind") ||
                (propertyName == "ModalRangeMinimum") ||
                (propertyName == "ModalRangeMaximum"))
                if ((modalFrequencyRange == ProgramControlType2.Manual) &&
                    (solutionMethod == SolutionMethod.ModeSuperposition))
                    return true;


            // Also reached by names listed above whose state conditions failed.
            return false;
        }

        /// <summary>
        /// The answer depends only on the name, never on current state. Names not listed, such as
        /// SolverFilesDirectory, return false even when AllowDisplay shows them.
        /// </summary>
        public override bool AllowEdit(string propertyName)
        {
            if ((propertyName == "RangeMinimum") ||
                (propertyName == "RangeMaximum") ||
                (propertyName == "SolutionIntervals") ||
                (propertyName == "ClusterNumber") ||
                (propertyName == "SolutionMethodSetting") ||
                (propertyName == "ClusterResults") ||
                (propertyName == "ConstantDampingRatio") ||
                (propertyName == "BetaDampingDefinedBy") ||
                (propertyName == "BetaDampingFrequency") ||
                (propertyName == "BetaDampingMeasure") ||
                (propertyName == "BetaDampingValue") ||
                (propertyName == "ModalFrequencyRange") ||
                (propertyName == "MaxNodesToFind") ||
                (propertyName == "ModalRangeMinimum") ||
                (propertyName == "ModalRangeMaximum") ||
                (propertyName == "FutureAnalysis") ||
                (propertyName == "SaveMelmedexDb") ||
                (propertyName == "DeleteUnneededFiles") ||
                (propertyName == "StoreResultsAtAllFrequencies")||
                (propertyName == "CalculateStrain") ||
                (propertyName == "CalculateStress"))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Only RangeMaximum, BetaDampingFrequency, ModalRangeMaximum and MaxNodesToFind can fail.
        /// Every other name, including unknown ones, is reported valid.
        /// </summary>
        public override bool IsValid(string propertyName)
        {
            if(propertyName == "RangeMaximum")
            {
                // The positive check reads the raw Value, and the ordering uses Quantity's own
                // comparison operator. A maximum of 0 fails however the minimum is set.
                if ((rangeMaximum.Value > 0.0)  && (rangeMaximum > rangeMinimum))
                    return true;
                else
                    return false;                    
            }
            // Only an exact zero fails; a negative frequency passes this check.
            if(propertyName == "BetaDampingFrequency")
                if (betaDampingFrequency.Value != 0.0)
                    return true;
                else
                    return false;
            if(propertyName == "ClusterNumber")
                return true;

            if(propertyName == "SolutionMethodSetting")
                return true;

            // Example: a minimum of 200 with a maximum of 100 fails, and a minimum of 0 with a
            // maximum of 0 fails the first condition.
            if(propertyName == "ModalRangeMaximum")
            {
                if ((modalRangeMaximum > 0.0)  && (modalRangeMaximum > modalRangeMinimum))
                    return true;
                else
                    return false;                    
            }
            // A positive count skips the return and reaches the final true.
            if(propertyName == "MaxNodesToFind")
                if(maxNodesToFind <= 0)
                    return false;
                
            return true;
        }

        /// <summary>
        /// This overload takes a string, so it is separate from object.GetType(). It maps names to
        /// editor styles, and unlisted names get StringItemStyle.
        /// </summary>
        public override PropertyItemStyles GetType(string propertyName)
        {
            if((propertyName == "RangeMaximum")||
                (propertyName == "RangeMinimum")||
                (propertyName == "ModalRangeMinimum") ||
                (propertyName == "ModalRangeMaximum")||
                (propertyName == "ConstantDampingRatio"))
                return PropertyItemStyles.DoubleItemStyle;

            // The same property switches editor style with the beta damping mode. DirectInput uses
            // a plain double editor.
            if(propertyName == "BetaDampingValue")
                if (betaDampingDefinedBy == BetaDampingDefinition.DampingVsFrequency)
                    return PropertyItemStyles.TableOrString;
                else
                    return PropertyItemStyles.DoubleItemStyle;

            if((propertyName == "SolutionIntervals")||
                (propertyName == "ClusterNumber"))
                return PropertyItemStyles.IntegerItemStyle;

            // Under the Full method this uses TableOrString; otherwise it uses the combo box that
            // GetPredefinedStrings fills.
            if (propertyName == "ClusterResults")
                if(solutionMethod == SolutionMethod.Full)
                    return PropertyItemStyles.TableOrString;
                else
                    return PropertyItemStyles.ComboBoxFreeFormItemStyle;

            if(propertyName == "SolutionMethodSetting")
                return PropertyItemStyles.ComboBoxFreeFormItemStyle;

           
            if ((propertyName == "ModalFrequencyRange") ||
                (propertyName == "StoreResultsAtAllFrequencies")||
                (propertyName == "FutureAnalysis")||
                (propertyName == "BetaDampingDefinedBy") ||
                (propertyName == "DeleteUnneededFiles"))
                return PropertyItemStyles.ComboBoxFreeFormItemStyle;

            // The style follows futureAnalysis, not solutionMethod. Any non-default intent gives
            // TableOrString.
            if ((propertyName == "CalculateStress") ||
                (propertyName == "CalculateStrain"))
            {
                if (futureAnalysis != FutureIntent.SaveNone)
                    return PropertyItemStyles.TableOrString;
                else
                    return PropertyItemStyles.ComboBoxFreeFormItemStyle;
            }

            if (propertyName == "SolverFilesDirectory")
                return PropertyItemStyles.TableOrString;

            // This follows the same futureAnalysis rule as stress and strain.
            if (propertyName == "SaveMelmedexDb")
            {
                if (futureAnalysis != FutureIntent.SaveNone)
                    return PropertyItemStyles.TableOrString;
                else
                    return PropertyItemStyles.ComboBoxFreeFormItemStyle;
            }

            return PropertyItemStyles.StringItemStyle;
        }

        /// <summary>
        /// Bounds are typed to match each property: double ranges for double values, int ranges for
        /// counts. Names not handled here, including all beta damping settings, defer to the base
        /// class.
        /// </summary>
        public override ISolverSettingRange Range(string propertyName)
        {
            if((propertyName == "RangeMinimum") ||
               (propertyName == "RangeMaximum"))
            {
                // The lower bound of zero blocks negative frequencies, and there is no upper limit
                // beyond double.MaxValue.
                return new SolverSettingRange<double>(0.0, double.MaxValue);
            }

            if(propertyName == "SolutionIntervals")
                return new SolverSettingRange<int>(1, int.MaxValue);
            // This limit applies whenever the value is edited, whatever solution method is in use.
            if(propertyName == "ClusterNumber")
                return new SolverSettingRange<int>(2, 20);
            if(propertyName == "ConstantDampingRatio")
                return new SolverSettingRange<double>(0, 200);

            if((propertyName == "ModalRangeMinimum") ||
                (propertyName == "ModalRangeMaximum"))
                return new SolverSettingRange<double>(0.0, 1000.0);

            if(propertyName == "MaxNodesToFind")
                return new SolverSettingRange<int>(1, 100000);

            return base.Range(propertyName);
        }

        /// <summary>
        /// Quantities go through FormatDisplayString, and enums and bools map to localized strings.
        /// An enum value not matched in its branch, or any unlisted name, falls through to the base
        /// implementation.
        /// </summary>
        public override string GetDisplayString(string propertyName)
        {
            if((propertyName == "RangeMinimum") ||
                (propertyName == "RangeMaximum") ||
                (propertyName == "BetaDampingFrequency"))
            {
                // GetProperty returns the value by name as an object. The cast holds because the
                // three listed names are all Quantity properties.
                Quantity q = (Quantity)GetProperty(propertyName);
                return FormatDisplayString(q); 
            }
           
            if (propertyName == "ClusterResults")
                if(clusterResults == false)
                    return MELMEDEXSolverProxyStrings.ID_No;
                else
                    return MELMEDEXSolverProxyStrings.ID_Yes;

            // A SolutionMethod value other than the two checked leaves this block and reaches the
            // base call.
            if (propertyName == "SolutionMethodSetting")
            {
                if(solutionMethod == SolutionMethod.ModeSuperposition)
                    return MELMEDEXSolverProxyStrings.ID_ModeSuperposition;
                if(solutionMethod == SolutionMethod.Full)
                    return MELMEDEXSolverProxyStrings.ID_Full;
            }
            // An unmatched mode falls out of this block to the base call, like the other enum
            // branches.
            if (propertyName == "BetaDampingDefinedBy")
                {
                if(betaDampingDefinedBy == BetaDampingDefinition.DirectInput)
                        return MELMEDEXSolverProxyStrings.ID_DirectInput;
                if(betaDampingDefinedBy == BetaDampingDefinition.DampingVsFrequency)
                    return MELMEDEXSolverProxyStrings.ID_DampingVsFrequency;
                }

            if(propertyName == "ModalFrequencyRange")
            {
                if (modalFrequencyRange == ProgramControlType2.Manual)
                    return MELMEDEXSolverProxyStrings.ID_Manual;
                if(modalFrequencyRange == ProgramControlType2.ProgramControlled)
                    return MELMEDEXSolverProxyStrings.ID_ProgramControlled;
            }
            if ((propertyName == "StoreResultsAtAllFrequencies") ||
                (propertyName == "CalculateStress") ||
                (propertyName == "CalculateStrain") ||
                (propertyName == "SaveMelmedexDb") ||
                (propertyName == "DeleteUnneededFiles"))
            {
                // Every name in this group is a bool property, so the unboxing cast succeeds for
                // each of them.
                bool b = (bool)GetProperty(propertyName);
                if(b == false)
                    return MELMEDEXSolverProxyStrings.ID_No;
                else
                    return MELMEDEXSolverProxyStrings.ID_Yes;
            }
            // Only SaveNone and SaveRestartFiles are mapped; any other intent reaches the base
            // call.
            if (propertyName == "FutureAnalysis")
            {
                if (futureAnalysis == FutureIntent.SaveNone)
                    return MELMEDEXSolverProxyStrings.ID_SaveNone;
                if (futureAnalysis == FutureIntent.SaveRestartFiles)
                    return MELMEDEXSolverProxyStrings.ID_SaveRestartFiles;
            }
            return base.GetDisplayString(propertyName);
        }

        /// <summary>
        /// Returns parallel arrays in which strings[i] is offered for values[i]. Both outputs stay
        /// null for names without a fixed choice list.
        /// </summary>
        public override void GetPredefinedStrings(string propertyName, out string[] strings, out uint[] values)
        {
            strings = null;
            values = null;

            if(propertyName == "ClusterResults")
            {
                strings = new string[] { MELMEDEXSolverProxyStrings.ID_No, MELMEDEXSolverProxyStrings.ID_Yes };
                // For the bool settings, No sits at position 0 and Yes at position 1, in the same
                // order GetDisplayString uses for false and true.
                values = new uint[] { 0, 1 };
            }
            else if (propertyName == "StoreResultsAtAllFrequencies")
            {
                strings = new string[] { MELMEDEXSolverProxyStrings.ID_No, MELMEDEXSolverProxyStrings.ID_Yes };
                values = new uint[] { 0, 1 };
            }
            else if (propertyName == "CalculateStress")
            {
                strings = new string[] { MELMEDEXSolverProxyStrings.ID_No, MELMEDEXSolverProxyStrings.ID_Yes };
                values = new uint[] { 0, 1 };
            }
            else if (propertyName == "CalculateStrain")
            {
                strings = new string[] { MELMEDEXSolverProxyStrings.ID_No, MELMEDEXSolverProxyStrings.ID_Yes };
                values = new uint[] { 0, 1 };
            }
            else if (propertyName == "SaveMelmedexDb")
            {
                strings = new string[] { MELMEDEXSolverProxyStrings.ID_No, MELMEDEXSolverProxyStrings.ID_Yes };
                values = new uint[] { 0, 1 };
            }
            else if (propertyName == "DeleteUnneededFiles")
            {
                strings = new string[] { MELMEDEXSolverProxyStrings.ID_No, MELMEDEXSolverProxyStrings.ID_Yes };
                values = new uint[] { 0, 1 };
            }
            else if(propertyName == "SolutionMethodSetting")
            {
                // This list puts ModeSuperposition at position 0 and Full at position 1.
                strings = new string[] { MELMEDEXSolverProxyStrings.ID_ModeSuperposition, MELMEDEXSolverProxyStrings.ID_Full };
                values = new uint[] { 0, 1 };
            }
            else if(propertyName == "ModalFrequencyRange")
            {
                // This list puts ProgramControlled at position 0 and Manual at position 1.
                strings = new string[] { MELMEDEXSolverProxyStrings.ID_ProgramControlled, MELMEDEXSolverProxyStrings.ID_Manual};
                values = new uint[] { 0, 1 };
            }
            else if (propertyName == "FutureAnalysis")
            {
                strings = new string[] { MELMEDEXSolverProxyStrings.ID_SaveNone, MELMEDEXSolverProxyStrings.ID_SaveRestartFiles };
                // Unlike the other lists, these values come from the enum's own numbers cast to
                // uint rather than fixed 0 and 1.
                values = new uint[] { (uint)FutureIntent.SaveNone, (uint)FutureIntent.SaveRestartFiles };
            }
            else if (propertyName == "BetaDampingDefinedBy")
            {
                strings = new string[] { MELMEDEXSolverProxyStrings.ID_DirectInput, MELMEDEXSolverProxyStrings.ID_DampingVsFrequency};
                values = new uint[] { 0, 1 };
            }
        }

        #endregion

        #region SolverSetting Data

        /// <summary>
        /// Resolves resource ids such as ID_Yes from this proxy's string table.
        /// ResourceManager.GetString returns null for an id it cannot find.
        /// </summary>
        public override string GetLocalizedString(string id)
        {
            return MELMEDEXSolverProxyStrings.ResourceManager.GetString(id);
        }

        /// <summary>
        /// Each property follows the same pattern: the getter returns the backing field, and the
        /// setter passes that field by ref with an expression naming the property to
        /// SetPropertyAndFireEvent. The property name must equal the string keys used in the query
        /// methods above.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Normal, Label = "ID_RangeMinimum", Group = "ID_Options")]
        public Quantity RangeMinimum
        {
            get { return (rangeMinimum); }
            set { SetPropertyAndFireEvent(ref rangeMinimum, value, () => RangeMinimum); }
        }

        [Spec(Exposure = ExposureLevel.Normal, Label = "ID_RangeMaximum", Group = "ID_Options")]
        public Quantity RangeMaximum
        {
            get { return (rangeMaximum); }
            set { SetPropertyAndFireEvent(ref rangeMaximum, value, () => RangeMaximum); }
        }

        [Spec(Exposure = ExposureLevel.Normal, Label = "ID_SolutionIntervals", Group = "ID_Options")]
        public int SolutionIntervals
        {
            get { return (solutionIntervals); }
            set { SetPropertyAndFireEvent(ref solutionIntervals, value, () => SolutionIntervals); }
        }

        [Spec(Exposure = ExposureLevel.Normal, Label = "ID_ClusterNumber", Group = "ID_Options")]
        public int ClusterNumber
        {
            get { return clusterNumber; }
            set { SetPropertyAndFireEvent(ref clusterNumber, value, () => ClusterNumber); }
        }

        [Spec(Exposure = ExposureLevel.Normal, Label = "ID_SolutionMethod", Group = "ID_Options")]
        public SolutionMethod SolutionMethodSetting
        {
            get { return solutionMethod; }
            // The cast is redundant because value already has type SolutionMethod. The string key
            // for this property is SolutionMethodSetting, not the field's name.
            set { SetPropertyAndFireEvent(ref solutionMethod, (SolutionMethod)value, () => SolutionMethodSetting); }
        }

        /// <summary>
        /// GetPredefinedStrings supplies the No and Yes choices here, and GetDisplayString turns
        /// the stored bool back into one of them.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Normal, Label = "ID_ClusterResults", Group = "ID_Options")]
        public bool ClusterResults
        {
            get {return clusterResults;}
            set { SetPropertyAndFireEvent(ref clusterResults, value, () => ClusterResults); }
        }

        [Spec(Exposure = ExposureLevel.Normal, Label = "ID_ModalFrequencyRange", Group = "ID_Options")]
        public ProgramControlType2 ModalFrequencyRange
        {
            get { return (modalFrequencyRange); }
            set { SetPropertyAndFireEvent(ref modalFrequencyRange, value, () => ModalFrequencyRange); }
        }

        /// <summary>
        /// The effective range is 1 through 100000; values at or below zero are flagged invalid.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Normal, Label = "ID_MaxNodesToFind", Group = "ID_Options")]
        public int MaxNodesToFind
        {
            get { return maxNodesToFind; }
            set { SetPropertyAndFireEvent(ref maxNodesToFind, value, () => MaxNodesToFind); }
        }

        /// <summary>
        /// This is a plain double, unlike RangeMinimum, so GetDisplayString does no unit formatting
        /// and defers to the base class.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Normal, Label = "ID_ModalRangeMinimum", Group = "ID_Options")]
        public double ModalRangeMinimum
        {
            get { return (modalRangeMinimum); }
            set { SetPropertyAndFireEvent(ref modalRangeMinimum, value, () => ModalRangeMinimum); }
        }

        [Spec(Exposure = ExposureLevel.Normal, Label = "ID_ModalRangeMaximum", Group = "ID_Options")]
        public double ModalRangeMaximum
        {
            get { return modalRangeMaximum; }
            set { SetPropertyAndFireEvent(ref modalRangeMaximum, value, () => ModalRangeMaximum); }
        }

        [Spec(Exposure = ExposureLevel.Normal, Label = "ID_StoreResultsAtAllFrequencies", Group = "ID_Options")]
        public bool StoreResultsAtAllFrequencies 
        { 
            get { return storeResultsAtAllFrequencies; }
            set { SetPropertyAndFireEvent(ref storeResultsAtAllFrequencies, value, () => StoreResultsAtAllFrequencies); }
        }

        /// <summary>
        /// Stress and strain fall under the output-controls group, while the damping settings below
        /// fall under their own group.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Normal, Label = "ID_CalculateStress", Group = "ID_OutputControls")]
        public bool CalculateStress
        {
            get { return calculateStress; }
            set { SetPropertyAndFireEvent(ref calculateStress, value, () => CalculateStress); }
        }

        [Spec(Exposure = ExposureLevel.Normal, Label = "ID_CalculateStrain", Group = "ID_OutputControls")]
        public bool CalculateStrain
        {
            get { return calculateStrain; }
            set { SetPropertyAndFireEvent(ref calculateStrain, value, () => CalculateStrain); }
        }

        [Spec(Exposure = ExposureLevel.Normal, Label = "ID_ConstantDampingRatio", Group = "ID_DampingControls")]
        public double ConstantDampingRatio
        {
            get { return constantDampingRatio; }
            set { SetPropertyAndFireEvent(ref constantDampingRatio, value, () => ConstantDampingRatio); }
        }
        /// <summary>
        /// Changing this setting alters visibility in AllowDisplay and the BetaDampingValue style
        /// in GetType, so other rows' answers depend on it.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Normal, Label = "ID_BetaDampingDefinedBy", Group = "ID_DampingControls")]
        public BetaDampingDefinition BetaDampingDefinedBy
        {
            get { return betaDampingDefinedBy; }
            set { SetPropertyAndFireEvent(ref betaDampingDefinedBy, value, () => BetaDampingDefinedBy); }
        }

        /// <summary>
        /// IsValid rejects a frequency of exactly zero, and that is the default value.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Normal, Label = "ID_BetaDampingFrequency", Group = "ID_DampingControls")]
        public Quantity BetaDampingFrequency
        {
            get { return betaDampingFrequency; }
            set { SetPropertyAndFireEvent(ref betaDampingFrequency, value, () => BetaDampingFrequency); }
        }

        [Spec(Exposure = ExposureLevel.Normal, Label = "ID_BetaDampingMeasure", Group = "ID_DampingControls")]
        public double BetaDampingMeasure
        {
            get { return betaDampingMeasure; }
            set { SetPropertyAndFireEvent(ref betaDampingMeasure, value, () => BetaDampingMeasure); }
        }

        [Spec(Exposure = ExposureLevel.Normal, Label = "ID_BetaDampingValue", Group = "ID_DampingControls")]
        public double BetaDampingValue
        {
            get { return betaDampingValue; }
            set { SetPropertyAndFireEvent(ref betaDampingValue, value, () => BetaDampingValue); }
        }
        /// <summary>
        /// AllowDisplay and GetType handle this name, but AllowEdit does not list it.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Normal, Label = "ID_SolverFilesDirectory", Group = "ID_AnalysisDataManagement")]
        public string SolverFilesDirectory
        {
            get { return solverFilesDirectory; }
            set { SetPropertyAndFireEvent(ref solverFilesDirectory, value, () => SolverFilesDirectory); }
        }

        [Spec(Exposure = ExposureLevel.Normal, Label = "ID_FutureAnalysis", Group = "ID_AnalysisDataManagement")]
        public FutureIntent FutureAnalysis
        {
            get { return futureAnalysis; }
            set { SetPropertyAndFireEvent(ref futureAnalysis, value, () => FutureAnalysis); }
        }

        /// <summary>
        /// The per-name methods key on SaveMelmedexDb, the property name, and not on the Spec label
        /// id.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Normal, Label = "ID_SaveANSYSdb", Group = "ID_AnalysisDataManagement")]
        public bool SaveMelmedexDb
        {
            get { return saveMelmedexDb; }
            set { SetPropertyAndFireEvent(ref saveMelmedexDb, value, () => SaveMelmedexDb); }
        }

        /// <summary>
        /// This defaults to true in the constructor and is shown and edited as a No or Yes choice.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Normal, Label = "ID_DeleteUnneededFiles", Group = "ID_AnalysisDataManagement")]
        public bool DeleteUnneededFiles
        {
            get { return deleteUnneededFiles; }
            set { SetPropertyAndFireEvent(ref deleteUnneededFiles, value, () => DeleteUnneededFiles); }
        }
        #endregion
    }
}
