/*
 * A serializable solver-settings object that starts eight private option fields at false, zero or
 * the empty string. It answers each per-property question from the base class with the same reply
 * whatever the property: shown, editable, valid, ComboEdit style and no predefined choices. Label
 * text is looked up in the proxy's resource strings.
 */
using Melmedex.Core.DataModel;
using Melmedex.Core.DataSpecs;
using Melmedex.SolverManager.ServerLib;
using System;

namespace Melmedex.SolverManager.Proxies.MELMEDEX
{
    /// <summary>
    /// [Serializable] lets field-based serializers write the private fields, so renaming or
    /// retyping a field changes the stored form.
    /// </summary>
    [DataEntity(Exposure = ExposureLevel.Normal)]
    [Serializable]
    public class MelmedexSolverOptions : SolverSettings
    {
        private bool distributeMelmedexSolutionIfPossible;
        private int maxNumberOfProcessorsToUse;
        private int manuallySpecifyWorkspaceMemory;
        private int manuallySpecifyDatabaseMemory;
        private string additionalCommandLineArguments;
        private string customExecutableNameWithPath;
        private string manuallySpecifyUnixUserName;
        private string manuallySpecifyUnixWorkingFolder;

        /// <summary>
        /// The empty strings keep every string field non-null after construction.
        /// </summary>
        public MelmedexSolverOptions()
        {
            this.distributeMelmedexSolutionIfPossible = false;
            this.maxNumberOfProcessorsToUse = 0;
            this.manuallySpecifyWorkspaceMemory = 0;
            this.manuallySpecifyDatabaseMemory = 0;
            this.additionalCommandLineArguments = "";
            this.customExecutableNameWithPath = "";
            this.manuallySpecifyUnixUserName = "";
            this.manuallySpecifyUnixWorkingFolder = "";
        }

        /// <summary>
        /// propertyName is ignored here and in AllowEdit and IsValid, so every property gets the
        /// same answer.
        /// </summary>
        public override bool AllowDisplay(string propertyName)
        {
            return true;
        }

        public override bool AllowEdit(string propertyName)
        {
            return true;
        }

        public override bool IsValid(string propertyName)
        {
            return true;
        }

        /// <summary>
        /// This is an overload taking a property name, not object.GetType(); every property gets
        /// the ComboEdit style.
        /// </summary>
        public override PropertyItemStyles GetType(string propertyName)
        {
            return PropertyItemStyles.ComboEdit;
        }

        public override string GetDisplayString(string propertyName)
        {
            return base.GetDisplayString(propertyName);
        }

        /// <summary>
        /// Both outputs are null rather than empty arrays, so callers must check for null.
        /// </summary>
        public override void GetPredefinedStrings(string propertyName, out string[] strings, out uint[] values)
        {
            strings = null;
            values = null;
        }

        /// <summary>
        /// This returns null for an id missing from the resources, as ResourceManager.GetString
        /// does.
        /// </summary>
        public override string GetLocalizedString(string id)
        {
            return Localization.MELMEDEXSolverProxyStrings.ResourceManager.GetString(id);
        }
    }
}
