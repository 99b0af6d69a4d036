/*
 * Checks that the plug-in's three host entries each open a visible window with the expected title.
 */
using System.Windows.Forms;
using Xunit;

namespace PriviZo.Plugin.Tests
{
    public class WindowsTests
    {
        [Fact]
        public void HostEntriesOpenTheirWindows()
        {
            using (TestHost host = new TestHost())
            {
                Form backup = host.DataRestore.ShowBackup();
                Form restore = host.DataRestore.ShowRestore();
                Form select = host.DataRestore.ShowWebBackup();
                // Pumping lets the new windows handle their queued messages before Text and
                // Visible are checked.
                Ui.Pump();
                Assert.Equal("Backup", backup.Text);
                Assert.Equal("Restore", restore.Text);
                Assert.Equal("Web backup", select.Text);
                Assert.True(backup.Visible && restore.Visible && select.Visible);
            }
        }
    }
}
