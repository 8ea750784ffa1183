namespace BrivaRen.Race
{
    partial class frmDownloadResults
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
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDownloadResults));
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblRaceCodeTmp = new System.Windows.Forms.Label();
            this.lblRaceCode = new System.Windows.Forms.Label();
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHead0 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHead1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHead2 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHead3 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHead4 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHead5 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.cbxLoft = new System.Windows.Forms.ComboBox();
            this.lblLoft = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.btnExcel = new System.Windows.Forms.Button();
            this.lblResultsNum = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.TSSL_Count = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.progressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.cbxFeed = new System.Windows.Forms.ComboBox();
            this.lblFeed = new System.Windows.Forms.Label();
            this.btnPrint = new System.Windows.Forms.Button();
            this.lblCommission = new System.Windows.Forms.Label();
            this.lblCompetitor = new System.Windows.Forms.Label();
            this.lblSignature = new System.Windows.Forms.Label();
            this.lblSecret = new System.Windows.Forms.Label();
            this.lblNom = new System.Windows.Forms.Label();
            this.lblSex = new System.Windows.Forms.Label();
            this.lblLiberTime = new System.Windows.Forms.Label();
            this.lblLiberSite = new System.Windows.Forms.Label();
            this.lblClubNo = new System.Windows.Forms.Label();
            this.lblClubName = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(12, 12);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(51, 18);
            this.lblTitle.TabIndex = 3;
            this.lblTitle.Text = "Result";
            // 
            // lblRaceCodeTmp
            // 
            this.lblRaceCodeTmp.AutoSize = true;
            this.lblRaceCodeTmp.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRaceCodeTmp.ForeColor = System.Drawing.Color.Blue;
            this.lblRaceCodeTmp.Location = new System.Drawing.Point(125, 45);
            this.lblRaceCodeTmp.Name = "lblRaceCodeTmp";
            this.lblRaceCodeTmp.Size = new System.Drawing.Size(72, 17);
            this.lblRaceCodeTmp.TabIndex = 32;
            this.lblRaceCodeTmp.Text = "00000000";
            // 
            // lblRaceCode
            // 
            this.lblRaceCode.AutoSize = true;
            this.lblRaceCode.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRaceCode.Location = new System.Drawing.Point(12, 45);
            this.lblRaceCode.Name = "lblRaceCode";
            this.lblRaceCode.Size = new System.Drawing.Size(82, 17);
            this.lblRaceCode.TabIndex = 31;
            this.lblRaceCode.Text = "RaceCode:";
            // 
            // listView1
            // 
            this.listView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHead0,
            this.columnHead1,
            this.columnHead2,
            this.columnHead3,
            this.columnHead4,
            this.columnHead5});
            this.listView1.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listView1.FullRowSelect = true;
            this.listView1.GridLines = true;
            this.listView1.HideSelection = false;
            this.listView1.Location = new System.Drawing.Point(16, 80);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(956, 445);
            this.listView1.TabIndex = 30;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listView1_ColumnClick);
            // 
            // columnHead0
            // 
            this.columnHead0.Text = "Loft";
            this.columnHead0.Width = 115;
            // 
            // columnHead1
            // 
            this.columnHead1.Text = "PRingNo";
            this.columnHead1.Width = 179;
            // 
            // columnHead2
            // 
            this.columnHead2.Text = "ERingNo";
            this.columnHead2.Width = 164;
            // 
            // columnHead3
            // 
            this.columnHead3.Text = "Arrival";
            this.columnHead3.Width = 193;
            // 
            // columnHead4
            // 
            this.columnHead4.Text = "Lo";
            this.columnHead4.Width = 138;
            // 
            // columnHead5
            // 
            this.columnHead5.Text = "La";
            this.columnHead5.Width = 130;
            // 
            // cbxLoft
            // 
            this.cbxLoft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxLoft.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbxLoft.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbxLoft.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxLoft.FormattingEnabled = true;
            this.cbxLoft.Location = new System.Drawing.Point(360, 43);
            this.cbxLoft.Name = "cbxLoft";
            this.cbxLoft.Size = new System.Drawing.Size(225, 23);
            this.cbxLoft.TabIndex = 29;
            this.cbxLoft.SelectedIndexChanged += new System.EventHandler(this.cbxLoft_SelectedIndexChanged);
            // 
            // lblLoft
            // 
            this.lblLoft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLoft.AutoSize = true;
            this.lblLoft.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLoft.Location = new System.Drawing.Point(300, 45);
            this.lblLoft.Name = "lblLoft";
            this.lblLoft.Size = new System.Drawing.Size(36, 17);
            this.lblLoft.TabIndex = 28;
            this.lblLoft.Text = "Loft:";
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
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
            this.btnExcel.Location = new System.Drawing.Point(805, 40);
            this.btnExcel.Name = "btnExcel";
            this.btnExcel.Size = new System.Drawing.Size(125, 30);
            this.btnExcel.TabIndex = 33;
            this.btnExcel.Text = "Data Export";
            this.btnExcel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnExcel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnExcel.UseVisualStyleBackColor = true;
            this.btnExcel.Click += new System.EventHandler(this.btnExcel_Click);
            // 
            // lblResultsNum
            // 
            this.lblResultsNum.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblResultsNum.AutoSize = true;
            this.lblResultsNum.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblResultsNum.Location = new System.Drawing.Point(937, 13);
            this.lblResultsNum.Name = "lblResultsNum";
            this.lblResultsNum.Size = new System.Drawing.Size(14, 15);
            this.lblResultsNum.TabIndex = 45;
            this.lblResultsNum.Text = "0";
            this.lblResultsNum.Visible = false;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(800, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(114, 15);
            this.label1.TabIndex = 44;
            this.label1.Text = "Results of Number:";
            this.label1.Visible = false;
            // 
            // statusStrip1
            // 
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.TSSL_Count,
            this.toolStripStatusLabel2,
            this.progressBar1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 538);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(984, 23);
            this.statusStrip1.TabIndex = 46;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(48, 18);
            this.toolStripStatusLabel1.Text = "Record";
            // 
            // TSSL_Count
            // 
            this.TSSL_Count.Name = "TSSL_Count";
            this.TSSL_Count.Size = new System.Drawing.Size(14, 18);
            this.TSSL_Count.Text = "0";
            // 
            // toolStripStatusLabel2
            // 
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            this.toolStripStatusLabel2.Size = new System.Drawing.Size(805, 18);
            this.toolStripStatusLabel2.Spring = true;
            // 
            // progressBar1
            // 
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(100, 17);
            // 
            // cbxFeed
            // 
            this.cbxFeed.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbxFeed.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbxFeed.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxFeed.FormattingEnabled = true;
            this.cbxFeed.Location = new System.Drawing.Point(655, 43);
            this.cbxFeed.Name = "cbxFeed";
            this.cbxFeed.Size = new System.Drawing.Size(100, 23);
            this.cbxFeed.TabIndex = 97;
            this.cbxFeed.Visible = false;
            this.cbxFeed.SelectedIndexChanged += new System.EventHandler(this.cbxFeed_SelectedIndexChanged);
            // 
            // lblFeed
            // 
            this.lblFeed.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblFeed.AutoSize = true;
            this.lblFeed.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFeed.Location = new System.Drawing.Point(605, 45);
            this.lblFeed.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblFeed.Name = "lblFeed";
            this.lblFeed.Size = new System.Drawing.Size(45, 17);
            this.lblFeed.TabIndex = 96;
            this.lblFeed.Text = "Feed:";
            this.lblFeed.Visible = false;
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
            this.btnPrint.Location = new System.Drawing.Point(910, 40);
            this.btnPrint.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(70, 32);
            this.btnPrint.TabIndex = 98;
            this.btnPrint.Text = "Print";
            this.btnPrint.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnPrint.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Visible = false;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // lblCommission
            // 
            this.lblCommission.AutoSize = true;
            this.lblCommission.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCommission.Location = new System.Drawing.Point(849, 521);
            this.lblCommission.Name = "lblCommission";
            this.lblCommission.Size = new System.Drawing.Size(91, 17);
            this.lblCommission.TabIndex = 112;
            this.lblCommission.Text = "Commission";
            this.lblCommission.Visible = false;
            // 
            // lblCompetitor
            // 
            this.lblCompetitor.AutoSize = true;
            this.lblCompetitor.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCompetitor.Location = new System.Drawing.Point(464, 521);
            this.lblCompetitor.Name = "lblCompetitor";
            this.lblCompetitor.Size = new System.Drawing.Size(80, 17);
            this.lblCompetitor.TabIndex = 111;
            this.lblCompetitor.Text = "Competitor";
            this.lblCompetitor.Visible = false;
            // 
            // lblSignature
            // 
            this.lblSignature.AutoSize = true;
            this.lblSignature.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSignature.Location = new System.Drawing.Point(24, 521);
            this.lblSignature.Name = "lblSignature";
            this.lblSignature.Size = new System.Drawing.Size(70, 17);
            this.lblSignature.TabIndex = 110;
            this.lblSignature.Text = "Signature";
            this.lblSignature.Visible = false;
            // 
            // lblSecret
            // 
            this.lblSecret.AutoSize = true;
            this.lblSecret.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSecret.Location = new System.Drawing.Point(470, 15);
            this.lblSecret.Name = "lblSecret";
            this.lblSecret.Size = new System.Drawing.Size(51, 17);
            this.lblSecret.TabIndex = 119;
            this.lblSecret.Text = "Secret";
            this.lblSecret.Visible = false;
            // 
            // lblNom
            // 
            this.lblNom.AutoSize = true;
            this.lblNom.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNom.Location = new System.Drawing.Point(420, 15);
            this.lblNom.Name = "lblNom";
            this.lblNom.Size = new System.Drawing.Size(39, 17);
            this.lblNom.TabIndex = 118;
            this.lblNom.Text = "Nom";
            this.lblNom.Visible = false;
            // 
            // lblSex
            // 
            this.lblSex.AutoSize = true;
            this.lblSex.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSex.Location = new System.Drawing.Point(375, 15);
            this.lblSex.Name = "lblSex";
            this.lblSex.Size = new System.Drawing.Size(33, 17);
            this.lblSex.TabIndex = 117;
            this.lblSex.Text = "Sex";
            this.lblSex.Visible = false;
            // 
            // lblLiberTime
            // 
            this.lblLiberTime.AutoSize = true;
            this.lblLiberTime.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLiberTime.Location = new System.Drawing.Point(232, 15);
            this.lblLiberTime.Name = "lblLiberTime";
            this.lblLiberTime.Size = new System.Drawing.Size(72, 17);
            this.lblLiberTime.TabIndex = 116;
            this.lblLiberTime.Text = "LiberTime";
            this.lblLiberTime.Visible = false;
            // 
            // lblLiberSite
            // 
            this.lblLiberSite.AutoSize = true;
            this.lblLiberSite.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLiberSite.Location = new System.Drawing.Point(305, 15);
            this.lblLiberSite.Name = "lblLiberSite";
            this.lblLiberSite.Size = new System.Drawing.Size(65, 17);
            this.lblLiberSite.TabIndex = 115;
            this.lblLiberSite.Text = "LiberSite";
            this.lblLiberSite.Visible = false;
            // 
            // lblClubNo
            // 
            this.lblClubNo.AutoSize = true;
            this.lblClubNo.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblClubNo.Location = new System.Drawing.Point(170, 15);
            this.lblClubNo.Name = "lblClubNo";
            this.lblClubNo.Size = new System.Drawing.Size(60, 17);
            this.lblClubNo.TabIndex = 114;
            this.lblClubNo.Text = "Club No";
            this.lblClubNo.Visible = false;
            // 
            // lblClubName
            // 
            this.lblClubName.AutoSize = true;
            this.lblClubName.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblClubName.Location = new System.Drawing.Point(85, 15);
            this.lblClubName.Name = "lblClubName";
            this.lblClubName.Size = new System.Drawing.Size(81, 17);
            this.lblClubName.TabIndex = 113;
            this.lblClubName.Text = "Club Name";
            this.lblClubName.Visible = false;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(723, 11);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(57, 19);
            this.button1.TabIndex = 120;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // frmDownloadResults
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(984, 561);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.lblSecret);
            this.Controls.Add(this.lblNom);
            this.Controls.Add(this.lblSex);
            this.Controls.Add(this.lblLiberTime);
            this.Controls.Add(this.lblLiberSite);
            this.Controls.Add(this.lblClubNo);
            this.Controls.Add(this.lblClubName);
            this.Controls.Add(this.lblCommission);
            this.Controls.Add(this.lblCompetitor);
            this.Controls.Add(this.lblSignature);
            this.Controls.Add(this.btnPrint);
            this.Controls.Add(this.cbxFeed);
            this.Controls.Add(this.lblFeed);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.lblResultsNum);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnExcel);
            this.Controls.Add(this.lblRaceCodeTmp);
            this.Controls.Add(this.lblRaceCode);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.cbxLoft);
            this.Controls.Add(this.lblLoft);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDownloadResults";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frmDownloadResults";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmDownloadResults_FormClosing);
            this.Load += new System.EventHandler(this.frmDownloadResults_Load);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblRaceCodeTmp;
        private System.Windows.Forms.Label lblRaceCode;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader columnHead0;
        private System.Windows.Forms.ColumnHeader columnHead1;
        private System.Windows.Forms.ColumnHeader columnHead2;
        private System.Windows.Forms.ColumnHeader columnHead3;
        private System.Windows.Forms.ComboBox cbxLoft;
        private System.Windows.Forms.Label lblLoft;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ColumnHeader columnHead4;
        private System.Windows.Forms.ColumnHeader columnHead5;
        private System.Windows.Forms.Button btnExcel;
        private System.Windows.Forms.Label lblResultsNum;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripStatusLabel TSSL_Count;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
        private System.Windows.Forms.ToolStripProgressBar progressBar1;
        private System.Windows.Forms.ComboBox cbxFeed;
        private System.Windows.Forms.Label lblFeed;
        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.Label lblCommission;
        private System.Windows.Forms.Label lblCompetitor;
        private System.Windows.Forms.Label lblSignature;
        private System.Windows.Forms.Label lblSecret;
        private System.Windows.Forms.Label lblNom;
        private System.Windows.Forms.Label lblSex;
        private System.Windows.Forms.Label lblLiberTime;
        private System.Windows.Forms.Label lblLiberSite;
        private System.Windows.Forms.Label lblClubNo;
        private System.Windows.Forms.Label lblClubName;
        private System.Windows.Forms.Button button1;
    }
}
