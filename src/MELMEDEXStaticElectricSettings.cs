/*
 * Holds the per-analysis settings for a static electric solve and tells a property grid, by
 * property name, whether each setting is shown, editable, valid, how it is styled and how its
 * value reads as text. Every decision method compares the incoming name with the property names of
 * this class, so renaming a property means updating the string lists in AllowDisplay, AllowEdit,
 * IsValid, GetType and GetDisplayString together. Visibility depends on the current values of
 * other settings, mainly AutoTimeStepping, DefinedBy, CarryOverTimeStep, CurrentStepNumber,
 * CalculateResultsAt and the two convergence switches. Display and combo text come from
 * MELMEDEXSolverProxyStrings, and each setter goes through SetPropertyAndFireEvent.
 */
using System;
using System.Reflection;
using System.Text;
using Melmedex.Core.DataModel;
using Melmedex.Core.DataModel.DataObjects;
using Melmedex.Core.DataSpecs;
using Melmedex.SolverManager.ServerLib;
using Melmedex.SolverManager.Proxies.MELMEDEX.Localization;

namespace Melmedex.SolverManager.Proxies.MELMEDEX
{
    /// <summary>
    /// Marked serializable, so every backing field below, including the directory captured in the
    /// constructor, is part of an instance's serialized state.
    /// </summary>
    [Serializable]
    [DataEntity(Exposure = ExposureLevel.None)]
    public class MELMEDEXStaticElectricSettings : SolverSettings
    {
        /// <summary>
        /// Count of load steps; IsValid rejects zero or negative values.
        /// </summary>
        private int _numberOfSteps;
        /// <summary>
        /// Step the grid is editing; values above 1 are what expose CarryOverTimeStep and can hide
        /// the initial substep and time step rows.
        /// </summary>
        private int _currentStepNumber;
        private double _stepEndTime;
        /// <summary>
        /// Master time-stepping switch read by AllowDisplay and GetType; ProgramControlled hides
        /// DefinedBy and makes the time fields read-only.
        /// </summary>
        private ProgramControlType _autoTImeStepping;
        /// <summary>
        /// Only consulted together with AutoTimeStepping On and CurrentStepNumber above 1.
        /// </summary>
        private OffOn _carryOverTimeStep;
        private int _initialSubsteps;
        private int _minimumSubsteps;
        private int _maximumSubsteps;
        private double _initialTimeStep;
        private double _minimumTimeStep;
        private double _maximumTimeStep;
        /// <summary>
        /// Chooses between the substep fields and the time step fields when AutoTimeStepping is On
        /// or Off.
        /// </summary>
        private AutoTimeSteppingDefinedBy _definedBy;
        /// <summary>
        /// Used when AutoTimeStepping is Off and DefinedBy is Substeps.
        /// </summary>
        private int _numberOfSubSteps;
        /// <summary>
        /// Used when AutoTimeStepping is Off and DefinedBy is Time.
        /// </summary>
        private double _timeStep;
        private SolverType _solverType;
        private ProgramControlType _lineSearch;
        private ProgramControlType _voltageConvergence;
        private ProgramControlType _currentConvergence;
        /// <summary>
        /// A value of 0 is shown as the calculated text by GetDisplayString and is the condition
        /// for showing the minimum reference row.
        /// </summary>
        private double _voltageConvergenceValue;
        private double _voltageConvergenceTolerance;
        private double _voltageConvergenceMinimumReference;
        private double _currentConvergenceValue;
        private double _currentConvergenceTolerance;
        private double _currentConvergenceMinimumReference;
        /// <summary>
        /// Only shown when CalculateResultsAt is EquallySpacedTimePoints; IsValid requires it to be
        /// positive.
        /// </summary>
        private int _numberOfTimePoints;
        private ResultCalculationTimePoints _calculateResultsAt;
        /// <summary>
        /// Shown read-only by GetType and not in the AllowEdit list, so the grid cannot change it.
        /// </summary>
        private string _solverFilesDirectory;
        /// <summary>
        /// Any value other than SaveNone makes SaveMelmedexDb read-only in GetType.
        /// </summary>
        private FutureIntent _futureAnalysis;
        private bool _saveMelmedexDb;
        private bool _deleteUnneededFiles;
        private bool _nonLinearSolution;

