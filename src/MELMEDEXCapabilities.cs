using Melmedex.SolverManager.ServerLib;

namespace Melmedex.SolverManager.Proxies.MELMEDEX
{
    /// <summary>
    /// The MELMEDEX proxy reports the following capabilities to the Solver Manager client.
    /// </summary>
    public class MELMEDEXCapabilities : SolverCapabilities
    {
        // Return the dimension(s) which this solver supports
        public override SolverDimension Dimension
        {
            get
            {
                // All four dimensions are reported as one combined value; dropping a flag here
                // withdraws that dimension from what the client is told.
                return ( SolverDimension.XY | SolverDimension.XZ | SolverDimension.XYZ | SolverDimension.Axisymmetric );
            }
        }

        // Return the solver domain(s) which this solver supports
        public override SolverDomain Domain
        {
            get
            {
                // MELMEDEX Crunch solver supports SinglePrecision and DoublePrecision
                return ( SolverDomain.SinglePrecision | SolverDomain.DoublePrecision );
            }
        }

        // Return the input data type(s) which this solver supports.
        public override SolverDataType InData
        {
            // return type of input data
            get { return SolverDataType.ASCIIMedium; }
        }

        // Return the output data type(s) which this solver supports.
        public override SolverDataType OutData
        {
            // Output reports two data types while input reports only ASCIIMedium, so the two sets
            // need not match.
            get
            {
                // return the category of output data
                // Crunch solver produces ASCII Small and Binary Simple output
                return ( SolverDataType.ASCIISmall | SolverDataType.BinarySimple );
            }
        }

        // Return the physics type(s) which this solver supports.
        public override SolverPhysics Physics
        {
            // OR-ing a repeated flag changes nothing, so Thermal, Isothermal and MultiSpecies each
            // appear once and are not tied to Incompressible or Compressible; the client sees only
            // the flat set of six flags.
            get
            {
                // MELMEDEX Crunch solver supports Incompressible.Thermal, Incompressible.Isothermal, Incompressible.MultiSpecies,
                //Compressible.Thermal, Compressible.Isothermal, Compressible.MultiSpecies

                return ( SolverPhysics.Incompressible | SolverPhysics.Thermal | SolverPhysics.Isothermal | SolverPhysics.MultiSpecies |
                                SolverPhysics.Compressible | SolverPhysics.Thermal | SolverPhysics.Isothermal | SolverPhysics.MultiSpecies );
            }
        }
    }
}
