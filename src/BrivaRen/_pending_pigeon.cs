// Temporary: removed when the real class lands.
using System.Windows.Forms;

namespace BrivaRen.Pigeon
{
    public class frmDownload : Form { }
    public class frmDownloadV9 : Form { public string ploftNum; public string pdeviceId; }
    public class frmDownloadV10 : Form { public string ploftNum; public string pdeviceId; }
    public class frmUpload : Form { public string ploftNum; }
    public class frmUpload_V9 : Form { public string ploftNum; public string loftNum; public string deviceId; }
    public class frmUpload_V10 : Form { public string ploftNum; public string pdeviceId; }
}
