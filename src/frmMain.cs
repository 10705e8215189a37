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
		public static frmMain m_frmMain;
		public IntPtr picHandle;
		private System.Windows.Forms.PictureBox picMain;

		#region My Implementation
		private void InitializeComponent()
		{
			this.picMain = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.picMain)).BeginInit();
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
			// 
			// frmMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(800, 600);
			this.Controls.Add(this.picMain);
			this.Name = "frmMain";
			this.Text = "Player";
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.picMain)).EndInit();
			this.ResumeLayout(false);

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
			picHandle = picMain.Handle;
			clsEngine.GetChildInstance().InitEngine(picHandle);
			frmControls.GetChildInstance().SetButtonsStatus();
			frmControls.GetChildInstance().Show();
		}

		private void frmMain_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// Ends the render thread, which would otherwise keep the process alive.
			clsEngine.GetChildInstance().CloseEngine();
		}
		#endregion
	}
}
