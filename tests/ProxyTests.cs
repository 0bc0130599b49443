/*
 * Checks the proxy's fixed identity: its name, its exact capability flag sets, the settings and
 * options classes it starts with, and localized strings read from an embedded resource.
 */
using Melmedex.SolverManager.Proxies.MELMEDEX;
using Melmedex.SolverManager.ServerLib;
using Xunit;

namespace Melmedex.SolverManager.Proxies.MELMEDEX.Tests
{
    public class ProxyTests
    {
        [Fact]
        public void Info_ReportsNameCapabilitiesAndSettingsClasses()
        {
            var proxy = new MELMEDEXProxy();

            Assert.Equal("MELMEDEX2", proxy.Name);
            // Each capability is compared as an exact flag combination, so adding or removing any
            // flag fails the test.
            Assert.Equal(SolverDimension.XY | SolverDimension.XZ | SolverDimension.XYZ | SolverDimension.Axisymmetric, proxy.Capabilities.Dimension);
            Assert.Equal(SolverDomain.SinglePrecision | SolverDomain.DoublePrecision, proxy.Capabilities.Domain);
            Assert.Equal(SolverDataType.ASCIIMedium, proxy.Capabilities.InData);
            Assert.Equal(SolverDataType.ASCIISmall | SolverDataType.BinarySimple, proxy.Capabilities.OutData);
            Assert.Equal(SolverPhysics.Incompressible | SolverPhysics.Compressible | SolverPhysics.Thermal | SolverPhysics.Isothermal | SolverPhysics.MultiSpecies,
                proxy.Capabilities.Physics);
            Assert.IsType<MELMEDEXStaticMechanicalSettings>(proxy.Settings);
            Assert.IsType<MelmedexSolverOptions>(proxy.Options);
        }

        [Fact]
        public void GetLocalizedString_ReadsTheEmbeddedResource()
        {
            // Two different settings classes are asked, each resolving its key to display text.
            Assert.Equal("Yes", new MELMEDEXModalMechanicalSettings().GetLocalizedString("ID_Yes"));
            Assert.Equal("Save MELMEDEX Database", new MELMEDEXStaticMechanicalSettings().GetLocalizedString("ID_SaveANSYSdb"));
        }
    }
}