        /// <summary>
        /// Sets every field, so a new instance passes all IsValid checks except the two convergence
        /// tolerances, which start at 0 and need a positive value; those rows stay hidden until a
        /// convergence switch is On.
        /// </summary>
        public MELMEDEXStaticElectricSettings()
            : base()
        {
            _numberOfSteps = 1;
            _currentStepNumber = 1;
            _stepEndTime = 1;
            // With ProgramControlled here, the defaults hide DefinedBy and every substep and time
            // step row, and GetType marks CurrentStepNumber and StepEndTime read-only.
            _autoTImeStepping = ProgramControlType.ProgramControlled;
            _definedBy = AutoTimeSteppingDefinedBy.Substeps;
            _carryOverTimeStep = OffOn.Off;
            _initialSubsteps = 1;
            _minimumSubsteps = 1;
            _maximumSubsteps = 1;
            _initialTimeStep = 1.0;
            _minimumTimeStep = 1.0;
            _maximumTimeStep = 1.0;
            _numberOfSubSteps = 1;
            // Unlike the other step sizes, which start at 1.0, the fixed time step starts at 0.25;
            // it only appears once AutoTimeStepping is Off and DefinedBy is Time.
            _timeStep = 0.25;
            _solverType = SolverType.ProgramControlled;
            _lineSearch = ProgramControlType.ProgramControlled;
            _voltageConvergence = ProgramControlType.ProgramControlled;
            // Zero convergence values appear as the calculated text and, with VoltageConvergence
            // On, expose the minimum reference row.
            _voltageConvergenceValue = 0;
            _voltageConvergenceTolerance = 0;
            _voltageConvergenceMinimumReference = 0;
            _currentConvergence = ProgramControlType.ProgramControlled;
            _currentConvergenceValue = 0;
            _currentConvergenceTolerance = 0;
            _currentConvergenceMinimumReference = 0;
            _calculateResultsAt = ResultCalculationTimePoints.AllTimePoints;
            _numberOfTimePoints = 1;
            // Captures the current user's temp path at construction time, not at solve time.
            _solverFilesDirectory = System.IO.Path.GetTempPath();
            _futureAnalysis = FutureIntent.SaveNone;
            // Both switches start true; SaveMelmedexDb stays editable as a combo only while
            // FutureAnalysis remains SaveNone.
            _saveMelmedexDb = true;
            _deleteUnneededFiles = true;
            _nonLinearSolution = false;
        }

        /// <summary>
        /// Returns whether the grid shows a property, first from a fixed always-visible list and
        /// then from rules on other settings. Names that match no branch, or that match a branch
        /// whose condition fails without an explicit return, fall through to the final false.
        /// </summary>
        public override bool AllowDisplay(string propertyName)
        {
            // These names are always shown, whatever the other settings hold.
            if (propertyName == "NumberOfSteps" ||
                propertyName == "CurrentStepNumber" ||
                propertyName == "StepEndTime" ||
                propertyName == "SolverTypeSetting" ||
                propertyName == "AutoTimeStepping" ||
                propertyName == "FutureAnalysis" ||
                propertyName == "SolverFilesDirectory" ||
                propertyName == "SaveMelmedexDb" ||
                propertyName == "DeleteUnneededFiles" ||
                propertyName == "NonlinearSolution" ||
                propertyName == "CalculateResultsAt" ||
                propertyName == "LineSearch" ||
                propertyName == "VoltageConvergence" ||
                propertyName == "CurrentConvergence")
            {
                return true;
            }
            else if (propertyName == "NumberOfTimePoints") // NumberOfTimePoints is only visible when ResultCalculationTimePoints.EquallySpacedTimePoints is selected
            {
                // Example: CalculateResultsAt set to LastTimePoint hides this row even though
                // NumberOfTimePoints keeps its value.
                if (this.CalculateResultsAt == ResultCalculationTimePoints.EquallySpacedTimePoints)
                    return true;
            }
            else if (propertyName == "VoltageConvergenceTolerance" || propertyName == "VoltageConvergenceValue") // VoltageConvergenceTolerance is only visible when VoltageConvergence is On
            {
                if (this.VoltageConvergence == ProgramControlType.On)
                    return true;
                else
                    return false;
            }
            else if (propertyName == "VoltageConvergenceMinimumReference") // VoltageConvergenceMinimumReference is only visible when VoltageConvergence is On and VoltageConvergenceValue is 0
            {
                // The comparison is exact, so a value such as 0.001 already hides the minimum
                // reference row.
                if (this.VoltageConvergence == ProgramControlType.On && this.VoltageConvergenceValue == 0)
                    return true;
                else
                    return false;
            }
            else if (propertyName == "CurrentConvergenceTolerance" || propertyName == "CurrentConvergenceValue") // CurrentConvergenceTolerance is only visible when CurrentConvergence is On
            {
                if (this.CurrentConvergence == ProgramControlType.On)
                    return true;
                else
                    return false;
            }
            else if (propertyName == "CurrentConvergenceMinimumReference") // CurrentConvergenceMinimumReference is only visible when CurrentConvergence is On and CurrentConvergenceValue is 0
            {
                if (this.CurrentConvergence == ProgramControlType.On && this.CurrentConvergenceValue == 0)
                    return true;
                else
                    return false;
            }
            else if (propertyName == "InitialSubsteps")
            {
                // Example: AutoTimeStepping On, DefinedBy Substeps, CarryOverTimeStep On and
                // CurrentStepNumber 2 hide InitialSubsteps while MinimumSubsteps and
                // MaximumSubsteps stay visible; with CurrentStepNumber 1 all three show.
                if (this.AutoTimeStepping == ProgramControlType.On && this.DefinedBy == AutoTimeSteppingDefinedBy.Substeps)
                {
                    if (this.CarryOverTimeStep == OffOn.On && this.CurrentStepNumber > 1) // InitialSubsteps property is hidden when CarryOverTimeStep is on and step number greater than 1
                        return false;
                    else
                        return true;
                }
            }
            else if (propertyName == "MinimumSubsteps" || propertyName == "MaximumSubsteps")
            {
                if (this.AutoTimeStepping == ProgramControlType.On && this.DefinedBy == AutoTimeSteppingDefinedBy.Substeps)
                    return true;
            }
            else if (propertyName == "NumberOfSubSteps")
            {
                // Fixed substeps show only when automatic stepping is Off; the On and
                // ProgramControlled settings fall through to false.
                if (this.AutoTimeStepping == ProgramControlType.Off && this.DefinedBy == AutoTimeSteppingDefinedBy.Substeps)
                    return true;
            }
            else if (propertyName == "DefinedBy")
            {
                // DefinedBy shows for both On and Off, because each of those modes then picks its
                // rows by substeps or time.
                if (this.AutoTimeStepping == ProgramControlType.ProgramControlled)
                    return false;
                else
                    return true;
            }
            else if (propertyName == "InitialTimeStep")
            {
                if (this.AutoTimeStepping == ProgramControlType.On && this.DefinedBy == AutoTimeSteppingDefinedBy.Time)
                {
                    if (this.CarryOverTimeStep == OffOn.On && this.CurrentStepNumber > 1) // InitialTimeStep property is hidden when CarryOverTimeStep is on and step number greater than 1
                        return false;
                    else
                        return true;
                }
            }
            else if (propertyName == "MinimumTimeStep" || propertyName == "MaximumTimeStep")
            {
                if (this.AutoTimeStepping == ProgramControlType.On && this.DefinedBy == AutoTimeSteppingDefinedBy.Time)
                    return true;
            }
            else if (propertyName == "CarryOverTimeStep")
            {
                // CarryOverTimeStep needs AutoTimeStepping On and a step after the first; in every
                // other case it falls through to false.
                if (this.AutoTimeStepping == ProgramControlType.On && this.CurrentStepNumber > 1)
                    return true;
            }
            else if (propertyName == "TimeStep")
            {
                if (this.AutoTimeStepping == ProgramControlType.Off && this.DefinedBy == AutoTimeSteppingDefinedBy.Time)
                    return true;
            }

            // Reached by unknown names and by conditional branches whose condition was not met.
            return false;
        }

