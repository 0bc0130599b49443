/*
 * Holds the user-editable settings for a static thermal solve and tells a property grid how to
 * present each one. The constructor sets the defaults, and each typed property writes its field
 * through SetPropertyAndFireEvent. The string-keyed overrides AllowDisplay, AllowEdit, IsValid,
 * GetType, GetDisplayString and GetPredefinedStrings switch on a property name and read the same
 * private fields. So whether a setting is visible, and how it is styled, can depend on the current
 * values of others, such as autoTimeStepping, definedBy, currentStepNumber and the two convergence
 * modes. Names are matched as exact string literals, so renaming a property means updating every
 * method that lists it.
 */
using System;
using System.Xml.Serialization;
using Melmedex.SolverManager.ServerLib;
using Melmedex.SolverManager.Proxies.MELMEDEX.Localization;
using Melmedex.Core.DataModel.DataObjects;
using Melmedex.Core.DataSpecs;
using Melmedex.Utility.CustomAttributes;

namespace Melmedex.SolverManager.Proxies.MELMEDEX
{
	/// <summary>
	/// Marked serializable and exposed as a public data entity; it derives from SolverSettings,
	/// whose virtual members it overrides below, and declares ISupportsTimeSteps.
	/// </summary>
	[Serializable, Melmedex.Core.DataModel.DataEntity(Exposure = Melmedex.Core.DataSpecs.ExposureLevel.Public)]
	public class MELMEDEXStaticThermalSettings
		: SolverSettings, ISupportsTimeSteps
	{
		/// <summary>
		/// Total step count and the active step; IsValid requires both to be at least 1, and a
		/// currentStepNumber above 1 is what lets CarryOverTimeStep appear and can hide the initial
		/// substep or initial time step fields.
		/// </summary>
		int numberOfSteps;
		int currentStepNumber;
		double stepEndTime;
		/// <summary>
		/// Three-way mode (ProgramControlled, On, Off) that decides which substep and time step
		/// fields AllowDisplay shows and whether GetType marks the time step fields read-only.
		/// </summary>
		ProgramControlType autoTimeStepping;
		OffOn carryOverTimeStep;
		int initialSubsteps;
		int minimumSubsteps;
		int maximumSubsteps;
		double initialTimeStep;
		double minimumTimeStep;
		double maximumTimeStep;
		/// <summary>
		/// Picks whether stepping is described by substep counts or by time values; AllowDisplay
		/// pairs it with autoTimeStepping to choose exactly one group of stepping fields.
		/// </summary>
		AutoTimeSteppingDefinedBy definedBy;
		int numberOfSubSteps;
		double timeStep;
		SolverType solverType;
		double fluxConvergence;
		double solverTolerance;
		double overRelaxation;
		int maximumIteration;
		int hemicubeResolution;
		ProgramControlType lineSearch;
		/// <summary>
		/// Convergence modes; only the On value makes the matching value and tolerance fields
		/// visible.
		/// </summary>
		ProgramControlType3 heatConvergence;
		ProgramControlType3 temperatureConvergence;
		/// <summary>
		/// A value of 0 is shown as the solver-calculated label by GetDisplayString and, when the
		/// matching mode is On, also makes the minimum reference field visible.
		/// </summary>
		double heatConvergenceValue;
		double heatConvergenceTolerance;
		double heatConvergenceMinimumReference;
		double temperatureConvergenceValue;
		double temperatureConvergenceTolerance;
		double temperatureConvergenceMinimumReference;
		bool calculateThermalFlux;
		/// <summary>
		/// Only EquallySpacedTimePoints makes numberOfTimePoints visible.
		/// </summary>
		ResultCalculationTimePoints calculateResultsAt;
		int numberOfTimePoints;
		string solverFilesDirectory;
		/// <summary>
		/// Drives the style GetType gives SaveMelmedexDb.
		/// </summary>
		FutureIntent futureAnalysis;
		bool saveMelmedexDb;
		bool deleteUnneededFiles;
		bool nonlinearSolution;

		/// <summary>
		/// Starts with automatic stepping ProgramControlled, so for a new object AllowDisplay hides
		/// DefinedBy and every substep and time step field, and GetType marks the initial, minimum
		/// and maximum time steps read-only.
		/// </summary>
		public MELMEDEXStaticThermalSettings()
		{
			numberOfSteps = 1;
			currentStepNumber = 1;
			stepEndTime = 1.0;
			autoTimeStepping = ProgramControlType.ProgramControlled;
            definedBy = AutoTimeSteppingDefinedBy.Substeps;
			carryOverTimeStep = OffOn.Off;
			initialSubsteps = 1;
			minimumSubsteps = 1;
			maximumSubsteps = 10;
			initialTimeStep = 1.0;
			minimumTimeStep = 1.0;
			maximumTimeStep = 1.0;
			numberOfSubSteps = 1;
			timeStep = 0.25;
			solverType = SolverType.ProgramControlled;
			fluxConvergence = 0.0001;
			maximumIteration = 1000;
			solverTolerance = 0.1;
			overRelaxation = 0.1;
			hemicubeResolution = 10;
			heatConvergence = ProgramControlType3.ProgramControlled;
			// Both convergence values start at 0, so once a mode is switched On its minimum
			// reference field is visible until a nonzero value is entered.
			heatConvergenceValue = 0;
			heatConvergenceTolerance = 0.5;
			heatConvergenceMinimumReference = 0.000001;
			temperatureConvergence = ProgramControlType3.ProgramControlled;
			temperatureConvergenceValue = 0;
			temperatureConvergenceTolerance = 0.5;
			temperatureConvergenceMinimumReference = 0.000000;
			lineSearch = ProgramControlType.ProgramControlled;
			calculateThermalFlux = true;
			calculateResultsAt = Melmedex.SolverManager.Proxies.MELMEDEX.ResultCalculationTimePoints.AllTimePoints;
			numberOfTimePoints = 1;
			// Resolved once, when the object is built, to the current user's temporary folder as
			// returned by Path.GetTempPath.
			solverFilesDirectory = System.IO.Path.GetTempPath();
			futureAnalysis = FutureIntent.SaveNone;
			saveMelmedexDb = true;
			deleteUnneededFiles = true;
			nonlinearSolution = false;
        }

        /// <summary>
        /// Answers whether a named property should be shown, using the current field values; names
        /// fall into always-shown, conditional and unknown groups, and everything unmatched ends at
        /// the final return false.
        /// </summary>
        public override bool AllowDisplay(string propertyName)
		{
			// This group is shown regardless of any other field.
			if ((propertyName == "NumberOfSteps")
				|| (propertyName == "CurrentStepNumber")
				|| (propertyName == "StepEndTime")
				|| (propertyName == "SolverTypeSetting")
				|| (propertyName == "AutoTimeStepping")
				|| (propertyName == "FutureAnalysis")
				|| (propertyName == "SolverFilesDirectory")
				|| (propertyName == "SaveMelmedexDb")
				|| (propertyName == "DeleteUnneededFiles")
				|| (propertyName == "NonlinearSolution")
				|| (propertyName == "CalculateResultsAt")
				|| (propertyName == "LineSearch")
				|| (propertyName == "TemperatureConvergence")
				|| (propertyName == "HeatConvergence")
				|| (propertyName == "CalculateThermalFlux")
				|| (propertyName == "FluxConvergence")
				|| (propertyName == "SolverTolerance")
				|| (propertyName == "OverRelaxation")
				|| (propertyName == "MaximumIteration")
				|| (propertyName == "HemicubeResolution"))
			{
				return true;
			}
			else if ((propertyName == "HeatConvergenceTolerance") || (propertyName == "HeatConvergenceValue"))
			{
				// ProgramControlled and Remove both hide the value and tolerance; only On shows
				// them.
				if (heatConvergence == ProgramControlType3.On)
				{
					return true;
				}

				return false;
			}
			else if (propertyName == "HeatConvergenceMinimumReference")
			{
				// Needs both conditions: mode On and value left at 0. Example: HeatConvergence On
				// with value 0 shows it, while setting the value to 5 hides it again.
				if ((heatConvergence == ProgramControlType3.On) && (heatConvergenceValue == 0))
				{
					return true;
				}

				return false;
			}
			else if ((propertyName == "TemperatureConvergenceTolerance") || (propertyName == "TemperatureConvergenceValue"))
			{
				if (temperatureConvergence == ProgramControlType3.On)
				{
					return true;
				}

				return false;
			}
			else if (propertyName == "TemperatureConvergenceMinimumReference")
			{
				if ((temperatureConvergence == ProgramControlType3.On) && (temperatureConvergenceValue == 0))
				{
					return true;
				}

				return false;
			}
			else if (propertyName == "InitialSubsteps")
			{
				if ((autoTimeStepping == ProgramControlType.On) && (definedBy == AutoTimeSteppingDefinedBy.Substeps))
				{
					// With carry-over on and past the first step, the initial substeps are hidden:
					// currentStepNumber 2 with CarryOverTimeStep On gives false, while step 1
					// gives true whatever the carry-over setting.
					if ((carryOverTimeStep == OffOn.On) && (currentStepNumber > 1))
					{
						return false;
					}

					return true;
				}
			}
			else if ((propertyName == "MinimumSubsteps") || (propertyName == "MaximumSubsteps"))
			{
				if ((autoTimeStepping == ProgramControlType.On) && (definedBy == AutoTimeSteppingDefinedBy.Substeps))
				{
					return true;
				}
			}
			else if (propertyName == "NumberOfSubSteps")
			{
				// A fixed substep count is shown only when automatic stepping is explicitly Off,
				// not when it is ProgramControlled.
				if ((autoTimeStepping == ProgramControlType.Off) && (definedBy == AutoTimeSteppingDefinedBy.Substeps))
				{
					return true;
				}
			}
			else if (propertyName == "DefinedBy")
			{
				// DefinedBy is hidden only under ProgramControlled; On and Off both show it.
				if (autoTimeStepping == ProgramControlType.ProgramControlled)
				{
					return false;
				}

				return true;
			}
			else if (propertyName == "InitialTimeStep")
			{
				if ((autoTimeStepping == ProgramControlType.On) && (definedBy == AutoTimeSteppingDefinedBy.Time))
				{
					// Same carry-over rule as for InitialSubsteps, applied to the time-based
					// initial step.
					if ((carryOverTimeStep == OffOn.On) && (currentStepNumber > 1))
					{
						return false;
					}

					return true;
				}
			}
			else if ((propertyName == "MinimumTimeStep") || (propertyName == "MaximumTimeStep"))
			{
				if ((autoTimeStepping == ProgramControlType.On) && (definedBy == AutoTimeSteppingDefinedBy.Time))
				{
					return true; 
				} 
			}
			else if (propertyName == "CarryOverTimeStep")
			{
				// Carry-over is offered only with stepping On and from the second step onward;
				// DefinedBy plays no part here.
				if ((autoTimeStepping == ProgramControlType.On) && (currentStepNumber > 1))
				{
					return true;
				}
			}
			else if (propertyName == "TimeStep")
			{
				// A fixed time step is the Off counterpart of the automatic time fields, just as
				// NumberOfSubSteps is for substeps.
				if ((autoTimeStepping == ProgramControlType.Off) && (definedBy == AutoTimeSteppingDefinedBy.Time))
				{
					return true;
				}
			}
			else if (propertyName == "NumberOfTimePoints")
			{
				if (calculateResultsAt == ResultCalculationTimePoints.EquallySpacedTimePoints)
				{
					return true;
				}
			}

			// Any name not matched above, including a misspelled one, is hidden.
			return false;			
		}
			
		/// <summary>
		/// The editable set is a fixed list that does not look at field values. Names shown by
		/// AllowDisplay but absent here get false: FutureAnalysis, SolverFilesDirectory and
		/// NonlinearSolution, plus the radiosity group FluxConvergence, SolverTolerance,
		/// OverRelaxation, MaximumIteration and HemicubeResolution.
		/// </summary>
		public override bool AllowEdit(string propertyName)
		{
			if ((propertyName == "NumberOfSteps")
				|| (propertyName == "CurrentStepNumber")
				|| (propertyName == "StepEndTime")
				|| (propertyName == "SolverTypeSetting")
				|| (propertyName == "AutoTimeStepping")
				|| (propertyName == "InitialSubsteps")
				|| (propertyName == "MinimumSubsteps")
				|| (propertyName == "MaximumSubsteps")
				|| (propertyName == "NumberOfSubSteps")
				|| (propertyName == "DefinedBy")
				|| (propertyName == "InitialTimeStep")
				|| (propertyName == "MinimumTimeStep")
				|| (propertyName == "MaximumTimeStep")
				|| (propertyName == "CarryOverTimeStep")
				|| (propertyName == "TimeStep")
				|| (propertyName == "SaveMelmedexDb")
				|| (propertyName == "DeleteUnneededFiles")
				|| (propertyName == "CalculateResultsAt")
				|| (propertyName == "NumberOfTimePoints")
				|| (propertyName == "LineSearch")
				|| (propertyName == "HeatConvergence")
				|| (propertyName == "TemperatureConvergence")
				|| (propertyName == "HeatConvergenceTolerance")
				|| (propertyName == "HeatConvergenceValue")
				|| (propertyName == "HeatConvergenceMinimumReference")
				|| (propertyName == "TemperatureConvergenceTolerance")
				|| (propertyName == "TemperatureConvergenceValue")
				|| (propertyName == "TemperatureConvergenceMinimumReference")
				|| (propertyName == "CalculateThermalFlux"))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Checks one named property against its backing field and returns true for every name
		/// without a rule, so an unknown name reports valid.
		/// </summary>
		public override bool IsValid(string propertyName)
		{
			if (propertyName == "NumberOfSteps")
			{
				// Counts must be at least 1: both zero and negatives fail.
				if (numberOfSteps <= 0)
				{
                    return false;
				}
			}
			else if (propertyName == "CurrentStepNumber")
			{
				if (currentStepNumber <= 0)
				{
					return false;
				}
			}
			else if (propertyName == "NumberOfTimePoints")
			{
				if (numberOfTimePoints <= 0)
				{
					return false;
				}
			}
			else if ((propertyName == "InitialSubsteps") || (propertyName == "MinimumSubsteps"))
			{
			}
			else if (propertyName == "MaximumSubsteps")
			{
				// For this field and for MaximumTimeStep, NumberOfSubSteps, TimeStep and
				// StepEndTime, the only value rejected is an exact zero.
				if (maximumSubsteps == 0)
				{
					return false;
				}
			}
			else if ((propertyName == "InitialTimeStep") || (propertyName == "MinimumTimeStep"))
			{
			}
			else if (propertyName == "MaximumTimeStep")
			{
				if (maximumTimeStep == 0)
				{
					return false;
				}
			}
			else if (propertyName == "NumberOfSubSteps")
			{
				if (numberOfSubSteps == 0)
				{
					return false;
				}
			}
			else if (propertyName == "TimeStep")
			{
				if (timeStep == 0)
				{
					return false;
				}
			}
			else if (propertyName == "StepEndTime")
			{
				if (stepEndTime == 0)
				{
					return false;
				}
			}
			else if (propertyName == "HeatConvergenceTolerance")
			{
				// Tolerances must be strictly positive: 0 or anything below fails.
				if (heatConvergenceTolerance <= 0)
				{
					return false;
				}
			}
			else if (propertyName == "TemperatureConvergenceTolerance")
			{
				if (temperatureConvergenceTolerance <= 0)
				{
					return false;
				}
			}

            return true;
        }   

        /// <summary>
        /// Returns PropertyItemStyles flags for a name; any name not listed falls through to
        /// EDITCONTROL_NORMAL at the end.
        /// </summary>
        public override PropertyItemStyles GetType(string propertyName)
		{
			if ((propertyName == "InitialTimeStep")
				|| (propertyName == "MinimumTimeStep")
				|| (propertyName == "MaximumTimeStep"))
			{
				// The time step values get plain style only when automatic stepping is On or Off;
				// under ProgramControlled the READONLY flag is added.
				if (autoTimeStepping != ProgramControlType.ProgramControlled)
				{
					return (PropertyItemStyles.STYLE_NORMAL);
				}

				return (PropertyItemStyles.STYLE_NORMAL | PropertyItemStyles.STYLE_READONLY);
			}
			else if (propertyName == "CurrentStepNumber"
				|| propertyName == "StepEndTime")
			{
				// Step number and end time always carry READONLY here, even though AllowEdit lists
				// both as editable.
				return (PropertyItemStyles.STYLE_NORMAL | PropertyItemStyles.STYLE_READONLY);
			}
			else if ((propertyName == "AutoTimeStepping")
				|| (propertyName == "SolverTypeSetting")
				|| (propertyName == "LineSearch")
				|| (propertyName == "CalculateResultsAt")
				|| (propertyName == "DeleteUnneededFiles")
				|| (propertyName == "NonlinearSolution")
				|| (propertyName == "FutureAnalysis")
				|| (propertyName == "DefinedBy")
				|| (propertyName == "HeatConvergence")
				|| (propertyName == "TemperatureConvergence"))
			{
				// Enum and boolean choices use the mandatory standard list style, matching the
				// option lists supplied by GetPredefinedStrings.
				return PropertyItemStyles.LISTSTANDARD_MANDATORY;
			}
			else if (propertyName == "SolverFilesDirectory")
			{
				return (PropertyItemStyles.STYLE_NORMAL);
			}
			else if (propertyName == "SaveMelmedexDb")
			{
				// Any FutureAnalysis value other than SaveNone gives plain style; SaveNone gives
				// the list style.
				if (futureAnalysis != FutureIntent.SaveNone)
				{
					return (PropertyItemStyles.STYLE_NORMAL);
				}
				else
				{
					return (PropertyItemStyles.LISTSTANDARD_MANDATORY);
				}
			}
			else if (propertyName == "CalculateThermalFlux")
			{
				return (PropertyItemStyles.LISTSTANDARD_MANDATORY);
			}

			return (PropertyItemStyles.EDITCONTROL_NORMAL);
		}

		/// <summary>
		/// Maps enum and boolean fields to localized labels from MELMEDEXSolverProxyStrings. Any
		/// name, or any value without a branch, falls through to base.GetDisplayString at the end.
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
			else if ((propertyName == "AutoTimeStepping")
				|| (propertyName == "LineSearch"))
			{
				// Reads the value back through GetProperty by name so one branch serves both
				// properties; the cast throws if that property is not a ProgramControlType.
				ProgramControlType type = (ProgramControlType)GetProperty(propertyName);

				if (type == ProgramControlType.ProgramControlled)
				{
					return MELMEDEXSolverProxyStrings.ID_ProgramControlled;
				}
				else if (type == ProgramControlType.On)
				{
					return MELMEDEXSolverProxyStrings.ID_On;
				}
				else if (type == ProgramControlType.Off)
				{
					return MELMEDEXSolverProxyStrings.ID_Off;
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
			else if (propertyName == "CarryOverTimeStep")
			{
				if (carryOverTimeStep == OffOn.On)
				{
					return MELMEDEXSolverProxyStrings.ID_On;
				}
				else if (carryOverTimeStep == OffOn.Off)
				{
					return MELMEDEXSolverProxyStrings.ID_Off;
				}
			}
			else if ((propertyName == "HeatConvergence")
				|| (propertyName == "TemperatureConvergence"))
			{
				// Same pattern for the two three-way convergence modes, which add Remove in place
				// of Off.
				ProgramControlType3 type = (ProgramControlType3)GetProperty(propertyName);

				if (type == ProgramControlType3.ProgramControlled)
				{
					return MELMEDEXSolverProxyStrings.ID_ProgramControlled;
				}
				else if (type == ProgramControlType3.On)
				{
					return MELMEDEXSolverProxyStrings.ID_On;
				}
				else if (type == ProgramControlType3.Remove)
				{
					return MELMEDEXSolverProxyStrings.ID_Remove;
				}
			}
			else if ((propertyName == "HeatConvergenceValue")
				|| (propertyName == "TemperatureConvergenceValue"))
			{
				// Only zero gets the special calculated label; a nonzero value drops to the base
				// formatting.
				double val = (double)GetProperty(propertyName);

				if (val == 0)
				{
					return MELMEDEXSolverProxyStrings.ID_MELMEDEXCalculated;
				}
			}
			else if (propertyName == "FutureAnalysis")
			{
				if (futureAnalysis == FutureIntent.SaveNone)
				{
					return MELMEDEXSolverProxyStrings.ID_SaveNone;
				}
				else if (futureAnalysis == FutureIntent.SaveRestartFiles)
				{
					return MELMEDEXSolverProxyStrings.ID_SaveRestartFiles;
				}
			}
			else if ((propertyName == "SaveMelmedexDb")
				|| (propertyName == "DeleteUnneededFiles")
				|| (propertyName == "NonlinearSolution")
				|| (propertyName == "CalculateThermalFlux"))
			{
				// Unboxes whichever of the four boolean properties was named and turns it into a
				// No or Yes label.
				bool value = (bool)GetProperty(propertyName);

				if (value == false)
				{
					return MELMEDEXSolverProxyStrings.ID_No;
				}
				else if (value == true)
				{
					return MELMEDEXSolverProxyStrings.ID_Yes;
				}
			}
			else if (propertyName == "CalculateResultsAt")
			{
				if (calculateResultsAt ==  ResultCalculationTimePoints.AllTimePoints)
				{
					return MELMEDEXSolverProxyStrings.ID_AllTimePoints;
				}
				else if (calculateResultsAt == ResultCalculationTimePoints.LastTimePoint)
				{
					return MELMEDEXSolverProxyStrings.ID_LastTimePoint;
				}
				else if (calculateResultsAt == ResultCalculationTimePoints.EquallySpacedTimePoints)
				{
					return MELMEDEXSolverProxyStrings.ID_EquallySpacedTimePoints;
				}
			}

			return base.GetDisplayString(propertyName);
		}

		/// <summary>
		/// Supplies option labels and parallel numeric values for list-style properties; strings[i]
		/// pairs with values[i], so reordering one array without the other mismatches labels and
		/// values.
		/// </summary>
		public override void GetPredefinedStrings(string propertyName, out string[] strings, out uint[] values)
		{
			// Both outputs start null and stay null for any name without a list.
			strings = null;
			values = null;

			//mutually exclusive combo
			if (propertyName == "FutureAnalysis")
			{
				strings = new string[] { MELMEDEXSolverProxyStrings.ID_SaveNone, MELMEDEXSolverProxyStrings.ID_SaveRestartFiles };
				values = new uint[2];
				// This list is the only one that takes its values from the enum itself; the others
				// below use literal numbers.
				values[0] = (uint)FutureIntent.SaveNone;
				values[1] = (uint)FutureIntent.SaveRestartFiles;
			}
			else if (propertyName == "AutoTimeStepping")
			{
				strings = new string[] { MELMEDEXSolverProxyStrings.ID_ProgramControlled, MELMEDEXSolverProxyStrings.ID_On, MELMEDEXSolverProxyStrings.ID_Off };
				values = new uint[3];
				values[0] = 0;
				// 1 << 0 is 1 and 1 << 1 is 2, giving the values 0, 1 and 2 in the same order as
				// the labels.
				values[1] = 1 << 0;
				values[2] = 1 << 1;
			}
			else if (propertyName == "DefinedBy")
			{
				strings = new string[] { MELMEDEXSolverProxyStrings.ID_Substeps, MELMEDEXSolverProxyStrings.ID_Time };
				values = new uint[2];
				values[0] = 0;
				values[1] = 1 << 0;
			}
			else if (propertyName == "SolverTypeSetting")
			{
				strings = new string[] { MELMEDEXSolverProxyStrings.ID_ProgramControlled, MELMEDEXSolverProxyStrings.ID_Direct, MELMEDEXSolverProxyStrings.ID_Iterative };
				values = new uint[3];
				values[0] = 0;
				values[1] = 1 << 0;
				values[2] = 1 << 1;
			}
			else if ((propertyName == "HeatConvergence") || (propertyName == "TemperatureConvergence"))
			{
				strings = new string[] { MELMEDEXSolverProxyStrings.ID_ProgramControlled, MELMEDEXSolverProxyStrings.ID_On, MELMEDEXSolverProxyStrings.ID_Remove };
				values = new uint[3];
				values[0] = 0;
				values[1] = 1 << 0;
				values[2] = 1 << 1;
			}
			else if (propertyName == "LineSearch")
			{
				strings = new string[] { MELMEDEXSolverProxyStrings.ID_ProgramControlled, MELMEDEXSolverProxyStrings.ID_On, MELMEDEXSolverProxyStrings.ID_Off };

				values = new uint[3];
				values[0] = 0;
				values[1] = 1 << 0;
				values[2] = 1 << 1;
			}
			else if (propertyName == "CalculateResultsAt")
			{
				strings = new string[] { MELMEDEXSolverProxyStrings.ID_AllTimePoints, MELMEDEXSolverProxyStrings.ID_LastTimePoint, MELMEDEXSolverProxyStrings.ID_EquallySpacedTimePoints };
				values = new uint[3];
				values[0] = 0;
				values[1] = 1 << 0;
				values[2] = 1 << 1;
			}
			else if ((propertyName == "SaveMelmedexDb")
				|| (propertyName == "DeleteUnneededFiles")
				|| (propertyName == "CalculateThermalFlux"))
			{
				// Booleans are listed as No = 0 and Yes = 1, the same order GetDisplayString uses
				// for false and true.
				strings = new string[] { MELMEDEXSolverProxyStrings.ID_No, MELMEDEXSolverProxyStrings.ID_Yes };
				values = new uint[2];
				values[0] = 0;
				values[1] = 1 << 0;
			}
			else if (propertyName == "NonlinearSolution")
			{
				strings = new string[] { MELMEDEXSolverProxyStrings.ID_No, MELMEDEXSolverProxyStrings.ID_Yes };
				values = new uint[2];
				values[0] = 0;
				values[1] = 1 << 0;
			}
		}

        /// <summary>
        /// Looks up a localized string by id in the MELMEDEXSolverProxyStrings resource manager;
        /// ResourceManager.GetString returns null when no resource has that id.
        /// </summary>
        public override string GetLocalizedString(string id)
		{
            return Melmedex.SolverManager.Proxies.MELMEDEX.Localization.MELMEDEXSolverProxyStrings.ResourceManager.GetString(id);
		}

        /// <summary>
        /// Each property below follows the same pattern: the getter returns the backing field, and
        /// the setter passes the field by ref, the new value and a lambda naming the property to
        /// SetPropertyAndFireEvent. The Spec attribute gives a label id and a group id.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Public, Label = "ID_NumberOfSteps", Group = "ID_StepControls")]
		public int NumberOfSteps
		{
			get { return numberOfSteps; }
			set
			{
				SetPropertyAndFireEvent(
                    ref numberOfSteps,
                    value,
					() => NumberOfSteps);
			}
		}

        /// <summary>
        /// Shown and listed as editable, but GetType marks it read-only; values above 1 change what
        /// AllowDisplay returns for the initial step and carry-over fields.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Public, Label = "ID_CurrentStepNumber", Group = "ID_StepControls")]
		public int CurrentStepNumber
		{
			get { return currentStepNumber; }
			set
			{
				SetPropertyAndFireEvent(
                    ref currentStepNumber,
                    value,
					() => CurrentStepNumber);
			}
		}

        /// <summary>
        /// IsValid rejects 0, and GetType always marks it read-only.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Public, Label = "ID_StepEndTime", Group = "ID_StepControls")]
		public double StepEndTime
		{
			get { return stepEndTime; }
			set
			{
				SetPropertyAndFireEvent(
                    ref stepEndTime,
                    value,
					() => StepEndTime);
			}
		}

        /// <summary>
        /// Changing this changes what AllowDisplay and GetType return for several other names,
        /// since those methods read the field directly.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Public, Label = "ID_AutoTimeStepping", Group = "ID_StepControls")]
		public ProgramControlType AutoTimeStepping
		{
			get { return autoTimeStepping; }
			set
			{
				SetPropertyAndFireEvent(
                    ref autoTimeStepping,
                    value,
					() => AutoTimeStepping);
			}
		}

        /// <summary>
        /// Label id here is ID_DefineBy, while the property name the string methods match is
        /// DefinedBy.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Public, Label = "ID_DefineBy", Group = "ID_StepControls")]
		public AutoTimeSteppingDefinedBy DefinedBy
		{
			get { return definedBy; }
			set
			{
				SetPropertyAndFireEvent(
                    ref definedBy,
                    value,
					() => DefinedBy);
			}
		}

        /// <summary>
        /// Only visible with stepping On and currentStepNumber above 1; when On, it hides the
        /// initial substep and initial time step fields.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Public, Label = "ID_CarryOverTimeStep", Group = "ID_StepControls")]
		public OffOn CarryOverTimeStep
		{
			get { return carryOverTimeStep; }
			set
			{
				SetPropertyAndFireEvent(
                    ref carryOverTimeStep,
                    value,
					() => CarryOverTimeStep);
			}
		}

        /// <summary>
        /// The three substep fields apply only when stepping is On and DefinedBy is Substeps.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Public, Label = "ID_InitialSubsteps", Group = "ID_StepControls")]
		public int InitialSubsteps
		{
			get { return initialSubsteps; }
			set
			{
				SetPropertyAndFireEvent(
                    ref initialSubsteps,
                    value,
					() => InitialSubsteps);
			}
		}

        [Spec(Exposure = ExposureLevel.Public, Label = "ID_MinimumSubsteps", Group = "ID_StepControls")]
		public int MinimumSubsteps
		{
			get { return minimumSubsteps; }
			set
			{
				SetPropertyAndFireEvent(
                    ref minimumSubsteps,
                    value,
					() => MinimumSubsteps);
			}
		}

        [Spec(Exposure = ExposureLevel.Public, Label = "ID_MaximumSubsteps", Group = "ID_StepControls")]
		public int MaximumSubsteps
		{
			get { return maximumSubsteps; }
			set
			{
				SetPropertyAndFireEvent(
                    ref maximumSubsteps,
                    value,
					() => MaximumSubsteps);
			}
		}

        /// <summary>
        /// The three time step fields apply only when stepping is On and DefinedBy is Time; GetType
        /// makes them read-only under ProgramControlled.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Public, Label = "ID_InitialTimeStep", Group = "ID_StepControls")]
		public double InitialTimeStep
		{
			get { return initialTimeStep; }
			set
			{
				SetPropertyAndFireEvent(
                    ref initialTimeStep,
                    value,
					() => InitialTimeStep);
			}
		}

        [Spec(Exposure = ExposureLevel.Public, Label = "ID_MinimumTimeStep", Group = "ID_StepControls")]
		public double MinimumTimeStep
		{
			get { return minimumTimeStep; }
			set
			{
				SetPropertyAndFireEvent(
                    ref minimumTimeStep,
                    value,
					() => MinimumTimeStep);
			}
		}

        [Spec(Exposure = ExposureLevel.Public, Label = "ID_MaximumTimeStep", Group = "ID_StepControls")]
		public double MaximumTimeStep
		{
			get { return maximumTimeStep; }
			set
			{
				SetPropertyAndFireEvent(
                    ref maximumTimeStep,
                    value,
					() => MaximumTimeStep);
			}
		}

        /// <summary>
        /// Fixed substep count used when stepping is Off and DefinedBy is Substeps; IsValid rejects
        /// 0.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Public, Label = "ID_NumberOfSubsteps", Group = "ID_StepControls")]
		public int NumberOfSubSteps
		{
			get { return numberOfSubSteps; }
			set
			{
				SetPropertyAndFireEvent(
                    ref numberOfSubSteps,
                    value,
					() => NumberOfSubSteps);
			}
		}

        /// <summary>
        /// Fixed time step used when stepping is Off and DefinedBy is Time; IsValid rejects 0.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Public, Label = "ID_TimeStep", Group = "ID_StepControls")]
		public double TimeStep
		{
			get { return timeStep; }
			set
			{
				SetPropertyAndFireEvent(
                    ref timeStep,
                    value,
					() => TimeStep);
			}
		}

        /// <summary>
        /// The field is solverType, but the string-keyed methods all use the property name
        /// SolverTypeSetting.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Public, Label = "ID_SolverType", Group = "ID_SolverControls")]
		public SolverType SolverTypeSetting
		{
			get { return solverType; }
			set
			{
				SetPropertyAndFireEvent(
					ref solverType, 
					value,
					() => SolverTypeSetting);
			}
		}

        /// <summary>
        /// The radiosity group is always shown but is not in AllowEdit's list, and GetType gives it
        /// the default edit style.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Public, Label = "ID_FluxConvergence", Group = "ID_RadiosityControls")]        
		public double FluxConvergence
		{           
			get { return fluxConvergence; }
			set
			{
				SetPropertyAndFireEvent(
                    ref fluxConvergence,
                    value,
					() => FluxConvergence);
			}
		}

        [Spec(Exposure = ExposureLevel.Public, Label = "ID_MaximumIteration", Group = "ID_RadiosityControls")]        
		public int MaximumIteration
		{           
			get { return maximumIteration; }
			set
			{
				SetPropertyAndFireEvent(
                    ref maximumIteration,
                    value,
					() => MaximumIteration);
			}
		}

        [Spec(Exposure = ExposureLevel.Public, Label = "ID_SolverTolerance", Group = "ID_RadiosityControls")] 
		public double SolverTolerance
		{
			get { return solverTolerance; }
			set
			{
				SetPropertyAndFireEvent(
                    ref solverTolerance,
                    value,
					() => SolverTolerance);
			}
		}

        [Spec(Exposure = ExposureLevel.Public, Label = "ID_OverRelaxation", Group = "ID_RadiosityControls")] 
		public double OverRelaxation
		{
			get { return overRelaxation; }
			set
			{
				SetPropertyAndFireEvent(
                    ref overRelaxation,
					value,
					() => OverRelaxation);
			}
		}

        [Spec(Exposure = ExposureLevel.Public, Label = "ID_HemicubeResolution", Group = "ID_RadiosityControls")] 
		public int HemicubeResolution
        {
			get { return hemicubeResolution; }
			set
			{
				SetPropertyAndFireEvent(
                    ref hemicubeResolution,
                    value,
					() => HemicubeResolution);
			}
		}

        /// <summary>
        /// Setting this to On shows HeatConvergenceValue and HeatConvergenceTolerance.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Public, Label = "ID_HeatConvergence", Group = "ID_NonlinearControls")] 
		public ProgramControlType3 HeatConvergence
		{
			get { return heatConvergence; }
			set
			{
				SetPropertyAndFireEvent(
                    ref heatConvergence,
                    value,
					() => HeatConvergence);
			}
		}

        /// <summary>
        /// Zero is displayed as the calculated label; with HeatConvergence On, it also shows the
        /// minimum reference.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Public, Label = "ID_Value", Group = "ID_NonlinearControls")]
		public double HeatConvergenceValue
		{
			get { return heatConvergenceValue; }
			set
			{
				SetPropertyAndFireEvent(
                    ref heatConvergenceValue,
                    value,
					() => HeatConvergenceValue);
			}
		}

        /// <summary>
        /// IsValid requires this to be greater than 0.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Public, Label = "ID_Tolerance", Group = "ID_NonlinearControls")]
		public double HeatConvergenceTolerance
		{
			get { return heatConvergenceTolerance; }
			set
			{
				SetPropertyAndFireEvent(
                    ref heatConvergenceTolerance,
                    value,
					() => HeatConvergenceTolerance);
			}
		}

        [Spec(Exposure = ExposureLevel.Public, Label = "ID_MinimumReference", Group = "ID_NonlinearControls")]
		public double HeatConvergenceMinimumReference
		{ 
			get { return heatConvergenceMinimumReference; }
			set
			{
				SetPropertyAndFireEvent(
                    ref heatConvergenceMinimumReference,
                    value,
					() => HeatConvergenceMinimumReference);
			}
		}	

        /// <summary>
        /// Mirrors HeatConvergence for the temperature fields.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Public, Label = "ID_TemperatureConvergence", Group = "ID_NonlinearControls")]
		public ProgramControlType3 TemperatureConvergence
		{
			get { return temperatureConvergence; }
			set
			{
				SetPropertyAndFireEvent(
                    ref temperatureConvergence,
                    value,
					() => TemperatureConvergence);
			}
		}

        [Spec(Exposure = ExposureLevel.Public, Label = "ID_Value", Group = "ID_NonlinearControls")]
		public double TemperatureConvergenceValue
		{
			get { return temperatureConvergenceValue; }
			set
			{
				SetPropertyAndFireEvent(
                    ref temperatureConvergenceValue,
                    value,
					() => TemperatureConvergenceValue);
			}
		}

        /// <summary>
        /// IsValid requires this to be greater than 0.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Public, Label = "ID_Tolerance", Group = "ID_NonlinearControls")]
		public double TemperatureConvergenceTolerance
		{
			get { return temperatureConvergenceTolerance; }
			set
			{
				SetPropertyAndFireEvent(
                    ref temperatureConvergenceTolerance,
                    value,
					() => TemperatureConvergenceTolerance);
			}
		}

        [Spec(Exposure = ExposureLevel.Public, Label = "ID_MinimumReference", Group = "ID_NonlinearControls")]
		public double TemperatureConvergenceMinimumReference
		{
			get { return temperatureConvergenceMinimumReference; }
			set
			{
				SetPropertyAndFireEvent(
                    ref temperatureConvergenceMinimumReference,
                    value,
					() => TemperatureConvergenceMinimumReference);
			}
		}

        [Spec(Exposure = ExposureLevel.Public, Label = "ID_LineSearch", Group = "ID_NonlinearControls")]
		public ProgramControlType LineSearch
		{
			get { return lineSearch; }
			set
			{
				SetPropertyAndFireEvent(
                    ref lineSearch,
                    value,
					() => LineSearch);
			}
		}

        [Spec(Exposure = ExposureLevel.Public, Label = "ID_CalculateThermalFlux", Group = "ID_OutputControls")]
		public bool CalculateThermalFlux
		{
			get { return calculateThermalFlux; }
			set
			{
				SetPropertyAndFireEvent(
                    ref calculateThermalFlux,
                    value,
					() => CalculateThermalFlux);
			}
		}

        /// <summary>
        /// Selecting EquallySpacedTimePoints makes NumberOfTimePoints visible.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Public, Label = "ID_CalculateResultsAt", Group = "ID_OutputControls")]
		public ResultCalculationTimePoints CalculateResultsAt
		{
			get { return calculateResultsAt; }
			set
			{
				SetPropertyAndFireEvent(
                    ref calculateResultsAt,
                    value,
					() => CalculateResultsAt);
			}
		}

        /// <summary>
        /// Must be at least 1 per IsValid; visible only for equally spaced time points.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Public, Label = "ID_NumberOfTimePoints", Group = "ID_OutputControls")]
		public int NumberOfTimePoints
		{
			get { return numberOfTimePoints; }
			set
			{
				SetPropertyAndFireEvent(
                    ref numberOfTimePoints,
                    value,
					() => NumberOfTimePoints);
			}
		}

        /// <summary>
        /// Always shown but excluded from AllowEdit; it starts as the temporary folder set in the
        /// constructor.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Public, Label = "ID_SolverFilesDirectory", Group = "ID_AnalysisDataManagement")]
		public string SolverFilesDirectory
		{
			get { return solverFilesDirectory; }
			set
			{
				SetPropertyAndFireEvent(
                    ref solverFilesDirectory,
                    value,
					() => SolverFilesDirectory);
			}
		}
		
		/// <summary>
		/// Its value decides whether GetType styles SaveMelmedexDb as plain or as a list.
		/// </summary>
		[Spec(Exposure = ExposureLevel.Public, Label = "ID_FutureAnalysis", Group = "ID_AnalysisDataManagement")]
		public FutureIntent FutureAnalysis
		{
			get { return futureAnalysis; }
			set
			{
				SetPropertyAndFireEvent(
                    ref futureAnalysis, 
					value,
					() => FutureAnalysis);
			}
		}

        /// <summary>
        /// Label id is ID_SaveANSYSdb, while the property name matched by the string methods is
        /// SaveMelmedexDb.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Public, Label = "ID_SaveANSYSdb", Group = "ID_AnalysisDataManagement")]
		public bool SaveMelmedexDb
		{
			get { return saveMelmedexDb; }
			set
			{
				SetPropertyAndFireEvent(
                    ref saveMelmedexDb,
                    value,
					() => SaveMelmedexDb);
			}
		}

        [Spec(Exposure = ExposureLevel.Public, Label = "ID_DeleteUnneededFiles", Group = "ID_AnalysisDataManagement")]
		public bool DeleteUnneededFiles
		{
			get { return deleteUnneededFiles; }
			set
			{
				SetPropertyAndFireEvent(
                    ref deleteUnneededFiles,
                    value,
					() => DeleteUnneededFiles);
			}
		}

        /// <summary>
        /// Shown with a No/Yes list, but not in AllowEdit's list.
        /// </summary>
        [Spec(Exposure = ExposureLevel.Public, Label = "ID_NonlinearSolution", Group = "ID_AnalysisDataManagement")]
		public bool NonlinearSolution
		{
			get { return nonlinearSolution; }
			set
			{
				SetPropertyAndFireEvent(
					ref nonlinearSolution,
					value, 
					() => NonlinearSolution);
			}
		}

		#region ISupportsTimeSteps Members

		public int Count
		{
			get
			{
				throw new Exception("The method or operation is not implemented.");
			}
			set
			{
				throw new Exception("The method or operation is not implemented.");
			}
		}

		public int Current
		{
			get
			{
				throw new Exception("The method or operation is not implemented.");
			}
			set
			{
				throw new Exception("The method or operation is not implemented.");
			}
		}

		public void EndTime(int step, double val)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public double EndTime(int step)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public int RestartFromSubStep
		{
			get
			{
				throw new Exception("The method or operation is not implemented.");
			}
			set
			{
				throw new Exception("The method or operation is not implemented.");
			}
		}

		#endregion
	}


}
