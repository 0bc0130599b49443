/*
 * Holds the settings of a MELMEDEX static mechanical solve and answers the property sheet's
 * questions about each setting by name: whether it is shown, whether it can be edited, whether it
 * is valid, which editor style it uses, what text it displays and which choices it offers. Each
 * setting has one private field, and every public setter goes through SetPropertyAndFireEvent. The
 * handler attached in the constructor forwards those changes but treats FutureAnalysis specially.
 * The answers are chains of string comparisons against property names, so renaming a property
 * means updating every method. Resume reads step data from XML, and Save writes a version element.
 */
#region Using directives
using System;
using System.Xml;
using System.IO;
using System.Collections.Generic;

using Melmedex.Core.Units;
using Melmedex.Core.DataModel.DataObjects;
using Melmedex.Core.DataSpecs;
using Melmedex.Core.DataModel;
using Melmedex.SolverManager.ServerLib;

using Melmedex.SolverManager.Proxies.MELMEDEX.Localization;
#endregion

namespace Melmedex.SolverManager.Proxies.MELMEDEX
{
  /// <summary>
  /// Class to contain input for MELMEDEX Mechanical jobs
  /// </summary>
  [Serializable]
  [DataEntity(Exposure = ExposureLevel.Internal)]
  public class MELMEDEXStaticMechanicalSettings : SolverSettings
  {
    #region Static Structural Data

    // Time Step Controls    
    private int numberOfSteps;
    /// <summary>
    /// One-based index of the step being edited. Values above 1 make CarryOverTimeStep visible, and
    /// together with carry-over they can hide the initial substep and initial time step rows in
    /// AllowDisplay.
    /// </summary>
    private int currentStepNumber;
    /// <summary>
    /// End time of the step as a time Quantity. IsValid rejects a Value of exactly zero, and Resume
    /// overwrites it from the EndTime element of each StepControls node.
    /// </summary>
    private Quantity stepEndTime;
    /// <summary>
    /// Three-state switch behind most step-control visibility. ProgramControlled hides DefinedBy
    /// and all substep and time-step rows. On shows the initial, minimum and maximum rows. Off
    /// shows only NumberOfSubSteps or TimeStep.
    /// </summary>
    private ProgramControlType autoTimeStepping;
    /// <summary>
    /// Chooses whether the step controls are given as substep counts or as time values.
    /// AllowDisplay pairs it with autoTimeStepping to pick which rows appear.
    /// </summary>
    private AutoTimeSteppingDefinedBy definedBy;
    /// <summary>
    /// When On for any step after the first, AllowDisplay hides the InitialSubsteps and
    /// InitialTimeStep rows.
    /// </summary>
    private OffOn carryOverTimeStep;
    /// <summary>
    /// Substep counts used when automatic time stepping is On and defined by substeps. IsValid
    /// checks only maximumSubsteps, rejecting exactly zero, and never compares the three counts
    /// with each other.
    /// </summary>
    private int initialSubsteps;
    private int minimumSubsteps;
    private int maximumSubsteps;
    /// <summary>
    /// Time-step bounds used when automatic time stepping is On and defined by time. GetType gives
    /// them the List style while automatic stepping is ProgramControlled and the Quantity style
    /// otherwise.
    /// </summary>
    private Quantity initialTimeStep;
    private Quantity minimumTimeStep;
    private Quantity maximumTimeStep;
    /// <summary>
    /// Fixed substep count, shown only when automatic time stepping is Off and defined by substeps.
    /// IsValid rejects exactly zero.
    /// </summary>
    private int numberOfSubSteps;
    /// <summary>
    /// Fixed time step, shown only when automatic time stepping is Off and defined by time. It
    /// defaults to 0.25 against a step end time of 1.0.
    /// </summary>
    private Quantity timeStep;

    // Solver Controls
    private SolverType solverType;
    /// <summary>
    /// Only when this is On do the spring stiffness choice and its factor or value row appear.
    /// ProgramControlled and Off both hide them.
    /// </summary>
    private ProgramControlType weakSprings;
    /// <summary>
    /// Selects which numeric row goes with weak springs: Factor shows springStiffnessFactor, Manual
    /// shows springStiffnessValue, and ProgramControlled shows neither.
    /// </summary>
    private SpringStiffness springStiffness;
    /// <summary>
    /// AllowDisplay shows the LargeDeflection row only while this is On. IsValid accepts any value.
    /// </summary>
    private OffOn largeDeflection;
    private OffOn inertiaRelief;
    /// <summary>
    /// Both must be strictly positive to pass IsValid. The factor defaults to 1.0 and passes; the
    /// value defaults to 0.0 and fails once it is checked.
    /// </summary>
    private double springStiffnessFactor;
    private double springStiffnessValue;
    
    // Nonlinear Controls
    private ProgramControlType lineSearch;
    /// <summary>
    /// Each of the four convergence switches gates its own Value and Tolerance rows, which appear
    /// only when the switch is On. The MinimumReference row also needs the Value to be zero.
    /// </summary>
    private ProgramControlType forceConvergence;
    private ProgramControlType momentConvergence;
    private ProgramControlType displacementConvergence;
    private ProgramControlType rotationConvergence;
    /// <summary>
    /// A convergence Value of exactly zero displays as the ID_MELMEDEXCalculated entry and is the
    /// condition under which the matching MinimumReference row appears. Any other number displays
    /// through the base class.
    /// </summary>
    private double forceConvergenceValue;
    /// <summary>
    /// Tolerances are plain doubles displayed with a percent sign appended, so 0.5 shows as 0.5%.
    /// IsValid requires them to be greater than zero.
    /// </summary>
    private double forceConvergenceTolerance;
    /// <summary>
    /// Minimum references default to 0.01 for force and moment and to 0.0 for displacement and
    /// rotation. IsValid has no branch for them, so every value passes.
    /// </summary>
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

    // Output file types and save locations
    private bool calculateStress;
    /// <summary>
    /// Stress and strain output flags, shown as No/Yes choices. Whenever FutureAnalysis changes to
    /// anything other than SaveNone, the change handler forces calculateStress to true.
    /// </summary>
    private bool calculateStrain;
    /// <summary>
    /// Selects which time points receive results. Only EquallySpacedTimePoints makes
    /// NumberOfTimePoints visible.
    /// </summary>
    private ResultCalculationTimePoints calculateResultsAt;
    /// <summary>
    /// Count of equally spaced result points. IsValid rejects zero and negative counts.
    /// </summary>
    private int numberOfTimePoints;

    // Analysis Data Management
    private string solverFilesDirectory;
    /// <summary>
    /// Any value other than SaveNone forces calculateStress on and switches the CalculateStress
    /// editor from the IndexedList style to the List style.
    /// </summary>
    private FutureIntent futureAnalysis;
    private bool saveMelmedexDb;
    private bool deleteUnneededFiles;
    /// <summary>
    /// Displayed as a No/Yes choice but left out of AllowEdit, so the sheet cannot change it.
    /// </summary>
    private bool nonlinearSolution;

    #endregion Static Structural Data

    #region Constructors

