/*
 * Holds the transient thermal solver settings and answers the property-grid questions the base
 * SolverSettings asks about them, each call working from a property name string. The constructor
 * sets the starting values, and every property setter stores through SetPropertyAndFireEvent.
 * AllowDisplay decides visibility from the current field values, so changing a controlling setting
 * (AutoTimeStepping, DefinedBy, CarryOverTimeStep, CurrentStepNumber, the convergence modes,
 * CalculateResultsAt or NonlinearFormulation) changes what the next call reports for its
 * dependents. AllowEdit, IsValid and GetType give edit permission, range checks and style flags.
 * GetDisplayString and GetPredefinedStrings turn enum and bool values into localized text and
 * matching uint codes.
 */
using System;
using Melmedex.Core.DataModel;
using Melmedex.Core.DataModel.DataObjects;
using Melmedex.Core.DataSpecs;
using Melmedex.Core.Units;
using Melmedex.SolverManager.Proxies.MELMEDEX.Localization;
using Melmedex.SolverManager.ServerLib;

namespace Melmedex.SolverManager.Proxies.MELMEDEX
{
    /// <summary>
    /// This object is a container for all the Transient Thermal analysis settings to be exchanged between
    /// the MELMEDEX Server/Solver Proxy and the core process.
    /// This class does not need to be a Serializable class because the
    /// MELMEDEX Solver Proxy-embedded UI for the transient thermal analysis
    /// settings only involves deserialization (not serialization) and runs
    /// in the MELMEDEX Server process rather than the Core process;
    /// however, marking a class and fields Serializable and DataEntity
    /// provides for better data integrity when editing and validating.
    /// </summary>
    [Serializable]
    [DataEntity(Exposure = ExposureLevel.None)]
    public class MELMEDEXTransientThermalSettings : SolverSettings
    {
        /// <summary>
        /// The default constructor
        /// </summary>
        public MELMEDEXTransientThermalSettings()
        {
            // Starting values describe one step, at step number 1, ending at time 1.0. Time values
            // are Quantity objects built by the base CreateQuantity with the "Time" kind, the same
            // way the time-step defaults below are built.
            numberOfSteps = 1;
            currentStepNumber = 1;
            stepEndTime = CreateQuantity(1.0, "Time");
            // Program-controlled auto time stepping hides DefinedBy and every substep property in
            // AllowDisplay. It still shows InitialTimeStep, MinimumTimeStep and MaximumTimeStep,
            // which GetType then marks normal and read-only.
            autoTimeStepping = ProgramControlType.ProgramControlled;
            definedBy = AutoTimeSteppingDefinedBy.Substeps;
            carryOverTimeStep = OffOn.Off;
            initialSubsteps = 1;
            minimumSubsteps = 1;
            maximumSubsteps = 1;
            // The defaults keep the initial step between the minimum and the maximum (0.001 <=
            // 0.01 <= 0.1). IsValid does not check this ordering, so an edit can break it.
            initialTimeStep = CreateQuantity(0.01, "Time");
            minimumTimeStep = CreateQuantity(0.001, "Time");
            maximumTimeStep = CreateQuantity(0.1, "Time");
            numberOfSubSteps = 1;
            // This fixed step is displayed only when auto time stepping is Off and DefinedBy is
            // Time.
            timeStep = SolverSettings.CreateQuantity(0.25, "Time");
            timeIntegration = OffOn.On;
            solverType = SolverType.ProgramControlled;
            heatConvergence = ProgramControlType.ProgramControlled;
            // A value of 0.0 is shown as the calculated-value string by GetDisplayString. When
            // heat convergence is On, this same 0.0 is also what makes
            // HeatConvergenceMinimumReference visible.
            heatConvergenceValue = 0.0;
            // Tolerances are shown with a percent sign, so this default displays as "0.5%".
            // IsValid rejects any tolerance that is not strictly positive.
            heatConvergenceTolerance = 0.5;
            heatConvergenceMinimumReference = 1e-06;
            temperatureConvergence = ProgramControlType.ProgramControlled;
            temperatureConvergenceValue = 0.0;
            temperatureConvergenceTolerance = 0.5;
            temperatureConvergenceMinimumReference = 0.0;
            lineSearch = ProgramControlType.ProgramControlled;
            nonlinearFormulation = NonlinearFormulationType.ProgramControlled;
            // Shown as "5%" and displayed only when NonlinearFormulation is Quasi.
            reformulationTolerance = 5.0;
            calculateThermalFlux = true;
            calculateResultsAt = ResultCalculationTimePoints.AllTimePoints;
            numberOfTimePoints = 1;
            // Defaults the working directory to the temporary-files path that the runtime reports
            // for the current user.
            solverFilesDirectory = System.IO.Path.GetTempPath();
            // With SaveNone, GetType gives SaveMelmedexDb the mandatory list style. Any other
            // choice here gives it the None style.
            futureAnalysis = FutureIntent.SaveNone;
            saveMelmedexDb = true;
            deleteUnneededFiles = true;
            nonlinearSolution = false;
        }

