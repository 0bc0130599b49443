/*
 * Holds the settings for a transient mechanical solve and tells a property sheet, by property
 * name, which settings to show, which it may edit, which are valid, how to style them and how to
 * label their values. Most settings are single fields. Step end time, the initial, minimum and
 * maximum time steps, and carry-over are kept per step in parallel arrays sized to NumberOfSteps,
 * and the scalar fields mirror the current step's entries. A handler subscribed to
 * PropertyValueChanged keeps the two in line: it resizes the arrays when the step count changes,
 * loads the scalars when the current step changes, and writes edited scalars back into the current
 * step's slot. The ISupportsTimeSteps members give step-indexed access to the same arrays.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Melmedex.SolverManager.ServerLib;
using Melmedex.SolverManager.ServerLib.Settings;
using System.Xml.Serialization;
using Melmedex.SolverManager.Proxies.MELMEDEX.Localization;
using Melmedex.Core.Units;
using Melmedex.Core.DataModel;
using Melmedex.Core.DataModel.DataObjects;
using Melmedex.Core.DataModel.Filters;
using Melmedex.Core.DataModel.Serializers;
using Melmedex.Core.DataSpecs;
using DataPropertyObject = Melmedex.Core.DataModel.DataObjects.PropertyObject;

namespace Melmedex.SolverManager.Proxies.MELMEDEX
{
    /// <summary>
    /// Serializable settings entity whose per-step state can be reached two ways: through the sheet
    /// properties NumberOfSteps, CurrentStepNumber and StepEndTime, and through the
    /// ISupportsTimeSteps members Count, Current and EndTime, which read and write the same arrays.
    /// </summary>
    [Serializable]
    [DataEntity(Exposure = Melmedex.Core.DataSpecs.ExposureLevel.Simple)]
    public class MELMEDEXTransientMechanicalSettings : SolverSettings, ISupportsTimeSteps
    {
        # region <Fields>
        /// <summary>
        /// Count of steps. The handler resizes every per-step array to this length when it changes
        /// to a positive value, so array lengths and this count agree after each accepted change.
        /// </summary>
        private int numberOfSteps;
        /// <summary>
        /// 1-based index of the step whose per-step values are mirrored in stepEndTime,
        /// initialTimeStep, minimumTimeStep, maximumTimeStep and carryOverTimeStep. Array access
        /// uses currentStepNumber - 1, so it must stay between 1 and the array length.
        /// </summary>
        private int currentStepNumber;
        /// <summary>
        /// Mirror of stepEndTimes at the current step. Edits are kept only if IsValidEndTime
        /// accepts them; otherwise the handler restores the stored entry.
        /// </summary>
        private double stepEndTime;
        /// <summary>
        /// On, Off or ProgramControlled. Together with definedBy it decides which substep and
        /// time-step fields AllowDisplay shows, and ProgramControlled also disables the time-step
        /// fields in GetType.
        /// </summary>
        private ProgramControlType autoTimeStepping;
        /// <summary>
        /// Mirror of carryOverTimeSteps at the current step, held as OffOn here and as bool in the
        /// array.
        /// </summary>
        private OffOn carryOverTimeStep;
        /// <summary>
        /// The substep counts are single values shared by every step, unlike the time-step limits,
        /// which have per-step arrays below.
        /// </summary>
        private int initialSubsteps;
        private int minimumSubsteps;
        private int maximumSubsteps;
        /// <summary>
        /// Mirrors of initialTimeSteps, minimumTimeSteps and maximumTimeSteps at the current step.
        /// </summary>
        private double initialTimeStep;
        private double minimumTimeStep;
        private double maximumTimeStep;
        /// <summary>
        /// Substeps or Time: picks whether the step controls are given as substep counts or as time
        /// lengths.
        /// </summary>
        private AutoTimeSteppingDefinedBy definedBy;
        /// <summary>
        /// Fixed substep count and fixed step length. AllowDisplay shows these only when auto time
        /// stepping is Off.
        /// </summary>
        private int numberOfSubSteps;
        private double timeStep;
        private OffOn timeIntegration;
        private SolverType solverType;
        /// <summary>
        /// When weakSprings is On, springStiffness decides whether springStiffnessFactor (Factor)
        /// or springStiffnessValue (Manual) is shown.
        /// </summary>
        private ProgramControlType weakSprings;
        private SpringStiffness springStiffness;
        private OffOn largeDeflection;
        private double springStiffnessFactor;
        private double springStiffnessValue;
        private ProgramControlType lineSearch;
        /// <summary>
        /// Each convergence criterion is ProgramControlled, On or Remove. Only On shows its value,
        /// tolerance and minimum reference fields.
        /// </summary>
        private ProgramControlType3 forceConvergence;
        private ProgramControlType3 momentConvergence;
        private ProgramControlType3 displacementConvergence;
        private ProgramControlType3 rotationConvergence;
        /// <summary>
        /// A value of 0.0 is displayed as the calculated label, and only at 0.0 is the matching
        /// minimum reference shown.
        /// </summary>
        private double forceConvergenceValue;
        private double forceConvergenceTolerance;
        private double forceConvergenceMinimumReference;
        private double momentConvergenceValue;
        private double momentConvergenceTolerance;
        private double momentConvergenceMinimumReference;
        private double displacementConvergenceValue;
        private double displacementConvergenceTolerance;
        private double displacementConvergenceMinimumReference;
        private double rotationConvergenceValue;
        private double rotationConvergenceTolerance;
        private double rotationConvergenceMinimumReference;
        /// <summary>
        /// Used only when calculateResultsAt is EquallySpacedTimePoints, which is the one case
        /// where AllowDisplay lists it.
        /// </summary>
        private int numberOfTimePoints;
        private bool calculateStress;
        private bool calculateStrain;
        private ResultCalculationTimePoints calculateResultsAt;
        private double numericalDamping;
        private double betaDampingValue;
        private double betaDampingFrequency;
        private double betaDampingMeasure;
        /// <summary>
        /// DirectInput or DampingVsFrequency. DampingVsFrequency shows betaDampingFrequency and
        /// betaDampingMeasure and disables betaDampingValue.
        /// </summary>
        private BetaDampingDefinition betaDampingDefinedBy;
        private string solverFilesDirectory;
        /// <summary>
        /// Any value other than SaveNone disables CalculateStress, CalculateStrain and
        /// SaveMelmedexDb in GetType.
        /// </summary>
        private FutureIntent futureAnalysis;
        private bool saveMelmedexDb;
        private bool deleteUnneededFiles;
        private bool nonlinearSolution;
        /// <summary>
        /// Per-step arrays, indexed by step number minus one. They start at length 1 to match the
        /// default single step: the first step ends at 1.0, the time-step entries are zero and
        /// carry-over is false.
        /// </summary>
        private double[] stepEndTimes = new double[] { 1.0 };
        private double[] initialTimeSteps = new double[1];
        private double[] minimumTimeSteps = new double[1];
        private double[] maximumTimeSteps = new double[1];
        private bool[] carryOverTimeSteps = new bool[] { false };
        # endregion

        # region <Constructors>
        public MELMEDEXTransientMechanicalSettings()
            : base()
        {
            // Subscribed before the defaults are set. The defaults below are plain field writes,
            // so they never pass through the handler or the property setters.
            PropertyValueChanged += new EventHandler<PropertyValueChangedEventArgs>(
                MELMEDEXTransientMechanicalSettings_PropertyValueChanged);
            // One step, ending at 1.0 and selected as current, which agrees with the length-1
            // arrays the fields were initialized with.
            numberOfSteps = 1;
            currentStepNumber = 1;
            this.stepEndTime = 1.0;                     // initialize StepEndTime
            this.autoTimeStepping = ProgramControlType.On;  // initialize StepControls
            this.definedBy = AutoTimeSteppingDefinedBy.Time;
            this.carryOverTimeStep = OffOn.Off;
            // Substep and time-step limits start at zero. IsValid reports zero as invalid for each
            // of them, so they show as needing input once they become visible.
            this.initialSubsteps = 0;
            this.minimumSubsteps = 0;
            this.maximumSubsteps = 0;
            this.initialTimeStep = 0.0;
            this.minimumTimeStep = 0.0;
            this.maximumTimeStep = 0.0;
            this.numberOfSubSteps = 1;
            // Fixed step length used when auto time stepping is Off and defined by time. Zero
            // would fail IsValid.
            this.timeStep = 0.25;
            this.timeIntegration = OffOn.On;
            // Solver, weak-spring and spring-stiffness choices start as ProgramControlled. That
            // hides the factor and value fields until weak springs is set On.
            this.solverType = SolverType.ProgramControlled; // initialize SolverControls
            this.weakSprings = ProgramControlType.ProgramControlled;
            this.springStiffness = SpringStiffness.ProgramControlled;
            this.springStiffnessFactor = 1.0;
            this.springStiffnessValue = 1.0;
            this.largeDeflection = OffOn.Off;
            this.forceConvergence = ProgramControlType3.ProgramControlled;      // initialize NonlinearControls
            this.forceConvergenceValue = 0.0;
            // Tolerances default to 0.5. GetDisplayString appends a percent sign, so the sheet
            // shows this as 0.5%.
            this.forceConvergenceTolerance = 0.5;
            this.forceConvergenceMinimumReference = 0.01;
            this.momentConvergence = ProgramControlType3.ProgramControlled;
            this.momentConvergenceValue = 0.0;
            this.momentConvergenceTolerance = 0.5;
            this.momentConvergenceMinimumReference = 0.01;
            this.displacementConvergence = ProgramControlType3.ProgramControlled;
            this.displacementConvergenceValue = 0.0;
            this.displacementConvergenceTolerance = 0.5;
            // Displacement and rotation minimum references default to 0.0, while force and moment
            // default to 0.01.
            this.displacementConvergenceMinimumReference = 0.0;
            this.rotationConvergence = ProgramControlType3.ProgramControlled;
            this.rotationConvergenceValue = 0.0;
            this.rotationConvergenceTolerance = 0.5;
            this.rotationConvergenceMinimumReference = 0.0;
            this.lineSearch = ProgramControlType.ProgramControlled;
            // Stress and strain results are on by default, at all time points. With AllTimePoints,
            // numberOfTimePoints stays hidden.
            this.calculateStress = true;                  // initialize OutputControls
            this.calculateStrain = true;
            this.calculateResultsAt = ResultCalculationTimePoints.AllTimePoints;
            this.numberOfTimePoints = 1;
            // DirectInput with all damping values at zero. BetaDampingFrequency would fail IsValid
            // at zero, but it is only shown under DampingVsFrequency.
            this.betaDampingDefinedBy = BetaDampingDefinition.DirectInput; // initialize DampingControls
            this.betaDampingFrequency = 0.0;
            this.betaDampingMeasure = 0.0;
            this.betaDampingValue = 0.0;
            this.numericalDamping = 0.0;
            // Solver files go to the system temporary folder by default. GetType marks this
            // property Disabled and AllowEdit refuses it, so in the sheet it keeps this value.
            this.solverFilesDirectory = System.IO.Path.GetTempPath(); // intialize AnalysisDataManagement
            // SaveNone keeps CalculateStress, CalculateStrain and SaveMelmedexDb enabled in
            // GetType.
            this.futureAnalysis = FutureIntent.SaveNone;
            this.saveMelmedexDb = true;
            this.deleteUnneededFiles = true;
            this.nonlinearSolution = false;
        }
        # endregion

        # region <Overrides>
        /// <summary>
        /// Decides per property name whether the sheet lists it, using the current values of the
        /// controlling fields. Unknown names, and conditional cases whose test fails, leave the
        /// switch and reach the final false, so a new property stays hidden until it gets a case
        /// here.
        /// </summary>
        public override bool AllowDisplay(string propertyName)
        {
            switch (propertyName)
            {
                // Always listed, whatever the other settings hold.
                case "NumberOfSteps":
                case "CurrentStepNumber":
                case "StepEndTime":             // Step Controls
                case "AutoTimeStepping":
                case "TimeIntegration":
                case "SolverTypeSetting":       // Solver Controls
                case "WeakSprings":
                case "CalculateStrain":         // Output Controls
                case "CalculateStress":
                case "ForceConvergence":        // Nonlinear Controls
                case "MomentConvergence":
                case "DisplacementConvergence":
                case "RotationConvergence":
                case "FutureAnalysis":          // Analysis Data Management
                case "LineSearch":
                case "SolverFilesDirectory":
                case "SaveMelmedexDb":
                case "DeleteUnneededFiles":
                case "NonlinearSolution":
                case "CalculateResultsAt":
                case "NumericalDamping":        // Damping Controls
                case "BetaDampingDefinedBy":
                case "BetaDampingValue":
                    return true;

                case "InitialSubsteps":         // Step Controls
                    // Initial substeps show only with auto time stepping On and defined by
                    // substeps. From step 2 onward they are also hidden when carry-over is On:
                    // with carry-over On they show on step 1 but not on step 2.
                    if (this.autoTimeStepping == ProgramControlType.On && this.definedBy == AutoTimeSteppingDefinedBy.Substeps)
                    {
                        if ((carryOverTimeStep == OffOn.On) && (currentStepNumber > 1))
                        {
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }
                    break;
                case "MinimumSubsteps":
                case "MaximumSubsteps":
                    // Minimum and maximum substeps follow the same On plus Substeps test, but
                    // carry-over has no effect on them.
                    if (this.autoTimeStepping == ProgramControlType.On && this.definedBy == AutoTimeSteppingDefinedBy.Substeps)
                        return true;
                    break;
                case "NumberOfSubSteps":
                    // The fixed-count counterpart, shown only with auto time stepping Off. Under
                    // ProgramControlled neither it nor the min/max pair appears, because those
                    // need On.
                    if (this.autoTimeStepping == ProgramControlType.Off && this.definedBy == AutoTimeSteppingDefinedBy.Substeps)
                        return true;
                    break;
                case "DefinedBy":
                    // Substeps-versus-time is hidden under ProgramControlled, where none of the
                    // fields it chooses between are shown either.
                    if (this.autoTimeStepping == ProgramControlType.ProgramControlled)
                        return false;
                    return true;
                case "InitialTimeStep":
                    // Same rule as InitialSubsteps, applied to time lengths: On plus Time, and
                    // hidden from step 2 on when carry-over is On.
                    if (this.autoTimeStepping == ProgramControlType.On
                        && (this.definedBy == AutoTimeSteppingDefinedBy.Time))
                    {
                        if ((carryOverTimeStep == OffOn.On) && (currentStepNumber > 1))
                        {
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }
                    break;
                case "MinimumTimeStep":
                case "MaximumTimeStep":
                    if (this.autoTimeStepping == ProgramControlType.On && this.definedBy == AutoTimeSteppingDefinedBy.Time)
                        return true;
                    break;
                case "CarryOverTimeStep":
                    // Carry-over applies only from step 2 onward and only with auto time stepping
                    // On. Step 1 never shows it.
                    if (this.autoTimeStepping == ProgramControlType.On && currentStepNumber > 1)
                        return true;
                    break;
                case "TimeStep":
                    // The fixed step length shows only with auto time stepping Off and defined by
                    // time.
                    if (this.autoTimeStepping == ProgramControlType.Off && this.definedBy == AutoTimeSteppingDefinedBy.Time)
                        return true;
                    break;
                case "NumberOfTimePoints": //Output Controls
                    // Shown only for equally spaced output. With all time points or the last time
                    // point, the count is hidden.
                    if (calculateResultsAt == ResultCalculationTimePoints.EquallySpacedTimePoints)
                    {
                        return true;
                    }
                    break;
                case "ForceConvergenceTolerance":   // Nonlinear Controls
                case "ForceConvergenceValue":
                    // Value and tolerance of a criterion appear only when that criterion is On.
                    // ProgramControlled and Remove hide both.
                    if (this.forceConvergence == ProgramControlType3.On)
                        return true;
                    return false;
                case "ForceConvergenceMinimumReference":
                    // A minimum reference shows only when the criterion is On and its value is
                    // exactly 0.0, the value GetDisplayString labels as calculated. Entering any
                    // nonzero value, such as 2.5, hides it.
                    if ((this.forceConvergence == ProgramControlType3.On) && (this.forceConvergenceValue == 0.0))
                        return true;
                    return false;
                case "MomentConvergenceTolerance":
                case "MomentConvergenceValue":
                    if (this.momentConvergence == ProgramControlType3.On)
                        return true;
                    return false;
                case "MomentConvergenceMinimumReference":
                    if ((this.momentConvergence == ProgramControlType3.On) && (this.momentConvergenceValue == 0.0))
                        return true;
                    return false;
                case "DisplacementConvergenceTolerance":
                case "DisplacementConvergenceValue":
                    if (this.displacementConvergence == ProgramControlType3.On)
                        return true;
                    return false;
                case "DisplacementConvergenceMinimumReference":
                    if ((this.displacementConvergence == ProgramControlType3.On) && (this.displacementConvergenceValue == 0.0))
                        return true;
                    return false;
                case "RotationConvergenceTolerance":
                case "RotationConvergenceValue":
                    if (this.rotationConvergence == ProgramControlType3.On)
                        return true;
                    return false;
                case "RotationConvergenceMinimumReference":
                    if ((this.rotationConvergence == ProgramControlType3.On) && (this.rotationConvergenceValue == 0.0))
                        return true;
                    return false;
                case "LargeDeflection":             // Solver Controls
                    return true;
                case "SpringStiffnessSetting":
                    // Spring stiffness fields form a chain: the setting needs weak springs On, and
                    // then Factor shows the factor while Manual shows the value. ProgramControlled
                    // shows neither.
                    if (this.weakSprings == ProgramControlType.On)
                        return true;
                    break;
                case "SpringStiffnessFactor":
                    if (this.weakSprings == ProgramControlType.On && this.springStiffness == SpringStiffness.Factor)
                        return true;
                    break;
                case "SpringStiffnessValue":
                    if (this.weakSprings == ProgramControlType.On && this.springStiffness == SpringStiffness.Manual)
                        return true;
                    break;
                case "BetaDampingFrequency":
                case "BetaDampingMeasure":
                    // Frequency and measure appear only when damping is defined as damping versus
                    // frequency.
                    if (this.betaDampingDefinedBy == BetaDampingDefinition.DampingVsFrequency)
                        return true;
                    break;
            }
            // Reached by unknown names and by failed conditions in the cases that break instead of
            // returning.
            return false;
        }

        /// <summary>
        /// Lists the properties the sheet may edit. The list does not depend on state; visibility
        /// and disabling are handled by AllowDisplay and GetType. Names not in the list return
        /// false, including SolverFilesDirectory, FutureAnalysis and NonlinearSolution.
        /// </summary>
        public override bool AllowEdit(string propertyName)
        {
            switch (propertyName)
            {
                case "NumberOfSteps":
                case "CurrentStepNumber":
                case "StepEndTime":             // Step Controls
                case "AutoTimeStepping":
                case "InitialSubsteps":
                case "MinimumSubsteps":
                case "MaximumSubsteps":
                case "NumberOfSubSteps":
                case "DefinedBy":
                case "InitialTimeStep":
                case "MinimumTimeStep":
                case "MaximumTimeStep":
                case "CarryOverTimeStep":
                case "TimeStep":
                case "TimeIntegration":
                case "SolverTypeSetting":       // Solver Controls
                case "WeakSprings":
                case "SpringStiffnessSetting":
                case "SpringStiffnessFactor":
                case "SpringStiffnessValue":
                case "LargeDeflection":
                case "CalculateStrain":         // Output Controls
                case "CalculateStress":
                case "ForceConvergence":        // Nonlinear Controls
                case "MomentConvergence":
                case "DisplacementConvergence":
                case "RotationConvergence":
                case "ForceConvergenceTolerance":
                case "ForceConvergenceMinimumReference":
                case "MomentConvergenceTolerance":
                case "MomentConvergenceMinimumReference":
                case "DisplacementConvergenceTolerance":
                case "DisplacementConvergenceMinimumReference":
                case "RotationConvergenceTolerance":
                case "RotationConvergenceMinimumReference":
                case "LineSearch":
                case "SaveMelmedexDb":          // Analysis Data Management
                case "DeleteUnneededFiles":
                case "ForceConvergenceValue":
                case "MomentConvergenceValue":
                case "DisplacementConvergenceValue":
                case "RotationConvergenceValue":
                case "CalculateResultsAt":
                case "NumberOfTimePoints":
                case "BetaDampingDefinedBy":    // Damping Controls
                case "BetaDampingFrequency":
                case "BetaDampingMeasure":
                case "BetaDampingValue":
                case "NumericalDamping":
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Checks the stored value of one property and returns false when it breaks that property's
        /// rule. Unknown names and values that pass reach the final true. It only reports a result
        /// and never changes or reverts a value.
        /// </summary>
        public override bool IsValid(string propertyName)
        {
            switch (propertyName)
            {
                case "NumberOfSteps":
                    // Counts and the current step must be at least 1. A value of zero or below is
                    // reported here, and for NumberOfSteps the handler also refuses to resize.
                    if (numberOfSteps <= 0)
                    {
                        return false;
                    }
                    break;
                case "CurrentStepNumber":
                    if (currentStepNumber <= 0)
                    {
                        return false;
                    }
                    break;
                case "NumberOfTimePoints":
                    if (numberOfTimePoints <= 0)
                    {
                        return false;
                    }
                    break;
                case "InitialSubsteps":
                    // With carry-over On, the initial count is not checked at all. Otherwise it
                    // must be nonzero and lie within minimumSubsteps..maximumSubsteps: with limits
                    // 2 and 10, the values 1 and 11 fail while 2 and 10 pass.
                    if (carryOverTimeStep == OffOn.On)
                    {
                        return true;
                    }
                    if (initialSubsteps == 0)
                    {
                        return false;
                    }
                    if (initialSubsteps < minimumSubsteps || initialSubsteps > maximumSubsteps)
                    {
                        return false;
                    }
                    break;
                case "MinimumSubsteps":
                    // The ordering check sits on the minimum, so minimum 5 with maximum 3 marks
                    // MinimumSubsteps invalid while MaximumSubsteps, which is only tested for
                    // zero, stays valid.
                    if (minimumSubsteps == 0)
                    {
                        return false;
                    }
                    if (minimumSubsteps > maximumSubsteps)
                    {
                        return false;
                    }
                    break;
                case "MaximumSubsteps":
                    if (maximumSubsteps == 0)
                    {
                        return false;
                    }
                    break;
                case "InitialTimeStep":
                    // Same rules as InitialSubsteps, applied to the time-step doubles. Only an
                    // exact 0.0 counts as missing.
                    if (carryOverTimeStep == OffOn.On)
                    {
                        return true;
                    }
                    if (initialTimeStep == 0.0)
                    {
                        return false;
                    }
                    if (initialTimeStep < minimumTimeStep || initialTimeStep > maximumTimeStep)
                    {
                        return false;
                    }
                    break;
                case "MinimumTimeStep":
                    if (minimumTimeStep == 0.0)
                    {
                        return false;
                    }
                    if (minimumTimeStep > maximumTimeStep)
                    {
                        return false;
                    }
                    break;
                case "MaximumTimeStep":
                    if (maximumTimeStep == 0.0)
                    {
                        return false;
                    }
                    break;
                case "NumberOfSubSteps":
                    if (numberOfSubSteps == 0)
                    {
                        return false;
                    }
                    break;
                case "TimeStep":
                    if (timeStep == 0.0)
                    {
                        return false;
                    }
                    break;
                case "StepEndTime":
                    // Only an exact zero is rejected here. Ordering against the neighbouring steps
                    // is enforced by IsValidEndTime when the value changes.
                    if (stepEndTime == 0.0)
                    {
                        return false;
                    }
                    break;
                case "LargeDeflection":
                    break;
                case "BetaDampingFrequency":
                    if (betaDampingFrequency == 0.0)
                    {
                        return false;
                    }
                    break;
                case "SpringStiffnessValue":
                    // Spring factor and spring value must be strictly positive, so zero and
                    // negatives both fail.
                    if (springStiffnessValue <= 0.0)
                    {
                        return false;
                    }
                    break;
                case "SpringStiffnessFactor":
                    if (springStiffnessFactor <= 0.0)
                    {
                        return false;
                    }
                    break;
                case "ForceConvergenceTolerance":
                    // Written as !(x > 0.0) so that NaN fails along with zero and negative
                    // tolerances.
                    if (!(forceConvergenceTolerance > 0.0))
                    { return false; }
                    break;
                case "MomentConvergenceTolerance":
                    if (!(momentConvergenceTolerance > 0.0))
                    { return false; }
                    break;
                case "DisplacementConvergenceTolerance":
                    if (!(displacementConvergenceTolerance > 0.0))
                    { return false; }
                    break;
                case "RotationConvergenceTolerance":
                    if (!(rotationConvergenceTolerance > 0.0))
                    { return false; }
                    break;
            }
            return true;
        }

        /// <summary>
        /// Returns the sheet style flags for a property name. The default case gives standard
        /// sorting, so any property not listed gets that style.
        /// </summary>
        public override PropertyItemStyles GetType(string propertyName)
        {
            switch (propertyName)
            {
                case "InitialTimeStep":
                case "MinimumTimeStep":
                case "MaximumTimeStep":
                    // Time-step fields are disabled under ProgramControlled auto time stepping.
                    // Otherwise they are standard properties that require a value.
                    if (this.autoTimeStepping == ProgramControlType.ProgramControlled)
                        return PropertyItemStyles.Disabled;
                    return  PropertyItemStyles.SortStandardProperties
                        |  PropertyItemStyles.ValueRequired;
                case "BetaDampingValue":
                    // Disabled when damping is defined versus frequency, where frequency and
                    // measure are shown instead of the direct value.
                    if (this.betaDampingDefinedBy == BetaDampingDefinition.DampingVsFrequency)
                        return PropertyItemStyles.Disabled;
                    return  PropertyItemStyles.SortStandardProperties
                        |  PropertyItemStyles.ValueRequired;
                case "CurrentStepNumber":
                // Current step, end time and numerical damping always require a value.
                case "StepEndTime":
                case "NumericalDamping":
                    return PropertyItemStyles.SortStandardProperties
                        | PropertyItemStyles.ValueRequired;
                case "AutoTimeStepping":
                // Each of these has a label list in GetPredefinedStrings, found either by its
                // value type or by its name.
                case "SolverTypeSetting":
                case "WeakSprings":
                case "ForceConvergence":
                case "MomentConvergence":
                case "DisplacementConvergence":
                case "RotationConvergence":
                case "LineSearch":
                case "CalculateResultsAt":
                case "DeleteUnneededFiles":
                case "NonlinearSolution":
                case "TimeIntegration":
                case "SpringStiffnessSetting":
                case "LargeDeflection":
                case "FutureAnalysis":
                case "BetaDampingDefinedBy":
                case "DefinedBy":
                case "CarryOverTimeStep":
                    return PropertyItemStyles.SortDropDownProperties;
                case "CalculateStress":
                case "CalculateStrain":
                    // Stress, strain and SaveMelmedexDb become disabled dropdowns once
                    // FutureAnalysis is anything other than SaveNone.
                    if (this.futureAnalysis != FutureIntent.SaveNone)
                        return PropertyItemStyles.Disabled;
                    return PropertyItemStyles.SortDropDownProperties;
                case "SolverFilesDirectory":
                    // The directory is always disabled, matching its absence from AllowEdit.
                    return PropertyItemStyles.Disabled;
                case "SaveMelmedexDb":
                    if (this.futureAnalysis != FutureIntent.SaveNone)
                        return PropertyItemStyles.Disabled;
                    return PropertyItemStyles.SortDropDownProperties;
                default:
                    return PropertyItemStyles.SortStandardProperties;
            }
        }

        /// <summary>
        /// Turns a property's current value into sheet text. It reads the value by name with
        /// GetProperty, checks the tolerance names first, then the value's type for the three
        /// switch enums, then specific property names. Anything unmatched, including nonzero
        /// convergence values, goes to base.GetDisplayString.
        /// </summary>
        public override string GetDisplayString(string propertyName)
        {
            object val = ((DataPropertyObject)this).GetProperty(propertyName);
            Type valType = val.GetType();
            // Convert property value to string and validate it.
            if (propertyName == "ForceConvergenceTolerance" ||
                propertyName == "MomentConvergenceTolerance" ||
                propertyName == "DisplacementConvergenceTolerance" ||
                propertyName == "RotationConvergenceTolerance")
            {
                // Tolerances become the number with a percent sign, formatted with the current
                // culture's default double format, so 0.5 becomes "0.5%".
                return string.Format("{0}%", ((double)val));
            }

            // Type checks come before name checks, so any OffOn, ProgramControlType or
            // ProgramControlType3 property is labelled in these branches whatever its name. A
            // value outside the listed members falls to the base call.
            if (valType == typeof(OffOn))
            {
                if ((OffOn)val == OffOn.On)
                {
                    return MELMEDEXSolverProxyStrings.ID_On;
                }
                else if ((OffOn)val == OffOn.Off)
                {
                    return MELMEDEXSolverProxyStrings.ID_Off;
                }
            }
            else if (valType == typeof(ProgramControlType))
            {
                if ((ProgramControlType)val == ProgramControlType.ProgramControlled)
                {
                    return MELMEDEXSolverProxyStrings.ID_ProgramControlled;
                }
                else if ((ProgramControlType)val == ProgramControlType.On)
                {
                    return MELMEDEXSolverProxyStrings.ID_On;
                }
                else if ((ProgramControlType)val == ProgramControlType.Off)
                {
                    return MELMEDEXSolverProxyStrings.ID_Off;
                }
            }
            else if (valType == typeof(ProgramControlType3))
            {
                if ((ProgramControlType3)val == ProgramControlType3.ProgramControlled)
                {
                    return MELMEDEXSolverProxyStrings.ID_ProgramControlled;
                }
                else if ((ProgramControlType3)val == ProgramControlType3.On)
                {
                    return MELMEDEXSolverProxyStrings.ID_On;
                }
                else if ((ProgramControlType3)val == ProgramControlType3.Remove)
                {
                    return MELMEDEXSolverProxyStrings.ID_Remove;
                }
            }
            else if (propertyName == "DefinedBy")
            {
                if (definedBy == AutoTimeSteppingDefinedBy.Substeps)
                {
                    return MELMEDEXSolverProxyStrings.ID_Substeps;
                }
                else if (definedBy == AutoTimeSteppingDefinedBy.Time)
                {
                    return MELMEDEXSolverProxyStrings.ID_Time;
                }
            }
            else if (propertyName == "SolverTypeSetting")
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
            else if (propertyName == "BetaDampingDefinedBy")
            {
                if (betaDampingDefinedBy == BetaDampingDefinition.DampingVsFrequency)
                {
                    return MELMEDEXSolverProxyStrings.ID_DampingVsFrequency;
                }
                else if (betaDampingDefinedBy == BetaDampingDefinition.DirectInput)
                {
                    return MELMEDEXSolverProxyStrings.ID_DirectInput;
                }
            }
            else if (propertyName == "ForceConvergenceValue" ||
                propertyName == "MomentConvergenceValue" ||
                propertyName == "DisplacementConvergenceValue" ||
                propertyName == "RotationConvergenceValue")
            {
                // Exactly 0.0 shows the calculated label. A value such as 2.5 matches nothing here
                // and is formatted by the base call.
                if ((double)val == 0.0)
                {
                    return MELMEDEXSolverProxyStrings.ID_MELMEDEXCalculated;
                }
            }
            else if (propertyName == "SpringStiffnessSetting")
            {
                if (springStiffness == SpringStiffness.ProgramControlled)
                {
                    return MELMEDEXSolverProxyStrings.ID_ProgramControlled;
                }
                else if (springStiffness == SpringStiffness.Factor)
                {
                    return MELMEDEXSolverProxyStrings.ID_Factor;
                }
                else if (springStiffness == SpringStiffness.Manual)
                {
                    return MELMEDEXSolverProxyStrings.ID_Manual;
                }
            }
            else if (propertyName == "FutureAnalysis")
            {
                if (futureAnalysis == FutureIntent.SaveNone)
                {
                    return MELMEDEXSolverProxyStrings.ID_None;
                }
                else if (futureAnalysis == FutureIntent.SaveRestartFiles)
                {
                    return MELMEDEXSolverProxyStrings.ID_RestartFiles;
                }
            }
            else if (propertyName == "SaveMelmedexDb" ||
                propertyName == "DeleteUnneededFiles" ||
                propertyName == "NonlinearSolution" ||
                propertyName == "CalculateStress" ||
                propertyName == "CalculateStrain")
            {
                // These five named properties show Yes or No.
                if ((bool)val == true)
                {
                    return MELMEDEXSolverProxyStrings.ID_Yes;
                }
                else if ((bool)val == false)
                {
                    return MELMEDEXSolverProxyStrings.ID_No;
                }
            }
            else if (propertyName == "CalculateResultsAt")
            {
                if (calculateResultsAt == ResultCalculationTimePoints.AllTimePoints)
                {
                    return MELMEDEXSolverProxyStrings.ID_AllTimePoints;
                }
                else if (calculateResultsAt == ResultCalculationTimePoints.EquallySpacedTimePoints)
                {
                    return MELMEDEXSolverProxyStrings.ID_EquallySpacedTimePoints;
                }
                else if (calculateResultsAt == ResultCalculationTimePoints.LastTimePoint)
                {
                    return MELMEDEXSolverProxyStrings.ID_LastTimePoint;
                }
            }
            // Fallback for unknown names and for values that no branch above labelled.
            return base.GetDisplayString(propertyName);
        }

        /// <summary>
        /// Supplies dropdown choices as two parallel arrays, pairing label i with code i. Both stay
        /// null for properties with no list, such as numbers and strings. As in GetDisplayString,
        /// the value type is tested before the name, so every bool property gets the No/Yes pair.
        /// </summary>
        public override void GetPredefinedStrings(string propertyName, out string[] strings, out uint[] values)
        {
            object val = ((DataPropertyObject)this).GetProperty(propertyName);
            Type valType = val.GetType();
            strings = null;
            values = null;
            if (valType == typeof(ProgramControlType3))
            {
                strings = new string[] { MELMEDEXSolverProxyStrings.ID_ProgramControlled,
                                         MELMEDEXSolverProxyStrings.ID_On,
                                          MELMEDEXSolverProxyStrings.ID_Remove };
                // Codes 0, 1 and 2 pair with ProgramControlled, On and Remove, in that order.
                values = new uint[] { 0, 1, 2 };
            }
            else if (valType == typeof(ProgramControlType))
            {
                strings = new string[] { MELMEDEXSolverProxyStrings.ID_ProgramControlled,
                                         MELMEDEXSolverProxyStrings.ID_On,
                                         MELMEDEXSolverProxyStrings.ID_Off };
                values = new uint[] { 0, 1, 2 };
            }
            else if (valType == typeof(OffOn))
            {
                // Off comes first with code 0, then On with code 1.
                strings = new string[] { MELMEDEXSolverProxyStrings.ID_Off,
                                         MELMEDEXSolverProxyStrings.ID_On};
                values = new uint[] { 0, 1 };
            }
            else if (valType == typeof(bool))
            {
                // No is code 0 and Yes is code 1.
                strings = new string[] { MELMEDEXSolverProxyStrings.ID_No,
                                         MELMEDEXSolverProxyStrings.ID_Yes};
                values = new uint[] { 0, 1 };
            }
            else if (propertyName == "BetaDampingDefinedBy")
            {
                strings = new string[] { MELMEDEXSolverProxyStrings.ID_DirectInput,
                                         MELMEDEXSolverProxyStrings.ID_DampingVsFrequency};
                values = new uint[] { 0, 1 };
            }
            else if (propertyName == "SolverTypeSetting")
            {
                strings = new string[] { MELMEDEXSolverProxyStrings.ID_ProgramControlled,
                                         MELMEDEXSolverProxyStrings.ID_Direct,
                                         MELMEDEXSolverProxyStrings.ID_Iterative };
                values = new uint[] { 0, 1, 2 };
            }
            else if (propertyName == "SpringStiffnessSetting")
            {
                strings = new string[] { MELMEDEXSolverProxyStrings.ID_ProgramControlled,
                                         MELMEDEXSolverProxyStrings.ID_Factor,
                                         MELMEDEXSolverProxyStrings.ID_Manual};
                values = new uint[] { 0, 1, 2 };
            }
            else if (propertyName == "FutureAnalysis")
            {
                strings = new string[] { MELMEDEXSolverProxyStrings.ID_SaveNone,
                                         MELMEDEXSolverProxyStrings.ID_SaveRestartFiles};
                // The only list whose codes come from the enum members themselves; the others use
                // literal positions.
                values = new uint[] { (uint)FutureIntent.SaveNone, (uint)FutureIntent.SaveRestartFiles };
            }
            else if (propertyName == "CalculateResultsAt")
            {
                // Labels here are ordered all time points, last time point, equally spaced, and
                // take codes 0, 1 and 2 in that order.
                strings = new string[] { MELMEDEXSolverProxyStrings.ID_AllTimePoints,
                                         MELMEDEXSolverProxyStrings.ID_LastTimePoint,
                                         MELMEDEXSolverProxyStrings.ID_EquallySpacedTimePoints};
                values = new uint[] { 0, 1, 2 };
            }
            else if (propertyName == "DefinedBy")
            {
                strings = new string[] { MELMEDEXSolverProxyStrings.ID_Substeps,
                                         MELMEDEXSolverProxyStrings.ID_Time};
                values = new uint[] { 0, 1 };
            }
        }

        /// <summary>
        /// Looks up a string by resource id in the proxy's resource set. ResourceManager.GetString
        /// returns null for an id that has no entry.
        /// </summary>
        public override string GetLocalizedString(string id)
        {
            return MELMEDEXSolverProxyStrings.ResourceManager.GetString(id);
        }

        /// <summary>
        /// Keeps the scalar mirrors and the per-step arrays consistent after a change, dispatching
        /// on e.Name. The step-count, current-step and end-time branches return early and send
        /// their own notifications. The time-step and carry-over branches store the new value in
        /// the current step's slot and then, like every other name, end with
        /// OnSettingValueChanged(e).
        /// </summary>
        void MELMEDEXTransientMechanicalSettings_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            if (e.Name == "NumberOfSteps")
            {
                // a count below one is not valid: the steps stay as they are
                if (numberOfSteps <= 0)
                {
                    return;
                }

                // The arrays are resized before the current step is clamped below, because the
                // CurrentStepNumber branch indexes them. Only end times get generated values for
                // new steps: going from 1 step [1.0] to 3 gives [1.0, 2.0, 3.0], while the
                // time-step arrays gain zeros.
                ResizeTimeArray(ref stepEndTimes, true);
                ResizeTimeArray(ref initialTimeSteps, false);
                ResizeTimeArray(ref minimumTimeSteps, false);
                ResizeTimeArray(ref maximumTimeSteps, false);

                // The bool carry-over array is resized the same way by hand, since ResizeTimeArray
                // takes doubles. New steps get false (Off), and shrinking drops the trailing
                // entries.
                bool[] tempCotarray = carryOverTimeSteps;
                carryOverTimeSteps = new bool[numberOfSteps];
                Array.Copy(tempCotarray, carryOverTimeSteps, System.Math.Min(tempCotarray.Length, carryOverTimeSteps.Length));

                // the current step moves back to the last step that is left
                if (currentStepNumber > numberOfSteps)
                {
                    // Assigned through the property setter rather than the field. For example,
                    // cutting 4 steps to 2 while on step 4 sets step 2.
                    CurrentStepNumber = numberOfSteps;
                }
                
                // Force refresh of property sheet
                this.OnSettingValueChanged(true);
                
                return;
            }
            else if (e.Name == "CurrentStepNumber")
            {
                // only an existing step can be the current one
                currentStepNumber = System.Math.Max(1, System.Math.Min(currentStepNumber, stepEndTimes.Length));
                // The scalar mirrors for the newly current step are loaded by plain field writes
                // placed between SuppressEventNotification and UnsuppressEventNotification, not
                // through the property setters.
                this.SuppressEventNotification();
                stepEndTime = stepEndTimes[currentStepNumber - 1];
                initialTimeStep = initialTimeSteps[currentStepNumber - 1];
                minimumTimeStep = minimumTimeSteps[currentStepNumber - 1];
                maximumTimeStep = maximumTimeSteps[currentStepNumber - 1];
                carryOverTimeStep = (carryOverTimeSteps[currentStepNumber - 1]) ? OffOn.On : OffOn.Off;
                this.UnsuppressEventNotification();

                // Announced under the name CurrentStepNumberInternal instead of passing e on.
                this.OnSettingValueChanged(new MetaProperty("CurrentStepNumberInternal")); 
                return;
            }
            else if (e.Name == "StepEndTime")
            {
                // Verify that end time is ok 
                if (IsValidEndTime(currentStepNumber, stepEndTime))
                {
                    // An accepted end time is stored in the current slot. With ends [1, 2, 3] on
                    // step 2, 2.5 is accepted while 1 and 3 are refused.
                    stepEndTimes[currentStepNumber - 1] = stepEndTime;
                    this.OnSettingValueChanged(null);
                    return;
                }
                else // if existing end time is wrong, revert back to old value
                {
                    // A refused value is put back from the array with a direct field write, and no
                    // change notification is raised for it.
                    this.SuppressEventNotification();
                    stepEndTime = stepEndTimes[currentStepNumber - 1];
                    this.UnsuppressEventNotification();
                    return;
                }
            }
            else if (e.Name == "InitialTimeStep")
            {
                // Written to the current step's slot, so currentStepNumber must index an existing
                // entry at this point.
                initialTimeSteps[currentStepNumber - 1] = initialTimeStep;
            }
            else if (e.Name == "MinimumTimeStep")
            {
                minimumTimeSteps[currentStepNumber - 1] = minimumTimeStep;
            }
            else if (e.Name == "MaximumTimeStep")
            {
                maximumTimeSteps[currentStepNumber - 1] = maximumTimeStep;
            }
            else if (e.Name == "CarryOverTimeStep")
            {
                // On maps to true and Off to false in the per-step array. The CurrentStepNumber
                // branch maps them back when a step is selected.
                if (carryOverTimeStep == OffOn.On)
                {
                    carryOverTimeSteps[currentStepNumber - 1] = true;
                }
                else
                {
                    carryOverTimeSteps[currentStepNumber - 1] = false;
                }
            }
            // Reached by the time-step and carry-over branches and by every name without a branch
            // of its own.
            this.OnSettingValueChanged(e);
        }

        /// <summary>
        /// Replaces timeArray with a new array of numberOfSteps entries and keeps the leading
        /// entries that fit. With autoinc, each added entry is one more than the entry before it,
        /// so [1.0, 4.0] grown to 4 becomes [1.0, 4.0, 5.0, 6.0]. When shrinking, the first
        /// numberOfSteps entries are kept and the fill loop does not run, because its start is past
        /// the last index.
        /// </summary>
        private void ResizeTimeArray(ref double[] timeArray, bool autoinc)
        {
            double[] tempTimeArray = timeArray;
            timeArray = new double[numberOfSteps];
            Array.Copy(tempTimeArray, timeArray, System.Math.Min(tempTimeArray.Length, timeArray.Length));

            if (autoinc)
            {
                // The item >= 1 guard skips the fill when the old array was empty, since the first
                // new entry would have no earlier value to add to.
                for (int item = tempTimeArray.Length; item <= timeArray.Length - 1 && item >= 1; item++)
                {
                    timeArray[item] = timeArray[item - 1] + 1.0;
                }
            }
        }

        // An end time (1-based step) must lie above the previous step's end time and below the next step's.
        private bool IsValidEndTime(int step, double endTime)
        {
            // Step 1 has no lower bound, and later steps must end strictly after the previous
            // step. With ends [1, 2, 3], step 2 needs 1 < t < 3, step 3 needs only t > 2, and step
            // 1 needs only t < 2.
            if (step > 1 && endTime <= stepEndTimes[step - 2])
            {
                return false;
            }
            // The last step has no upper bound; every other step must end strictly before the next
            // one does.
            return step >= stepEndTimes.Length || endTime < stepEndTimes[step];
        }
        # endregion
        
        # region <Properties>
        /// <summary>
        /// The handler's NumberOfSteps branch resizes the per-step arrays when the count changes.
        /// Zero or a negative count leaves the arrays as they are, and IsValid reports it.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_NumberOfSteps", Group = "ID_StepControls")]
        public int NumberOfSteps // number of steps
        {
            get
            {
                return numberOfSteps;
            }
            set
            {
                SetPropertyAndFireEvent(ref numberOfSteps, value, () => NumberOfSteps);
            }
        }

        /// <summary>
        /// Selecting a step makes the handler clamp the number to an existing step and load that
        /// step's end time, time-step limits and carry-over into the scalar properties.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_CurrentStepNumber", Group = "ID_StepControls")]
        public int CurrentStepNumber
        {
            get
            {
                return currentStepNumber;
            }
            set
            {
                SetPropertyAndFireEvent(ref currentStepNumber, value, () => CurrentStepNumber);
            }
        }

        /// <summary>
        /// Applies to the current step only. The handler keeps the value only if it lies between
        /// the neighbouring steps' end times and otherwise restores the stored one.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_StepEndTime", Group = "ID_StepControls")]
        public double StepEndTime
        {
            get
            {
                return stepEndTime;
            }
            set
            {
                SetPropertyAndFireEvent(ref stepEndTime, value, () => StepEndTime);
            }
        }

        /// <summary>
        /// Decides, together with DefinedBy, which of the substep, time-step and fixed-step
        /// properties are shown.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_AutoTimeStepping", Group = "ID_StepControls")]
        public ProgramControlType AutoTimeStepping
        {
            get
            {
                return autoTimeStepping;
            }
            set
            {
                SetPropertyAndFireEvent(ref autoTimeStepping, value, () => AutoTimeStepping);
            }
        }

        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_DefineBy", Group = "ID_StepControls")]
        public AutoTimeSteppingDefinedBy DefinedBy
        {
            set
            {
                SetPropertyAndFireEvent(ref definedBy, value, () => DefinedBy);
            }
            get
            {
                return definedBy;
            }
        }
        /// <summary>
        /// Per step: kept in carryOverTimeSteps as a bool and shown only from step 2 onward.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_CarryOverTimeStep", Group = "ID_StepControls")]
        public OffOn CarryOverTimeStep
        {
            get
            {
                return carryOverTimeStep;
            }
            set
            {
                SetPropertyAndFireEvent(ref carryOverTimeStep, value, () => CarryOverTimeStep);
            }
        }
        /// <summary>
        /// A single value shared by every step. Unlike the time-step limits, it is not stored per
        /// step.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_InitialSubsteps", Group = "ID_StepControls")]
        public int InitialSubsteps //initial number of substeps
        {
            get
            {
                return initialSubsteps;
            }
            set
            {
                SetPropertyAndFireEvent(ref initialSubsteps, value, () => InitialSubsteps);
            }
        }

        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_MinimumSubsteps", Group = "ID_StepControls")]
        public int MinimumSubsteps // minimum number of substeps 
        {
            get
            {
                return minimumSubsteps;
            }
            set
            {
                SetPropertyAndFireEvent(ref minimumSubsteps, value, () => MinimumSubsteps);
            }
        }

        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_MaximumSubsteps", Group = "ID_StepControls")]
        public int MaximumSubsteps // maximum number of substeps 
        {
            get
            {
                return maximumSubsteps;
            }
            set
            {
                SetPropertyAndFireEvent(ref maximumSubsteps, value, () => MaximumSubsteps);
            }
        }

        /// <summary>
        /// Per step: an edit is written to initialTimeSteps at the current step, and selecting
        /// another step reloads the value from there.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_InitialTimeStep", Group = "ID_StepControls")]
        public double InitialTimeStep //initial substep time ste 
        {
            get
            {
                return initialTimeStep;
            }
            set
            {
                SetPropertyAndFireEvent(ref initialTimeStep, value, () => InitialTimeStep);
            }
        }

        /// <summary>
        /// Per step, like InitialTimeStep. IsValid checks the minimum against the maximum of the
        /// same current step.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_MinimumTimeStep", Group = "ID_StepControls")]
        public double MinimumTimeStep  // minimum substep time step 
        {
            get
            {
                return minimumTimeStep;
            }
            set
            {
                SetPropertyAndFireEvent(ref minimumTimeStep, value, () => MinimumTimeStep);
            }
        }

        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_MaximumTimeStep", Group = "ID_StepControls")]
        public double MaximumTimeStep // maximum substep time step
        {
            get
            {
                return maximumTimeStep;
            }
            set
            {
                SetPropertyAndFireEvent(ref maximumTimeStep, value, () => MaximumTimeStep);
            }
        }

        /// <summary>
        /// Used when auto time stepping is Off. This count and TimeStep are single values, not
        /// per-step ones.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_NumberOfSubsteps", Group = "ID_StepControls")]
        public int NumberOfSubSteps // number of substeps
        {
            get
            {
                return numberOfSubSteps;
            }
            set
            {
                SetPropertyAndFireEvent(ref numberOfSubSteps, value, () => NumberOfSubSteps);
            }
        }

        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_TimeStep", Group = "ID_StepControls")]
        public double TimeStep   // time step length
        {
            get
            {
                return timeStep;
            }
            set
            {
                SetPropertyAndFireEvent(ref timeStep, value, () => TimeStep);
            }
        }

        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_TimeIntegration", Group = "ID_StepControls")]
        public OffOn TimeIntegration
        {
            get
            {
                return timeIntegration;
            }
            set
            {
                SetPropertyAndFireEvent(ref timeIntegration, value, () => TimeIntegration);
            }
        }

        /// <summary>
        /// The property name SolverTypeSetting, not the field name, is the string key used by
        /// AllowDisplay, AllowEdit, GetType, GetDisplayString and GetPredefinedStrings. Renaming
        /// any property means changing those literals too.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_SolverType", Group = "ID_SolverControls")]
        public SolverType SolverTypeSetting // solver type
        {
            get
            {
                return solverType;
            }
            set
            {
                SetPropertyAndFireEvent(ref solverType, value, () => SolverTypeSetting);
            }
        }

        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_WeakSprings", Group = "ID_SolverControls")]
        public ProgramControlType WeakSprings // activate weak springs
        {
            get
            {
                return weakSprings;
            }
            set
            {
                SetPropertyAndFireEvent(ref weakSprings, value, () => WeakSprings);
            }
        }

        /// <summary>
        /// Meaningful only while WeakSprings is On. Factor and Manual choose which of the two
        /// stiffness numbers below is shown.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_SpringStiffness", Group = "ID_SolverControls")]
        public SpringStiffness SpringStiffnessSetting // specify weak spring stiffness
        {
            get
            {
                return springStiffness;
            }
            set
            {
                SetPropertyAndFireEvent(ref springStiffness, value, () => SpringStiffnessSetting);
            }
        }

        /// <summary>
        /// Must be strictly positive to pass IsValid. Shown only when the stiffness setting is
        /// Factor.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_SpringStiffnessFactor", Group = "ID_SolverControls")]
        public double SpringStiffnessFactor // specify weak spring stiffness
        {
            get
            {
                return springStiffnessFactor;
            }
            set
            {
                SetPropertyAndFireEvent(ref springStiffnessFactor, value, () => SpringStiffnessFactor);
            }
        }
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_SpringStiffnessValue", Group = "ID_SolverControls")]
        public double SpringStiffnessValue // specify weak spring stiffness
        {
            get
            {
                return springStiffnessValue;
            }
            set
            {
                SetPropertyAndFireEvent(ref springStiffnessValue, value, () => SpringStiffnessValue);
            }
        }

        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_LargeDeflection", Group = "ID_SolverControls")]
        public OffOn LargeDeflection
        {
            get
            {
                return largeDeflection;
            }
            set
            {
                SetPropertyAndFireEvent(ref largeDeflection, value, () => LargeDeflection);
            }
        }

        /// <summary>
        /// On shows this criterion's value and tolerance. ProgramControlled and Remove hide them.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_ForceConvergence", Group = "ID_NonlinearControls")]
        public ProgramControlType3 ForceConvergence // criterion based on force equilibrium
        {
            get
            {
                return forceConvergence;
            }
            set
            {
                SetPropertyAndFireEvent(ref forceConvergence, value, () => ForceConvergence);
            }
        }
        /// <summary>
        /// Left at 0.0, the value is displayed with the calculated label and the minimum reference
        /// becomes visible.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_Value", Group = "ID_NonlinearControls")]
        public double ForceConvergenceValue // criterion based on force equilibrium
        {
            get
            {
                return forceConvergenceValue;
            }
            set
            {
                SetPropertyAndFireEvent(ref forceConvergenceValue, value, () => ForceConvergenceValue);
            }
        }
        /// <summary>
        /// Displayed with a percent sign and valid only when greater than zero.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_Tolerance", Group = "ID_NonlinearControls")]
        public double ForceConvergenceTolerance // criterion based on force equilibrium
        {
            get
            {
                return forceConvergenceTolerance;
            }
            set
            {
                SetPropertyAndFireEvent(ref forceConvergenceTolerance, value, () => ForceConvergenceTolerance);
            }
        }
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_MinimumReference", Group = "ID_NonlinearControls")]
        public double ForceConvergenceMinimumReference // criterion based on force equilibrium
        {
            get
            {
                return forceConvergenceMinimumReference;
            }
            set
            {
                SetPropertyAndFireEvent(ref forceConvergenceMinimumReference, value, () => ForceConvergenceMinimumReference);
            }
        }
        /// <summary>
        /// The moment, displacement and rotation criteria follow the same pattern as the force
        /// criterion, each with its own value, tolerance and minimum reference.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_MomentConvergence", Group = "ID_NonlinearControls")]
        public ProgramControlType3 MomentConvergence // criteration based on moment equilibrium
        {
            get
            {
                return momentConvergence;
            }
            set
            {
                SetPropertyAndFireEvent(ref momentConvergence, value, () => MomentConvergence);
            }
        }
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_Value", Group = "ID_NonlinearControls")]
        public double MomentConvergenceValue // criteration based on moment equilibrium
        {
            get
            {
                return momentConvergenceValue;
            }
            set
            {
                SetPropertyAndFireEvent(ref momentConvergenceValue, value, () => MomentConvergenceValue);
            }
        }
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_Tolerance", Group = "ID_NonlinearControls")]
        public double MomentConvergenceTolerance // criteration based on moment equilibrium
        {
            get
            {
                return momentConvergenceTolerance;
            }
            set
            {
                SetPropertyAndFireEvent(ref momentConvergenceTolerance, value, () => MomentConvergenceTolerance);
            }
        }
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_MinimumReference", Group = "ID_NonlinearControls")]
        public double MomentConvergenceMinimumReference // criteration based on moment equilibrium
        {
            get
            {
                return momentConvergenceMinimumReference;
            }
            set
            {
                SetPropertyAndFireEvent(ref momentConvergenceMinimumReference, value, () => MomentConvergenceMinimumReference);
            }
        }
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_DisplacementConvergence", Group = "ID_NonlinearControls")]
        public ProgramControlType3 DisplacementConvergence // criterion based on displacement suppport
        {
            get
            {
                return displacementConvergence;
            }
            set
            {
                SetPropertyAndFireEvent(ref displacementConvergence, value, () => DisplacementConvergence);
            }
        }
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_Value", Group = "ID_NonlinearControls")]
        public double DisplacementConvergenceValue // criterion based on displacement suppport
        {
            get
            {
                return displacementConvergenceValue;
            }
            set
            {
                SetPropertyAndFireEvent(ref displacementConvergenceValue, value, () => DisplacementConvergenceValue);
            }
        }
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_Tolerance", Group = "ID_NonlinearControls")]
        public double DisplacementConvergenceTolerance // criterion based on displacement suppport
        {
            get
            {
                return displacementConvergenceTolerance;
            }
            set
            {
                SetPropertyAndFireEvent(ref displacementConvergenceTolerance, value, () => DisplacementConvergenceTolerance);
            }
        }
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_MinimumReference", Group = "ID_NonlinearControls")]
        public double DisplacementConvergenceMinimumReference // criterion based on displacement suppport
        {
            get
            {
                return displacementConvergenceMinimumReference;
            }
            set
            {
                SetPropertyAndFireEvent(ref displacementConvergenceMinimumReference, value, () => DisplacementConvergenceMinimumReference);
            }
        }
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_RotationConvergence", Group = "ID_NonlinearControls")]
        public ProgramControlType3 RotationConvergence // criterion based on rotational degree of freedom (DOF) rotation support
        {
            get
            {
                return rotationConvergence;
            }

            set
            {
                SetPropertyAndFireEvent(ref rotationConvergence, value, () => RotationConvergence);
            }
        }
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_Value", Group = "ID_NonlinearControls")]
        public double RotationConvergenceValue // criterion based on rotational degree of freedom (DOF) rotation support
        {
            get
            {
                return rotationConvergenceValue;
            }

            set
            {
                SetPropertyAndFireEvent(ref rotationConvergenceValue, value, () => RotationConvergenceValue);
            }
        }
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_Tolerance", Group = "ID_NonlinearControls")]
        public double RotationConvergenceTolerance // criterion based on rotational degree of freedom (DOF) rotation support
        {
            get
            {
                return rotationConvergenceTolerance;
            }
            set
            {
                SetPropertyAndFireEvent(ref rotationConvergenceTolerance, value, () => RotationConvergenceTolerance);
            }
        }
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_MinimumReference", Group = "ID_NonlinearControls")]
        public double RotationConvergenceMinimumReference // criterion based on rotational degree of freedom (DOF) rotation support
        {
            get
            {
                return rotationConvergenceMinimumReference;
            }
            set
            {
                SetPropertyAndFireEvent(ref rotationConvergenceMinimumReference, value, () => RotationConvergenceMinimumReference);
            }
        }

        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_LineSearch", Group = "ID_NonlinearControls")]
        public ProgramControlType LineSearch // load step NlineSearches
        {
            get
            {
                return lineSearch;
            }
            set
            {
                SetPropertyAndFireEvent(ref lineSearch, value, () => LineSearch);
            }
        }
        /// <summary>
        /// Disabled in GetType once FutureAnalysis is other than SaveNone. Stress and strain share
        /// this rule.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_CalculateStress", Group = "ID_OutputControls")]
        public bool CalculateStress // calculation of stress data
        {
            get
            {
                return calculateStress;
            }
            set
            {
                SetPropertyAndFireEvent(ref calculateStress, value, () => CalculateStress);
            }
        }
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_CalculateStrain", Group = "ID_OutputControls")]
        public bool CalculateStrain // calculation of strain data
        {
            get
            {
                return calculateStrain;
            }
            set
            {
                SetPropertyAndFireEvent(ref calculateStrain, value, () => CalculateStrain);
            }
        }
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_CalculateResultsAt", Group = "ID_OutputControls")]
        public ResultCalculationTimePoints CalculateResultsAt
        {
            get
            {
                return calculateResultsAt;
            }
            set
            {
                SetPropertyAndFireEvent(ref calculateResultsAt, value, () => CalculateResultsAt);
            }
        }
        /// <summary>
        /// Shown only for equally spaced output and valid only when at least 1.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_NumberOfTimePoints", Group = "ID_OutputControls")]
        public int NumberOfTimePoints
        {
            get
            {
                return numberOfTimePoints;
            }
            set
            {
                SetPropertyAndFireEvent(ref numberOfTimePoints, value, () => NumberOfTimePoints);
            }
        }

        /// <summary>
        /// DampingVsFrequency shows frequency and measure and disables the direct BetaDampingValue.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_BetaDampingDefinedBy", Group = "ID_DampingControls")]
        public BetaDampingDefinition BetaDampingDefinedBy // material proportional damping coefficient
        {
            get
            {
                return betaDampingDefinedBy;
            }
            set
            {
                SetPropertyAndFireEvent(ref betaDampingDefinedBy, value, () => BetaDampingDefinedBy);
            }
        }
        /// <summary>
        /// Must be nonzero to pass IsValid. Shown only under DampingVsFrequency.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_BetaDampingFrequency", Group = "ID_DampingControls")]
        public double BetaDampingFrequency // material proportional damping coefficient
        {
            get
            {
                return betaDampingFrequency;
            }
            set
            {
                SetPropertyAndFireEvent(ref betaDampingFrequency, value, () => BetaDampingFrequency);
            }
        }
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_BetaDampingMeasure", Group = "ID_DampingControls")]
        public double BetaDampingMeasure // material proportional damping coefficient
        {
            get
            {
                return betaDampingMeasure;
            }
            set
            {
                SetPropertyAndFireEvent(ref betaDampingMeasure, value, () => BetaDampingMeasure);
            }
        }
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_BetaDampingValue", Group = "ID_DampingControls")]
        public double BetaDampingValue // material proportional damping coefficient
        {
            get
            {
                return betaDampingValue;
            }
            set
            {
                SetPropertyAndFireEvent(ref betaDampingValue, value, () => BetaDampingValue);
            }
        }
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_NumericalDamping", Group = "ID_DampingControls")]
        public double NumericalDamping // Numerical damping
        {
            get
            {
                return numericalDamping;
            }
            set
            {
                SetPropertyAndFireEvent(ref numericalDamping, value, () => NumericalDamping);
            }
        }
        /// <summary>
        /// Disabled in the sheet and absent from AllowEdit, so it can be changed only from code.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_SolverFilesDirectory", Group = "ID_AnalysisDataManagement")]
        public string SolverFilesDirectory  // solver files directory name
        {
            set
            {
                SetPropertyAndFireEvent(ref solverFilesDirectory, value, () => SolverFilesDirectory);
            }
            get
            {
                return solverFilesDirectory;
            }
        }
        /// <summary>
        /// Shown but not editable in the sheet. Its value controls whether the stress, strain and
        /// database options are enabled.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_FutureAnalysis", Group = "ID_AnalysisDataManagement")]
        public FutureIntent FutureAnalysis //use different analysis types.
        {
            get
            {
                return futureAnalysis;
            }
            set
            {
                SetPropertyAndFireEvent(ref futureAnalysis, value, () => FutureAnalysis);
            }
        }
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_SaveANSYSdb", Group = "ID_AnalysisDataManagement")]
        public bool SaveMelmedexDb // Save MELMEDEX database.
        {
            set
            {
                SetPropertyAndFireEvent(ref saveMelmedexDb, value, () => SaveMelmedexDb);
            }
            get
            {
                return saveMelmedexDb;
            }
        }
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_DeleteUnneededFiles", Group = "ID_AnalysisDataManagement")]
        public bool DeleteUnneededFiles  // Delete unneeded files
        {
            get
            {
                return deleteUnneededFiles;
            }
            set
            {
                SetPropertyAndFireEvent(ref deleteUnneededFiles, value, () => DeleteUnneededFiles);
            }
        }
        [Spec(Exposure = ExposureLevel.Simple, Label = "ID_NonlinearSolution", Group = "ID_AnalysisDataManagement")]
        public bool NonlinearSolution
        {
            get
            {
                return nonlinearSolution;
            }
            set
            {
                SetPropertyAndFireEvent(ref nonlinearSolution, value, () => NonlinearSolution);
            }
        }

        #region ISupportsTimeSteps Members

        /// <summary>
        /// Goes through NumberOfSteps, so a step-count change made through ISupportsTimeSteps uses
        /// the same setter as an edit in the sheet.
        /// </summary>
        public int Count
        {
            get
            {
                return NumberOfSteps;
            }

            set
            {
                NumberOfSteps = value;
            }
        }

        /// <summary>
        /// Goes through CurrentStepNumber, so selecting a step here uses the same setter as the
        /// sheet.
        /// </summary>
        public int Current
        {
            get
            {
                return CurrentStepNumber;
            }

            set
            {
                CurrentStepNumber = value;
            }
        }

        /// <summary>
        /// Sets the end time of any 1-based step under the same ordering rule as sheet edits, and
        /// ignores an out-of-order value without error. The scalar mirror is updated by a direct
        /// field write only when the step is the current one, and this method raises no
        /// notification itself.
        /// </summary>
        public void EndTime(int step, double val)
        {
            if (IsValidEndTime(step, val))
            {
                stepEndTimes[step - 1] = val;

                if (step == currentStepNumber)
                {
                    stepEndTime = val;
                }
            }
        }

        /// <summary>
        /// No range check here: step must be between 1 and Count, or the array access throws
        /// IndexOutOfRangeException.
        /// </summary>
        public double EndTime(int step)
        {
            return stepEndTimes[step - 1];
        }

        /// <summary>
        /// Both accessors throw NotSupportedException, so callers using ISupportsTimeSteps must not
        /// read or set this member on these settings.
        /// </summary>
        public int RestartFromSubStep
        {
            get
            {
                throw new NotSupportedException("The method or operation is not implemented.");
            }
            set
            {
                throw new NotSupportedException("The method or operation is not implemented.");
            }
        }

        #endregion

        # endregion
    }
}