    /// <summary>
    /// Default Constructor
    /// </summary>
    public MELMEDEXStaticMechanicalSettings() : base()
    {
      // The handler is attached before the defaults are written. The defaults go straight into the
      // fields rather than through the properties, so none of them raises a change event during
      // construction.
      PropertyValueChanged += new EventHandler<PropertyValueChangedEventArgs>(MELMEDEXStaticMechanicalSettings_PropertyValueChanged);

      // Default values of solver Static Structural Settings
      // Analysis Settings basic
      // Counters and Times
      numberOfSteps = 1;
      currentStepNumber = 1;
      // The step end time, initial time step and maximum time step all start at 1.0, so by default
      // a single step fits inside the maximum time step.
      stepEndTime = CreateQuantity(1.0, "Time");
      autoTimeStepping = ProgramControlType.ProgramControlled;
      definedBy = AutoTimeSteppingDefinedBy.Substeps;
      carryOverTimeStep = OffOn.Off;

      // Initial, minimum, and maximum controls
      initialSubsteps = 1;
      minimumSubsteps = 1;
      // With minimum and initial at 1 and maximum at 10, the default substep range is 1 to 10.
      maximumSubsteps = 10;
      initialTimeStep = CreateQuantity(1.0, "Time");
      minimumTimeStep = CreateQuantity(0.1, "Time");
      maximumTimeStep = CreateQuantity(1.0, "Time");
      numberOfSubSteps = 1;
      timeStep = CreateQuantity(0.25, "Time");

      // Solver load controls
      solverType = SolverType.ProgramControlled;
      weakSprings = ProgramControlType.ProgramControlled;
      springStiffness = SpringStiffness.ProgramControlled;
      springStiffnessFactor = 1.0;
      springStiffnessValue = 0.0;
      largeDeflection = OffOn.Off;
      inertiaRelief = OffOn.Off;

      // Nonlinear Options
      forceConvergence = ProgramControlType.ProgramControlled;
      forceConvergenceValue = 0.0;
      // Every tolerance starts at 0.5, which GetDisplayString shows as 0.5%.
      forceConvergenceTolerance = 0.5;
      forceConvergenceMinimumReference = 0.01;
      momentConvergence = ProgramControlType.ProgramControlled;
      momentConvergenceValue = 0.0;
      momentConvergenceTolerance = 0.5;
      momentConvergenceMinimumReference = 0.01;
      displacementConvergence = ProgramControlType.ProgramControlled;
      displacementConvergenceValue = 0.0;
      displacementConvergenceTolerance = 0.5;
      displacementConvergenceMinimumReference = 0.0;
      rotationConvergence = ProgramControlType.ProgramControlled;
      rotationConvergenceValue = 0.0;
      rotationConvergenceTolerance = 0.5;
      rotationConvergenceMinimumReference = 0.0;
      lineSearch = ProgramControlType.ProgramControlled;

      // Results and options
      calculateStress = true;
      calculateStrain = true;
      calculateResultsAt = ResultCalculationTimePoints.AllTimePoints;
      numberOfTimePoints = 1;

      // Analysis Data Management
      solverFilesDirectory = System.IO.Path.GetTempPath();
      // SaveNone keeps CalculateStress in its IndexedList style, and the user can still turn it
      // off.
      futureAnalysis = FutureIntent.SaveNone;
      saveMelmedexDb = true;
      deleteUnneededFiles = true;
      nonlinearSolution = false;
    }

    /// <summary>
    /// Handles the PropertyValueChanged event of the StaticStructuralSettings control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void MELMEDEXStaticMechanicalSettings_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
    {
      // Runs for every PropertyValueChanged event on this object. A FutureAnalysis change can
      // alter both the CalculateStress value and its editor style, so it requests a full refresh
      // instead of forwarding the event.
      if (e.Name == "FutureAnalysis")
      {
         if (futureAnalysis != FutureIntent.SaveNone)
         {
            // The field is written directly, so no separate change event fires for
            // CalculateStress; the refresh below is what brings the new value to the sheet.
            // Switching back to SaveNone leaves calculateStress as it was.
            calculateStress = true;
         }
         // Force refresh of property sheet: Calculate Stress and its style follow the future analysis
         OnSettingValueChanged(true);
      }
      else
      {
         // All other names pass their original event arguments to OnSettingValueChanged unchanged,
         // with no full refresh request.
         OnSettingValueChanged(e);     
      }
    }

    #endregion Constructors

    #region ISettings Methods

