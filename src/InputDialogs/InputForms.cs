/*
 * Two small dialogs that edit text held in static fields of Comm. Each constructor copies the
 * current field into its text box, and confirming copies the box back and closes the form. Escape
 * closes without writing, so the field keeps its earlier value. F1 in either form rewrites a fixed
 * help file under Comm.ProgramPath and opens it in Notepad. Both classes validate a license in a
 * static constructor, and callers read the Comm fields after the form closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Management;

using System.IO.Ports;
using System.IO;
using System.ServiceModel;
using System.Diagnostics;


namespace InputDialogs
{
    /// <summary>
    /// Single-line editor for Comm.wzkBiaoZhu_InPutText; with no border or control box, Enter,
    /// Escape, the button or a double-click are the ways to close it.
    /// </summary>
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing.ActivationLicenseProvider))]
    public class SingleLineInputForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button button12;
        private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// LicenseManager.Validate throws when no license is granted; from a static constructor
		/// that surfaces as a TypeInitializationException on first use of the type.
		/// </summary>
		static SingleLineInputForm() => System.ComponentModel.LicenseManager.Validate(typeof(SingleLineInputForm));
		public SingleLineInputForm()
		{
			InitializeComponent();

			// Selecting the loaded text lets typing replace it outright, while Enter alone keeps
			// it unchanged.
			textBox1.Text = Comm.wzkBiaoZhu_InPutText;
			textBox1.Focus();
			textBox1.SelectAll();
		}
        private void button12_Click(object sender, System.EventArgs e)
        {
            Comm.wzkBiaoZhu_InPutText = textBox1.Text;
            Close();
        }

        private void SingleLineInputForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // KeyPreview routes keys typed in the text box here first; Escape closes without
            // writing Comm, so the earlier value survives.
            if (e.KeyCode == System.Windows.Forms.Keys.Escape) Close();
            if (e.KeyCode == System.Windows.Forms.Keys.Return)
            {
                Comm.wzkBiaoZhu_InPutText = textBox1.Text;
                Close();
            }
            if (e.KeyCode == System.Windows.Forms.Keys.F1)
            {
                // Both forms use this one fixed path, so each F1 overwrites what the other form
                // wrote.
                string helpFilePath = Comm.ProgramPath + @"\" +@"操作文字_描诏符.txt";
                // Create for a missing file and Truncate for an existing one both leave the file
                // holding exactly the lines below, never appended to earlier content.
                if (!File.Exists(helpFilePath))
                {
                    FileStream fs1 = new FileStream(helpFilePath, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                    StreamWriter sw1 = new StreamWriter(fs1);

                    sw1.WriteLine(@"十二脉经筋: //");
                    sw1.WriteLine(@"十二脉别: //");
                    sw1.WriteLine(@"标杆: //");
                    sw1.WriteLine(@"奇经八脉: //");
                    sw1.WriteLine(@"三阴三阳十二正经: //");
                    sw1.Close(); fs1.Close();
                    Process.Start("notepad.exe", Comm.ProgramPath + @"\" +@"操作文字_描诏符.txt");
                }
                else
                {
                    FileStream fs1 = new FileStream(helpFilePath, System.IO.FileMode.Truncate, System.IO.FileAccess.Write);
                    StreamWriter sw1 = new StreamWriter(fs1);

                    sw1.WriteLine(@"十二脉经筋: //");
                    sw1.WriteLine(@"十二脉别: //");
                    sw1.WriteLine(@"标杆: //");
                    sw1.WriteLine(@"奇经八脉: //");
                    sw1.WriteLine(@"三阴三阳十二正经: //");
                    sw1.Close(); fs1.Close();
                    Process.Start("notepad.exe", Comm.ProgramPath + @"\" +@"操作文字_描诏符.txt");
                }
            }

        }
		public void SetTextRedColor()
		{
			textBox1.BackColor = Color.Red; 
		}
        private void textBox1_DoubleClick(object sender, System.EventArgs e)
        {
			// Unlike the button and Enter, a double-click stores an empty string rather than the
			// box's text.
			Comm.wzkBiaoZhu_InPutText = "";
			Close();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.button12 = new System.Windows.Forms.Button();
			this.SuspendLayout();

            this.textBox1.Font = new Font("宋体", 14.25F, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.textBox1.Location = new System.Drawing.Point(7, 8);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(268, 29);
            this.textBox1.TabIndex = 0;
            this.textBox1.DoubleClick += new System.EventHandler(this.textBox1_DoubleClick);

            this.button12.Font = new System.Drawing.Font(@"宋体", 9F);
            this.button12.Location = new System.Drawing.Point(281, 8);
            this.button12.Name = "button12";
            this.button12.Size = new System.Drawing.Size(37, 28);
            this.button12.TabIndex = 1;
            this.button12.Text = "确定";
            this.button12.UseVisualStyleBackColor = true;
            this.button12.Click += new System.EventHandler(this.button12_Click);

			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(330, 44);
            this.ControlBox = false;
            this.Controls.Add(this.button12);
            this.Controls.Add(this.textBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BiaoZhu";
            this.Text = "输入标诏";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SingleLineInputForm_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    /// <summary>
    /// Multi-line editor for Comm.wzkWenZi_InPutText that also sets Comm.wzkWenZi_State on every
    /// commit.
    /// </summary>
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing.ActivationLicenseProvider))]
    public class MultiLineInputForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button button12;
        private System.ComponentModel.IContainer components = null;

		static MultiLineInputForm() => System.ComponentModel.LicenseManager.Validate(typeof(MultiLineInputForm));
		public MultiLineInputForm()
		{
			InitializeComponent();

			textBox1.Text = Comm.wzkWenZi_InPutText;
			textBox1.SelectAll();
		}

		private void button12_Click(object sender, System.EventArgs e)
        {
            Comm.wzkWenZi_InPutText = textBox1.Text;
            // The form only ever sets this flag to true; Escape leaves it as it was, so it marks a
            // commit only if it was false before the form opened.
            Comm.wzkWenZi_State = true;
            Close();
        }

        private void MultiLineInputForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Escape) Close();
            // KeyCode ignores modifiers and the form sees the key first through KeyPreview, so any
            // Enter commits instead of starting a new line.
            if (e.KeyCode == System.Windows.Forms.Keys.Return)
            {
                Comm.wzkWenZi_InPutText = textBox1.Text;
                Comm.wzkWenZi_State = true;
                Close();
            }
            if (e.KeyCode == System.Windows.Forms.Keys.F1)
            {
                // Handled keeps the key from the text box's own binding of this handler, which
                // KeyPreview would otherwise run a second time.
                e.Handled = true;
                // Same help file as the single-line form, but only the two lines below are written
                // here.
                string helpFilePath = Comm.ProgramPath + @"\" +@"操作文字_描诏符.txt";
                if (!File.Exists(helpFilePath))
                {
                    FileStream fs1 = new FileStream(helpFilePath, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                    StreamWriter sw1 = new StreamWriter(fs1);
                    sw1.WriteLine("中医符号描述: //");
                    sw1.WriteLine("分时描述: //");
                    sw1.Close(); fs1.Close();
                    Process.Start("notepad.exe", Comm.ProgramPath + @"\" +@"操作文字_描诏符.txt");
                }
                else
                {
                    FileStream fs1 = new FileStream(helpFilePath, System.IO.FileMode.Truncate, System.IO.FileAccess.Write);
                    StreamWriter sw1 = new StreamWriter(fs1);
                    sw1.WriteLine("中医符号描述: //");
                    sw1.WriteLine("分时描述: //");
                    sw1.Close(); fs1.Close();
                    Process.Start("notepad.exe", Comm.ProgramPath + @"\" +@"操作文字_描诏符.txt");
                }
            }

        }

        /// <summary>
        /// Here a double-click commits the text, where the single-line form clears the value
        /// instead.
        /// </summary>
        private void textBox1_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Comm.wzkWenZi_InPutText = textBox1.Text;
            Comm.wzkWenZi_State = true;
            Close();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.button12 = new System.Windows.Forms.Button();
			this.SuspendLayout();

            // 
            // textBox1
            // 
            this.textBox1.Font = new Font("宋体", 14.25F, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.textBox1.Location = new System.Drawing.Point(6, 3);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBox1.Size = new System.Drawing.Size(377, 151);
            this.textBox1.TabIndex = 0;
            this.textBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MultiLineInputForm_KeyDown);
            this.textBox1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.textBox1_MouseDoubleClick);
            // 
            // button12
            // 
            this.button12.Font = new System.Drawing.Font(@"宋体", 16F);
            this.button12.Location = new System.Drawing.Point(389, 7);
            this.button12.Name = "button12";
            this.button12.Size = new System.Drawing.Size(40, 147);
            this.button12.TabIndex = 1;
            this.button12.Text = "确定";
            this.button12.UseVisualStyleBackColor = true;
            this.button12.Click += new System.EventHandler(this.button12_Click);

			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(440, 167);
            this.ControlBox = false;
            this.Controls.Add(this.button12);
            this.Controls.Add(this.textBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.KeyPreview = true;
            this.Name = "WenZi";
            this.Text = "输入标注";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MultiLineInputForm_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
