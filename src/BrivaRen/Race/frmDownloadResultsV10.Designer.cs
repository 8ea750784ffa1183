namespace BrivaRen.Race
{
    partial class frmDownloadResultsV10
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

        #region Windows Form 設計工具產生的程式碼

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDownloadResultsV10));
            this.btnExcel = new System.Windows.Forms.Button();
            this.lblRaceCodeTmp = new System.Windows.Forms.Label();
            this.lblRaceCode = new System.Windows.Forms.Label();
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHead0 = new System.Windows.Forms.ColumnHeader();
            this.columnHead1 = new System.Windows.Forms.ColumnHeader();
            this.columnHead2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHead3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.cbxLoft = new System.Windows.Forms.ComboBox();
            this.lblLoft = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.label1 = new System.Windows.Forms.Label();
            this.lblResultsNum = new System.Windows.Forms.Label();
            this.cbxFeed = new System.Windows.Forms.ComboBox();
            this.lblFeed = new System.Windows.Forms.Label();
            this.btnPrint = new System.Windows.Forms.Button();
            this.lblLiberSite = new System.Windows.Forms.Label();
            this.lblClubName = new System.Windows.Forms.Label();
            this.lblClubNo = new System.Windows.Forms.Label();
            this.lblEring = new System.Windows.Forms.Label();
            this.lblCommission = new System.Windows.Forms.Label();
            this.lblCompetitor = new System.Windows.Forms.Label();
            this.lblSignature = new System.Windows.Forms.Label();
            this.timer10 = new System.Windows.Forms.Timer(this.components);
            this.lsbPigeon = new System.Windows.Forms.ListBox();
            this.txtResult = new System.Windows.Forms.TextBox();
            this.txtProtocol = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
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
            this.btnExcel.Size = new System.Drawing.Size(125, 30);
            this.btnExcel.TabIndex = 40;
            this.btnExcel.Text = "Data Export";
            this.btnExcel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnExcel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnExcel.UseVisualStyleBackColor = true;
            this.btnExcel.Click += new System.EventHandler(this.btnExcel_Click);
            // 
            // lblRaceCodeTmp
            // 
            this.lblRaceCodeTmp.AutoSize = true;
            this.lblRaceCodeTmp.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRaceCodeTmp.ForeColor = System.Drawing.Color.Blue;
            this.lblRaceCodeTmp.Location = new System.Drawing.Point(125, 45);
            this.lblRaceCodeTmp.Name = "lblRaceCodeTmp";
            this.lblRaceCodeTmp.Size = new System.Drawing.Size(72, 17);
            this.lblRaceCodeTmp.TabIndex = 39;
            this.lblRaceCodeTmp.Text = "00000000";
            // 
            // lblRaceCode
            // 
            this.lblRaceCode.AutoSize = true;
            this.lblRaceCode.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRaceCode.Location = new System.Drawing.Point(12, 45);
            this.lblRaceCode.Name = "lblRaceCode";
            this.lblRaceCode.Size = new System.Drawing.Size(82, 17);
            this.lblRaceCode.TabIndex = 38;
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
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHead3,
            this.columnHeader4});
            this.listView1.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listView1.FullRowSelect = true;
            this.listView1.GridLines = true;
            this.listView1.HideSelection = false;
            this.listView1.Location = new System.Drawing.Point(16, 75);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(983, 374);
            this.listView1.TabIndex = 37;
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
            this.columnHead2.Text = "Sex";
            this.columnHead2.Width = 80;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Color";
            this.columnHeader1.Width = 80;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "LiberCode";
            this.columnHeader2.Width = 150;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "LiberDate";
            this.columnHeader3.Width = 150;
            // 
            // columnHead3
            // 
            this.columnHead3.Text = "Arrival";
            this.columnHead3.Width = 193;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Random";
            // 
            // cbxLoft
            // 
            this.cbxLoft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxLoft.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbxLoft.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbxLoft.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxLoft.FormattingEnabled = true;
            this.cbxLoft.Location = new System.Drawing.Point(400, 43);
            this.cbxLoft.Name = "cbxLoft";
            this.cbxLoft.Size = new System.Drawing.Size(200, 23);
            this.cbxLoft.TabIndex = 36;
            this.cbxLoft.SelectedIndexChanged += new System.EventHandler(this.cbxLoft_SelectedIndexChanged);
            // 
            // lblLoft
            // 
            this.lblLoft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLoft.AutoSize = true;
            this.lblLoft.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLoft.Location = new System.Drawing.Point(330, 45);
            this.lblLoft.Name = "lblLoft";
            this.lblLoft.Size = new System.Drawing.Size(36, 17);
            this.lblLoft.TabIndex = 35;
            this.lblLoft.Text = "Loft:";
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(12, 12);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(61, 18);
            this.lblTitle.TabIndex = 34;
            this.lblTitle.Text = "Results";
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar1.Location = new System.Drawing.Point(125, 200);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(758, 50);
            this.progressBar1.TabIndex = 41;
            this.progressBar1.Visible = false;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(838, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(111, 15);
            this.label1.TabIndex = 42;
            this.label1.Text = "Results of Number:";
            // 
            // lblResultsNum
            // 
            this.lblResultsNum.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblResultsNum.AutoSize = true;
            this.lblResultsNum.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblResultsNum.Location = new System.Drawing.Point(958, 13);
            this.lblResultsNum.Name = "lblResultsNum";
            this.lblResultsNum.Size = new System.Drawing.Size(14, 15);
            this.lblResultsNum.TabIndex = 43;
            this.lblResultsNum.Text = "0";
            // 
            // cbxFeed
            // 
            this.cbxFeed.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbxFeed.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbxFeed.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxFeed.FormattingEnabled = true;
            this.cbxFeed.Location = new System.Drawing.Point(665, 43);
            this.cbxFeed.Name = "cbxFeed";
            this.cbxFeed.Size = new System.Drawing.Size(100, 23);
            this.cbxFeed.TabIndex = 93;
            this.cbxFeed.Visible = false;
            this.cbxFeed.SelectedIndexChanged += new System.EventHandler(this.cbxFeed_SelectedIndexChanged);
            // 
            // lblFeed
            // 
            this.lblFeed.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblFeed.AutoSize = true;
            this.lblFeed.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFeed.Location = new System.Drawing.Point(615, 45);
            this.lblFeed.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblFeed.Name = "lblFeed";
            this.lblFeed.Size = new System.Drawing.Size(45, 17);
            this.lblFeed.TabIndex = 92;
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
            this.btnPrint.Location = new System.Drawing.Point(935, 40);
            this.btnPrint.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(70, 32);
            this.btnPrint.TabIndex = 94;
            this.btnPrint.Text = "Print";
            this.btnPrint.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnPrint.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Visible = false;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // lblLiberSite
            // 
            this.lblLiberSite.AutoSize = true;
            this.lblLiberSite.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLiberSite.Location = new System.Drawing.Point(245, 15);
            this.lblLiberSite.Name = "lblLiberSite";
            this.lblLiberSite.Size = new System.Drawing.Size(65, 17);
            this.lblLiberSite.TabIndex = 104;
            this.lblLiberSite.Text = "LiberSite";
            this.lblLiberSite.Visible = false;
            // 
            // lblClubName
            // 
            this.lblClubName.AutoSize = true;
            this.lblClubName.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblClubName.Location = new System.Drawing.Point(160, 15);
            this.lblClubName.Name = "lblClubName";
            this.lblClubName.Size = new System.Drawing.Size(81, 17);
            this.lblClubName.TabIndex = 103;
            this.lblClubName.Text = "Club Name";
            this.lblClubName.Visible = false;
            // 
            // lblClubNo
            // 
            this.lblClubNo.AutoSize = true;
            this.lblClubNo.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblClubNo.Location = new System.Drawing.Point(100, 15);
            this.lblClubNo.Name = "lblClubNo";
            this.lblClubNo.Size = new System.Drawing.Size(60, 17);
            this.lblClubNo.TabIndex = 102;
            this.lblClubNo.Text = "Club No";
            this.lblClubNo.Visible = false;
            // 
            // lblEring
            // 
            this.lblEring.AutoSize = true;
            this.lblEring.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEring.Location = new System.Drawing.Point(310, 15);
            this.lblEring.Name = "lblEring";
            this.lblEring.Size = new System.Drawing.Size(47, 17);
            this.lblEring.TabIndex = 101;
            this.lblEring.Text = "E-ring";
            this.lblEring.Visible = false;
            // 
            // lblCommission
            // 
            this.lblCommission.AutoSize = true;
            this.lblCommission.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCommission.Location = new System.Drawing.Point(838, 455);
            this.lblCommission.Name = "lblCommission";
            this.lblCommission.Size = new System.Drawing.Size(91, 17);
            this.lblCommission.TabIndex = 107;
            this.lblCommission.Text = "Commission";
            this.lblCommission.Visible = false;
            // 
            // lblCompetitor
            // 
            this.lblCompetitor.AutoSize = true;
            this.lblCompetitor.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCompetitor.Location = new System.Drawing.Point(453, 455);
            this.lblCompetitor.Name = "lblCompetitor";
            this.lblCompetitor.Size = new System.Drawing.Size(80, 17);
            this.lblCompetitor.TabIndex = 106;
            this.lblCompetitor.Text = "Competitor";
            this.lblCompetitor.Visible = false;
            // 
            // lblSignature
            // 
            this.lblSignature.AutoSize = true;
            this.lblSignature.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSignature.Location = new System.Drawing.Point(13, 455);
            this.lblSignature.Name = "lblSignature";
            this.lblSignature.Size = new System.Drawing.Size(70, 17);
            this.lblSignature.TabIndex = 105;
            this.lblSignature.Text = "Signature";
            this.lblSignature.Visible = false;
            // 
            // timer10
            // 
            this.timer10.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // lsbPigeon
            // 
            this.lsbPigeon.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lsbPigeon.FormattingEnabled = true;
            this.lsbPigeon.HorizontalExtent = 1200;
            this.lsbPigeon.HorizontalScrollbar = true;
            this.lsbPigeon.ItemHeight = 15;
            this.lsbPigeon.Location = new System.Drawing.Point(135, 355);
            this.lsbPigeon.Margin = new System.Windows.Forms.Padding(2);
            this.lsbPigeon.Name = "lsbPigeon";
            this.lsbPigeon.ScrollAlwaysVisible = true;
            this.lsbPigeon.Size = new System.Drawing.Size(257, 64);
            this.lsbPigeon.TabIndex = 111;
            this.lsbPigeon.UseWaitCursor = true;
            this.lsbPigeon.Visible = false;
            // 
            // txtResult
            // 
            this.txtResult.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtResult.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtResult.Location = new System.Drawing.Point(625, 325);
            this.txtResult.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.txtResult.Multiline = true;
            this.txtResult.Name = "txtResult";
            this.txtResult.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtResult.Size = new System.Drawing.Size(335, 95);
            this.txtResult.TabIndex = 110;
            this.txtResult.Visible = false;
            // 
            // txtProtocol
            // 
            this.txtProtocol.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtProtocol.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtProtocol.Location = new System.Drawing.Point(625, 220);
            this.txtProtocol.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.txtProtocol.Multiline = true;
            this.txtProtocol.Name = "txtProtocol";
            this.txtProtocol.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtProtocol.Size = new System.Drawing.Size(335, 95);
            this.txtProtocol.TabIndex = 109;
            this.txtProtocol.Visible = false;
            // 
            // frmDownloadResultsV10
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1011, 481);
            this.Controls.Add(this.lsbPigeon);
            this.Controls.Add(this.txtResult);
            this.Controls.Add(this.txtProtocol);
            this.Controls.Add(this.lblCommission);
            this.Controls.Add(this.lblCompetitor);
            this.Controls.Add(this.lblSignature);
            this.Controls.Add(this.lblLiberSite);
            this.Controls.Add(this.lblClubName);
            this.Controls.Add(this.lblClubNo);
            this.Controls.Add(this.lblEring);
            this.Controls.Add(this.btnPrint);
            this.Controls.Add(this.cbxFeed);
            this.Controls.Add(this.lblFeed);
            this.Controls.Add(this.lblResultsNum);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.progressBar1);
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
            this.Name = "frmDownloadResultsV10";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frmDownloadResultsV10";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmDownloadResultsV10_FormClosing);
            this.Load += new System.EventHandler(this.frmDownloadResultsV10_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnExcel;
        private System.Windows.Forms.Label lblRaceCodeTmp;
        private System.Windows.Forms.Label lblRaceCode;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader columnHead0;
        private System.Windows.Forms.ColumnHeader columnHead1;
        private System.Windows.Forms.ColumnHeader columnHead2;
        private System.Windows.Forms.ColumnHeader columnHead3;
        private System.Windows.Forms.ComboBox cbxLoft;
        private System.Windows.Forms.Label lblLoft;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblResultsNum;
        private System.Windows.Forms.ComboBox cbxFeed;
        private System.Windows.Forms.Label lblFeed;
        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.Label lblLiberSite;
        private System.Windows.Forms.Label lblClubName;
        private System.Windows.Forms.Label lblClubNo;
        private System.Windows.Forms.Label lblEring;
        private System.Windows.Forms.Label lblCommission;
        private System.Windows.Forms.Label lblCompetitor;
        private System.Windows.Forms.Label lblSignature;
        private System.Windows.Forms.Timer timer10;
        private System.Windows.Forms.ListBox lsbPigeon;
        private System.Windows.Forms.TextBox txtResult;
        private System.Windows.Forms.TextBox txtProtocol;
    }
}