        /// <summary>
        /// Determines whether or not to allow the property be displayed in the UI
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public override bool AllowDisplay(string propertyName)
        {
            // These names are visible in every state. Everything after this test depends on
            // current settings, and any name matched nowhere falls through to the final false.
            if (propertyName == "NumberOfSteps" || propertyName == "CurrentStepNumber" ||
                propertyName == "StepEndTime" || propertyName == "AutoTimeStepping" ||
                propertyName == "TimeIntegration" || propertyName == "CalculateResultsAt" ||
                propertyName == "NonlinearSolution" || propertyName == "SolverTypeSetting" ||
                propertyName == "FutureAnalysis" || propertyName == "SolverFilesDirectory" ||
                propertyName == "SaveMelmedexDb" || propertyName == "DeleteUnneededFiles" ||
                propertyName == "NonlinearSolution" || propertyName == "LineSearch" ||
                propertyName == "HeatConvergence" || propertyName == "TemperatureConvergence" ||
                propertyName == "CalculateThermalFlux" || propertyName == "NonlinearFormulation")
                return true;

            // The number of time points only matters for equally spaced output. For example,
            // AllTimePoints hides it, while EquallySpacedTimePoints shows it.
            if (propertyName == "NumberOfTimePoints" &&
                calculateResultsAt == ResultCalculationTimePoints.EquallySpacedTimePoints)
                return true;

            // Substep counts apply only when auto stepping is On and is defined by substeps. The
            // initial count is hidden when the step size is carried over from an earlier step. For
            // example, CarryOverTimeStep On with CurrentStepNumber 2 returns false, but
            // CurrentStepNumber 1 returns true.
            if (propertyName == "InitialSubsteps" && autoTimeStepping == ProgramControlType.On &&
                definedBy == AutoTimeSteppingDefinedBy.Substeps)
            {
                if (carryOverTimeStep == OffOn.On && currentStepNumber > 1)
                    return false;
                else
                    return true;
            }

            if ((propertyName == "MaximumSubsteps" || propertyName == "MinimumSubsteps") &&
                autoTimeStepping == ProgramControlType.On && definedBy == AutoTimeSteppingDefinedBy.Substeps)
                return true;

            // With auto stepping Off, a fixed substep count is used for DefinedBy Substeps. For
            // DefinedBy Time, the TimeStep check below applies instead, so for these two DefinedBy
            // values just one of NumberOfSubSteps and TimeStep is shown.
            if (propertyName == "NumberOfSubSteps" && autoTimeStepping == ProgramControlType.Off &&
                definedBy == AutoTimeSteppingDefinedBy.Substeps)
                return true;

            // DefinedBy is returned directly here and is shown for On and Off. It is hidden only
            // when auto stepping is program controlled.
            if (propertyName == "DefinedBy")
            {
                if (autoTimeStepping == ProgramControlType.ProgramControlled)
                    return false;
                else
                    return true;
            }

            // InitialTimeStep is shown when auto stepping is program controlled (read-only per
            // GetType) or when it is On and defined by time. The carry-over rule is the same one
            // used for InitialSubsteps. Any other combination, such as Off, matches no later test
            // and ends at the final false.
            if (propertyName == "InitialTimeStep")
            {
                if (autoTimeStepping == ProgramControlType.ProgramControlled)
                    return true;
                else if (autoTimeStepping == ProgramControlType.On && definedBy == AutoTimeSteppingDefinedBy.Time)
                {
                    if (carryOverTimeStep == OffOn.On && currentStepNumber > 1)
                        return false;
                    else
                        return true;
                }
            }

            // Program-controlled stepping shows the minimum and maximum time steps as read-only
            // values, alongside InitialTimeStep.
            if ((propertyName == "MinimumTimeStep" || propertyName == "MaximumTimeStep") &&
                autoTimeStepping == ProgramControlType.ProgramControlled)
                return true;

            // When stepping is On and defined by time, the minimum and maximum steps become user
            // inputs. Under Off they are hidden.
            if ((propertyName == "MinimumTimeStep" || propertyName == "MaximumTimeStep") &&
                autoTimeStepping == ProgramControlType.On && definedBy == AutoTimeSteppingDefinedBy.Time)
                return true;

            // Carry-over only makes sense after the first step, so it is offered only when
            // stepping is On and CurrentStepNumber is above 1. DefinedBy is not consulted here.
            if (propertyName == "CarryOverTimeStep" && autoTimeStepping == ProgramControlType.On &&
                currentStepNumber > 1)
                return true;

            // A single fixed time step is used when auto stepping is Off and DefinedBy is Time.
            if (propertyName == "TimeStep" && autoTimeStepping == ProgramControlType.Off &&
                definedBy == AutoTimeSteppingDefinedBy.Time)
                return true;

            // Both heat convergence inputs appear only when heat convergence is On. This block
            // returns in every case, so these names never reach the later tests.
            if (propertyName == "HeatConvergenceTolerance" || propertyName == "HeatConvergenceValue")
            {
                if (heatConvergence == ProgramControlType.On)
                    return true;
                return false;
            }

            // The minimum reference is shown only when the convergence value is exactly 0.0, the
            // value GetDisplayString shows as calculated. For example, setting the value to 2.0
            // hides it.
            if (propertyName == "HeatConvergenceMinimumReference")
            {
                if (heatConvergence == ProgramControlType.On && heatConvergenceValue == 0.0)
                    return true;
                return false;
            }

            // Temperature convergence mirrors the heat convergence rules: its value and tolerance
            // are shown only when the mode is On.
            if (propertyName == "TemperatureConvergenceTolerance" || propertyName == "TemperatureConvergenceValue")
            {
                if (temperatureConvergence == ProgramControlType.On)
                    return true;
                return false;
            }

            // As with heat, the reference is shown only for mode On together with a value of
            // exactly 0.0.
            if (propertyName == "TemperatureConvergenceMinimumReference")
            {
                if (temperatureConvergence == ProgramControlType.On && temperatureConvergenceValue == 0.0)
                    return true;
                return false;
            }

            // The reformulation tolerance applies only to the Quasi formulation. Full and
            // ProgramControlled hide it.
            if (propertyName == "ReformulationTolerance" && nonlinearFormulation == NonlinearFormulationType.Quasi)
                return true;

            // Unknown or misspelled names are hidden rather than reported as an error.
            return false;
        }