        /// <summary>
        /// Returns whether a property may be changed. Unlike AllowDisplay it ignores the other
        /// settings, so a hidden property in this list still reports editable.
        /// </summary>
        public override bool AllowEdit(string propertyName)
        {
            if (propertyName == "NumberOfSteps" ||
                propertyName == "CurrentStepNumber" ||
                propertyName == "StepEndTime" ||
                propertyName == "SolverTypeSetting" ||
                propertyName == "AutoTimeStepping" ||
                propertyName == "InitialSubsteps" ||
                propertyName == "MinimumSubsteps" ||
                propertyName == "MaximumSubsteps" ||
                propertyName == "NumberOfSubSteps" ||
                propertyName == "DefinedBy" ||
                propertyName == "InitialTimeStep" ||
                propertyName == "MinimumTimeStep" ||
                propertyName == "MaximumTimeStep" ||
                propertyName == "CarryOverTimeStep" ||
                propertyName == "TimeStep" ||
                propertyName == "SaveMelmedexDb" ||
                propertyName == "DeleteUnneededFiles" ||
                propertyName == "CalculateResultsAt" ||
                propertyName == "NumberOfTimePoints" ||
                propertyName == "LineSearch" ||
                propertyName == "VoltageConvergence" ||
                propertyName == "CurrentConvergence" ||
                propertyName == "VoltageConvergenceTolerance" || 
                propertyName == "CurrentConvergenceTolerance" ||
                propertyName == "VoltageConvergenceValue" ||
                propertyName == "CurrentConvergenceValue" ||
                propertyName == "VoltageConvergenceMinimumReference" ||
                propertyName == "CurrentConvergenceMinimumReference")
            {
                return true;
            }

            // SolverFilesDirectory, FutureAnalysis, NonlinearSolution and any unknown name are not
            // editable.
            return false;
        }

