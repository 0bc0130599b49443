/*
 * Turns one material property into command text in two steps. GetCommandForMatProperty maps the
 * property's type name to a command category, sometimes also using its Behavior, DefinitionMethod,
 * the analysis type or a UserMat qualifier. CreateCommand then picks the command class for that
 * category and calls its Create with the category. Several categories share one class, and the
 * category passed to Create is what tells them apart. A property that maps to UNDEFINED, or to a
 * category with no case, yields an empty string rather than an error. MELMEDEXMatCmdsFactory
 * builds one of these per property, or per data set for Viscosity and Specific Heat.
 */
using System;

using Ans.TabularData;
using Melmedex.EngineeringData.Material;

namespace Melmedex.SolverManager.Proxies.MELMEDEX.Materials
{
    class MELMEDEXMatPropCmdsFactory : ICommandFactory
    {
        /// <summary>
        /// The parent material is passed through to each command class together with the property.
        /// </summary>
        private IMaterial parentMaterial;
        private IMaterialProperty materialProperty;
        private MelmedexMaterialInputSettings inputSettings;

        public MELMEDEXMatPropCmdsFactory(IMaterial parentMaterial, IMaterialProperty materialProperty,
            MelmedexMaterialInputSettings inputSettings)
        {
            this.parentMaterial = parentMaterial;
            this.materialProperty = materialProperty;
            this.inputSettings = inputSettings;
        }

        /// <summary>
        /// The category is computed on every call, so changing the property through the setter
        /// changes the command produced.
        /// </summary>
        public string CreateCommand()
        {
            MELMEDEXMatPropCmd cmd = null;

            // determine what command type the material property corresponds to
            MELMEDEXMaterialCommandType commandType = this.GetCommandForMatProperty();

            // Categories without a case here, including UNDEFINED, leave cmd null.
            switch(commandType)
            {
                case MELMEDEXMaterialCommandType.ComposedMP:
                case MELMEDEXMaterialCommandType.PairedMP:
                    cmd = new MELMEDEXMatPropConstantCmd(parentMaterial, materialProperty, inputSettings);
                    break;
                case MELMEDEXMaterialCommandType.TBPT:
                case MELMEDEXMaterialCommandType.TBTEMP_TBDATA:
                case MELMEDEXMaterialCommandType.TBTEMP_TBPT:
                case MELMEDEXMaterialCommandType.TBFIELD_TBDATA:
                case MELMEDEXMaterialCommandType.ANISO_ELAS:
                case MELMEDEXMaterialCommandType.CHABOCHE:
                case MELMEDEXMaterialCommandType.CZM_DEBONDING:
                case MELMEDEXMaterialCommandType.GURSON:
                case MELMEDEXMaterialCommandType.GEOMECHANICAL:
                case MELMEDEXMaterialCommandType.RESPONSE_FUNCTION:
                case MELMEDEXMaterialCommandType.EXPERIMENTAL_DATA:
                case MELMEDEXMaterialCommandType.MULTI_PROPERTYDATA:
                case MELMEDEXMaterialCommandType.TNF:
                case MELMEDEXMaterialCommandType.TB_NODATA:
                case MELMEDEXMaterialCommandType.DAMAGE_EVOLUTION:
                    cmd = new MELMEDEXMatPropTabularCmd(parentMaterial, materialProperty, inputSettings);
                    break;
                case MELMEDEXMaterialCommandType.TBPT_MP:
                    cmd = new MELMEDEXMatPropComposedCmd(parentMaterial, materialProperty, inputSettings);
                    break;
                case MELMEDEXMaterialCommandType.Gasket:
                    cmd = new MELMEDEXMatPropGasketCmd(parentMaterial, materialProperty, inputSettings);
                    break;
                case MELMEDEXMaterialCommandType.TB_USER_STATE:
                    cmd = new MELMEDEXMatPropUserMatCmd(parentMaterial, materialProperty, inputSettings);
                    break;
                default:
                    break;
            }

            // Returns an empty string when no command class was chosen.
            return cmd != null ? cmd.Create(commandType) : string.Empty;
        }