        /// <summary>
        /// Determines whether or not to allow the property be editable in the UI
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public override bool AllowEdit(string propertyName)
        {
            // Edit permission is a fixed list that ignores the current settings. Whether a
            // property is visible is decided by AllowDisplay, and the read-only style comes from
            // GetType.
            if (propertyName == "NumberOfSteps" || propertyName == "CurrentStepNumber" ||
                propertyName == "StepEndTime" || propertyName == "AutoTimeStepping" ||
                propertyName == "InitialSubsteps" || propertyName == "MaximumSubsteps" ||
                propertyName == "MinimumSubsteps" || propertyName == "NumberOfSubSteps" ||
                propertyName == "DefinedBy" || propertyName == "InitialTimeStep" ||
                propertyName == "MinimumTimeStep" || propertyName == "MaximumTimeStep" ||
                propertyName == "CarryOverTimeStep" || propertyName == "TimeStep" ||
                propertyName == "TimeIntegration" || propertyName == "NonlinearSolution" ||
                propertyName == "SolverTypeSetting" || propertyName == "SaveMelmedexDb" ||
                propertyName == "FutureAnalysis" || propertyName == "DeleteUnneededFiles" ||
                propertyName == "CalculateResultsAt" || propertyName == "NumberOfTimePoints" ||
                propertyName == "LineSearch" || propertyName == "HeatConvergence" ||
                propertyName == "TemperatureConvergence" || propertyName == "HeatConvergenceTolerance" ||
                propertyName == "HeatConvergenceValue" || propertyName == "HeatConvergenceMinimumReference" ||
                propertyName == "TemperatureConvergenceTolerance" || propertyName == "TemperatureConvergenceValue" ||
                propertyName == "TemperatureConvergenceMinimumReference" || propertyName == "CalculateThermalFlux" ||
                propertyName == "ReformulationTolerance" || propertyName == "NonlinearFormulation")
                return true;

            // SolverFilesDirectory is not in the list, so it and any unknown name get false.
            return false;
        }

        /// <summary>
        /// Determines whether or not to allow the UI properties be valid
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public override bool IsValid(string propertyName)
        {
            // Each branch returns false only on a bad value and otherwise drops through to the
            // final true. For example, NumberOfSteps 0 gives false and 1 gives true.
            if (propertyName == "NumberOfSteps")
            {
                if (numberOfSteps <= 0)
                    return false;
            }
            else if (propertyName == "CurrentStepNumber")
            {
                // Step numbers are counted from 1, so 0 and negative values are rejected.
                if (currentStepNumber <= 0)
                    return false;
            }
            else if (propertyName == "NumberOfTimePoints")
            {
                // At least one output time point is required, so 0 and negative values are
                // rejected.
                if (numberOfTimePoints <= 0)
                    return false;
            }
            else if (propertyName == "InitialSubsteps" || propertyName == "MinimumSubsteps")
            {
                // These two names always report valid, and no value is checked for them.
                return true;
            }
            else if (propertyName == "MaximumSubsteps")
            {
                // Only exactly 0 is rejected here. For example, 0 gives false and 5 gives true,
                // and so does -1, since no sign test is made.
                if (maximumSubsteps == 0)
                    return false;
            }
            else if (propertyName == "InitialTimeStep" || propertyName == "MinimumTimeStep")
            {
                // The initial and minimum time steps always report valid, and their Quantity
                // values are not read.
                return true;
            }
            else if (propertyName == "MaximumTimeStep")
            {
                // The check uses the numeric Value of the Quantity and rejects only an exact 0.0.
                if (maximumTimeStep.Value == 0.0)
                    return false;
            }
            else if (propertyName == "NumberOfSubSteps")
            {
                // As with MaximumSubsteps, only a count of exactly 0 is rejected.
                if (numberOfSubSteps == 0)
                    return false;
            }
            else if (propertyName == "TimeStep")
            {
                // A zero fixed time step is rejected. Any other Value, including a negative one,
                // passes.
                if (timeStep.Value == 0.0)
                    return false;
            }
            else if (propertyName == "StepEndTime")
            {
                // A step end time of exactly 0.0 is rejected.
                if (stepEndTime.Value == 0.0)
                    return false;
            }
            else if (propertyName == "HeatConvergenceTolerance")
            {
                // The negated greater-than test rejects 0, negative values and NaN alike, because
                // NaN > 0.0 is false. For example, 0.5 passes and 0.0 fails.
                if (!(heatConvergenceTolerance > 0.0))
                    return false;
            }
            else if (propertyName == "TemperatureConvergenceTolerance")
            {
                // Uses the same strictly-positive rule as the heat tolerance, so NaN is rejected
                // too.
                if (!(temperatureConvergenceTolerance > 0.0))
                    return false;
            }

            // Names without a check, and unknown names, count as valid.
            return true;
        }

