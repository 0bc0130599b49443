/*
 * Writes a nonlinear point table for a property held as one set of rows, followed by an MP value
 * derived from the same rows. Create acts only on the TBPT_MP command type and only when nonlinear
 * effects are on in the input settings; otherwise it returns an empty string.
 */
using Melmedex.EngineeringData.Core;
using Melmedex.EngineeringData.Material;
using System;
using System.Text;

namespace Melmedex.SolverManager.Proxies.MELMEDEX.Materials
{
    internal class MELMEDEXMatPropComposedCmd : MELMEDEXMatPropCmd
    {
        public MELMEDEXMatPropComposedCmd(IMaterial parentMaterial, IMaterialProperty MaterialProperty, MelmedexMaterialInputSettings InputSettings)
            : base(parentMaterial, MaterialProperty, InputSettings)
        {
        }

        public override string Create(MELMEDEXMaterialCommandType eMatPropCommand)
        {
            StringBuilder matPropCommand = new StringBuilder();

            switch (eMatPropCommand)
            {
                case MELMEDEXMaterialCommandType.TBPT_MP:
                    if (inputSettings.bNonlinearEffects)
                    {
                        CreateTBPTandMP(matPropCommand);
                    }
                    break;
            }

            return matPropCommand.ToString();
        }

        private void CreateTBPTandMP(StringBuilder command)
        {
            IMaterialPropertyData matPropertyData = materialProperty.GetMaterialPropertyDataByType(materialProperty.TypeName, materialProperty.DefinitionMethod, materialProperty.Behavior);
            // No rows means no TB line and no MP line.
            if (matPropertyData.RowsCount <= 0)
            {
                return;
            }

            // The TB line declares one point per row, with its third field left empty.
            command.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "\nTB,{0},{1},,{2}\n",
                                MELMEDEXMatPropCmdsUtils.GetMaterialPropertyLabel(materialProperty),
                                MELMEDEXMatPropCmdsUtils.MATERIAL_ID_TOKEN,
                                matPropertyData.RowsCount);

            double fieldVarValue = 0;
            double firstStrainValue = 0;
            double coerciveValue = 0;

            string coercive = MELMEDEXMatPropCmdsUtils.GetMaterialVariableLabel("Coercive Force", materialProperty.DefinitionMethod);

            for (uint i = 0; i < matPropertyData.RowsCount; i++)
            {
                IDatum IP = matPropertyData.PrimaryIndependent.GetConvertedDatum(i, inputSettings.UnitSystem, false);
                fieldVarValue = IP.Value;

                IDatum DV = matPropertyData.Dependents.Get(0).GetConvertedDatum(i, inputSettings.UnitSystem, false);

                if (i == 0)
                {
                    firstStrainValue = System.Math.Abs(fieldVarValue);
                }

                // Every primary value is shifted by the absolute value of the first row's value.
                // For example, a first value of -500 and a later value of -200 become 0 and 300.
                fieldVarValue += firstStrainValue;

                command.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "TBPT,,{0:g},{1:g}\n", fieldVarValue, DV.Value);
            }

            // The MP value is that same shift: positive when polarization is along positive X and
            // negative otherwise. For example, a first value of -500 gives 500 or -500.
            if (this.inputSettings.bMatPolarizationDirectionPosX)
            {
                coerciveValue = firstStrainValue;
            }
            else
            {
                coerciveValue = -firstStrainValue;
            }

            command.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "MP,{0},{1},{2:g}\n", coercive, MELMEDEXMatPropCmdsUtils.MATERIAL_ID_TOKEN, coerciveValue);
        }
    }
}