        /// <summary>
        /// Obtain command for Material Property
        /// </summary>
        /// <returns></returns>
        private MELMEDEXMaterialCommandType GetCommandForMatProperty()
        {
            // Stays UNDEFINED when no case matches, or when a conditional case below rejects the
            // property. Examples are isotropic Strain Limits, or a B-H curve outside the two
            // analysis types.
            MELMEDEXMaterialCommandType commandType = MELMEDEXMaterialCommandType.UNDEFINED;
            switch (this.materialProperty.TypeName)
            {
                case "Density":
                case "Constant Damping Coefficient":
                case "Damping Factor (β)":
                case "Damping Factor (α)":
                case "Coefficient of Thermal Expansion":
                case "Specific Heat":
                case "Thermal Conductivity":
                case "Relative Permeability":
                case "Resistivity":
                case "Relative Permittivity":
                case "Electric Loss Tangent":
                case "Seebeck Coefficient":
                case "Enthalpy":
                case "Viscosity":
                case "Speed of Sound":
                    commandType = MELMEDEXMaterialCommandType.ComposedMP;
                    break;

                // These hyperelastic and creep labels, like the failure labels further down, have
                // no statements of their own. They share the TBTEMP_TBDATA assignment below.
                case "Mooney-Rivlin":
                case "Neo-Hookean":
                case "Polynomial":
                case "Yeoh":
                case "Ogden":
                case "Arruda-Boyce":
                case "Gent":
                case "Blatz-Ko":
                case "Anand Viscoplasticity":
                case "Ogden Foam":
                case "Extended Tube":
                case "Mullins Effect":

                case "Strain Hardening":
                case "Time Hardening":
                case "Generalized Exponential":
                case "Generalized Graham":
                case "Generalized Blackburn":
                case "Modified Time Hardening":
                case "Modified Strain Hardening":
                case "Generalized Garofalo":
                case "Exponential Form":
                case "Norton":
                case "Combined Time Hardening":
                case "Rational Polynomial":
                case "Generalized Time Hardening":

                //------------- Begin Failure -----------
                case "Stress Limits":
                case "Tsai-Wu Constants":
                case "Puck Constants":
                case "LaRc03/04 Constants":
                    commandType = MELMEDEXMaterialCommandType.TBTEMP_TBDATA;
                    break;
                case "Strain Limits":
                    // Isotropic Strain Limits stays UNDEFINED and so produces no command.
                    if (materialProperty.Behavior != "Isotropic")
                    {
                        commandType = MELMEDEXMaterialCommandType.TBTEMP_TBDATA;
                    }
                    break;
                //------------- End Failure -----------

                case "Gurson Model":
                    commandType = MELMEDEXMaterialCommandType.GURSON;
                    break;

                case "Prony":
                    commandType = MELMEDEXMaterialCommandType.MULTI_PROPERTYDATA;
                    break;

                case "Superelasticity":
                case "Shape Memory Effect":
                    commandType = MELMEDEXMaterialCommandType.TBTEMP_TBDATA;
                    break;
                case "Elasticity":
                    // Anisotropic and isotropic or orthotropic elasticity go to tabular
                    // categories. Any other behavior, including an empty one, falls back to
                    // ComposedMP.
                    if (materialProperty.Behavior == "Anisotropic")
                    {
                        commandType = MELMEDEXMaterialCommandType.ANISO_ELAS;
                    }
                    else if (materialProperty.Behavior == "Isotropic" || materialProperty.Behavior == "Orthotropic")
                    {
                        commandType = MELMEDEXMaterialCommandType.TBFIELD_TBDATA;
                    }
                    else
                    {
                        commandType = MELMEDEXMaterialCommandType.ComposedMP;
                    }
                    break;
                // acoustics
                case "Complex Density and Velocity":
                case "Delany-Bazley":
                case "Johnson-Champoux-Allard":
                case "Miki":
                case "Complex Impedance and Propagating-Constant":
                    commandType = MELMEDEXMaterialCommandType.TBFIELD_TBDATA;
                    break;
                case "B-H Curve":
                    // B-H curves produce commands only in these two analysis types.
                    if (this.inputSettings.kAnalysisType == AnalysisType.ATEmag ||
                        this.inputSettings.kAnalysisType == AnalysisType.ATElectric)
                    {
                        commandType = MELMEDEXMaterialCommandType.TBPT;
                    }
                    break;
                case "Isotropic Hardening":
                case "Kinematic Hardening":
                    // The hardening category depends on the definition method. An unknown or empty
                    // method throws, which aborts the command for the whole material.
                    switch (this.materialProperty.DefinitionMethod)
                    {
                        case "Bilinear":
                            commandType = MELMEDEXMaterialCommandType.TBTEMP_TBDATA;
                            break;

                        case "Multilinear":
                            commandType = MELMEDEXMaterialCommandType.TBTEMP_TBPT;
                            break;

                        case "Chaboche":
                            commandType = MELMEDEXMaterialCommandType.CHABOCHE;
                            break;

                        default:
                            throw new Exception("Behavior specification is missing for Hardening Plasticity");
                    }
                    break;
                case "Demagnetization B-H Curve":
                    // As with the B-H curve, only these two analysis types produce a command.
                    if (this.inputSettings.kAnalysisType == AnalysisType.ATEmag ||
                        this.inputSettings.kAnalysisType == AnalysisType.ATElectric)
                    {
                        commandType = MELMEDEXMaterialCommandType.TBPT_MP;
                    }
                    break;
                // This is the property created by the parent's preprocessing of a demagnetization
                // curve.
                case "Coercive Force & Residual Induction":
                    commandType = MELMEDEXMaterialCommandType.PairedMP;
                    break;

                case "Uniaxial Test Data":
                case "Biaxial Test Data":
                case "Shear Test Data":
                case "Volumetric Test Data":
                case "Simple Shear Test Data":
                case "Uniaxial Tension Test Data":
                case "Uniaxial Compression Test Data":
                    commandType = MELMEDEXMaterialCommandType.EXPERIMENTAL_DATA;
                    break;

                case "Porous Elasticity":
                case "Cam-Clay":
                case "Drucker-Prager":
                case "Jointed Rock":
                case "Mohr-Coulomb":
                case "Menetrey-Willam":
                    commandType = MELMEDEXMaterialCommandType.GEOMECHANICAL;
                    break;

                case "Gasket Model":
                    commandType = MELMEDEXMaterialCommandType.Gasket;
                    break;

                case "Response Function":
                    commandType = MELMEDEXMaterialCommandType.RESPONSE_FUNCTION;
                    break;

                case "Shift Function":
                    // These two definition methods are written as TBTEMP/TBDATA; any other method
                    // uses the TNF category.
                    if (this.materialProperty.DefinitionMethod == "Tool-Narayanaswamy" || this.materialProperty.DefinitionMethod == "William-Landel-Ferry")
                        commandType = MELMEDEXMaterialCommandType.TBTEMP_TBDATA;
                    else
                        commandType = MELMEDEXMaterialCommandType.TNF;
                    break;

                case "Damage Initiation Criteria":
                    commandType = MELMEDEXMaterialCommandType.TB_NODATA;
                    break;

                case "Damage Evolution Law":
                    commandType = MELMEDEXMaterialCommandType.DAMAGE_EVOLUTION;
                    break;

                case "Exponential for Interface Delamination":
                case "Bilinear for Interface Delamination":
                    commandType = MELMEDEXMaterialCommandType.TBTEMP_TBDATA;
                    break;

                case "Separation-Distance based Debonding":
                case "Fracture-Energies based Debonding":
                    commandType = MELMEDEXMaterialCommandType.CZM_DEBONDING;
                    break;

                case "Linear Fracture Criterion":
                case "Bilinear Fracture Criterion":
                case "B-K Fracture Criterion":
                case "Modified B-K Fracture Criterion":
                case "Power Law Fracture Criterion":
                    commandType = MELMEDEXMaterialCommandType.TBTEMP_TBDATA;
                    break;
                case "Exponential Strain Energy Potential":
                case "Vector A":
                case "Vector B":
                case "Volumetric Potential":
                    commandType = MELMEDEXMaterialCommandType.TBTEMP_TBDATA;
                    break;
                default:
                    // An unlisted type gets the user-material category only if it carries a
                    // UserMat qualifier; otherwise it stays UNDEFINED.
                    Ans.TabularData.IQualifier qualifier = this.materialProperty.GetQualifierByName("UserMat");
                    if (qualifier != null)
                        commandType = MELMEDEXMaterialCommandType.TB_USER_STATE;
                    break;
            }
            return commandType;
        }

        /// <summary>
        /// Write-only setters let one factory be reused for another property or other settings.
        /// </summary>
        public IMaterialProperty MaterialProperty
        {
            set { materialProperty = value; }
        }
        public MelmedexMaterialInputSettings InputSettings
        {
            set { inputSettings = value; }
        }

    }
}
