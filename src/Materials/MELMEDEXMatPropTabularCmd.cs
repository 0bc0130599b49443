namespace Melmedex.SolverManager.Proxies.MELMEDEX.Materials
{
  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using System.Linq;
  using System.Text;
  using Ans.TabularData;
  using Melmedex.EngineeringData.Core;
  using Melmedex.EngineeringData.Material;
  using Melmedex.SolverManager.ServerLib;

  /// <summary>
  /// This class handles creation of MELMEDEX command response got from
  /// Tabular properties.(Tabler Data)
  /// </summary>
  internal class MELMEDEXMatPropTabularCmd : MELMEDEXMatPropCmd
  {
    /// <summary>
    /// material property data
    /// </summary>
    private IMaterialPropertyData materialPropertyData;

    /// <summary>
    /// var names
    /// </summary>
    private List<string> varNames;

    /// <summary>
    /// Initializes a new instance of the MELMEDEXMatPropTabularCmd class
    /// </summary>
    /// <param name="parentMaterial">Parent Material</param>
    /// <param name="MaterialProperty">Material Property</param>
    /// <param name="InputSettings">Material Input Settings</param>
    public MELMEDEXMatPropTabularCmd(IMaterial parentMaterial, IMaterialProperty MaterialProperty, MelmedexMaterialInputSettings InputSettings)
      : base(parentMaterial, MaterialProperty, InputSettings)
    {
      this.materialPropertyData = this.materialProperty.GetMaterialPropertyDataByType(
        this.materialProperty.TypeName, this.materialProperty.DefinitionMethod, this.materialProperty.Behavior);

      this.varNames = MELMEDEXMatPropCmdsUtils.GetVariableLayout(materialProperty);

      // For this type and method, the data table is fetched again by the first layout name instead
      // of the property type name. The layout must therefore be built before this line.
      if (this.materialProperty.TypeName == "Shift Function" && this.materialProperty.DefinitionMethod == "Tool-Narayanaswamy w/ Fictive Temperature")
      {
        this.materialPropertyData = this.materialProperty.GetMaterialPropertyDataByType(
        this.varNames[0], this.materialProperty.DefinitionMethod, this.materialProperty.Behavior);
      }
    }

    /// <summary>
    /// Create command
    /// </summary>
    /// <param name="materialCommandType">Material Command Type</param>
    /// <returns>returns material command as string</returns>
    public override string Create(MELMEDEXMaterialCommandType materialCommandType)
    {
      // A table with no rows produces no output, except Damage Initiation Criteria, whose command
      // carries no row data. A null table does not take this exit.
      if (this.materialPropertyData != null && this.materialPropertyData.Name != "Damage Initiation Criteria" &&
          this.materialPropertyData.RowsCount <= 0)
      {
        return string.Empty;
      }

      // create new stringbuilder for each property
      StringBuilder cmd = new StringBuilder();
      bool bIsANISO = materialCommandType == MELMEDEXMaterialCommandType.ANISO_ELAS;
      bool bTBFIELD_TBDATA = materialCommandType == MELMEDEXMaterialCommandType.TBFIELD_TBDATA;

      // Without nonlinear effects, only anisotropic elasticity and TBFIELD/TBDATA commands are
      // written. Everything else returns an empty string.
      if (this.inputSettings.bNonlinearEffects || bIsANISO || bTBFIELD_TBDATA)
      {
        switch (materialCommandType)
        {
          case MELMEDEXMaterialCommandType.ANISO_ELAS:
            this.CreateANISOELAS(cmd);
            break;
          case MELMEDEXMaterialCommandType.TBTEMP_TBDATA:
            switch (materialProperty.TypeName)
            {
              case "Stress Limits":
              case "Tsai-Wu Constants":
              case "Puck Constants":
              case "LaRc03/04 Constants":
                {
                  // These failure-constant types write each value on its own TBDATA line.
                  this.CreateTBTEMPandTBDATA(cmd, true, false);
                }

                break;
              default:
                this.CreateTBTEMPandTBDATA(cmd, false, false);
                break;
            }

            break;
          case MELMEDEXMaterialCommandType.TBTEMP_TBPT:
            this.CreateTBTEMPandTBPT(cmd);
            break;
          case MELMEDEXMaterialCommandType.TBPT:
            this.CreateTBPT(cmd);
            break;
          case MELMEDEXMaterialCommandType.CHABOCHE:
            this.CreateChaboche(cmd);
            break;
          case MELMEDEXMaterialCommandType.CZM_DEBONDING:
            this.CreateCZMDebonding(cmd);
            break;
          case MELMEDEXMaterialCommandType.GURSON:
            this.CreateGursonCommand(cmd);
            break;
          case MELMEDEXMaterialCommandType.GEOMECHANICAL:
            this.CreateGeomechanicalCommand(cmd);
            break;
          case MELMEDEXMaterialCommandType.DAMAGE_EVOLUTION:
            this.CreateDamageEvolutionLaw(cmd);
            break;
          case MELMEDEXMaterialCommandType.RESPONSE_FUNCTION:
            this.CreateResponseFunction(cmd);
            break;
          case MELMEDEXMaterialCommandType.EXPERIMENTAL_DATA:
            this.CreateExperimentData(cmd);
            break;
          case MELMEDEXMaterialCommandType.MULTI_PROPERTYDATA:
            this.CreateMultiplePropertyData(cmd);
            break;
          case MELMEDEXMaterialCommandType.TNF:
            this.CreateTNF(cmd);
            break;
          case MELMEDEXMaterialCommandType.TB_NODATA:
            this.CreateTBNoData(cmd);
            break;
          case MELMEDEXMaterialCommandType.TBFIELD_TBDATA:
            CreateTBFIELDandTBDATA(cmd);
            break;
          default:
            // Any command type not listed here throws instead of returning silently.
            throw new NotImplementedException();
        }
      }

      return cmd.ToString();
    }

    /// <summary>
    /// Utility method to create tb,...,...
    /// </summary>
    /// <param name="nTemp">nTemp values as long</param>
    /// <param name="nPts">nPts values as long</param>
    /// <param name="command">Output command</param>
    /// <param name="optionLabel">optional label</param>
    private void CreateTB(long nTemp, long nPts, StringBuilder command, string optionLabel = null)
    {
      // A leading newline starts the TB line on a fresh line. Passing -1 for a count leaves that
      // field empty, for example "TB,<label>,<id>,3,<opt>".
      command.AppendFormat("\nTB,{0},{1},", MELMEDEXMatPropCmdsUtils.GetMaterialPropertyLabel(this.materialProperty), MELMEDEXMatPropCmdsUtils.MATERIAL_ID_TOKEN);

      if (nTemp != -1)
      {
        command.AppendFormat(CultureInfo.InvariantCulture, "{0}", nTemp);
      }

      command.Append(",");

      if (nPts != -1)
      {
        command.AppendFormat(CultureInfo.InvariantCulture, "{0}", nPts);
      }

      // The option label is appended without a separator, so it must carry its own leading comma,
      // as in ",RSC". Null falls back to the label derived from the property.
      command.AppendFormat("{0}\n", optionLabel ?? MELMEDEXMatPropCmdsUtils.GetOptLabel(this.materialProperty, this.materialPropertyData));
    }

    /// <summary>
    /// Creates TBTEMP and TBDATA commands row by row
    /// </summary>
    /// <param name="command">Output command</param>
#pragma warning disable 1591
    private void CreateTBTEMPandTBDATA_old(StringBuilder command)
    {
      this.CreateTB(this.materialPropertyData.RowsCount, -1, command);
      IDataVariable temp = null;
      // A temperature is written only when there is more than one row.
      if (this.materialPropertyData.RowsCount > 1)
      {
        temp = this.materialPropertyData.GetVariableByType("Temperature");
      }

      for (uint i = 0; i < this.materialPropertyData.RowsCount; i++)
      {
        if (temp != null)
        {
          IDatum value = temp.GetConvertedDatum(i, this.inputSettings.UnitSystem, true);
          command.AppendFormat(CultureInfo.InvariantCulture, "TBTEMP,{0:g}\n", value.Value);
        }

        int tbDataIndex = 1;

        int nVar = this.materialPropertyData.Variables.Count;
        for (int j = 0; j < nVar; j++)
        {
          if ((this.varNames[j] == "Temperature") || (this.varNames[j] == "Index i"))
          {
            continue;
          }
          else if (this.varNames[j] == MELMEDEXMatPropCmdsUtils.DUMMY_VARIABLE_NAME)
          {
            // On the dummy name, the loop bound widens to the full layout, and the TBDATA position
            // is skipped.
            nVar = this.varNames.Count;
            tbDataIndex++;
            continue;
          }

          command.AppendFormat(CultureInfo.InvariantCulture, "TBDATA,{0},", tbDataIndex++);
          IDataVariable variable = this.materialPropertyData.GetVariableByType(this.varNames[j]);

          IDatum value = variable.GetConvertedDatum(i, this.inputSettings.UnitSystem, true);
          if (value != null)
          {
            command.AppendFormat(CultureInfo.InvariantCulture, "{0:g}\n", value.Value);
          }
        }
      }
    }
#pragma warning restore 1591

    /// <summary>
    /// GIL Commands creation
    /// </summary>
    /// <param name="command">Output command</param>
    private void CreateGILCommands(StringBuilder command)
    {
      foreach (IDataVariable variable in this.materialPropertyData.Variables)
      {
        string option = variable.GetQualifierActiveOptionByName("Field Variable");
        if (option == null)
        {
          continue;
        }

        bool hasData = false;
        foreach (IDatum datum in variable.DatumColl)
        {
          // A variable whose entries all equal TINY_VAL counts as having no data and gets no TBIN
          // lines.
          if (Melmedex.Math.Compare.EqualRelative(MELMEDEXMatPropCmdsUtils.TINY_VAL, datum.Value) == false)
          {
            hasData = true;
            break;
          }
        }

        if (hasData)
        {
          // For each field variable with data, DEFA, XRES and BNDS are written in this order.
          this.SendTBIN_DEFA_Command(command, variable);
          this.SendTBIN_XRES_Command(command, variable);
          this.SendTBIN_BNDS_Command(command, variable);
        }
      }
    }

    /// <summary>
    /// Send TBIN DEFA command
    /// </summary>
    /// <param name="command">Output command</param>
    /// <param name="variable">data variable</param>
    private void SendTBIN_DEFA_Command(StringBuilder command, IDataVariable variable)
    {
      IQualifier qual = variable.GetQualifierByName("Default Data");
      if (qual == null)
      {
        return;
      }

      double dValue;
      if (double.TryParse(qual.Qualification, out dValue) == false)
      {
        // Text that cannot be parsed defaults to 0. The value is then converted from the
        // variable's unit to the target unit system.
        dValue = 0;
      }

      Melmedex.Core.Units.Quantity quantity = new Melmedex.Core.Units.Quantity(dValue, variable.Unit);
      dValue = quantity.ConvertToUnitSystem(this.inputSettings.UnitSystem, variable.QuantityType).Value;

      string option = variable.GetQualifierActiveOptionByName("Field Variable");
      command.AppendFormat(CultureInfo.InvariantCulture, "TBIN,DEFA,{0},{1:g}\n", option, dValue);
    }

    /// <summary>
    /// Send TBIN XRES command
    /// </summary>
    /// <param name="command">Output command</param>
    /// <param name="variable">data variable</param>
    private void SendTBIN_XRES_Command(StringBuilder command, IDataVariable variable)
    {
      IQualifier qual = variable.GetQualifierByName("Resolution");
      if (qual == null)
      {
        return;
      }

      double dValue;
      if (double.TryParse(qual.Qualification, out dValue) == false || dValue <= 0)
      {
        // Text that cannot be parsed, and values at or below zero, fall back to 1E+06. The
        // resolution is not unit-converted.
        dValue = 1E+06;
      }

      string option = variable.GetQualifierActiveOptionByName("Field Variable");
      command.AppendFormat(CultureInfo.InvariantCulture, "TBIN,XRES,{0},{1:g}\n", option, dValue);
    }

    /// <summary>
    /// Send TBIN BNDS command
    /// </summary>
    /// <param name="command">Output command</param>
    /// <param name="variable">data variable</param>
    private void SendTBIN_BNDS_Command(StringBuilder command, IDataVariable variable)
    {
      IQualifier qualMin = variable.GetQualifierByName("Lower Limit");
      if (qualMin == null)
      {
        // If either limit qualifier is missing, no BNDS line is written.
        return;
      }

      IQualifier qualMax = variable.GetQualifierByName("Upper Limit");
      if (qualMax == null)
      {
        return;
      }

      Dictionary<string, List<IDataVariable>> fieldVariables = null;
      double dMin;
      if (double.TryParse(qualMin.Qualification, out dMin) == false)
      {
        // A limit that cannot be parsed is replaced by the smallest or largest value of that field
        // variable across the whole parent material. The lookup runs at most once for both limits.
        fieldVariables = MELMEDEXMatPropCmdsUtils.FindFieldVariables(this.parentMaterial);
        dMin = FindMinMax(fieldVariables, variable.Name, true, this.inputSettings.UnitSystem);
      }
      else
      {
        Melmedex.Core.Units.Quantity quantityMin = new Melmedex.Core.Units.Quantity(dMin, variable.Unit);
        dMin = quantityMin.ConvertToUnitSystem(this.inputSettings.UnitSystem, variable.QuantityType).Value;
      }

      double dMax;
      if (double.TryParse(qualMax.Qualification, out dMax) == false)
      {
        if (fieldVariables == null)
        {
          fieldVariables = MELMEDEXMatPropCmdsUtils.FindFieldVariables(this.parentMaterial);
        }

        dMax = FindMinMax(fieldVariables, variable.Name, false, this.inputSettings.UnitSystem);
      }
      else
      {
        Melmedex.Core.Units.Quantity quantityMax = new Melmedex.Core.Units.Quantity(dMax, variable.Unit);
        dMax = quantityMax.ConvertToUnitSystem(this.inputSettings.UnitSystem, variable.QuantityType).Value;
      }

      string option = variable.GetQualifierActiveOptionByName("Field Variable");
      command.AppendFormat(CultureInfo.InvariantCulture, "TBIN,BNDS,{0},{1:g},{2:g}\n", option, dMin, dMax);
    }

    /// <summary>
    /// Create Interpolation algorithm commands
    /// </summary>
    /// <param name="command">Output command</param>
    private void CreateInterpolationAlgorithmCommands(StringBuilder command)
    {
      IDataVariable variable = this.materialPropertyData.GetVariableByType("Interpolation Options");
      IQualifier qual = variable.GetQualifierByName("AlgorithmType");
      // An algorithm name not in GetAlgorithmLabel yields an empty label, and no ALGO line is
      // written.
      if (qual != null && !string.IsNullOrEmpty(this.GetAlgorithmLabel(qual.Qualification)))
      {
        command.AppendFormat(CultureInfo.InvariantCulture, "TBIN,ALGO,{0}\n", this.GetAlgorithmLabel(qual.Qualification));
      }

      qual = variable.GetQualifierByName("Normalized");
      if (qual != null)
      {
        // Only the exact text "True" turns the option ON. Any other text writes OFF.
        command.AppendFormat(CultureInfo.InvariantCulture, "TBIN,NORM,,{0}\n", qual.Qualification == "True" ? "ON" : "OFF");
      }

      qual = variable.GetQualifierByName("Quantized");
      if (qual != null)
      {
        command.AppendFormat(CultureInfo.InvariantCulture, "TBIN,QUAN,,{0}\n", qual.Qualification == "True" ? "ON" : "OFF");
      }

      qual = variable.GetQualifierByName("Cached");
      // The CACH line is skipped when the text is "False", the text that false.ToString()
      // produces.
      if (qual != null && qual.Qualification != false.ToString())
      {
        command.AppendFormat(CultureInfo.InvariantCulture, "TBIN,CACH,,{0}\n", qual.Qualification == "True" ? "ON" : "OFF");
      }
    }

    /// <summary>
    /// Get Algorithm label
    /// </summary>
    /// <param name="algorithmType">algorithm type</param>
    /// <returns>Returns Algorithm label</returns>
    private string GetAlgorithmLabel(string algorithmType)
    {
      switch (algorithmType)
      {
        case "Nearest Neighbor":
          return "NNEI";

        case "Linear Multivariate":
          return "LMUL";

        case "Radial Basis":
          return "RBAS";

        default:
          // An unrecognised algorithm name returns an empty label.
          return string.Empty;
      }
    }

    /// <summary>
    /// Create command
    /// </summary>
    /// <param name="command">Output command</param>
    private void CreateTBFIELDandTBDATA(StringBuilder command)
    {
      Dictionary<IDataVariable, string> fieldVariables = MELMEDEXMatPropCmdsUtils.FindFieldVariables(materialPropertyData);
      if (materialPropertyData.TypeName == "Elasticity" ||
          materialPropertyData.TypeName == "Density")
      {
        // Elasticity and Density with no field variables, or with temperature as their primary
        // independent and one field variable, are written in the constant property form instead.
        if (fieldVariables.Count == 0 ||
            (fieldVariables.Count == 1 && materialPropertyData.PrimaryIndependent.TypeName == "Temperature"))
        {
          // Certain properties cannot accept an TBTEMP format.
          MELMEDEXMatPropConstantCmd constantCmd = new MELMEDEXMatPropConstantCmd(this.parentMaterial, this.materialProperty, this.inputSettings);
          command.Append(constantCmd.Create(MELMEDEXMaterialCommandType.ComposedMP));
          return;
        }
      }

      // if no field variables are found call the standard TBTEMP/TBPT handling
      if (fieldVariables.Count == 0)
      {
        // Other properties without field variables use the TBTEMP/TBDATA path.
        CreateTBTEMPandTBDATA(command, false, false);
        return;
      }

      // order the data by the primary independent variable
      string firstIndependent = materialPropertyData.PrimaryIndependent.Name;
      // Rows are sorted by the primary independent and then grouped into unique sets, which are
      // written one after another.
      ISortedVariableTable tempTable = materialPropertyData.GetSortedRowSet(firstIndependent);

      // create the table command
      this.CreateTB(-1, -1, command);

      bool useInterpolationAlgorithm = false;

      #region LOOP AND WRITE DATA
      foreach (ISortedVariableTable table in tempTable.UniqueSet)
      {
        table.OrderBy = firstIndependent;
        if (table.Count <= 0)
        {
          continue;
        }

        for (int iRowIndex = 0; iRowIndex < table.Count; iRowIndex++)
        {
          foreach (KeyValuePair<IDataVariable, string> datum in fieldVariables)
          {
            IDatum dref = table.GetDatum(iRowIndex, datum.Key.Name, this.inputSettings.UnitSystem);
            if (dref != null)
            {
              double refValue = dref.GetConvertedDatum(this.inputSettings.UnitSystem, datum.Key.QuantityType).Value;

              // Field values equal to TINY_VAL count as unset and get no TBFIELD line.
              if (!Melmedex.Math.Compare.EqualRelative(MELMEDEXMatPropCmdsUtils.TINY_VAL, refValue))
              {
                // example output: TBFIELD,PRES,1e5 ! Force Flow Solver
                command.AppendFormat(CultureInfo.InvariantCulture, "TBFIELD,{0},{1:g} ! {2}\n", datum.Value, refValue, datum.Key.Name);
              }

              // if user has Field variables set, then we need to support interpolation Algorithm
              if (!useInterpolationAlgorithm)
              {
                // Interpolation commands are needed once any field variable is not among the
                // predefined field variable names. Once set, the flag never clears.
                useInterpolationAlgorithm =
                  !(Enumerable.Contains(
                              Melmedex.EngineeringData.MaterialVariableTypeName.DefinedFieldVariables.Keys, datum.Key.Name));
              }
            }
          }

          // Primary loop write the temperature based on the unit system
          int tbTempCount = 1;
          // The TBDATA numbering restarts at 1 for every row, after that row's TBFIELD lines.
          int tbdataCount = 0;
          foreach (string varName in varNames)
          {
            if (tbdataCount == 0)
            {
              // create the header TBDATA,1,
              command.AppendFormat(CultureInfo.InvariantCulture, "TBDATA,{0},", tbTempCount);
            }

            IDatum value = table.GetDatum(iRowIndex, varName, this.inputSettings.UnitSystem);
            if (value != null)
            {
              // fix the next to last "," from above to 6 values per row else leave it and append
              if (tbdataCount != 0)
              {
                // The previous value ended with a newline. Replacing it with a comma keeps up to
                // six values on one TBDATA line.
                command.Length = command.Length - 1;
                command.Append(",");
              }

              command.AppendFormat(CultureInfo.InvariantCulture, "{0:g}\n", value.Value);

              // tb op code count increment
              tbTempCount++;

              // maximum 6 values per row i.e TBDATA,X,val1,val2,val3,val4,va5,val6 for MELMEDEX commands
              if (++tbdataCount == 6)
              {
                // After six values the count resets, so the next value opens a new header at the
                // next position, for example "TBDATA,7,".
                tbdataCount = 0;
              }
            }
          }
        }
      }
      #endregion
      #region GIL Commands
      // The TBIN lines follow all data rows.
      if (useInterpolationAlgorithm)
      {
        CreateInterpolationAlgorithmCommands(command);
        CreateGILCommands(command);
      }
      #endregion
    }

    /// <summary>
    /// Create TBTEMP and TBDATA command
    /// </summary>
    /// <param name="command">Output command</param>
    /// <param name="WriteTBDATAEachTime">Indicates whether write TBDATA each time or not</param>
    /// <param name="useDegrees">Indicates whether to use Degree or not</param>
    private void CreateTBTEMPandTBDATA(StringBuilder command, bool WriteTBDATAEachTime, bool useDegrees = false)
    {
      // When the layout contains the dummy name, the loop must cover every layout entry, including
      // the padding. Otherwise it covers the table's own variables.
      int nVar = this.varNames.Contains(MELMEDEXMatPropCmdsUtils.DUMMY_VARIABLE_NAME) ? this.varNames.Count : this.materialPropertyData.Variables.Count;

      // all the material properties can be defined with temperature and field variables.
      // Material properties which also support only field variables and not temperature are
      // handled with varNames identified using MaterialVariables used are - "Term Name Option" and "Thickness Option"
      //   these variables don't have any value and is used only as string indicator for method of applying data
      // Currently these data is not passed to commands
      Dictionary<IDataVariable, string> fieldVariables = MELMEDEXMatPropCmdsUtils.FindFieldVariables(this.materialPropertyData);
      // Only temperature may act as a field variable here. Any other field variable produces a "!"
      // comment line instead of TB data.
      if (fieldVariables.Count > 1 ||
          (fieldVariables.Count == 1 &&
          fieldVariables.Keys.First().TypeName != "Temperature"))
      {
        command.AppendFormat("\n! Material property {0}, doesn't support field variables (other than {2}) for TB,{1}.", this.materialProperty.Name, MELMEDEXMatPropCmdsUtils.GetMaterialPropertyLabel(this.materialProperty), "Temperature");
        command.AppendFormat("\n");
        return;
      }

      ISortedVariableTable temp = this.materialPropertyData.GetSortedRowSet("Temperature");

      // number of rows
      int NPTS = temp.UniqueSet.Count;

      if (this.materialPropertyData.Name == "Damage Evolution Law")
      {
        this.CreateTB(0, -1, command);
      }
      else
      {
        this.CreateTB(NPTS, -1, command);
      }

      // temp is required on the first command, write else donot write
      IDataVariable tempDatum = this.materialPropertyData.GetVariableByType("Temperature");

      for (int index = 0; index < NPTS; index++)
      {
        ISortedVariableTable temperatureSet = temp.UniqueSet.Get(index);
        // Rows within one temperature are ordered by the first layout name.
        temperatureSet.OrderBy = this.varNames[0];

        // NOTE: There may be multiple temperature values for a single row per bug: 202270
        // for temperature dependent but not field variable based materials
        IDatum value;
        if (tempDatum != null)
        {
          value = temperatureSet.GetDatum(0, "Temperature", this.inputSettings.UnitSystem);
          if (value != null)
          {
            double canvalue = value.GetConvertedDatum(this.inputSettings.UnitSystem, "Temperature").Value;

            // avoid the tbtemp for none support
            if (NPTS > 1 || (NPTS == 1 && !Melmedex.Math.Compare.EqualRelative(MELMEDEXMatPropCmdsUtils.TINY_VAL, canvalue)))
            {
              command.AppendFormat(CultureInfo.InvariantCulture, "TBTEMP,{0:g}\n", canvalue);
            }
          }
        }

        int tbDataIndex = 1;
        int tbdataCount = 0;
        for (int col = 0; col < temperatureSet.Count; col++)
        {
          for (int j = 0; j < nVar; j++)
          {
            // The j < varNames.Count guard is needed because nVar can be the data's variable
            // count, which may exceed the number of names.
            if (j < this.varNames.Count && this.varNames[j] != "Temperature" && this.varNames[j] != "Index i")
            {
              if (this.varNames[j] == MELMEDEXMatPropCmdsUtils.DUMMY_VARIABLE_NAME)
              {
                // The dummy name has no data. It only skips one TBDATA position, leaving a gap in
                // the numbering.
                tbDataIndex++;
              }
              else
              {
                // When set, every value gets its own "TBDATA,n," line. This is used for the
                // stress-limit and failure-constant types.
                if (WriteTBDATAEachTime)
                {
                  tbdataCount = 0;
                }

                // create the header TBDATA,1,
                if (tbdataCount == 0)
                {
                  command.AppendFormat(CultureInfo.InvariantCulture, "TBDATA,{0},", tbDataIndex);
                }

                value = temperatureSet.GetDatum(col, this.varNames[j], this.inputSettings.UnitSystem);
                if (value != null)
                {
                  // fix the next to last "," from above to 6 values per row else leave it and append
                  if (tbdataCount != 0)
                  {
                    // This joins the value onto the open TBDATA line in the same way as the
                    // field-variable path. Up to six values share a header.
                    command.Length -= 1;
                    command.Append(",");
                  }

                  // Adding condition to check if Units are in degree, if so convert to degree.
                  if (useDegrees && value.Unit == "radian")
                  {
                    value = value.GetConvertedDatum("degree", "Angle");
                  }

                  command.AppendFormat(CultureInfo.InvariantCulture, "{0:g}\n", value.Value);

                  // primary loop increment
                  tbDataIndex++;

                  if (++tbdataCount == 6)
                  {
                    tbdataCount = 0;
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Create TBTEMP and TBDATA none command
    /// </summary>
    /// <param name="command">Output command</param>
    private void CreateTBNoData(StringBuilder command)
    {
      // LOOP THROUGH TEMPERATURES AND DETERMINE THE NUMBER OF POINTS FOR EACH TEMPERATURE
      this.CreateTB(0, -1, command);

      int tbDataIndex = 0, valuesOnLine = 0;
      for (uint j = 0; j < this.materialPropertyData.Variables.Count; j++)
      {
        IDataVariable variable = this.materialPropertyData.Variables.Get((int)j);

        if (valuesOnLine == 0)
        {
          // Headers fall at positions 1, 7, 13, and so on, one for every six variables. The first
          // has no leading newline because CreateTB already ended its line.
          tbDataIndex = tbDataIndex == 0 ? 1 : tbDataIndex + 6;
          command.AppendFormat(CultureInfo.InvariantCulture, tbDataIndex == 1 ? "TBDATA,{0}" : "\nTBDATA,{0}", tbDataIndex);
        }

        if (++valuesOnLine == 6)
        {
          valuesOnLine = 0;
        }

        // Only this property gets values: each variable's failure criteria option is mapped to its
        // 1-based position in the list. For example, "Hashin" gives 4. Other properties get
        // headers only.
        if (this.materialPropertyData.Name == "Damage Initiation Criteria")
        {
          int dataTypeIndex = 1;
          string failureCriteriaOption = null;
          List<string> checkString = new List<string>();
          checkString.Add("Maximum Strain");
          checkString.Add("Maximum Stress");
          checkString.Add("Puck");
          checkString.Add("Hashin");
          checkString.Add("LaRc03");
          checkString.Add("LaRc04");
          failureCriteriaOption = variable.GetQualifierActiveOptionByName("Failure Criteria Option");

          for (int counter = 0; counter < checkString.Count; counter++)
          {
            if (failureCriteriaOption == checkString[counter])
            {
              // An option not found in the list keeps the value 1.
              dataTypeIndex = counter + 1;
              break;
            }
          }
          command.AppendFormat(CultureInfo.InvariantCulture, ",{0:g}", dataTypeIndex);
        }
      }

      command.Append("\n");
    }

    /// <summary>
    /// Create TBPT command
    /// </summary>
    /// <param name="command">Output command</param>
    private void CreateTBPT(StringBuilder command)
    {
      uint nToSkip = 0;

      // To write TBPT for BH/MU/Permeability curve
      // check if user provided zero initial values for BH curve
      if (MELMEDEXMatPropCmdsUtils.IsBHCurveWithZeroInitVals(this.materialProperty, this.inputSettings.UnitSystem))
      {
        // skip first row when writing MELMEDEX TBPT command
        nToSkip = 1;
      }

      this.CreateTB(-1, this.materialPropertyData.RowsCount - nToSkip, command);

      IDataVariable dependent = null;
      if (this.materialPropertyData.Dependents.Count > 0)
      {
        dependent = this.materialPropertyData.Dependents.Get(0);
      }

      // Starts at the skipped row count, so it agrees with the count declared above.
      for (uint j = nToSkip; j < this.materialPropertyData.RowsCount; j++)
      {
        IDatum value = this.materialPropertyData.PrimaryIndependent.GetConvertedDatum(j, this.inputSettings.UnitSystem, true);
        IDatum dependentValue = dependent.GetConvertedDatum(j, this.inputSettings.UnitSystem, true);

        command.AppendFormat(CultureInfo.InvariantCulture, "TBPT,,{0:g},{1:g}\n", value.Value, dependentValue.Value);
      }
    }

    /// <summary>
    /// Create TBTEMP and TBPT command
    /// </summary>
    /// <param name="command">Output command</param>
    private void CreateTBTEMPandTBPT(StringBuilder command)
    {
      string orderBy = string.Empty;

      int i;
      // Builds the sort key from all layout names except the last, in reverse order and joined by
      // the separator. For [A, B, C] the key is "B" + separator + "A". The last name is the
      // grouping variable.
      for (i = this.varNames.Count - 2; i >= 0; i--)
      {
        if (i == this.varNames.Count - 2)
        {
          orderBy += this.varNames[i];
        }
        else
        {
          orderBy += MELMEDEXMatPropCmdsUtils.VARIABLE_SEPARATOR + this.varNames[i];
        }
      }

      // TBTEMP, TBPT,
      ISortedVariableTable temperatureSets = this.materialPropertyData.GetSortedRowSet(this.varNames[this.varNames.Count - 1]);

      #region ignore the partially defined commands (TBTEMP & TBPT)
      // With at most one group, the data is written as a plain TBPT curve instead.
      if (temperatureSets.Count <= 1)
      {
        this.CreateTBPT(command);
        return;
      }

      // ignore multiple independent variable.
      // e.g, electric curie temp, (permittivity) -temperature/strain couple
      // which requries expansion
      if (this.materialPropertyData.Independents.Count > 1)
      {
        // More than one independent variable cannot be expressed as TBTEMP/TBPT, so nothing is
        // written.
        return;
      }

      // ignore the invalid argument, ex, summary.
      IDataVariable independentTemperature = this.materialPropertyData.Independents.Get(0);
      IDataVariable dependentStrain = this.materialPropertyData.Dependents.Get(0);
      IDataVariable primaryStress = this.materialPropertyData.PrimaryIndependent;
      if ((independentTemperature == null) || (primaryStress == null) || (dependentStrain == null))
      {
        return;
      }
      #endregion

      int NPTS = 0;

      // get the minimum number of points
      int temperatureCount = temperatureSets.UniqueSet.Count;
      for (int j = 0; j < temperatureCount; j++)
      {
        ISortedVariableTable temperatureSet = temperatureSets.UniqueSet.Get(j);
        if (temperatureSet.Count > NPTS)
        {
          // NPTS ends up as the largest row count among the groups.
          NPTS = temperatureSet.Count;
        }
      }

      // break line here.
      command.Append("\n");

      // em.data.summary does not have valid index.
      if (temperatureSets.Count > 0)
      {
        this.CreateTB(temperatureCount, NPTS, command);
      }

      #region data transformation
      // primary Loop create TB data
      for (int j = 0; j < temperatureCount; j++)
      {
        // Round 1 -- INNER LOOP
        ISortedVariableTable temperatureSet = temperatureSets.UniqueSet.Get(j);
        temperatureSet.OrderBy = orderBy;

        if (temperatureSet.Count > 0)
        {
          // The temperature is taken from the first row of each group.
          IDatum dependentData = temperatureSet.GetDatum(0, independentTemperature.TypeName, this.inputSettings.UnitSystem);
          command.AppendFormat(CultureInfo.InvariantCulture, "TBTEMP,{0:g}\n", dependentData.Value);

          // Round 2 -- Data Write
          for (int count = 0; count < temperatureSet.Count; count++)
          {
            // Each row writes one pair: the primary independent first, then the dependent.
            IDatum stresspart = temperatureSet.GetDatum(count, primaryStress.TypeName, this.inputSettings.UnitSystem);
            IDatum strainpart = temperatureSet.GetDatum(count, dependentStrain.TypeName, this.inputSettings.UnitSystem);
            command.AppendFormat(
                CultureInfo.InvariantCulture,
                "TBPT,,{0:g},{1:g}\n",
                stresspart.Value,
                strainpart.Value);
          }
        }
      }
      #endregion
    }

    /// <summary>
    /// Create Aniso Elastic command
    /// </summary>
    /// <param name="command">Output command</param>
    private void CreateANISOELAS(StringBuilder command)
    {
      this.CreateTB(-1, 21, command);

      int tbDataIndex = 0, valuesOnLine = 0;
      for (uint j = 0; j < this.materialPropertyData.Variables.Count; j++)
      {
        IDataVariable variable = this.materialPropertyData.Variables.Get((int)j);
        // Column j supplies rows j through the last row, so with six variables and six rows the
        // counts are 6+5+4+3+2+1 = 21, which matches the 21 points declared on the TB line above.
        for (uint count = j; count < this.materialPropertyData.RowsCount; count++)
        {
          if (valuesOnLine == 0)
          {
            // Headers fall at positions 1, 7, 13 and 19. Each one starts with a newline because
            // values are appended with a leading comma and no line end.
            tbDataIndex = tbDataIndex == 0 ? 1 : tbDataIndex + 6;
            command.AppendFormat(CultureInfo.InvariantCulture, "\nTBDATA,{0}", tbDataIndex);
          }

          if (++valuesOnLine == 6)
          {
            valuesOnLine = 0;
          }

          IDatum value = variable.GetConvertedDatum(count, this.inputSettings.UnitSystem, true);

          command.AppendFormat(CultureInfo.InvariantCulture, ",{0:g}", value.Value);
        }
      }

      command.Append("\n");
    }

    /// <summary>
    /// Create Create Gursom command
    /// </summary>
    /// <param name="command">Output command</param>
    private void CreateGursonCommand(StringBuilder command)
    {
      foreach (IMaterialPropertyData data in this.materialProperty.MaterialPropertyDatas)
      {
        // The instance fields are replaced for every table and keep the last table's values after
        // this returns.
        this.materialPropertyData = data;
        this.varNames = MELMEDEXMatPropCmdsUtils.GetVariableLayout(this.materialPropertyData);
        this.CreateTBTEMPandTBDATA(command, false, false);
      }
    }

    /// <summary>
    /// Create Damage Evolution Law
    /// </summary>
    /// <param name="command">Output command</param>
    private void CreateDamageEvolutionLaw(StringBuilder command)
    {
      this.materialPropertyData = this.materialProperty.MaterialPropertyDatas.Get(0);
      if (this.materialPropertyData == null)
      {
        return;
      }

      // Find the active curve and write commands.
      // Currently the Material xml contains always single entry for DEL (which is the active one),
      // but potentially more of the other tables can be put into the DEL.
      string activeTableName = this.materialPropertyData.GetQualifierActiveOptionByName("Active Table");
      // If the first table's "Table" option differs from "Active Table", the matching table is
      // searched for. If none matches, the first table is kept.
      if (activeTableName != this.materialPropertyData.GetQualifierActiveOptionByName("Table"))
      {
        foreach (IMaterialPropertyData data in this.materialProperty.MaterialPropertyDatas)
        {
          string name = data.GetQualifierActiveOptionByName("Table");
          if (name == activeTableName)
          {
            this.materialPropertyData = data;
            break;
          }
        }
      }

      this.varNames = MELMEDEXMatPropCmdsUtils.GetVariableLayout(this.materialPropertyData);
      this.CreateTBTEMPandTBDATA(command, false, false);
    }

    /// <summary>
    /// Create Geomechanical Command
    /// </summary>
    /// <param name="command">Output command</param>
    private void CreateGeomechanicalCommand(StringBuilder command)
    {
      // intermediate hash table with unique dataset and material properties
      // will contain either
      // 1. "Failure Plane", "Flow Potential", "Sliding Yield" or
      // 2. "Tensile Failure" or
      // 3. "Compressive Failure"
      SortedList<string, List<IMaterialPropertyData>> snowSeaIceDataSets = new SortedList<string, List<IMaterialPropertyData>>();

      // intermediate string to store residualStrengthCoupling dataset
      // This will contain either "Plastic Strain", "Plastic Work"
      string residualCoupling = null;

      // separating the data of equipmentation to respective dataset for "Snow Sea Ice" property
      foreach (IMaterialPropertyData data in this.materialProperty.MaterialPropertyDatas)
      {
        IQualifier datasetQualifier = data.GetQualifierByName("Data Set");
        if (datasetQualifier != null)
        {
          // Check if the Data Set is already present in the intermediate hash table
          // If so add the material property datas for respective Data Set to the newly
          // created List.
          if (!snowSeaIceDataSets.ContainsKey(datasetQualifier.Qualification))
          {
            snowSeaIceDataSets.Add(datasetQualifier.Qualification, new List<IMaterialPropertyData>());
            snowSeaIceDataSets[datasetQualifier.Qualification].Add(data);
          }
          else
          {
            // CRITICAL: Always make sure failure plane is inserted at the beginning
            // of an set
            if (data.TypeName == "Failure Plane")
            {
              // A "Failure Plane" table is always first in its data set. It is either inserted at
              // the front here or is the table that created the set.
              snowSeaIceDataSets[datasetQualifier.Qualification].Insert(0, data);
            }
            else
            {
              snowSeaIceDataSets[datasetQualifier.Qualification].Add(data);
            }
          }
        }
        else
        {
          IQualifier residualCouplingQualifier = data.GetQualifierByName("Residual Strength Coupling");
          if (residualCouplingQualifier != null)
          {
            // The coupling option comes from the tables without a "Data Set". If several carry it,
            // the last one wins.
            residualCoupling = residualCouplingQualifier.Qualification;
          }

          // Create single list for other data type
          if (data.TypeName != "Residual Strength Coupling")
          {
            // Check and add a Empty List for storing the "Stress Limit" and "boundary Surface" Data
            if (!snowSeaIceDataSets.ContainsKey(string.Empty))
            {
              snowSeaIceDataSets.Add(string.Empty, new List<IMaterialPropertyData>());
            }

            snowSeaIceDataSets[string.Empty].Add(data);
          }
        }
      }

      // write the TB/TBDATA command sets one by one sets
      foreach (List<IMaterialPropertyData> materialPropertyDatasList in snowSeaIceDataSets.Values)
      {
        foreach (IMaterialPropertyData data in materialPropertyDatasList)
        {
          this.materialPropertyData = data;
          this.varNames = MELMEDEXMatPropCmdsUtils.GetVariableLayout(this.materialPropertyData);
          // Geomechanical tables are written with radian values converted to degrees.
          this.CreateTBTEMPandTBDATA(command, false, true);
        }
      }

      // TB TBDATA for Residual Strength Coupling
      if (residualCoupling != null && residualCoupling != "No Coupling")
      {
        this.CreateTB(-1, -1, command, ",RSC");
        command.AppendFormat(CultureInfo.InvariantCulture, "TBDATA,{0},{1}\n", 1, MELMEDEXMatPropCmdsUtils.GetResidualCode(residualCoupling));
      }
    }

    /// <summary>
    /// Create CZM debonding command
    /// </summary>
    /// <param name="command">Output command</param>
    private void CreateCZMDebonding(StringBuilder command)
    {
      ISortedVariableTable temp = this.materialPropertyData.GetSortedRowSet("Temperature");
      int temperatureCount = temp.UniqueSet.Count;
      this.CreateTB(temperatureCount, -1, command);
      this.materialPropertyData.GetVariableByType("Temperature"); // This will not be used
      string debondingMode = this.materialPropertyData.GetQualifierActiveOptionByName("Debonding Interface Mode");
      string slipState = this.materialPropertyData.GetQualifierActiveOptionByName("Tangential Slip Under Normal Compression");

      // for each unique temperature dataset
      for (int uniqueTempSet = 0; uniqueTempSet < temperatureCount; uniqueTempSet++)
      {
        ISortedVariableTable temperature = temp.UniqueSet.Get(uniqueTempSet);
        temperature.OrderBy = this.varNames[0];
        IDatum dref = temperature.GetDatum(0, "Temperature", this.inputSettings.UnitSystem);
        if (dref != null)
        {
          double refValue = dref.GetConvertedDatum(this.inputSettings.UnitSystem, "Temperature").Value;

          // A single temperature equal to TINY_VAL gets no TBTEMP line, as in the other table
          // writers.
          if (temperatureCount > 1 || (temperatureCount == 1 && Melmedex.Math.Compare.EqualRelative(MELMEDEXMatPropCmdsUtils.TINY_VAL, refValue) == false))
          {
            command.AppendFormat(CultureInfo.InvariantCulture, "TBTEMP,{0:g}\n", refValue);
          }
        }

        // One TBDATA line per temperature always starts at position 1.
        command.AppendFormat(CultureInfo.InvariantCulture, "TBDATA,{0},", 1);

        // for each unique Independent variable combination
        for (int independentVariables = 1; independentVariables < this.varNames.Count; independentVariables++)
        {
          double datum = 0;
          // Variables that are read-only for the chosen debonding mode, and missing entries, are
          // written as 0.
          if (!Utility.IsCZMDebondingModeVariableRO(this.varNames[independentVariables], debondingMode))
          {
            IDatum dref0 = temperature.GetDatum(
                0,
                this.varNames[independentVariables],
                this.inputSettings.UnitSystem);
            if (dref0 != null)
            {
              datum = dref0.Value;
            }
          }

          command.AppendFormat(CultureInfo.InvariantCulture, "{0:g},", datum);
        }

        // The slip flag, 1 or 0, closes the line.
        command.AppendFormat(CultureInfo.InvariantCulture, "{0:g}\n", slipState == "Yes" ? 1 : 0);

        // for each unique numerical rule combination - omitted since the TBDATA value in respect to H axis
        // are the same for the given unique row set
      }
    }

    /// <summary>
    /// Create Chaboche command
    /// </summary>
    /// <param name="command">Output command</param>
    private void CreateChaboche(StringBuilder command)
    {
      int valueCount = 0;
      int tbDataIndex = 1;
      // Temperature and one other column are excluded. Each backstress uses two columns, so 8
      // variables give (8-2)/2 = 3.
      int backstressCount = (this.materialPropertyData.Variables.Count - 2) / 2;

      // even number of variables to exclude temperature
      int temperatureCount = this.materialPropertyData.RowsCount;

      if (temperatureCount == 1)
      {
        // With one row the temperature count field on the TB line is left empty.
        temperatureCount = -1;
      }

      this.CreateTB(temperatureCount, backstressCount, command);

      for (uint j = 0; j < this.materialPropertyData.RowsCount; j++)
      {
        valueCount = 0;

        // TEMPERATURE
        IDataVariable temperature = null;

        // GET THE TREE BASED ON THE ROW
        if (this.materialPropertyData.RowsCount > 1)
        {
          temperature = this.materialPropertyData.GetVariableByType(
              "Temperature");
        }

        if (temperature != null)
        {
          IDatum value = temperature.GetConvertedDatum(j, this.inputSettings.UnitSystem, true);

          if (value != null)
          {
            command.AppendFormat(CultureInfo.InvariantCulture, "TBTEMP,{0:g}\n", value.Value);
          }
        }

        command.AppendFormat(CultureInfo.InvariantCulture, "TBDATA,{0},", tbDataIndex);

        for (int col = 0; col < this.materialPropertyData.Variables.Count; col++)
        {
          if (this.varNames[col] != "Temperature")
          {
            IDataVariable variable = this.materialPropertyData.GetVariableByType(this.varNames[col]);
            IDatum value = variable.GetConvertedDatum(j, this.inputSettings.UnitSystem, true);

            if (value != null)
            {
              // When six values are already on the line (and not at the first data column), the
              // trailing comma is removed and a new header opens at 1 + valueCount, for example
              // "TBDATA,7,". The numbering restarts at 1 for each temperature row.
              if (valueCount % 6 == 0 && col > 1)
              {
                command.Length -= 1;
                command.AppendFormat(
                    CultureInfo.InvariantCulture,
                    "\nTBDATA,{0},",
                    tbDataIndex + valueCount);
              }

              // Only the final column ends the line. Every other column leaves a comma for the
              // next value.
              if (col < this.materialPropertyData.Variables.Count - 1)
              {
                command.AppendFormat(CultureInfo.InvariantCulture, "{0:g},", value.Value);
              }
              else
              {
                command.AppendFormat(CultureInfo.InvariantCulture, "{0:g}\n", value.Value);
              }

              valueCount++;
            }
          }
        }
      }
    }

    /// <summary>
    /// Create Response Function command
    /// </summary>
    /// <param name="command">Output command</param>
    private void CreateResponseFunction(StringBuilder command)
    {
      // GET THE UNIQUE TEMPERATURE SORTED ROW SET
      ISortedVariableTable temp = this.materialPropertyData.GetSortedRowSet("Temperature");
      int temperatureCount = temp.UniqueSet.Count;

      // no temp then skip
      if (temperatureCount <= 0)
      {
        return;
      }

      // GET ANY REQUIRED COUNTS
      ISortedVariableTable firstTemperatureSet = temp.UniqueSet.Get(0);
      int NPTS = firstTemperatureSet.Count;
      IMaterialProperty VolumetricTestData = this.parentMaterial.GetPropertyByType("Volumetric Test Data");
      if (VolumetricTestData != null)
      {
        IMaterialPropertyData matProExpData = this.materialProperty.GetMaterialPropertyDataByType("Experimental Data", null, null);
        if (matProExpData != null)
        {
          IDataVariable vtdVar = matProExpData.GetVariableByType("Volumetric Test Data");
          if (vtdVar != null)
          {
            IDatum vtdDatumWrapper = vtdVar.GetDatum(0, false);
            if ((vtdDatumWrapper != null) && (vtdDatumWrapper.Value > 0.0))
            {
              // A positive first entry of volumetric test data sets the point count to zero. This
              // leaves the TB point field as 0 and suppresses the incompressibility data below.
              NPTS = 0;
            }
          }
        }
      }

      if (temperatureCount == 1)
      {
        IDatum referenceTemperature = firstTemperatureSet.GetDatum(0, "Temperature", this.inputSettings.UnitSystem);
        // A single undefined temperature leaves the temperature count field empty.
        if (MELMEDEXMatPropCmdsUtils.IsUndefinedValue(referenceTemperature.Value))
        {
          // if there is only one row and temperature is undefined call TB,HYPER,...
          this.CreateTB(-1, NPTS, command);
        }
        else
        {
          // TB,HYPERV,...
          this.CreateTB(temperatureCount, NPTS, command);
        }
      }
      else
      {
        // For Temperature Dependent Data -- punch out regardless of the tempSub2.Count
        this.CreateTB(temperatureCount, NPTS, command);
      }

      // WRITE THE COMMANDS
      for (int temperatureIndex = 0; temperatureIndex < temperatureCount; temperatureIndex++)
      {
        // AUX STACK WITH VALUES OF SINGLE TEMPERATURE AND UNIQUE SET OF VARIABLES
        // WHICH CAN BE ONLY INDEX i
        ISortedVariableTable sub = temp.UniqueSet.Get(temperatureIndex);
        sub.OrderBy = "Index i";
        IDatum value = sub.GetDatum(
            0,
            "Temperature",
            this.inputSettings.UnitSystem);
        // Undefined temperatures are not written as TBTEMP.
        if (!MELMEDEXMatPropCmdsUtils.IsUndefinedValue(value.Value))
        {
          command.AppendFormat(CultureInfo.InvariantCulture, "TBTEMP,{0:g}\n", value.Value);
        }

        // Deformation Limit Cutoff, is the first thing to write regardless
        IDatum cutoff = sub.GetDatum(
            0,
            "Deformation Limit Cutoff",
            this.inputSettings.UnitSystem);

        // if the cutoff is specified
        if (cutoff != null)
        {
          command.AppendFormat(
              CultureInfo.InvariantCulture,
              "TBDATA,{0},{1:g}\n",
              1,
              cutoff.Value);
        }

        // WRITE THE INCO DATA HERE
        // INCO AND COMBINED APPROACH SUPPORT ONLY
        if (NPTS > 0)
        {
          // Incompressibility values start at position 3, one position per row. Position 1 holds
          // the cutoff and position 2 is not written. For example, two rows give TBDATA,3 and
          // TBDATA,4.
          int iData = 3;
          for (int count = 0; count < sub.Count; count++)
          {
            IDatum incompressibility = sub.GetDatum(
                count,
                "Incompressibility Parameter Di",
                this.inputSettings.UnitSystem);
            if (incompressibility != null)
            {
              command.AppendFormat(
                  CultureInfo.InvariantCulture,
                  "TBDATA,{0},{1:g}\n",
                  iData++,
                  incompressibility.Value);
            }
          }
        }
      }

      command.Append("\n");
    }

    /// <summary>
    /// Create Experiment Data Command
    /// </summary>
    /// <param name="command">Output command</param>
    private void CreateExperimentData(StringBuilder command)
    {
      // get the shear flag where first row of all curves is checked, if all are "<1", the no shear is being used.
      // get response function and quickly exit the punch if needed
      IMaterialProperty rspfunc = this.parentMaterial.GetPropertyByType("Response Function");
      if (rspfunc == null)
      {
        return;
      }

      // no need to restrict this to rseponse function
      IMaterialPropertyData rspdataexp = rspfunc.GetMaterialPropertyDataByType("Experimental Data", null, null);
      if (rspdataexp == null)
      {
        return;
      }

      IDataVariable vRF = rspdataexp.GetVariableByType(this.materialProperty.TypeName);
      if (vRF == null)
      {
        return;
      }

      IDatum vReDatum = vRF.GetDatum(0, false);

      // CHECK IF THE ROW 0 COLUMN SHEAR MODULUS VALUE IS <1 - IF SO DO NOT COMMAND THE MATERIAL
      if (vReDatum == null || vReDatum.Value < 1)
      {
        return;
      }

      // The TB line is written before the temperature-set check, so a table with no sets produces
      // only this header.
      this.CreateTB(-1, -1, command);

      // write out the data as TBPT
      ISortedVariableTable tempTable = this.materialPropertyData.GetSortedRowSet("Temperature");
      int nTempSet = tempTable.UniqueSet.Count;

      if (nTempSet <= 0)
      {
        return;
      }

      for (int tempSetLoop = 0; tempSetLoop < nTempSet; tempSetLoop++)
      {
        ISortedVariableTable temperatureSet = tempTable.UniqueSet.Get(tempSetLoop);
        if (this.materialPropertyData.PrimaryIndependent != null)
        {
          temperatureSet.OrderBy = this.materialPropertyData.PrimaryIndependent.Name;
        }

        // variables for writing the TBFIELD TEMP command if the value is non undefined.
        IDatum value = temperatureSet.GetDatum(0, "Temperature", this.inputSettings.UnitSystem);
        if (!MELMEDEXMatPropCmdsUtils.IsUndefinedValue(value.Value))
        {
          command.AppendFormat(CultureInfo.InvariantCulture, "TBFIELD,TEMP,{0:g}\n", value.Value, value.Value);
        }

        for (int valueLoop = 0; valueLoop < temperatureSet.Count; valueLoop++)
        {
          // Each value below is appended with a leading comma, so the second TBPT field stays
          // empty, as in "TBPT,,x,y".
          command.Append("TBPT,");

          for (int variable = 0; variable < this.varNames.Count; variable++)
          {
            if (this.varNames[variable] != "Temperature")
            {
              IMaterialVariable materialVariable = this.materialPropertyData.GetMaterialVariableByType(this.varNames[variable]);
              if (materialVariable != null)
              {
                IDatum datum = temperatureSet.GetDatum(valueLoop, this.varNames[variable], this.inputSettings.UnitSystem);
                if (datum != null)
                {
                  command.AppendFormat(CultureInfo.InvariantCulture, ",{0:g}", datum.Value);
                }
              }
            }
          }

          command.Append("\n");
        }
      }
    }

    /// <summary>
    /// Create multiple property commands
    /// </summary>
    /// <param name="command">Output command</param>
    private void CreateMultiplePropertyData(StringBuilder command)
    {
      foreach (IMaterialPropertyData data in this.materialProperty.MaterialPropertyDatas)
      {
        // Only the data table changes. varNames keeps the layout built in the constructor.
        this.materialPropertyData = data;
        this.CreateTBTEMPandTBDATA(command, false, false);
      }
    }

    /// <summary>
    /// Create TNF command
    /// </summary>
    /// <param name="command">Output command</param>
    private void CreateTNF(StringBuilder command)
    {
      // First, get active tables here. Some props are interdependent and the orders sensitive
      // when writing to commands
      Dictionary<string, IMaterialPropertyData> activeTables = new Dictionary<string, IMaterialPropertyData>();
      foreach (string tableName in this.varNames)
      {
        IMaterialPropertyData curTable = this.materialProperty.MaterialPropertyDatas.GetByType(tableName, "Tool-Narayanaswamy w/ Fictive Temperature", null);
        // Dictionary.Add throws if the layout repeats a table name.
        activeTables.Add(tableName, curTable);
      }

      // The point count comes from the primary independent of this table. The indexer throws if
      // the layout does not include it.
      int NPTS = activeTables["Partial Fictive Temperature Parameter Set"].PrimaryIndependent.DatumColl.Count;

      // Then, generate commands nomatter the field/temperature for non-linear properties
      this.CreateTB(1, NPTS, command);
      foreach (string property in this.varNames)
      {
        this.materialPropertyData = activeTables[property];
        // Tables are written in layout order, since their TBDATA positions depend on each other.
        this.CreateTBDATAForNTF(NPTS, command);
      }
    }

    /// <summary>
    /// NTF TBDATA is organized as follows,
    ///   TBDATA,1, c1    , v1,        v2        ,        v3   , v4,      v5
    ///   TBDATA,7, F0    , Qstar_x,   Qstar_p-Qstar_x,  betax,   betap-betax,deltax,
    ///  and so on is organized in which c1 entered only for the first row and F0 otherwise
    ///   TBDATA,...,Fi    , Qstar_x,   Qstar_p-Qstar_x,  betax,   betap-betax,deltax,
    /// </summary>
    /// <param name="NPTS">Number of points</param>
    /// <param name="command">Output command</param>
    private void CreateTBDATAForNTF(int NPTS, StringBuilder command)
    {
      int tbdataCount = 0;
      List<string> cachedVarNamesNTF = MELMEDEXMatPropCmdsUtils.GetVariableLayout(this.materialPropertyData);

      int nVar = this.materialPropertyData.RowsCount;

      for (uint i = 0; i < nVar; i++)
      {
        // create the row-header TBDATA,1,
        if ((i % 2) == 0)
        {
          // This table always restarts at position 1 on even rows.
          if (this.materialPropertyData.TypeName == "C1-C3")
          {
            command.Append("TBDATA,1,");
          }
          else if (this.materialPropertyData.TypeName == "Partial Fictive Temperature Parameter Set")
          {
            if (i == 0)
            {
              command.Append("TBDATA,4,");
            }
            else
            {
              // Headers for this table go on every second row: i = 0 gives 4, i = 2 gives 3*3+1 =
              // 10, and i = 4 gives 16.
              command.AppendFormat("TBDATA,{0},", (3 * (i + 1)) + 1);
            }
          }
          else if (this.materialPropertyData.TypeName == "Glass Coefficient of Thermal Expansion")
          {
            if (i == 0)
            {
              // The position depends on the point count of the partial fictive set. For example,
              // NPTS = 2 gives 3*3+1 = 10.
              command.AppendFormat("TBDATA,{0},", (3 * (NPTS + 1)) + 1);
            }
          }
          else if (this.materialPropertyData.TypeName == "Fictive Zero Thermal Strain Temperature")
          {
            if (i == 0)
            {
              // Hacks for /PREP7, 7.0 Limitation. To use TBDATA,11. numbering =12 = (3x3+2)
              // 9 is for Glass coeff of thermal Expansion, with NPTS =2, 6, MELMEDEX7 has a
              // limitation. e.g,
              // TBDATA, 6,
              // 7,       8,      9,      10,       11.,    12. . With MELMEDEX7 property table
              // limitation 12 should be last 9th point. So start from 10.TBDATA,10,11
              command.AppendFormat("TBDATA,{0},", ((3 * (NPTS + 1)) + 1) + 5 + 1 + 4);
            }
          }
          else
          {
            if (i == 0)
            {
              // Hacks for MELMEDEX 7.0, table exceed limitation by inserting extra TBDATA
              command.AppendFormat("TBDATA,{0},", ((3 * (NPTS + 1)) + 1) + 5);
            }
          }
        }

        foreach (string varName in cachedVarNamesNTF)
        {
          if (varName != "Index i")
          {
            IDataVariable variable = this.materialPropertyData.GetVariableByType(varName);
            IDatum value = variable.GetConvertedDatum(i, this.inputSettings.UnitSystem, true);
            if (value != null)
            {
              // row-data fix , according to MELMEDEX80, NTF TBDATA,1, c1,    ,,,,
              // others are TBDATA,7, v1, v2, v3, v4, v5, v6
              command.Length -= 1;
              command.AppendFormat(CultureInfo.InvariantCulture, ",{0:g}\n", value.Value);
              tbdataCount++;
            }
          }
        }
      }
    }

    /// <summary>
    /// Finds the minimum or maximum of all the data in the set of field variables
    /// </summary>
    /// <param name="fieldVariables">The collection of field variables</param>
    /// <param name="name">The specific field variable name</param>
    /// <param name="min">If true, finds the minimum, else finds the maximum</param>
    /// <param name="unitSystem">Unit system of the parent material.</param>
    /// <returns>Returns the minimum or maximum  in the field variable</returns>
    public static double FindMinMax(Dictionary<string, List<IDataVariable>> fieldVariables, string name, bool min, string unitSystem)
    {
      // The seeds are returned unchanged when no entries exist.
      double result = min ? double.MaxValue : double.MinValue;
      // The indexer throws KeyNotFoundException when the name is not a collected field variable.
      foreach (IDataVariable v in fieldVariables[name])
      {
        foreach (IDatum d in v.DatumColl)
        {
          // Values are compared after conversion to the target unit system.
          double doubleV = d.GetConvertedDatum(unitSystem, v.QuantityType).Value;

          bool assign = min ? result > doubleV : result < doubleV;
          if (assign)
          {
            result = doubleV;
          }
        }
      }

      return result;
    }
  }
}
