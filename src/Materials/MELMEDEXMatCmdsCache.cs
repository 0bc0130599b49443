/*
 * Caches command text that does not depend on the material ID, keyed by material and input
 * settings. A later request with the same pair reuses that text with the given ID applied. Entries
 * are appended without a duplicate check and searched in insertion order, so the earliest matching
 * entry is the one used.
 */
using System;
using System.Collections.Generic;
using Melmedex.EngineeringData.Core;
using Melmedex.EngineeringData.Material;

namespace Melmedex.SolverManager.Proxies.MELMEDEX.Materials
{
    /// <summary>
    /// One cache entry: the material, the settings its commands were generated with, and the
    /// ID-independent command text.
    /// </summary>
    internal struct MELMEDEXMatCmdsData
    {
        public IMaterial Material;
        public string MatIDIndependentCmds;
        public MelmedexMaterialInputSettings InputSettings;

        public MELMEDEXMatCmdsData(IMaterial material, MelmedexMaterialInputSettings inputSettings, string matIDIndependentCmds)
        {
            Material = material;
            InputSettings = inputSettings;
            MatIDIndependentCmds = matIDIndependentCmds;
        }
    }

    internal class MELMEDEXMatCmdsCache
    {
        private List<MELMEDEXMatCmdsData> cacheList;

        public MELMEDEXMatCmdsCache()
        {
            cacheList = new List<MELMEDEXMatCmdsData>();
        }

        public void AddCommands(IMaterial material, MelmedexMaterialInputSettings inputSettings, string MatIDIndependentCmdRep)
        {
            cacheList.Add(new MELMEDEXMatCmdsData(material, inputSettings, MatIDIndependentCmdRep));
        }

        /// <summary>
        /// Linear search using the material's EqualsTo and the settings' == operator. On a hit, the
        /// stored text and matID go through GetMatIDDependentCmdRep; on a miss, an empty string is
        /// returned.
        /// </summary>
        public string GetCommands(IMaterial material, MelmedexMaterialInputSettings inputSettings, int matID)
        {
            var cachedCommmands = String.Empty;
            foreach(MELMEDEXMatCmdsData matCmdsData in cacheList)
            {
                if (matCmdsData.Material.EqualsTo(material) && matCmdsData.InputSettings == inputSettings)
                {
                    cachedCommmands = MELMEDEXMatPropCmdsUtils.GetMatIDDependentCmdRep(matCmdsData.MatIDIndependentCmds, matID);
                    break;
                }
            }
            return cachedCommmands;
        }

        public void ClearCache()
        {
            cacheList.Clear();
        }

    }

    /// <summary>
    /// Material-related solver settings, compared field by field when they serve as part of the
    /// cache key.
    /// </summary>
    internal struct MelmedexMaterialInputSettings
    {
        public string UnitSystem;
        public double dBodyReferenceTemp;
        public bool bNonlinearEffects;
        public bool bThermalStrainEffects;
        public bool bMatPolarizationDirectionPosX;
        public bool bDensity;
        public AnalysisType kAnalysisType;
        public PhysicsType kPhysicsType;
        public double dGasketInitialGap;
        public bool bCommandsForFEModeler;

        /// <summary>
        /// Equality compares all ten fields, with the doubles compared exactly, so settings that
        /// differ only slightly in reference temperature or gasket gap count as different cache
        /// keys.
        /// </summary>
        public static bool operator ==(MelmedexMaterialInputSettings x, MelmedexMaterialInputSettings y)
        {
            return x.UnitSystem == y.UnitSystem &&
                   x.dBodyReferenceTemp == y.dBodyReferenceTemp &&
                   x.bNonlinearEffects == y.bNonlinearEffects &&
                   x.bThermalStrainEffects == y.bThermalStrainEffects &&
                   x.bMatPolarizationDirectionPosX == y.bMatPolarizationDirectionPosX &&
                   x.bCommandsForFEModeler == y.bCommandsForFEModeler &&
                   x.bDensity == y.bDensity &&
                   x.kAnalysisType == y.kAnalysisType &&
                   x.kPhysicsType == y.kPhysicsType &&
                   x.dGasketInitialGap == y.dGasketInitialGap;
        }

        public static bool operator !=(MelmedexMaterialInputSettings x, MelmedexMaterialInputSettings y)
        {
            return !(x == y);
        }
    }
}
