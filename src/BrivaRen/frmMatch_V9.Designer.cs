namespace BrivaRen
{
    partial class frmMatch_V9
    {
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblCode = new System.Windows.Forms.Label();
            this.labCode = new System.Windows.Forms.Label();
            this.lblNOM = new System.Windows.Forms.Label();
            this.labNOM = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblCode
            // 
            this.lblCode.AutoSize = true;
            this.lblCode.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCode.Location = new System.Drawing.Point(20, 170);
            this.lblCode.Name = "lblCode";
            this.lblCode.Size = new System.Drawing.Size(140, 18);
            this.lblCode.TabIndex = 20;
            this.lblCode.Text = "Code";
            // 
            // labCode
            // 
            this.labCode.AutoSize = true;
            this.labCode.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labCode.ForeColor = System.Drawing.Color.Blue;
            this.labCode.Location = new System.Drawing.Point(170, 170);
            this.labCode.Name = "labCode";
            this.labCode.Size = new System.Drawing.Size(200, 18);
            this.labCode.TabIndex = 21;
            this.labCode.Text = "";
            // 
            // lblNOM
            // 
            this.lblNOM.AutoSize = true;
            this.lblNOM.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNOM.Location = new System.Drawing.Point(20, 200);
            this.lblNOM.Name = "lblNOM";
            this.lblNOM.Size = new System.Drawing.Size(140, 18);
            this.lblNOM.TabIndex = 22;
            this.lblNOM.Text = "NOM";
            // 
            // labNOM
            // 
            this.labNOM.AutoSize = true;
            this.labNOM.Font = new System.Drawing.Font("Arial", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labNOM.ForeColor = System.Drawing.Color.Blue;
            this.labNOM.Location = new System.Drawing.Point(170, 200);
            this.labNOM.Name = "labNOM";
            this.labNOM.Size = new System.Drawing.Size(200, 18);
            this.labNOM.TabIndex = 23;
            this.labNOM.Text = "";
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(270, 240);
            // 
            // frmMatch_V9
            // 
            this.ClientSize = new System.Drawing.Size(400, 292);
            this.Controls.Add(this.lblCode);
            this.Controls.Add(this.labCode);
            this.Controls.Add(this.lblNOM);
            this.Controls.Add(this.labNOM);
            this.Name = "frmMatch_V9";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblCode;
        private System.Windows.Forms.Label labCode;
        private System.Windows.Forms.Label lblNOM;
        private System.Windows.Forms.Label labNOM;
    }
}
