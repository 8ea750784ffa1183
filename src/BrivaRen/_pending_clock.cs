// Temporary: removed when the real class lands.
namespace BrivaRen
{
    public class frmPigeon : System.Windows.Forms.Form
    {
        public frmPigeon(frmMain frm1) { }
        public TransferPigeon _TransferPigeonV9 = new TransferPigeon();
        public TransferPigeon _TransferPigeonV10 = new TransferPigeon();
        public void loadData() { }
        public void startSync() { }
        public class TransferPigeon
        {
            public int UploadErrorCount { get; set; }
            public int DownloadErrorCount { get; set; }
            public string DownloadErrorText { get; set; }
        }
    }
}