    /// <summary>
    /// Determine whether the property should be displayed at all
    /// </summary>
    /// <param name="propertyName">The property to be checked</param>
    /// <returns>True if the property should be shown, false otherwise</returns>
    public override bool AllowDisplay(string propertyName)
    {
      // Analysis Settings - Steps
      if (propertyName.Equals("NumberOfSteps") || propertyName.Equals("SolverTypeSetting") ||
          propertyName.Equals("AutoTimeStepping") || propertyName.Equals("CalculateStress") || 
          propertyName.Equals("CalculateStrain") || propertyName.Equals("ForceConvergence") ||
          propertyName.Equals("MomentConvergence") || propertyName.Equals("DisplacementConvergence") ||
          propertyName.Equals("RotationConvergence") || propertyName.Equals("LineSearch") ||
          propertyName.Equals("WeakSprings") || propertyName.Equals("InertiaRelief") || 
          propertyName.Equals("SolverFilesDirectory") || propertyName.Equals("FutureAnalysis") || 
          propertyName.Equals("SaveMelmedexDb") || propertyName.Equals("DeleteUnneededFiles") || 
          propertyName.Equals("NonlinearSolution") || propertyName.Equals("CurrentStepNumber") ||
          propertyName.Equals("StepEndTime") || propertyName.Equals("CalculateResultsAt") ) 
      {
        // Names in the list above are shown whatever the other settings are. The branches below
        // handle rows that depend on other fields. Branches with no return false of their own fall
        // through to the final return false, and any name not mentioned is hidden.
        return true;
      }
      else if (propertyName.Equals("NumberOfTimePoints"))
      {
         // NumberOfTimePoints matters only for equally spaced results. With AllTimePoints or
         // LastTimePoint it is hidden through the fall-through at the end.
         if (calculateResultsAt == ResultCalculationTimePoints.EquallySpacedTimePoints)
         {
            return true;
         }
      }
      else if (propertyName.Equals("ForceConvergenceValue") || propertyName.Equals("ForceConvergenceTolerance"))
      {
        // Value and Tolerance follow the switch: On shows them, while ProgramControlled and Off
        // hide them.
        if (forceConvergence == ProgramControlType.On) 
        {  
          return true;
        }
        return false;
      }
      else if (propertyName.Equals("ForceConvergenceMinimumReference"))
      {
        // Needs both the switch On and a value of exactly zero. Example: On with value 0 shows
        // value, tolerance and minimum reference; On with value 5 shows value and tolerance only.
        if ((forceConvergence == ProgramControlType.On) && (forceConvergenceValue == 0))
        {
          return true;
        }
        return false;
      }
      else if (propertyName.Equals("MomentConvergenceValue") || propertyName.Equals("MomentConvergenceTolerance"))
      {
        if (momentConvergence == ProgramControlType.On) 
        { 
          return true;
        }
        return false;
      }
      else if (propertyName.Equals("MomentConvergenceMinimumReference"))
      {
        // Same rule as for force: the moment minimum reference appears only when the switch is On
        // and the value is zero.
        if ((momentConvergence == ProgramControlType.On) && (momentConvergenceValue == 0))
        {
          return true;
        }
        return false;
      }
      else if (propertyName.Equals("DisplacementConvergenceValue") || propertyName.Equals("DisplacementConvergenceTolerance"))
      {
        if (displacementConvergence == ProgramControlType.On) 
        {
          return true;
        }
        return false;
      }
      else if (propertyName.Equals("DisplacementConvergenceMinimumReference"))
      {
        // Same rule for displacement. A value such as 0.1 hides this row even with the switch On.
        if ((displacementConvergence == ProgramControlType.On) && (displacementConvergenceValue == 0))
        {
          return true;
        }
        return false;
      }
      else if (propertyName.Equals("RotationConvergenceValue") || propertyName.Equals("RotationConvergenceTolerance"))
      {
        if (rotationConvergence == ProgramControlType.On) 
        {
          return true;
        }
        return false;
      }
      else if (propertyName.Equals("RotationConvergenceMinimumReference"))
      {
        if ((rotationConvergence == ProgramControlType.On) && (rotationConvergenceValue == 0))
        {
          return true;
        }
        return false;
      }
      else if (propertyName.Equals("LargeDeflection")) 
      {
        bool alwaysShowLargeDeflection = false;

        if (alwaysShowLargeDeflection)
        {
          return true;
        }
        else if (largeDeflection == OffOn.On)
        { 
          // The row is visible only when largeDeflection is On. With Off it is hidden and cannot
          // be reached from the sheet.
          return true;
        }
        return false;
      }
      else if (propertyName.Equals("SpringStiffnessSetting"))
      {
        // The stiffness mode is offered only when weak springs are explicitly On.
        if (weakSprings == ProgramControlType.On) 
        {  
          return true; 
        }
        return false;
      }
      else if (propertyName.Equals("SpringStiffnessFactor"))
      {
        // Needs both Factor mode and weak springs On. With weak springs Off or ProgramControlled
        // the row stays hidden even if Factor was chosen earlier, and the field keeps its value.
        if ((springStiffness == SpringStiffness.Factor) && (weakSprings == ProgramControlType.On)) 
        {
          return true;
        }
        return false;
      }
      else if (propertyName.Equals("SpringStiffnessValue"))
      {
        if ((springStiffness == SpringStiffness.Manual) && (weakSprings == ProgramControlType.On)) 
        {
          return true;
        }
        return false;
      }
      else if (propertyName.Equals("InitialSubsteps"))
      {
        // Needs automatic stepping On with the substep definition. Example: step 2 with carry-over
        // On hides it, step 2 with carry-over Off shows it, and step 1 shows it whatever
        // carry-over says.
        if ((autoTimeStepping == ProgramControlType.On) && (definedBy == AutoTimeSteppingDefinedBy.Substeps))
        {
          if ((currentStepNumber > 1) && (carryOverTimeStep == OffOn.On))
            return false;
          return true;
        }
        return false;
      }
      else if (propertyName.Equals("MinimumSubsteps") || propertyName.Equals("MaximumSubsteps"))
      {
        // Minimum and maximum substeps have no carry-over rule, so they stay visible on later
        // steps.
        if ((autoTimeStepping == ProgramControlType.On) && (definedBy == AutoTimeSteppingDefinedBy.Substeps))
        {
          return true;
        }
      }
      else if (propertyName.Equals("NumberOfSubSteps"))
      {
        // With automatic stepping Off and substeps, the single fixed substep count takes the place
        // of the initial, minimum and maximum rows.
        if ((autoTimeStepping == ProgramControlType.Off) && (definedBy == AutoTimeSteppingDefinedBy.Substeps))
        {
          return true;
        }
      }
      else if (propertyName.Equals("DefinedBy"))
      {
        // DefinedBy appears when automatic stepping is On or Off and is hidden under
        // ProgramControlled.
        if (autoTimeStepping != ProgramControlType.ProgramControlled)
        {
          return true;
        }        
      }
      else if (propertyName.Equals("InitialTimeStep"))
      {
        // Mirrors the InitialSubsteps rule for the time-based definition: it is hidden on later
        // steps when carry-over is On.
        if ((autoTimeStepping == ProgramControlType.On) && (definedBy == AutoTimeSteppingDefinedBy.Time))
        {
          if ((currentStepNumber > 1) && (carryOverTimeStep == OffOn.On))
            return false;
          return true;
        }        
        return false;
      }
      else if (propertyName.Equals("MinimumTimeStep") || propertyName.Equals("MaximumTimeStep"))
      {
        if ( (autoTimeStepping == ProgramControlType.On) && (definedBy == AutoTimeSteppingDefinedBy.Time))
        {
          return true;
        }        
      }
      else if (propertyName.Equals("CarryOverTimeStep"))
      {
        // Carry-over applies only from the second step on, and only with automatic stepping On.
        if ( (autoTimeStepping == ProgramControlType.On) && (currentStepNumber > 1))
        {
          return true;
        }        
      }
      else if (propertyName.Equals("TimeStep"))
      {
        // Fixed time step counterpart of NumberOfSubSteps: automatic stepping Off with the time
        // definition.
        if ((autoTimeStepping == ProgramControlType.Off) && (definedBy == AutoTimeSteppingDefinedBy.Time))
        {
          return true;
        }        
      }

      // Reached by names no branch mentions and by each conditional branch whose test failed
      // without returning.
      return false;
    }

    /// <summary>
    /// Determine whether the property should be editible
    /// </summary>
    /// <param name="propertyName">The property to be checked</param>
    /// <returns>True if the property should be editible, false otherwise</returns>
    public override bool AllowEdit(string propertyName)
    {
      // Analysis Settings - Steps
      if (propertyName.Equals("NumberOfSteps") || propertyName.Equals("CurrentStepNumber") ||
          propertyName.Equals("StepEndTime") || propertyName.Equals("SolverTypeSetting") ||
          propertyName.Equals("AutoTimeStepping") || propertyName.Equals("CalculateStress") || 
          propertyName.Equals("CalculateStrain") || propertyName.Equals("LineSearch") ||
          propertyName.Equals("SpringStiffnessSetting") || propertyName.Equals("LargeDeflection") ||
          propertyName.Equals("WeakSprings") || propertyName.Equals("SpringStiffnessFactor") ||
          propertyName.Equals("SpringStiffnessValue") || propertyName.Equals("InertiaRelief") ||
          propertyName.Equals("InitialSubsteps") || propertyName.Equals("MinimumSubsteps") || 
          propertyName.Equals("MaximumSubsteps") || propertyName.Equals("NumberOfSubSteps") ||  
          propertyName.Equals("DefinedBy") || propertyName.Equals("InitialTimeStep") || 
          propertyName.Equals("MinimumTimeStep") || propertyName.Equals("MaximumTimeStep") || 
          propertyName.Equals("CarryOverTimeStep") || propertyName.Equals("TimeStep") ||
          propertyName.Equals("FutureAnalysis") || propertyName.Equals("SaveMelmedexDb") || 
          propertyName.Equals("DeleteUnneededFiles") || propertyName.Equals("CalculateResultsAt") ||
          propertyName.Equals("NumberOfTimePoints") || propertyName.Equals("ForceConvergence") ||
          propertyName.Equals("ForceConvergenceMinimumReference") || propertyName.Equals("ForceConvergenceTolerance") ||
          propertyName.Equals("ForceConvergenceValue") || propertyName.Equals("MomentConvergence") || 
          propertyName.Equals("MomentConvergenceMinimumReference") || propertyName.Equals("MomentConvergenceTolerance") || 
          propertyName.Equals("MomentConvergenceValue") || propertyName.Equals("DisplacementConvergence") || 
          propertyName.Equals("DisplacementConvergenceMinimumReference") || propertyName.Equals("DisplacementConvergenceTolerance") || 
          propertyName.Equals("DisplacementConvergenceValue") || propertyName.Equals("RotationConvergence") || 
          propertyName.Equals("RotationConvergenceMinimumReference") || propertyName.Equals("RotationConvergenceTolerance") || 
          propertyName.Equals("RotationConvergenceValue") 
        )
      {
        // Every listed name is editable whatever the other settings are. Any other name, including
        // SolverFilesDirectory and NonlinearSolution, returns false. AllowDisplay separately
        // decides whether a row is visible at all.
        return true; 
      }
      return false;
    }

