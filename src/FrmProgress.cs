/*
 * Shows a fixed, always-on-top tool window titled Running with a wait cursor and one progress bar,
 * which callers advance through incProgress.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace VMEManagerx64
{
	public class FrmProgress : System.Windows.Forms.Form
	{
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ProgressBar oProgress;

		public FrmProgress()
		{
			InitializeComponent();
		}

		public void incProgress()
		{
			// With the bar's default 0 to 100 range, five calls fill it (20, 40, 60, 80, 100);
			// further calls stay at 100 because Increment clamps to Maximum.
			oProgress.Increment(20);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.oProgress = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// oProgress
			// 
			this.oProgress.Location = new System.Drawing.Point(12, 12);
			this.oProgress.Name = "oProgress";
			this.oProgress.Size = new System.Drawing.Size(401, 23);
			this.oProgress.TabIndex = 0;
			// 
			// FrmProgress
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(425, 53);
			this.ControlBox = false;
			this.Controls.Add(this.oProgress);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmProgress";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Running";
			this.TopMost = true;
			this.UseWaitCursor = true;
			this.ResumeLayout(false);

		}
		#endregion

	}
}
