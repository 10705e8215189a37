using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

/// <summary>
/// Reads what the engine's stand-in prints: standard output is pointed at a pipe while an action
/// runs.
/// </summary>
static class EngineOutput
{
	[DllImport("libc")] static extern int pipe(int[] fds);
	[DllImport("libc")] static extern int dup(int fd);
	[DllImport("libc")] static extern int dup2(int fd, int fd2);
	[DllImport("libc")] static extern int close(int fd);
	[DllImport("libc")] static extern IntPtr read(int fd, byte[] buf, IntPtr count);

	public static string Capture(Action action)
	{
		int[] fds = new int[2];
		pipe(fds);
		int saved = dup(1);
		dup2(fds[1], 1);
		close(fds[1]);
		try
		{
			action();
		}
		finally
		{
			dup2(saved, 1);
			close(saved);
		}
		MemoryStream text = new MemoryStream();
		byte[] buf = new byte[4096];
		int n;
		while ((n = (int)read(fds[0], buf, (IntPtr)buf.Length)) > 0)
		{
			text.Write(buf, 0, n);
		}
		close(fds[0]);
		return Encoding.UTF8.GetString(text.ToArray());
	}

	/// <summary>The file names that hdx_RenderFrame was given, in order.</summary>
	public static string[] Drawn(string output)
	{
		return output.Split('\n').Where(l => l.StartsWith("hdx_RenderFrame "))
			.Select(l => l.Substring(16, l.LastIndexOf(' ') - 16)).ToArray();
	}
}
