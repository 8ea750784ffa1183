namespace BrivaRen
{
    partial class frmPigeon_Edit_Muti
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
            this.chkLoft = new System.Windows.Forms.CheckBox();
            this.cbxLoft = new System.Windows.Forms.ComboBox();
            this.chkSex = new System.Windows.Forms.CheckBox();
            this.cbxSex = new System.Windows.Forms.ComboBox();
            this.chkColorCode = new System.Windows.Forms.CheckBox();
            this.txtColorCode = new System.Windows.Forms.TextBox();
            this.chkFeed = new System.Windows.Forms.CheckBox();
            this.txtFeed = new System.Windows.Forms.TextBox();
            this.chkNOM = new System.Windows.Forms.CheckBox();
            this.txtNOM = new System.Windows.Forms.TextBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // chkLoft
            // 
            this.chkLoft.AutoSize = true;
            this.chkLoft.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkLoft.Location = new System.Drawing.Point(20, 22);
            this.chkLoft.Name = "chkLoft";
            this.chkLoft.Size = new System.Drawing.Size(130, 22);
            this.chkLoft.TabIndex = 0;
            this.chkLoft.Text = "Loft";
            this.chkLoft.UseVisualStyleBackColor = true;
            // 
            // cbxLoft
            // 
            this.cbxLoft.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxLoft.Location = new System.Drawing.Point(170, 20);
            this.cbxLoft.Name = "cbxLoft";
            this.cbxLoft.Size = new System.Drawing.Size(220, 24);
            this.cbxLoft.TabIndex = 1;
            // 
            // chkSex
            // 
            this.chkSex.AutoSize = true;
            this.chkSex.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkSex.Location = new System.Drawing.Point(20, 56);
            this.chkSex.Name = "chkSex";
            this.chkSex.Size = new System.Drawing.Size(130, 22);
            this.chkSex.TabIndex = 2;
            this.chkSex.Text = "Sex of bird";
            this.chkSex.UseVisualStyleBackColor = true;
            // 
            // cbxSex
            // 
            this.cbxSex.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSex.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSex.Items.AddRange(new object[] {
            "Hen",
            "Cock",
            "N/A"});
            this.cbxSex.Location = new System.Drawing.Point(170, 54);
            this.cbxSex.Name = "cbxSex";
            this.cbxSex.Size = new System.Drawing.Size(220, 24);
            this.cbxSex.TabIndex = 3;
            // 
            // chkColorCode
            // 
            this.chkColorCode.AutoSize = true;
            this.chkColorCode.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkColorCode.Location = new System.Drawing.Point(20, 90);
            this.chkColorCode.Name = "chkColorCode";
            this.chkColorCode.Size = new System.Drawing.Size(130, 22);
            this.chkColorCode.TabIndex = 4;
            this.chkColorCode.Text = "Color";
            this.chkColorCode.UseVisualStyleBackColor = true;
            // 
            // txtColorCode
            // 
            this.txtColorCode.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtColorCode.Location = new System.Drawing.Point(170, 88);
            this.txtColorCode.Name = "txtColorCode";
            this.txtColorCode.Size = new System.Drawing.Size(220, 24);
            this.txtColorCode.TabIndex = 5;
            // 
            // chkFeed
            // 
            this.chkFeed.AutoSize = true;
            this.chkFeed.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkFeed.Location = new System.Drawing.Point(20, 124);
            this.chkFeed.Name = "chkFeed";
            this.chkFeed.Size = new System.Drawing.Size(130, 22);
            this.chkFeed.TabIndex = 6;
            this.chkFeed.Text = "Feed";
            this.chkFeed.UseVisualStyleBackColor = true;
            // 
            // txtFeed
            // 
            this.txtFeed.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtFeed.Location = new System.Drawing.Point(170, 122);
            this.txtFeed.Name = "txtFeed";
            this.txtFeed.Size = new System.Drawing.Size(220, 24);
            this.txtFeed.TabIndex = 7;
            // 
            // chkNOM
            // 
            this.chkNOM.AutoSize = true;
            this.chkNOM.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkNOM.Location = new System.Drawing.Point(20, 158);
            this.chkNOM.Name = "chkNOM";
            this.chkNOM.Size = new System.Drawing.Size(130, 22);
            this.chkNOM.TabIndex = 8;
            this.chkNOM.Text = "NOM";
            this.chkNOM.UseVisualStyleBackColor = true;
            // 
            // txtNOM
            // 
            this.txtNOM.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNOM.Location = new System.Drawing.Point(170, 156);
            this.txtNOM.Name = "txtNOM";
            this.txtNOM.Size = new System.Drawing.Size(220, 24);
            this.txtNOM.TabIndex = 9;
            // 
            // btnSave
            // 
            this.btnSave.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSave.Location = new System.Drawing.Point(170, 200);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(100, 32);
            this.btnSave.TabIndex = 10;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.Location = new System.Drawing.Point(290, 200);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 32);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            // 
            // frmPigeon_Edit_Muti
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(420, 252);
            this.Controls.Add(this.chkLoft);
            this.Controls.Add(this.cbxLoft);
            this.Controls.Add(this.chkSex);
            this.Controls.Add(this.cbxSex);
            this.Controls.Add(this.chkColorCode);
            this.Controls.Add(this.txtColorCode);
            this.Controls.Add(this.chkFeed);
            this.Controls.Add(this.txtFeed);
            this.Controls.Add(this.chkNOM);
            this.Controls.Add(this.txtNOM);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmPigeon_Edit_Muti";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit Pigeons";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmPigeon_Edit_Muti_FormClosed);
            this.Load += new System.EventHandler(this.frmPigeon_Edit_Muti_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox chkLoft;
        private System.Windows.Forms.ComboBox cbxLoft;
        private System.Windows.Forms.CheckBox chkSex;
        private System.Windows.Forms.ComboBox cbxSex;
        private System.Windows.Forms.CheckBox chkColorCode;
        private System.Windows.Forms.TextBox txtColorCode;
        private System.Windows.Forms.CheckBox chkFeed;
        private System.Windows.Forms.TextBox txtFeed;
        private System.Windows.Forms.CheckBox chkNOM;
        private System.Windows.Forms.TextBox txtNOM;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;
    }
}
