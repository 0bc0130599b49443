/*
 * Holds the options for a buckling mechanical solve and answers per-property queries from a
 * settings dialog, each query keyed by the property's name as a string. The constructor sets the
 * defaults, and every typed property routes its writes through SetPropertyAndFireEvent. The
 * overridden query methods decide, for each name, whether it is shown, whether it is editable,
 * whether it is valid, which editor style and numeric range it gets, and how its value appears as
 * localized text. The string keys must match the property names exactly, because an unmatched name
 * falls through to a false, ReadOnly or base-class answer. The FutureAnalysis value is shared
 * state across these queries, since it switches the editor style of four other options.
 */
using System;
using System.Text;
using Melmedex.SolverManager.ServerLib;
using System.IO;

namespace Melmedex.SolverManager.Proxies.MELMEDEX
{
    // MELMEDEX buckling capable mechanical additional settings dialog object implementation.
    [Serializable]
    [Melmedex.Core.DataModel.DataEntity(Exposure = Melmedex.Core.DataSpecs.ExposureLevel.Hide)]
    public class MELMEDEXBucklingMechanicalSettings : SolverSettings
    {
        private int maxNodesToFind;
        private bool calculateStress;
        private bool calculateStrain;
        private CacheResultsInMemoryType cacheResultsInMemory ;
        private string solverFilesDirectory;
        /// <summary>
        /// Read by GetType: any value other than SaveNone switches the stress, strain, cache and
        /// database options from DropDown to Default style.
        /// </summary>
        private FutureIntent futureAnalysis;
        private bool saveMelmedexDb;
        private bool deleteUnneededFiles;

        public MELMEDEXBucklingMechanicalSettings()
        {
            maxNodesToFind = 1;
            calculateStress = false;
            calculateStrain = false;
            cacheResultsInMemory = CacheResultsInMemoryType.Never;
            // Defaults to the current user's temp folder, resolved once when the object is built.
            solverFilesDirectory = Path.GetTempPath();
            futureAnalysis = FutureIntent.SaveNone;
            saveMelmedexDb = false;
            // File cleanup is the only yes/no option that starts switched on.
            deleteUnneededFiles = true;
        }

