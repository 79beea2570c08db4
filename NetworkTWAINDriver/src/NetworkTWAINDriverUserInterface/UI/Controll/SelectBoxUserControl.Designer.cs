namespace NetworkTWAINDriverUserInterface.UI.Controll
{
    /// <summary>
    /// Boxを選択するためのコントロールです。
    /// </summary>
    public partial class SelectBoxUserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            //控制項群組開始 ////////////////////////////////////////
            this.ObjectionColumn.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet1)).BeginInit();
            this.SuspendLayout();

            //自划分項目 ////////////////////////////////////////
            //文字出力(リスト表示中)
            this.ObjectionLabel3.Visible = false;
            //進むボタン
            this.ObjectionButton5.Click += new System.EventHandler(this.ObjectionButton5_Click);
            //戻るボタン
            this.ObjectionButton4.Click += new System.EventHandler(this.ObjectionButton4_Click);
            //更新ボタン
            this.ObjectionButton3.Visible = false;
            this.ObjectionButton3.Click += new System.EventHandler(this.ObjectionButton3_Click);
            this.ObjectionCheckBox2.CheckedChanged += new System.EventHandler(this.ObjectionCheckBox2_CheckedChanged);
            //ファイル数0のBOX表示
            this.ObjectionLabel4.Visible = false;
            //次回画面スキップチェックボックス
            this.ObjectionCheckBox1.CheckedChanged += new System.EventHandler(this.ObjectionCheckBox1_CheckedChanged);
            //更新ボタン
            this.ObjectionButton2.Click += new System.EventHandler(this.ObjectionButton2_Click);

            //
            // SelectBoxUserControl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "SelectBoxUserControl";
            this.ParentChanged += new System.EventHandler(this.SelectBoxUserControl_ParentChanged);

            //描画部が表示されない為、青枠部にボタンと進むボタンを表示しない
            //戻るボタン
            this.ObjectionButton1.Visible = false;

            //控制項群組結束 ////////////////////////////////////////////
            this.ObjectionColumn.ResumeLayout(false);
            this.ObjectionColumn.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
