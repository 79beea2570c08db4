namespace NetworkTWAINDriver.UI.Parts
{
    partial class IPV4TextBox
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.textOct1 = new System.Windows.Forms.TextBox();
            this.textOct2 = new System.Windows.Forms.TextBox();
            this.textOct3 = new System.Windows.Forms.TextBox();
            this.textOct4 = new System.Windows.Forms.TextBox();
            this.textBox_BG = new NetworkTWAINDriver.UI.Parts.NonSelectTextBox();
            this.pointOct1 = new NetworkTWAINDriver.UI.Parts.NonSelectTextBox();
            this.pointOct2 = new NetworkTWAINDriver.UI.Parts.NonSelectTextBox();
            this.pointOct3 = new NetworkTWAINDriver.UI.Parts.NonSelectTextBox();
            this.SuspendLayout();
            // 
            // textOct1
            // 
            this.textOct1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textOct1.Location = new System.Drawing.Point(3, 4);
            this.textOct1.MaxLength = 3;
            this.textOct1.Name = "textOct1";
            this.textOct1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.textOct1.Size = new System.Drawing.Size(30, 12);
            this.textOct1.TabIndex = 1;
            this.textOct1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textOct1.Leave += new System.EventHandler(this.textOct1_Leave);
            this.textOct1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textOct1_KeyPress_1);
            this.textOct1.TextChanged += new System.EventHandler(this.textOct1_TextChanged);
            this.textOct1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textOct_KeyDown);
            // 
            // textOct2
            // 
            this.textOct2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textOct2.Location = new System.Drawing.Point(46, 4);
            this.textOct2.MaxLength = 3;
            this.textOct2.Name = "textOct2";
            this.textOct2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.textOct2.Size = new System.Drawing.Size(30, 12);
            this.textOct2.TabIndex = 2;
            this.textOct2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textOct2.Leave += new System.EventHandler(this.textOct1_Leave);
            this.textOct2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textOct1_KeyPress_1);
            this.textOct2.TextChanged += new System.EventHandler(this.textOct1_TextChanged);
            this.textOct2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textOct_KeyDown);
            // 
            // textOct3
            // 
            this.textOct3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textOct3.Location = new System.Drawing.Point(89, 4);
            this.textOct3.MaxLength = 3;
            this.textOct3.Name = "textOct3";
            this.textOct3.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.textOct3.Size = new System.Drawing.Size(30, 12);
            this.textOct3.TabIndex = 3;
            this.textOct3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textOct3.Leave += new System.EventHandler(this.textOct1_Leave);
            this.textOct3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textOct1_KeyPress_1);
            this.textOct3.TextChanged += new System.EventHandler(this.textOct1_TextChanged);
            this.textOct3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textOct_KeyDown);
            // 
            // textOct4
            // 
            this.textOct4.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textOct4.Location = new System.Drawing.Point(132, 4);
            this.textOct4.MaxLength = 3;
            this.textOct4.Name = "textOct4";
            this.textOct4.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.textOct4.Size = new System.Drawing.Size(30, 12);
            this.textOct4.TabIndex = 4;
            this.textOct4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textOct4.Leave += new System.EventHandler(this.textOct1_Leave);
            this.textOct4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textOct1_KeyPress_1);
            this.textOct4.TextChanged += new System.EventHandler(this.textOct1_TextChanged);
            this.textOct4.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textOct_KeyDown);
            // 
            // textBox_BG
            // 
            this.textBox_BG.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.textBox_BG.ForeColor = System.Drawing.SystemColors.WindowText;
            this.textBox_BG.Location = new System.Drawing.Point(0, 0);
            this.textBox_BG.MaxLength = 100;
            this.textBox_BG.Name = "textBox_BG";
            this.textBox_BG.ShortcutsEnabled = false;
            this.textBox_BG.Size = new System.Drawing.Size(163, 19);
            this.textBox_BG.TabIndex = 0;
            this.textBox_BG.TabStop = false;
            this.textBox_BG.Text = "        ・         ・         ・";
            this.textBox_BG.Enter += new System.EventHandler(this.textBox_BG_Enter_1);
            // 
            // pointOct1
            // 
            this.pointOct1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.pointOct1.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.pointOct1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.pointOct1.Location = new System.Drawing.Point(33, 4);
            this.pointOct1.MaxLength = 1;
            this.pointOct1.Name = "pointOct1";
            this.pointOct1.ShortcutsEnabled = false;
            this.pointOct1.Size = new System.Drawing.Size(13, 12);
            this.pointOct1.TabIndex = 5;
            this.pointOct1.TabStop = false;
            this.pointOct1.Text = ".";
            this.pointOct1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.pointOct1.Enter += new System.EventHandler(this.pointOct1_Enter);
            // 
            // pointOct2
            // 
            this.pointOct2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.pointOct2.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.pointOct2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.pointOct2.Location = new System.Drawing.Point(76, 4);
            this.pointOct2.MaxLength = 1;
            this.pointOct2.Name = "pointOct2";
            this.pointOct2.ShortcutsEnabled = false;
            this.pointOct2.Size = new System.Drawing.Size(13, 12);
            this.pointOct2.TabIndex = 6;
            this.pointOct2.TabStop = false;
            this.pointOct2.Text = ".";
            this.pointOct2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.pointOct2.Enter += new System.EventHandler(this.pointOct2_Enter);
            // 
            // pointOct3
            // 
            this.pointOct3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.pointOct3.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.pointOct3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.pointOct3.Location = new System.Drawing.Point(119, 4);
            this.pointOct3.MaxLength = 1;
            this.pointOct3.Name = "pointOct3";
            this.pointOct3.ShortcutsEnabled = false;
            this.pointOct3.Size = new System.Drawing.Size(13, 12);
            this.pointOct3.TabIndex = 7;
            this.pointOct3.TabStop = false;
            this.pointOct3.Text = ".";
            this.pointOct3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.pointOct3.Enter += new System.EventHandler(this.pointOct3_Enter);
            // 
            // IPV4TextBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pointOct3);
            this.Controls.Add(this.pointOct2);
            this.Controls.Add(this.pointOct1);
            this.Controls.Add(this.textOct4);
            this.Controls.Add(this.textOct3);
            this.Controls.Add(this.textOct2);
            this.Controls.Add(this.textOct1);
            this.Controls.Add(this.textBox_BG);
            this.Name = "IPV4TextBox";
            this.Size = new System.Drawing.Size(163, 19);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private NonSelectTextBox textBox_BG;
        private System.Windows.Forms.TextBox textOct1;
        private System.Windows.Forms.TextBox textOct2;
        private System.Windows.Forms.TextBox textOct3;
        private System.Windows.Forms.TextBox textOct4;
        private NonSelectTextBox pointOct1;
        private NonSelectTextBox pointOct2;
        private NonSelectTextBox pointOct3;
    }
}