        /// <summary>
        /// Checks the current value of one named property. Names without a rule, including
        /// MinimumSubsteps, InitialSubsteps and the step sizes other than MaximumTimeStep and
        /// TimeStep, always report valid.
        /// </summary>
        public override bool IsValid(string propertyName)
        {
            if (propertyName == "NumberOfSteps")
            {
                // Counts are checked for values of zero or below.
                if (this.NumberOfSteps <= 0)
                    return false;
            }
            else if (propertyName == "CurrentStepNumber")
            {
                if (this.CurrentStepNumber <= 0)
                    return false;
            }
            else if (propertyName == "NumberOfTimePoints")
            {
                if (this.NumberOfTimePoints <= 0)
                    return false;
            }
            else if (propertyName == "MaximumSubsteps")
            {
                // MaximumSubsteps, MaximumTimeStep, NumberOfSubSteps, TimeStep and StepEndTime are
                // checked only for exact zero, so a negative value passes.
                if (this.MaximumSubsteps == 0)
                    return false;
            }
            else if (propertyName == "MaximumTimeStep")
            {
                if (this.MaximumTimeStep == 0)
                    return false;
            }
            else if (propertyName == "NumberOfSubSteps")
            {
                if (this.NumberOfSubSteps == 0)
                    return false;
            }
            else if (propertyName == "TimeStep")
            {
                if (this.TimeStep == 0)
                    return false;
            }
            else if (propertyName == "StepEndTime")
            {
                if (this.StepEndTime == 0)
                    return false;
            }
            else if (propertyName == "VoltageConvergenceTolerance")
            {
                // Written as not greater than zero, so 0, negative numbers and NaN all fail.
                if (!(this.VoltageConvergenceTolerance > 0))
                    return false;
            }
            else if (propertyName == "CurrentConvergenceTolerance")
            {
                if (!(this.CurrentConvergenceTolerance > 0))
                    return false;
            }
            // Reached for names with no rule and for values that passed their rule.
            return true;
        }

        /// <summary>
        /// Returns the grid editor style for a property. Names not matched fall to plain Number,
        /// including the counts, the substep fields, TimeStep and the convergence values.
        /// </summary>
        public override PropertyItemStyles GetType(string propertyName)
        {
            if (propertyName == "InitialTimeStep" ||
                propertyName == "MinimumTimeStep" ||
                propertyName == "MaximumTimeStep" ||
                propertyName == "CurrentStepNumber" ||
                propertyName == "StepEndTime")
            {
                // Example: with the default ProgramControlled stepping, StepEndTime renders
                // read-only; switching to On or Off makes it an expression field with number and
                // units.
                if (this.AutoTimeStepping == ProgramControlType.ProgramControlled)
                    return PropertyItemStyles.ReadOnly;
                else
                    return PropertyItemStyles.Expression | PropertyItemStyles.Number | PropertyItemStyles.Units;
            }
            else if (propertyName == "AutoTimeStepping" ||
                propertyName == "SolverTypeSetting" ||
                propertyName == "LineSearch" ||
                propertyName == "CalculateResultsAt" ||
                propertyName == "DeleteUnneededFiles" ||
                propertyName == "NonlinearSolution" ||
                propertyName == "VoltageConvergence" ||
                propertyName == "CurrentConvergence" ||
                propertyName == "FutureAnalysis" ||
                propertyName == "DefinedBy" ||
                propertyName == "CarryOverTimeStep")
            {
                // Every enum setting and two of the booleans use a drop-down whose entries come
                // from GetPredefinedStrings.
                return PropertyItemStyles.Combo;
            }
            else if (propertyName == "SolverFilesDirectory")
            {
                // Read-only regardless of other settings.
                return PropertyItemStyles.ReadOnly;
            }
            else if (propertyName == "SaveMelmedexDb")
            {
                // Once restart files or any other FutureAnalysis choice besides SaveNone is
                // selected, the database switch is locked.
                if (this.FutureAnalysis != FutureIntent.SaveNone)
                    return PropertyItemStyles.ReadOnly;
                else
                    return PropertyItemStyles.Combo;
            }
            else
            {
                // Default style for every name not listed above.
                return PropertyItemStyles.Number;
            }
        }

