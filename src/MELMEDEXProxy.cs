/*
 * Connects a solver to the solver manager: it reports a fixed name, capability set, settings and
 * options, restores analysis settings from stored XML, and produces material command text. Load
 * parses the physics and analysis type strings, gets a matching settings object from the explicit
 * GetDefaultSettings implementation, lets that object restore itself from the XML, and then
 * replaces the current settings. Material commands are looked up in a per-proxy cache. On a miss
 * they are built from two command factories, cached, and then adjusted for the solver ID.
 */
using System;
using System.Linq;
using System.Xml;
using Ans.Common.Utilities;
using Melmedex.EngineeringData.Material;
using Melmedex.SolverManager.Proxies.MELMEDEX.Materials;
using Melmedex.SolverManager.ServerLib;

namespace Melmedex.SolverManager.Proxies.MELMEDEX
{
    public class MELMEDEXProxy : SolverProxy, IPhysicsAnalysisSettingsProvider
    {
        private string _name;
        private SolverSettings _settings;
        private SolverSettings _options;
        private MELMEDEXCapabilities _caps;
        /// <summary>
        /// Created once per proxy, so cached commands last as long as this instance.
        /// </summary>
        private MELMEDEXMatCmdsCache materialCommandCache;

        /// <summary>
        /// ResolveHelper.Initialize runs before any field is created. Until Load succeeds, Settings
        /// returns a static mechanical settings object.
        /// </summary>
        public MELMEDEXProxy()
        {
            ResolveHelper.Initialize();
            
            _name = "MELMEDEX2";
            _settings = new MELMEDEXStaticMechanicalSettings();
            _options = new MelmedexSolverOptions();
            _caps = new MELMEDEXCapabilities();
            materialCommandCache = new MELMEDEXMatCmdsCache();
        }

        /// <summary>
        /// Replaces _settings only at the end. If the XML has no AnalysisSettings root, the
        /// previous settings stay in place. LoadXml throws on malformed text, and Enum.Parse throws
        /// on a name that is not an enum member.
        /// </summary>
        public override void Load(SMCAERep caeRep) 
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(caeRep.SolverControls.SolverSettings);
            // SelectSingleNode called on the document with this path matches only a root element
            // of that name.
            XmlNode settingsNode = doc.SelectSingleNode("AnalysisSettings");
            if (settingsNode == null) { return; }

            string physics = caeRep.SolverControls.Physics;
            string analysisType = caeRep.SolverControls.AnalysisType;

            SolverPhysics physicsType = (SolverPhysics)System.Enum.Parse(typeof(SolverPhysics), physics);
            SolverDomain domainType = (SolverDomain)System.Enum.Parse(typeof(SolverDomain), analysisType);          

            // The cast is required because GetDefaultSettings is an explicit interface
            // implementation; Load relies on the pair being one that it maps, since it returns
            // null for any other pair.
            SolverSettings settings = ((IPhysicsAnalysisSettingsProvider)this).GetDefaultSettings(physicsType, domainType);

            settings.Resume(settingsNode);
            _settings = settings;
        }
        
