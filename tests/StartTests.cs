using System.Linq;
using System.Windows.Forms;
using TimeLapseHDX_Player;
using Xunit;

// The forms and the engine are shared singletons.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
	[Fact]
	public void MainWindowInitsOnPictureAreaAndShowsDisabledPanel()
	{
		frmMain main = frmMain.GetChildInstance();
		main.Show();
		try
		{
			Assert.NotEqual(System.IntPtr.Zero, main.picHandle);
			Assert.Equal(main.Controls.OfType<PictureBox>().Single().Handle, main.picHandle);
			frmControls panel = frmControls.GetChildInstance();
			Assert.True(panel.Visible);
			Button[] buttons = panel.Controls.OfType<Button>().ToArray();
			Assert.Equal(5, buttons.Length);
			Assert.All(buttons, b => Assert.False(b.Enabled));
		}
		finally
		{
			main.Close();
		}
	}
}