    /// <summary>
    /// Determine whether the property has valid property value. 
    /// </summary>
    /// <param name="propertyName">The property to be checked</param>
    /// <returns>True if the property is valid, false otherwise</returns>
    public override bool IsValid(string propertyName)
    {
      // Checks one named property against its own field, never against other settings. A branch
      // returns false only for its failing case. Every other path, including names with no branch,
      // reaches the final return true.
      if (propertyName.Equals("NumberOfSteps"))
      {
        // A step count of zero or less is rejected. Resume sets it to zero when the settings node
        // has no StepControls children.
        if (numberOfSteps <= 0)
          return false;
      }
      else if (propertyName.Equals("CurrentStepNumber"))
      {
        // Zero and negative step numbers fail. No upper bound against numberOfSteps is checked
        // here.
        if (currentStepNumber <= 0)
          return false;
      }
      else if (propertyName.Equals("NumberOfTimePoints"))
      {
        if (numberOfTimePoints <= 0)
          return false;
      }
      else if (propertyName.Equals("InitialSubsteps"))
      {
        // Old solve code would write negative integer values - check only
        // if not now negative it will be ok
      }
      else if (propertyName.Equals("MinimumSubsteps"))
      {
        // Old solve code would write negative integer values - check only
        // if not now negative it will be ok
      }
      else if (propertyName.Equals("MaximumSubsteps"))
      {
        // Only exactly zero fails, so a negative maximum such as -5 passes.
        if (maximumSubsteps == 0)
          return false;
      }
      else if (propertyName.Equals("InitialTimeStep"))
      {
        // Old solve code would write negative values - check only
        // if not now negative it will be ok
      }
      else if (propertyName.Equals("MinimumTimeStep"))
      {
        // Old solve code would write negative integer values - check only
        // if not now negative it will be ok
      }
      else if (propertyName.Equals("MaximumTimeStep"))
      {
        // Compares the Quantity's numeric Value with zero, so a negative maximum time step passes.
        if (maximumTimeStep.Value == 0)
          return false;
      }
      else if (propertyName.Equals("NumberOfSubSteps"))
      {
        // Zero substeps fails, while a negative count passes this test.
        if (numberOfSubSteps == 0)
          return false;
      }
      else if (propertyName.Equals("TimeStep"))
      {
        if (timeStep.Value == 0)
          return false;
      }
      else if (propertyName.Equals("StepEndTime"))
      {
        // A step end time of zero fails; negative end times pass.
        if (stepEndTime.Value == 0)
          return false;
      }
      else if (propertyName.Equals("LargeDeflection"))
      {
        // Large Deflection code review in 13.0 found no strict checking required here
      }
      else if (propertyName.Equals("SpringStiffnessValue"))
      {
        // The two comparisons together reject zero and negative stiffness. The default 0.0 fails,
        // while 1e-6 passes.
        if (springStiffnessValue == 0 || springStiffnessValue < 0)
          return false;
      }
      else if (propertyName.Equals("SpringStiffnessFactor"))
      {
        if (springStiffnessFactor == 0 || springStiffnessFactor < 0)
          return false;
      }
      else if (propertyName.Equals("ForceConvergenceTolerance"))
      {
        // The negated comparison also rejects NaN, because every comparison with NaN is false.
        if (!(forceConvergenceTolerance > 0))
          return false;
      }
      else if (propertyName.Equals("MomentConvergenceTolerance"))
      {
        if (!(momentConvergenceTolerance > 0))
          return false;
      }
      else if (propertyName.Equals("DisplacementConvergenceTolerance"))
      {
        if (!(displacementConvergenceTolerance > 0))
          return false;
      }
      else if (propertyName.Equals("RotationConvergenceTolerance"))
      {
        if (!(rotationConvergenceTolerance > 0))
          return false;
      }
      else if (propertyName.Equals("InertiaRelief"))
      {
        // Inertia Relief code review in 13.0 found no strict checking required here
      }
      // Names with no failing check, including the empty branches above, count as valid.
      return true;
    }

    /// <summary>
    /// Return type style for the specified property
    /// </summary>
    /// <param name="propertyName">The property name to be checked</param>
    /// <returns>Data type of the property</returns>
    public override PropertyItemStyles GetType(string propertyName)
    {
      // Returns the editor style for a property name, with String as the fallback for anything not
      // matched. The three time-step bounds change style with autoTimeStepping: ProgramControlled
      // gives List, while On or Off gives Quantity.
      if (propertyName.Equals("InitialTimeStep") || propertyName.Equals("MinimumTimeStep") || propertyName.Equals("MaximumTimeStep"))
      {
        if (autoTimeStepping == ProgramControlType.ProgramControlled)
        {
          return PropertyItemStyles.List;
        }
        return PropertyItemStyles.Quantity;
      }
      else if (propertyName.Equals("DefinedBy") || propertyName.Equals("SolverTypeSetting") ||
          propertyName.Equals("WeakSprings") || propertyName.Equals("SpringStiffnessSetting") ||
          propertyName.Equals("LargeDeflection") || propertyName.Equals("AutoTimeStepping") ||
          propertyName.Equals("LineSearch") || propertyName.Equals("CarryOverTimeStep") ||
          propertyName.Equals("ForceConvergence") || propertyName.Equals("MomentConvergence") ||
          propertyName.Equals("DisplacementConvergence") || propertyName.Equals("RotationConvergence") ||
          propertyName.Equals("RotationConvergence") || propertyName.Equals("DeleteUnneededFiles") ||
          propertyName.Equals("InertiaRelief") || propertyName.Equals("NonlinearSolution") ||
          propertyName.Equals("CalculateResultsAt") || propertyName.Equals("FutureAnalysis"))
      {
        // Each of these names has a choice list in GetPredefinedStrings.
        return PropertyItemStyles.IndexedList;
      }
      else if (propertyName.Equals("CurrentStepNumber") || propertyName.Equals("StepEndTime") ||
          propertyName.Equals("NumberOfSubSteps") || propertyName.Equals("InitialSubsteps") ||
          propertyName.Equals("MinimumSubsteps") || propertyName.Equals("MaximumSubsteps") ||
          propertyName.Equals("SpringStiffnessValue") || propertyName.Equals("SpringStiffnessFactor")  ||
          propertyName.Equals("NumberOfTimePoints") || propertyName.Equals("ForceConvergenceMinimumReference") ||
          propertyName.Equals("MomentConvergenceMinimumReference") || propertyName.Equals("DisplacementConvergenceMinimumReference") ||
          propertyName.Equals("RotationConvergenceMinimumReference") || propertyName.Equals("ForceConvergenceTolerance") ||
          propertyName.Equals("ForceConvergenceValue") || propertyName.Equals("MomentConvergenceTolerance") ||
          propertyName.Equals("MomentConvergenceValue") || propertyName.Equals("DisplacementConvergenceTolerance") ||
          propertyName.Equals("DisplacementConvergenceValue") || propertyName.Equals("RotationConvergenceTolerance") || 
          propertyName.Equals("RotationConvergenceValue"))
      {
        // Numeric rows use the Quantity style even where the field is a plain int or double, such
        // as the substep counts and the tolerances. TimeStep and NumberOfSteps are not listed and
        // fall through to String.
        return PropertyItemStyles.Quantity;
      }
      else if (propertyName.Equals("CalculateStress"))
      {
        // in MELMEDEX solve ExpandOut = ExpandOutStress*2 + ExpandOutSolu - stresses required for prestressed run
        if (futureAnalysis != FutureIntent.SaveNone)
        {
          // When results are kept for a later analysis, the style changes to List. The change
          // handler also forces the value to true in that case.
          return PropertyItemStyles.List;
        }
        return PropertyItemStyles.IndexedList;
      }
      else if (propertyName.Equals("CalculateStrain"))
      {
        return PropertyItemStyles.IndexedList;
      }
      else if (propertyName.Equals("SolverFilesDirectory"))
      {
        // The directory uses the List style, and AllowEdit does not list it.
        return PropertyItemStyles.List;
      }
      else if (propertyName.Equals("SaveMelmedexDb"))
      {
        return PropertyItemStyles.IndexedList;
      }

      // Unmatched names, including NumberOfSteps, TimeStep and the convergence MinimumReference
      // rows, get the String style.
      return PropertyItemStyles.String;
    }

