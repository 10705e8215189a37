/*
 * Tests window startup, resizing and opening folders. Parallel runs are turned off because the
 * forms and the engine are shared singletons. The Open helper drives the real folder dialog with a
 * timer. The timer keeps ticking while the menu click waits inside the dialog's modal loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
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
			// The stored handle must be the picture box's handle, not the form's.
			Assert.Equal(main.Controls.OfType<PictureBox>().Single().Handle, main.picHandle);
			frmControls panel = frmControls.GetChildInstance();
			Assert.True(panel.Visible);
			Button[] buttons = panel.Controls.OfType<Button>().ToArray();
			Assert.Equal(5, buttons.Length);
			// With no folder open, all five buttons start disabled.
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
		// A file list is set so that ResetView goes on to RenderFrame after resizing.
		clsFileKeeper.files = new[] { "frame.JPG" };
		try
		{
			PictureBox pic = main.Controls.OfType<PictureBox>().Single();
			string output = EngineOutput.Capture(() => main.ClientSize = new System.Drawing.Size(640, 480));
			// The size is read after the resize because the picture box fills the client area
			// around the menu strip.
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

	[Fact]
	public void OpenDrawsTheFirstFrameByNameAndAFolderWithoutFramesKeepsTheOneOpen()
	{
		string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		string empty = Directory.CreateDirectory(Path.Combine(dir, "empty")).FullName;
		string[] frames = { Path.Combine(dir, "a.JPG"), Path.Combine(dir, "b.JPG") };
		Array.ForEach(frames, f => File.WriteAllBytes(f, new byte[0]));
		frmMain main = new frmMain();
		main.Show();
		try
		{
			Assert.Equal(frames.Take(1), EngineOutput.Drawn(EngineOutput.Capture(() => Open(main, dir))));
			// Opening an empty folder must leave the earlier list in place and the buttons
			// enabled.
			Open(main, empty);
			Assert.Equal(frames, clsFileKeeper.files);
			Assert.All(frmControls.GetChildInstance().Controls.OfType<Button>(), b => Assert.True(b.Enabled));
		}
		finally
		{
			clsFileKeeper.files = null;
			main.Close();
			Directory.Delete(dir, true);
		}
	}

	/// <summary>
	/// Clicks Open, picks the folder in the folder dialog and closes the warning that may follow.
	/// </summary>
	private static void Open(frmMain main, string folder)
	{
		List<string> tags = new List<string>();
		// This builds the folder's ancestor chain, root first. For example, "/tmp/x" becomes "/",
		// "/tmp", "/tmp/x". GetDirectoryName returns null past the root, which ends the loop.
		for (string p = folder; p != null; p = Path.GetDirectoryName(p))
		{
			tags.Insert(0, p);
		}
		tags.Insert(0, "MyComputer://");
		Timer answer = new Timer { Interval = 50 };
		answer.Tick += (s, e) =>
		{
			// The app's own forms come from other assemblies, so the newest form from the WinForms
			// assembly is the open dialog or message box.
			Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.GetType().Assembly == typeof(Form).Assembly);
			TreeView tree = dialog == null ? null : dialog.Controls.OfType<TreeView>().SingleOrDefault();
			if (tree == null)
			{
				// A form without a tree is the warning box, so it is simply closed.
				dialog?.Close();
				return;
			}
			TreeNode node = tree.Nodes[0];
			foreach (string tag in tags)
			{
				node.Expand();
				node = node.Nodes.Cast<TreeNode>().Single(n => (string)n.Tag == tag);
			}
			tree.SelectedNode = node;
			dialog.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
		};
		answer.Start();
		// The click blocks until the dialog closes, so the timer has to be stopped afterwards.
		main.MainMenuStrip.Items[0].PerformClick();
		answer.Stop();
	}
}
