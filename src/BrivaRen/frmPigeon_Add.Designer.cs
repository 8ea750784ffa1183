namespace BrivaRen
{
    partial class frmPigeon_Add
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
            this.lblLoft = new System.Windows.Forms.Label();
            this.cbxLoft = new System.Windows.Forms.ComboBox();
            this.lblAssociationCode = new System.Windows.Forms.Label();
            this.txtAssociationCode = new System.Windows.Forms.TextBox();
            this.lblDelimiter1 = new System.Windows.Forms.Label();
            this.txtDelimiter1 = new System.Windows.Forms.TextBox();
            this.lblBirthYear = new System.Windows.Forms.Label();
            this.txtBirthYear = new System.Windows.Forms.TextBox();
            this.lblDelimiter2 = new System.Windows.Forms.Label();
            this.txtDelimiter2 = new System.Windows.Forms.TextBox();
            this.lblRegNumber = new System.Windows.Forms.Label();
            this.txtRegNumber = new System.Windows.Forms.TextBox();
            this.lblSex = new System.Windows.Forms.Label();
            this.cbxSex = new System.Windows.Forms.ComboBox();
            this.lblColorCode = new System.Windows.Forms.Label();
            this.txtColorCode = new System.Windows.Forms.TextBox();
            this.lblFeed = new System.Windows.Forms.Label();
            this.txtFeed = new System.Windows.Forms.TextBox();
            this.lblCode = new System.Windows.Forms.Label();
            this.txtCode = new System.Windows.Forms.TextBox();
            this.lblNOM = new System.Windows.Forms.Label();
            this.txtNOM = new System.Windows.Forms.TextBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblLoft
            // 
            this.lblLoft.AutoSize = true;
            this.lblLoft.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLoft.Location = new System.Drawing.Point(20, 23);
            this.lblLoft.Name = "lblLoft";
            this.lblLoft.Size = new System.Drawing.Size(120, 18);
            this.lblLoft.TabIndex = 0;
            this.lblLoft.Text = "Loft";
            // 
            // cbxLoft
            // 
            this.cbxLoft.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxLoft.Location = new System.Drawing.Point(170, 20);
            this.cbxLoft.Name = "cbxLoft";
            this.cbxLoft.Size = new System.Drawing.Size(220, 24);
            this.cbxLoft.TabIndex = 1;
            // 
            // lblAssociationCode
            // 
            this.lblAssociationCode.AutoSize = true;
            this.lblAssociationCode.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAssociationCode.Location = new System.Drawing.Point(20, 57);
            this.lblAssociationCode.Name = "lblAssociationCode";
            this.lblAssociationCode.Size = new System.Drawing.Size(120, 18);
            this.lblAssociationCode.TabIndex = 2;
            this.lblAssociationCode.Text = "Association Code";
            // 
            // txtAssociationCode
            // 
            this.txtAssociationCode.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtAssociationCode.Location = new System.Drawing.Point(170, 54);
            this.txtAssociationCode.Name = "txtAssociationCode";
            this.txtAssociationCode.Size = new System.Drawing.Size(220, 24);
            this.txtAssociationCode.TabIndex = 3;
            // 
            // lblDelimiter1
            // 
            this.lblDelimiter1.AutoSize = true;
            this.lblDelimiter1.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDelimiter1.Location = new System.Drawing.Point(20, 91);
            this.lblDelimiter1.Name = "lblDelimiter1";
            this.lblDelimiter1.Size = new System.Drawing.Size(120, 18);
            this.lblDelimiter1.TabIndex = 4;
            this.lblDelimiter1.Text = "Delimiter1";
            // 
            // txtDelimiter1
            // 
            this.txtDelimiter1.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDelimiter1.Location = new System.Drawing.Point(170, 88);
            this.txtDelimiter1.Name = "txtDelimiter1";
            this.txtDelimiter1.Size = new System.Drawing.Size(220, 24);
            this.txtDelimiter1.TabIndex = 5;
            // 
            // lblBirthYear
            // 
            this.lblBirthYear.AutoSize = true;
            this.lblBirthYear.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBirthYear.Location = new System.Drawing.Point(20, 125);
            this.lblBirthYear.Name = "lblBirthYear";
            this.lblBirthYear.Size = new System.Drawing.Size(120, 18);
            this.lblBirthYear.TabIndex = 6;
            this.lblBirthYear.Text = "Birth Year";
            // 
            // txtBirthYear
            // 
            this.txtBirthYear.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtBirthYear.Location = new System.Drawing.Point(170, 122);
            this.txtBirthYear.Name = "txtBirthYear";
            this.txtBirthYear.Size = new System.Drawing.Size(220, 24);
            this.txtBirthYear.TabIndex = 7;
            // 
            // lblDelimiter2
            // 
            this.lblDelimiter2.AutoSize = true;
            this.lblDelimiter2.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDelimiter2.Location = new System.Drawing.Point(20, 159);
            this.lblDelimiter2.Name = "lblDelimiter2";
            this.lblDelimiter2.Size = new System.Drawing.Size(120, 18);
            this.lblDelimiter2.TabIndex = 8;
            this.lblDelimiter2.Text = "Delimiter2";
            // 
            // txtDelimiter2
            // 
            this.txtDelimiter2.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDelimiter2.Location = new System.Drawing.Point(170, 156);
            this.txtDelimiter2.Name = "txtDelimiter2";
            this.txtDelimiter2.Size = new System.Drawing.Size(220, 24);
            this.txtDelimiter2.TabIndex = 9;
            // 
            // lblRegNumber
            // 
            this.lblRegNumber.AutoSize = true;
            this.lblRegNumber.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRegNumber.Location = new System.Drawing.Point(20, 193);
            this.lblRegNumber.Name = "lblRegNumber";
            this.lblRegNumber.Size = new System.Drawing.Size(120, 18);
            this.lblRegNumber.TabIndex = 10;
            this.lblRegNumber.Text = "Reg. Number";
            // 
            // txtRegNumber
            // 
            this.txtRegNumber.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRegNumber.Location = new System.Drawing.Point(170, 190);
            this.txtRegNumber.Name = "txtRegNumber";
            this.txtRegNumber.Size = new System.Drawing.Size(220, 24);
            this.txtRegNumber.TabIndex = 11;
            // 
            // lblSex
            // 
            this.lblSex.AutoSize = true;
            this.lblSex.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSex.Location = new System.Drawing.Point(20, 227);
            this.lblSex.Name = "lblSex";
            this.lblSex.Size = new System.Drawing.Size(120, 18);
            this.lblSex.TabIndex = 12;
            this.lblSex.Text = "Sex of bird";
            // 
            // cbxSex
            // 
            this.cbxSex.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSex.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSex.Items.AddRange(new object[] {
            "Hen",
            "Cock",
            "N/A"});
            this.cbxSex.Location = new System.Drawing.Point(170, 224);
            this.cbxSex.Name = "cbxSex";
            this.cbxSex.Size = new System.Drawing.Size(220, 24);
            this.cbxSex.TabIndex = 13;
            // 
            // lblColorCode
            // 
            this.lblColorCode.AutoSize = true;
            this.lblColorCode.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblColorCode.Location = new System.Drawing.Point(20, 261);
            this.lblColorCode.Name = "lblColorCode";
            this.lblColorCode.Size = new System.Drawing.Size(120, 18);
            this.lblColorCode.TabIndex = 14;
            this.lblColorCode.Text = "Color";
            // 
            // txtColorCode
            // 
            this.txtColorCode.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtColorCode.Location = new System.Drawing.Point(170, 258);
            this.txtColorCode.Name = "txtColorCode";
            this.txtColorCode.Size = new System.Drawing.Size(220, 24);
            this.txtColorCode.TabIndex = 15;
            // 
            // lblFeed
            // 
            this.lblFeed.AutoSize = true;
            this.lblFeed.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFeed.Location = new System.Drawing.Point(20, 295);
            this.lblFeed.Name = "lblFeed";
            this.lblFeed.Size = new System.Drawing.Size(120, 18);
            this.lblFeed.TabIndex = 16;
            this.lblFeed.Text = "Feed";
            // 
            // txtFeed
            // 
            this.txtFeed.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtFeed.Location = new System.Drawing.Point(170, 292);
            this.txtFeed.Name = "txtFeed";
            this.txtFeed.Size = new System.Drawing.Size(220, 24);
            this.txtFeed.TabIndex = 17;
            // 
            // lblCode
            // 
            this.lblCode.AutoSize = true;
            this.lblCode.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCode.Location = new System.Drawing.Point(20, 329);
            this.lblCode.Name = "lblCode";
            this.lblCode.Size = new System.Drawing.Size(120, 18);
            this.lblCode.TabIndex = 18;
            this.lblCode.Text = "Code";
            // 
            // txtCode
            // 
            this.txtCode.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtCode.Location = new System.Drawing.Point(170, 326);
            this.txtCode.Name = "txtCode";
            this.txtCode.Size = new System.Drawing.Size(220, 24);
            this.txtCode.TabIndex = 19;
            // 
            // lblNOM
            // 
            this.lblNOM.AutoSize = true;
            this.lblNOM.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNOM.Location = new System.Drawing.Point(20, 363);
            this.lblNOM.Name = "lblNOM";
            this.lblNOM.Size = new System.Drawing.Size(120, 18);
            this.lblNOM.TabIndex = 20;
            this.lblNOM.Text = "NOM";
            // 
            // txtNOM
            // 
            this.txtNOM.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNOM.Location = new System.Drawing.Point(170, 360);
            this.txtNOM.Name = "txtNOM";
            this.txtNOM.Size = new System.Drawing.Size(220, 24);
            this.txtNOM.TabIndex = 21;
            // 
            // btnSave
            // 
            this.btnSave.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSave.Location = new System.Drawing.Point(170, 404);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(100, 32);
            this.btnSave.TabIndex = 22;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.Location = new System.Drawing.Point(290, 404);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 32);
            this.btnCancel.TabIndex = 23;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // frmPigeon_Add
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(420, 456);
            this.Controls.Add(this.lblLoft);
            this.Controls.Add(this.cbxLoft);
            this.Controls.Add(this.lblAssociationCode);
            this.Controls.Add(this.txtAssociationCode);
            this.Controls.Add(this.lblDelimiter1);
            this.Controls.Add(this.txtDelimiter1);
            this.Controls.Add(this.lblBirthYear);
            this.Controls.Add(this.txtBirthYear);
            this.Controls.Add(this.lblDelimiter2);
            this.Controls.Add(this.txtDelimiter2);
            this.Controls.Add(this.lblRegNumber);
            this.Controls.Add(this.txtRegNumber);
            this.Controls.Add(this.lblSex);
            this.Controls.Add(this.cbxSex);
            this.Controls.Add(this.lblColorCode);
            this.Controls.Add(this.txtColorCode);
            this.Controls.Add(this.lblFeed);
            this.Controls.Add(this.txtFeed);
            this.Controls.Add(this.lblCode);
            this.Controls.Add(this.txtCode);
            this.Controls.Add(this.lblNOM);
            this.Controls.Add(this.txtNOM);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmPigeon_Add";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add Pigeon";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmPigeon_Add_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmPigeon_Add_FormClosing);
            this.Load += new System.EventHandler(this.frmPigeon_Add_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        protected System.Windows.Forms.Label lblLoft;
        protected System.Windows.Forms.ComboBox cbxLoft;
        protected System.Windows.Forms.Label lblAssociationCode;
        protected System.Windows.Forms.TextBox txtAssociationCode;
        protected System.Windows.Forms.Label lblDelimiter1;
        protected System.Windows.Forms.TextBox txtDelimiter1;
        protected System.Windows.Forms.Label lblBirthYear;
        protected System.Windows.Forms.TextBox txtBirthYear;
        protected System.Windows.Forms.Label lblDelimiter2;
        protected System.Windows.Forms.TextBox txtDelimiter2;
        protected System.Windows.Forms.Label lblRegNumber;
        protected System.Windows.Forms.TextBox txtRegNumber;
        protected System.Windows.Forms.Label lblSex;
        protected System.Windows.Forms.ComboBox cbxSex;
        protected System.Windows.Forms.Label lblColorCode;
        protected System.Windows.Forms.TextBox txtColorCode;
        protected System.Windows.Forms.Label lblFeed;
        protected System.Windows.Forms.TextBox txtFeed;
        protected System.Windows.Forms.Label lblCode;
        protected System.Windows.Forms.TextBox txtCode;
        protected System.Windows.Forms.Label lblNOM;
        protected System.Windows.Forms.TextBox txtNOM;
        protected System.Windows.Forms.Button btnSave;
        protected System.Windows.Forms.Button btnCancel;
    }
}