        /// <summary>
        /// Gets the types of the given property and returns it
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public override PropertyItemStyles GetType(string propertyName)
        {
            // The three time-step quantities are read-only only under program-controlled stepping,
            // which is the one case where AllowDisplay shows them without user control. With On or
            // Off, the None style is returned.
            if (propertyName == "InitialTimeStep" || propertyName == "MinimumTimeStep" ||
                    propertyName == "MaximumTimeStep")
            {
                if (autoTimeStepping != ProgramControlType.ProgramControlled)
                    return PropertyItemStyles.None;
                else
                    return PropertyItemStyles.STYLE_NORMAL | PropertyItemStyles.STYLE_READONLY;
            }
            
            // The current step number and the step end time always carry the normal read-only
            // style, whatever the other settings are.
            if (propertyName == "CurrentStepNumber" || propertyName == "StepEndTime")
            {
                return PropertyItemStyles.STYLE_NORMAL | PropertyItemStyles.STYLE_READONLY;
            }
            
            // These properties choose from the fixed lists that GetPredefinedStrings supplies, so
            // they get the mandatory list style.
            if (propertyName == "SolverTypeSetting" || propertyName == "CalculateResultsAt" ||
                propertyName == "DeleteUnneededFiles" || propertyName == "NonlinearSolution" ||
                propertyName == "FutureAnalysis" || propertyName == "LineSearch" ||
                propertyName == "HeatConvergence" || propertyName == "TemperatureConvergence" ||
                propertyName == "TimeIntegration" || propertyName == "NonlinearFormulation" ||
                propertyName == "AutoTimeStepping" || propertyName == "DefinedBy")
            {
                return PropertyItemStyles.LISTSTANDARD_MANDATORY;
            }
            
            // This bool is also picked from a Yes/No list, so it gets the same list style.
            if (propertyName == "CalculateThermalFlux")
            {
                return PropertyItemStyles.LISTSTANDARD_MANDATORY;
            }
            
            // The working directory path gets no style flags.
            if (propertyName == "SolverFilesDirectory")
                return PropertyItemStyles.None;
            
            // The database-save choice depends on FutureAnalysis. For example, SaveRestartFiles
            // gives None, while SaveNone gives the mandatory list style.
            if (propertyName == "SaveMelmedexDb")
            {
                if (futureAnalysis != FutureIntent.SaveNone)
                    return PropertyItemStyles.None;
                else
                    return PropertyItemStyles.LISTSTANDARD_MANDATORY;
                
            }

            // Every other name gets a plain edit control, including the numeric fields,
            // NumberOfTimePoints and CarryOverTimeStep.
            return PropertyItemStyles.EDITCONTROL_NORMAL;
        }

        /// <summary>
        /// Gets the display string for the given property name and returns it
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns>string</returns>
        public override string GetDisplayString(string propertyName)
        {
            // Reads the value by name through the base GetProperty. Its runtime type drives the
            // enum branches below, while most other branches test the name.
            object propertyValue = GetProperty(propertyName);
            Type entryType = propertyValue.GetType();
            // Time quantities are formatted by the base FormatDisplayString rather than shown as
            // raw numbers.
            if (propertyName == "StepEndTime" || propertyName == "InitialTimeStep" ||
                propertyName == "MinimumTimeStep" || propertyName == "MaximumTimeStep" ||
                propertyName == "TimeStep")
            {
                return FormatDisplayString((Quantity) propertyValue);
            }

            if (propertyName == "ReformulationTolerance" || propertyName == "HeatConvergenceTolerance"
                || propertyName == "TemperatureConvergenceTolerance")
            {
                // Tolerances are shown as a percentage of the stored number using the current
                // culture. For example, 0.5 becomes "0.5%", and 5.0 becomes "5%".
                return string.Format("{0}%", (double) propertyValue);
            }

            // NonlinearFormulation is matched by name before the type tests. A value outside the
            // three shown here drops to base.GetDisplayString.
            if (propertyName == "NonlinearFormulation")
            {
                if (nonlinearFormulation == NonlinearFormulationType.ProgramControlled)
                    return MELMEDEXSolverProxyStrings.ID_ProgramControlled;
                
                if (nonlinearFormulation == NonlinearFormulationType.Full)
                    return MELMEDEXSolverProxyStrings.ID_Full;
                
                if (nonlinearFormulation == NonlinearFormulationType.Quasi)
                    return MELMEDEXSolverProxyStrings.ID_Quasi;
            }
            else if (entryType == typeof (ProgramControlType))
            {
                // Every ProgramControlType property shares this mapping: AutoTimeStepping,
                // LineSearch, HeatConvergence and TemperatureConvergence.
                if ((ProgramControlType) propertyValue == ProgramControlType.ProgramControlled)
                    return MELMEDEXSolverProxyStrings.ID_ProgramControlled;
                
                if ((ProgramControlType) propertyValue == ProgramControlType.On)
                    return MELMEDEXSolverProxyStrings.ID_On;
                
                if ((ProgramControlType) propertyValue == ProgramControlType.Off)
                    return MELMEDEXSolverProxyStrings.ID_Off;
            }
            else if (entryType == typeof (OffOn))
            {
                // OffOn values, such as TimeIntegration and CarryOverTimeStep, map to the same On
                // and Off strings used above.
                if ((OffOn) propertyValue == OffOn.On)
                    return MELMEDEXSolverProxyStrings.ID_On;
                if ((OffOn) propertyValue == OffOn.Off)
                    return MELMEDEXSolverProxyStrings.ID_Off;
            }
            else if (propertyName == "SolverTypeSetting")
            {
                // The SolverTypeSetting name is backed by the solverType field, which is read
                // directly here.
                if (solverType == SolverType.ProgramControlled)
                    return MELMEDEXSolverProxyStrings.ID_ProgramControlled;
                if (solverType == SolverType.Direct)
                    return MELMEDEXSolverProxyStrings.ID_Direct;
                if (solverType == SolverType.Iterative)
                    return MELMEDEXSolverProxyStrings.ID_Iterative;
            }
            else if (propertyName == "FutureAnalysis")
            {
                // Only the two intents listed in GetPredefinedStrings get a string here. Any other
                // value falls back to the base display.
                if (futureAnalysis == FutureIntent.SaveNone)
                    return MELMEDEXSolverProxyStrings.ID_None;
                
                if (futureAnalysis == FutureIntent.SaveRestartFiles)
                    return MELMEDEXSolverProxyStrings.ID_RestartFiles;
            }
            else if (propertyName == "SaveMelmedexDb" || propertyName == "DeleteUnneededFiles"
                || propertyName == "NonlinearSolution" || propertyName == "CalculateThermalFlux")
            {
                // The four bool properties are shown as Yes or No rather than True or False.
                if ((bool) propertyValue)
                    return MELMEDEXSolverProxyStrings.ID_Yes;
                
                if (!((bool) propertyValue))
                    return MELMEDEXSolverProxyStrings.ID_No;
            }
            else if (propertyName == "DefinedBy")
            {
                // Both DefinedBy choices get localized text. A value outside them falls to the
                // base display.
                if (definedBy == AutoTimeSteppingDefinedBy.Substeps)
                    return MELMEDEXSolverProxyStrings.ID_Substeps;
                
                if (definedBy == AutoTimeSteppingDefinedBy.Time)
                    return MELMEDEXSolverProxyStrings.ID_Time;
            }
            else if (propertyName == "HeatConvergenceValue" || propertyName == "TemperatureConvergenceValue")
            {
                // A convergence value of 0.0 is shown as calculated. A nonzero value, for example
                // 3.0, gets no string here and is formatted by the base class.
                if ((double) propertyValue == 0.0)
                    return MELMEDEXSolverProxyStrings.ID_MELMEDEXCalculated;
            }
            else if (propertyName == "CalculateResultsAt")
            {
                // Each of the three result time-point modes maps to its own localized string.
                if (calculateResultsAt == ResultCalculationTimePoints.AllTimePoints)
                    return MELMEDEXSolverProxyStrings.ID_AllTimePoints;
                if (calculateResultsAt == ResultCalculationTimePoints.LastTimePoint)
                    return MELMEDEXSolverProxyStrings.ID_LastTimePoint;
                if (calculateResultsAt == ResultCalculationTimePoints.EquallySpacedTimePoints)
                    return MELMEDEXSolverProxyStrings.ID_EquallySpacedTimePoints;
            }
            // Everything not matched above, including counts, the directory string and unmatched
            // enum values, uses the base formatting.
            return base.GetDisplayString(propertyName);
        }

