#pragma warning disable 1591

namespace Melmedex.SolverManager.Proxies.MELMEDEX.Localization {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    internal class MELMEDEXSolverProxyStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal MELMEDEXSolverProxyStrings() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Melmedex.SolverManager.Proxies.MELMEDEX.Localization.MELMEDEXSolverProxyStrings", typeof(MELMEDEXSolverProxyStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string ID_AllTimePoints {
            get {
                return ResourceManager.GetString("ID_AllTimePoints", resourceCulture);
            }
        }
        
        internal static string ID_AMPSConvergence {
            get {
                return ResourceManager.GetString("ID_AMPSConvergence", resourceCulture);
            }
        }
        
        internal static string ID_AnalysisDataManagement {
            get {
                return ResourceManager.GetString("ID_AnalysisDataManagement", resourceCulture);
            }
        }
        
        internal static string ID_MELMEDEXCalculated {
            get {
                return ResourceManager.GetString("ID_MELMEDEXCalculated", resourceCulture);
            }
        }
        
        internal static string ID_AsRequested {
            get {
                return ResourceManager.GetString("ID_AsRequested", resourceCulture);
            }
        }
        
        internal static string ID_AutoTimeStepping {
            get {
                return ResourceManager.GetString("ID_AutoTimeStepping", resourceCulture);
            }
        }
        
        internal static string ID_BetaDampingDefinedBy {
            get {
                return ResourceManager.GetString("ID_BetaDampingDefinedBy", resourceCulture);
            }
        }
        
        internal static string ID_BetaDampingFrequency {
            get {
                return ResourceManager.GetString("ID_BetaDampingFrequency", resourceCulture);
            }
        }
        
        internal static string ID_BetaDampingMeasure {
            get {
                return ResourceManager.GetString("ID_BetaDampingMeasure", resourceCulture);
            }
        }
        
        internal static string ID_BetaDampingValue {
            get {
                return ResourceManager.GetString("ID_BetaDampingValue", resourceCulture);
            }
        }
        
        internal static string ID_CacheResultsInMemory {
            get {
                return ResourceManager.GetString("ID_CacheResultsInMemory", resourceCulture);
            }
        }
        
        internal static string ID_CalculateResultsAt {
            get {
                return ResourceManager.GetString("ID_CalculateResultsAt", resourceCulture);
            }
        }
        
        internal static string ID_CalculateStrain {
            get {
                return ResourceManager.GetString("ID_CalculateStrain", resourceCulture);
            }
        }
        
        internal static string ID_CalculateStress {
            get {
                return ResourceManager.GetString("ID_CalculateStress", resourceCulture);
            }
        }
        
        internal static string ID_CalculateThermalFlux {
            get {
                return ResourceManager.GetString("ID_CalculateThermalFlux", resourceCulture);
            }
        }
        
        internal static string ID_CarryOverTimeStep {
            get {
                return ResourceManager.GetString("ID_CarryOverTimeStep", resourceCulture);
            }
        }
        
        internal static string ID_ClusterNumber {
            get {
                return ResourceManager.GetString("ID_ClusterNumber", resourceCulture);
            }
        }
        
        internal static string ID_ClusterResults {
            get {
                return ResourceManager.GetString("ID_ClusterResults", resourceCulture);
            }
        }
        
        internal static string ID_ConstantDampingRatio {
            get {
                return ResourceManager.GetString("ID_ConstantDampingRatio", resourceCulture);
            }
        }
        
        internal static string ID_CSGConvergence {
            get {
                return ResourceManager.GetString("ID_CSGConvergence", resourceCulture);
            }
        }
        
        internal static string ID_CurrentConvergence {
            get {
                return ResourceManager.GetString("ID_CurrentConvergence", resourceCulture);
            }
        }
        
        internal static string ID_CurrentStepNumber {
            get {
                return ResourceManager.GetString("ID_CurrentStepNumber", resourceCulture);
            }
        }
        
        internal static string ID_DampingControls {
            get {
                return ResourceManager.GetString("ID_DampingControls", resourceCulture);
            }
        }
        
        internal static string ID_DampingVsFrequency {
            get {
                return ResourceManager.GetString("ID_DampingVsFrequency", resourceCulture);
            }
        }
        
        internal static string ID_DefineBy {
            get {
                return ResourceManager.GetString("ID_DefineBy", resourceCulture);
            }
        }
        
        internal static string ID_DeleteUnneededFiles {
            get {
                return ResourceManager.GetString("ID_DeleteUnneededFiles", resourceCulture);
            }
        }
        
        internal static string ID_Direct {
            get {
                return ResourceManager.GetString("ID_Direct", resourceCulture);
            }
        }
        
        internal static string ID_DirectInput {
            get {
                return ResourceManager.GetString("ID_DirectInput", resourceCulture);
            }
        }
        
        internal static string ID_DisplacementConvergence {
            get {
                return ResourceManager.GetString("ID_DisplacementConvergence", resourceCulture);
            }
        }
        
        internal static string ID_DuringSolution {
            get {
                return ResourceManager.GetString("ID_DuringSolution", resourceCulture);
            }
        }
        
        internal static string ID_EquallySpacedTimePoints {
            get {
                return ResourceManager.GetString("ID_EquallySpacedTimePoints", resourceCulture);
            }
        }
        
        internal static string ID_Factor {
            get {
                return ResourceManager.GetString("ID_Factor", resourceCulture);
            }
        }
        
        internal static string ID_FluxConvergence {
            get {
                return ResourceManager.GetString("ID_FluxConvergence", resourceCulture);
            }
        }
        
        internal static string ID_ForceConvergence {
            get {
                return ResourceManager.GetString("ID_ForceConvergence", resourceCulture);
            }
        }
        
        internal static string ID_Full {
            get {
                return ResourceManager.GetString("ID_Full", resourceCulture);
            }
        }
        
        internal static string ID_FutureAnalysis {
            get {
                return ResourceManager.GetString("ID_FutureAnalysis", resourceCulture);
            }
        }
        
        internal static string ID_HeatConvergence {
            get {
                return ResourceManager.GetString("ID_HeatConvergence", resourceCulture);
            }
        }
        
        internal static string ID_HemicubeResolution {
            get {
                return ResourceManager.GetString("ID_HemicubeResolution", resourceCulture);
            }
        }
        
        internal static string ID_InertiaRelief {
            get {
                return ResourceManager.GetString("ID_InertiaRelief", resourceCulture);
            }
        }
        
        internal static string ID_InitialSubsteps {
            get {
                return ResourceManager.GetString("ID_InitialSubsteps", resourceCulture);
            }
        }
        
        internal static string ID_InitialTimeStep {
            get {
                return ResourceManager.GetString("ID_InitialTimeStep", resourceCulture);
            }
        }
        
        internal static string ID_Iterative {
            get {
                return ResourceManager.GetString("ID_Iterative", resourceCulture);
            }
        }
        
        internal static string ID_LargeDeflection {
            get {
                return ResourceManager.GetString("ID_LargeDeflection", resourceCulture);
            }
        }
        
        internal static string ID_LastTimePoint {
            get {
                return ResourceManager.GetString("ID_LastTimePoint", resourceCulture);
            }
        }
        
        internal static string ID_LimitSearchToRange {
            get {
                return ResourceManager.GetString("ID_LimitSearchToRange", resourceCulture);
            }
        }
        
        internal static string ID_LineSearch {
            get {
                return ResourceManager.GetString("ID_LineSearch", resourceCulture);
            }
        }
        
        internal static string ID_Manual {
            get {
                return ResourceManager.GetString("ID_Manual", resourceCulture);
            }
        }
        
        internal static string ID_MaximumIteration {
            get {
                return ResourceManager.GetString("ID_MaximumIteration", resourceCulture);
            }
        }
        
        internal static string ID_MaximumSubsteps {
            get {
                return ResourceManager.GetString("ID_MaximumSubsteps", resourceCulture);
            }
        }
        
        internal static string ID_MaximumTimeStep {
            get {
                return ResourceManager.GetString("ID_MaximumTimeStep", resourceCulture);
            }
        }
        
        internal static string ID_MaxNodesToFind {
            get {
                return ResourceManager.GetString("ID_MaxNodesToFind", resourceCulture);
            }
        }
        
        internal static string ID_MinimumReference {
            get {
                return ResourceManager.GetString("ID_MinimumReference", resourceCulture);
            }
        }
        
        internal static string ID_MinimumSubsteps {
            get {
                return ResourceManager.GetString("ID_MinimumSubsteps", resourceCulture);
            }
        }
        
        internal static string ID_MinimumTimeStep {
            get {
                return ResourceManager.GetString("ID_MinimumTimeStep", resourceCulture);
            }
        }
        
        internal static string ID_ModalFrequencyRange {
            get {
                return ResourceManager.GetString("ID_ModalFrequencyRange", resourceCulture);
            }
        }
        
        internal static string ID_ModalRangeMaximum {
            get {
                return ResourceManager.GetString("ID_ModalRangeMaximum", resourceCulture);
            }
        }
        
        internal static string ID_ModalRangeMinimum {
            get {
                return ResourceManager.GetString("ID_ModalRangeMinimum", resourceCulture);
            }
        }
        
        internal static string ID_ModeSuperposition {
            get {
                return ResourceManager.GetString("ID_ModeSuperposition", resourceCulture);
            }
        }
        
        internal static string ID_MomentConvergence {
            get {
                return ResourceManager.GetString("ID_MomentConvergence", resourceCulture);
            }
        }
        
        internal static string ID_Never {
            get {
                return ResourceManager.GetString("ID_Never", resourceCulture);
            }
        }
        
        internal static string ID_No {
            get {
                return ResourceManager.GetString("ID_No", resourceCulture);
            }
        }
        
        internal static string ID_None {
            get {
                return ResourceManager.GetString("ID_None", resourceCulture);
            }
        }
        
        internal static string ID_NonlinearControls {
            get {
                return ResourceManager.GetString("ID_NonlinearControls", resourceCulture);
            }
        }
        
        internal static string ID_NonlinearFormulation {
            get {
                return ResourceManager.GetString("ID_NonlinearFormulation", resourceCulture);
            }
        }
        
        internal static string ID_NonlinearSolution {
            get {
                return ResourceManager.GetString("ID_NonlinearSolution", resourceCulture);
            }
        }
        
        internal static string ID_NumberOfSteps {
            get {
                return ResourceManager.GetString("ID_NumberOfSteps", resourceCulture);
            }
        }
        
        internal static string ID_NumberOfSubsteps {
            get {
                return ResourceManager.GetString("ID_NumberOfSubsteps", resourceCulture);
            }
        }
        
        internal static string ID_NumberOfTimePoints {
            get {
                return ResourceManager.GetString("ID_NumberOfTimePoints", resourceCulture);
            }
        }
        
        internal static string ID_NumericalDamping {
            get {
                return ResourceManager.GetString("ID_NumericalDamping", resourceCulture);
            }
        }
        
        internal static string ID_Off {
            get {
                return ResourceManager.GetString("ID_Off", resourceCulture);
            }
        }
        
        internal static string ID_On {
            get {
                return ResourceManager.GetString("ID_On", resourceCulture);
            }
        }
        
        internal static string ID_Options {
            get {
                return ResourceManager.GetString("ID_Options", resourceCulture);
            }
        }
        
        internal static string ID_OutputControls {
            get {
                return ResourceManager.GetString("ID_OutputControls", resourceCulture);
            }
        }
        
        internal static string ID_OverRelaxation {
            get {
                return ResourceManager.GetString("ID_OverRelaxation", resourceCulture);
            }
        }
        
        internal static string ID_PrestressedAnalysis {
            get {
                return ResourceManager.GetString("ID_PrestressedAnalysis", resourceCulture);
            }
        }
        
        internal static string ID_ProgramControlled {
            get {
                return ResourceManager.GetString("ID_ProgramControlled", resourceCulture);
            }
        }
        
        internal static string ID_Quasi {
            get {
                return ResourceManager.GetString("ID_Quasi", resourceCulture);
            }
        }
        
        internal static string ID_RadiosityControls {
            get {
                return ResourceManager.GetString("ID_RadiosityControls", resourceCulture);
            }
        }
        
        internal static string ID_RangeMaximum {
            get {
                return ResourceManager.GetString("ID_RangeMaximum", resourceCulture);
            }
        }
        
        internal static string ID_RangeMinimum {
            get {
                return ResourceManager.GetString("ID_RangeMinimum", resourceCulture);
            }
        }
        
        internal static string ID_ReformulationTolerance {
            get {
                return ResourceManager.GetString("ID_ReformulationTolerance", resourceCulture);
            }
        }
        
        internal static string ID_Remove {
            get {
                return ResourceManager.GetString("ID_Remove", resourceCulture);
            }
        }
        
        internal static string ID_RestartFiles {
            get {
                return ResourceManager.GetString("ID_RestartFiles", resourceCulture);
            }
        }
        
        internal static string ID_RotationConvergence {
            get {
                return ResourceManager.GetString("ID_RotationConvergence", resourceCulture);
            }
        }

        internal static string ID_SaveANSYSdb {
            get {
                return ResourceManager.GetString("ID_SaveANSYSdb", resourceCulture);
            }
        }

        internal static string ID_SaveFilesForPSDAnalysis {
            get {
                return ResourceManager.GetString("ID_SaveFilesForPSDAnalysis", resourceCulture);
            }
        }

        internal static string ID_SaveNone {
            get {
                return ResourceManager.GetString("ID_SaveNone", resourceCulture);
            }
        }
        
        internal static string ID_SaveRestartFiles {
            get {
                return ResourceManager.GetString("ID_SaveRestartFiles", resourceCulture);
            }
        }
        
        internal static string ID_SolutionIntervals {
            get {
                return ResourceManager.GetString("ID_SolutionIntervals", resourceCulture);
            }
        }
        
        internal static string ID_SolutionMethod {
            get {
                return ResourceManager.GetString("ID_SolutionMethod", resourceCulture);
            }
        }
        
        internal static string ID_SolverControls {
            get {
                return ResourceManager.GetString("ID_SolverControls", resourceCulture);
            }
        }
        
        internal static string ID_SolverFilesDirectory {
            get {
                return ResourceManager.GetString("ID_SolverFilesDirectory", resourceCulture);
            }
        }
        
        internal static string ID_SolverTolerance {
            get {
                return ResourceManager.GetString("ID_SolverTolerance", resourceCulture);
            }
        }
        
        internal static string ID_SolverType {
            get {
                return ResourceManager.GetString("ID_SolverType", resourceCulture);
            }
        }
        
        internal static string ID_SpringStiffness {
            get {
                return ResourceManager.GetString("ID_SpringStiffness", resourceCulture);
            }
        }
        
        internal static string ID_SpringStiffnessFactor {
            get {
                return ResourceManager.GetString("ID_SpringStiffnessFactor", resourceCulture);
            }
        }
        
        internal static string ID_SpringStiffnessValue {
            get {
                return ResourceManager.GetString("ID_SpringStiffnessValue", resourceCulture);
            }
        }
        
        internal static string ID_StepControls {
            get {
                return ResourceManager.GetString("ID_StepControls", resourceCulture);
            }
        }
        
        internal static string ID_StepEndTime {
            get {
                return ResourceManager.GetString("ID_StepEndTime", resourceCulture);
            }
        }
        
        internal static string ID_StoreResultsAtAllFrequencies {
            get {
                return ResourceManager.GetString("ID_StoreResultsAtAllFrequencies", resourceCulture);
            }
        }
        
        internal static string ID_Substeps {
            get {
                return ResourceManager.GetString("ID_Substeps", resourceCulture);
            }
        }
        
        internal static string ID_TemperatureConvergence {
            get {
                return ResourceManager.GetString("ID_TemperatureConvergence", resourceCulture);
            }
        }
        
        internal static string ID_Time {
            get {
                return ResourceManager.GetString("ID_Time", resourceCulture);
            }
        }
        
        internal static string ID_TimeIntegration {
            get {
                return ResourceManager.GetString("ID_TimeIntegration", resourceCulture);
            }
        }
        
        internal static string ID_TimeStep {
            get {
                return ResourceManager.GetString("ID_TimeStep", resourceCulture);
            }
        }
        
        internal static string ID_Tolerance {
            get {
                return ResourceManager.GetString("ID_Tolerance", resourceCulture);
            }
        }
        
        internal static string ID_Value {
            get {
                return ResourceManager.GetString("ID_Value", resourceCulture);
            }
        }
        
        internal static string ID_VoltageConvergence {
            get {
                return ResourceManager.GetString("ID_VoltageConvergence", resourceCulture);
            }
        }
        
        internal static string ID_WeakSprings {
            get {
                return ResourceManager.GetString("ID_WeakSprings", resourceCulture);
            }
        }
        
        internal static string ID_Yes {
            get {
                return ResourceManager.GetString("ID_Yes", resourceCulture);
            }
        }
    }
}

#pragma warning restore 1591