        /// <summary>
        /// Reads inputs by position: slots 0 to 6 must all be present, and slots 7 to 10 are
        /// optional with defaults. Each slot is unboxed with a direct cast, so the boxed type must
        /// match exactly; a boxed int in slot 5 throws instead of converting to double. Arrays
        /// shorter than 7, or a non-array argument, fall back to fixed defaults with solver ID 0.
        /// </summary>
        public override string GetMaterialDataRepresentation(object inputObject, object inputSettings)
        {
            int nSolverID = 0;
            // A struct filled field by field, and C# requires every field to be assigned in both
            // branches before it is passed on, so any new field needs a value in each branch.
            MelmedexMaterialInputSettings matSettings;
            
            System.Array inputSettingsArray = inputSettings as System.Array;
            if(inputSettingsArray != null && inputSettingsArray.Length >= 7)
            {
				nSolverID = (int)inputSettingsArray.GetValue(0);
				matSettings.UnitSystem = (string)inputSettingsArray.GetValue(1);
				matSettings.bNonlinearEffects = (bool)inputSettingsArray.GetValue(2);
				matSettings.bThermalStrainEffects = (bool)inputSettingsArray.GetValue(3);
				matSettings.bMatPolarizationDirectionPosX = (bool)inputSettingsArray.GetValue(4);
				matSettings.dBodyReferenceTemp = (double)inputSettingsArray.GetValue(5);
				matSettings.bCommandsForFEModeler = (bool)inputSettingsArray.GetValue(6);
                if(inputSettingsArray.Length >= 8)
                    matSettings.bDensity = (bool)inputSettingsArray.GetValue(7);
                else
                    matSettings.bDensity = true;
                if(inputSettingsArray.Length >= 9)
                    matSettings.kAnalysisType=(AnalysisType)inputSettingsArray.GetValue(8);
                else
                    matSettings.kAnalysisType = AnalysisType.ATUnknown;
                if (inputSettingsArray.Length >= 10)
                    matSettings.kPhysicsType = (PhysicsType)inputSettingsArray.GetValue(9);
                else
                    matSettings.kPhysicsType = PhysicsType.ATUnknown;
                if (inputSettingsArray.Length >= 11)
                    matSettings.dGasketInitialGap = (double)inputSettingsArray.GetValue(10);
                else
                    matSettings.dGasketInitialGap = 0.0;

            }
            else
            {
                matSettings.UnitSystem = "DS_SOLV_MKS";
                matSettings.bNonlinearEffects = true;
                matSettings.bThermalStrainEffects = true;
                matSettings.bMatPolarizationDirectionPosX = true;
                matSettings.dBodyReferenceTemp = 22.0;
                matSettings.bCommandsForFEModeler = false;
                matSettings.bDensity = true;
                matSettings.kAnalysisType = AnalysisType.ATUnknown;
                matSettings.kPhysicsType = PhysicsType.ATUnknown;
                matSettings.dGasketInitialGap = 0.0;       
            }

            // Try to get material cmds from the cache...
            string cmds = materialCommandCache.GetCommands(inputObject as IMaterial, matSettings, nSolverID);

            // On a miss, material commands come first and acoustic commands are appended. The
            // cache stores this text before the solver ID is applied, and only the returned copy
            // goes through GetMatIDDependentCmdRep with nSolverID.
            if (String.IsNullOrEmpty(cmds)) // None found... create them...
            {
				ICommandFactory MatFactory = new MELMEDEXMatCmdsFactory(inputObject as IMaterial, matSettings);

				string cmdRep = MatFactory.CreateCommand();

            // Add acoustic factory
				ICommandFactory AcousticFactory = new MELMEDEXAcousticCmdsFactory(inputObject as IMaterial, matSettings);
				cmdRep += AcousticFactory.CreateCommand();
                materialCommandCache.AddCommands(inputObject as IMaterial, matSettings, cmdRep);
                cmds = MELMEDEXMatPropCmdsUtils.GetMatIDDependentCmdRep(cmdRep, nSolverID);
            }

            return cmds;
        }

        public override string Name
        {
            get { return _name ; }
        }

        public override SolverCapabilities Capabilities 
        {
            get { return _caps; }
        }

        public override SolverSettings Settings 
        {
            get { return _settings; }
        }

        public override SolverSettings Options 
        {
            get { return _options; }
        }

        /// <summary>
        /// Returns a new settings object on each call for eight physics and analysis type pairs,
        /// and null for any other pair.
        /// </summary>
        SolverSettings IPhysicsAnalysisSettingsProvider.GetDefaultSettings(SolverPhysics physicsType, SolverDomain analysisType)
        {
            if ((analysisType == SolverDomain.Buckling) && (physicsType == SolverPhysics.Mechanical))
            {
                return new MELMEDEXBucklingMechanicalSettings();
            }
            else if ((analysisType == SolverDomain.Harmonic) && (physicsType == SolverPhysics.Mechanical))
            {
                return new MELMEDEXHarmonicMechanicalSettings();
            }
            else if ((analysisType == SolverDomain.SpectrumResponse) && (physicsType == SolverPhysics.Mechanical))
            {
                return new MELMEDEXShapeMechanicalSettings();
            }
            else if ((analysisType == SolverDomain.Static) && (physicsType == SolverPhysics.Electromagnetic))
            {
                return new MELMEDEXStaticEmagSettings();
            }
            else if ((analysisType == SolverDomain.Static) && (physicsType == SolverPhysics.Mechanical))
            {
                return new MELMEDEXStaticMechanicalSettings();
            }
            else if ((analysisType == SolverDomain.Static) && (physicsType == SolverPhysics.ThermalFluids))
            {
                return new MELMEDEXStaticThermalSettings();
            }
            else if ((analysisType == SolverDomain.Transient) && (physicsType == SolverPhysics.Mechanical))
            {
                return new MELMEDEXTransientMechanicalSettings();
            }
            else if ((analysisType == SolverDomain.Transient) && (physicsType == SolverPhysics.ThermalFluids))
            {
                return new MELMEDEXTransientThermalSettings();
            }
            return null;
        }
    }
}