        /// <summary>
        /// Shows exactly the eight backed properties. Any other name, including null, gets false,
        /// because string equality against null simply fails.
        /// </summary>
        public override bool AllowDisplay(string propertyName)
        {
            if (propertyName == "MaxNodesToFind" ||
                propertyName == "CalculateStress" ||
                propertyName == "CalculateStrain" ||
                propertyName == "FutureAnalysis" ||
                propertyName == "SolverFilesDirectory" ||
                propertyName == "SaveMelmedexDb" ||
                propertyName == "DeleteUnneededFiles")
            {
                return true;
            }
            
            if (propertyName == "CacheResultsInMemory")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Six of the eight displayed options are editable. FutureAnalysis and SolverFilesDirectory
        /// reach the false branch, so they are displayed but not editable.
        /// </summary>
        public override bool AllowEdit(string propertyName)
        {
            if (propertyName == "MaxNodesToFind" ||
                propertyName == "CalculateStress" ||
                propertyName == "CalculateStrain" ||
                propertyName == "SaveMelmedexDb" ||
                propertyName == "DeleteUnneededFiles" ||
                propertyName == "CacheResultsInMemory" )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only MaxNodesToFind has a rule here: a count of 0 or below fails, and every other name
        /// or any positive count passes. The 100000 ceiling is supplied by Range rather than tested
        /// here.
        /// </summary>
        public override bool IsValid ( string propertyName )
       {
            if (propertyName == "MaxNodesToFind" && maxNodesToFind <= 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Picks an editor style per name. For example, with futureAnalysis at SaveRestartFiles,
        /// CalculateStress gets Default, and with SaveNone it gets DropDown. Names not listed get
        /// ReadOnly.
        /// </summary>
        public override PropertyItemStyles GetType(string propertyName)
        {
            if (propertyName == "MaxNodesToFind")
            {
                return PropertyItemStyles.Integer;
            }

            if (propertyName == "CalculateStress" ||
                propertyName == "CalculateStrain" ||
                propertyName == "CacheResultsInMemory" )
            {
                // The same FutureAnalysis test is repeated for SaveMelmedexDb below, so a change
                // to this rule has to be made in both places.
                if (futureAnalysis != FutureIntent.SaveNone)
                {
                    return PropertyItemStyles.Default;
                }
                else
                {
                    return PropertyItemStyles.DropDown;
                }
            }

            if (propertyName == "SolverFilesDirectory" ||
                propertyName == "FutureAnalysis")
            {
                return PropertyItemStyles.Default;
            }

            if (propertyName == "SaveMelmedexDb")
            {
                if (futureAnalysis != FutureIntent.SaveNone)
                {
                    return PropertyItemStyles.Default;
                }
                else
                {
                    return PropertyItemStyles.DropDown;
                }
            }

            // Unlike the other yes/no options, this one ignores futureAnalysis and is always a
            // drop-down.
            if (propertyName == "DeleteUnneededFiles")
            {
                return PropertyItemStyles.DropDown;
            }

            return PropertyItemStyles.ReadOnly;
        }

        public override ISolverSettingRange Range(string propertyName)
        {
            // Gives the node count the bounds 1 and 100000; every other name defers to the base
            // class range.
            if (propertyName == "MaxNodesToFind")
            {
                return new SolverSettingRange<int>(1, 100000);
            }

            return base.Range(propertyName);
        }

        /// <summary>
        /// Turns the current value into localized text. The four yes/no options are read back
        /// through GetProperty, and the two enums are matched case by case. Anything unmatched,
        /// including an enum value outside the listed cases, falls to the base implementation.
        /// </summary>
        public override string GetDisplayString(string propertyName)
        {
             if ( propertyName == "CalculateStress" ||
             propertyName == "CalculateStrain" ||
             propertyName == "SaveMelmedexDb" ||
             propertyName == "DeleteUnneededFiles")
            {
                // The cast expects GetProperty to yield a boxed bool for these four names, which
                // are all bool properties. A non-bool result would throw InvalidCastException.
                bool bUseDTRF = (bool)GetProperty(propertyName);

                if (!bUseDTRF)
                {
                    return Localization.MELMEDEXSolverProxyStrings.ID_No;
                }
                else
                {
                    return Localization.MELMEDEXSolverProxyStrings.ID_Yes;
                }
            }

            if (propertyName == "CacheResultsInMemory")
            {
                // Only Never, DuringSolution and AsRequested have labels; any other value leaves
                // this chain and reaches the base call at the end.
                if (cacheResultsInMemory == CacheResultsInMemoryType.Never)
                {
                    return Localization.MELMEDEXSolverProxyStrings.ID_Never;
                }
                else if (cacheResultsInMemory == CacheResultsInMemoryType.DuringSolution)
                {
                    return Localization.MELMEDEXSolverProxyStrings.ID_DuringSolution;
                }
                else if (cacheResultsInMemory == CacheResultsInMemoryType.AsRequested)
                {
                    return Localization.MELMEDEXSolverProxyStrings.ID_AsRequested;
                }
            }
            else if (propertyName == "FutureAnalysis")
            {
                // Only SaveNone and SaveRestartFiles are labelled here; other FutureIntent values
                // reach the base call.
                if (futureAnalysis == FutureIntent.SaveNone)
                {
                    return Localization.MELMEDEXSolverProxyStrings.ID_None;
                }
                else if (futureAnalysis == FutureIntent.SaveRestartFiles)
                {
                    return Localization.MELMEDEXSolverProxyStrings.ID_RestartFiles;
                }
            }

            return base.GetDisplayString(propertyName);
        }

        /// <summary>
        /// Fills two parallel arrays for the drop-down choices, with label i pairing with value i.
        /// Names without a list leave both out parameters null, so the caller has to handle null
        /// arrays.
        /// </summary>
        public override void GetPredefinedStrings(string propertyName, out string[] strings, out uint[] values)
        {
            strings = null;
            values = null;

            if (propertyName == "FutureAnalysis")
            {
                strings = new string[]{
                Localization.MELMEDEXSolverProxyStrings.ID_None,
                Localization.MELMEDEXSolverProxyStrings.ID_SaveRestartFiles,
                };

                values = new uint[] { (uint)FutureIntent.SaveNone, (uint)FutureIntent.SaveRestartFiles };
            }
            else if ( propertyName == "CalculateStrain" ||
                propertyName == "CalculateStress" ||
                propertyName == "SaveMelmedexDb" ||
                propertyName == "DeleteUnneededFiles" )
            {
                strings = new string[]{
                Localization.MELMEDEXSolverProxyStrings.ID_No,
                Localization.MELMEDEXSolverProxyStrings.ID_Yes,
                };

                // No is index 0 with value 0 and Yes is index 1 with value 1, matching false and
                // true.
                values = new uint[] { 0, 1 };
            }
            else if (propertyName == "CacheResultsInMemory")
            {
                strings = new string[]{
                Localization.MELMEDEXSolverProxyStrings.ID_Never,
                Localization.MELMEDEXSolverProxyStrings.ID_DuringSolution,
                Localization.MELMEDEXSolverProxyStrings.ID_AsRequested,
                };

                // The enum members are cast to uint in the same order as the labels above, so a
                // chosen value can be cast back to CacheResultsInMemoryType directly.
                values = new uint[] { (uint)CacheResultsInMemoryType.Never, (uint)CacheResultsInMemoryType.DuringSolution, (uint)CacheResultsInMemoryType.AsRequested };
            }
        }

        public override string GetLocalizedString ( string id )
        {
            // ResourceManager.GetString returns null when the id is missing from the resources, so
            // callers can receive null.
            return Localization.MELMEDEXSolverProxyStrings.ResourceManager.GetString ( id );
        }

        /// <summary>
        /// Label and Group hold resource ids in the ID_ form used by the localized strings class,
        /// not display text.
        /// </summary>
        [Melmedex.Core.DataSpecs.Spec(Exposure = Melmedex.Core.DataSpecs.ExposureLevel.Hide, Label="ID_MaxNodesToFind" , Group="ID_Options" )]
        public int MaxNodesToFind
        {
            get
            {
                return maxNodesToFind;
            }

            set
            {
                // The backing field is passed by ref together with a lambda naming this property.
                // The setter itself neither range-checks nor validates; IsValid and Range are
                // separate queries.
                this.SetPropertyAndFireEvent<int>(ref maxNodesToFind, value, () => MaxNodesToFind);
            }
        }

        [Melmedex.Core.DataSpecs.Spec(Exposure = Melmedex.Core.DataSpecs.ExposureLevel.Hide, Label = "ID_CalculateStress", Group = "ID_OutputControls")]
        public bool CalculateStress
        {
            get
            {
                return calculateStress;
            }

            set
            {
                this.SetPropertyAndFireEvent<bool>(ref calculateStress, value, () => CalculateStress);
            }
        }

        [Melmedex.Core.DataSpecs.Spec(Exposure = Melmedex.Core.DataSpecs.ExposureLevel.Hide, Label = "ID_CalculateStrain", Group = "ID_OutputControls")]
        public bool CalculateStrain
        {
            get
            {
                return calculateStrain;
            }

            set
            {
                this.SetPropertyAndFireEvent<bool>(ref calculateStrain, value, () => CalculateStrain);
            }
        }

        [Melmedex.Core.DataSpecs.Spec(Exposure = Melmedex.Core.DataSpecs.ExposureLevel.Hide, Label = "ID_CacheResultsInMemory", Group = "ID_OutputControls")]
        public CacheResultsInMemoryType CacheResultsInMemory
        {
            get
            {
                return cacheResultsInMemory;
            }

            set
            {
                this.SetPropertyAndFireEvent<CacheResultsInMemoryType>(ref cacheResultsInMemory, value, () => CacheResultsInMemory);
            }
        }

        [Melmedex.Core.DataSpecs.Spec(Exposure = Melmedex.Core.DataSpecs.ExposureLevel.Hide, Label = "ID_SolverFilesDirectory", Group = "ID_AnalysisDataManagement")]
        public string SolverFilesDirectory
        {
            get
            {
                return solverFilesDirectory;
            }

            set
            {
                // Assignment does not check whether the path exists or is null.
                this.SetPropertyAndFireEvent<string>(ref solverFilesDirectory, value, () => SolverFilesDirectory);
            }
        }

        [Melmedex.Core.DataSpecs.Spec(Exposure = Melmedex.Core.DataSpecs.ExposureLevel.Hide, Label = "ID_FutureAnalysis", Group = "ID_AnalysisDataManagement")]
        public FutureIntent FutureAnalysis
        {
            get
            {
                return futureAnalysis;
            }

            set
            {
                this.SetPropertyAndFireEvent<FutureIntent>(ref futureAnalysis, value, () => FutureAnalysis);
            }
        }

        [Melmedex.Core.DataSpecs.Spec(Exposure = Melmedex.Core.DataSpecs.ExposureLevel.Hide, Label = "ID_SaveANSYSdb", Group = "ID_AnalysisDataManagement")]
        public bool SaveMelmedexDb
        {
            get
            {
                return saveMelmedexDb;
            }

            set
            {
                SetPropertyAndFireEvent<bool>(ref saveMelmedexDb, value, () => SaveMelmedexDb);
            }
        }

        [Melmedex.Core.DataSpecs.Spec(Exposure = Melmedex.Core.DataSpecs.ExposureLevel.Hide, Label = "ID_DeleteUnneededFiles", Group = "ID_AnalysisDataManagement")]
        public bool DeleteUnneededFiles
        {
            get
            {
                return deleteUnneededFiles;
            }

            set
            {
                this.SetPropertyAndFireEvent<bool>(ref deleteUnneededFiles, value, () => DeleteUnneededFiles);
            }
        }
    }
}
