using System;
using System.Collections.Generic;   //List etc.
using System.Linq; 
using Melmedex.Core.DataModel.DataObjects; 
using Melmedex.Core.DataSpecs;    //Spec
using Melmedex.SolverManager.ServerLib; 
using Melmedex.Core.DataModel;//DataEntity


namespace Melmedex.SolverManager.Proxies.MELMEDEX
{
    /// <summary>
    /// MELMEDEXStaticEmagSettings class member variables summary:
    /// The following table lists the class member variables for the MELMEDEXStaticEmagSettings class:
    /// Name	           Value Type	                Description                            Default Property
    /// solverType	       SolverType	                SolverType member variable
    /// csgConvergence	   MELMEDEX.ProgramControlType	    Convergence control
    /// ampsConvergence    MELMEDEX.ProgramControlType	    Convergence control
    /// csgConvergenceValue	    double	                Non linear convergence value
    /// ampsConvergenceValue    double	                Non linear convergence value
    /// csgConvergenceTolerance	        double	        Tolerance for csg field convergence
    /// ampsConvergenceTolerance    double	            Tolerance for amps field convergence
    /// csgConvergenceMinimumReference  double	        Minimum reference for csg field convergence
    /// ampsConvergenceMinimumReference	double	        Minimum reference for amps field convergence
    /// solverFilesDirectory	string	                Path of the solver files
    /// futureAnalysis	        MELMEDEX.FutureIntent	    To save the solver files    
    /// saveMelmedexDb	            bool	                Set to save the MELMEDEX database file (y,n)
    /// deleteUnneededFiles	    bool	                Set to delete the scratch files (y,n)
    /// nonlinearSolution	    bool	                Set nonlinear solution (y,n)
    /// </summary>
    [DataEntity(Exposure = ExposureLevel.Application)]
    [Serializable]
    public class MELMEDEXStaticEmagSettings : SolverSettings
    {
        /// <summary>
        /// MELMEDEXStaticEmagSettings constructor; initializes member variables:
        /// Member variable   Value
        /// solverType        SolverType.ProgramControlled
        /// csgConvergence    ProgramControlType.ProgramControlled
        /// ampsConvergence   ProgramControlType.ProgramControlled
        /// csgConvergenceValue    0  
        /// ampsConvergenceValue   0
        /// csgConvergenceTolerance           0                
        /// ampsConvergenceTolerance          0                
        /// csgConvergenceMinimumReference    0         
        /// ampsConvergenceMinimumReference   0  
        /// solverFilesDirectory   Path.GetTempPath()  
        /// futureAnalysis         FutureIntent.SaveNone
        /// saveMelmedexDb            true
        /// deleteUnneededFiles    true
        /// nonlinearSolution      false
        /// </summary>
        public MELMEDEXStaticEmagSettings()
        {
            // All numeric convergence settings start at 0. IsValid rejects a tolerance of 0, and a
            // value of 0 is displayed as calculated by MELMEDEX.
            solverType = SolverType.ProgramControlled;
            csgConvergence = ProgramControlType.ProgramControlled;
            // A value of 0 is what makes the minimum reference row eligible for display once the
            // criterion is turned On.
            csgConvergenceValue = 0;
            csgConvergenceTolerance = 0;
            csgConvergenceMinimumReference = 0;
            //
            ampsConvergence = ProgramControlType.ProgramControlled;
            ampsConvergenceValue = 0;
            ampsConvergenceTolerance = 0;
            ampsConvergenceMinimumReference = 0;
            //
            solverFilesDirectory = System.IO.Path.GetTempPath();

            futureAnalysis = FutureIntent.SaveNone;
            saveMelmedexDb = true;
            deleteUnneededFiles = true;
            nonlinearSolution = false;
        }

        #region Methods overriden from the base class DataObject

