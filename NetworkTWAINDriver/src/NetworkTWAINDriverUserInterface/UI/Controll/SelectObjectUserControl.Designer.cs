namespace NetworkTWAINDriverUserInterface.UI.Controll
{
    partial class SelectObjectUserControl
    {
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected System.Windows.Forms.Label ObjectionLabel3;
        protected System.Windows.Forms.Label ObjectionLabel2;
        protected System.Windows.Forms.Label ObjectionLabel1;
        protected System.Windows.Forms.Button ObjectionButton6;
        protected System.Windows.Forms.Button ObjectionButton5;
        protected System.Windows.Forms.Button ObjectionButton4;
        protected System.Windows.Forms.Button ObjectionButton3;
        protected System.Windows.Forms.GroupBox ObjectionColumn;
        protected System.Windows.Forms.Label ObjectionLabel5;
        protected System.Windows.Forms.CheckBox ObjectionCheckBox2;
        protected System.Windows.Forms.Label ObjectionLabel4;
        protected System.Windows.Forms.CheckBox ObjectionCheckBox1;
        protected System.Windows.Forms.Button ObjectionButton2;
        protected System.Windows.Forms.DataGridView dataGridView1;
        protected System.Windows.Forms.Button ObjectionButton1;
        protected System.Data.DataSet dataSet1;
        protected System.Windows.Forms.Button ObjectionButton7;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            //コントロールのコンテキストメニューの後処理
            foreach (System.Windows.Forms.Control cc in this.Controls)
            {
                if (cc.ContextMenuStrip != null)
                    cc.ContextMenuStrip = null;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.ObjectionLabel3 = new System.Windows.Forms.Label();
            this.ObjectionLabel2 = new System.Windows.Forms.Label();
            this.ObjectionLabel1 = new System.Windows.Forms.Label();
            this.ObjectionButton6 = new System.Windows.Forms.Button();
            this.ObjectionButton5 = new System.Windows.Forms.Button();
            this.ObjectionButton4 = new System.Windows.Forms.Button();
            this.ObjectionButton3 = new System.Windows.Forms.Button();
            this.ObjectionColumn = new System.Windows.Forms.GroupBox();
            this.ObjectionLabel5 = new System.Windows.Forms.Label();
            this.ObjectionCheckBox2 = new System.Windows.Forms.CheckBox();
            this.ObjectionLabel4 = new System.Windows.Forms.Label();
            this.ObjectionCheckBox1 = new System.Windows.Forms.CheckBox();
            this.ObjectionButton2 = new System.Windows.Forms.Button();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.ObjectionButton1 = new System.Windows.Forms.Button();
            this.dataSet1 = new System.Data.DataSet();
            this.ObjectionButton7 = new System.Windows.Forms.Button();
            this.ObjectionColumn.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet1)).BeginInit();
            this.SuspendLayout();
            // 
            // ObjectionLabel3
            // 
            this.ObjectionLabel3.AutoSize = true;
            this.ObjectionLabel3.Location = new System.Drawing.Point(24, 57);
            this.ObjectionLabel3.Name = "ObjectionLabel3";
            this.ObjectionLabel3.Size = new System.Drawing.Size(35, 12);
            this.ObjectionLabel3.TabIndex = 17;
            this.ObjectionLabel3.Text = "label3";
            // 
            // ObjectionLabel2
            // 
            this.ObjectionLabel2.AutoSize = true;
            this.ObjectionLabel2.Location = new System.Drawing.Point(24, 35);
            this.ObjectionLabel2.Name = "ObjectionLabel2";
            this.ObjectionLabel2.Size = new System.Drawing.Size(35, 12);
            this.ObjectionLabel2.TabIndex = 16;
            this.ObjectionLabel2.Text = "label2";
            // 
            // ObjectionLabel1
            // 
            this.ObjectionLabel1.AutoSize = true;
            this.ObjectionLabel1.Location = new System.Drawing.Point(24, 12);
            this.ObjectionLabel1.Name = "ObjectionLabel1";
            this.ObjectionLabel1.Size = new System.Drawing.Size(35, 12);
            this.ObjectionLabel1.TabIndex = 15;
            this.ObjectionLabel1.Text = "label1";
            // 
            // ObjectionButton6
            // 
            this.ObjectionButton6.Location = new System.Drawing.Point(321, 424);
            this.ObjectionButton6.Name = "ObjectionButton6";
            this.ObjectionButton6.Size = new System.Drawing.Size(105, 23);
            this.ObjectionButton6.TabIndex = 14;
            this.ObjectionButton6.Text = "button6";
            this.ObjectionButton6.UseVisualStyleBackColor = true;
            this.ObjectionButton6.Click += new System.EventHandler(this.ObjectionButton6_Click);
            // 
            // ObjectionButton5
            // 
            this.ObjectionButton5.Location = new System.Drawing.Point(215, 424);
            this.ObjectionButton5.Name = "ObjectionButton5";
            this.ObjectionButton5.Size = new System.Drawing.Size(105, 23);
            this.ObjectionButton5.TabIndex = 13;
            this.ObjectionButton5.Text = "button5";
            this.ObjectionButton5.UseVisualStyleBackColor = true;
            // 
            // ObjectionButton4
            // 
            this.ObjectionButton4.Location = new System.Drawing.Point(109, 424);
            this.ObjectionButton4.Name = "ObjectionButton4";
            this.ObjectionButton4.Size = new System.Drawing.Size(105, 23);
            this.ObjectionButton4.TabIndex = 12;
            this.ObjectionButton4.Text = "button4";
            this.ObjectionButton4.UseVisualStyleBackColor = true;
            // 
            // ObjectionButton3
            // 
            this.ObjectionButton3.Location = new System.Drawing.Point(3, 424);
            this.ObjectionButton3.Name = "ObjectionButton3";
            this.ObjectionButton3.Size = new System.Drawing.Size(105, 23);
            this.ObjectionButton3.TabIndex = 11;
            this.ObjectionButton3.Text = "button3";
            this.ObjectionButton3.UseVisualStyleBackColor = true;
            // 
            // ObjectionColumn
            // 
            this.ObjectionColumn.Controls.Add(this.ObjectionLabel5);
            this.ObjectionColumn.Controls.Add(this.ObjectionCheckBox2);
            this.ObjectionColumn.Controls.Add(this.ObjectionLabel4);
            this.ObjectionColumn.Controls.Add(this.ObjectionCheckBox1);
            this.ObjectionColumn.Controls.Add(this.ObjectionButton2);
            this.ObjectionColumn.Controls.Add(this.dataGridView1);
            this.ObjectionColumn.Location = new System.Drawing.Point(13, 86);
            this.ObjectionColumn.Name = "ObjectionColumn";
            this.ObjectionColumn.Size = new System.Drawing.Size(514, 320);
            this.ObjectionColumn.TabIndex = 10;
            this.ObjectionColumn.TabStop = false;
            this.ObjectionColumn.Text = "groupBox1";
            // 
            // ObjectionLabel5
            // 
            this.ObjectionLabel5.AutoSize = true;
            this.ObjectionLabel5.Location = new System.Drawing.Point(11, 285);
            this.ObjectionLabel5.Name = "ObjectionLabel5";
            this.ObjectionLabel5.Size = new System.Drawing.Size(35, 12);
            this.ObjectionLabel5.TabIndex = 9;
            this.ObjectionLabel5.Text = "label5";
            this.ObjectionLabel5.Visible = false;
            // 
            // ObjectionCheckBox2
            // 
            this.ObjectionCheckBox2.AutoSize = true;
            this.ObjectionCheckBox2.Location = new System.Drawing.Point(13, 284);
            this.ObjectionCheckBox2.Name = "ObjectionCheckBox2";
            this.ObjectionCheckBox2.Size = new System.Drawing.Size(80, 16);
            this.ObjectionCheckBox2.TabIndex = 10;
            this.ObjectionCheckBox2.Text = "checkBox2";
            this.ObjectionCheckBox2.UseVisualStyleBackColor = true;
            // 
            // ObjectionLabel4
            // 
            this.ObjectionLabel4.AutoSize = true;
            this.ObjectionLabel4.Location = new System.Drawing.Point(11, 263);
            this.ObjectionLabel4.Name = "ObjectionLabel4";
            this.ObjectionLabel4.Size = new System.Drawing.Size(35, 12);
            this.ObjectionLabel4.TabIndex = 3;
            this.ObjectionLabel4.Text = "label4";
            // 
            // ObjectionCheckBox1
            // 
            this.ObjectionCheckBox1.AutoSize = true;
            this.ObjectionCheckBox1.Location = new System.Drawing.Point(13, 262);
            this.ObjectionCheckBox1.Name = "ObjectionCheckBox1";
            this.ObjectionCheckBox1.Size = new System.Drawing.Size(80, 16);
            this.ObjectionCheckBox1.TabIndex = 2;
            this.ObjectionCheckBox1.Text = "checkBox1";
            this.ObjectionCheckBox1.UseVisualStyleBackColor = true;
            // 
            // ObjectionButton2
            // 
            this.ObjectionButton2.Location = new System.Drawing.Point(405, 12);
            this.ObjectionButton2.Name = "ObjectionButton2";
            this.ObjectionButton2.Size = new System.Drawing.Size(105, 23);
            this.ObjectionButton2.TabIndex = 1;
            this.ObjectionButton2.Text = "button2";
            this.ObjectionButton2.UseVisualStyleBackColor = true;
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Location = new System.Drawing.Point(13, 50);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.RowHeadersWidth = 60;
            this.dataGridView1.RowTemplate.Height = 21;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new System.Drawing.Size(488, 206);
            this.dataGridView1.StandardTab = true;
            this.dataGridView1.TabIndex = 0;
            this.dataGridView1.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_ColumnHeaderMouseClick);
            this.dataGridView1.SortCompare += new System.Windows.Forms.DataGridViewSortCompareEventHandler(this.dataGridView1_SortCompare);
            this.dataGridView1.Paint += new System.Windows.Forms.PaintEventHandler(this.dataGridView1_Paint);
            this.dataGridView1.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dataGridView1_DataBindingComplete);
            this.dataGridView1.Sorted += new System.EventHandler(this.dataGridView1_Sorted);
            this.dataGridView1.ColumnStateChanged += new System.Windows.Forms.DataGridViewColumnStateChangedEventHandler(this.dataGridView1_ColumnStateChanged);
            this.dataGridView1.CurrentCellChanged += new System.EventHandler(this.dataGridView1_CurrentCellChanged);
            this.dataGridView1.SelectionChanged += new System.EventHandler(this.dataGridView1_SelectionChanged);
            this.dataGridView1.RowStateChanged += new System.Windows.Forms.DataGridViewRowStateChangedEventHandler(this.dataGridView1_RowStateChanged);
            // 
            // ObjectionButton1
            // 
            this.ObjectionButton1.Location = new System.Drawing.Point(418, 12);
            this.ObjectionButton1.Name = "ObjectionButton1";
            this.ObjectionButton1.Size = new System.Drawing.Size(105, 23);
            this.ObjectionButton1.TabIndex = 9;
            this.ObjectionButton1.Text = "button1";
            // 
            // dataSet1
            // 
            this.dataSet1.DataSetName = "NewDataSet";
            // 
            // ObjectionButton7
            // 
            this.ObjectionButton7.Location = new System.Drawing.Point(427, 424);
            this.ObjectionButton7.Name = "ObjectionButton7";
            this.ObjectionButton7.Size = new System.Drawing.Size(105, 23);
            this.ObjectionButton7.TabIndex = 18;
            this.ObjectionButton7.Text = "button7";
            this.ObjectionButton7.UseVisualStyleBackColor = true;
            this.ObjectionButton7.Click += new System.EventHandler(this.ObjectionButton7_Click);
            // 
            // SelectObjectUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ObjectionButton7);
            this.Controls.Add(this.ObjectionLabel3);
            this.Controls.Add(this.ObjectionLabel2);
            this.Controls.Add(this.ObjectionLabel1);
            this.Controls.Add(this.ObjectionButton6);
            this.Controls.Add(this.ObjectionButton5);
            this.Controls.Add(this.ObjectionButton4);
            this.Controls.Add(this.ObjectionButton3);
            this.Controls.Add(this.ObjectionColumn);
            this.Controls.Add(this.ObjectionButton1);
            this.Name = "SelectObjectUserControl";
            this.Size = new System.Drawing.Size(538, 459);
            this.Load += new System.EventHandler(this.OnLoad);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.SelectObjectUserControl_Paint);
            this.ObjectionColumn.ResumeLayout(false);
            this.ObjectionColumn.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
