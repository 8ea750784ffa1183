namespace BrivaRen.Race
{
    partial class frmOLRMarked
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmOLRMarked));
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.cbxLoft = new System.Windows.Forms.ComboBox();
            this.lblLoft = new System.Windows.Forms.Label();
            this.lblLoftCountTmp = new System.Windows.Forms.Label();
            this.lblLoftCount = new System.Windows.Forms.Label();
            this.lblMarkedCountTmp = new System.Windows.Forms.Label();
            this.lblMarkedCount = new System.Windows.Forms.Label();
            this.lblShowPRingNo = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblLiberDateTmp = new System.Windows.Forms.Label();
            this.lblLiberDate = new System.Windows.Forms.Label();
            this.lblLiberCodeTmp = new System.Windows.Forms.Label();
            this.lblLiberCode = new System.Windows.Forms.Label();
            this.lblRaceCodeTmp = new System.Windows.Forms.Label();
            this.lblRaceCode = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeadLoft = new System.Windows.Forms.ColumnHeader();
            this.columnHeadLoftName = new System.Windows.Forms.ColumnHeader();
            this.columnHeadLiftRingNumber = new System.Windows.Forms.ColumnHeader();
            this.columnHeadColor = new System.Windows.Forms.ColumnHeader();
            this.columnHeadSex = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.btnExcel = new System.Windows.Forms.Button();
            this.cbxoldRaceNo = new System.Windows.Forms.ComboBox();
            this.lbloldRaceNo = new System.Windows.Forms.Label();
            this.btnDownload = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblSex = new System.Windows.Forms.Label();
            this.lblFeed = new System.Windows.Forms.Label();
            this.lblFeedTmp = new System.Windows.Forms.Label();
            this.lblSexTmp = new System.Windows.Forms.Label();
            this.lblPRingNo = new System.Windows.Forms.Label();
            this.lblTitle1 = new System.Windows.Forms.Label();
            this.btnPrint = new System.Windows.Forms.Button();
            this.lblClubName = new System.Windows.Forms.Label();
            this.lblClubNo = new System.Windows.Forms.Label();
            this.lblCountry = new System.Windows.Forms.Label();
            this.lblCommission = new System.Windows.Forms.Label();
            this.lblCompetitor = new System.Windows.Forms.Label();
            this.lblSignature = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // cbxLoft
            // 
            this.cbxLoft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxLoft.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbxLoft.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbxLoft.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxLoft.FormattingEnabled = true;
            this.cbxLoft.Location = new System.Drawing.Point(400, 13);
            this.cbxLoft.Name = "cbxLoft";
            this.cbxLoft.Size = new System.Drawing.Size(225, 23);
            this.cbxLoft.TabIndex = 48;
            this.cbxLoft.SelectedIndexChanged += new System.EventHandler(this.cbxLoft_SelectedIndexChanged);
            // 
            // lblLoft
            // 
            this.lblLoft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLoft.AutoSize = true;
            this.lblLoft.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLoft.Location = new System.Drawing.Point(350, 15);
            this.lblLoft.Name = "lblLoft";
            this.lblLoft.Size = new System.Drawing.Size(36, 17);
            this.lblLoft.TabIndex = 47;
            this.lblLoft.Text = "Loft:";
            // 
            // lblLoftCountTmp
            // 
            this.lblLoftCountTmp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLoftCountTmp.AutoSize = true;
            this.lblLoftCountTmp.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLoftCountTmp.Location = new System.Drawing.Point(1030, 515);
            this.lblLoftCountTmp.Name = "lblLoftCountTmp";
            this.lblLoftCountTmp.Size = new System.Drawing.Size(53, 18);
            this.lblLoftCountTmp.TabIndex = 46;
            this.lblLoftCountTmp.Text = "00000";
            // 
            // lblLoftCount
            // 
            this.lblLoftCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLoftCount.AutoSize = true;
            this.lblLoftCount.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLoftCount.Location = new System.Drawing.Point(910, 515);
            this.lblLoftCount.Name = "lblLoftCount";
            this.lblLoftCount.Size = new System.Drawing.Size(83, 18);
            this.lblLoftCount.TabIndex = 45;
            this.lblLoftCount.Text = "Loft Count:";
            // 
            // lblMarkedCountTmp
            // 
            this.lblMarkedCountTmp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMarkedCountTmp.AutoSize = true;
            this.lblMarkedCountTmp.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMarkedCountTmp.Location = new System.Drawing.Point(800, 515);
            this.lblMarkedCountTmp.Name = "lblMarkedCountTmp";
            this.lblMarkedCountTmp.Size = new System.Drawing.Size(53, 18);
            this.lblMarkedCountTmp.TabIndex = 44;
            this.lblMarkedCountTmp.Text = "00000";
            // 
            // lblMarkedCount
            // 
            this.lblMarkedCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMarkedCount.AutoSize = true;
            this.lblMarkedCount.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMarkedCount.Location = new System.Drawing.Point(665, 515);
            this.lblMarkedCount.Name = "lblMarkedCount";
            this.lblMarkedCount.Size = new System.Drawing.Size(110, 18);
            this.lblMarkedCount.TabIndex = 43;
            this.lblMarkedCount.Text = "Marked Count:";
            // 
            // lblShowPRingNo
            // 
            this.lblShowPRingNo.AutoSize = true;
            this.lblShowPRingNo.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblShowPRingNo.ForeColor = System.Drawing.Color.Blue;
            this.lblShowPRingNo.Location = new System.Drawing.Point(125, 505);
            this.lblShowPRingNo.Name = "lblShowPRingNo";
            this.lblShowPRingNo.Size = new System.Drawing.Size(20, 27);
            this.lblShowPRingNo.TabIndex = 42;
            this.lblShowPRingNo.Text = "-";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::BrivaRen.Properties.Resources.signal;
            this.pictureBox1.Location = new System.Drawing.Point(12, 495);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(100, 50);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 41;
            this.pictureBox1.TabStop = false;
            // 
            // lblLiberDateTmp
            // 
            this.lblLiberDateTmp.AutoSize = true;
            this.lblLiberDateTmp.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLiberDateTmp.ForeColor = System.Drawing.Color.Blue;
            this.lblLiberDateTmp.Location = new System.Drawing.Point(590, 45);
            this.lblLiberDateTmp.Name = "lblLiberDateTmp";
            this.lblLiberDateTmp.Size = new System.Drawing.Size(88, 18);
            this.lblLiberDateTmp.TabIndex = 40;
            this.lblLiberDateTmp.Text = "0000/00/00";
            // 
            // lblLiberDate
            // 
            this.lblLiberDate.AutoSize = true;
            this.lblLiberDate.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLiberDate.Location = new System.Drawing.Point(475, 45);
            this.lblLiberDate.Name = "lblLiberDate";
            this.lblLiberDate.Size = new System.Drawing.Size(82, 18);
            this.lblLiberDate.TabIndex = 39;
            this.lblLiberDate.Text = "LiberDate:";
            // 
            // lblLiberCodeTmp
            // 
            this.lblLiberCodeTmp.AutoSize = true;
            this.lblLiberCodeTmp.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLiberCodeTmp.ForeColor = System.Drawing.Color.Blue;
            this.lblLiberCodeTmp.Location = new System.Drawing.Point(355, 45);
            this.lblLiberCodeTmp.Name = "lblLiberCodeTmp";
            this.lblLiberCodeTmp.Size = new System.Drawing.Size(80, 18);
            this.lblLiberCodeTmp.TabIndex = 38;
            this.lblLiberCodeTmp.Text = "00000000";
            // 
            // lblLiberCode
            // 
            this.lblLiberCode.AutoSize = true;
            this.lblLiberCode.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLiberCode.Location = new System.Drawing.Point(245, 45);
            this.lblLiberCode.Name = "lblLiberCode";
            this.lblLiberCode.Size = new System.Drawing.Size(87, 18);
            this.lblLiberCode.TabIndex = 37;
            this.lblLiberCode.Text = "LiberCode:";
            // 
            // lblRaceCodeTmp
            // 
            this.lblRaceCodeTmp.AutoSize = true;
            this.lblRaceCodeTmp.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRaceCodeTmp.ForeColor = System.Drawing.Color.Blue;
            this.lblRaceCodeTmp.Location = new System.Drawing.Point(125, 45);
            this.lblRaceCodeTmp.Name = "lblRaceCodeTmp";
            this.lblRaceCodeTmp.Size = new System.Drawing.Size(80, 18);
            this.lblRaceCodeTmp.TabIndex = 36;
            this.lblRaceCodeTmp.Text = "00000000";
            // 
            // lblRaceCode
            // 
            this.lblRaceCode.AutoSize = true;
            this.lblRaceCode.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRaceCode.Location = new System.Drawing.Point(12, 45);
            this.lblRaceCode.Name = "lblRaceCode";
            this.lblRaceCode.Size = new System.Drawing.Size(88, 18);
            this.lblRaceCode.TabIndex = 35;
            this.lblRaceCode.Text = "RaceCode:";
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(12, 12);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(97, 18);
            this.lblTitle.TabIndex = 34;
            this.lblTitle.Text = "OLR Marked";
            // 
            // listView1
            // 
            this.listView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeadLoft,
            this.columnHeadLoftName,
            this.columnHeadLiftRingNumber,
            this.columnHeadColor,
            this.columnHeadSex,
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.listView1.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listView1.FullRowSelect = true;
            this.listView1.GridLines = true;
            this.listView1.HideSelection = false;
            this.listView1.Location = new System.Drawing.Point(16, 80);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(1090, 405);
            this.listView1.TabIndex = 33;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            // 
            // columnHeadLoft
            // 
            this.columnHeadLoft.Text = "Loft";
            this.columnHeadLoft.Width = 115;
            // 
            // columnHeadLoftName
            // 
            this.columnHeadLoftName.Text = "LoftName";
            this.columnHeadLoftName.Width = 0;
            // 
            // columnHeadLiftRingNumber
            // 
            this.columnHeadLiftRingNumber.Text = "Lift Ring Number";
            this.columnHeadLiftRingNumber.Width = 208;
            // 
            // columnHeadColor
            // 
            this.columnHeadColor.Text = "Color";
            this.columnHeadColor.Width = 121;
            // 
            // columnHeadSex
            // 
            this.columnHeadSex.Text = "Sex of bird";
            this.columnHeadSex.Width = 137;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "LiberCode";
            this.columnHeader1.Width = 118;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "LiberDate";
            this.columnHeader2.Width = 168;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Marked Time";
            this.columnHeader3.Width = 300;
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
            this.btnExcel.Location = new System.Drawing.Point(925, 40);
            this.btnExcel.Name = "btnExcel";
            this.btnExcel.Size = new System.Drawing.Size(145, 30);
            this.btnExcel.TabIndex = 49;
            this.btnExcel.Text = "Data Export";
            this.btnExcel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnExcel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnExcel.UseVisualStyleBackColor = true;
            this.btnExcel.Click += new System.EventHandler(this.btnExcel_Click);
            // 
            // cbxoldRaceNo
            // 
            this.cbxoldRaceNo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxoldRaceNo.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxoldRaceNo.FormattingEnabled = true;
            this.cbxoldRaceNo.Location = new System.Drawing.Point(810, 43);
            this.cbxoldRaceNo.Name = "cbxoldRaceNo";
            this.cbxoldRaceNo.Size = new System.Drawing.Size(100, 23);
            this.cbxoldRaceNo.TabIndex = 50;
            this.cbxoldRaceNo.Visible = false;
            this.cbxoldRaceNo.SelectedIndexChanged += new System.EventHandler(this.cbxoldRaceNo_SelectedIndexChanged);
            // 
            // lbloldRaceNo
            // 
            this.lbloldRaceNo.AutoSize = true;
            this.lbloldRaceNo.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbloldRaceNo.Location = new System.Drawing.Point(715, 45);
            this.lbloldRaceNo.Name = "lbloldRaceNo";
            this.lbloldRaceNo.Size = new System.Drawing.Size(69, 18);
            this.lbloldRaceNo.TabIndex = 51;
            this.lbloldRaceNo.Text = "RaceNo:";
            this.lbloldRaceNo.Visible = false;
            // 
            // btnDownload
            // 
            this.btnDownload.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDownload.Location = new System.Drawing.Point(945, 38);
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.Size = new System.Drawing.Size(120, 35);
            this.btnDownload.TabIndex = 52;
            this.btnDownload.Text = "Download";
            this.btnDownload.UseVisualStyleBackColor = true;
            this.btnDownload.Visible = false;
            this.btnDownload.Click += new System.EventHandler(this.btnDownloadMarkeds_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Gray;
            this.panel1.Controls.Add(this.lblSex);
            this.panel1.Controls.Add(this.lblFeed);
            this.panel1.Controls.Add(this.lblFeedTmp);
            this.panel1.Controls.Add(this.lblSexTmp);
            this.panel1.Controls.Add(this.lblPRingNo);
            this.panel1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panel1.Location = new System.Drawing.Point(111, 80);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(882, 405);
            this.panel1.TabIndex = 53;
            this.panel1.Visible = false;
            // 
            // lblSex
            // 
            this.lblSex.AutoSize = true;
            this.lblSex.Font = new System.Drawing.Font("Arial", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSex.ForeColor = System.Drawing.Color.White;
            this.lblSex.Location = new System.Drawing.Point(115, 165);
            this.lblSex.Name = "lblSex";
            this.lblSex.Size = new System.Drawing.Size(155, 55);
            this.lblSex.TabIndex = 4;
            this.lblSex.Text = "Sex：";
            this.lblSex.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblSex.Visible = false;
            // 
            // lblFeed
            // 
            this.lblFeed.AutoSize = true;
            this.lblFeed.Font = new System.Drawing.Font("Arial", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFeed.ForeColor = System.Drawing.Color.White;
            this.lblFeed.Location = new System.Drawing.Point(115, 265);
            this.lblFeed.Name = "lblFeed";
            this.lblFeed.Size = new System.Drawing.Size(182, 55);
            this.lblFeed.TabIndex = 3;
            this.lblFeed.Text = "Feed：";
            this.lblFeed.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblFeed.Visible = false;
            // 
            // lblFeedTmp
            // 
            this.lblFeedTmp.AutoSize = true;
            this.lblFeedTmp.Font = new System.Drawing.Font("Arial", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFeedTmp.ForeColor = System.Drawing.Color.White;
            this.lblFeedTmp.Location = new System.Drawing.Point(305, 265);
            this.lblFeedTmp.Name = "lblFeedTmp";
            this.lblFeedTmp.Size = new System.Drawing.Size(40, 55);
            this.lblFeedTmp.TabIndex = 2;
            this.lblFeedTmp.Text = "-";
            this.lblFeedTmp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblFeedTmp.Visible = false;
            // 
            // lblSexTmp
            // 
            this.lblSexTmp.AutoSize = true;
            this.lblSexTmp.Font = new System.Drawing.Font("Arial", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSexTmp.ForeColor = System.Drawing.Color.White;
            this.lblSexTmp.Location = new System.Drawing.Point(280, 165);
            this.lblSexTmp.Name = "lblSexTmp";
            this.lblSexTmp.Size = new System.Drawing.Size(40, 55);
            this.lblSexTmp.TabIndex = 1;
            this.lblSexTmp.Text = "-";
            this.lblSexTmp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblSexTmp.Visible = false;
            // 
            // lblPRingNo
            // 
            this.lblPRingNo.AutoSize = true;
            this.lblPRingNo.Font = new System.Drawing.Font("Arial", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPRingNo.ForeColor = System.Drawing.Color.White;
            this.lblPRingNo.Location = new System.Drawing.Point(115, 65);
            this.lblPRingNo.Name = "lblPRingNo";
            this.lblPRingNo.Size = new System.Drawing.Size(40, 55);
            this.lblPRingNo.TabIndex = 0;
            this.lblPRingNo.Text = "-";
            this.lblPRingNo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblPRingNo.Visible = false;
            // 
            // lblTitle1
            // 
            this.lblTitle1.AutoSize = true;
            this.lblTitle1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle1.Location = new System.Drawing.Point(108, 12);
            this.lblTitle1.Name = "lblTitle1";
            this.lblTitle1.Size = new System.Drawing.Size(167, 18);
            this.lblTitle1.TabIndex = 54;
            this.lblTitle1.Text = "OLR DownloadMarked";
            this.lblTitle1.Visible = false;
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
            this.btnPrint.Location = new System.Drawing.Point(1030, 40);
            this.btnPrint.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(70, 32);
            this.btnPrint.TabIndex = 95;
            this.btnPrint.Text = "Print";
            this.btnPrint.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnPrint.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Visible = false;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // lblClubName
            // 
            this.lblClubName.AutoSize = true;
            this.lblClubName.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblClubName.Location = new System.Drawing.Point(714, 12);
            this.lblClubName.Name = "lblClubName";
            this.lblClubName.Size = new System.Drawing.Size(81, 17);
            this.lblClubName.TabIndex = 101;
            this.lblClubName.Text = "Club Name";
            this.lblClubName.Visible = false;
            // 
            // lblClubNo
            // 
            this.lblClubNo.AutoSize = true;
            this.lblClubNo.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblClubNo.Location = new System.Drawing.Point(652, 12);
            this.lblClubNo.Name = "lblClubNo";
            this.lblClubNo.Size = new System.Drawing.Size(60, 17);
            this.lblClubNo.TabIndex = 100;
            this.lblClubNo.Text = "Club No";
            this.lblClubNo.Visible = false;
            // 
            // lblCountry
            // 
            this.lblCountry.AutoSize = true;
            this.lblCountry.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCountry.Location = new System.Drawing.Point(795, 12);
            this.lblCountry.Name = "lblCountry";
            this.lblCountry.Size = new System.Drawing.Size(59, 17);
            this.lblCountry.TabIndex = 102;
            this.lblCountry.Text = "Country";
            this.lblCountry.Visible = false;
            // 
            // lblCommission
            // 
            this.lblCommission.AutoSize = true;
            this.lblCommission.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCommission.Location = new System.Drawing.Point(1000, 535);
            this.lblCommission.Name = "lblCommission";
            this.lblCommission.Size = new System.Drawing.Size(91, 17);
            this.lblCommission.TabIndex = 110;
            this.lblCommission.Text = "Commission";
            this.lblCommission.Visible = false;
            // 
            // lblCompetitor
            // 
            this.lblCompetitor.AutoSize = true;
            this.lblCompetitor.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCompetitor.Location = new System.Drawing.Point(615, 535);
            this.lblCompetitor.Name = "lblCompetitor";
            this.lblCompetitor.Size = new System.Drawing.Size(80, 17);
            this.lblCompetitor.TabIndex = 109;
            this.lblCompetitor.Text = "Competitor";
            this.lblCompetitor.Visible = false;
            // 
            // lblSignature
            // 
            this.lblSignature.AutoSize = true;
            this.lblSignature.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSignature.Location = new System.Drawing.Point(175, 535);
            this.lblSignature.Name = "lblSignature";
            this.lblSignature.Size = new System.Drawing.Size(70, 17);
            this.lblSignature.TabIndex = 108;
            this.lblSignature.Text = "Signature";
            this.lblSignature.Visible = false;
            // 
            // frmOLRMarked
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1114, 561);
            this.Controls.Add(this.lblCommission);
            this.Controls.Add(this.lblCompetitor);
            this.Controls.Add(this.lblSignature);
            this.Controls.Add(this.lblCountry);
            this.Controls.Add(this.lblClubName);
            this.Controls.Add(this.lblClubNo);
            this.Controls.Add(this.btnPrint);
            this.Controls.Add(this.lblTitle1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnDownload);
            this.Controls.Add(this.lbloldRaceNo);
            this.Controls.Add(this.cbxoldRaceNo);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.btnExcel);
            this.Controls.Add(this.cbxLoft);
            this.Controls.Add(this.lblLoft);
            this.Controls.Add(this.lblLoftCountTmp);
            this.Controls.Add(this.lblLoftCount);
            this.Controls.Add(this.lblMarkedCountTmp);
            this.Controls.Add(this.lblMarkedCount);
            this.Controls.Add(this.lblShowPRingNo);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.lblLiberDateTmp);
            this.Controls.Add(this.lblLiberDate);
            this.Controls.Add(this.lblLiberCodeTmp);
            this.Controls.Add(this.lblLiberCode);
            this.Controls.Add(this.lblRaceCodeTmp);
            this.Controls.Add(this.lblRaceCode);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmOLRMarked";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frmOLRMarked";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmOLRMarked_FormClosing);
            this.Load += new System.EventHandler(this.frmOLRMarked_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ComboBox cbxLoft;
        private System.Windows.Forms.Label lblLoft;
        private System.Windows.Forms.Label lblLoftCountTmp;
        private System.Windows.Forms.Label lblLoftCount;
        private System.Windows.Forms.Label lblMarkedCountTmp;
        private System.Windows.Forms.Label lblMarkedCount;
        private System.Windows.Forms.Label lblShowPRingNo;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lblLiberDateTmp;
        private System.Windows.Forms.Label lblLiberDate;
        private System.Windows.Forms.Label lblLiberCodeTmp;
        private System.Windows.Forms.Label lblLiberCode;
        private System.Windows.Forms.Label lblRaceCodeTmp;
        private System.Windows.Forms.Label lblRaceCode;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader columnHeadLoft;
        private System.Windows.Forms.ColumnHeader columnHeadLiftRingNumber;
        private System.Windows.Forms.ColumnHeader columnHeadColor;
        private System.Windows.Forms.ColumnHeader columnHeadSex;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.Button btnExcel;
        private System.Windows.Forms.ComboBox cbxoldRaceNo;
        private System.Windows.Forms.Label lbloldRaceNo;
        private System.Windows.Forms.Button btnDownload;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblSexTmp;
        private System.Windows.Forms.Label lblPRingNo;
        private System.Windows.Forms.Label lblFeedTmp;
        private System.Windows.Forms.Label lblSex;
        private System.Windows.Forms.Label lblFeed;
        private System.Windows.Forms.ColumnHeader columnHeadLoftName;
        private System.Windows.Forms.Label lblTitle1;
        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.Label lblClubName;
        private System.Windows.Forms.Label lblClubNo;
        private System.Windows.Forms.Label lblCountry;
        private System.Windows.Forms.Label lblCommission;
        private System.Windows.Forms.Label lblCompetitor;
        private System.Windows.Forms.Label lblSignature;
    }
}