        /// <summary>
        /// Overriden from the IPropertyMap. To check if a property should allowd to be displayed.
        /// The propertys to be displayed will be:
        /// SolverTypeSetting
        /// CsgConvergence, CsgConvergenceValue, CsgConvergenceTolerance, CsgConvergenceMinimumReference 
        /// AmpsConvergence, AmpsConvergenceValue, AmpsConvergenceTolerance, AmpsConvergenceMinimumReference
        /// FutureAnalysis, SolverFilesDirectory, SaveMelmedexDb, DeleteUnneededFiles,  
        /// NonlinearSolution
        /// </summary>
        /// <param name="propertyName"></param>
        public override bool AllowDisplay(string propertyName)
        {
                // These rows are always shown. The names must match the property names exactly,
                // since string equality is ordinal and case-sensitive. A name that matches nothing
                // falls through to false.
                if ((propertyName == "SolverTypeSetting") || 
                    (propertyName == "CsgConvergence") || 
                    (propertyName == "AmpsConvergence") || 
                   
                    (propertyName == "FutureAnalysis") ||
                    (propertyName == "SolverFilesDirectory") || 
                    (propertyName == "SaveMelmedexDb") || 
                    (propertyName == "DeleteUnneededFiles") || 
                    
                    (propertyName == "NonlinearSolution"))
                {
                    return true;
                }
                else if ((propertyName == "CsgConvergenceTolerance") || 
                    (propertyName == "CsgConvergenceValue"))
                {
                    // Value and tolerance are offered only while the CSG criterion is On. Under
                    // ProgramControlled or Off both rows are hidden, although AllowEdit still
                    // accepts them.
                    return (csgConvergence == ProgramControlType.On);
                }
                else if (propertyName == "CsgConvergenceMinimumReference")
                {
                    // The minimum reference row appears only when the criterion is On and the
                    // value is exactly 0.0, the value that GetDisplayString shows as calculated by
                    // MELMEDEX. Any nonzero value, even 0.0001, hides the row, so a reference is
                    // offered only while the solver supplies the value.
                    return ((csgConvergence == ProgramControlType.On)&& (csgConvergenceValue==0.0));
                }
                else if ((propertyName == "AmpsConvergenceTolerance") || 
                         (propertyName == "AmpsConvergenceValue")
                        )
                {
                    // Amps value and tolerance follow AmpsConvergence alone, whatever the CSG
                    // criterion is set to.
                    return ampsConvergence == ProgramControlType.On;
                }
                else if (propertyName == "AmpsConvergenceMinimumReference")
                {
                    // Same rule as for CSG: On and a value of exactly 0.0. The amps rows depend
                    // only on the amps settings, never on the CSG ones.
                    return ((ampsConvergence == ProgramControlType.On) &&(ampsConvergenceValue == 0.0));
                }
                // Any name not listed above, including null, is hidden.
                return false;
        }

