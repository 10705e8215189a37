/*
 * Tests the controls panel against three empty frame files in a fresh temporary folder, which is
 * also set as the open file list. Each test builds a new panel and reads the engine's draws from
 * captured output. Dispose closes the engine and clears its shared instance.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using TimeLapseHDX_Player;
using Xunit;

/// <summary>
/// The panel's buttons on three frames, with the engine's draws read from the stand-in's output.
/// </summary>
public class PanelTests : IDisposable
{
	private string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
	private string[] frames;
	private clsEngine engine;
	private frmControls panel;

	public PanelTests()
	{
		// Each path's length is a multiple of 16: such names once reached the engine unterminated.
		Directory.CreateDirectory(dir);
		// The padding brings each full name to a multiple of 16. For example, a 45-character base
		// plus 4 for ".JPG" gives 49, so 15 underscores are added, for a total of 64.
		frames = Enumerable.Range(1, 3).Select(i => Path.Combine(dir, "frame" + i))
			.Select(p => p + new string('_', (16 - (p.Length + 4) % 16) % 16) + ".JPG").ToArray();
		Array.ForEach(frames, f => File.WriteAllBytes(f, new byte[0]));
		clsFileKeeper.files = frames;
		panel = new frmControls();
		engine = clsEngine.GetChildInstance();
		panel.SetButtonsStatus();
		panel.Show();
	}

	public void Dispose()
	{
		engine.CloseEngine();
		clsEngine.m_clsEngine = null;
		panel.Dispose();
		clsFileKeeper.files = null;
		Directory.Delete(dir, true);
	}

	private void Press(string text)
	{
		panel.Controls.OfType<Button>().Single(b => b.Text == text).PerformClick();
	}

	private static string[] Drawn(Action action)
	{
		return EngineOutput.Drawn(EngineOutput.Capture(action));
	}

	private static void WaitFor(Func<bool> condition)
	{
		// This polls every millisecond and fails the test after 10 seconds.
		DateTime end = DateTime.Now.AddSeconds(10);
		while (!condition())
		{
			Assert.True(DateTime.Now < end, "timed out");
			Thread.Sleep(1);
		}
	}

	[Fact]
	public void StepButtonsDrawTheirFrameAndStopAtTheEnds()
	{
		// Traced: "|<" draws frame 0; "<<" at the start draws nothing; ">|" draws frame 2; ">>" at
		// the end draws nothing; "<<" draws frame 1; ">>" draws frame 2.
		Assert.Equal(new[] { frames[0], frames[2], frames[1], frames[2] },
			Drawn(() => Array.ForEach(new[] { "|<", "<<", ">|", ">>", "<<", ">>" }, Press)));
	}

	[Fact]
	public void PlayLoopsAndASecondPressPausesOnTheFrameShownThenNextMovesOn()
	{
		string[] drawn = Drawn(() =>
		{
			Press(">");
			WaitFor(() => engine.CurrentFrame == 2);
			// Seeing frame 2 and then frame 0 shows that playback has wrapped around.
			WaitFor(() => engine.CurrentFrame == 0);
			Press(">");
			// Lets a tick that was under way when the press came finish.
			Thread.Sleep(100);
		});
		Assert.True(drawn.Length >= 3);
		// Playback starts at frame 0, so each draw is the frame after the previous one, wrapping
		// 1, 2, 0, 1 and so on.
		Assert.Equal(drawn.Select((f, i) => frames[(i + 1) % 3]), drawn);
		int shown = engine.CurrentFrame;
		Assert.Equal(frames[shown], drawn.Last());
		Assert.Empty(Drawn(() => Thread.Sleep(200)));
		// After a pause on the last frame, Skip(3) leaves nothing, so ">>" is expected to draw
		// nothing there.
		Assert.Equal(frames.Skip(shown + 1).Take(1), Drawn(() => Press(">>")));
	}
}