        /// <summary>
        /// Turns a property's current value into localized text; any case not matched, including an
        /// enum value outside the listed members, falls through to the base class.
        /// </summary>
        public override String GetDisplayString(String propertyName)
        {
            // The value is read through PropertyObject by name and its runtime type is used below
            // to handle every ProgramControlType property with one branch.
            object o = ((PropertyObject)this).GetProperty(propertyName);
            Type t = o.GetType();

            // SolverTypeSetting is matched by name before the type test, so the order of these
            // branches decides which handler runs.
            if (propertyName == "SolverTypeSetting")
            {
                if (this.SolverTypeSetting == SolverType.ProgramControlled)
                    return MELMEDEXSolverProxyStrings.ID_ProgramControlled;
                else if (this.SolverTypeSetting == SolverType.Direct)
                    return MELMEDEXSolverProxyStrings.ID_Direct;
                else if (this.SolverTypeSetting == SolverType.Iterative)
                    return MELMEDEXSolverProxyStrings.ID_Iterative;
            }
            else if (t == typeof(ProgramControlType))
            {
                // Covers AutoTimeStepping, LineSearch, VoltageConvergence and CurrentConvergence,
                // since they share the ProgramControlType enum.
                if ((ProgramControlType)o == ProgramControlType.ProgramControlled)
                    return MELMEDEXSolverProxyStrings.ID_ProgramControlled;
                else if ((ProgramControlType)o == ProgramControlType.On)
                    return MELMEDEXSolverProxyStrings.ID_On;
                else if ((ProgramControlType)o == ProgramControlType.Off)
                    return MELMEDEXSolverProxyStrings.ID_Off;
            }
            else if (propertyName == "DefinedBy")
            {
                if (this.DefinedBy == AutoTimeSteppingDefinedBy.Substeps)
                    return MELMEDEXSolverProxyStrings.ID_Substeps;
                else if (this.DefinedBy == AutoTimeSteppingDefinedBy.Time)
                    return MELMEDEXSolverProxyStrings.ID_Time;
            }
            else if (propertyName == "CarryOverTimeStep")
            {
                if (this.CarryOverTimeStep == OffOn.On)
                    return MELMEDEXSolverProxyStrings.ID_On;
                else if (this.CarryOverTimeStep == OffOn.Off)
                    return MELMEDEXSolverProxyStrings.ID_Off;
            }
            else if (propertyName == "VoltageConvergenceValue" || propertyName == "CurrentConvergenceValue")
            {
                // Only zero is replaced by the calculated text; any other value falls through to
                // base formatting.
                if ((double)o == 0)
                    return MELMEDEXSolverProxyStrings.ID_MELMEDEXCalculated;
            }
            else if (propertyName == "FutureAnalysis")
            {
                if (this.FutureAnalysis == FutureIntent.SaveNone)
                    return MELMEDEXSolverProxyStrings.ID_SaveNone;
                else if (this.FutureAnalysis == FutureIntent.SaveRestartFiles)
                    return MELMEDEXSolverProxyStrings.ID_SaveRestartFiles;
            }
            else if (propertyName == "SaveMelmedexDb" ||
                propertyName == "DeleteUnneededFiles" ||
                propertyName == "NonlinearSolution")
            {
                // The three booleans are matched by name and unboxed to pick the No or Yes string.
                if ((Boolean)o == false)
                    return MELMEDEXSolverProxyStrings.ID_No;
                else
                    return MELMEDEXSolverProxyStrings.ID_Yes;
            }
            else if (propertyName == "CalculateResultsAt")
            {
                if (this.CalculateResultsAt == ResultCalculationTimePoints.AllTimePoints)
                    return MELMEDEXSolverProxyStrings.ID_AllTimePoints;
                else if (this.CalculateResultsAt == ResultCalculationTimePoints.LastTimePoint)
                    return MELMEDEXSolverProxyStrings.ID_LastTimePoint;
                else if (this.CalculateResultsAt == ResultCalculationTimePoints.EquallySpacedTimePoints)
                    return MELMEDEXSolverProxyStrings.ID_EquallySpacedTimePoints;
            }
            // Also handles the numeric and string properties, which have no branch here.
            return base.GetDisplayString(propertyName);
        }

        /// <summary>
        /// Supplies the combo entries for a property as two parallel arrays, one string and one
        /// value per entry at the same index.
        /// </summary>
        public override void GetPredefinedStrings(String propertyName, out String[] strings, out uint[] values)
        {
            // Branches mostly on the runtime type of the value, so every property of a given enum
            // type gets the same list.
            object o = ((PropertyObject)this).GetProperty(propertyName);
            Type t = o.GetType();
            // Both outputs stay null for numeric and string properties, such as
            // SolverFilesDirectory.
            strings = null;
            values = null;
            if (t == typeof(ProgramControlType))
            {
                strings = new String[] { MELMEDEXSolverProxyStrings.ID_ProgramControlled,
                                                                    MELMEDEXSolverProxyStrings.ID_On,
                                                                    MELMEDEXSolverProxyStrings.ID_Off };
                // Literal values 0, 1 and 2 are paired by position with ProgramControlled, On and
                // Off.
                values = new uint[] { 0, 1, 2 };
            }
            else if (t == typeof(FutureIntent))
            {
                strings = new String[] { MELMEDEXSolverProxyStrings.ID_SaveNone,
                                                                   MELMEDEXSolverProxyStrings.ID_SaveRestartFiles };
                // Here the values come from casting the enum members rather than from literals.
                values = new uint[] { (uint)FutureIntent.SaveNone, (uint)FutureIntent.SaveRestartFiles };
            }
            else if (t == typeof(SolverType))
            {
                strings = new String[] { MELMEDEXSolverProxyStrings.ID_ProgramControlled,
                                                                   MELMEDEXSolverProxyStrings.ID_Direct,
                                                                   MELMEDEXSolverProxyStrings.ID_Iterative};
                values = new uint[] { 0, 1, 2 };
            }
            else if (t == typeof(ResultCalculationTimePoints))
            {
                strings = new String[] { MELMEDEXSolverProxyStrings.ID_AllTimePoints,
                                                                    MELMEDEXSolverProxyStrings.ID_LastTimePoint,
                                                                    MELMEDEXSolverProxyStrings.ID_EquallySpacedTimePoints};
                values = new uint[] { 0, 1, 2 };
            }
            else if (t == typeof(AutoTimeSteppingDefinedBy))
            {
                strings = new String[] { MELMEDEXSolverProxyStrings.ID_Substeps,
                                                                    MELMEDEXSolverProxyStrings.ID_Time };
                values = new uint[] { 0, 1 };
            }
            else if (t == typeof(OffOn))
            {
                strings = new String[] { MELMEDEXSolverProxyStrings.ID_Off,
                                                                    MELMEDEXSolverProxyStrings.ID_On };
                values = new uint[] { 0, 1 };
            }
            else if (propertyName == "SaveMelmedexDb" || propertyName == "DeleteUnneededFiles" || propertyName == "NonlinearSolution")
            {
                strings = new String[] { MELMEDEXSolverProxyStrings.ID_No,
                                                                    MELMEDEXSolverProxyStrings.ID_Yes };
                values = new uint[] { 0, 1 };
            }
        }

