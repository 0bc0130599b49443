/*
 * Damping kinds as combinable bit flags, e.g. ATDMPROnly | ATDMPSOnly equals 6.
 */
using System;

namespace Melmedex.SolverManager.Proxies.MELMEDEX
{
    /// <summary>
    /// MELMEDEX damping
    /// </summary>
    [Flags]
    enum DampingType
    {
        /// <summary>
        /// Zero sets no bits, so HasFlag(ATUnknown) returns true for any value.
        /// </summary>
        ATUnknown = 0,
        ATNone = 1,
        ATDMPROnly = 2,
        ATDMPSOnly = 4
    };
}