        /// <summary>
        /// Retarieves the predefined strings for a specific property along
        /// with their equivalent enum values
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="strings"></param>
        /// <param name="values"></param>
        /// <returns></returns>
        public override void GetPredefinedStrings(string propertyName, out string[] strings, out uint[] values)
        {
            // The two output arrays are index-aligned, so strings[i] labels values[i]. Both stay
            // null for properties with no fixed choices, such as numbers, quantities and the
            // directory.
            object propertyValue = GetProperty(propertyName);
            Type entryType = propertyValue.GetType();
            strings = null;
            values = null;
            // The type test comes first, so every ProgramControlType property gets the same three
            // choices in this order.
            if (entryType == typeof (ProgramControlType))
            {
                strings = new[]
                {
                    MELMEDEXSolverProxyStrings.ID_ProgramControlled, MELMEDEXSolverProxyStrings.ID_On,
                    MELMEDEXSolverProxyStrings.ID_Off
                };
                values = new uint[] {(uint) ProgramControlType.ProgramControlled, (uint) ProgramControlType.On,
                    (uint) ProgramControlType.Off};
            }
            else if (propertyName == "FutureAnalysis")
            {
                // Only the two intents that GetDisplayString names are offered.
                strings = new[]
                {
                    MELMEDEXSolverProxyStrings.ID_None, MELMEDEXSolverProxyStrings.ID_RestartFiles
                };
                values = new uint[] {(uint) FutureIntent.SaveNone, (uint) FutureIntent.SaveRestartFiles};
            }
            else if (propertyName == "DefinedBy")
            {
                // Time is listed before Substeps, the opposite of the declaration order of the
                // fields. Callers must use values[], not list position, to recover the enum.
                strings = new[]
                {
                    MELMEDEXSolverProxyStrings.ID_Time, MELMEDEXSolverProxyStrings.ID_Substeps
                };
                values = new uint[]
                {(uint) AutoTimeSteppingDefinedBy.Time, (uint) AutoTimeSteppingDefinedBy.Substeps};
            }
            else if (propertyName == "SolverTypeSetting")
            {
                // Solver choices use the same three labels that GetDisplayString returns for
                // SolverTypeSetting.
                strings = new[]
                {
                    MELMEDEXSolverProxyStrings.ID_ProgramControlled, MELMEDEXSolverProxyStrings.ID_Direct,
                    MELMEDEXSolverProxyStrings.ID_Iterative
                };
                values = new uint[] {(uint) SolverType.ProgramControlled, (uint) SolverType.Direct,
                    (uint) SolverType.Iterative};
            }
            else if (propertyName == "CalculateResultsAt")
            {
                // These are the three output modes. Only EquallySpacedTimePoints makes
                // NumberOfTimePoints visible.
                strings = new[]
                {
                    MELMEDEXSolverProxyStrings.ID_AllTimePoints, MELMEDEXSolverProxyStrings.ID_LastTimePoint,
                    MELMEDEXSolverProxyStrings.ID_EquallySpacedTimePoints
                };
                values = new uint[]
                {(uint) ResultCalculationTimePoints.AllTimePoints,
                    (uint) ResultCalculationTimePoints.LastTimePoint,
                    (uint) ResultCalculationTimePoints.EquallySpacedTimePoints};
            }
            else if (propertyName == "SaveMelmedexDb" || propertyName == "DeleteUnneededFiles"
                || propertyName == "NonlinearSolution" || propertyName == "CalculateThermalFlux")
                {
                strings = new[]
                {
                    MELMEDEXSolverProxyStrings.ID_No, MELMEDEXSolverProxyStrings.ID_Yes
                };
                // A bool is coded as 0 for No and 1 for Yes, matching the order of the strings.
                values = new uint[] {0, 1};
            }
            else if (propertyName == "NonlinearFormulation")
            {
                // Full is listed first here. As with DefinedBy, values[] carries the real enum
                // codes.
                strings = new[]
                {
                    MELMEDEXSolverProxyStrings.ID_Full, MELMEDEXSolverProxyStrings.ID_ProgramControlled,
                    MELMEDEXSolverProxyStrings.ID_Quasi
                };
                values = new uint[] {(uint) NonlinearFormulationType.Full,
                    (uint) NonlinearFormulationType.ProgramControlled, (uint) NonlinearFormulationType.Quasi};
            }
            else if (propertyName == "TimeIntegration")
            {
                // TimeIntegration is matched by name. CarryOverTimeStep, also an OffOn, matches no
                // branch and gets null arrays.
                strings = new[]
                {
                    MELMEDEXSolverProxyStrings.ID_Off, MELMEDEXSolverProxyStrings.ID_On
                };
                values = new uint[] {(uint) OffOn.Off, (uint) OffOn.On};
            }
        }