    /// <summary>
    /// Determine the value as a string for the specified property.
    /// </summary>
    /// <param name="propertyName">The property to be displayed</param>
    /// <returns>The string of property value</returns>
    public override string GetDisplayString(string propertyName)
    {
      // Builds the text shown for a property. Time quantities go through FormatDisplayString, and
      // choice values map to MELMEDEXSolverProxyStrings entries. Anything unmatched falls through
      // to the base implementation, including enum values with no branch and non-zero convergence
      // values.
      if (propertyName.Equals("StepEndTime") || propertyName.Equals("InitialTimeStep") ||
          propertyName.Equals("MinimumTimeStep") || propertyName.Equals("MaximumTimeStep") ||
          propertyName.Equals("TimeStep"))
      {
        // GetProperty returns an object, and the as cast yields null rather than throwing when the
        // value is not a Quantity.
        Quantity qty = GetProperty(propertyName) as Quantity;
        return FormatDisplayString(qty);
      }
      else if (propertyName.Equals("ForceConvergenceTolerance") || 
               propertyName.Equals("MomentConvergenceTolerance") ||
               propertyName.Equals("DisplacementConvergenceTolerance") || 
               propertyName.Equals("RotationConvergenceTolerance"))
      {
        // This unboxing cast throws InvalidCastException unless the property holds a double. The
        // number is shown as stored with a percent sign appended and is not multiplied by 100;
        // string.Format uses the current culture, so 0.5 may appear as 0,5%.
        double value = (double) GetProperty(propertyName);
        return string.Format("{0}%", value);
      }
      else if (propertyName.Equals("SolverTypeSetting"))
      {
        // Each SolverType member matches one of the three entries offered in GetPredefinedStrings
        // for SolverTypeSetting.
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
      else if (propertyName.Equals("DefinedBy"))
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
      else if (propertyName.Equals("CarryOverTimeStep") || propertyName.Equals("LargeDeflection") ||
          propertyName.Equals("InertiaRelief"))
      {
        // Unboxing requires GetProperty to return an OffOn for these three names.
        OffOn val = (OffOn) GetProperty(propertyName);
        if (val == OffOn.On)
        {
          return MELMEDEXSolverProxyStrings.ID_On;
        }
        else if (val == OffOn.Off)
        {
          return MELMEDEXSolverProxyStrings.ID_Off;
        }
      }
      else if (propertyName.Equals("FutureAnalysis"))
      {
        // Only the two FutureIntent members offered in GetPredefinedStrings have labels here.
        if (futureAnalysis == FutureIntent.SaveNone)
        {
          return MELMEDEXSolverProxyStrings.ID_None;
        }
        else if (futureAnalysis == FutureIntent.SaveFilesForPrestressedAnalysis)
        {
          return MELMEDEXSolverProxyStrings.ID_PrestressedAnalysis;
        }
      }
      else if (propertyName.Equals("CalculateStress") || propertyName.Equals("CalculateStrain") || 
               propertyName.Equals("SaveMelmedexDb") || propertyName.Equals("DeleteUnneededFiles") || 
               propertyName.Equals("NonlinearSolution"))
      {
        // false maps to No and true to Yes, matching positions 0 and 1 of the No/Yes list in
        // GetPredefinedStrings.
        bool val = (bool) GetProperty(propertyName);
        if (val == false)
        {
          return MELMEDEXSolverProxyStrings.ID_No;
        }
        else
        {
          return MELMEDEXSolverProxyStrings.ID_Yes;
        }
      }
      else if (propertyName.Equals("CalculateResultsAt"))
      {
        // Three result-time choices, each mapped to its own entry. The order here does not affect
        // the list order defined in GetPredefinedStrings.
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
      else if (propertyName.Equals("ForceConvergence") || propertyName.Equals("MomentConvergence") ||
               propertyName.Equals("DisplacementConvergence") || propertyName.Equals("RotationConvergence"))
      {
        // For the four convergence switches, Off is shown with the ID_Remove entry, whereas the
        // next branch shows Off with ID_Off.
        ProgramControlType viewByVal = (ProgramControlType) GetProperty(propertyName);
        if (viewByVal == ProgramControlType.ProgramControlled)
        {
          return MELMEDEXSolverProxyStrings.ID_ProgramControlled;
        }
        else if (viewByVal == ProgramControlType.On)
        {
          return MELMEDEXSolverProxyStrings.ID_On;
        }
        else if (viewByVal == ProgramControlType.Off)
        {
          return MELMEDEXSolverProxyStrings.ID_Remove;
        }
      }
      else if (propertyName.Equals("WeakSprings") || propertyName.Equals("LineSearch") ||
                  propertyName.Equals("AutoTimeStepping"))
      {
        // WeakSprings, LineSearch and AutoTimeStepping display all three states with the plain
        // ProgramControlled, On and Off entries.
        ProgramControlType viewByVal = (ProgramControlType) GetProperty(propertyName);
        if (viewByVal == ProgramControlType.ProgramControlled)
        {
          return MELMEDEXSolverProxyStrings.ID_ProgramControlled;
        }
        else if (viewByVal == ProgramControlType.On)
        {
          return MELMEDEXSolverProxyStrings.ID_On;
        }
        else if (viewByVal == ProgramControlType.Off)
        {
          return MELMEDEXSolverProxyStrings.ID_Off;
        }
      }
      else if (propertyName.Equals("ForceConvergenceValue") || propertyName.Equals("MomentConvergenceValue") ||
               propertyName.Equals("DisplacementConvergenceValue") || propertyName.Equals("RotationConvergenceValue"))
      {
        double value = (double) GetProperty(propertyName);
        // Only zero gets a special label. A non-zero value leaves this branch without returning
        // and falls through to the base display string.
        if (value == 0)
        {
          return MELMEDEXSolverProxyStrings.ID_MELMEDEXCalculated;
        }
      }
      else if (propertyName.Equals("SpringStiffnessSetting"))
      {
        // The three stiffness modes match the three entries GetPredefinedStrings offers for
        // SpringStiffnessSetting.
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
      // Reached by unmatched names and by enum or convergence values that no branch above labels.
      return base.GetDisplayString(propertyName);
    }

    /// <summary>
    /// Populate the predefined string and value array for a choice-based property.
    /// </summary>
    /// <param name="propertyName">Property name</param>
    /// <param name="strings">A string array which contains the IDs of predefined string values</param>
    /// <param name="values">A uint array which contains predefined uint values</param>
    public override void GetPredefinedStrings(string propertyName, out string[] strings, out uint[] values)
    {
      // Both out arrays start as null, so names with no choice list return null for both. For
      // every list, strings[i] pairs with values[i].
      strings = null;
      values = null;
      if (propertyName.Equals("SolverTypeSetting"))
      {
        strings = new string[] { MELMEDEXSolverProxyStrings.ID_ProgramControlled, MELMEDEXSolverProxyStrings.ID_Direct, 
                                 MELMEDEXSolverProxyStrings.ID_Iterative };
        values = new uint[3];
        // Values 0, 1 and 2 follow the string order above: ProgramControlled, Direct, Iterative.
        values[0] = 0; values[1] = 1; values[2] = 2;
      }
      else if (propertyName.Equals("SpringStiffnessSetting"))
      {
        strings = new string[] { MELMEDEXSolverProxyStrings.ID_ProgramControlled, MELMEDEXSolverProxyStrings.ID_Factor, 
                                 MELMEDEXSolverProxyStrings.ID_Manual };
        values = new uint[3];
        // Values follow list position: ProgramControlled is 0, Factor is 1 and Manual is 2.
        values[0] = 0; values[1] = 1; values[2] = 2;
      }
      else if (propertyName.Equals("ForceConvergence") || propertyName.Equals("MomentConvergence") ||
               propertyName.Equals("DisplacementConvergence") || propertyName.Equals("RotationConvergence") ||
               propertyName.Equals("WeakSprings") || propertyName.Equals("AutoTimeStepping") ||
               propertyName.Equals("LineSearch"))
      {
        // One three-entry list shared by seven ProgramControlType properties, in the order
        // ProgramControlled, On, Off, with values 0, 1 and 2.
        strings = new string[] { MELMEDEXSolverProxyStrings.ID_ProgramControlled, MELMEDEXSolverProxyStrings.ID_On, MELMEDEXSolverProxyStrings.ID_Off };
        values = new uint[3];
        values[0] = 0; values[1] = 1; values[2] = 2;
      }
      else if (propertyName.Equals("CarryOverTimeStep") || propertyName.Equals("InertiaRelief") || 
               propertyName.Equals("LargeDeflection")) 
      { 
        // Two-state lists put Off first with value 0, the reverse of the On-before-Off order in
        // the three-state list.
        strings = new string[] { MELMEDEXSolverProxyStrings.ID_Off, MELMEDEXSolverProxyStrings.ID_On };
        values = new uint[2];
        values[0] = 0; values[1] = 1; 
      }
      else if (propertyName.Equals("DefinedBy"))
      { 
        strings = new string[] { MELMEDEXSolverProxyStrings.ID_Substeps, MELMEDEXSolverProxyStrings.ID_Time };
        values = new uint[2];
        // Substeps is 0 and Time is 1, following list position.
        values[0] = 0; values[1] = 1; 
      }
      else if (propertyName.Equals("CalculateStress") || propertyName.Equals("CalculateStrain") || 
               propertyName.Equals("SaveMelmedexDb") || propertyName.Equals("DeleteUnneededFiles") ||
               propertyName.Equals("NonlinearSolution")) 
      { 
        // No is 0 and Yes is 1, matching false and true.
        strings = new string[] { MELMEDEXSolverProxyStrings.ID_No, MELMEDEXSolverProxyStrings.ID_Yes };
        values = new uint[2];
        values[0] = 0; values[1] = 1; 
      }
      else if (propertyName.Equals("CalculateResultsAt")) 
      { 
        // MELMEDEX List has a different order for this selection
        strings = new string[] { MELMEDEXSolverProxyStrings.ID_AllTimePoints, MELMEDEXSolverProxyStrings.ID_LastTimePoint, 
                                 MELMEDEXSolverProxyStrings.ID_EquallySpacedTimePoints };
        // Values follow list position, so LastTimePoint gets 1 and EquallySpacedTimePoints gets 2
        // here.
        values = new uint[3];
        values[0] = 0; values[1] = 1; values[2] = 2; 
      }
      else if (propertyName.Equals("FutureAnalysis")) 
      {
        strings = new string[] { MELMEDEXSolverProxyStrings.ID_None, MELMEDEXSolverProxyStrings.ID_PrestressedAnalysis };
        values = new uint[2];
        // Unlike the other lists, these values come from casting the enum members, so they follow
        // the FutureIntent definition rather than list position.
        values[0] = (uint)FutureIntent.SaveNone; values[1] = (uint)FutureIntent.SaveFilesForPrestressedAnalysis;
      } 
    }

    /// <summary>
    /// Method to get the string for specified string id.
    /// </summary>
    /// <param name="id">A string to represent the id of the string.</param>
    /// <returns>Localized string</returns>
    public override string GetLocalizedString(string id)
    {
      // Looks up the ID in the MELMEDEXSolverProxyStrings resources for the current UI culture.
      // ResourceManager.GetString returns null when no resource has that name.
      return MELMEDEXSolverProxyStrings.ResourceManager.GetString(id);
    }

    /// <summary>
    /// Method to save the the content of the SolverSettings object.
    /// </summary>
    /// <param name="xmlWriter">An instance of the XmlWriter</param>
    public override void Save(XmlTextWriter xmlWriter)
    {
      // Writes a single Version element holding the four-part string 13.0.0.0. None of the setting
      // fields are written to the XML.
      Version currVersion = new Version(13, 0, 0, 0);
      xmlWriter.WriteElementString("Version", currVersion.ToString());       
    }

    /// <summary>
    /// Method to resume the the content of the SolverSettings object.
    /// </summary>
    /// <param name="xmlNode">An instance of an Xml node</param>
    public override void Resume(XmlNode xmlNode)
    {
      // Main Static Structural Node
      XmlNode rootNode = xmlNode.SelectSingleNode("StaticMechanicalSettings");

      // SelectSingleNode returns null when there is no StaticMechanicalSettings child.
      // ResumeStepControls then returns at once and leaves every field as it was.
      ResumeStepControls(rootNode);
    }

    /// <summary>
    /// Resume the Step Control Options values from the input .xml file.
    /// </summary>
    /// <param name="xmlNode">Static Structural settings node</param>
    private void ResumeStepControls(XmlNode xmlNode)
    {
      // A missing settings node leaves every field unchanged.
      if (xmlNode == null) return;

      XmlNodeList stepControlSubNodeList = xmlNode.SelectNodes("StepControls");

      // numberOfSteps becomes the count of StepControls children and is written to the field, so
      // no change event fires. Zero children gives zero, which IsValid then flags for
      // NumberOfSteps.
      numberOfSteps = stepControlSubNodeList.Count;
      foreach (XmlNode nNode in stepControlSubNodeList)
      {
        // Each step's EndTime overwrites the same field. After three StepControls nodes with end
        // times 1, 2 and 3, stepEndTime holds 3, and a step with no EndTime keeps the previous
        // value.
        XmlNode qNode = nNode.SelectSingleNode("EndTime");
        if (qNode != null)
          stepEndTime = Quantity.Parse(qNode.InnerText);
      }
    }

    #endregion ISettings Methods

    #region Public Properties

    #region Step Controls Options
    /// <summary>
    /// Gets/Sets the Number Of Steps
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_NumberOfSteps", Group = "ID_StepControls")]
    public int NumberOfSteps
    {
      get
      {
        return numberOfSteps;
      }
      set
      {
        // Every setter routes through SetPropertyAndFireEvent with a lambda naming its property.
        // The constructor's handler compares event names with property-name strings, as do the
        // sheet methods above, so renaming a property means updating those strings too.
        SetPropertyAndFireEvent(ref numberOfSteps, value, () => NumberOfSteps);
      }
    }

    /// <summary>
    /// Gets/Sets the Current Step Number
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_CurrentStepNumber", Group = "ID_StepControls")]
    public int CurrentStepNumber
    {
      get
      {
        return currentStepNumber;
      }
      set
      {
        // Changing the step number changes what AllowDisplay shows. Above 1, CarryOverTimeStep
        // appears, and with carry-over On the initial substep and initial time step rows
        // disappear.
        SetPropertyAndFireEvent(ref currentStepNumber, value, () => CurrentStepNumber);
      }
    }

    /// <summary>
    /// Gets/Sets the Step End Time
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_StepEndTime", Group = "ID_StepControls")]
    public Quantity StepEndTime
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
    /// Gets/Sets whether AutoTimeStepping is used
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_AutoTimeStepping", Group = "ID_StepControls")]
    public ProgramControlType AutoTimeStepping
    {
      get
      {
        return autoTimeStepping;
      }
      set
      {
        // Besides visibility, this also changes the style GetType reports for the three time-step
        // bounds.
        SetPropertyAndFireEvent(ref autoTimeStepping, value, () => AutoTimeStepping);
      }
    }

    /// <summary>
    /// Gets/Sets DefinedbY
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_DefineBy", Group = "ID_StepControls")]
    public AutoTimeSteppingDefinedBy DefinedBy
    {
      get
      {
        return definedBy;
      }
      set
      {
        // Switching between Substeps and Time swaps the substep rows for the time-step rows in
        // AllowDisplay, and the hidden rows keep their values.
        SetPropertyAndFireEvent(ref definedBy, value, () => DefinedBy);
      }
    }

    /// <summary>
    /// Gets/Sets whether Carry Over Time Step is used
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_CarryOverTimeStep", Group = "ID_StepControls")]
    public OffOn CarryOverTimeStep
    {
      get
      {
        return carryOverTimeStep;
      }
      set
      {
        // Has effect on the sheet only when automatic stepping is On and the current step is above
        // 1.
        SetPropertyAndFireEvent(ref carryOverTimeStep, value, () => CarryOverTimeStep);
      }
    }

    /// <summary>
    /// Gets/Sets Initial Substeps
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_InitialSubsteps", Group = "ID_StepControls")]
    public int InitialSubsteps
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
    /// <summary>
    /// Gets/Sets Minimum Substeps
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_MinimumSubsteps", Group = "ID_StepControls")]
    public int MinimumSubsteps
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

    /// <summary>
    /// Gets/Sets Maximum Substeps
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_MaximumSubsteps", Group = "ID_StepControls")]
    public int MaximumSubsteps
    {
      get
      {
        return maximumSubsteps;
      }
      set
      {
        // IsValid rejects exactly zero but does not compare this with the minimum or initial
        // counts.
        SetPropertyAndFireEvent(ref maximumSubsteps, value, () => MaximumSubsteps);
      }
    }

    /// <summary>
    /// Gets/Sets Initial Time Step
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_InitialTimeStep", Group = "ID_StepControls")]
    public Quantity InitialTimeStep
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
    /// Gets/Sets Minimum Time Step
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_MinimumTimeStep", Group = "ID_StepControls")]
    public Quantity MinimumTimeStep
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

    /// <summary>
    /// Gets/Sets Maximum Time Step
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_MaximumTimeStep", Group = "ID_StepControls")]
    public Quantity MaximumTimeStep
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
    /// Gets/Sets Number of Substeps
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_NumberOfSubsteps", Group = "ID_StepControls")]
    public int NumberOfSubSteps
    {
      get
      {
        return numberOfSubSteps;
      }
      set
      {
        // Shown only when automatic stepping is Off and defined by substeps. Zero fails IsValid.
        SetPropertyAndFireEvent(ref numberOfSubSteps, value, () => NumberOfSubSteps);
      }
    }

    /// <summary>
    /// Gets/Sets Time step
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_TimeStep", Group = "ID_StepControls")]
    public Quantity TimeStep
    {
      get
      {
        return timeStep;
      }
      set
      {
        // GetType has no branch for TimeStep, so it reports the String style, while
        // GetDisplayString formats it as a quantity.
        SetPropertyAndFireEvent(ref timeStep, value, () => TimeStep);
      }
    }

    #endregion Step Controls Options

    #region Solver Controls Options

    /// <summary>
    /// Property Solver Type
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_SolverType", Group = "ID_SolverControls")]
    public SolverType SolverTypeSetting
    {
      get
      {
        return solverType;
      }
      set
      {
        // Displayed through the three SolverType branches in GetDisplayString and offered as a
        // three-entry list.
        SetPropertyAndFireEvent(ref solverType, value, () => SolverTypeSetting);
      }
    }

    /// <summary>
    /// Gets/Sets the value of the Weak Springs solver option
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_WeakSprings", Group = "ID_SolverControls")]
    public ProgramControlType WeakSprings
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
    /// Gets/Sets the value of the springStiffness.
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_SpringStiffness", Group = "ID_SolverControls")]
    public SpringStiffness SpringStiffnessSetting
    {
      get
      {
        return springStiffness;
      }
      set
      {
        // Changing the mode switches which of SpringStiffnessFactor and SpringStiffnessValue
        // AllowDisplay shows. The hidden one keeps its value.
        SetPropertyAndFireEvent(ref springStiffness, value, () => SpringStiffnessSetting);
      }
    }

    /// <summary>
    /// Gets/Sets the value of the springStiffnessFactor.
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_SpringStiffnessFactor", Group = "ID_SolverControls")]
    public double SpringStiffnessFactor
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

    /// <summary>
    /// Gets/Sets the value of the springStiffnessValue.
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_SpringStiffnessValue", Group = "ID_SolverControls")]
    public double SpringStiffnessValue
    {
      get
      {
        return springStiffnessValue;
      }
      set
      {
        // Must be greater than zero to pass IsValid, and it is shown only in Manual mode with weak
        // springs On.
        SetPropertyAndFireEvent(ref springStiffnessValue, value, () => SpringStiffnessValue);
      }
    }

    /// <summary>
    /// Property Large Deflection
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_LargeDeflection", Group = "ID_SolverControls")]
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
    /// Property Inertia Relief
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_InertiaRelief", Group = "ID_SolverControls")]
    public OffOn InertiaRelief
    {
      get
      {
        return inertiaRelief;
      }
      set
      {
        SetPropertyAndFireEvent(ref inertiaRelief, value, () => InertiaRelief);
      }
    }

    #endregion Solver Controls Options

    #region Nonlinear Controls Options

    /// <summary>
    /// Gets/Sets the value of the forceConvergence
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_ForceConvergence", Group = "ID_NonlinearControls")]
    public ProgramControlType ForceConvergence
    {
      get
      {
        return forceConvergence;
      }
      set
      {
        // Setting this to On reveals the value and tolerance rows, plus the minimum reference when
        // the value is zero.
        SetPropertyAndFireEvent(ref forceConvergence, value, () => ForceConvergence);
      }
    }

    /// <summary>
    /// Gets/Sets the value of the forceConvergence
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_Value", Group = "ID_NonlinearControls")]
    public double ForceConvergenceValue
    {
      get
      {
        return forceConvergenceValue;
      }
      set
      {
        // Zero is displayed with the ID_MELMEDEXCalculated entry and shows the minimum reference
        // row, while any other number hides it.
        SetPropertyAndFireEvent(ref forceConvergenceValue, value, () => ForceConvergenceValue);
      }
    }

    /// <summary>
    /// Gets/Sets the value of the forceConvergence
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_Tolerance", Group = "ID_NonlinearControls")]
    public double ForceConvergenceTolerance
    {
      get
      {
        return forceConvergenceTolerance;
      }
      set
      {
        // Displayed with a percent sign appended and must be greater than zero to pass IsValid.
        SetPropertyAndFireEvent(ref forceConvergenceTolerance, value, () => ForceConvergenceTolerance);
      }
    }

    /// <summary>
    /// Gets/Sets the value of the forceConvergence
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_MinimumReference", Group = "ID_NonlinearControls")]
    public double ForceConvergenceMinimumReference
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
    /// Gets/Sets the value of the momentConvergence
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_MomentConvergence", Group = "ID_NonlinearControls")]
    public ProgramControlType MomentConvergence
    {
      get
      {
        return momentConvergence;
      }
      set
      {
        // Controls the moment Value, Tolerance and MinimumReference rows by the same rule as force
        // convergence.
        SetPropertyAndFireEvent(ref momentConvergence, value, () => MomentConvergence);
      }
    }

    /// <summary>
    /// Gets/Sets the value of the momentConvergence
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_Value", Group = "ID_NonlinearControls")]
    public double MomentConvergenceValue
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

    /// <summary>
    /// Gets/Sets the value of the momentConvergence
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_Tolerance", Group = "ID_NonlinearControls")]
    public double MomentConvergenceTolerance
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

    /// <summary>
    /// Gets/Sets the value of the momentConvergence
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_MinimumReference", Group = "ID_NonlinearControls")]
    public double MomentConvergenceMinimumReference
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

    /// <summary>
    /// Gets/Sets the value of the displacementConvergence
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_DisplacementConvergence", Group = "ID_NonlinearControls")]
    public ProgramControlType DisplacementConvergence
    {
      get
      {
        return displacementConvergence;
      }
      set
      {
        // Controls the displacement rows by the same rule as force convergence. Its minimum
        // reference starts at 0.0 rather than 0.01.
        SetPropertyAndFireEvent(ref displacementConvergence, value, () => DisplacementConvergence);
      }
    }

    /// <summary>
    /// Gets/Sets the value of the displacementConvergence
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_Value", Group = "ID_NonlinearControls")]
    public double DisplacementConvergenceValue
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

    /// <summary>
    /// Gets/Sets the value of the displacementConvergence
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_Tolerance", Group = "ID_NonlinearControls")]
    public double DisplacementConvergenceTolerance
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

    /// <summary>
    /// Gets/Sets the value of the displacementConvergence
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_MinimumReference", Group = "ID_NonlinearControls")]
    public double DisplacementConvergenceMinimumReference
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

    /// <summary>
    /// Gets/Sets the value of the rotationConvergence
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_RotationConvergence", Group = "ID_NonlinearControls")]
    public ProgramControlType RotationConvergence
    {
      get
      {
        return rotationConvergence;
      }
      set
      {
        // Controls the rotation rows by the same rule as force convergence, and is labelled Remove
        // rather than Off when switched off.
        SetPropertyAndFireEvent(ref rotationConvergence, value, () => RotationConvergence);
      }
    }

    /// <summary>
    /// Gets/Sets the value of the rotationConvergence
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_Value", Group = "ID_NonlinearControls")]
    public double RotationConvergenceValue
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

    /// <summary>
    /// Gets/Sets the value of the rotationConvergence
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_Tolerance", Group = "ID_NonlinearControls")]
    public double RotationConvergenceTolerance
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

    /// <summary>
    /// Gets/Sets the value of the rotationConvergence
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_MinimumReference", Group = "ID_NonlinearControls")]
    public double RotationConvergenceMinimumReference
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

    /// <summary>
    /// Property Line Search
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_LineSearch", Group = "ID_NonlinearControls")]
    public ProgramControlType LineSearch
    {
      get
      {
        return lineSearch;
      }
      set
      {
        // Offered and displayed as the three-state ProgramControlled, On, Off choice, and always
        // visible.
        SetPropertyAndFireEvent(ref lineSearch, value, () => LineSearch);
      }
    }

    #endregion Nonlinear Controls Options

    #region Output Options

    /// <summary>
    /// Gets/Sets the value of the calculateStress.
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_CalculateStress", Group = "ID_OutputControls")]
    public bool CalculateStress
    {
      get
      {
        return calculateStress;
      }
      set
      {
        // The FutureAnalysis change handler can also set the backing field to true directly,
        // bypassing this setter and its event.
        SetPropertyAndFireEvent(ref calculateStress, value, () => CalculateStress);
      }
    }

    /// <summary>
    /// Gets/Sets the value of the calculateStrain.
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_CalculateStrain", Group = "ID_OutputControls")]
    public bool CalculateStrain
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


    /// <summary>
    /// Property Calculate Results At
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_CalculateResultsAt", Group = "ID_OutputControls")]
    public ResultCalculationTimePoints CalculateResultsAt
    {
      get
      {
        return calculateResultsAt;
      }
      set
      {
        // Switching to EquallySpacedTimePoints reveals NumberOfTimePoints, and any other choice
        // hides it.
        SetPropertyAndFireEvent(ref calculateResultsAt, value, () => CalculateResultsAt);
      }
    }

    /// <summary>
    /// The number of result sets saved to the database
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_NumberOfTimePoints", Group = "ID_OutputControls")]
    public int NumberOfTimePoints
    {
      get
      {
        return numberOfTimePoints;
      }
      set
      {
        // Shown only for equally spaced results, and it must be at least 1 to pass IsValid.
        SetPropertyAndFireEvent(ref numberOfTimePoints, value, () => NumberOfTimePoints);
      }
    }

    #endregion Output Options

    #region Analysis Data Management Options

    /// <summary>
    /// Gets/Sets the value of the solverFilesDirectory.
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_SolverFilesDirectory", Group = "ID_AnalysisDataManagement")]
    public string SolverFilesDirectory
    {
      get
      {
        return solverFilesDirectory;
      }
      set
      {
        // AllowEdit omits this name, so the property sheet treats the directory as read-only.
        SetPropertyAndFireEvent(ref solverFilesDirectory, value, () => SolverFilesDirectory);
      }
    }

    /// <summary>
    /// Property specifies the expected future intent of the current analysis
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_FutureAnalysis", Group = "ID_AnalysisDataManagement")]
    public FutureIntent FutureAnalysis
    {
      get
      {
        return futureAnalysis;
      }
      set
      {
        // Its change event carries the name the constructor's handler treats specially: it forces
        // CalculateStress on when the value is not SaveNone and requests a full refresh.
        SetPropertyAndFireEvent(ref futureAnalysis, value, () => FutureAnalysis);
      }
    }

    /// <summary>
    /// Gets/Sets the Save MELMEDEX Db Indicator
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_SaveANSYSdb", Group = "ID_AnalysisDataManagement")]
    public bool SaveMelmedexDb
    {
      get
      {
        return saveMelmedexDb;
      }
      set
      {
        // Displayed and edited as a No/Yes choice, and set to true by default.
        SetPropertyAndFireEvent(ref saveMelmedexDb, value, () => SaveMelmedexDb);
      }
    }

    /// <summary>
    /// Property Delete Unneeded Files
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_DeleteUnneededFiles", Group = "ID_AnalysisDataManagement")]
    public bool DeleteUnneededFiles
    {
      get
      {
        return deleteUnneededFiles;
      }
      set
      {
        // Edited as a No/Yes choice. GetType lists it with the IndexedList choices.
        SetPropertyAndFireEvent(ref deleteUnneededFiles, value, () => DeleteUnneededFiles);
      }
    }

    /// <summary>
    /// Property Nonlinear Solution
    /// </summary>
    [Spec(Exposure = ExposureLevel.Internal, Label = "ID_NonlinearSolution", Group = "ID_AnalysisDataManagement")]
    public bool NonlinearSolution
    {
      get
      {
        return nonlinearSolution;
      }
      set
      {
        // Displayed as No/Yes but left out of AllowEdit, so the sheet shows it read-only.
        SetPropertyAndFireEvent(ref nonlinearSolution, value, () => NonlinearSolution);
      }
    }

    #endregion Analysis Data Management

    #endregion Public Properties

  }
}
