/*
 * Uploads pigeon records from the local SQLite database to a clock device over a serial port, then
 * hands control back to the owning form. On load the form reads system settings such as the COM
 * port, club, association and time zone, then creates the device object and subscribes to its
 * events. When shown it runs AddPigeon, calls startSync on the owner and closes. Every exchange
 * with the device follows one order: open the port, derive the device ID and password
 * (ClockDeviceNo), exchange random values to set the session key (GetRandom), send commands, then
 * close. Pigeons go three per connection, and the field x lets a retry resume at the pigeon that
 * failed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using PigeonEuropeanVersion;

namespace BrivaRen.Pigeon
{
    public partial class frmUpload : Form
    {
        public string[] aryTagID = new string[9999];
        public static string _data;
        private PigeonDevice _pigeonDevice;
        /// <summary>
        /// Upload-mode bit flags: the SMS flags use the low nibble and the GPRS flags the high
        /// nibble, so modes combine by OR, e.g. 0x10 | 0x20 | 0x40 = 0x70.
        /// </summary>
        private const int RECORD_SMS_TRAIN = 0x4;
        private const int RECORD_SMS_RACE = 0x2;
        private const int RECORD_SMS_STATE = 0x1;
        private const int RECORD_GPRS_TRAIN = 0x40;
        private const int RECORD_GPRS_RACE = 0x20;
        private const int RECORD_GPRS_STATE = 0x10;

        // 伃建構
        public frmUpload()
        {
            InitializeComponent();
        }

        // 伃時ید入
        private void frmUpload_Load(object sender, EventArgs e)
        {
            // Settings are loaded first so that sysClockCOM and the club and association codes are
            // already set when AddPigeon later opens the port.
            loadData();

            _pigeonDevice = new PigeonDevice();       // 実伃PigeonDevice

            _pigeonDevice.OnSendCmd += OnSendCmd;
            _pigeonDevice.OnReceived += OnReceived;
            _pigeonDevice.OnJsonCreated += OnJsonCreated;
            _pigeonDevice.OnJsonReceived += OnJsonReceived;

            Application.DoEvents();

            // Resetting x makes the first AddPigeon call start at the first pigeon row.
            x = 0;
        }


        // 伃時ү行
        private void frmUpload_Shown(object sender, EventArgs e)
        {
            try
            {
                // AddPigeon runs on the UI thread, so the form only repaints and takes clicks
                // through the DoEvents calls inside it. Control reaches startSync after a
                // finished, cancelled or early-returned upload.
                AddPigeon();
                Application.DoEvents();
                // The cast needs the owner to be a frmPigeon; otherwise the InvalidCastException
                // lands in the catch below, which only closes the port.
                frmPigeon frm = (frmPigeon)Owner;
                frm.startSync(); 
                Close();
            }
            catch (Exception)
            {
                COMClose();
            }
        }
         //伃除
        private void btnCancel_Click(object sender, EventArgs e)
        {
               // AddPigeon checks _cancelled between pigeons, and its DoEvents calls let this
               // click run while an upload is in progress. The current pigeon finishes before the
               // loop stops.
               _cancelled = true;
               _pigeonDevice.Clear();
               _pigeonDevice.Close();
               Close();
        }

        int x = 0;
        private bool _cancelled;

        /// <summary>
        /// Doubles single quotes so the value stays inside a SQL string literal, e.g. O'Neil
        /// becomes O''Neil. Null becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        // V8電子繫入
        private void AddPigeon()
        {
            int i = 0;
            try
            {

                // Starting from x lets a retry from the catch block resume at the pigeon that
                // failed instead of re-sending earlier ones.
                if (x != 0)
                {
                    i = x;
                }
                else
                {
                    i = 0;
                }


                // Loft and clock details are sent in their own connection, and only when a loft
                // number was given.
                if (ploftNum != "")
                {
                    if (!COMOpen()) return;
                    ClockDeviceNo();
                    GetRandom();
                    #region 賽鴿場入Clock clock
                    string strLoft = "";                                                                                     //賽鴿場
                    // LIMIT 1 means only the first matching loft row is used.
                    strLoft = "Select * From Lofts where LoftNo = '" + SqlText(ploftNum) + "' LIMIT 1";
                    DataTable DTLoft = new DataTable();
                    DTLoft = cnndb.GetSQLiteDataTable(strLoft);
                    if (DTLoft.Rows.Count > 0) 
                    {
                        Dictionary<string, object> dataLoft = new Dictionary<string, object>();
                        dataLoft.Add("LoftNum", ploftNum);
                        dataLoft.Add("OwnerName", DTLoft.Rows[0]["LoftName"].ToString());
                        dataLoft.Add("Street", DTLoft.Rows[0]["Street"].ToString());
                        dataLoft.Add("City", DTLoft.Rows[0]["City"].ToString());
                        dataLoft.Add("PhoneNo", DTLoft.Rows[0]["Tel"].ToString());
                        _pigeonDevice.SetLoftInfo(dataLoft);
                        
                        Dictionary<string, object> dataClock = new Dictionary<string, object>();
                        dataClock.Add("Email", DTLoft.Rows[0]["Email"].ToString());
                        // Replace removes that exact literal wherever it appears, so a coordinate
                        // field holding only that text is sent as an empty string.
                        dataClock.Add("LoftLon", DTLoft.Rows[0]["lo"].ToString().Replace("    °  '  .   \"", ""));
                        dataClock.Add("LoftLat", DTLoft.Rows[0]["la"].ToString().Replace("    °  '  .   \"", ""));
                        dataClock.Add("ClubCode", sysClubNo);
                        dataClock.Add("AssocCode", sysAssociationCode);
                        // SetLoftInfo is called a second time with a different set of keys:
                        // contact and club data first, then email, coordinates and codes.
                        _pigeonDevice.SetLoftInfo(dataClock); 
		                #endregion
                    }
                    COMClose();
                }
             
                #region 鴿子資人Clock
                string str = "";                                                                                     //鴿子資
                // The "1=1" condition lets the optional loft filter be appended with " and". With
                // no loft number, every pigeon is selected.
                str = "Select * From Pigeons where 1=1";
                if (ploftNum != "")
                {
                    str = str + " and LoftNo = '" + SqlText(ploftNum) + "'";
                }
                str = str + "  Order by autoinx;";
                DataTable DTPigeons = new DataTable();
                DTPigeons = cnndb.GetSQLiteDataTable(str);

                progressBar1.Minimum = 0;
                // Value is later set to i + 1, so the bar reaches Maximum as the last row is sent.
                progressBar1.Maximum = DTPigeons.Rows.Count;   //最大值為所有口量

                if (DTPigeons.Rows.Count > 0)
                {
                    lbl_tt.Text = DTPigeons.Rows.Count.ToString();

                    // Each pass opens one connection and sends up to three pigeons. For example, 7
                    // rows need three connections covering rows 0–2, 3–5 and 6, and the inner
                    // check skips the unused steps of the last pass.
                    while (i < DTPigeons.Rows.Count && !_cancelled)
                    {

                        if (_pigeonDevice != null)
                        {
                            if (!COMOpen()) return;
                            ClockDeviceNo();
                            GetRandom();
                            #region upload 3pcs
                            for (int @do = 0; @do < 3; @do++)
                            {
                        
                                if (i < DTPigeons.Rows.Count && !_cancelled)
                                {
                                    progressBar1.Value = i + 1;                    
                                    lbl_i.Text = (i + 1).ToString();

             
                                    Dictionary<string, object> data3 = new Dictionary<string, object>();
                                    // A pigeon with no chip ID is sent with eight zeros in its
                                    // place.
                                    if (DTPigeons.Rows[i]["UID"].ToString() == "")  //Chip ID
                                    {
                                        data3.Add("Uid", "00000000");
                                    }
                                    else
                                    {
                                        data3.Add("Uid", DTPigeons.Rows[i]["UID"].ToString()); //Chip ID
                                    }
                                    if (DTPigeons.Rows[i]["RingNo"].ToString() == "")
                                    {
                                        data3.Add("EringNum", DTPigeons.Rows[i]["RingNo"].ToString());
                                    }
                                    else
                                    {
                                        // Ring numbers longer than 8 characters are cut to their
                                        // first 8, e.g. "TW2015123456" is sent as "TW201512". An
                                        // empty ring number is sent as empty.
                                        data3.Add("EringNum", DTPigeons.Rows[i]["RingNo"].ToString().Length > 8 ? DTPigeons.Rows[i]["RingNo"].ToString().Substring(0, 8) : DTPigeons.Rows[i]["RingNo"].ToString()); //e環號碼
                                    }
                                    data3.Add("Assigned", true); //鴿子是否可供比賽使用中國大陸不使用
                                    data3.Add("Test", false); //是否總會
                                    data3.Add("AssocCode", DTPigeons.Rows[i]["AssociationCode"].ToString());  //協會代號
                                    data3.Add("Color", DTPigeons.Rows[i]["ColorCode"].ToString());  //花色代號
                                    int birthYear;
                                    // TryParse leaves birthYear at 0 when the stored year is empty
                                    // or not numeric, so the upload does not fail on it.
                                    int.TryParse(DTPigeons.Rows[i]["BirthYear"].ToString(), out birthYear);
                                    data3.Add("Year", birthYear);//出生年
                                    // "H" maps to 0 and "C" to 1. Any other value, including
                                    // empty, maps to 2.
                                    if (DTPigeons.Rows[i]["Sex"].ToString() == "H")
                                    {
                                        data3.Add("Sex", 0x0);  //雄
                                    }
                                    else
                                    {
                                        if (DTPigeons.Rows[i]["Sex"].ToString() == "C")
                                        {
                                            data3.Add("Sex", 0x1);  //雌
                                        }
                                        else
                                        {
                                            data3.Add("Sex", 0x2);  //性別
                                        }
                                    }
                                    data3.Add("RegNum", DTPigeons.Rows[i]["RegNumber"].ToString());  //RegNumber
                                    data3.Add("assocNum", DTPigeons.Rows[i]["PRingNo"].ToString()); //協會環號
                                    string sResult = _pigeonDevice.SavePigeon(data3);
                                    // Success is recognised only by this exact JSON text. Any
                                    // other reply is shown, but the loop still advances to the
                                    // next pigeon.
                                    if (sResult != "{\"result\":null}")
                                    {
                                        MessageBox.Show("Error:"+sResult);
                                    }
                                    _pigeonDevice.SendTip("Upload Pigeon " + (i + 1).ToString());
                                    Application.DoEvents();
                                    i++;
                                }
                            }
                            COMClose();
                            #endregion
                        }
                        else
                        {
                            Application.DoEvents();
                        }



                    }
                    // A cancelled upload returns without sending the success tip and without
                    // registering the device.
                    if (_cancelled)
                    {
                        return;
                    }
                    if (!COMOpen()) return;
                    ClockDeviceNo();
                    GetRandom();
                    _pigeonDevice.SendTip("Upload Pigeon Success");
                    Application.DoEvents();
                    _pigeonDevice.SendTip("");
                    COMClose();

                    // Registers the device with loftNum and deviceId as set by the most recent
                    // ClockDeviceNo call.
                    sub.AddDevice(sysClubNo, loftNum, deviceId); //2015.06.16

                }

                #endregion
            }
            catch (Exception)
            {
                // An exception inside the loop happens before i++, so i still points at the pigeon
                // that failed.
                _pigeonDevice.Clear();
                COMClose();

                try
                {
                    DialogResult key = MessageBox.Show(this, ReadXMLAlert.Read("frmUpload_Continue_Question", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (key == DialogResult.Yes)
                    {
                        // Yes retries by calling AddPigeon again from index i. Each further
                        // failure asks again and nests one call deeper.
                        x = i;
                        AddPigeon();
                    }
                    else  //key == DialogResult.No
                    {
                        _pigeonDevice.Clear();
                        Close();
                    }
                }
                catch (Exception)
                {
                    // Reached only when asking the question or clearing and closing the device
                    // throws. A retried AddPigeon handles its own exceptions.
                    MessageBox.Show(this, ReadXMLAlert.Read("frmUpload_V8Clock_Notconnected", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Close();
                }

            }
        }

        // 駛接LoftInfo   //Clock
        private bool COMOpen()
        {
            try
            {
                // Opens the clock's COM port at 9600 baud. On failure it warns the user, closes
                // the device and the form, and returns false, so every caller returns at once.
                _pigeonDevice.Open(sysClockCOM, 9600);
                return true;
            }
            catch (Exception)
            {
                MessageBox.Show(this, ReadXMLAlert.Read("frmUpload_V8Clock_Notconnected", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                _pigeonDevice.Close();
                Close();
                return false;
            }

        }

        /// <summary>
        /// Swallows exceptions so it can run from catch blocks or after the port has already been
        /// closed.
        /// </summary>
        private void COMClose()
        {
            try
            {
                _pigeonDevice.Close();
            }
            catch (Exception)
            {

            }
        }

        // LoftInfo
        public string ploftNum;
        /// <summary>
        /// Set by ClockDeviceNo on each connection: loftNum from GetDeviceID, deviceId as hex text,
        /// and pwd derived from deviceId.
        /// </summary>
        public string loftNum;
        public string deviceId;
        public string pwd;
        /// <summary>
        /// Must run before GetRandom, which hashes pwd. Each of the four _deviceId bytes becomes
        /// two hex digits, e.g. {0x12,0x34,0xAB,0x0C} gives "1234AB0C". Those 8 ASCII bytes are
        /// DES-encrypted with the key set here and a zero IV.
        /// </summary>
        private void ClockDeviceNo()
        {
            loftNum = _pigeonDevice.GetDeviceID();                           // 取得Clock PC編
            deviceId = _pigeonDevice._deviceId[0].ToString("X2") + _pigeonDevice._deviceId[1].ToString("X2") +
                       _pigeonDevice._deviceId[2].ToString("X2") + _pigeonDevice._deviceId[3].ToString("X2");
            DESCryptoServiceProvider DEScryptoServices = new DESCryptoServiceProvider();
            DEScryptoServices.Key = new[] { (byte)0x01, (byte)0x23, (byte)0x45, (byte)0x67, (byte)0x89, (byte)0xAB, (byte)0xCD, (byte)0xEF }; // placeholder key
            DEScryptoServices.IV = new byte[8];
            byte[] bt = Encoding.ASCII.GetBytes(deviceId);
            var ms = new MemoryStream();
            var cse = new CryptoStream(ms, DEScryptoServices.CreateEncryptor(), CryptoStreamMode.Write);
            cse.Write(bt, 0, bt.Length);
            // With the default PKCS7 padding, 8 input bytes encrypt to 16 bytes (32 hex digits).
            // Keeping the first 16 digits keeps only the first cipher block.
            cse.FlushFinalBlock();
            var stemp = new StringBuilder();
            foreach (var i in ms.ToArray())
            {
                stemp.AppendFormat("{0:X2}", i);
            }
            pwd = stemp.ToString().Substring(0, 16);
        }


        //************  V8 Reader內部程式供	 *******************
        private void GetRandom()
        {
            // Sets the session key the device uses for later commands. It puts four fresh random
            // bytes into _pcRandom before ExchangeRandom, which fills devRandom and md5 with four
            // bytes each.
            var devRandom = new byte[4];
            var md5 = new byte[4];

            var pcRandom = new byte[4];
            using (var rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(pcRandom);
            }
            _pigeonDevice._pcRandom[0] = pcRandom[0];
            _pigeonDevice._pcRandom[1] = pcRandom[1];
            _pigeonDevice._pcRandom[2] = pcRandom[2];
            _pigeonDevice._pcRandom[3] = pcRandom[3];

            _pigeonDevice.ExchangeRandom(devRandom, md5);

            string msg = "device random:" + String.Format("{0:X2} {1:X2} {2:X2} {3:X2}", devRandom[0], devRandom[1], devRandom[2], devRandom[3]);
            msg += " md5 from device:" + string.Format("{0:X2} {1:X2} {2:X2} {3:X2}", md5[0], md5[1], md5[2], md5[3]);

            // Only the first 12 + pwd.Length bytes are hashed: PC random, device random, device
            // ID, then the password characters (28 bytes for a 16-digit pwd). The rest of the
            // 255-byte buffer is ignored.
            byte[] strTmp = new byte[255];
            strTmp[0] = _pigeonDevice._pcRandom[0];
            strTmp[1] = _pigeonDevice._pcRandom[1];
            strTmp[2] = _pigeonDevice._pcRandom[2];
            strTmp[3] = _pigeonDevice._pcRandom[3];
            strTmp[4] = devRandom[0];
            strTmp[5] = devRandom[1];
            strTmp[6] = devRandom[2];
            strTmp[7] = devRandom[3];
            strTmp[8] = _pigeonDevice._deviceId[0];
            strTmp[9] = _pigeonDevice._deviceId[1];
            strTmp[10] = _pigeonDevice._deviceId[2];
            strTmp[11] = _pigeonDevice._deviceId[3];

            for (int i = 0; i < pwd.Length; i++)
            {
                // pwd holds hex digits, so each character fits in one byte as its ASCII code.
                strTmp[12 + i] = (byte)(pwd[i]);
            }

            var md5Proc = new MD5CryptoServiceProvider();
            var pwdHash = md5Proc.ComputeHash(strTmp, 0, (12 + pwd.Length));

            for (int i = 0; i < 8; i++)
            {
                // The session key is hash bytes 4 to 11. Bytes 0 to 3 are used for the comparison
                // with the device's md5.
                _pigeonDevice._sessionKey[i] = pwdHash[4 + i];
            }

            // The result is only appended to the local msg text. Execution continues either way.
            if ((md5[0] == pwdHash[0]) && (md5[1] == pwdHash[1]) && (md5[1] == pwdHash[1]) && (md5[1] == pwdHash[1]))
            {
                msg += ",Verify: OK!";
            }
            else
            {
                msg += ",Verify: Failed!";
            }

            // 運算法
        }

        // Event
        private void OnJsonCreated(string cmdJson)
        {
        }

        private void OnJsonReceived(string cmdJson)
        {
        }

        private void OnSendCmd()
        {
        }

        //  event
        private void OnReceived()
        {
        }


        // wait
        private void frmDownload_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// Builds clock settings and sends them through SetLoftInfo. Per the constants above,
        /// uploadMode 0x70 combines GPRS state 0x10, race 0x20 and train 0x40.
        /// </summary>
        private void ClockSetting()
        {
            var cmdData = new Dictionary<string, object>();
            cmdData.Add("HostIp", "www.clockserver.example");  //對時主機ip
            cmdData.Add("HostPath", "/SendGPRS");  //主機路徑
            cmdData.Add("Apn", "internet");//APN, TWM = fetnet
            cmdData.Add("notifyMode", 0x2);  //震動模式(0x01=重要訊息,0x02=所有事件)
            cmdData.Add("uploadMode", 0x70);  //0x10=State 0x20=race,0x40pletyRace, 0x04=sms, 0x02=topspeed
            cmdData.Add("UploadInterval", int.Parse("7200"));  //上傳間隔 s

            // The time zone is stored in hours and sent in seconds, e.g. "8" becomes 28800.
            // Convert.ToInt32 throws on a non-numeric value.
            int timeZone = Convert.ToInt32(sysTimeZone) * 3600;
            cmdData.Add("timeZone", int.Parse(timeZone.ToString()));  //手錶時區，unit is seconds ==> 包含夏令時區

            _pigeonDevice.SetLoftInfo(cmdData);  //程
        }

        #region reader variables
        private string sysClockCOM;
        private string sysReaderCOM;
        private string sysClockMode;
        private string sysAssociationCode;
        private string sysClubNo;

        private string sysTimeZone;
        #endregion

        /// <summary>
        /// Only the Sys row with id 1 is read. If it is missing, every sys field stays null,
        /// including the COM port later passed to Open.
        /// </summary>
        private void loadSys()
        {
            string strData = "";
            #region 入System Setting
            strData = "Select * From Sys where id = 1;";
            DataTable DT = new DataTable();
            DT = cnndb.GetSQLiteDataTable(strData);
            if (DT.Rows.Count > 0) 
	        {
                sysAssociationCode = DT.Rows[0]["AssociationCode"].ToString(); 
                sysClockCOM = DT.Rows[0]["ClockCOM"].ToString();
                sysReaderCOM = DT.Rows[0]["ReaderCOM"].ToString();
                sysClockMode = DT.Rows[0]["ClockMode"].ToString();
                sysClubNo = DT.Rows[0]["ClubNo"].ToString();
                sysTimeZone = DT.Rows[0]["TimeZone"].ToString();
	        }
	        #endregion
        }

        private void loadData()//聽資
        {
            loadSys();//cnndb用
        }

        /// <summary>
        /// Pairs display text with an id. ToString returns the text, so a list control shows the
        /// text while the id travels with the item.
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
    }
}
