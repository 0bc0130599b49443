/*
 * Holds the solver and analysis-data choices for a MELMEDEX shape mechanical run and tells the
 * host property grid how each choice is shown, edited, checked and labelled. The overrides
 * (AllowDisplay, AllowEdit, IsValid, GetType, GetDisplayString and GetPredefinedStrings) all key
 * on the literal names of the Spec properties at the end of the class, so renaming a property
 * means updating every string comparison as well. Visibility of the spring stiffness options is
 * chained: WeakSprings must be On, and then SpringStiffnessSetting picks which numeric field
 * appears. Every setter goes through SetPropertyAndFireEvent, so changes made through the
 * properties reach listeners, while changes made straight to the fields in the constructor do not.
 */
using Ans.Common.Utilities;
using Melmedex.Core.DataModel;
using Melmedex.Core.DataModel.DataObjects;
using Melmedex.Core.DataSpecs;
using Melmedex.SolverManager.ServerLib;
using Melmedex.SolverManager.ServerLib.Utilities;
using System;
using System.Data;
using System.IO;
using System.Linq.Expressions;

namespace Melmedex.SolverManager.Proxies.MELMEDEX
{
    /// <summary>
    /// Settings object surfaced to the property grid; being Serializable, its private fields are
    /// the serialized state, so renaming or retyping them affects stored instances.
    /// </summary>
    [DataEntity(Exposure = ExposureLevel.Normal)]
    [Serializable]
    public class MELMEDEXShapeMechanicalSettings : SolverSettings
    {
        /// <summary>
        /// Backing fields for the Spec properties below; the string-keyed overrides read them
        /// directly rather than going through the properties.
        /// </summary>
        private SolverType solverType;
        private ProgramControlType weakSprings;
        private SpringStiffness springStiffness;
        /// <summary>
        /// Only meaningful when springStiffness is Factor; IsValid requires it to be strictly
        /// positive.
        /// </summary>
        private double springStiffnessFactor;
        /// <summary>
        /// Only meaningful when springStiffness is Manual; IsValid requires it to be strictly
        /// positive.
        /// </summary>
        private double springStiffnessValue;
        private string solverFilesDirectory;
        /// <summary>
        /// Also drives how GetType styles the SaveMelmedexDb row.
        /// </summary>
        private FutureIntent futureAnalysis;
        private bool saveMelmedexDb;
        private bool deleteUnneededFiles;
        private bool nonlinearSolution;

        /// <summary>
        /// Sets defaults so a new instance is usable without further calls; the fields are written
        /// directly, so no change events fire during construction.
        /// </summary>
        public MELMEDEXShapeMechanicalSettings()
        {
            this.solverType = SolverType.ProgramControlled;
            this.weakSprings = ProgramControlType.ProgramControlled;
            this.springStiffness = SpringStiffness.ProgramControlled;
            this.springStiffnessFactor = 1.0;
            // Zero is the starting value, so once a user picks Manual stiffness IsValid reports
            // SpringStiffnessValue as invalid until a positive value is entered.
            this.springStiffnessValue = 0.0;
            // Path.GetTempPath gives the current user's temporary folder, which is the default
            // place for solver files.
            this.solverFilesDirectory = Path.GetTempPath();
            this.futureAnalysis = FutureIntent.SaveNone;
            this.saveMelmedexDb = false;
            this.deleteUnneededFiles = true;
            this.nonlinearSolution = false;
        }