        /// <summary>
        /// Gets the localized string.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        public override string GetLocalizedString(string id)
        {
            // Looks up the id in the proxy's resource table for the current UI culture.
            // ResourceManager.GetString returns null when the id is not found.
            return MELMEDEXSolverProxyStrings.ResourceManager.GetString(id);
        }

        /// <summary>
        /// The Initial Number of Steps
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_NumberOfSteps", Group = "ID_StepControls")]
        public int NumberOfSteps
        {
            get { return numberOfSteps; }
            // Every setter stores through SetPropertyAndFireEvent with a lambda naming the
            // property. The same pattern is used for all properties below.
            set { SetPropertyAndFireEvent(ref numberOfSteps, value, () => NumberOfSteps); }
        }
        /// <summary>
        /// Number of steps
        /// </summary>
        private int numberOfSteps;

        /// <summary>
        /// The Current Step Number
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_CurrentStepNumber", Group = "ID_StepControls")]
        public int CurrentStepNumber
        {
            get { return currentStepNumber; }
            // AllowDisplay compares this with 1 to decide whether carry-over applies. Above 1,
            // CarryOverTimeStep can appear and can then hide the initial step inputs.
            set { SetPropertyAndFireEvent(ref currentStepNumber, value, () => CurrentStepNumber); }
        }
        /// <summary>
        /// The current step number
        /// </summary>
        private int currentStepNumber;

        /// <summary>
        /// The Step End Time
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_StepEndTime", Group = "ID_StepControls")]
        public Quantity StepEndTime
        {
            get { return stepEndTime; }
            set { SetPropertyAndFireEvent(ref stepEndTime, value, () => StepEndTime); }
        }
        /// <summary>
        /// This is the time at which the step ends, built with the "Time" kind. IsValid rejects a
        /// Value of exactly 0.0.
        /// </summary>
        private Quantity stepEndTime;

        /// <summary>
        /// Auto Time Stepping
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_AutoTimeStepping", Group = "ID_StepControls")]
        public ProgramControlType AutoTimeStepping
        {
            get { return autoTimeStepping; }
            // Changing this switch changes the visibility of DefinedBy, every substep and
            // time-step input, and CarryOverTimeStep. It also changes the read-only style of the
            // three time-step quantities.
            set { SetPropertyAndFireEvent(ref autoTimeStepping, value, () => AutoTimeStepping); }
        }
        /// <summary>
        /// Holds one of ProgramControlled, On or Off. Each of these selects a different set of
        /// visible step controls in AllowDisplay.
        /// </summary>
        private ProgramControlType autoTimeStepping;

        /// <summary>
        /// Defines by
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_DefineBy", Group = "ID_StepControls")]
        public AutoTimeSteppingDefinedBy DefinedBy
        {
            get { return definedBy; }
            // Chooses between the substep-count inputs and the time-value inputs once auto
            // stepping is On or Off.
            set { SetPropertyAndFireEvent(ref definedBy, value, () => DefinedBy); }
        }
        private AutoTimeSteppingDefinedBy definedBy;

        /// <summary>
        /// Carry Over Time Step
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_CarryOverTimeStep", Group = "ID_StepControls")]
        public OffOn CarryOverTimeStep
        {
            get { return carryOverTimeStep; }
            set { SetPropertyAndFireEvent(ref carryOverTimeStep, value, () => CarryOverTimeStep); }
        }
        /// <summary>
        /// Only consulted when CurrentStepNumber is above 1. When On, it hides InitialSubsteps or
        /// InitialTimeStep.
        /// </summary>
        private OffOn carryOverTimeStep;

        /// <summary>
        /// Initial Substeps
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_InitialSubsteps", Group = "ID_StepControls")]
        public int InitialSubsteps
        {
            get { return initialSubsteps; }
            set { SetPropertyAndFireEvent(ref initialSubsteps, value, () => InitialSubsteps); }
        }
        /// <summary>
        /// This is shown only with auto stepping On by substeps and is never range-checked by
        /// IsValid.
        /// </summary>
        private int initialSubsteps;

        /// <summary>
        /// Minimum Substeps
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_MinimumSubsteps", Group = "ID_StepControls")]
        public int MinimumSubsteps
        {
            get { return minimumSubsteps; }
            set { SetPropertyAndFireEvent(ref minimumSubsteps, value, () => MinimumSubsteps); }
        }
        private int minimumSubsteps;

        /// <summary>
        /// Maximum Substeps
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_MaximumSubsteps", Group = "ID_StepControls")]
        public int MaximumSubsteps
        {
            get { return maximumSubsteps; }
            set { SetPropertyAndFireEvent(ref maximumSubsteps, value, () => MaximumSubsteps); }
        }
        private int maximumSubsteps;

        /// <summary>
        /// Initial Time Step
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_InitialTimeStep", Group = "ID_StepControls")]
        public Quantity InitialTimeStep
        {
            get { return initialTimeStep; }
            set { SetPropertyAndFireEvent(ref initialTimeStep, value, () => InitialTimeStep); }
        }
        private Quantity initialTimeStep;

        /// <summary>
        /// Minimum Time Step
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_MinimumTimeStep", Group = "ID_StepControls")]
        public Quantity MinimumTimeStep
        {
            get { return minimumTimeStep; }
            set { SetPropertyAndFireEvent(ref minimumTimeStep, value, () => MinimumTimeStep); }
        }
        private Quantity minimumTimeStep;

