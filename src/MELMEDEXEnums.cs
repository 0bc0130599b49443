using System;

namespace Melmedex.SolverManager.Proxies.MELMEDEX
{
    /// <summary>
    /// Analysis options
    /// </summary>
    [Flags]
    internal enum AnalysisType
    {
        /// <summary>
        /// Zero means no flag is set. HasFlag(ATUnknown) is true for every value, so test it with
        /// equality.
        /// </summary>
        ATUnknown = 0x0000,
        /// <summary>
        /// Each member is a distinct bit, so options combine with bitwise OR, e.g. ATStress |
        /// ATModal is 0x0003.
        /// </summary>
        ATStress = 0x0001,
        ATModal = 0x0002,
        ATShape = 0x0004,
        ATThermal = 0x0008,
        ATHarmonic = 0x0010,
        ATEmag = 0x0020,
        ATInitialContact = 0x0040,
        ATSpectral = 0x0080,
        ATElectric = 0x0100,
        ATResponseSpectrum = 0x0200,
        ATThermoElectric = 0x0400,
        ATExplicit = 0x0800,
        ATDesignAssessment = 0x1000,
        ATSolvePostSnippet = 0x2000,
        ATCondenseParts = 0x4000,
        /// <summary>
        /// Highest bit in use; a further option would take 0x10000.
        /// </summary>
        ATGenerateCDB = 0x8000
    };

    /// <summary>
    /// Supported PhysicsTypes
    /// </summary>
    [Flags]
    internal enum PhysicsType
    {
        /// <summary>
        /// ATThermal here is 0x0002 but 0x0008 in AnalysisType, so casting between the two enums
        /// changes meaning.
        /// </summary>
        ATUnknown = 0x0000,
        ATMechanical = 0x0001,
        ATThermal = 0x0002,
        ATElectricCond = 0x0004,
        ATElectromagnetic = 0x0008,
        ATExplicitCDI = 0x0010,
        ATCustomizable = 0x0020,
        ATAcoustic = 0x0040
    };

    /// <summary>
    /// Program Controlled, On, Off
    /// </summary>
    public enum ProgramControlType
    {
        /// <summary>
        /// Zero makes ProgramControlled the default for an unset field of this type.
        /// </summary>
        ProgramControlled = 0,
        On = 1,
        Off = 2
    };

    /// <summary>
    /// Program Controlled, Manual
    /// </summary>
    public enum ProgramControlType2
    {
        ProgramControlled = 0,
        Manual = 1
    };

    /// <summary>
    /// Program Controlled, On, Remove
    /// </summary>
    public enum ProgramControlType3
    {
        ProgramControlled = 0,
        On = 1,
        Remove = 2
    };

    /// <summary>
    /// Pogram Controlled, Factor, Manual
    /// </summary>
    public enum SpringStiffness
    {
        ProgramControlled = 0,
        Factor = 1,
        Manual = 2
    };

    /// <summary>
    /// Solution Method
    /// </summary>
    public enum SolutionMethod
    {
        ModeSuperposition = 0,
        Full = 1
    };

    /// <summary>
    /// Program Controlled, Direct, Iterative
    /// </summary>
    public enum SolverType
    {
        ProgramControlled = 0,
        Direct = 1,
        Iterative = 2
    };

    /// <summary>
    /// Program Controlled, Full, Quasi
    /// </summary>
    public enum NonlinearFormulationType
    {
        ProgramControlled = 0,
        Full = 1,
        Quasi = 2
    };

    /// <summary>
    /// Off, On
    /// </summary>
    public enum OffOn
    {
        /// <summary>
        /// Off is zero, so an unset OffOn reads as Off.
        /// </summary>
        Off = 0,
        On = 1
    };

    /// <summary>
    /// Never, During Solution, As Requested
    /// </summary>
    public enum CacheResultsInMemoryType
    {
        Never = 0,
        DuringSolution = 1,
        AsRequested = 2
    };


    /// <summary>
    /// All Time points, Last Time Point, Equally Spaced Time Points
    /// </summary>
    public enum ResultCalculationTimePoints
    {
        AllTimePoints = 0,
        LastTimePoint = 1,
        EquallySpacedTimePoints = 2
    };

    /// <summary>
    /// Substeps, Time
    /// </summary>
    public enum AutoTimeSteppingDefinedBy
    {
        Substeps = 0,
        Time = 1
    };

    /// <summary>
    /// DirectInput, DampingVsFrequency
    /// </summary>
    public enum BetaDampingDefinition
    {
        DirectInput = 0,
        DampingVsFrequency = 1
    };

    /// <summary>
    /// SaveNone, SaveFilesForPSDAnalysis, SaveFilesForHarmonicAnalysis, SaveFilesForTransientAnalysis, SaveFilesForPrestressedModalAnalysis, SaveFilesForPrestressedAnalysis, SaveRestartFiles
    /// </summary>
    public enum FutureIntent
    { 
        /// <summary>
        /// Sequential values, not flags, so exactly one intent applies, and SaveNone is the
        /// default.
        /// </summary>
        SaveNone = 0,
        SaveFilesForPSDAnalysis = 1,
        SaveFilesForHarmonicAnalysis = 2,
        SaveFilesForTransientAnalysis = 3,
        SaveFilesForPrestressedModalAnalysis = 4,
        SaveFilesForPrestressedAnalysis = 5,
        SaveRestartFiles = 6
    };
}