        /// <summary>
        /// Looks up a resource id in the solver proxy string table; the Spec labels and group names
        /// below are such ids.
        /// </summary>
        public override string GetLocalizedString(string id)
        {
            return MELMEDEXSolverProxyStrings.ResourceManager.GetString(id);
        }
        #region Step Controls

        /// <summary>
        /// Label and group are resource ids resolved through GetLocalizedString; this property is
        /// always shown and editable.
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_NumberOfSteps", Group = "ID_StepControls")]
        public int NumberOfSteps
        {
            get
            {
                return _numberOfSteps;
            }

            set
            {
                // Passes the backing field by reference together with an expression naming this
                // property; every setter in the class follows the same pattern.
                SetPropertyAndFireEvent(ref _numberOfSteps, value, () => this.NumberOfSteps);
            }
        }

        /// <summary>
        /// Changing this value can show CarryOverTimeStep and hide InitialSubsteps or
        /// InitialTimeStep in AllowDisplay.
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_CurrentStepNumber", Group = "ID_StepControls")]
        public int CurrentStepNumber
        {
            get
            {
                return _currentStepNumber;
            }

            set
            {
                SetPropertyAndFireEvent(ref _currentStepNumber, value, () => this.CurrentStepNumber);
            }
        }

        [Spec(Exposure = ExposureLevel.None, Label = "ID_StepEndTime", Group = "ID_StepControls")]
        public double StepEndTime
        {
            get
            {
                return _stepEndTime;
            }

            set
            {
                SetPropertyAndFireEvent(ref _stepEndTime, value, () => this.StepEndTime);
            }
        }

        /// <summary>
        /// Changing this value reshapes the grid: it decides the DefinedBy row, which step rows
        /// appear and whether the time fields are read-only.
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_AutoTimeStepping", Group = "ID_StepControls")]
        public ProgramControlType AutoTimeStepping
        {
            get
            {
                return _autoTImeStepping;
            }

            set
            {
                SetPropertyAndFireEvent(ref _autoTImeStepping, value, () => this.AutoTimeStepping);
            }
        }

        /// <summary>
        /// Read by AllowDisplay only when AutoTimeStepping is On or Off.
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_DefineBy", Group = "ID_StepControls")]
        public AutoTimeSteppingDefinedBy DefinedBy
        {
            get
            {
                return _definedBy;
            }

            set
            {
                SetPropertyAndFireEvent(ref _definedBy, value, () => this.DefinedBy);
            }
        }

        /// <summary>
        /// When On for steps after the first, AllowDisplay hides the initial substep or initial
        /// time step row.
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_CarryOverTimeStep", Group = "ID_StepControls")]
        public OffOn CarryOverTimeStep
        {
            get
            {
                return _carryOverTimeStep;
            }

            set
            {
                SetPropertyAndFireEvent(ref _carryOverTimeStep, value, () => this.CarryOverTimeStep);
            }
        }

        /// <summary>
        /// Shown only with automatic substep stepping, and hidden for later steps when the time
        /// step is carried over.
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_InitialSubsteps", Group = "ID_StepControls")]
        public int InitialSubsteps
        {
            get
            {
                return _initialSubsteps;
            }

            set
            {
                SetPropertyAndFireEvent(ref _initialSubsteps, value, () => this.InitialSubsteps);
            }
        }

        [Spec(Exposure = ExposureLevel.None, Label = "ID_MinimumSubsteps", Group = "ID_StepControls")]
        public int MinimumSubsteps
        {
            get
            {
                return _minimumSubsteps;
            }

            set
            {
                SetPropertyAndFireEvent(ref _minimumSubsteps, value, () => this.MinimumSubsteps);
            }
        }

