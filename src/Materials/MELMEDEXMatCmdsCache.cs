using System;
using System.Collections.Generic;
using Melmedex.EngineeringData.Core;
using Melmedex.EngineeringData.Material;

namespace Melmedex.SolverManager.Proxies.MELMEDEX.Materials
{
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

    internal struct MelmedexMaterialInputSettings
    {
        public string UnitSystem;
        public double dBodyReferenceTemp;
        public bool bNonlinearEffects;
        public bool bThermalStrainEffects;
        public bool bMatPolarizationDirectionPosX;
        public bool bDensity;
        public AnalysisType bAnalysisType;
        public PhysicsType kPhysicsType;
        public double dGasketIntialGap;
        public bool bCommandsForFEModeler;

        public static bool operator ==(MelmedexMaterialInputSettings x, MelmedexMaterialInputSettings y)
        {
            return x.UnitSystem == y.UnitSystem &&
                   x.dBodyReferenceTemp == y.dBodyReferenceTemp &&
                   x.bNonlinearEffects == y.bNonlinearEffects &&
                   x.bThermalStrainEffects == y.bThermalStrainEffects &&
                   x.bMatPolarizationDirectionPosX == y.bMatPolarizationDirectionPosX &&
                   x.bCommandsForFEModeler == y.bCommandsForFEModeler &&
                   x.bDensity == y.bDensity &&
                   x.bAnalysisType == y.bAnalysisType &&
                   x.kPhysicsType == y.kPhysicsType &&
                   x.dGasketIntialGap == y.dGasketIntialGap;
        }

        public static bool operator !=(MelmedexMaterialInputSettings x, MelmedexMaterialInputSettings y)
        {
            return !(x == y);
        }
    }
}
