namespace BrivaRen.Race
{
    partial class frmDownloadResultsV9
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDownloadResultsV9));
            this.lblResultsNum = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btnExcel = new System.Windows.Forms.Button();
            this.lblRaceCodeTmp = new System.Windows.Forms.Label();
            this.lblRaceCode = new System.Windows.Forms.Label();
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHead0 = new System.Windows.Forms.ColumnHeader();
            this.columnHead1 = new System.Windows.Forms.ColumnHeader();
            this.columnHead2 = new System.Windows.Forms.ColumnHeader();
            this.columnHead3 = new System.Windows.Forms.ColumnHeader();
            this.columnHead4 = new System.Windows.Forms.ColumnHeader();
            this.columnHead5 = new System.Windows.Forms.ColumnHeader();
            this.columnHead6 = new System.Windows.Forms.ColumnHeader();
            this.columnHead7 = new System.Windows.Forms.ColumnHeader();
            this.cbxLoft = new System.Windows.Forms.ComboBox();
            this.lblLoft = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lsbPigeon = new System.Windows.Forms.ListBox();
            this.txtResult = new System.Windows.Forms.TextBox();
            this.txtProtocol = new System.Windows.Forms.TextBox();
            this.btnDownload = new System.Windows.Forms.Button();
            this.lblFeed = new System.Windows.Forms.Label();
            this.cbxFeed = new System.Windows.Forms.ComboBox();
            this.lblLoftNameTmp = new System.Windows.Forms.Label();
            this.btnPrint = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // lblResultsNum
            // 
            this.lblResultsNum.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblResultsNum.AutoSize = true;
            this.lblResultsNum.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblResultsNum.Location = new System.Drawing.Point(958, 13);
            this.lblResultsNum.Name = "lblResultsNum";
            this.lblResultsNum.Size = new System.Drawing.Size(14, 15);
            this.lblResultsNum.TabIndex = 53;
            this.lblResultsNum.Text = "0";
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(838, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(111, 15);
            this.label1.TabIndex = 52;
            this.label1.Text = "Results of Number:";
            // 
            // btnExcel
            // 
            this.btnExcel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExcel.FlatAppearance.BorderSize = 0;
            this.btnExcel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExcel.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnExcel.ForeColor = System.Drawing.Color.Black;
            this.btnExcel.Image = global::BrivaRen.Properties.Resources.excel;
            this.btnExcel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnExcel.Location = new System.Drawing.Point(830, 40);
            this.btnExcel.Name = "btnExcel";
            this.btnExcel.Size = new System.Drawing.Size(100, 30);
            this.btnExcel.TabIndex = 50;
            this.btnExcel.Text = "Data Export";
            this.btnExcel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnExcel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnExcel.UseVisualStyleBackColor = true;
            this.btnExcel.Visible = false;
            this.btnExcel.Click += new System.EventHandler(this.btnExcel_Click);
            // 
            // lblRaceCodeTmp
            // 
            this.lblRaceCodeTmp.AutoSize = true;
            this.lblRaceCodeTmp.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRaceCodeTmp.ForeColor = System.Drawing.Color.Blue;
            this.lblRaceCodeTmp.Location = new System.Drawing.Point(105, 45);
            this.lblRaceCodeTmp.Name = "lblRaceCodeTmp";
            this.lblRaceCodeTmp.Size = new System.Drawing.Size(72, 17);
            this.lblRaceCodeTmp.TabIndex = 49;
            this.lblRaceCodeTmp.Text = "00000000";
            // 
            // lblRaceCode
            // 
            this.lblRaceCode.AutoSize = true;
            this.lblRaceCode.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRaceCode.Location = new System.Drawing.Point(12, 45);
            this.lblRaceCode.Name = "lblRaceCode";
            this.lblRaceCode.Size = new System.Drawing.Size(82, 17);
            this.lblRaceCode.TabIndex = 48;
            this.lblRaceCode.Text = "RaceCode:";
            // 
            // listView1
            // 
            this.listView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHead0,
            this.columnHead1,
            this.columnHead2,
            this.columnHead3,
            this.columnHead4,
            this.columnHead5,
            this.columnHead6,
            this.columnHead7});
            this.listView1.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listView1.FullRowSelect = true;
            this.listView1.GridLines = true;
            this.listView1.HideSelection = false;
            this.listView1.Location = new System.Drawing.Point(16, 75);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(983, 394);
            this.listView1.TabIndex = 47;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // columnHead0
            // 
            this.columnHead0.Text = "Loft";
            this.columnHead0.Width = 80;
            // 
            // columnHead1
            // 
            this.columnHead1.Text = "Feed";
            // 
            // columnHead2
            // 
            this.columnHead2.Text = "PRingNo";
            this.columnHead2.Width = 170;
            // 
            // columnHead3
            // 
            this.columnHead3.Text = "ERingNo";
            this.columnHead3.Width = 100;
            // 
            // columnHead4
            // 
            this.columnHead4.Text = "Sex";
            this.columnHead4.Width = 50;
            // 
            // columnHead5
            // 
            this.columnHead5.Text = "Arrival";
            this.columnHead5.Width = 200;
            // 
            // columnHead6
            // 
            this.columnHead6.Text = "Lo";
            this.columnHead6.Width = 150;
            // 
            // columnHead7
            // 
            this.columnHead7.Text = "La";
            this.columnHead7.Width = 150;
            // 
            // cbxLoft
            // 
            this.cbxLoft.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbxLoft.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbxLoft.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxLoft.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxLoft.FormattingEnabled = true;
            this.cbxLoft.Location = new System.Drawing.Point(295, 43);
            this.cbxLoft.Name = "cbxLoft";
            this.cbxLoft.Size = new System.Drawing.Size(200, 23);
            this.cbxLoft.TabIndex = 46;
            this.cbxLoft.Visible = false;
            this.cbxLoft.SelectedIndexChanged += new System.EventHandler(this.cbxLoft_SelectedIndexChanged);
            // 
            // lblLoft
            // 
            this.lblLoft.AutoSize = true;
            this.lblLoft.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLoft.Location = new System.Drawing.Point(250, 45);
            this.lblLoft.Name = "lblLoft";
            this.lblLoft.Size = new System.Drawing.Size(36, 17);
            this.lblLoft.TabIndex = 45;
            this.lblLoft.Text = "Loft:";
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(12, 12);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(61, 18);
            this.lblTitle.TabIndex = 44;
            this.lblTitle.Text = "Results";
            // 
            // lsbPigeon
            // 
            this.lsbPigeon.FormattingEnabled = true;
            this.lsbPigeon.Location = new System.Drawing.Point(135, 355);
            this.lsbPigeon.Name = "lsbPigeon";
            this.lsbPigeon.Size = new System.Drawing.Size(257, 64);
            this.lsbPigeon.TabIndex = 88;
            this.lsbPigeon.Visible = false;
            // 
            // txtResult
            // 
            this.txtResult.Location = new System.Drawing.Point(625, 325);
            this.txtResult.Multiline = true;
            this.txtResult.Name = "txtResult";
            this.txtResult.Size = new System.Drawing.Size(335, 95);
            this.txtResult.TabIndex = 87;
            this.txtResult.Visible = false;
            // 
            // txtProtocol
            // 
            this.txtProtocol.Location = new System.Drawing.Point(625, 220);
            this.txtProtocol.Multiline = true;
            this.txtProtocol.Name = "txtProtocol";
            this.txtProtocol.Size = new System.Drawing.Size(335, 95);
            this.txtProtocol.TabIndex = 86;
            this.txtProtocol.Visible = false;
            // 
            // btnDownload
            // 
            this.btnDownload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDownload.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDownload.Location = new System.Drawing.Point(705, 37);
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.Size = new System.Drawing.Size(120, 35);
            this.btnDownload.TabIndex = 89;
            this.btnDownload.Text = "Connect Clock";
            this.btnDownload.UseVisualStyleBackColor = true;
            this.btnDownload.Visible = false;
            this.btnDownload.Click += new System.EventHandler(this.btnDownload_Click);
            // 
            // lblFeed
            // 
            this.lblFeed.AutoSize = true;
            this.lblFeed.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFeed.Location = new System.Drawing.Point(535, 45);
            this.lblFeed.Name = "lblFeed";
            this.lblFeed.Size = new System.Drawing.Size(45, 17);
            this.lblFeed.TabIndex = 90;
            this.lblFeed.Text = "Feed:";
            this.lblFeed.Visible = false;
            // 
            // cbxFeed
            // 
            this.cbxFeed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxFeed.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxFeed.FormattingEnabled = true;
            this.cbxFeed.Location = new System.Drawing.Point(585, 43);
            this.cbxFeed.Name = "cbxFeed";
            this.cbxFeed.Size = new System.Drawing.Size(100, 23);
            this.cbxFeed.TabIndex = 91;
            this.cbxFeed.Visible = false;
            this.cbxFeed.SelectedIndexChanged += new System.EventHandler(this.cbxFeed_SelectedIndexChanged);
            // 
            // lblLoftNameTmp
            // 
            this.lblLoftNameTmp.AutoSize = true;
            this.lblLoftNameTmp.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLoftNameTmp.ForeColor = System.Drawing.Color.Blue;
            this.lblLoftNameTmp.Location = new System.Drawing.Point(295, 45);
            this.lblLoftNameTmp.Name = "lblLoftNameTmp";
            this.lblLoftNameTmp.Size = new System.Drawing.Size(40, 17);
            this.lblLoftNameTmp.TabIndex = 92;
            this.lblLoftNameTmp.Text = "0000";
            this.lblLoftNameTmp.Visible = false;
            // 
            // btnPrint
            // 
            this.btnPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPrint.FlatAppearance.BorderSize = 0;
            this.btnPrint.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPrint.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnPrint.ForeColor = System.Drawing.Color.Black;
            this.btnPrint.Image = global::BrivaRen.Properties.Resources.printer;
            this.btnPrint.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnPrint.Location = new System.Drawing.Point(935, 40);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(70, 32);
            this.btnPrint.TabIndex = 93;
            this.btnPrint.Text = "Print";
            this.btnPrint.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnPrint.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Visible = false;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // frmDownloadResultsV9
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1011, 481);
            this.Controls.Add(this.btnPrint);
            this.Controls.Add(this.lblLoftNameTmp);
            this.Controls.Add(this.cbxFeed);
            this.Controls.Add(this.lblFeed);
            this.Controls.Add(this.btnDownload);
            this.Controls.Add(this.lsbPigeon);
            this.Controls.Add(this.txtResult);
            this.Controls.Add(this.txtProtocol);
            this.Controls.Add(this.lblResultsNum);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnExcel);
            this.Controls.Add(this.lblRaceCodeTmp);
            this.Controls.Add(this.lblRaceCode);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.cbxLoft);
            this.Controls.Add(this.lblLoft);
            this.Controls.Add(this.lblTitle);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDownloadResultsV9";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frmDownloadResultsV9";
            this.Load += new System.EventHandler(this.frmDownloadResultsV9_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label lblResultsNum;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnExcel;
        private System.Windows.Forms.Label lblRaceCodeTmp;
        private System.Windows.Forms.Label lblRaceCode;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader columnHead0;
        private System.Windows.Forms.ColumnHeader columnHead1;
        private System.Windows.Forms.ColumnHeader columnHead2;
        private System.Windows.Forms.ColumnHeader columnHead3;
        private System.Windows.Forms.ColumnHeader columnHead4;
        private System.Windows.Forms.ColumnHeader columnHead5;
        private System.Windows.Forms.ColumnHeader columnHead6;
        private System.Windows.Forms.ColumnHeader columnHead7;
        private System.Windows.Forms.ComboBox cbxLoft;
        private System.Windows.Forms.Label lblLoft;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.ListBox lsbPigeon;
        private System.Windows.Forms.TextBox txtResult;
        private System.Windows.Forms.TextBox txtProtocol;
        private System.Windows.Forms.Button btnDownload;
        private System.Windows.Forms.Label lblFeed;
        private System.Windows.Forms.ComboBox cbxFeed;
        private System.Windows.Forms.Label lblLoftNameTmp;
        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.Timer timer1;
    }
}