        /// <summary>
        /// Decides whether a property row is shown; names not matched by any branch fall through to
        /// false and stay hidden.
        /// </summary>
        public override bool AllowDisplay(string propertyName)
        {
            // These rows are shown regardless of the other settings.
            if (propertyName == "SolverTypeSetting" ||
                propertyName == "WeakSprings" ||
                propertyName == "FutureAnalysis" ||
                propertyName == "SaveMelmedexDb" ||
                propertyName == "DeleteUnneededFiles" ||
                propertyName == "SolverFilesDirectory" ||
                propertyName == "NonlinearSolution")
            {
                return true;
            }
            else if (propertyName == "SpringStiffnessSetting")
            {
                // The stiffness mode only matters when weak springs are forced on; with
                // ProgramControlled or Off the row is hidden.
                if (this.weakSprings == ProgramControlType.On)
                {
                    return true;
                }
            }
            else if (propertyName == "WeakSprings")
            {
                if (this.weakSprings == ProgramControlType.On)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (propertyName == "SpringStiffnessFactor")
            {
                // Both conditions are needed: for example WeakSprings On with
                // SpringStiffnessSetting Manual hides the factor row and shows the value row
                // instead.
                if (this.springStiffness == SpringStiffness.Factor &&
                    this.weakSprings == ProgramControlType.On)
                {
                    return true;
                }
            }
            else if (propertyName == "SpringStiffnessValue")
            {
                // Mirror of the factor rule: the manual stiffness value is shown only for Manual
                // mode with weak springs On.
                if (this.springStiffness == SpringStiffness.Manual &&
                    this.weakSprings == ProgramControlType.On)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only the listed names are editable; SolverFilesDirectory, FutureAnalysis and
        /// NonlinearSolution are shown by AllowDisplay but return false here, and any unknown name
        /// is not editable.
        /// </summary>
        public override bool AllowEdit(string propertyName)
        {
            if (propertyName == "SolverTypeSetting" ||
                propertyName == "WeakSprings" ||
                propertyName == "SpringStiffnessSetting" ||
                propertyName == "SpringStiffnessValue" ||
                propertyName == "SpringStiffnessFactor" ||
                propertyName == "SaveMelmedexDb" ||
                propertyName == "DeleteUnneededFiles")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only the two numeric stiffness properties have a rule; every other name, including
        /// unknown ones, is reported valid.
        /// </summary>
        public override bool IsValid(string propertyName)
        {
            if (propertyName == "SpringStiffnessValue")
            {
                // The two tests together reject zero and negatives, so a value must be greater
                // than 0.0, for example 0.5 passes and 0.0 or -1.0 fails.
                if (this.springStiffnessValue == 0.0 || this.springStiffnessValue < 0.0)
                {
                    return false;
                }
            }
            else if (propertyName == "SpringStiffnessFactor")
            {
                if (this.springStiffnessFactor == 0.0 || this.springStiffnessFactor < 0.0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Chooses the grid editor style per property; names not listed get ComboEdit.
        /// </summary>
        public override PropertyItemStyles GetType(string propertyName)
        {
            if (propertyName == "SolverTypeSetting" ||
                propertyName == "WeakSprings" ||
                propertyName == "SpringStiffnessSetting" ||
                propertyName == "DeleteUnneededFiles" ||
                propertyName == "NonlinearSolution" ||
                propertyName == "FutureAnalysis")
            {
                return PropertyItemStyles.DropDown;
            }
            else if (propertyName == "SpringStiffnessFactor" ||
                propertyName == "SpringStiffnessValue")
            {
                // The numeric stiffness fields get the Caption style rather than a drop-down, as
                // they hold free numbers instead of a fixed choice.
                return PropertyItemStyles.Caption;
            }
            else if (propertyName == "SolverFilesDirectory")
            {
                return PropertyItemStyles.DirectorySelector;
            }
            else if (propertyName == "SaveMelmedexDb")
            {
                // The SaveMelmedexDb row style depends on FutureAnalysis, so changing
                // FutureAnalysis changes how this other row is drawn.
                FutureIntent futureAnalysisIntent = this.futureAnalysis;
                bool saveIntent = futureAnalysisIntent != FutureIntent.SaveNone;

                // For example FutureAnalysis SaveRestartFiles gives Default, while SaveNone gives
                // DropDown.
                if (saveIntent == true)
                {
                    return PropertyItemStyles.Default;
                }
                else
                {
                    return PropertyItemStyles.DropDown;
                }
            }
            return PropertyItemStyles.ComboEdit;
        }

        /// <summary>
        /// Maps the current enum or bool value of a property to its localized text; enum values not
        /// matched below, and all other names, fall through to the base class.
        /// </summary>
        public override string GetDisplayString(string propertyName)
        {
            if (propertyName == "SolverTypeSetting")
            {
                if (this.solverType == SolverType.ProgramControlled)
                {
                    // The same ProgramControlled text is reused for the solver type, weak springs
                    // and spring stiffness settings.
                    return Localization.MELMEDEXSolverProxyStrings.ID_ProgramControlled;
                }
                else if (this.solverType == SolverType.Direct)
                {
                    return Localization.MELMEDEXSolverProxyStrings.ID_Direct;
                }
                else if (this.solverType == SolverType.Iterative)
                {
                    return Localization.MELMEDEXSolverProxyStrings.ID_Iterative;
                }
            }
            else if (propertyName == "WeakSprings")
            {
                if (this.weakSprings == ProgramControlType.ProgramControlled)
                {
                    return Localization.MELMEDEXSolverProxyStrings.ID_ProgramControlled;
                }
                else if (this.weakSprings == ProgramControlType.On)
                {
                    return Localization.MELMEDEXSolverProxyStrings.ID_On;
                }
                else if (this.weakSprings == ProgramControlType.Off)
                {
                    return Localization.MELMEDEXSolverProxyStrings.ID_Off;
                }
            }
            else if (propertyName == "SpringStiffnessSetting")
            {
                if (this.springStiffness == SpringStiffness.ProgramControlled)
                {
                    return Localization.MELMEDEXSolverProxyStrings.ID_ProgramControlled;
                }
                else if (this.springStiffness == SpringStiffness.Factor)
                {
                    return Localization.MELMEDEXSolverProxyStrings.ID_Factor;
                }
                else if (this.springStiffness == SpringStiffness.Manual)
                {
                    return Localization.MELMEDEXSolverProxyStrings.ID_Manual;
                }
            }
            else if (propertyName == "FutureAnalysis")
            {
                if (this.futureAnalysis == FutureIntent.SaveNone)
                {
                    return Localization.MELMEDEXSolverProxyStrings.ID_None;
                }
                else if (this.futureAnalysis == FutureIntent.SaveFilesForPSDAnalysis)
                {
                    return Localization.MELMEDEXSolverProxyStrings.ID_SaveFilesForPSDAnalysis;
                }
                else if (this.futureAnalysis == FutureIntent.SaveRestartFiles)
                {

                    return Localization.MELMEDEXSolverProxyStrings.ID_SaveRestartFiles;
                }
            }
            else if (propertyName == "SaveMelmedexDb" ||
                propertyName == "DeleteUnneededFiles" ||
                propertyName == "NonlinearSolution")
            {
                // The property value is fetched by name and cast to bool, so only bool-typed
                // properties may be listed in this branch or the cast throws.
                bool value = (bool)GetProperty(propertyName);

                if (value == false)
                {
                    return Localization.MELMEDEXSolverProxyStrings.ID_No;
                }
                else
                {
                    return Localization.MELMEDEXSolverProxyStrings.ID_Yes;
                }
            }
            return base.GetDisplayString(propertyName);
        }

        /// <summary>
        /// Supplies the choices for drop-down rows as two parallel arrays, where strings[i] is the
        /// label for values[i]; for names with no list both outputs stay null.
        /// </summary>
        public override void GetPredefinedStrings(string propertyName, out string[] strings, out uint[] values)
        {
            // Out parameters must be assigned on every path, so both start as null before any
            // branch runs.
            strings = null;
            values = null;
            if (propertyName == "FutureAnalysis")
            {
                // The future-analysis list offers two choices, no saving or saving restart files,
                // with labels matched by position to the values below.
                strings = new string[] { Localization.MELMEDEXSolverProxyStrings.ID_SaveNone,
                                         Localization.MELMEDEXSolverProxyStrings.ID_SaveRestartFiles,
                                                               };
                // Enum members are cast to uint so the grid can hand the chosen number back for
                // the property to store.
                values = new uint[] { (uint)FutureIntent.SaveNone, (uint)FutureIntent.SaveRestartFiles };
            }
            else if (propertyName == "SolverTypeSetting")
            {
                strings = new string[] { Localization.MELMEDEXSolverProxyStrings.ID_ProgramControlled,
                                         Localization.MELMEDEXSolverProxyStrings.ID_Direct,
                                         Localization.MELMEDEXSolverProxyStrings.ID_Iterative};
                // Array order matches the label order above: ProgramControlled, Direct, Iterative.
                values = new uint[] { (uint)SolverType.ProgramControlled, (uint)SolverType.Direct, (uint)SolverType.Iterative };
            }
            else if (propertyName == "WeakSprings")
            {
                strings = new string[] { Localization.MELMEDEXSolverProxyStrings.ID_ProgramControlled,
                                         Localization.MELMEDEXSolverProxyStrings.ID_On,
                                         Localization.MELMEDEXSolverProxyStrings.ID_Off};
                values = new uint[] { (uint)ProgramControlType.ProgramControlled, (uint)ProgramControlType.On, (uint)ProgramControlType.Off };
            }
            else if (propertyName == "SpringStiffnessSetting")
            {
                strings = new string[] { Localization.MELMEDEXSolverProxyStrings.ID_ProgramControlled,
                                         Localization.MELMEDEXSolverProxyStrings.ID_Factor,
                                         Localization.MELMEDEXSolverProxyStrings.ID_Manual};
                values = new uint[] { (uint)SpringStiffness.ProgramControlled, (uint)SpringStiffness.Factor, (uint)SpringStiffness.Manual };
            }
            else if (propertyName == "SaveMelmedexDb" ||
                propertyName == "DeleteUnneededFiles" ||
                propertyName == "NonlinearSolution")
            {
                strings = new string[] { Localization.MELMEDEXSolverProxyStrings.ID_No,
                                         Localization.MELMEDEXSolverProxyStrings.ID_Yes};
                // Bool properties use 0 for No and 1 for Yes, matching the order of the labels
                // above.
                values = new uint[] { 0, 1 };
            }

        }

        /// <summary>
        /// Resolves a resource id through the proxy's resource table; ResourceManager.GetString
        /// returns null when the id is not found.
        /// </summary>
        public override string GetLocalizedString(string id)
        {
            return Localization.MELMEDEXSolverProxyStrings.ResourceManager.GetString(id);
        }

        #region Spec Controls
        /// <summary>
        /// The Label and Group values are resource ids; both solver type and spring settings fall
        /// in the solver controls group.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Normal, Label = "ID_SolverType", Group = "ID_SolverControls")]
        public SolverType SolverTypeSetting
        {
            get
            {
                return this.solverType;
            }
            set
            {
                // The setter hands the field by ref to the base helper along with a lambda naming
                // this property, so the helper can update the field and raise the change event for
                // the right name.
                SetPropertyAndFireEvent(ref this.solverType, value, () =>
                    this.SolverTypeSetting);
            }
        }

        /// <summary>
        /// AllowDisplay hides SpringStiffnessSetting and both stiffness numbers unless this is On,
        /// so changing it alters which rows the grid shows.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Normal, Label = "ID_WeakSprings", Group = "ID_SolverControls")]
        public ProgramControlType WeakSprings
        {
            get
            {
                return this.weakSprings;
            }
            set
            {
                SetPropertyAndFireEvent(ref this.weakSprings, value, () =>
                    this.WeakSprings);
            }
        }

        /// <summary>
        /// Selects which numeric stiffness field is shown: Factor shows SpringStiffnessFactor,
        /// Manual shows SpringStiffnessValue, ProgramControlled shows neither.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Normal, Label = "ID_SpringStiffness", Group = "ID_SolverControls")]
        public SpringStiffness SpringStiffnessSetting
        {
            get
            {
                return this.springStiffness;
            }
            set
            {
                SetPropertyAndFireEvent(ref this.springStiffness, value, () =>
                    this.SpringStiffnessSetting);
            }
        }

        /// <summary>
        /// The setter accepts any double; the positive-value rule lives in IsValid, not here.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Normal, Label = "ID_SpringStiffnessFactor", Group = "ID_SolverControls")]
        public double SpringStiffnessFactor
        {
            get
            {
                return this.springStiffnessFactor;
            }
            set
            {
                SetPropertyAndFireEvent(ref this.springStiffnessFactor, value, () =>
                    this.SpringStiffnessFactor);
            }
        }

        [Spec(Exposure = ExposureLevel.Normal, Label = "ID_SpringStiffnessValue", Group = "ID_SolverControls")]
        public double SpringStiffnessValue
        {
            get
            {
                return this.springStiffnessValue;
            }
            set
            {
                SetPropertyAndFireEvent(ref this.springStiffnessValue, value, () =>
                    this.SpringStiffnessValue);
            }
        }

        /// <summary>
        /// Shown with a directory selector by GetType, though AllowEdit does not list it, so the
        /// grid reports it as not editable.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Normal, Label = "ID_SolverFilesDirectory", Group = "ID_AnalysisDataManagement")]
        public string SolverFilesDirectory
        {
            get
            {
                return this.solverFilesDirectory;
            }
            set
            {
                SetPropertyAndFireEvent(ref this.solverFilesDirectory, value, () =>
                    this.SolverFilesDirectory);
            }
        }

        /// <summary>
        /// Its value decides the editor style of SaveMelmedexDb in GetType.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Normal, Label = "ID_FutureAnalysis", Group = "ID_AnalysisDataManagement")]
        public FutureIntent FutureAnalysis
        {
            get
            {
                return this.futureAnalysis;
            }
            set
            {
                SetPropertyAndFireEvent(ref this.futureAnalysis, value, () =>
                    this.FutureAnalysis);
            }
        }

        /// <summary>
        /// The label id differs in wording from the property name, so lookups by property name and
        /// by label id use different strings.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Normal, Label = "ID_SaveANSYSdb", Group = "ID_AnalysisDataManagement")]
        public bool SaveMelmedexDb
        {
            get
            {
                return this.saveMelmedexDb;
            }
            set
            {
                SetPropertyAndFireEvent(ref this.saveMelmedexDb, value, () =>
                    this.SaveMelmedexDb);
            }
        }

        /// <summary>
        /// Defaults to true in the constructor, unlike the other two bool settings.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Normal, Label = "ID_DeleteUnneededFiles", Group = "ID_AnalysisDataManagement")]
        public bool DeleteUnneededFiles
        {
            get
            {
                return this.deleteUnneededFiles;
            }
            set
            {
                SetPropertyAndFireEvent(ref this.deleteUnneededFiles, value, () =>
                    this.DeleteUnneededFiles);
            }
        }

        [Spec(Exposure = ExposureLevel.Normal, Label = "ID_NonlinearSolution", Group = "ID_AnalysisDataManagement")]
        public bool NonlinearSolution
        {
            get
            {
                return this.nonlinearSolution;
            }
            set
            {
                SetPropertyAndFireEvent(ref this.nonlinearSolution, value, () =>
                    this.NonlinearSolution);
            }
        }

        #endregion
    }
}
