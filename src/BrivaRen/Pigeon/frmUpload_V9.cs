/*
 * Uploads the pigeon records stored in SQLite to a V9 device over a serial port, one JSON command
 * per bird, and then hands control back to the owning frmPigeon. On load it reads the Sys
 * settings, turns each Pigeons row into a checksummed PigeonData9 command held in the hidden list
 * box, and asks the device to delete all birds. Device replies arrive through the
 * DeviceV9.whenGetNew event and drive a chain: the delete confirmation sends item 0, and each
 * successful result9 reply sends the next item until the last one closes the form. timer1 acts as
 * a watchdog that the reply handler resets, and when replies stop the user can resume from the
 * device's stored count or give up.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO.Ports;
using PigeonEuropeanVersion;
using System.Drawing.Imaging;
using Newtonsoft.Json;
using V9_;
using Newtonsoft.Json.Linq;

namespace BrivaRen.Pigeon
{
    public partial class frmUpload_V9 : Form
    {
        #region --Field--

        /// <summary>
        /// Created in Load; its whenGetNew event, buff (last reply text) and response (parsed reply
        /// kind) are the only channel from the device back to this form.
        /// </summary>
        private DeviceV9 _DeviceV9;
        /// <summary>
        /// Number of 500 ms watchdog ticks since the last device reply; port_whenGetNew resets it
        /// and timer1_Tick increments it.
        /// </summary>
        public int tCount;
        public static string _data;

        PigeonDevice _pigeonDevice;  //V9
        const int RECORD_SMS_TRAIN = 0x04,        // 训放记录短信 (BIT2)
                        RECORD_SMS_RACE  = 0x02,         // 归巢记录短信 (BIT1)
                      RECORD_SMS_STATE = 0x01,         // 状态记录短信 (BIT0)
                      RECORD_GPRS_TRAIN		= 0x40,    // 训放记录 GPRS (BIT6)
                      RECORD_GPRS_RACE      = 0x20,         //    归巢记录 GPRS (BIT5)
                      RECORD_GPRS_STATE     = 0x10;         //    状态记录 GPRS (BIT4)

        /// <summary>
        /// Count of commands actually queued in lsbPigeon: starts at the row count and drops by one
        /// per rejected row, so it equals lsbPigeon.Items.Count and is used as the upload's end
        /// index.
        /// </summary>
        private int pigeon_num = 0;
        /// <summary>
        /// Read by LoadPigeonData during Load, so the caller must set it before showing the form;
        /// any value other than "" adds a LoftNo filter.
        /// </summary>
        public string ploftNum;
        /// <summary>
        /// loftNum and deviceId are only passed to sub.AddDevice after a complete upload.
        /// </summary>
        public string loftNum;
        public string deviceId;
        public string pwd;
        public string[] aryTagID = new string[9999];

        //system 

        private string sysClockCOM ;
        private string sysReaderCOM ;
        private string sysClockMode ;
        private string sysAssociationCode ;
        private string sysClubNo ;
        private string sysTimeZone ;
        private string sysUsername ;

        /// <summary>
        /// Sum of the validation failures counted in LoadPigeonData, passed to the owner's
        /// _TransferPigeonV9 when the upload finishes.
        /// </summary>
        private int UploadErrorCount = 0;
        /// <summary>
        /// Zero-based index into lsbPigeon of the command most recently sent to the device.
        /// </summary>
        private int SendPigeonitem = 0;

        #endregion
        #region --Combobox function--
        /// <summary>
        /// Pairs a display string with an id; ToString returns text so list controls show the text
        /// while id travels with the item.
        /// </summary>
        private class TextItem
        {
            public TextItem(string text, int id)
            {
                this.id = id;
                this.text = text;
            }
            public int id { get; set; }
            public string text { get; set; }

            public override string ToString()
            {
                return text;
            }
        }
        #endregion
        #region --Method--

        public frmUpload_V9()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The order matters: settings must be loaded for sysClockCOM, and _DeviceV9 must exist
        /// before LoadPigeonData, which calls its Get32MD5One for checksums.
        /// </summary>
        private void frmUpload_Load(object sender, EventArgs e)
        {

            loadData();

            Application.DoEvents();

            #region -----------V9 control----------

            _DeviceV9 = new DeviceV9();

            // 读取数据库鸽子数据                      
            LoadPigeonData();

            //--V9 端口连接
            _DeviceV9.whenGetNew -= new WhenGetNew(port_whenGetNew);
            // Removing the handler before adding it keeps a single subscription, so each reply is
            // processed once.
            _DeviceV9.whenGetNew += new WhenGetNew(port_whenGetNew);
            // Each tick is 500 ms, so the watchdog in timer1_Tick gives up after about seven
            // silent ticks, roughly 3.5 seconds.
            timer1.Interval = 500;

            #endregion

            #region --進行第一步先全部刪除鴿子(MD5OK)---

            // The handler is already subscribed, so the device's "PigeonAllDel OK" reply can start
            // the upload chain in port_whenGetNew.
            String gUploadResultJson_t = _DeviceV9.V9_PigeonAllDelete(sysClockCOM, true);

            txtProtocol.Text += gUploadResultJson_t + "\r\n";

            // Any return other than "0" starts the watchdog and waits for replies; "0" returns
            // control to the owner and closes without sending any bird.
            if (gUploadResultJson_t != "0")
            {
                timer1.Enabled = true;
            }
            else
            {
                frmPigeon _pigeonForm = (frmPigeon)Owner;
                _pigeonForm.startSync();
                Close();
            }
            #endregion -----------------------------------------
        }
        #region ----DB function----
        /// <summary>
        /// Only row id 1 is read; if it is missing, every sys field stays null.
        /// </summary>
        private void loadSys()
        {
            String strSQL = "";
            strSQL = "Select * From Sys where id = 1;";
            DataTable dtTable = new DataTable();
            dtTable = cnndb.GetSQLiteDataTable(strSQL);
            if (dtTable.Rows.Count > 0)
            {
                sysAssociationCode =dtTable.Rows[0]["AssociationCode"].ToString();
                sysClockCOM =dtTable.Rows[0]["ClockCOM"].ToString();
                sysReaderCOM =dtTable.Rows[0]["ReaderCOM"].ToString();
                sysClockMode =dtTable.Rows[0]["ClockMode"].ToString();
                sysClubNo =dtTable.Rows[0]["ClubNo"].ToString();
                sysTimeZone =dtTable.Rows[0]["TimeZone"].ToString();
                sysUsername =dtTable.Rows[0]["Username"].ToString();
            }
        }
        private void loadData()
        {
            loadSys();
        }
        #endregion
        #region ----Program function----

        /// <summary>
        /// 載入要上傳的鴿子
        /// </summary>
        private void LoadPigeonData()
        {
            // One counter per rejection reason; a single row can raise several of them.
            int pCount_PRingNo = 0;
            int pCount_Color = 0;
            int pCount_Feed = 0;
            int pCount_Other = 0;
            // Set to "Y" when row 1 is rejected so that row 2 is sent with continue false instead.
            string FirstRunMockNum = "";

            #region 載入鴿子訊息

            String strSQL = "Select * From Pigeons where 1=1";

            if (ploftNum != "")
            {
                // Doubling single quotes keeps the loft number inside the SQL string literal.
                strSQL = strSQL + " and LoftNo = '" + (ploftNum ?? "").Replace("'", "''") + "'";
            }
            strSQL += "  Order by autoinx;";
            DataTable dtTable = new DataTable();
            dtTable = cnndb.GetSQLiteDataTable(strSQL);

            progressBar1.Minimum = 0;
            // The maximum is the full row count, including rows that are later rejected.
            progressBar1.Maximum = dtTable.Rows.Count;
            lbl_tt.Text = dtTable.Rows.Count.ToString();

            pigeon_num = dtTable.Rows.Count;

            for (int i = 0; i < dtTable.Rows.Count; i++)
            {
                string strMACoriginal = "";
                string strJson = "Y";
                string strJsonTemp = "";
                // One-based row position used as the JSON id and the first part of the checksum
                // input; rejected rows leave gaps in these ids.
                int num = (i+1);

                // Row 1 gets continue false, and so does row 2 when row 1 was rejected; every
                // other row gets continue true.
                if (num == 1 || FirstRunMockNum == "Y")
                {
                    strJsonTemp = "{\"id\":@@num@,\"method\":\"PigeonData9\",\"params\":{\"continue\":false,"; //第1筆不需continue
                    FirstRunMockNum = "";
                }
                else
                {
                    strJsonTemp = "{\"id\":@@num@,\"method\":\"PigeonData9\",\"params\":{\"continue\":true,";
                }

                strJsonTemp = strJsonTemp.Replace("@@num@", num.ToString());
                // The checksum input is built in parallel: num, "PigeonData9", PRingNo, the
                // reordered RingNo and the reordered UID.
                strMACoriginal += num.ToString();

                strJsonTemp = strJsonTemp + "\"eringname\":\"@@PRingNo@\",";

                // A rejected field leaves its @@ placeholder in the text, but the row is discarded
                // anyway through strJson = "N".
                if (dtTable.Rows[i]["PRingNo"].ToString().Length > 20)
                {
                    strJson = "N";
                    pCount_PRingNo++;
                }
                else
                {
                    strJsonTemp = strJsonTemp.Replace("@@PRingNo@", dtTable.Rows[i]["PRingNo"].ToString());
                }
                strMACoriginal += "PigeonData9";
                strMACoriginal += dtTable.Rows[i]["PRingNo"].ToString();

                strJsonTemp = strJsonTemp + "\"eringnum\":\"@@ERingNo@\",";
                string old_ringnumtemp = "";
                if (dtTable.Rows[i]["RingNo"].ToString().Trim() != "")
                {
                    // Reverses the order of the first four two-character pairs, e.g. "12345678"
                    // becomes "78563412"; a non-blank value must have at least 8 characters or
                    // Substring throws.
                    old_ringnumtemp = dtTable.Rows[i]["RingNo"].ToString().Substring(6, 2) + dtTable.Rows[i]["RingNo"].ToString().Substring(4, 2)
                            + dtTable.Rows[i]["RingNo"].ToString().Substring(2, 2) + dtTable.Rows[i]["RingNo"].ToString().Substring(0, 2);
                }
                else
                {
                    old_ringnumtemp = "";
                }
                strJsonTemp = strJsonTemp.Replace("@@ERingNo@", old_ringnumtemp);
                strMACoriginal += old_ringnumtemp;

                strJsonTemp = strJsonTemp + "\"eringuid\":\"@@UID@\",";
                string uidtemp = "";
                if (dtTable.Rows[i]["UID"].ToString().Trim() != "")
                {
                    // Same pair reversal as RingNo, e.g. UID "A1B2C3D4" gives "D4C3B2A1".
                    uidtemp = dtTable.Rows[i]["UID"].ToString().Substring(6, 2) + dtTable.Rows[i]["UID"].ToString().Substring(4, 2)
                    + dtTable.Rows[i]["UID"].ToString().Substring(2, 2) + dtTable.Rows[i]["UID"].ToString().Substring(0, 2);
                }
                else
                {
                    uidtemp = "";
                }
                strJsonTemp = strJsonTemp.Replace("@@UID@", uidtemp);
                strMACoriginal += uidtemp;

                // ColorCode has a tighter limit than the ring number and feed: more than 10
                // characters rejects the row.
                strJsonTemp = strJsonTemp + "\"color\":\"@@Color@\",";
                //寫入鴿子顏色
                if (dtTable.Rows[i]["ColorCode"].ToString().Length >10)
                {
                    strJson = "N";
                    pCount_Color++;
                }
                else
                {
                    strJsonTemp = strJsonTemp.Replace("@@Color@", dtTable.Rows[i]["ColorCode"].ToString());
                }

                //寫入鴿子性別
                strJsonTemp = strJsonTemp + "\"gender\":\"@@Sex@\",";
                // Sex is inserted as stored, with no length check.
                strJsonTemp = strJsonTemp.Replace("@@Sex@", dtTable.Rows[i]["Sex"].ToString());

                strJsonTemp = strJsonTemp + "\"feed\":\"@@Feed@\",";
                if (dtTable.Rows[i]["Feed"].ToString().Length > 20)
                {
                    strJson = "N";
                    pCount_Feed++;
                }
                else
                {
                    strJsonTemp = strJsonTemp.Replace("@@Feed@", dtTable.Rows[i]["Feed"].ToString());
                }

                strJsonTemp = strJsonTemp + "\"code\":\"@@Code@\",";
                // A non-blank Code replaces the quoted placeholder, so it appears as a bare JSON
                // value (e.g. "code":5); a blank Code stays an empty string ("code":"").
                if(dtTable.Rows[i]["Code"].ToString().Trim() != "")
                {
                    strJsonTemp = strJsonTemp.Replace("\"@@Code@\"", dtTable.Rows[i]["Code"].ToString());
                }
                else
                {
                    strJsonTemp = strJsonTemp.Replace("@@Code@", dtTable.Rows[i]["Code"].ToString());
                }

                strJsonTemp = strJsonTemp + "\"nom\":\"@@NOM@\",";
                strJsonTemp = strJsonTemp.Replace("@@NOM@", dtTable.Rows[i]["NOM"].ToString());


                strJsonTemp = strJsonTemp + "\"checksum\":\"@@mac@\"";
                strJsonTemp = strJsonTemp + "}";
                strJsonTemp = strJsonTemp + "}";

                // Only num, the method name, the ring fields and the UID feed the MD5; color,
                // gender, feed, code and nom are not covered.
                string mactemp = _DeviceV9.Get32MD5One(strMACoriginal);
                strJsonTemp = strJsonTemp.Replace("@@mac@", mactemp.ToString());

                // Non-ASCII text anywhere in the finished command rejects the row.
                if (function.IsASCII_Text(strJsonTemp))
                {
                }
                else
                {
                    strJson = "N";
                    pCount_Other++;
                }

                if (strJson.Equals("Y"))
                {
                    lsbPigeon.Items.Add(strJsonTemp);
                }
                else
                {
                    // Keeps pigeon_num equal to the number of queued commands.
                    pigeon_num--;
                    if (num == 1)
                    {
                        FirstRunMockNum = "Y";
                    }
                }
                
            }


            // Counts failed checks, not rows: a row with both a long ring number and a long color
            // adds 2.
            UploadErrorCount = pCount_PRingNo+ pCount_Color + pCount_Feed + pCount_Other;
            #endregion
        }
        /// <summary>
        /// --V9 端口卡片接收
        /// </summary>
        private void port_whenGetNew()
        {
            // Runs on the UI thread through Invoke; it first handles result9 replies by JSON
            // method, then text replies by _DeviceV9.response.
            WhenGetNew act1 = () =>
            {
                // Any reply resets the watchdog, even one that fails to parse below.
                tCount = 0;
                txtResult.AppendText(_DeviceV9.buff);
                txtResult.AppendText("\r\n");

                //--Json資料處理 PigeonData9 ----------------------
                JObject ResultJson = JObject.Parse(_DeviceV9.buff);
                var resultID = (string)ResultJson["id"];
                var resultmethod = (string)ResultJson["method"];
                var resultresult = (string)ResultJson["result"];

                //------PigeonData9-----
                switch (resultmethod)
                {
                    case "result9":
                        if (resultresult == ("0"))
                        {
                            // With 3 queued birds, indexes 0, 1 and 2 are sent; a success reply
                            // while SendPigeonitem is 2 (3 - 1) finishes the upload.
                            if (SendPigeonitem == (pigeon_num - 1))
                            {
                                timer1.Enabled = false;
                                progressBar1.Value = SendPigeonitem + 1;
                                lbl_i.Text = SendPigeonitem.ToString();

                                frmPigeon _pigeonForm = (frmPigeon)Owner;
                                _pigeonForm._TransferPigeonV9.UploadErrorCount = UploadErrorCount;
                                _pigeonForm.startSync();
                                Close();
                                // Called after Close, using the loft and device values set by the
                                // caller.
                                sub.AddDevice(sysClubNo, loftNum, deviceId);
                            }
                            else if (_DeviceV9.SendPigeon)
                            {
                                // Advances only while the device's SendPigeon flag is set;
                                // otherwise the chain waits for another reply or the watchdog.
                                SendPigeonitem++;
                                SendPigeon(SendPigeonitem);
                            }
                        }
                        else
                        {
                            // An id of "0" with result "2" asks the device how many birds it
                            // already holds instead of showing an error; the PigeonCount reply
                            // decides how to continue.
                            if (resultID == ("0") && resultresult == ("2"))
                            {
                                txtProtocol.Text += _DeviceV9.V9_PigeonCount(sysClockCOM, true, "log") + "\r\n";
                            }
                            else
                            {
                                DeviceV9_Result_result(resultresult);
                            }
                        }
                        break;
               

                    default:
                        break;
                }

                //--文字回应 ----------------------
                switch (_DeviceV9.response)
                {
                    //串口回复PigeonAllDelete;在这里才开始写鸽
                    case "PigeonAllDel OK ! \r\n":
                        // Upload starts here, at index 0; with an empty list, SendPigeon(0) sends
                        // nothing.
                        _DeviceV9.pigeon_num = lsbPigeon.Items.Count;
                        SendPigeonitem = 0;
                        SendPigeon(SendPigeonitem);
                        break;

                    //--串口回复PigeonCount
                    case "PigeonCount OK ! \r\n":
                        int pigeoncount = (int)JObject.Parse(_DeviceV9.buff)["params"]["num"];
                        
                        // The device holds num birds, so index num is the first one missing, e.g.
                        // a count of 4 resumes with the fifth queued command.
                        if (pigeoncount < pigeon_num)
                        {
                            SendPigeonitem = (int)JObject.Parse(_DeviceV9.buff)["params"]["num"];
                            _DeviceV9.item = (int)JObject.Parse(_DeviceV9.buff)["params"]["num"];
                            SendPigeon(SendPigeonitem);
                        }
                        else if (pigeoncount == pigeon_num)
                        {
                            // The close runs from a 10 ms one-shot timer, so the form closes after
                            // this handler and the Invoke call have returned.
                            Timer timer = new Timer();
                            timer.Interval = 10;
                            timer.Tick += (s, args) =>
                            {
                                timer.Stop();

                                frmPigeon _pigeonForm = (frmPigeon)Owner;
                                _pigeonForm._TransferPigeonV9.UploadErrorCount = UploadErrorCount;
                                _pigeonForm.startSync();
                                Close();
                                sub.AddDevice(sysClubNo, loftNum, deviceId);
                            };
                            timer.Start();
                        }
                        else
                        {
                            // The device holds more birds than queued, so everything is deleted
                            // again and the delete reply restarts from index 0.
                            _DeviceV9.item = 0;
                            txtProtocol.Text += _DeviceV9.V9_PigeonAllDelete(sysClockCOM, true) + "\r\n";
                            timer1.Enabled = true;
                        }
                       
                        break;

                    default:
                        break;
                }
            };

            try
            {
                // act1 runs only when whenGetNew fires on a thread other than the form's; Invoke
                // rethrows exceptions from act1, such as JSON parse errors, and they are swallowed
                // here.
                if (this.InvokeRequired)
                    this.Invoke(act1);
            }
            catch (Exception)
            { }
        }


        /// <summary>
        /// 寫鴿子
        /// </summary>
        /// <param name="Pigeonitem"></param>
        private void SendPigeon(int Pigeonitem)
        {
            // Out-of-range indexes are ignored, so a resume count at or past the end sends
            // nothing.
            if (Pigeonitem < pigeon_num)
            {
                progressBar1.Value = (Pigeonitem + 1);
                // The label shows the zero-based index while the progress bar uses index + 1.
                lbl_i.Text = (Pigeonitem).ToString();
                string jsonStr = lsbPigeon.Items[Pigeonitem].ToString();
                txtProtocol.Text += _DeviceV9.V9_PigeonSet(sysClockCOM, true, jsonStr) + "\r\n";
            }
        }

        #endregion

        #region ----彈跳式訊息----
        private void timer1_Tick(object sender, EventArgs e)
        {
            // The timer stops while the tick runs and is re-armed at the end only if birds are
            // still queued and the form is visible.
            timer1.Enabled = false;

            // tCount goes from 0 to 6 over six ticks, so the seventh silent tick, about 3.5 s
            // after the last reply, reaches this branch.
            if (tCount > 5)
            {
                tCount = 0;

                // Unsubscribing and disconnecting before the modal dialog stops replies from being
                // processed while the user decides.
                _DeviceV9.whenGetNew -= new WhenGetNew(port_whenGetNew);
                _DeviceV9.DisconnectDevice(false);

                Application.DoEvents();

                DialogResult result = MessageBox.Show(this,
                ReadXMLAlert.Read("frmUpload_V9_Continue_Question", this),
                ReadXMLAlert.Read("MessageboxTitle", this),
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question);

                if (result == DialogResult.Yes)
                {
                    _DeviceV9.whenGetNew -= new WhenGetNew(port_whenGetNew);
                    _DeviceV9.whenGetNew += new WhenGetNew(port_whenGetNew);
                    // Resuming asks for the device's stored count; the PigeonCount reply in
                    // port_whenGetNew picks the next index.
                    txtProtocol.Text += _DeviceV9.V9_PigeonCount(sysClockCOM, true, "log") + "\r\n"; ;

                }
                else
                {
                    // Emptying the list also keeps the check below from re-arming the watchdog.
                    lsbPigeon.Items.Clear();

                    frmPigeon _pigeonForm = (frmPigeon)Owner;
                    _pigeonForm.startSync();
                    Close();
                }
            }
            else
            {
                tCount++;
            }
            // Keeps watching while the form is open, the last bird's reply included.
            if ((lsbPigeon.Items.Count != 0) && Visible)
            {
                timer1.Enabled = true;
            }
        }

        #endregion
        #region ----Event----

        /// <summary>
        /// 按鈕取消操作
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {

            // Stops the watchdog and detaches from the device before closing, so no later reply or
            // tick acts on the closed form.
            timer1.Enabled = false;
            _DeviceV9.whenGetNew -= new WhenGetNew(port_whenGetNew);
            _DeviceV9.DisconnectDevice(false);
            frmPigeon _pigeonForm = (frmPigeon)Owner;
            _pigeonForm.startSync();
            Close();
        }
        /// <summary>
        /// 檢查 V9 device 結果
        /// </summary>
        /// <param name="result"></param>
        private void DeviceV9_Result_result(string result)
        {
            // Stopping the watchdog here means it is not re-armed after an error; the form stays
            // open until the user presses Cancel.
            timer1.Enabled = false;
            switch (result)
            {
                case "1":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmUpload_V9_DeviceError_Busy"
                        , this),
                ReadXMLAlert.Read("MessageboxTitle", this),
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);

                    break;

                case "2":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmUpload_V9_DeviceError_Format",
                this),
                ReadXMLAlert.Read("MessageboxTitle", this),
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
                    break;

                case "3":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmUpload_V9_DeviceError_Method",
                this),
                ReadXMLAlert.Read("MessageboxTitle", this),
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
                    break;

                case "4":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmUpload_V9_DeviceError_MD5",
                this),
                ReadXMLAlert.Read("MessageboxTitle", this),
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
                    break;


                case "5":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmUpload_V9_DeviceError_Error",
                this),
                ReadXMLAlert.Read("MessageboxTitle", this),
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
                    break;
                case "6":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmUpload_V9_DeviceError_TimeOut",
                this),
                ReadXMLAlert.Read("MessageboxTitle", this),
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
                    break;

                case "7":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmUpload_V9_DeviceError_Para",
                this),
                ReadXMLAlert.Read("MessageboxTitle", this),
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
                    break;
                case "8":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmUpload_V9_DeviceError_RaceOpen",
                this),
                ReadXMLAlert.Read("MessageboxTitle", this),
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
                    break;
                // Codes outside 1 to 8 show no message.
                default:

                    break;

            }
        }
        #endregion


        #endregion

        private void frmUpload_Shown(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Typed shape of a device reply with numeric id and result fields.
        /// </summary>
        public class Result
        {
            public uint id { get; set; }
            public string method { get; set; }
            public uint result { get; set; }
        }
        /// <summary>
        /// Typed shape of record parameters: device, loft and race ids, a count and a checksum.
        /// </summary>
        public class Records_Params
        {
            public string deviceid { get; set; }
            public string loftid { get; set; }
            public string raceid { get; set; }
            public ushort arinum { get; set; }
            public string checksum { get; set; }
        }
    }
}
