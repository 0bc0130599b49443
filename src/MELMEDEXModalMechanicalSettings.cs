/*
 * Holds the user-facing solver settings for one analysis type and answers the per-property queries
 * a property editor makes: whether a named property is shown or editable, which style it uses, its
 * allowed range, its display text and its fixed choice lists. Every query is keyed by the public
 * property name as a string, so renaming a property means updating each string comparison in this
 * class. The public properties read private fields directly and write them through
 * SetPropertyAndFireEvent from the base class. Some answers depend on current state: the range
 * bounds are shown only while LimitSearchToRange is true, and three output options change style
 * with FutureAnalysis.
 */
using System;
using System.IO;
using System.Text;
using Melmedex.Core.DataModel;
using Melmedex.Core.DataModel.DataObjects;
using Melmedex.Core.DataSpecs;
using Melmedex.SolverManager.Proxies.MELMEDEX.Localization;
using Melmedex.SolverManager.ServerLib;

namespace Melmedex.SolverManager.Proxies.MELMEDEX
{
    /// <summary>
    /// Marked serializable, so the private fields below are the stored state.
    /// </summary>
    [Serializable]
    [DataEntity(Exposure=ExposureLevel.None)]
    public class MELMEDEXModalMechanicalSettings : SolverSettings
    {
        /// <summary>
        /// Starts at 6 and is limited to 1 through 10000 by Range.
        /// </summary>
        private int maxNodesToFind;
        /// <summary>
        /// When true, AllowDisplay shows RangeMinimum and RangeMaximum; when false they are hidden
        /// but keep their values.
        /// </summary>
        private bool limitSearchToRange;
        /// <summary>
        /// Bounds that are shown only while LimitSearchToRange is true; they start at 0.0 and 1e8,
        /// and IsValid accepts any pair.
        /// </summary>
        private double rangeMinimum;
        private double rangeMaximum;
        private SolverType solverType;
        private bool calculateStress;
        private bool calculateStrain;
        private string solverFilesDirectory;
        /// <summary>
        /// Determines the styles GetType returns for CalculateStress, CalculateStrain and
        /// SaveMelmedexDb.
        /// </summary>
        private FutureIntent futureAnalysis;
        private bool saveMelmedexDb;
        private bool deleteUnneededFiles;

        /// <summary>
        /// Sets the starting values of a fresh instance; SolverFilesDirectory is read from the
        /// current temp path at construction time, so it depends on the environment the instance is
        /// built in.
        /// </summary>
        public MELMEDEXModalMechanicalSettings()
        {
            maxNodesToFind = 6;
            limitSearchToRange = false;
            rangeMinimum = 0.0;
            rangeMaximum = 1e8;
            solverType = SolverType.ProgramControlled;
            calculateStress = false;
            calculateStrain = false;
            solverFilesDirectory = System.IO.Path.GetTempPath();
            futureAnalysis = FutureIntent.SaveNone;
            saveMelmedexDb = false;
            deleteUnneededFiles = true;
        }

