/*
 * A small always-on-top tool window of five buttons that steps through or plays frames using the
 * shared clsEngine instance. Step handlers set engine.CurrentFrame and call RenderFrame on the UI
 * thread, while Play toggles the engine's background loop. SetButtonsStatus enables the buttons
 * only once clsFileKeeper.files is loaded.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace TimeLapseHDX_Player
{
	/// <summary>
	/// Summary description for frmControls.
	/// </summary>
	public class frmControls : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;

		public static frmControls m_frmControls;
		private clsEngine engine;
		private System.Windows.Forms.Button btnStart;
		private System.Windows.Forms.Button btnPFrame;
		private System.Windows.Forms.Button btnPlay;
		private System.Windows.Forms.Button btnNFrame;
		private System.Windows.Forms.Button btnEnd;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Clearing the static field lets the next GetChildInstance call build a fresh form
			// after this one is disposed.
			m_frmControls = null;
			engine = null;
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region My Implementation	
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmControls));
			this.btnStart = new System.Windows.Forms.Button();
			this.btnPFrame = new System.Windows.Forms.Button();
			this.btnPlay = new System.Windows.Forms.Button();
			this.btnNFrame = new System.Windows.Forms.Button();
			this.btnEnd = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnStart
			// 
			this.btnStart.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnStart.Location = new System.Drawing.Point(2, 1);
			this.btnStart.Name = "btnStart";
			this.btnStart.Size = new System.Drawing.Size(35, 23);
			this.btnStart.TabIndex = 0;
			this.btnStart.Text = "|<";
			this.btnStart.UseVisualStyleBackColor = true;
			this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
			// 
			// btnPFrame
			// 
			this.btnPFrame.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnPFrame.Location = new System.Drawing.Point(43, 1);
			this.btnPFrame.Name = "btnPFrame";
			this.btnPFrame.Size = new System.Drawing.Size(35, 23);
			this.btnPFrame.TabIndex = 1;
			this.btnPFrame.Text = "<<";
			this.btnPFrame.UseVisualStyleBackColor = true;
			this.btnPFrame.Click += new System.EventHandler(this.btnPFrame_Click);
			// 
			// btnPlay
			// 
			this.btnPlay.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnPlay.Location = new System.Drawing.Point(84, 1);
			this.btnPlay.Name = "btnPlay";
			this.btnPlay.Size = new System.Drawing.Size(75, 23);
			this.btnPlay.TabIndex = 2;
			this.btnPlay.Text = ">";
			this.btnPlay.UseVisualStyleBackColor = true;
			this.btnPlay.Click += new System.EventHandler(this.btnPlay_Click);
			// 
			// btnNFrame
			// 
			this.btnNFrame.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnNFrame.Location = new System.Drawing.Point(165, 1);
			this.btnNFrame.Name = "btnNFrame";
			this.btnNFrame.Size = new System.Drawing.Size(35, 23);
			this.btnNFrame.TabIndex = 3;
			this.btnNFrame.Text = ">>";
			this.btnNFrame.UseVisualStyleBackColor = true;
			this.btnNFrame.Click += new System.EventHandler(this.btnNFrame_Click);
			// 
			// btnEnd
			// 
			this.btnEnd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnEnd.Location = new System.Drawing.Point(206, 1);
			this.btnEnd.Name = "btnEnd";
			this.btnEnd.Size = new System.Drawing.Size(35, 23);
			this.btnEnd.TabIndex = 4;
			this.btnEnd.Text = ">|";
			this.btnEnd.UseVisualStyleBackColor = true;
			this.btnEnd.Click += new System.EventHandler(this.btnEnd_Click);
			// 
			// frmControls
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(243, 25);
			this.Controls.Add(this.btnEnd);
			this.Controls.Add(this.btnNFrame);
			this.Controls.Add(this.btnPlay);
			this.Controls.Add(this.btnPFrame);
			this.Controls.Add(this.btnStart);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(161)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmControls";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Controls";
			this.TopMost = true;
			this.ResumeLayout(false);

		}

		public frmControls()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Centres the window horizontally and places its top 150 pixels above the screen
			// bottom; on a 1920-wide screen a 250-wide form sits at x = 960 - 125 = 835.
			this.Location = new Point(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width/2 - this.Size.Width/2,
									  System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height-150);	
			// Set here as well so a form built with new is also what GetChildInstance returns.
			m_frmControls = this;
			engine = clsEngine.GetChildInstance();
		}

		public static frmControls GetChildInstance()
		{
			if (m_frmControls == null)
			{
				m_frmControls = new frmControls();
			}			
			return m_frmControls;
		}

		/// <summary>
		/// Set buttons Enabled status
		/// </summary>
		public void SetButtonsStatus()
		{			
			bool bEnabled = false;
			// BrowseForImages never stores an empty array, so non-null means at least one frame.
			if (clsFileKeeper.files != null)
			{
				bEnabled = true;
			}
			btnStart.Enabled = bEnabled;
			btnPFrame.Enabled = bEnabled;
			btnPlay.Enabled = bEnabled;
			btnNFrame.Enabled = bEnabled;
			btnEnd.Enabled = bEnabled;
		}
		#endregion		

		#region Controls Eventhandlers

		private void btnPlay_Click(object sender, System.EventArgs e)
		{
			// The toggle follows the engine's flag, so a click while playing pauses and the next
			// one resumes.
			if (engine.Playing)
			{
				engine.Playing = false;
				engine.StopRenderRT();
			}
			else
			{
				if (clsFileKeeper.files == null)
				{
					return;
				}
				engine.Playing = true;
				engine.StartRenderRT();
			}
		}

		private void btnStart_Click(object sender, System.EventArgs e)
		{
			engine.CurrentFrame = 0;
			engine.RenderFrame(engine.CurrentFrame);
		}

		private void btnPFrame_Click(object sender, System.EventArgs e)
		{
			// Stepping stops at either end instead of wrapping as playback does.
			if (engine.CurrentFrame == 0)
			{
				return;
			}
			engine.CurrentFrame--;
			engine.RenderFrame(engine.CurrentFrame);
				
		}

		private void btnNFrame_Click(object sender, System.EventArgs e)
		{
			// Expects files to be loaded, which holds while SetButtonsStatus keeps the buttons
			// disabled otherwise.
			if (engine.CurrentFrame == clsFileKeeper.files.Length-1)
			{
				return;
			}
			engine.CurrentFrame++;
			engine.RenderFrame(engine.CurrentFrame);
		}

		private void btnEnd_Click(object sender, System.EventArgs e)
		{
			// With 120 files this jumps to index 119.
			engine.CurrentFrame = clsFileKeeper.files.Length-1;
			engine.RenderFrame(engine.CurrentFrame);
		}
		#endregion
	}
}
