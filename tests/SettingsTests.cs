/*
 * Exercises the analysis settings classes the proxy offers: which class each physics and analysis
 * pair gets, how Load rebuilds settings from the host's XML, and how each class shows, hides,
 * styles, validates and limits its grid properties. Load writes the XML, physics and analysis type
 * into an SMCAERep, hands it to the proxy and reads back proxy.Settings, so tests see whatever
 * object the proxy holds afterwards. Other tests create a settings class directly, change one
 * controlling property and compare AllowDisplay, GetType, IsValid, Range, GetDisplayString or
 * GetPredefinedStrings before and after.
 */
using System.Reflection;
using Melmedex.Core.DataSpecs;
using Melmedex.Core.Units;
using Melmedex.SolverManager.ServerLib;
using Xunit;

namespace Melmedex.SolverManager.Proxies.MELMEDEX.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// Returns proxy.Settings after loading rather than anything from Load, so XML the proxy
        /// ignores leaves the earlier object to be returned.
        /// </summary>
        private static SolverSettings Load(MELMEDEXProxy proxy, string physics, string analysisType, string xml)
        {
            var rep = new SMCAERep();
            rep.SolverControls.SolverSettings = xml;
            rep.SolverControls.Physics = physics;
            rep.SolverControls.AnalysisType = analysisType;
            proxy.Load(rep);
            return proxy.Settings;
        }

        [Fact]
        public void GetDefaultSettings_GivesTheClassOfEachPhysicsAnalysisPair()
        {
            IPhysicsAnalysisSettingsProvider provider = new MELMEDEXProxy();

            Assert.IsType<MELMEDEXStaticMechanicalSettings>(provider.GetDefaultSettings(SolverPhysics.Mechanical, SolverDomain.Static));
            Assert.IsType<MELMEDEXTransientMechanicalSettings>(provider.GetDefaultSettings(SolverPhysics.Mechanical, SolverDomain.Transient));
            Assert.IsType<MELMEDEXHarmonicMechanicalSettings>(provider.GetDefaultSettings(SolverPhysics.Mechanical, SolverDomain.Harmonic));
            Assert.IsType<MELMEDEXBucklingMechanicalSettings>(provider.GetDefaultSettings(SolverPhysics.Mechanical, SolverDomain.Buckling));
            Assert.IsType<MELMEDEXShapeMechanicalSettings>(provider.GetDefaultSettings(SolverPhysics.Mechanical, SolverDomain.SpectrumResponse));
            Assert.IsType<MELMEDEXStaticThermalSettings>(provider.GetDefaultSettings(SolverPhysics.ThermalFluids, SolverDomain.Static));
            Assert.IsType<MELMEDEXTransientThermalSettings>(provider.GetDefaultSettings(SolverPhysics.ThermalFluids, SolverDomain.Transient));
            Assert.IsType<MELMEDEXStaticEmagSettings>(provider.GetDefaultSettings(SolverPhysics.Electromagnetic, SolverDomain.Static));
            // Electromagnetic harmonic has no settings class and gives null.
            Assert.Null(provider.GetDefaultSettings(SolverPhysics.Electromagnetic, SolverDomain.Harmonic));
        }

        [Fact]
        public void Load_StaticStructuralXml_ResumesStepControlsAndBecomesTheSettings()
        {
            var proxy = new MELMEDEXProxy();
            SolverSettings before = proxy.Settings;

            // Each StepControls element adds one step; the physics and analysis strings pick the
            // static structural class.
            var settings = (MELMEDEXStaticMechanicalSettings)Load(proxy, "Mechanical", "Static",
                "<AnalysisSettings><StaticMechanicalSettings>" +
                "<StepControls><EndTime>1 [s]</EndTime></StepControls>" +
                "<StepControls><EndTime>5 [s]</EndTime></StepControls>" +
                "</StaticMechanicalSettings></AnalysisSettings>");

            Assert.NotSame(before, settings);
            Assert.Equal(2, settings.NumberOfSteps);
            // The display shows 5 [s], the second step's end time.
            Assert.Equal("5 [s]", settings.GetDisplayString("StepEndTime"));
        }

        [Fact]
        public void Load_OtherAnalysis_RestoresPropertiesThroughTheBaseResume()
        {
            // This XML has no step elements; its top-level elements restore the properties of the
            // same name.
            var settings = (MELMEDEXBucklingMechanicalSettings)Load(new MELMEDEXProxy(), "Mechanical", "Buckling",
                "<AnalysisSettings><MaxNodesToFind>4</MaxNodesToFind><CalculateStress>true</CalculateStress>" +
                "<CacheResultsInMemory>AsRequested</CacheResultsInMemory></AnalysisSettings>");

            Assert.Equal(4, settings.MaxNodesToFind);
            Assert.Equal("Yes", settings.GetDisplayString("CalculateStress"));
            // The stored value AsRequested is shown with a space.
            Assert.Equal("As Requested", settings.GetDisplayString("CacheResultsInMemory"));
        }

        [Fact]
        public void Load_WithoutAnalysisSettingsRoot_KeepsTheSettings()
        {
            var proxy = new MELMEDEXProxy();
            SolverSettings before = proxy.Settings;

            // The root is not AnalysisSettings, so the proxy keeps the very same settings object.
            Assert.Same(before, Load(proxy, "Mechanical", "Buckling", "<Other><MaxNodesToFind>4</MaxNodesToFind></Other>"));
        }

        [Fact]
        public void TransientStructural_StepSequence_FollowsNumberOfStepsAndRevertsEndTimesOutOfOrder()
        {
            var settings = new MELMEDEXTransientMechanicalSettings();
            ISupportsTimeSteps steps = settings;

            steps.Count = 3;
            // After setting three steps, their end times are expected as 1, 2 and 3.
            Assert.Equal(new[] { 1.0, 2.0, 3.0 }, new[] { steps.EndTime(1), steps.EndTime(2), steps.EndTime(3) });

            steps.Current = 2;
            settings.StepEndTime = 3.5;
            // 3.5 would pass step 3's end time of 3.0, so the value reverts to 2.0; end times must
            // rise from step to step.
            Assert.Equal(2.0, settings.StepEndTime);
            Assert.Equal(2.0, steps.EndTime(2));

            // 2.5 lies between step 1's 1.0 and step 3's 3.0, so it is kept.
            settings.StepEndTime = 2.5;
            Assert.Equal(2.5, steps.EndTime(2));

            // 2.0 is not above step 2's new 2.5, so step 3 keeps 3.0.
            steps.EndTime(3, 2.0);
            Assert.Equal(3.0, steps.EndTime(3));

            // a current step past the last one, or left past it when steps are removed, moves to the last step
            steps.Current = 5;
            Assert.Equal(3, steps.Current);
            // StepEndTime follows the current step, here step 3.
            Assert.Equal(3.0, settings.StepEndTime);
            steps.Count = 2;
            Assert.Equal(2, steps.Current);
            // With two steps, step 2 is last and only has to exceed step 1's 1.0.
            settings.StepEndTime = 2.25;
            Assert.Equal(2.25, steps.EndTime(2));

            // back on step one, its carry-over is still the Off it started with
            steps.Current = 1;
            Assert.Equal(OffOn.Off, settings.CarryOverTimeStep);
        }

        [Fact]
        public void StaticStructural_ForceConvergenceOn_ShowsItsValueAndTolerance()
        {
            var settings = new MELMEDEXStaticMechanicalSettings();
            // The tolerance is hidden while force convergence is at its default.
            Assert.False(settings.AllowDisplay("ForceConvergenceTolerance"));

            settings.ForceConvergence = ProgramControlType.On;

            Assert.True(settings.AllowDisplay("ForceConvergenceTolerance"));
            // The value shows a fixed text instead of a number.
            Assert.Equal("MELMEDEX Calculated", settings.GetDisplayString("ForceConvergenceValue"));

            // a future analysis turns stress on and restyles it: the host is told to refresh the grid
            object change = null;
            // The handler keeps only the event's second argument.
            settings.SettingValueChanged += (sender, what) => change = what;
            settings.FutureAnalysis = FutureIntent.SaveFilesForPrestressedAnalysis;
            // That argument is the boolean true, not a property name.
            Assert.Equal(true, change);
        }

        [Fact]
        public void StaticThermal_HeatConvergenceOn_ShowsItsTolerance()
        {
            var settings = new MELMEDEXStaticThermalSettings();
            Assert.False(settings.AllowDisplay("HeatConvergenceTolerance"));

            settings.HeatConvergence = ProgramControlType3.On;

            Assert.True(settings.AllowDisplay("HeatConvergenceTolerance"));
            // Both tolerances use the normal edit style; the temperature one is checked without
            // switching its own convergence on.
            Assert.Equal(PropertyItemStyles.EDITCONTROL_NORMAL, settings.GetType("HeatConvergenceTolerance"));
            Assert.Equal(PropertyItemStyles.EDITCONTROL_NORMAL, settings.GetType("TemperatureConvergenceTolerance"));

            // each radiosity control is shown under its own label
            foreach (string name in new[] { "SolverTolerance", "OverRelaxation", "HemicubeResolution" })
            {
                // Reflection reads each property's SpecAttribute, whose label must be ID_ followed
                // by the property name.
                Assert.Equal("ID_" + name, typeof(MELMEDEXStaticThermalSettings).GetProperty(name).GetCustomAttribute<SpecAttribute>().Label);
            }

            settings.AutoTimeStepping = ProgramControlType.On;
            settings.DefinedBy = AutoTimeSteppingDefinedBy.Time;
            Assert.True(settings.AllowDisplay("InitialTimeStep"));
            // Here InitialTimeStep gets the normal style, unlike the transient thermal class,
            // which gives it no style for the same choices.
            Assert.Equal(PropertyItemStyles.STYLE_NORMAL, settings.GetType("InitialTimeStep"));
        }

        [Fact]
        public void TransientThermal_AutoTimeSteppingOn_ShowsDefinedByAsAList()
        {
            var settings = new MELMEDEXTransientThermalSettings();
            // DefinedBy stays hidden until automatic time stepping is on.
            Assert.False(settings.AllowDisplay("DefinedBy"));

            settings.AutoTimeStepping = ProgramControlType.On;

            Assert.True(settings.AllowDisplay("DefinedBy"));
            // In this class DefinedBy is a mandatory standard list.
            Assert.Equal(PropertyItemStyles.LISTSTANDARD_MANDATORY, settings.GetType("DefinedBy"));
            // A new transient thermal setting starts with an end time of 1 [s].
            Assert.Equal("1 [s]", settings.GetDisplayString("StepEndTime"));
            Assert.True(settings.AllowEdit("FutureAnalysis"));

            settings.DefinedBy = AutoTimeSteppingDefinedBy.Time;
            Assert.Equal(PropertyItemStyles.None, settings.GetType("InitialTimeStep"));
        }

        [Fact]
        public void StaticEmag_CsgConvergenceOn_ShowsATolerance()
        {
            var settings = new MELMEDEXStaticEmagSettings();
            // Same hide-until-on pattern as force convergence, with the calculated value shown as
            // text.
            Assert.False(settings.AllowDisplay("CsgConvergenceTolerance"));

            settings.CsgConvergence = ProgramControlType.On;

            Assert.True(settings.AllowDisplay("CsgConvergenceTolerance"));
            Assert.Equal("MELMEDEX Calculated", settings.GetDisplayString("CsgConvergenceValue"));
        }

        [Fact]
        public void Harmonic_RangeMaximum_IsValidOnlyAboveTheMinimum()
        {
            var settings = new MELMEDEXHarmonicMechanicalSettings();
            // A new harmonic setting fails validation on RangeMaximum before any maximum is set.
            Assert.False(settings.IsValid("RangeMaximum"));
            Assert.True(settings.AllowEdit("FutureAnalysis"));

            settings.RangeMaximum = SolverSettings.CreateQuantity(100.0, "Frequency");

            // 100 Hz passes, so the default minimum lies below 100 Hz.
            Assert.True(settings.IsValid("RangeMaximum"));
            Assert.Equal("100 [Hz]", settings.GetDisplayString("RangeMaximum"));

            settings.RangeMinimum = SolverSettings.CreateQuantity(100.0, "Frequency");
            settings.RangeMaximum = Quantity.Parse("0.05 [kHz]");
            // 0.05 kHz is 50 Hz, below the 100 Hz minimum; the comparison is made after unit
            // conversion, as 0.5 kHz = 500 Hz passes.
            Assert.False(settings.IsValid("RangeMaximum"));
            settings.RangeMaximum = Quantity.Parse("0.5 [kHz]");
            Assert.True(settings.IsValid("RangeMaximum"));
        }

        [Fact]
        public void Buckling_MaxNodesToFind_HasARangeAndIsInvalidAtZero()
        {
            var settings = new MELMEDEXBucklingMechanicalSettings();
            // Range returns a typed integer range whose minimum is 1, and null for a property
            // without limits.
            var range = Assert.IsType<SolverSettingRange<int>>(settings.Range("MaxNodesToFind"));
            Assert.Equal(1, range.Minimum);
            Assert.Null(settings.Range("CalculateStress"));

            settings.MaxNodesToFind = 0;

            // 0 is below the range minimum of 1.
            Assert.False(settings.IsValid("MaxNodesToFind"));
        }

        [Fact]
        public void Shape_WeakSpringsOn_ShowsSpringStiffness()
        {
            var settings = new MELMEDEXShapeMechanicalSettings();
            Assert.False(settings.AllowDisplay("SpringStiffnessSetting"));

            settings.WeakSprings = ProgramControlType.On;

            Assert.True(settings.AllowDisplay("SpringStiffnessSetting"));

            settings.FutureAnalysis = FutureIntent.SaveRestartFiles;
            // Saving restart files gives the database option the default style.
            Assert.Equal(PropertyItemStyles.Default, settings.GetType("SaveMelmedexDb"));
        }

        [Fact]
        public void Modal_LimitSearchToRange_ShowsTheRangeWithYesNoChoices()
        {
            var settings = new MELMEDEXModalMechanicalSettings();
            Assert.False(settings.AllowDisplay("RangeMinimum"));

            settings.LimitSearchToRange = true;

            Assert.True(settings.AllowDisplay("RangeMinimum"));
            string[] strings;
            uint[] values;
            // The boolean is offered as No and Yes mapped to 0 and 1, and reads Yes once set true.
            settings.GetPredefinedStrings("LimitSearchToRange", out strings, out values);
            Assert.Equal(new[] { "No", "Yes" }, strings);
            Assert.Equal(new uint[] { 0, 1 }, values);
            Assert.Equal("Yes", settings.GetDisplayString("LimitSearchToRange"));
        }

        [Fact]
        public void StaticElectric_VoltageConvergenceOn_ShowsAToleranceThatIsInvalidAtZero()
        {
            var settings = new MELMEDEXStaticElectricSettings();
            Assert.False(settings.AllowDisplay("VoltageConvergenceTolerance"));

            settings.VoltageConvergence = ProgramControlType.On;

            Assert.True(settings.AllowDisplay("VoltageConvergenceTolerance"));
            // The tolerance fails validation as soon as it is shown, before any value is entered.
            Assert.False(settings.IsValid("VoltageConvergenceTolerance"));

            settings.AutoTimeStepping = ProgramControlType.On;
            // Here DefinedBy is a combo, unlike the mandatory list in transient thermal.
            Assert.Equal(PropertyItemStyles.Combo, settings.GetType("DefinedBy"));
            string[] strings;
            uint[] values;
            settings.GetPredefinedStrings("DefinedBy", out strings, out values);
            Assert.Equal(new[] { "Substeps", "Time" }, strings);
            settings.GetPredefinedStrings("CarryOverTimeStep", out strings, out values);
            Assert.Equal(new[] { "Off", "On" }, strings);
        }

        [Fact]
        public void SolverOptions_HasNoGridPropertiesAndComboEditStyle()
        {
            SolverSettings options = new MELMEDEXProxy().Options;

            Assert.Empty(options.SpecProperties());
            // Every name, even one no property has, gets the combo-edit style.
            Assert.Equal(PropertyItemStyles.ComboEdit, options.GetType("Anything"));
            Assert.Equal("Options", options.GetLocalizedString("ID_Options"));
        }
    }
}