        /// <summary>
        /// Maximum Time Step
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_MaximumTimeStep", Group = "ID_StepControls")]
        public Quantity MaximumTimeStep
        {
            get { return maximumTimeStep; }
            set { SetPropertyAndFireEvent(ref maximumTimeStep, value, () => MaximumTimeStep); }
        }
        private Quantity maximumTimeStep;

        /// <summary>
        /// Number of Substeps
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_NumberOfSubsteps", Group = "ID_StepControls")]
        public int NumberOfSubSteps
        {
            get { return numberOfSubSteps; }
            set { SetPropertyAndFireEvent(ref numberOfSubSteps, value, () => NumberOfSubSteps); }
        }
        /// <summary>
        /// This is the fixed substep count used when auto stepping is Off. IsValid rejects 0.
        /// </summary>
        private int numberOfSubSteps;

        /// <summary>
        /// Time Step
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_TimeStep", Group = "ID_StepControls")]
        public Quantity TimeStep
        {
            get { return timeStep; }
            set { SetPropertyAndFireEvent(ref timeStep, value, () => TimeStep); }
        }
        /// <summary>
        /// This is the fixed time step used when auto stepping is Off and defined by time. It
        /// defaults to 0.25.
        /// </summary>
        private Quantity timeStep;

        /// <summary>
        /// Time Integration
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_TimeIntegration", Group = "ID_StepControls")]
        public OffOn TimeIntegration
        {
            get { return timeIntegration; }
            set { SetPropertyAndFireEvent(ref timeIntegration, value, () => TimeIntegration); }
        }
        private OffOn timeIntegration;

        /// <summary>
        /// The solver type
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_SolverType", Group = "ID_SolverControls")]
        public SolverType SolverTypeSetting
        {
            get { return solverType; }
            set { SetPropertyAndFireEvent(ref solverType, value, () => SolverTypeSetting); }
        }
        /// <summary>
        /// Internal field for SolverTypeSetting Property
        /// </summary>
        private SolverType solverType;

        /// <summary>
        /// Heat Convergence
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_HeatConvergence", Group = "ID_NonlinearControls")]
        public ProgramControlType HeatConvergence
        {
            get { return heatConvergence; }
            // Setting this to On reveals the heat value and tolerance inputs. The minimum
            // reference also appears if the value is 0.0.
            set { SetPropertyAndFireEvent(ref heatConvergence, value, () => HeatConvergence); }
        }
        /// <summary>
        /// Heat convergence
        /// </summary>
        private ProgramControlType heatConvergence;

        /// <summary>
        /// Heat Convergence Value
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_Value", Group = "ID_NonlinearControls")]
        public double HeatConvergenceValue
        {
            get { return heatConvergenceValue; }
            // A value of 0.0 is displayed as calculated and unlocks the minimum reference input.
            set { SetPropertyAndFireEvent(ref heatConvergenceValue, value, () => HeatConvergenceValue); }
        }
        /// <summary>
        /// Heat convergence value
        /// </summary>
        private double heatConvergenceValue;

        /// <summary>
        /// Heat Convergence Tolerance
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_Tolerance", Group = "ID_NonlinearControls")]
        public double HeatConvergenceTolerance
        {
            get { return heatConvergenceTolerance; }
            set { SetPropertyAndFireEvent(ref heatConvergenceTolerance, value, () => HeatConvergenceTolerance); }
        }
        /// <summary>
        /// Heat convergence tolerance
        /// </summary>
        private double heatConvergenceTolerance;

        /// <summary>
        /// Heat Convergence minimmum reference
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_MinimumReference", Group = "ID_NonlinearControls")]
        public double HeatConvergenceMinimumReference
        {
            get { return heatConvergenceMinimumReference; }
            set
            {
                SetPropertyAndFireEvent(ref heatConvergenceMinimumReference, value,
                    () => HeatConvergenceMinimumReference);
            }
        }
        /// <summary>
        /// Heat convergence minimum reference
        /// </summary>
        private double heatConvergenceMinimumReference;

        /// <summary>
        /// Temperature Convergence
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_TemperatureConvergence", Group = "ID_NonlinearControls")]
        public ProgramControlType TemperatureConvergence
        {
            get { return temperatureConvergence; }
            // This plays the same controlling role for the temperature inputs that HeatConvergence
            // plays for the heat inputs.
            set { SetPropertyAndFireEvent(ref temperatureConvergence, value, () => TemperatureConvergence); }
        }
        /// <summary>
        /// Temperature convergence
        /// </summary>
        private ProgramControlType temperatureConvergence;

        /// <summary>
        /// Temperature Convergence Value
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_Value", Group = "ID_NonlinearControls")]
        public double TemperatureConvergenceValue
        {
            get { return temperatureConvergenceValue; }
            set { SetPropertyAndFireEvent(ref temperatureConvergenceValue, value, () => TemperatureConvergenceValue); }
        }
        /// <summary>
        /// Temperature convergence value
        /// </summary>
        private double temperatureConvergenceValue;

        /// <summary>
        /// Temperature Convergence Tolerance
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_Tolerance", Group = "ID_NonlinearControls")]
        public double TemperatureConvergenceTolerance
        {
            get { return temperatureConvergenceTolerance; }
            set
            {
                SetPropertyAndFireEvent(ref temperatureConvergenceTolerance, value,
                    () => TemperatureConvergenceTolerance);
            }
        }
        /// <summary>
        /// Temperature convergence tolerance
        /// </summary>
        private double temperatureConvergenceTolerance;