        /// <summary>
        /// Overriden from the IPropertyMap to check if a property is allowed to be edited.
        /// The following properties will be always allowed to edit:
        /// SolverTypeSetting
        /// CsgConvergence
        /// AmpsConvergence
        /// CsgConvergenceTolerance
        /// AmpsConvergenceTolerance
        /// CsgConvergenceValue
        /// AmpsConvergenceValue
        /// CsgConvergenceMinimumReference
        /// AmpsConvergenceMinimumReference
        /// SaveMelmedexDb
        /// DeleteUnneededFiles
        /// </summary>
        /// <param name="propertyName"></param>
        public override bool AllowEdit(string propertyName)
        {
            // FutureAnalysis, SolverFilesDirectory and NonlinearSolution are shown by AllowDisplay
            // but are absent from this list, so the sheet cannot edit them.
            if ((propertyName == "SolverTypeSetting") ||
                (propertyName == "CsgConvergence") ||
                (propertyName == "AmpsConvergence") ||
                (propertyName == "CsgConvergenceTolerance") ||
                (propertyName == "AmpsConvergenceTolerance") ||
                (propertyName == "CsgConvergenceValue") ||
                (propertyName == "AmpsConvergenceValue") ||
                (propertyName == "CsgConvergenceMinimumReference") ||
                (propertyName == "AmpsConvergenceMinimumReference") ||
                (propertyName == "SaveMelmedexDb") ||
                (propertyName == "DeleteUnneededFiles"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Overriden from SolverSettings to check if a property is valid.
        /// </summary>
        /// <param name="propertyName"></param>
        public override bool IsValid(string propertyName)
        {
            // Only the two tolerances are checked. Every other property, including the convergence
            // values and minimum references, is always reported valid.
            if (propertyName == "CsgConvergenceTolerance")
            {
                // Zero and negative tolerances are invalid. The constructor sets 0, so a new
                // object reports CsgConvergenceTolerance invalid until a positive value is set.
                if (csgConvergenceTolerance <= 0)
                    return false;
            }
            else if (propertyName == "AmpsConvergenceTolerance")
            {
                // Same rule for the amps tolerance: the constructor default of 0 and anything
                // below it are rejected.
                if (ampsConvergenceTolerance <= 0)
                    return false;
            }
            return true;
        }


        /// <summary>
        /// Overriden from the IPropertyMap to get PropertyItemStyles
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public override PropertyItemStyles GetType(string propertyName)
        {
            // Choice properties get the custom style and take their entries from
            // GetPredefinedStrings. Each name here needs a matching branch there.
            if ((propertyName == "SolverTypeSetting") ||
                (propertyName == "CsgConvergence") ||
                (propertyName == "AmpsConvergence") ||
                (propertyName == "FutureAnalysis") ||
                (propertyName == "SaveMelmedexDb") ||
                (propertyName == "DeleteUnneededFiles") ||
                (propertyName == "NonlinearSolution")
               )
            {
                return PropertyItemStyles.CUSTOMBASE;
            }
            else if (propertyName == "SolverFilesDirectory")
            {
                // The directory gets no style, and AllowEdit leaves it out, so it is display-only.
                return PropertyItemStyles.NOSTYLE;
            }
            // Everything else falls here: the numeric convergence values, tolerances and minimum
            // references, all edited as a line edit.
            return PropertyItemStyles.LINEEDITBASE;
        }

        /// <summary>
        /// Overriden from the IPropertyMap to get the display string for a property.
        /// </summary>
        /// <param name="propertyName"></param>
        public override string GetDisplayString(string propertyName)
        {
            // An enum value not matched by one of these branches falls through to
            // base.GetDisplayString.
            if (propertyName == "SolverTypeSetting")
            {
                if (solverType == SolverType.ProgramControlled)
                    return Localization.MELMEDEXSolverProxyStrings.ID_ProgramControlled;
                else if (solverType == SolverType.Direct)
                    return Localization.MELMEDEXSolverProxyStrings.ID_Direct;
                else if (solverType == SolverType.Iterative)
                    return Localization.MELMEDEXSolverProxyStrings.ID_Iterative;
            }
            else if ((propertyName == "CsgConvergenceValue") || (propertyName == "AmpsConvergenceValue"))
            {
                // A value of 0.0 is shown as calculated by MELMEDEX rather than as a number. Any
                // other value drops through to the base formatting at the end.
                double val = (double)GetProperty(propertyName);
                if (val == 0.0)
                    return Localization.MELMEDEXSolverProxyStrings.ID_MELMEDEXCalculated;
            }
            else if ((propertyName == "CsgConvergence") || (propertyName == "AmpsConvergence" ))
            {
                ProgramControlType val = (ProgramControlType)GetProperty(propertyName);
                if (val == ProgramControlType.ProgramControlled)
                    return Localization.MELMEDEXSolverProxyStrings.ID_ProgramControlled;
                else if (val == ProgramControlType.On)
                    return Localization.MELMEDEXSolverProxyStrings.ID_On;
                else if (val == ProgramControlType.Off)
                    return Localization.MELMEDEXSolverProxyStrings.ID_Off;
            }
            else if (propertyName == "FutureAnalysis")
            {
                if (futureAnalysis == FutureIntent.SaveNone)
                    return Localization.MELMEDEXSolverProxyStrings.ID_None;
                else if (futureAnalysis == FutureIntent.SaveRestartFiles)
                    return Localization.MELMEDEXSolverProxyStrings.ID_RestartFiles;
            }
            else if ((propertyName == "SaveMelmedexDb") || (propertyName == "DeleteUnneededFiles") || (propertyName == "NonlinearSolution"))
            {
                // Booleans show as the localized Yes or No, matching the No 0 and Yes 1 pairing in
                // GetPredefinedStrings.
                bool val = (bool)GetProperty(propertyName);
                if (val)
                    return Localization.MELMEDEXSolverProxyStrings.ID_Yes;
                else
                    return Localization.MELMEDEXSolverProxyStrings.ID_No;
            }
            return base.GetDisplayString(propertyName);
        }

        /// <summary>
        /// Overriden from the IPropertyMap to get the predefined strings for a 
        /// property to be disaplyed in combo box.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="strings"></param>
        /// <param name="values"></param>
        public override void GetPredefinedStrings(string propertyName, out string[] strings, out uint[] values)
        {
             // Out parameters must be assigned on every path. Properties without a choice list get
             // null for both arrays.
             strings = null;
            values = null;
            if (propertyName == "FutureAnalysis")
            {
                strings = new string[] { Localization.MELMEDEXSolverProxyStrings.ID_SaveNone,
                                         Localization.MELMEDEXSolverProxyStrings.ID_SaveRestartFiles };
                // Values are cast from FutureIntent, so they follow the enum's numbering. Strings
                // and values pair by index.
                values = new uint[] { (uint)FutureIntent.SaveNone, (uint)FutureIntent.SaveRestartFiles };
            }
            else if (propertyName == "SolverTypeSetting")
            {
                strings = new string[] { Localization.MELMEDEXSolverProxyStrings.ID_ProgramControlled,
                                         Localization.MELMEDEXSolverProxyStrings.ID_Direct,
                                         Localization.MELMEDEXSolverProxyStrings.ID_Iterative};
                // These are literals rather than casts from SolverType. They stay correct only
                // while SolverType's underlying values are 0, 1 and 2 in the order of the strings.
                values = new uint[] { 0, 1, 2 };
            }
            else if ((propertyName == "SaveMelmedexDb")||(propertyName == "DeleteUnneededFiles") || 
                (propertyName == "NonlinearSolution"))
            {
                strings = new string[] { Localization.MELMEDEXSolverProxyStrings.ID_No,
                                         Localization.MELMEDEXSolverProxyStrings.ID_Yes };
                // No maps to 0 and Yes to 1, the same as false and true.
                values = new uint[] { 0, 1 };
            }
            else if ((propertyName == "CsgConvergence") || (propertyName == "AmpsConvergence"))
            {
                strings = new string[] { Localization.MELMEDEXSolverProxyStrings.ID_ProgramControlled,
                                         Localization.MELMEDEXSolverProxyStrings.ID_On,
                                         Localization.MELMEDEXSolverProxyStrings.ID_Off};
                // Literal values again. They must stay aligned with ProgramControlType in the
                // order ProgramControlled, On, Off.
                values = new uint[] { 0, 1, 2 };
            }
        }

        /// <summary>
        /// Overriden from IPropertyMap to get localized strings. 
        /// This called when the DataEntity serializes. If and only the IPropertyMap exists on the
        /// DataEntity the localized strings are stored inside a property.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public override string GetLocalizedString(string id)
        {
            // ResourceManager.GetString returns null for an id that is not in the resource set.
            return Localization.MELMEDEXSolverProxyStrings.ResourceManager.GetString(id);
        }
        #endregion Methods overriden from the base class DataObject

        #region Members
        /// <summary>
        /// member variable solverType of SolverType
        /// </summary>
        SolverType solverType;

        /// <summary>
        /// member variable MELMEDEX.ProgramControlType for csgConvergence
        /// </summary>
        ProgramControlType csgConvergence;

        /// <summary>
        /// member variable MELMEDEX.ProgramControlType for ampsConvergence
        /// </summary>
        ProgramControlType ampsConvergence;

        /// <summary>
        /// member variable double for csgConvergenceValue
        /// </summary>
        double csgConvergenceValue;
        /// <summary>
        /// member variable double for csgConvergenceTolerance
        /// </summary>
        double csgConvergenceTolerance;
        /// <summary>
        /// member variable double for csgConvergenceMinimumReference
        /// </summary>
        double csgConvergenceMinimumReference;
        /// <summary>
        /// member variable double for ampsConvergenceValue
        /// </summary>
        double ampsConvergenceValue;
        /// <summary>
        /// member variable double for ampsConvergenceTolerance
        /// </summary>
        double ampsConvergenceTolerance;
        /// <summary>
        /// member variable double for ampsConvergenceMinimumReference
        /// </summary>
        double ampsConvergenceMinimumReference;

        /// <summary>
        /// member variable to hold path to solver files directory
        /// </summary>
        string solverFilesDirectory;

        /// <summary>
        /// member variable to save files or not
        /// </summary>
        FutureIntent futureAnalysis;

        /// <summary>
        /// member variable to save the MELMEDEX db file
        /// </summary>
        bool saveMelmedexDb;

        /// <summary>
        /// member variable to delete scratch files
        /// </summary>
        bool deleteUnneededFiles;

        /// <summary>
        /// member variable to solve for nonlinear solution
        /// </summary>
        bool nonlinearSolution;
        #endregion Members

        #region Properties

        /// <summary>
        /// Property for member variable solverType of SolverType for get and set
        /// </summary>
        [Spec(Exposure = ExposureLevel.Application,
            Label = "ID_SolverType",
            Group = "ID_SolverControls")]
        public SolverType SolverTypeSetting
        {
            get { return solverType; }
            // The lambda names the property for the change event. It must stay in step with the
            // "SolverTypeSetting" strings used in the property-map methods.
            set { SetPropertyAndFireEvent<SolverType>(ref solverType, value, () => this.SolverTypeSetting); }
        }

        /// <summary>
        /// Property for CSG convergence for get and set
        /// </summary>
        [Spec(Exposure = ExposureLevel.Application,
            Label = "ID_CSGConvergence",
            Group = "ID_NonlinearControls")]
        public ProgramControlType CsgConvergence
        {
            get { return csgConvergence; }
            // Changing this shows or hides the CSG value, tolerance and minimum reference rows
            // through AllowDisplay.
            set { SetPropertyAndFireEvent<ProgramControlType>(ref csgConvergence, value, () => this.CsgConvergence); }
        }

        /// <summary>
        /// Property for the csg convergence value for the get and set
        /// </summary>
        [Spec(Exposure = ExposureLevel.Application,
            Label = "ID_Value",
            Group = "ID_NonlinearControls")]
        public double CsgConvergenceValue
        {
            get { return csgConvergenceValue; }
            // Moving this away from 0 hides the CSG minimum reference row.
            set { SetPropertyAndFireEvent<double>(ref csgConvergenceValue, value, () => this.CsgConvergenceValue); }
        }

        /// <summary>
        /// Property for CsgConvergenceTolerance for get and set
        /// </summary>
        [Spec(Exposure = ExposureLevel.Application,
            Label = "ID_Tolerance",
            Group = "ID_NonlinearControls")]
        public double CsgConvergenceTolerance
        {
            get { return csgConvergenceTolerance; }
            set { SetPropertyAndFireEvent<double>(ref csgConvergenceTolerance, value, () => this.CsgConvergenceTolerance); }
        }

        /// <summary>
        /// property for CsgConvergenceMinimumReference for get and set
        /// </summary>
        [Spec(Exposure = ExposureLevel.Application,
            Label = "ID_MinimumReference",
            Group = "ID_NonlinearControls")]
        public double CsgConvergenceMinimumReference
        {
            get { return csgConvergenceMinimumReference; }
            set { SetPropertyAndFireEvent<double>(ref csgConvergenceMinimumReference, value, () => this.CsgConvergenceMinimumReference); }
        }

        /// <summary>
        /// Property for Amps convergence in get and set
        /// </summary>
        [Spec(Exposure = ExposureLevel.Application,
            Label = "ID_AMPSConvergence",
            Group = "ID_NonlinearControls")]
        public ProgramControlType AmpsConvergence
        {
            get { return ampsConvergence; }
            // Changing this shows or hides the amps value, tolerance and minimum reference rows.
            set { SetPropertyAndFireEvent<ProgramControlType>(ref ampsConvergence, value, () => this.AmpsConvergence); }
        }

        /// <summary>
        /// property for ampsConvergenceValue for get and set
        /// </summary>
        [Spec(Exposure = ExposureLevel.Application,
            Label = "ID_Value",
            Group = "ID_NonlinearControls")]
        public double AmpsConvergenceValue
        {
            get { return ampsConvergenceValue; }
            // Moving this away from 0 hides the amps minimum reference row.
            set { SetPropertyAndFireEvent<double>(ref ampsConvergenceValue, value, () => AmpsConvergenceValue); }
        }

        /// <summary>
        /// Property for AmpsConvergenceTolerance for get and set
        /// </summary>
        [Spec(Exposure = ExposureLevel.Application,
            Label = "ID_Tolerance",
            Group = "ID_NonlinearControls")]
        public double AmpsConvergenceTolerance
        {
            get { return ampsConvergenceTolerance; }
            set { SetPropertyAndFireEvent<double>(ref ampsConvergenceTolerance, value, () => this.AmpsConvergenceTolerance); }
        }

        /// <summary>
        /// Property for AmpsConvergenceMinimumReference for get and set
        /// </summary>
        [Spec(Exposure = ExposureLevel.Application,
            Label = "ID_MinimumReference",
            Group = "ID_NonlinearControls")]
        public double AmpsConvergenceMinimumReference
        {
            get { return ampsConvergenceMinimumReference; }
            set { SetPropertyAndFireEvent<double>(ref ampsConvergenceMinimumReference, value, () => this.AmpsConvergenceMinimumReference); }
        }

        /// <summary>
        /// Property for solverFilesDirectory
        /// </summary>
        [Spec(Exposure = ExposureLevel.Application,
              Label = "ID_SolverFilesDirectory",
              Group = "ID_AnalysisDataManagement")]
        public string SolverFilesDirectory
        {
            get { return solverFilesDirectory; }
            // Any string is stored as given, including null or an empty one. No check is made on
            // set.
            set { SetPropertyAndFireEvent<string>(ref solverFilesDirectory, value, () => this.SolverFilesDirectory); }
        }

        /// <summary>
        /// Property for member variable futureAnalysis of Melmedex.FutureIntent for get and set
        /// </summary>
        [Spec(Exposure = ExposureLevel.Application,
               Label = "ID_FutureAnalysis",
               Group = "ID_AnalysisDataManagement")]
        public FutureIntent FutureAnalysis
        {
            get { return futureAnalysis; }
            set { SetPropertyAndFireEvent<FutureIntent>(ref futureAnalysis, value, () => this.FutureAnalysis); }
        }

        /// <summary>
        /// Property for member variable saveMelmedexDb for get and set
        /// </summary>
        [Spec(Exposure = ExposureLevel.Application,
               Label = "ID_SaveANSYSdb",
               Group = "ID_AnalysisDataManagement")]
        public bool SaveMelmedexDb
        {
            get { return saveMelmedexDb; }
            set { SetPropertyAndFireEvent<bool>(ref saveMelmedexDb, value, () => this.SaveMelmedexDb); }
        }

        /// <summary>
        /// Property for member variable deleteUnneededFiles for get and set
        /// </summary>
        [Spec(Exposure = ExposureLevel.Application,
              Label = "ID_DeleteUnneededFiles",
              Group = "ID_AnalysisDataManagement")]
        public bool DeleteUnneededFiles
        {
            get { return deleteUnneededFiles; }
            set { SetPropertyAndFireEvent<bool>(ref deleteUnneededFiles, value, () => this.DeleteUnneededFiles); }
        }

        /// <summary>
        /// Property for member variable nonlinearSolution for get and set
        /// </summary>
        [Spec(Exposure = ExposureLevel.Application,
              Label = "ID_NonlinearSolution",
              Group = "ID_AnalysisDataManagement")]
        public bool NonlinearSolution
        {
            get { return nonlinearSolution; }
            set { SetPropertyAndFireEvent<bool>(ref nonlinearSolution, value, () => NonlinearSolution); }
        }
        #endregion Properties
    }
}
