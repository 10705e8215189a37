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

	[Fact]
	public void ResizeSetsTheViewUpForTheNewSizeAndRedraws()
	{
		frmMain main = new frmMain();
		main.Show();
		clsFileKeeper.files = new[] { "frame.JPG" };
		try
		{
			PictureBox pic = main.Controls.OfType<PictureBox>().Single();
			string output = EngineOutput.Capture(() => main.ClientSize = new System.Drawing.Size(640, 480));
			string size = pic.Width + " " + pic.Height;
			Assert.Contains("hdx_ResetDevice\nhdx_ResetTexture " + size + "\nhdx_InitVertexBuffer " + size +
				"\nhdx_RenderFrame frame.JPG 2\n", output);
		}
		finally
		{
			clsFileKeeper.files = null;
			main.Close();
		}
	}
}
