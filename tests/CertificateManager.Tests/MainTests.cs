using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CertificateManager.Tests
{
    /// <summary>
    /// J5: the main menu window shows the commissioning as a screen, and its menu again when
    /// that screen closes.
    /// </summary>
    public class MainTests
    {
        [Fact]
        public void CommissionDockingStationShowsTheCommissioningUntilItsExit()
        {
            using (new WorkingFolder(Path.Combine(Ui.DataFolder, "dock", "Settings.xml")))
            using (Main main = new Main())
            {
                Ui.Start();
                main.Show();
                Application.DoEvents();
                MainInterface menu = main.Controls.OfType<MainInterface>().Single();

                Ui.Get<Button>(menu, "btnCommissionDock").PerformClick();

                Assert.False(menu.Visible);
                CommissionDock screen = main.Controls.OfType<CommissionDock>().Single();
                DockingCommissioning commissioning = screen.Controls.OfType<DockingCommissioning>().Single();
                Assert.True(commissioning.Visible);

                Ui.Get<ToolStripMenuItem>(commissioning, "exitToolStripMenuItem").PerformClick();

                Assert.Empty(main.Controls.OfType<CommissionDock>());
                Assert.True(menu.Visible);
            }
        }
    }
}