        [Spec(Exposure = ExposureLevel.None, Label = "ID_MaximumSubsteps", Group = "ID_StepControls")]
        public int MaximumSubsteps
        {
            get
            {
                return _maximumSubsteps;
            }

            set
            {
                SetPropertyAndFireEvent(ref _maximumSubsteps, value, () => this.MaximumSubsteps);
            }
        }
        /// <summary>
        /// Shown only with automatic time-based stepping; GetType gives it the expression, number
        /// and units style unless stepping is ProgramControlled.
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_InitialTimeStep", Group = "ID_StepControls")]
        public double InitialTimeStep
        {
            get
            {
                return _initialTimeStep;
            }

            set
            {
                SetPropertyAndFireEvent(ref _initialTimeStep, value, () => this.InitialTimeStep);
            }
        }

        [Spec(Exposure = ExposureLevel.None, Label = "ID_MinimumTimeStep", Group = "ID_StepControls")]
        public double MinimumTimeStep
        {
            get
            {
                return _minimumTimeStep;
            }

            set
            {
                SetPropertyAndFireEvent(ref _minimumTimeStep, value, () => this.MinimumTimeStep);
            }
        }

        [Spec(Exposure = ExposureLevel.None, Label = "ID_MaximumTimeStep", Group = "ID_StepControls")]
        public double MaximumTimeStep
        {
            get
            {
                return _maximumTimeStep;
            }

            set
            {
                SetPropertyAndFireEvent(ref _maximumTimeStep, value, () => this.MaximumTimeStep);
            }
        }

        /// <summary>
        /// The fixed substep count used when AutoTimeStepping is Off; IsValid rejects exactly zero.
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_NumberOfSubsteps", Group = "ID_StepControls")]
        public int NumberOfSubSteps
        {
            get
            {
                return _numberOfSubSteps;
            }

            set
            {
                SetPropertyAndFireEvent(ref _numberOfSubSteps, value, () => this.NumberOfSubSteps);
            }
        }

        /// <summary>
        /// The fixed step size used when AutoTimeStepping is Off and DefinedBy is Time.
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_TimeStep", Group = "ID_StepControls")]
        public double TimeStep
        {
            get
            {
                return _timeStep;
            }

            set
            {
                SetPropertyAndFireEvent(ref _timeStep, value, () => this.TimeStep);
            }
        }

        #endregion

        #region Solver Controls
        /// <summary>
        /// Shown as a combo of ProgramControlled, Direct and Iterative; GetDisplayString handles it
        /// by name ahead of the type test.
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_SolverType", Group = "ID_SolverControls")]
        public SolverType SolverTypeSetting
        {
            get
            {
                return _solverType;
            }

            set
            {
                SetPropertyAndFireEvent(ref _solverType, value, () => this.SolverTypeSetting);
            }
        }

        #endregion

        #region Nonlinear Controls

        /// <summary>
        /// Shares the ProgramControlType combo list and display text with the other switches.
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_LineSearch", Group = "ID_NonlinearControls")]
        public ProgramControlType LineSearch
        {
            get
            {
                return _lineSearch;
            }

            set
            {
                SetPropertyAndFireEvent(ref _lineSearch, value, () => this.LineSearch);
            }
        }

        /// <summary>
        /// Setting this On shows the voltage value and tolerance rows, and the minimum reference
        /// too while the value is 0.
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_VoltageConvergence", Group = "ID_NonlinearControls")]
        public ProgramControlType VoltageConvergence
        {
            get
            {
                return _voltageConvergence;
            }

            set
            {
                SetPropertyAndFireEvent(ref _voltageConvergence, value, () => this.VoltageConvergence);
            }
        }

        /// <summary>
        /// A value of 0 displays as the calculated text; any nonzero value hides the minimum
        /// reference row.
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_Value", Group = "ID_NonlinearControls")]
        public double VoltageConvergenceValue
        {
            get
            {
                return _voltageConvergenceValue;
            }

            set
            {
                SetPropertyAndFireEvent(ref _voltageConvergenceValue, value, () => this.VoltageConvergenceValue);
            }
        }

        /// <summary>
        /// Must be greater than zero to pass IsValid, which its default of 0 does not.
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_Tolerance", Group = "ID_NonlinearControls")]
        public double VoltageConvergenceTolerance
        {
            get
            {
                return _voltageConvergenceTolerance;
            }

            set
            {
                SetPropertyAndFireEvent(ref _voltageConvergenceTolerance, value, () => this.VoltageConvergenceTolerance);
            }
        }

        /// <summary>
        /// Visible only while VoltageConvergence is On and VoltageConvergenceValue is exactly 0.
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_MinimumReference", Group = "ID_NonlinearControls")]
        public double VoltageConvergenceMinimumReference
        {
            get
            {
                return _voltageConvergenceMinimumReference;
            }

            set
            {
                SetPropertyAndFireEvent(ref _voltageConvergenceMinimumReference, value, () => this.VoltageConvergenceMinimumReference);
            }
        }

