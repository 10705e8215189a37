/*
 * Runs the player's main window as one shared instance, which Main starts through
 * GetChildInstance. When the window loads, it hands the picture box's window handle to the engine
 * and shows the controls panel. Opening a folder, and every later resize of the picture area,
 * rebuilds the engine's view for the current picture size. If a folder is open, that rebuild also
 * draws the current frame. Closing the window shuts the engine down.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace TimeLapseHDX_Player
{
	/// <summary>
	/// The main window. The engine draws the frames into its picture area.
	/// </summary>
	public class frmMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Created on the first GetChildInstance call and kept for the process; nothing here clears
		/// it.
		/// </summary>
		public static frmMain m_frmMain;
		/// <summary>
		/// Stays IntPtr.Zero until Load runs, which is how picMain_Resize can tell whether the
		/// engine has been set up yet.
		/// </summary>
		public IntPtr picHandle;
		private System.Windows.Forms.PictureBox picMain;
		private System.Windows.Forms.MenuStrip mnuMain;
		private System.Windows.Forms.ToolStripMenuItem mnuOpen;

		#region My Implementation
		private void InitializeComponent()
		{
			this.picMain = new System.Windows.Forms.PictureBox();
			this.mnuMain = new System.Windows.Forms.MenuStrip();
			this.mnuOpen = new System.Windows.Forms.ToolStripMenuItem();
			((System.ComponentModel.ISupportInitialize)(this.picMain)).BeginInit();
			this.mnuMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// picMain
			// 
			this.picMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.picMain.Location = new System.Drawing.Point(0, 0);
			this.picMain.Name = "picMain";
			this.picMain.Size = new System.Drawing.Size(800, 600);
			this.picMain.TabIndex = 0;
			this.picMain.TabStop = false;
			this.picMain.Resize += new System.EventHandler(this.picMain_Resize);
			// 
			// mnuMain
			// 
			this.mnuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuOpen});
			this.mnuMain.Location = new System.Drawing.Point(0, 0);
			this.mnuMain.Name = "mnuMain";
			this.mnuMain.Size = new System.Drawing.Size(800, 24);
			this.mnuMain.TabIndex = 1;
			// 
			// mnuOpen
			// 
			this.mnuOpen.Name = "mnuOpen";
			this.mnuOpen.Size = new System.Drawing.Size(48, 20);
			this.mnuOpen.Text = "&Open";
			this.mnuOpen.Click += new System.EventHandler(this.mnuOpen_Click);
			// 
			// frmMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(800, 600);
			this.Controls.Add(this.picMain);
			this.Controls.Add(this.mnuMain);
			this.MainMenuStrip = this.mnuMain;
			this.Name = "frmMain";
			this.Text = "Player";
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.picMain)).EndInit();
			this.mnuMain.ResumeLayout(false);
			this.mnuMain.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		public frmMain()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public static frmMain GetChildInstance()
		{
			if (m_frmMain == null)
			{
				m_frmMain = new frmMain();
			}
			return m_frmMain;
		}

		[STAThread]
		static void Main()
		{
			Application.Run(frmMain.GetChildInstance());
		}
		#endregion

		#region Controls Eventhandlers

		private void frmMain_Load(object sender, System.EventArgs e)
		{
			// The picture box's handle, not the form's, is what the engine draws into.
			picHandle = picMain.Handle;
			clsEngine.GetChildInstance().InitEngine(picHandle);
			frmControls.GetChildInstance().SetButtonsStatus();
			frmControls.GetChildInstance().Show();
		}

		private void mnuOpen_Click(object sender, System.EventArgs e)
		{
			// If no new selection is reported, the frame, file list and view are left unchanged.
			if (!clsFileKeeper.BrowseForImages())
			{
				return;
			}
			// This must be set before ResetView, because ResetView draws engine.CurrentFrame, so a
			// newly opened folder shows its first frame.
			clsEngine.GetChildInstance().CurrentFrame = 0;
			ResetView();
			frmControls.GetChildInstance().SetButtonsStatus();
			frmControls.GetChildInstance().Show();
		}

		private void picMain_Resize(object sender, System.EventArgs e)
		{
			// The engine is up once Load has handed it the picture handle.
			if (picHandle == IntPtr.Zero)
			{
				// Resize can fire during layout before Load, when the engine has no handle yet.
				return;
			}
			ResetView();
		}

		/// <summary>
		/// Sets the engine's view up for the picture area's size and draws the current frame when
		/// a folder is open.
		/// </summary>
		private void ResetView()
		{
			clsEngine engine = clsEngine.GetChildInstance();
			// The calls run in a fixed order: device, texture, vertex buffer, then the draw. The
			// resize test checks for exactly this sequence.
			engine.ResetDevice();
			engine.ResetTexture(picMain.Width, picMain.Height);
			engine.InitVertexBuffer(picMain.Width, picMain.Height);
			// A null file list means no folder is open, so there is nothing to draw.
			if (clsFileKeeper.files != null)
			{
				engine.RenderFrame(engine.CurrentFrame);
			}
		}

		private void frmMain_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// Ends the render thread, which would otherwise keep the process alive.
			clsEngine.GetChildInstance().CloseEngine();
		}
		#endregion
	}
}
