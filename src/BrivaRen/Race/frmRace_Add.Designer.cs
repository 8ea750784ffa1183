namespace BrivaRen.Race
{
    partial class frmRace_Add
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmRace_Add));
            this.lblRaceCode = new System.Windows.Forms.Label();
            this.txtRaceCode = new System.Windows.Forms.TextBox();
            this.lblRaceName = new System.Windows.Forms.Label();
            this.txtRaceName = new System.Windows.Forms.TextBox();
            this.lblSeason = new System.Windows.Forms.Label();
            this.txtSeason = new System.Windows.Forms.TextBox();
            this.lblLiberCode = new System.Windows.Forms.Label();
            this.txtLiberCode = new System.Windows.Forms.TextBox();
            this.lblLiberSite = new System.Windows.Forms.Label();
            this.cbxLiberSite = new System.Windows.Forms.ComboBox();
            this.lblLo = new System.Windows.Forms.Label();
            this.txtLo = new System.Windows.Forms.TextBox();
            this.lblLa = new System.Windows.Forms.Label();
            this.txtLa = new System.Windows.Forms.TextBox();
            this.lblLiberDate = new System.Windows.Forms.Label();
            this.dtpLiberDate = new System.Windows.Forms.DateTimePicker();
            this.lblLiberTime = new System.Windows.Forms.Label();
            this.dtpLiberTime = new System.Windows.Forms.DateTimePicker();
            this.chkNomination = new System.Windows.Forms.CheckBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblRaceCode
            // 
            this.lblRaceCode.AutoSize = true;
            this.lblRaceCode.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRaceCode.Location = new System.Drawing.Point(22, 23);
            this.lblRaceCode.Name = "lblRaceCode";
            this.lblRaceCode.Size = new System.Drawing.Size(90, 15);
            this.lblRaceCode.TabIndex = 0;
            this.lblRaceCode.Text = "Race Code";
            // 
            // txtRaceCode
            // 
            this.txtRaceCode.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRaceCode.Location = new System.Drawing.Point(140, 20);
            this.txtRaceCode.Name = "txtRaceCode";
            this.txtRaceCode.Size = new System.Drawing.Size(280, 23);
            this.txtRaceCode.TabIndex = 1;
            // 
            // lblRaceName
            // 
            this.lblRaceName.AutoSize = true;
            this.lblRaceName.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRaceName.Location = new System.Drawing.Point(22, 58);
            this.lblRaceName.Name = "lblRaceName";
            this.lblRaceName.Size = new System.Drawing.Size(90, 15);
            this.lblRaceName.TabIndex = 2;
            this.lblRaceName.Text = "Race Name";
            // 
            // txtRaceName
            // 
            this.txtRaceName.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRaceName.Location = new System.Drawing.Point(140, 55);
            this.txtRaceName.Name = "txtRaceName";
            this.txtRaceName.Size = new System.Drawing.Size(280, 23);
            this.txtRaceName.TabIndex = 3;
            // 
            // lblSeason
            // 
            this.lblSeason.AutoSize = true;
            this.lblSeason.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSeason.Location = new System.Drawing.Point(22, 93);
            this.lblSeason.Name = "lblSeason";
            this.lblSeason.Size = new System.Drawing.Size(90, 15);
            this.lblSeason.TabIndex = 4;
            this.lblSeason.Text = "Season";
            // 
            // txtSeason
            // 
            this.txtSeason.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSeason.Location = new System.Drawing.Point(140, 90);
            this.txtSeason.Name = "txtSeason";
            this.txtSeason.Size = new System.Drawing.Size(280, 23);
            this.txtSeason.TabIndex = 5;
            // 
            // lblLiberCode
            // 
            this.lblLiberCode.AutoSize = true;
            this.lblLiberCode.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLiberCode.Location = new System.Drawing.Point(22, 128);
            this.lblLiberCode.Name = "lblLiberCode";
            this.lblLiberCode.Size = new System.Drawing.Size(90, 15);
            this.lblLiberCode.TabIndex = 6;
            this.lblLiberCode.Text = "Liber Code";
            // 
            // txtLiberCode
            // 
            this.txtLiberCode.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLiberCode.Location = new System.Drawing.Point(140, 125);
            this.txtLiberCode.Name = "txtLiberCode";
            this.txtLiberCode.Size = new System.Drawing.Size(280, 23);
            this.txtLiberCode.TabIndex = 7;
            // 
            // lblLiberSite
            // 
            this.lblLiberSite.AutoSize = true;
            this.lblLiberSite.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLiberSite.Location = new System.Drawing.Point(22, 163);
            this.lblLiberSite.Name = "lblLiberSite";
            this.lblLiberSite.Size = new System.Drawing.Size(90, 15);
            this.lblLiberSite.TabIndex = 8;
            this.lblLiberSite.Text = "Liber Site";
            // 
            // cbxLiberSite
            // 
            this.cbxLiberSite.FormattingEnabled = true;
            this.cbxLiberSite.SelectedIndexChanged += new System.EventHandler(this.cbxLiberSite_SelectedIndexChanged);
            this.cbxLiberSite.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxLiberSite.Location = new System.Drawing.Point(140, 160);
            this.cbxLiberSite.Name = "cbxLiberSite";
            this.cbxLiberSite.Size = new System.Drawing.Size(280, 23);
            this.cbxLiberSite.TabIndex = 9;
            // 
            // lblLo
            // 
            this.lblLo.AutoSize = true;
            this.lblLo.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLo.Location = new System.Drawing.Point(22, 198);
            this.lblLo.Name = "lblLo";
            this.lblLo.Size = new System.Drawing.Size(90, 15);
            this.lblLo.TabIndex = 10;
            this.lblLo.Text = "Longitude";
            // 
            // txtLo
            // 
            this.txtLo.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLo.Location = new System.Drawing.Point(140, 195);
            this.txtLo.Name = "txtLo";
            this.txtLo.Size = new System.Drawing.Size(280, 23);
            this.txtLo.TabIndex = 11;
            // 
            // lblLa
            // 
            this.lblLa.AutoSize = true;
            this.lblLa.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLa.Location = new System.Drawing.Point(22, 233);
            this.lblLa.Name = "lblLa";
            this.lblLa.Size = new System.Drawing.Size(90, 15);
            this.lblLa.TabIndex = 12;
            this.lblLa.Text = "Latitude";
            // 
            // txtLa
            // 
            this.txtLa.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLa.Location = new System.Drawing.Point(140, 230);
            this.txtLa.Name = "txtLa";
            this.txtLa.Size = new System.Drawing.Size(280, 23);
            this.txtLa.TabIndex = 13;
            // 
            // lblLiberDate
            // 
            this.lblLiberDate.AutoSize = true;
            this.lblLiberDate.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLiberDate.Location = new System.Drawing.Point(22, 268);
            this.lblLiberDate.Name = "lblLiberDate";
            this.lblLiberDate.Size = new System.Drawing.Size(90, 15);
            this.lblLiberDate.TabIndex = 14;
            this.lblLiberDate.Text = "Liber Date";
            // 
            // dtpLiberDate
            // 
            this.dtpLiberDate.CustomFormat = "yyyy/MM/dd";
            this.dtpLiberDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpLiberDate.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpLiberDate.Location = new System.Drawing.Point(140, 265);
            this.dtpLiberDate.Name = "dtpLiberDate";
            this.dtpLiberDate.Size = new System.Drawing.Size(280, 23);
            this.dtpLiberDate.TabIndex = 15;
            // 
            // lblLiberTime
            // 
            this.lblLiberTime.AutoSize = true;
            this.lblLiberTime.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLiberTime.Location = new System.Drawing.Point(22, 303);
            this.lblLiberTime.Name = "lblLiberTime";
            this.lblLiberTime.Size = new System.Drawing.Size(90, 15);
            this.lblLiberTime.TabIndex = 16;
            this.lblLiberTime.Text = "Liber Time";
            // 
            // dtpLiberTime
            // 
            this.dtpLiberTime.CustomFormat = "HH:mm:ss";
            this.dtpLiberTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpLiberTime.ShowUpDown = true;
            this.dtpLiberTime.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpLiberTime.Location = new System.Drawing.Point(140, 300);
            this.dtpLiberTime.Name = "dtpLiberTime";
            this.dtpLiberTime.Size = new System.Drawing.Size(280, 23);
            this.dtpLiberTime.TabIndex = 17;
            // 
            // chkNomination
            // 
            this.chkNomination.AutoSize = true;
            this.chkNomination.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkNomination.Location = new System.Drawing.Point(140, 335);
            this.chkNomination.Name = "chkNomination";
            this.chkNomination.Size = new System.Drawing.Size(90, 19);
            this.chkNomination.TabIndex = 18;
            this.chkNomination.Text = "Nomination";
            this.chkNomination.UseVisualStyleBackColor = true;
            // 
            // btnSave
            // 
            this.btnSave.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSave.Location = new System.Drawing.Point(218, 372);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(98, 36);
            this.btnSave.TabIndex = 19;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnClose
            // 
            this.btnClose.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnClose.Location = new System.Drawing.Point(322, 372);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(98, 36);
            this.btnClose.TabIndex = 20;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // frmRace_Add
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(445, 424);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.chkNomination);
            this.Controls.Add(this.txtRaceCode);
            this.Controls.Add(this.lblRaceCode);
            this.Controls.Add(this.txtRaceName);
            this.Controls.Add(this.lblRaceName);
            this.Controls.Add(this.txtSeason);
            this.Controls.Add(this.lblSeason);
            this.Controls.Add(this.txtLiberCode);
            this.Controls.Add(this.lblLiberCode);
            this.Controls.Add(this.cbxLiberSite);
            this.Controls.Add(this.lblLiberSite);
            this.Controls.Add(this.txtLo);
            this.Controls.Add(this.lblLo);
            this.Controls.Add(this.txtLa);
            this.Controls.Add(this.lblLa);
            this.Controls.Add(this.dtpLiberDate);
            this.Controls.Add(this.lblLiberDate);
            this.Controls.Add(this.dtpLiberTime);
            this.Controls.Add(this.lblLiberTime);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmRace_Add";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Add Race";
            this.Load += new System.EventHandler(this.frmRace_Add_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblRaceCode;
        private System.Windows.Forms.TextBox txtRaceCode;
        private System.Windows.Forms.Label lblRaceName;
        private System.Windows.Forms.TextBox txtRaceName;
        private System.Windows.Forms.Label lblSeason;
        private System.Windows.Forms.TextBox txtSeason;
        private System.Windows.Forms.Label lblLiberCode;
        private System.Windows.Forms.TextBox txtLiberCode;
        private System.Windows.Forms.Label lblLiberSite;
        private System.Windows.Forms.ComboBox cbxLiberSite;
        private System.Windows.Forms.Label lblLo;
        private System.Windows.Forms.TextBox txtLo;
        private System.Windows.Forms.Label lblLa;
        private System.Windows.Forms.TextBox txtLa;
        private System.Windows.Forms.Label lblLiberDate;
        private System.Windows.Forms.DateTimePicker dtpLiberDate;
        private System.Windows.Forms.Label lblLiberTime;
        private System.Windows.Forms.DateTimePicker dtpLiberTime;
        private System.Windows.Forms.CheckBox chkNomination;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnClose;
    }
}