        /// <summary>
        /// Temperature Convergence minimmum reference
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_MinimumReference", Group = "ID_NonlinearControls")]
        public double TemperatureConvergenceMinimumReference
        {
            get { return temperatureConvergenceMinimumReference; }
            set
            {
                SetPropertyAndFireEvent(ref temperatureConvergenceMinimumReference, value,
                    () => TemperatureConvergenceMinimumReference);
            }
        }
        /// <summary>
        /// Temperature convergence minimum reference
        /// </summary>
        private double temperatureConvergenceMinimumReference;

        /// <summary>
        /// Line search
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_LineSearch", Group = "ID_NonlinearControls")]
        public ProgramControlType LineSearch
        {
            get { return lineSearch; }
            set { SetPropertyAndFireEvent(ref lineSearch, value, () => LineSearch); }
        }
        /// <summary>
        /// Line Search
        /// </summary>
        private ProgramControlType lineSearch;

        /// <summary>
        /// Nonlinear formulation
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_NonlinearFormulation", Group = "ID_NonlinearControls")]
        public NonlinearFormulationType NonlinearFormulation
        {
            get { return nonlinearFormulation; }
            // Choosing Quasi reveals ReformulationTolerance. The other two choices hide it.
            set { SetPropertyAndFireEvent(ref nonlinearFormulation, value, () => NonlinearFormulation); }
        }
        /// <summary>
        /// Nonlinear Formulation
        /// </summary>
        private NonlinearFormulationType nonlinearFormulation;

        /// <summary>
        /// Reformulation of tolerance
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_ReformulationTolerance", Group = "ID_NonlinearControls")]
        public double ReformulationTolerance
        {
            get { return reformulationTolerance; }
            set { SetPropertyAndFireEvent(ref reformulationTolerance, value, () => ReformulationTolerance); }
        }
        /// <summary>
        /// Reformulation Tolerance
        /// </summary>
        private double reformulationTolerance;

        /// <summary>
        /// Calculate Thermal flux
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_CalculateThermalFlux", Group = "ID_OutputControls")]
        public bool CalculateThermalFlux
        {
            get { return calculateThermalFlux; }
            set { SetPropertyAndFireEvent(ref calculateThermalFlux, value, () => CalculateThermalFlux); }
        }
        private bool calculateThermalFlux;

        /// <summary>
        /// Calculate Result at
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_CalculateResultsAt", Group = "ID_OutputControls")]
        public ResultCalculationTimePoints CalculateResultsAt
        {
            get { return calculateResultsAt; }
            // EquallySpacedTimePoints is the only choice that reveals NumberOfTimePoints.
            set { SetPropertyAndFireEvent(ref calculateResultsAt, value, () => CalculateResultsAt); }
        }
        private ResultCalculationTimePoints calculateResultsAt;

        /// <summary>
        /// Number of Time Points
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_NumberOfTimePoints", Group = "ID_OutputControls")]
        public int NumberOfTimePoints
        {
            get { return numberOfTimePoints; }
            set { SetPropertyAndFireEvent(ref numberOfTimePoints, value, () => NumberOfTimePoints); }
        }
        /// <summary>
        /// This is the number of equally spaced output points. It defaults to 1, and IsValid
        /// requires it to be above 0.
        /// </summary>
        private int numberOfTimePoints;
        /// <summary>
        /// Internal field for SolverFilesDirectory
        /// </summary>
        private string solverFilesDirectory;

        /// <summary>
        /// Holds the name of the working directory
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_SolverFilesDirectory", Group = "ID_AnalysisDataManagement")
        ]
        public string SolverFilesDirectory
        {
            get { return solverFilesDirectory; }
            set { SetPropertyAndFireEvent(ref solverFilesDirectory, value, () => SolverFilesDirectory); }
        }

        /// <summary>
        /// This field tells MELMEDEX if the user intends to do future work using this same analysis database
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_FutureAnalysis", Group = "ID_AnalysisDataManagement")
        ]
        public FutureIntent FutureAnalysis
        {
            get { return futureAnalysis; }
            // Changing this changes the GetType style of SaveMelmedexDb: SaveNone gives the
            // mandatory list style, and any other value gives None.
            set { SetPropertyAndFireEvent(ref futureAnalysis, value, () => FutureAnalysis); }
        }
        /// <summary>
        /// Internal field for FutureAnalysis
        /// </summary>
        private FutureIntent futureAnalysis;

        /// <summary>
        /// Whether to save the MELMEDEX model database
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_SaveANSYSdb", Group = "ID_AnalysisDataManagement")]
        public bool SaveMelmedexDb
        {
            get { return saveMelmedexDb; }
            set { SetPropertyAndFireEvent(ref saveMelmedexDb, value, () => SaveMelmedexDb); }
        }
        /// <summary>
        /// This fieldtells the solver whether to save the MELMEDEX model database (non solution data).
        /// </summary>
        private bool saveMelmedexDb;

        /// <summary>
        /// Whether to delete unneeded files
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_DeleteUnneededFiles", Group = "ID_AnalysisDataManagement")]
        public bool DeleteUnneededFiles
        {
            get { return deleteUnneededFiles; }
            set { SetPropertyAndFireEvent(ref deleteUnneededFiles, value, () => DeleteUnneededFiles); }
        }
        /// <summary>
        /// Internal field for DeleteUnneededFiles
        /// </summary>
        private bool deleteUnneededFiles;

        /// <summary>
        /// Nonlinear solution
        /// </summary>
        [Spec(Exposure = ExposureLevel.None, Label = "ID_NonlinearSolution", Group = "ID_AnalysisDataManagement")]
        public bool NonlinearSolution
        {
            get { return nonlinearSolution; }
            set { SetPropertyAndFireEvent(ref nonlinearSolution, value, () => NonlinearSolution); }
        }
        /// <summary>
        /// Internal field for NonlinearSolution
        /// </summary>
        private bool nonlinearSolution;
    }
}