        /// <summary>
        /// Mirrors VoltageConvergence for the current value, tolerance and minimum reference rows.
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_CurrentConvergence", Group = "ID_NonlinearControls")]
        public ProgramControlType CurrentConvergence
        {
            get
            {
                return _currentConvergence;
            }

            set
            {
                SetPropertyAndFireEvent(ref _currentConvergence, value, () => this.CurrentConvergence);
            }
        }

        /// <summary>
        /// Handled the same way as VoltageConvergenceValue in GetDisplayString and AllowDisplay.
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_Value", Group = "ID_NonlinearControls")]
        public double CurrentConvergenceValue
        {
            get
            {
                return _currentConvergenceValue;
            }

            set
            {
                SetPropertyAndFireEvent(ref _currentConvergenceValue, value, () => this.CurrentConvergenceValue);
            }
        }

        /// <summary>
        /// Must be greater than zero to pass IsValid, which its default of 0 does not.
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_Tolerance", Group = "ID_NonlinearControls")]
        public double CurrentConvergenceTolerance
        {
            get
            {
                return _currentConvergenceTolerance;
            }

            set
            {
                SetPropertyAndFireEvent(ref _currentConvergenceTolerance, value, () => this.CurrentConvergenceTolerance);
            }
        }

        /// <summary>
        /// Visible only while CurrentConvergence is On and CurrentConvergenceValue is exactly 0.
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_MinimumReference", Group = "ID_NonlinearControls")]
        public double CurrentConvergenceMinimumReference
        {
            get
            {
                return _currentConvergenceMinimumReference;
            }

            set
            {
                SetPropertyAndFireEvent(ref _currentConvergenceMinimumReference, value, () => this.CurrentConvergenceMinimumReference);
            }
        }

        #endregion

        #region OutputControls
        /// <summary>
        /// Selecting EquallySpacedTimePoints is what makes NumberOfTimePoints visible.
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_CalculateResultsAt", Group = "ID_OutputControls")]
        public ResultCalculationTimePoints CalculateResultsAt
        {
            get
            {
                return _calculateResultsAt;
            }

            set
            {
                SetPropertyAndFireEvent(ref _calculateResultsAt, value, () => this.CalculateResultsAt);
            }
        }

        /// <summary>
        /// Must be positive to pass IsValid, even while hidden.
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_NumberOfTimePoints", Group = "ID_OutputControls")]
        public int NumberOfTimePoints
        {
            get
            {
                return _numberOfTimePoints;
            }

            set
            {
                SetPropertyAndFireEvent(ref _numberOfTimePoints, value, () => this.NumberOfTimePoints);
            }
        }

        #endregion

        #region AnalysisDataManagement

        /// <summary>
        /// Always shown, read-only in GetType and absent from AllowEdit.
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_SolverFilesDirectory", Group = "ID_AnalysisDataManagement")]
        public string SolverFilesDirectory
        {
            get
            {
                return _solverFilesDirectory;
            }

            set
            {
                SetPropertyAndFireEvent(ref _solverFilesDirectory, value, () => this.SolverFilesDirectory);
            }
        }

        /// <summary>
        /// Offers SaveNone and SaveRestartFiles; is shown, but is absent from the AllowEdit list.
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_FutureAnalysis", Group = "ID_AnalysisDataManagement")]
        public FutureIntent FutureAnalysis
        {
            get
            {
                return _futureAnalysis;
            }

            set
            {
                SetPropertyAndFireEvent(ref _futureAnalysis, value, () => this.FutureAnalysis);
            }
        }

        /// <summary>
        /// Becomes read-only once FutureAnalysis is anything other than SaveNone.
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_SaveANSYSdb", Group = "ID_AnalysisDataManagement")]
        public bool SaveMelmedexDb
        {
            get
            {
                return _saveMelmedexDb;
            }

            set
            {
                SetPropertyAndFireEvent(ref _saveMelmedexDb, value, () => this.SaveMelmedexDb);
            }
        }

        /// <summary>
        /// Displayed and chosen as No or Yes through the boolean branches of GetDisplayString and
        /// GetPredefinedStrings.
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_DeleteUnneededFiles", Group = "ID_AnalysisDataManagement")]
        public bool DeleteUnneededFiles
        {
            get
            {
                return _deleteUnneededFiles;
            }

            set
            {
                SetPropertyAndFireEvent(ref _deleteUnneededFiles, value, () => this.DeleteUnneededFiles);
            }
        }

        /// <summary>
        /// Shown and styled as a No or Yes combo, but absent from the AllowEdit list.
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_NonlinearSolution", Group = "ID_AnalysisDataManagement")]
        public bool NonlinearSolution
        {
            get
            {
                return _nonLinearSolution;
            }

            set
            {
                SetPropertyAndFireEvent(ref _nonLinearSolution, value, () => this.NonlinearSolution);
            }
        }
        #endregion
    }
}
