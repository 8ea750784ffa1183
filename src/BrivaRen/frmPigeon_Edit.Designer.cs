namespace BrivaRen
{
    partial class frmPigeon_Edit
    {
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // frmPigeon_Edit
            // 
            this.Name = "frmPigeon_Edit";
            this.Text = "Edit Pigeon";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
