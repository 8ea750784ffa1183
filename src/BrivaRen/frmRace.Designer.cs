namespace BrivaRen
{
    partial class frmRace
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmRace));
            this.lblTitle = new System.Windows.Forms.Label();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnDel = new System.Windows.Forms.Button();
            this.btnExcel = new System.Windows.Forms.Button();
            this.btnWinSpeed = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeadClubNo = new System.Windows.Forms.ColumnHeader();
            this.columnHeadRaceName = new System.Windows.Forms.ColumnHeader();
            this.columnHeadLiberCode = new System.Windows.Forms.ColumnHeader();
            this.columnHeadLiberSite = new System.Windows.Forms.ColumnHeader();
            this.columnHeadLiberDate = new System.Windows.Forms.ColumnHeader();
            this.columnHeadLiberTime = new System.Windows.Forms.ColumnHeader();
            this.columnHeadSeason = new System.Windows.Forms.ColumnHeader();
            this.columnHeadRaceCode = new System.Windows.Forms.ColumnHeader();
            this.btnUploadRace = new System.Windows.Forms.Button();
            this.btnDownloadRace = new System.Windows.Forms.Button();
            this.btnDownloadMarked = new System.Windows.Forms.Button();
            this.btnDownloadResult = new System.Windows.Forms.Button();
            this.btnOLRMarked = new System.Windows.Forms.Button();
            this.btnDesign = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.lsbRaceList = new System.Windows.Forms.ListBox();
            this.lsbPigeon = new System.Windows.Forms.ListBox();
            this.txtProtocol = new System.Windows.Forms.TextBox();
            this.txtResult = new System.Windows.Forms.TextBox();
            this.timer9 = new System.Windows.Forms.Timer(this.components);
            this.timer10 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(12, 9);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(46, 18);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Race";
            // 
            // btnAdd
            // 
            this.btnAdd.FlatAppearance.BorderSize = 0;
            this.btnAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAdd.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAdd.ForeColor = System.Drawing.Color.Black;
            this.btnAdd.Image = Properties.Resources.add;
            this.btnAdd.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAdd.Location = new System.Drawing.Point(16, 52);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(100, 38);
            this.btnAdd.TabIndex = 1;
            this.btnAdd.Text = "Add";
            this.btnAdd.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAdd.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.FlatAppearance.BorderSize = 0;
            this.btnEdit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnEdit.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnEdit.ForeColor = System.Drawing.Color.Black;
            this.btnEdit.Image = Properties.Resources.edit;
            this.btnEdit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnEdit.Location = new System.Drawing.Point(121, 52);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(100, 38);
            this.btnEdit.TabIndex = 2;
            this.btnEdit.Text = "Edit";
            this.btnEdit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnEdit.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnDel
            // 
            this.btnDel.FlatAppearance.BorderSize = 0;
            this.btnDel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDel.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDel.ForeColor = System.Drawing.Color.Black;
            this.btnDel.Image = Properties.Resources.trash;
            this.btnDel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnDel.Location = new System.Drawing.Point(226, 52);
            this.btnDel.Name = "btnDel";
            this.btnDel.Size = new System.Drawing.Size(100, 38);
            this.btnDel.TabIndex = 3;
            this.btnDel.Text = "Del";
            this.btnDel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnDel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnDel.UseVisualStyleBackColor = true;
            this.btnDel.Click += new System.EventHandler(this.btnDel_Click);
            // 
            // btnExcel
            // 
            this.btnExcel.FlatAppearance.BorderSize = 0;
            this.btnExcel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExcel.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnExcel.ForeColor = System.Drawing.Color.Black;
            this.btnExcel.Image = Properties.Resources.excel;
            this.btnExcel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnExcel.Location = new System.Drawing.Point(331, 52);
            this.btnExcel.Name = "btnExcel";
            this.btnExcel.Size = new System.Drawing.Size(145, 38);
            this.btnExcel.TabIndex = 4;
            this.btnExcel.Text = "Data Export";
            this.btnExcel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnExcel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnExcel.UseVisualStyleBackColor = true;
            this.btnExcel.Click += new System.EventHandler(this.btnExcel_Click);
            // 
            // btnWinSpeed
            // 
            this.btnWinSpeed.FlatAppearance.BorderSize = 0;
            this.btnWinSpeed.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnWinSpeed.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnWinSpeed.ForeColor = System.Drawing.Color.Black;
            this.btnWinSpeed.Image = Properties.Resources.upload_file;
            this.btnWinSpeed.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnWinSpeed.Location = new System.Drawing.Point(481, 52);
            this.btnWinSpeed.Name = "btnWinSpeed";
            this.btnWinSpeed.Size = new System.Drawing.Size(145, 38);
            this.btnWinSpeed.TabIndex = 5;
            this.btnWinSpeed.Text = "WinSpeed";
            this.btnWinSpeed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnWinSpeed.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnWinSpeed.UseVisualStyleBackColor = true;
            this.btnWinSpeed.Click += new System.EventHandler(this.btnWinSpeed_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(13, 98);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(142, 15);
            this.label1.TabIndex = 6;
            this.label1.Text = "(Ctrl+A Select All Record)";
            // 
            // listView1
            // 
            this.listView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listView1.BackColor = System.Drawing.SystemColors.Window;
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeadClubNo,
            this.columnHeadRaceName,
            this.columnHeadLiberCode,
            this.columnHeadLiberSite,
            this.columnHeadLiberDate,
            this.columnHeadLiberTime,
            this.columnHeadSeason,
            this.columnHeadRaceCode});
            this.listView1.Font = new System.Drawing.Font("Arial", 10.8F);
            this.listView1.FullRowSelect = true;
            this.listView1.GridLines = true;
            this.listView1.HideSelection = false;
            this.listView1.Location = new System.Drawing.Point(16, 118);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(1035, 494);
            this.listView1.TabIndex = 7;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listView1_ColumnClick);
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            this.listView1.DoubleClick += new System.EventHandler(this.listView1_DoubleClick);
            this.listView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listView1_KeyDown);
            // 
            // columnHeadClubNo
            // 
            this.columnHeadClubNo.Text = "Club No";
            this.columnHeadClubNo.Width = 90;
            // 
            // columnHeadRaceName
            // 
            this.columnHeadRaceName.Text = "Race Name";
            this.columnHeadRaceName.Width = 180;
            // 
            // columnHeadLiberCode
            // 
            this.columnHeadLiberCode.Text = "Liber Code";
            this.columnHeadLiberCode.Width = 100;
            // 
            // columnHeadLiberSite
            // 
            this.columnHeadLiberSite.Text = "Liber Site";
            this.columnHeadLiberSite.Width = 160;
            // 
            // columnHeadLiberDate
            // 
            this.columnHeadLiberDate.Text = "Liber Date";
            this.columnHeadLiberDate.Width = 110;
            // 
            // columnHeadLiberTime
            // 
            this.columnHeadLiberTime.Text = "Liber Time";
            this.columnHeadLiberTime.Width = 100;
            // 
            // columnHeadSeason
            // 
            this.columnHeadSeason.Text = "Season";
            this.columnHeadSeason.Width = 80;
            // 
            // columnHeadRaceCode
            // 
            this.columnHeadRaceCode.Text = "Race Code";
            this.columnHeadRaceCode.Width = 200;
            // 
            // btnUploadRace
            // 
            this.btnUploadRace.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUploadRace.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnUploadRace.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnUploadRace.Location = new System.Drawing.Point(1057, 118);
            this.btnUploadRace.Name = "btnUploadRace";
            this.btnUploadRace.Size = new System.Drawing.Size(100, 62);
            this.btnUploadRace.TabIndex = 8;
            this.btnUploadRace.Text = "Send Race to Clock";
            this.btnUploadRace.UseVisualStyleBackColor = true;
            this.btnUploadRace.Click += new System.EventHandler(this.btnUploadRace_Click);
            // 
            // btnDownloadRace
            // 
            this.btnDownloadRace.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDownloadRace.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnDownloadRace.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDownloadRace.Location = new System.Drawing.Point(1057, 186);
            this.btnDownloadRace.Name = "btnDownloadRace";
            this.btnDownloadRace.Size = new System.Drawing.Size(100, 62);
            this.btnDownloadRace.TabIndex = 9;
            this.btnDownloadRace.Text = "Download Races";
            this.btnDownloadRace.UseVisualStyleBackColor = true;
            this.btnDownloadRace.Click += new System.EventHandler(this.btnDownloadRace_Click);
            // 
            // btnDownloadMarked
            // 
            this.btnDownloadMarked.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDownloadMarked.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnDownloadMarked.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDownloadMarked.Location = new System.Drawing.Point(1057, 254);
            this.btnDownloadMarked.Name = "btnDownloadMarked";
            this.btnDownloadMarked.Size = new System.Drawing.Size(100, 62);
            this.btnDownloadMarked.TabIndex = 10;
            this.btnDownloadMarked.Text = "Download Basketing";
            this.btnDownloadMarked.UseVisualStyleBackColor = true;
            this.btnDownloadMarked.Click += new System.EventHandler(this.btnDownloadMarked_Click);
            // 
            // btnDownloadResult
            // 
            this.btnDownloadResult.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDownloadResult.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnDownloadResult.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDownloadResult.Location = new System.Drawing.Point(1057, 322);
            this.btnDownloadResult.Name = "btnDownloadResult";
            this.btnDownloadResult.Size = new System.Drawing.Size(100, 62);
            this.btnDownloadResult.TabIndex = 11;
            this.btnDownloadResult.Text = "Download Results";
            this.btnDownloadResult.UseVisualStyleBackColor = true;
            this.btnDownloadResult.Click += new System.EventHandler(this.btnDownloadResult_Click);
            // 
            // btnOLRMarked
            // 
            this.btnOLRMarked.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOLRMarked.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnOLRMarked.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOLRMarked.Location = new System.Drawing.Point(1057, 390);
            this.btnOLRMarked.Name = "btnOLRMarked";
            this.btnOLRMarked.Size = new System.Drawing.Size(100, 62);
            this.btnOLRMarked.TabIndex = 12;
            this.btnOLRMarked.Text = "Transfer Ring Info";
            this.btnOLRMarked.UseVisualStyleBackColor = true;
            this.btnOLRMarked.Click += new System.EventHandler(this.btnOLRMarked_Click);
            // 
            // btnDesign
            // 
            this.btnDesign.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDesign.Location = new System.Drawing.Point(262, 21);
            this.btnDesign.Name = "btnDesign";
            this.btnDesign.Size = new System.Drawing.Size(103, 25);
            this.btnDesign.TabIndex = 13;
            this.btnDesign.Text = "Design";
            this.btnDesign.UseVisualStyleBackColor = true;
            this.btnDesign.Visible = false;
            this.btnDesign.Click += new System.EventHandler(this.btnDesign_Click);
            // 
            // button1
            // 
            this.button1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button1.Location = new System.Drawing.Point(371, 21);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(103, 25);
            this.button1.TabIndex = 14;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar1.Location = new System.Drawing.Point(161, 295);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(758, 60);
            this.progressBar1.TabIndex = 15;
            this.progressBar1.Visible = false;
            // 
            // lsbRaceList
            // 
            this.lsbRaceList.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lsbRaceList.FormattingEnabled = true;
            this.lsbRaceList.ItemHeight = 15;
            this.lsbRaceList.Location = new System.Drawing.Point(788, 420);
            this.lsbRaceList.Name = "lsbRaceList";
            this.lsbRaceList.Size = new System.Drawing.Size(262, 64);
            this.lsbRaceList.TabIndex = 16;
            this.lsbRaceList.Visible = false;
            // 
            // lsbPigeon
            // 
            this.lsbPigeon.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lsbPigeon.FormattingEnabled = true;
            this.lsbPigeon.ItemHeight = 15;
            this.lsbPigeon.Location = new System.Drawing.Point(788, 490);
            this.lsbPigeon.Name = "lsbPigeon";
            this.lsbPigeon.Size = new System.Drawing.Size(262, 64);
            this.lsbPigeon.TabIndex = 17;
            this.lsbPigeon.Visible = false;
            // 
            // txtProtocol
            // 
            this.txtProtocol.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtProtocol.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtProtocol.Location = new System.Drawing.Point(788, 213);
            this.txtProtocol.Multiline = true;
            this.txtProtocol.Name = "txtProtocol";
            this.txtProtocol.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtProtocol.Size = new System.Drawing.Size(262, 84);
            this.txtProtocol.TabIndex = 18;
            this.txtProtocol.Visible = false;
            // 
            // txtResult
            // 
            this.txtResult.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtResult.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtResult.Location = new System.Drawing.Point(788, 350);
            this.txtResult.Multiline = true;
            this.txtResult.Name = "txtResult";
            this.txtResult.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtResult.Size = new System.Drawing.Size(262, 62);
            this.txtResult.TabIndex = 19;
            this.txtResult.Visible = false;
            // 
            // timer10
            // 
            this.timer10.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // frmRace
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1171, 624);
            this.Controls.Add(this.txtResult);
            this.Controls.Add(this.txtProtocol);
            this.Controls.Add(this.lsbPigeon);
            this.Controls.Add(this.lsbRaceList);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.btnDesign);
            this.Controls.Add(this.btnOLRMarked);
            this.Controls.Add(this.btnDownloadResult);
            this.Controls.Add(this.btnDownloadMarked);
            this.Controls.Add(this.btnDownloadRace);
            this.Controls.Add(this.btnUploadRace);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnWinSpeed);
            this.Controls.Add(this.btnExcel);
            this.Controls.Add(this.btnDel);
            this.Controls.Add(this.btnEdit);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.lblTitle);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmRace";
            this.Text = "frmRace";
            this.Load += new System.EventHandler(this.frmRace_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.Button btnDel;
        private System.Windows.Forms.Button btnExcel;
        private System.Windows.Forms.Button btnWinSpeed;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader columnHeadClubNo;
        private System.Windows.Forms.ColumnHeader columnHeadRaceName;
        private System.Windows.Forms.ColumnHeader columnHeadLiberCode;
        private System.Windows.Forms.ColumnHeader columnHeadLiberSite;
        private System.Windows.Forms.ColumnHeader columnHeadLiberDate;
        private System.Windows.Forms.ColumnHeader columnHeadLiberTime;
        private System.Windows.Forms.ColumnHeader columnHeadSeason;
        private System.Windows.Forms.ColumnHeader columnHeadRaceCode;
        private System.Windows.Forms.Button btnUploadRace;
        private System.Windows.Forms.Button btnDownloadRace;
        private System.Windows.Forms.Button btnDownloadMarked;
        private System.Windows.Forms.Button btnDownloadResult;
        private System.Windows.Forms.Button btnOLRMarked;
        private System.Windows.Forms.Button btnDesign;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.ListBox lsbRaceList;
        private System.Windows.Forms.ListBox lsbPigeon;
        private System.Windows.Forms.TextBox txtProtocol;
        private System.Windows.Forms.TextBox txtResult;
        private System.Windows.Forms.Timer timer9;
        private System.Windows.Forms.Timer timer10;
    }
}