        /// <summary>
        /// Answers whether a property row is shown. Most properties are always shown, but the range
        /// bounds depend on the live limitSearchToRange field, so toggling LimitSearchToRange
        /// changes the answer for them. Any unlisted or misspelled name returns false.
        /// </summary>
        public override bool AllowDisplay(string propertyName)
        {
            if (propertyName == "MaxNodesToFind"
                || propertyName == "SolverTypeSetting"
                || propertyName == "CalculateStress"
                || propertyName == "CalculateStrain"
                || propertyName == "FutureAnalysis"
                || propertyName == "SolverFilesDirectory"
                || propertyName == "SaveMelmedexDb"
                || propertyName == "DeleteUnneededFiles")
            {
                return true;
            }
            if (propertyName == "LimitSearchToRange")
            {
                return true;
            }
            // For example, with limitSearchToRange false, AllowDisplay("RangeMinimum") falls
            // through to return false.
            if ((propertyName == "RangeMinimum" || propertyName == "RangeMaximum") && (limitSearchToRange == true))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// SolverFilesDirectory is not in this list, so it is displayed but not editable; unlisted
        /// names return false.
        /// </summary>
        public override bool AllowEdit(string propertyName)
        {
            if (propertyName == "MaxNodesToFind"
                || propertyName == "LimitSearchToRange"
                || propertyName == "RangeMaximum" || propertyName == "RangeMinimum"
                || propertyName == "SolverTypeSetting"
                || propertyName == "CalculateStress"
                || propertyName == "CalculateStrain"
                || propertyName == "FutureAnalysis"      
                || propertyName == "SaveMelmedexDb"
                || propertyName == "DeleteUnneededFiles")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Every property is reported valid, so no bounds are checked here; the MaxNodesToFind
        /// limits come only from Range.
        /// </summary>
        public override bool IsValid(string propertyName)
        {
            return true;
        }

        /// <summary>
        /// Picks the editor style for each property. CalculateStress, CalculateStrain and
        /// SaveMelmedexDb switch from ComboDropDownList to Normal once futureAnalysis is anything
        /// other than SaveNone; unmatched names get Default.
        /// </summary>
        public override PropertyItemStyles GetType(string propertyName)
        {
            if (propertyName == "LimitSearchToRange"
                || propertyName == "SolverTypeSetting"
                || propertyName == "DeleteUnneededFiles"
                || propertyName == "FutureAnalysis")
            {
                return PropertyItemStyles.ComboDropDownList;
            }
            if (propertyName == "CalculateStress" || propertyName == "CalculateStrain")
            {
                if (futureAnalysis != FutureIntent.SaveNone)
                {
                    return PropertyItemStyles.Normal;
                }
                else
                {                  
                    return PropertyItemStyles.ComboDropDownList;
                }
            }
            if (propertyName == "SolverFilesDirectory")
            {
                return PropertyItemStyles.Normal;
            }
            if (propertyName == "SaveMelmedexDb")
            {
                if (futureAnalysis != FutureIntent.SaveNone)
                {
                    return PropertyItemStyles.Normal;
                }
                else
                {                    
                    return PropertyItemStyles.ComboDropDownList;
                }
            }

            return PropertyItemStyles.Default;
        }

        /// <summary>
        /// Only MaxNodesToFind gets its own int range, 1 to 10000; every other name defers to the
        /// base class.
        /// </summary>
        public override ISolverSettingRange Range(string propertyName)
        {
            if (propertyName == "MaxNodesToFind")
            {
                return new SolverSettingRange<int>(1, 10000);
            }
            return base.Range(propertyName);
        }

        /// <summary>
        /// Turns the two enum properties into localized text and the five bool properties into Yes
        /// or No text. If an enum field holds a value not matched below, control leaves the if
        /// chain and reaches the base call, just as any other name does.
        /// </summary>
        public override string GetDisplayString(string propertyName)
        {
            if (propertyName == "SolverTypeSetting")
            {
                if (solverType == SolverType.ProgramControlled)
                {
                    return MELMEDEXSolverProxyStrings.ID_ProgramControlled;
                }
                else if (solverType == SolverType.Direct)
                {
                    return MELMEDEXSolverProxyStrings.ID_Direct;
                }
                else if (solverType == SolverType.Iterative)
                {
                    return MELMEDEXSolverProxyStrings.ID_Iterative;
                }
            }
            else if (propertyName == "FutureAnalysis")
            {
                if (futureAnalysis == FutureIntent.SaveNone)
                {
                    return MELMEDEXSolverProxyStrings.ID_None;
                }
                else if (futureAnalysis == FutureIntent.SaveFilesForPSDAnalysis)
                {
                    return MELMEDEXSolverProxyStrings.ID_SaveFilesForPSDAnalysis;
                }
                else if (futureAnalysis == FutureIntent.SaveRestartFiles)
                {
                    return MELMEDEXSolverProxyStrings.ID_SaveRestartFiles;
                }
            }
            else if (propertyName == "SaveMelmedexDb"
                || propertyName == "DeleteUnneededFiles"
                || propertyName == "CalculateStrain"
                || propertyName == "CalculateStress"
                || propertyName == "LimitSearchToRange")
            {                
                // Reads the value back by name through GetProperty, so the name must belong to a
                // bool property or the cast fails; for example, CalculateStress set to false
                // yields ID_No.
                bool ret = (bool)GetProperty(propertyName);
                if (ret == false) { return MELMEDEXSolverProxyStrings.ID_No; }
                return MELMEDEXSolverProxyStrings.ID_Yes;                
            }
            return base.GetDisplayString(propertyName);
        }

        /// <summary>
        /// Supplies parallel choice arrays for the drop-down properties, where strings[i] is the
        /// text for values[i]. Both outputs stay null for names without a fixed list, such as
        /// MaxNodesToFind.
        /// </summary>
        public override void GetPredefinedStrings(string propertyName, out string[] strings, out uint[] values)        
        {
            strings = null;
            values = null;
            if (propertyName == "LimitSearchToRange"
                || propertyName == "CalculateStress"
                || propertyName == "CalculateStrain"
                || propertyName == "SaveMelmedexDb"
                || propertyName == "DeleteUnneededFiles")
            {
                // Index order puts No at value 0 and Yes at value 1, matching false and true.
                strings = new string[] { MELMEDEXSolverProxyStrings.ID_No, MELMEDEXSolverProxyStrings.ID_Yes };
                values = new uint[] { 0, 1 };
            }
            else if (propertyName == "FutureAnalysis")
            {                
                strings = new string[] { MELMEDEXSolverProxyStrings.ID_None, 
                                         MELMEDEXSolverProxyStrings.ID_SaveFilesForPSDAnalysis, 
                                         MELMEDEXSolverProxyStrings.ID_SaveRestartFiles };
                values = new uint[] { (uint)FutureIntent.SaveNone, (uint)FutureIntent.SaveFilesForPSDAnalysis, (uint)FutureIntent.SaveRestartFiles };
            }
            else if (propertyName == "SolverTypeSetting")
            {
                strings = new string[] { MELMEDEXSolverProxyStrings.ID_ProgramControlled, MELMEDEXSolverProxyStrings.ID_Direct, MELMEDEXSolverProxyStrings.ID_Iterative };
                // These values are the literals 0, 1 and 2 in the order ProgramControlled, Direct,
                // Iterative, whereas FutureAnalysis above casts its enum members.
                values = new uint[] { 0, 1, 2 };
            }
        }

        /// <summary>
        /// ResourceManager.GetString resolves the id for the current UI culture and returns null
        /// when the id is absent.
        /// </summary>
        public override string GetLocalizedString(string id)
        {
            return MELMEDEXSolverProxyStrings.ResourceManager.GetString(id);
        }

        /// <summary>
        /// Label and Group hold resource ids of the same form that GetLocalizedString resolves;
        /// properties that share a Group id are grouped together.
        /// </summary>
        [Spec(Label = "ID_MaxNodesToFind", Exposure = ExposureLevel.None, Group="ID_Options")]
        public int MaxNodesToFind
        {
            get { return maxNodesToFind; }
            // Each setter passes the backing field by ref and a lambda naming this property to the
            // base helper, and the setters below follow the same pattern.
            set { SetPropertyAndFireEvent(ref maxNodesToFind, value, () => this.MaxNodesToFind); }
        }

        [Spec(Label = "ID_LimitSearchToRange", Exposure = ExposureLevel.None, Group = "ID_Options")]
        public bool LimitSearchToRange
        {
            get { return limitSearchToRange; }
            set { SetPropertyAndFireEvent(ref limitSearchToRange, value, () => this.LimitSearchToRange); }
        }

        [Spec(Label = "ID_RangeMinimum", Exposure = ExposureLevel.None, Group = "ID_Options")]
        public double RangeMinimum
        {
            get { return rangeMinimum; }
            set { SetPropertyAndFireEvent(ref rangeMinimum, value, () => this.RangeMinimum); }
        }

        [Spec(Label = "ID_RangeMaximum", Exposure = ExposureLevel.None, Group = "ID_Options")]
        public double RangeMaximum
        {
            get { return rangeMaximum; }
            set { SetPropertyAndFireEvent(ref rangeMaximum, value, () => this.RangeMaximum); }
        }

        [Spec(Label = "ID_SolverType", Exposure = ExposureLevel.None, Group = "ID_SolverControls")]
        public SolverType SolverTypeSetting
        {
            get { return solverType; }
            set { SetPropertyAndFireEvent(ref solverType, value, () => this.SolverTypeSetting); }
        }

        [Spec(Label = "ID_CalculateStress", Exposure = ExposureLevel.None, Group = "ID_OutputControls")]
        public bool CalculateStress
        {
            get { return calculateStress; }
            set { SetPropertyAndFireEvent(ref calculateStress, value, () => this.CalculateStress); }
        }

        [Spec(Label = "ID_CalculateStrain", Exposure = ExposureLevel.None, Group = "ID_OutputControls")]
        public bool CalculateStrain
        {
            get { return calculateStrain; }
            set { SetPropertyAndFireEvent(ref calculateStrain, value, () => this.CalculateStrain); }
        }

        [Spec(Label = "ID_SolverFilesDirectory", Exposure = ExposureLevel.None, Group = "ID_AnalysisDataManagement")]
        public string SolverFilesDirectory
        {
            get { return solverFilesDirectory; }
            set { SetPropertyAndFireEvent(ref solverFilesDirectory, value, () => this.SolverFilesDirectory); }
        }

        [Spec(Label = "ID_FutureAnalysis", Exposure = ExposureLevel.None, Group = "ID_AnalysisDataManagement")]
        public FutureIntent FutureAnalysis
        {
            get { return futureAnalysis; }
            set { SetPropertyAndFireEvent(ref futureAnalysis, value, () => this.FutureAnalysis); }
        }

        [Spec(Label = "ID_SaveANSYSdb", Exposure = ExposureLevel.None, Group = "ID_AnalysisDataManagement")]
        public bool SaveMelmedexDb
        {
            get { return saveMelmedexDb; }
            set { SetPropertyAndFireEvent(ref saveMelmedexDb, value, () => this.SaveMelmedexDb); }
        }

        [Spec(Label = "ID_DeleteUnneededFiles", Exposure = ExposureLevel.None, Group = "ID_AnalysisDataManagement")]
        public bool DeleteUnneededFiles
        {
            get { return deleteUnneededFiles; }
            set { SetPropertyAndFireEvent(ref deleteUnneededFiles, value, () => this.DeleteUnneededFiles); }
        }
    }
}
