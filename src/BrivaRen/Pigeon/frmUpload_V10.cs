/*
 * Uploads the pigeon records in the local SQLite Pigeons table to a V10 device over a serial port,
 * as a request and reply exchange. On load it reads the Sys settings, validates each row,
 * serializes it to JSON in a hidden list box, and then asks the device to delete all pigeons. Each
 * device reply comes in through the whenGetNew callback, runs on the UI thread, and sets off the
 * next step: sending a record by index, finishing, or deleting and starting over. timer10 is a
 * reply watchdog that offers a retry, and both finishing and cancelling hand control back to the
 * owning frmPigeon through startSync before closing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using NPOI.SS.Formula.Functions;

namespace BrivaRen.Pigeon
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using V10_;

    public class frmUpload_V10 : Form
    {
        /// <summary>
        /// Device wrapper created in Load; its buff holds the latest raw reply, which the callback
        /// parses.
        /// </summary>
        V10_.DeviceV10 _DeviceV10;
        /// <summary>
        /// Serial port name from the Sys row, passed to every device request.
        /// </summary>
        string sysClockCOM = "";

        string sysReaderCOM = "";
        string sysClockMode = "";
        string sysAssociationCode = "";      //組織名稱
        string sysClubNo = "";               //LoftNo
        string sysTimeZone = "";             //時區
        string sysUsername = "";
        
        //鳩 篩選條件用
        public string ploftNum;
        /// <summary>
        /// The device's own device number, loft number and system id must match this, ploftNum and
        /// sysClubNo before counting continues; the same values are passed to sub.AddDevice once
        /// the upload finishes.
        /// </summary>
        public string pdeviceId;
        /// <summary>
        /// 通訊計數
        /// </summary>
        public int tCountV10 = 0;

        /// <summary>
        /// Filled from a DevInfoGet10 reply and checked in DevInfoV10_Confirm; Req_DevInfoGet10
        /// resets it so an earlier reply cannot pass the check.
        /// </summary>
        V10_.DeviceV10.DevInfoGet10_Params _DeviceV10Info = new V10_.DeviceV10.DevInfoGet10_Params();

        /// <summary>
        /// Count of rows that passed validation, which equals lsbPigeon.Items.Count because each
        /// row adds either one item or one error.
        /// </summary>
        Int32 pigeon_num = 0;
        /// <summary>
        /// Rows rejected while loading; on success the count is handed to the parent's
        /// _TransferPigeonV10.
        /// </summary>
        int UploadErrorCount = 0;
        /// <summary>
        /// Zero-based list index of the record being sent; a PigeonCount10 reply overwrites it with
        /// the device's count.
        /// </summary>
        int SendPigeonitem = 0;


        public frmUpload_V10()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// _DeviceV10 must exist before LoadPigeonData because building each record calls its
        /// Get32MD5One, and loadSys must run first because the delete request needs sysClockCOM.
        /// </summary>
        private void frmUpload_Load(object sender, EventArgs e)
        {
            this.loadSys();
            Application.DoEvents();

            _DeviceV10 = new V10_.DeviceV10();

            //資料格式檢查
            LoadPigeonData(this.ploftNum);

            // Detaching before attaching keeps a single subscription, so a reply is never handled
            // twice.
            _DeviceV10.whenGetNew -= new WhenGetNew(port_whenGetNew_V10);
            _DeviceV10.whenGetNew += new WhenGetNew(port_whenGetNew_V10);
            // The timeout prompt comes on the tick after tCountV10 passes DeviceV10.tCountMax, so
            // roughly (tCountMax + 2) ticks of 500 ms with no reply.
            timer10.Interval = 500;

            // If the delete request cannot be sent, the upload is abandoned before it starts; if
            // it can, the rest of the work is driven by device replies.
            if (!Req_PigeonAllDel10())
            {
                frmPigeon parentForm = (frmPigeon)this.Owner;
                parentForm.startSync();
                this.Close();
            }


        }

        /// <summary>
        /// Only the row with id 1 is read; if it is missing, every setting stays an empty string.
        /// </summary>
        private void loadSys()
        {
            string sqlstr = "";

            sqlstr = "Select * From Sys where id = 1;";
            System.Data.DataTable dt1 = new System.Data.DataTable();
            dt1 = cnndb.GetSQLiteDataTable(sqlstr);

            if (dt1.Rows.Count > 0)
            {
                this.sysAssociationCode = dt1.Rows[0]["AssociationCode"].ToString();
                this.sysClockCOM = dt1.Rows[0]["ClockCOM"].ToString();
                this.sysReaderCOM = dt1.Rows[0]["ReaderCOM"].ToString();
                this.sysClockMode = dt1.Rows[0]["ClockMode"].ToString();
                this.sysClubNo = dt1.Rows[0]["ClubNo"].ToString();
                this.sysTimeZone = dt1.Rows[0]["TimeZone"].ToString();
                this.sysUsername = dt1.Rows[0]["Username"].ToString();
            }
        }

        /// <summary>
        /// Maximum string length per column; a row that goes over any one of them is skipped and
        /// counted as an error.
        /// </summary>
        private static readonly Dictionary<string, int> ParamLengthRules = new Dictionary<string, int>
        {
            { "PRingNo", 20 },
            { "ColorCode", 10 },
            { "Feed", 20 },
            { "NOM", 20 }
        };

        /// <summary>
        /// The LoftNo filter is added only for a non-empty value, with single quotes doubled; a
        /// null value passes the check and filters on LoftNo = ''.
        /// </summary>
        private void LoadPigeonData(string strLoftNo)
        {
            string sqlstr = "Select * From Pigeons where 1=1";

            if (strLoftNo != "")
            {
                sqlstr = sqlstr + " and LoftNo = '" + (strLoftNo ?? "").Replace("'", "''") + "'";
            }

            sqlstr += " Order by autoinx;";


            System.Data.DataTable dt1 = new System.Data.DataTable();
            dt1 = cnndb.GetSQLiteDataTable(sqlstr);

            for (int i = 0; i < dt1.Rows.Count; i++)
            {
                // Set to "N" by a length or Code failure, which keeps the row out of the list.
                string CheckSucceed = "Y";// 檢查資料庫正確性

                // 檢查長度是否 <= 最大值
                foreach (var rule in ParamLengthRules)
                {
                    // A DBNull column becomes "" here, so an empty value always passes the length
                    // check.
                    if (dt1.Rows[i][rule.Key].ToString().Length > rule.Value)
                    {
                        CheckSucceed = "N";
                        break;
                    }
                }

                // An empty Code sends 0; text that is not a whole number in 0..65535 (for example
                // "70000" or "abc") throws and rejects the row.
                ushort orderCode = 0;
                if (dt1.Rows[i]["Code"].ToString() != "")
                {
                    try
                    {
                        orderCode = Convert.ToUInt16(dt1.Rows[i]["Code"].ToString());
                    }
                    catch
                    {
                        CheckSucceed = "N";
                    }
                }

                if (CheckSucceed.Equals("Y"))
                {
                    // The checksum hashes id, method and three ring fields joined together; for
                    // row 0 with PRingNo "A", RingNo "B " and UID "C" it hashes
                    // "1PigeonData10ABC", with RingNo trimmed as in eRing.
                    V10_.DeviceV10.Pigeon_Params pigeon_param = new V10_.DeviceV10.Pigeon_Params()
                    {
                    pRing = dt1.Rows[i]["PRingNo"].ToString(),
                    eRing = dt1.Rows[i]["RingNo"].ToString().Trim(),
                    uid = dt1.Rows[i]["UID"].ToString(),
                    color = dt1.Rows[i]["ColorCode"].ToString(),
                    gender = dt1.Rows[i]["Sex"].ToString(),
                    feed = dt1.Rows[i]["Feed"].ToString(),
                    code = orderCode,
                    nom = dt1.Rows[i]["NOM"].ToString(),
                    checksum = _DeviceV10.Get32MD5One((i + 1).ToString() + "PigeonData10" +
                       dt1.Rows[i]["PRingNo"].ToString() + dt1.Rows[i]["RingNo"].ToString().Trim() +
                       dt1.Rows[i]["UID"].ToString())

                    };

                    // The id comes from the row position, rejected rows included, so ids can skip:
                    // if row 2 of 3 fails, the list holds ids 1 and 3 at indexes 0 and 1.
                    V10_.DeviceV10.Pigeon obj_Pigeon = new V10_.DeviceV10.Pigeon()
                    {
                        id = Convert.ToUInt16(i + 1),
                        method = "PigeonData10",
                        @params = pigeon_param
                    };

                    // Records that fail the ASCII check are counted as errors instead of being
                    // sent.
                    if (function.IsASCII_obj(obj_Pigeon))
                    {
                        // The list index of each JSON string is the index Req_PigeonData10 sends
                        // by, so the order follows autoinx.
                        this.lsbPigeon.Items.Add(JsonConvert.SerializeObject(obj_Pigeon));
                    }
                    else
                    {
                        this.UploadErrorCount++;
                    }
                }
                else
                {
                    this.UploadErrorCount++;
                }

            }//for loop
            // Example: 10 rows with 2 rejected gives 8, which is both the shown total and the
            // progress bar maximum.
            pigeon_num = dt1.Rows.Count - UploadErrorCount;
            this.lbl_tt.Text = pigeon_num.ToString();
            this.progressBar1.Minimum = 0;
            this.progressBar1.Maximum = pigeon_num;
        }


        /// <summary>
        /// The body runs only through Invoke, which marshals it to the UI thread when the device
        /// raises the event from another thread.
        /// </summary>
        private void port_whenGetNew_V10()
        {
            V10_.WhenGetNew whenGetNew = () =>
            {
                // Any reply resets the watchdog count.
                this.tCountV10 = 0;
                //取得回應 - log
                this.txtResult.AppendText(_DeviceV10.buff + "\r\n");

                // buff must hold a JSON object; a parse error thrown inside Invoke comes back out
                // and is swallowed by the catch below.
                JObject obj_V10 = JObject.Parse(_DeviceV10.buff);


                string method = (string)obj_V10["method"];
                JToken obj_Params = (JToken)obj_V10["params"];


                // A reply with id "0" and result "2" leads to a fresh count request instead of the
                // error path.
                if ((string)obj_V10["id"] == "0" && (string)obj_V10["result"] == "2")
                {
                    Req_PigeonCount10();
                }
                else if (function.ResultFail(obj_V10))//doEvents問題，不這麼做又會有錯誤
                {
                    //非正常資料 - Result判斷
                    this.DeviceV10_Result_result(method, (string)obj_V10["result"]);
                }
                else
                {
                    switch (method)
                    {
                        case "DevInfoGet10":
                            this._DeviceV10Info = obj_Params.ToObject<V10_.DeviceV10.DevInfoGet10_Params>();
                            break;
                        // The device's count becomes the next index to send and is also stored on
                        // the device object.
                        case "PigeonCount10":
                            //取得計數
                            this.SendPigeonitem = (int)obj_Params["num"];
                            this._DeviceV10.item = (int)obj_Params["num"];
                            break;
                        case "PigeonData10":
                            // The reply to the final record ends the upload; with pigeon_num 8
                            // that is the reply for index 7.
                            if (this.SendPigeonitem == this.pigeon_num - 1)
                            {
                                // The watchdog stops before the form closes, so no timeout prompt
                                // can appear afterward.
                                timer10.Enabled = false;
                                this.progressBar1.Value = this.SendPigeonitem + 1;
                                lbl_i.Text = this.SendPigeonitem.ToString();

                                frmPigeon parentForm = (frmPigeon)this.Owner;
                                parentForm._TransferPigeonV10.UploadErrorCount = this.UploadErrorCount;
                                parentForm.startSync();
                                this.Close();

                                // The device is registered with the club, loft and device id after
                                // a complete upload.
                                sub.AddDevice(this.sysClubNo, this.ploftNum, this.pdeviceId);
                            }
                            else
                            {
                                // The next record is requested only while the device object's
                                // SendPigeon flag is set; otherwise nothing is sent from here.
                                if (this._DeviceV10.SendPigeon)
                                {
                                    this.SendPigeonitem++;
                                    Req_PigeonData10(this.SendPigeonitem);
                                }
                            }
                            break;
                    }



                    // This second switch works on the same reply after the first, so
                    // SendPigeonitem and _DeviceV10Info are already updated.
                    switch (_DeviceV10.method_Success)
                    {
                        case V10_.DeviceV10.Method.Method_PigeonAllDel:
                            // After the delete-all succeeds, the device learns the total and
                            // sending starts at index 0.
                            this._DeviceV10.pigeon_num = this.lsbPigeon.Items.Count;
                            this.SendPigeonitem = 0;
                            Req_PigeonData10(SendPigeonitem);
                            break;
                        case V10_.DeviceV10.Method.Method_PigeonCount:
                            // Fewer stored than expected resumes at the device's count (5 of 8
                            // sends index 5), an equal count finishes, and a higher count deletes
                            // everything and starts again.
                            if ((int)obj_Params["num"] < pigeon_num)
                            {
                                Req_PigeonData10(SendPigeonitem);
                            }
                            else if ((int)obj_Params["num"] == pigeon_num)
                            {
                                //在成功時
                                var WaitTimer = new System.Windows.Forms.Timer();
                                // Finishing runs on a later timer tick, outside this reply
                                // handler.
                                WaitTimer.Interval = 10;
                                WaitTimer.Tick += (s, args) =>
                                {
                                    // Stopping first makes this one-shot timer run its body only
                                    // once.
                                    WaitTimer.Stop();

                                    frmPigeon parentForm = (frmPigeon)this.Owner;
                                    parentForm._TransferPigeonV10.UploadErrorCount = this.UploadErrorCount;
                                    parentForm.startSync();
                                    this.Close();

                                    sub.AddDevice(this.sysClubNo, this.ploftNum, this.pdeviceId);
                                };
                                WaitTimer.Start();
                            }
                            else
                            {
                                // The item counter on the device object is reset before the
                                // delete-all restart.
                                this._DeviceV10.item = 0;

                                // The watchdog restarts only if the delete request was sent.
                                if (this.Req_PigeonAllDel10()) 
                                    timer10.Enabled = true;
                               
                            }
                            break;
                        case V10_.DeviceV10.Method.Method_DevInfoGet:
                            // The check is scheduled through ExecuteDelayed, after the first
                            // switch has stored the device info.
                            function.ExecuteDelayed(this, () => DevInfoV10_Confirm(this._DeviceV10Info), 10);
                            break;
                    }

                }//else

            };
            // Exceptions from the reply handling are discarded here, so a bad reply leaves the
            // watchdog to time out.
            try
            {
                if (this.InvokeRequired)
                    this.Invoke(whenGetNew);

            }
            catch (Exception)
            {
            }
        }

        #region request

        /// <summary>
        /// This is the retry path after a timeout; the handler is attached again because
        /// DeviceV10Close removed it.
        /// </summary>
        private void Req_DevInfoGet10()
        {
            this._DeviceV10Info = new V10_.DeviceV10.DevInfoGet10_Params();

            this._DeviceV10.whenGetNew -= new WhenGetNew(port_whenGetNew_V10);
            this._DeviceV10.whenGetNew += new WhenGetNew(port_whenGetNew_V10);

            string strSend = "";
            _DeviceV10.V10_DevInfoGet(this.sysClockCOM, true, out strSend, true);

            //log - 傳回「指令」
            this.txtProtocol.AppendText(strSend + "\r\n");
            //沒回應
            timer10.Enabled = true;
        }

        /// <summary>
        /// Any mismatch in device number, system id or loft cancels the upload; a match asks for
        /// the count, and that reply resumes sending.
        /// </summary>
        private void DevInfoV10_Confirm(V10_.DeviceV10.DevInfoGet10_Params devInfo)
        {
            this.timer10.Enabled = false;

            if (!(devInfo.DeviceNo == this.pdeviceId && devInfo.Sysid == this.sysClubNo) || devInfo.LoftNo != this.ploftNum)
            {
                MessageBox.Show(this, ReadXMLAlert.Read("frmUpload_V10_Transfer_Fail", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                this.btnCancel_Click(this, EventArgs.Empty);
                return;
            }

            this.Req_PigeonCount10();
        }

        /// <summary>
        /// 傳輸鳩筆數
        /// </summary>
        private void Req_PigeonCount10()
        {
            string strSend = this._DeviceV10.V10_PigeonCount(this.sysClockCOM, true, "log");
            this.txtProtocol.AppendText(strSend + "\r\n");

            this.timer10.Enabled = true;
        }

        /// <summary>
        /// 傳輸鳩資料
        /// </summary>
        private void Req_PigeonData10(int Pigeonitem)
        {
            // Indexes at or past pigeon_num are ignored, which keeps the progress value Pigeonitem
            // + 1 within the maximum.
            if (Pigeonitem < pigeon_num)
            {
                this.progressBar1.Value = Pigeonitem + 1;
                this.lbl_i.Text = Pigeonitem.ToString();
                var Pigeonstr = (string)this.lsbPigeon.Items[Pigeonitem];
                string strSend = this._DeviceV10.V10_PigeonSet(this.sysClockCOM, true, Pigeonstr);
                this.txtProtocol.AppendText(strSend + "\r\n");
            }
        }

        /// <summary>
        /// 刪除所有鳩
        /// </summary>
        /// <returns></returns>
        private bool Req_PigeonAllDel10()
        {
            string strSend = "";
            // When sending fails, the attempt is logged and false is returned without starting the
            // watchdog.
            if (!this._DeviceV10.V10_PigeonAllDelete(this.sysClockCOM, true, out strSend))
            {
                this.txtProtocol.AppendText(strSend + "\r\n");
                return false;
            }

            //log - 傳回「指令」
            this.txtProtocol.AppendText(strSend + "\r\n");
            //沒回應
            timer10.Enabled = true;
            return true;
        }
        #endregion
        

        #region timer

        /// <summary>
        /// The timer is off while this runs, so the blocking prompt below cannot be hit by another
        /// tick.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            //10秒沒回應
            this.timer10.Enabled = false;

            //等待時間未超過設置量
            if (this.tCountV10 <= DeviceV10.tCountMax)
            {
                this.tCountV10++;
                // The wait cursor stays on until DeviceV10Close sets it back.
                if (this.Cursor != Cursors.WaitCursor) this.Cursor = Cursors.WaitCursor;

                //繼續計時
                this.timer10.Enabled = true;
            }
            else
            {
                //清理通訊
                this.tCountV10 = 0;
                // The connection is closed and the handler removed before the prompt, so late
                // replies are not handled.
                this.DeviceV10Close();

                //資料處理失敗
                DialogResult result = MessageBox.Show(this, ReadXMLAlert.Read("frmUpload_V10_Continue_Question", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                // Yes restarts through device info, then the check, then the count, and the upload
                // resumes from the device's count.
                if (result == System.Windows.Forms.DialogResult.Yes)
                {
                    //重新掃描光點
                    this.Req_DevInfoGet10();
                }
                else
                {
                    // No gives up and returns to the owner; Owner must be a frmPigeon or the cast
                    // throws.
                    frmPigeon parentForm = (frmPigeon)this.Owner;
                    parentForm.startSync();
                    this.Close();
                }
            }
        }
        #endregion

        //關閉通訊
        private void DeviceV10Close()
        {
            this._DeviceV10.whenGetNew -= new WhenGetNew(port_whenGetNew_V10);
            this._DeviceV10.DisconnectDevice(false);
            this.Cursor = Cursors.Default;
        }

        //----------------------------------------------------------------------------------------------
        //Control event
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Stops the watchdog and detaches the handler before disconnecting, so nothing runs
            // after the form closes.
            this.timer10.Enabled = false;
            this._DeviceV10.whenGetNew -= new WhenGetNew(port_whenGetNew_V10);
            this._DeviceV10.DisconnectDevice(false);


            frmPigeon parentForm = (frmPigeon)this.Owner;
            parentForm.startSync();
            this.Close();
        }

        /// <summary>
        /// 返回Result類型操作
        /// </summary>
        /// <param name="Result"></param>
        private void DeviceV10_Result_result(string Method, string Result)
        {
            // Error results stop the watchdog and only show a message; nothing is resent, and an
            // unlisted result just stops the timer.
            this.timer10.Enabled = false;
            // Shown as the supported version in the message for result "3".
            string strNowVersion = "V10.1.0.0";
            switch (Result)
            {
                case "1":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmUpload_V10_DeviceError_Busy", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case "2":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmUpload_V10_DeviceError_Format", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case "3":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmUpload_V10_Transfer_Notsupported", this) + string.Format(ReadXMLAlert.Read("frmUpload_V10_Support_Version", this), strNowVersion), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    break;
                case "4":
                case "5":
                    MessageBox.Show(this, ReadXMLAlert.Read("frmUpload_V10_DeviceError_Error", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
            }
        }

        #region designer

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label lbl_i;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lbl_tt;
        private System.Windows.Forms.Button btnCancel;
        private System.IO.Ports.SerialPort serialPort1;
        private System.Windows.Forms.ListBox lsbPigeon;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.TextBox txtResult;
        private System.Windows.Forms.TextBox txtProtocol;
        private System.Windows.Forms.Timer timer10;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// timer10's Tick is wired to timer1_Tick here, and the list and log boxes are created
        /// hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmUpload_V10));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.lbl_i = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lbl_tt = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.serialPort1 = new System.IO.Ports.SerialPort(this.components);
            this.lsbPigeon = new System.Windows.Forms.ListBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.txtResult = new System.Windows.Forms.TextBox();
            this.txtProtocol = new System.Windows.Forms.TextBox();
            this.timer10 = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::BrivaRen.Properties.Resources.upload_file;
            this.pictureBox1.Location = new System.Drawing.Point(55, 45);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(220, 156);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Arial", 16.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(363, 84);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(155, 25);
            this.label1.TabIndex = 3;
            this.label1.Text = "Upload Pigeon";
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(318, 155);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(297, 33);
            this.progressBar1.TabIndex = 4;
            // 
            // lbl_i
            // 
            this.lbl_i.AutoSize = true;
            this.lbl_i.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_i.ForeColor = System.Drawing.Color.White;
            this.lbl_i.Location = new System.Drawing.Point(537, 191);
            this.lbl_i.Name = "lbl_i";
            this.lbl_i.Size = new System.Drawing.Size(16, 17);
            this.lbl_i.TabIndex = 5;
            this.lbl_i.Text = "0";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(567, 191);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(12, 17);
            this.label2.TabIndex = 6;
            this.label2.Text = "/";
            // 
            // lbl_tt
            // 
            this.lbl_tt.AutoSize = true;
            this.lbl_tt.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_tt.ForeColor = System.Drawing.Color.White;
            this.lbl_tt.Location = new System.Drawing.Point(601, 191);
            this.lbl_tt.Name = "lbl_tt";
            this.lbl_tt.Size = new System.Drawing.Size(16, 17);
            this.lbl_tt.TabIndex = 7;
            this.lbl_tt.Text = "0";
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnCancel.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.Location = new System.Drawing.Point(570, 12);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(98, 38);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // serialPort1
            // 
            this.serialPort1.PortName = "COM9";
            // 
            // lsbPigeon
            // 
            this.lsbPigeon.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lsbPigeon.FormattingEnabled = true;
            this.lsbPigeon.HorizontalExtent = 1200;
            this.lsbPigeon.HorizontalScrollbar = true;
            this.lsbPigeon.ItemHeight = 15;
            this.lsbPigeon.Location = new System.Drawing.Point(92, 141);
            this.lsbPigeon.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.lsbPigeon.Name = "lsbPigeon";
            this.lsbPigeon.ScrollAlwaysVisible = true;
            this.lsbPigeon.Size = new System.Drawing.Size(341, 94);
            this.lsbPigeon.TabIndex = 84;
            this.lsbPigeon.UseWaitCursor = true;
            this.lsbPigeon.Visible = false;
            // 
            // textBox1
            // 
            this.textBox1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox1.Location = new System.Drawing.Point(92, 14);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(377, 102);
            this.textBox1.TabIndex = 85;
            this.textBox1.Visible = false;
            // 
            // txtResult
            // 
            this.txtResult.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtResult.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtResult.Location = new System.Drawing.Point(318, 169);
            this.txtResult.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtResult.Multiline = true;
            this.txtResult.Name = "txtResult";
            this.txtResult.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtResult.Size = new System.Drawing.Size(262, 62);
            this.txtResult.TabIndex = 92;
            this.txtResult.Visible = false;
            // 
            // txtProtocol
            // 
            this.txtProtocol.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtProtocol.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtProtocol.Location = new System.Drawing.Point(318, 32);
            this.txtProtocol.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtProtocol.Multiline = true;
            this.txtProtocol.Name = "txtProtocol";
            this.txtProtocol.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtProtocol.Size = new System.Drawing.Size(262, 84);
            this.txtProtocol.TabIndex = 91;
            this.txtProtocol.Visible = false;
            // 
            // timer10
            // 
            this.timer10.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // frmUpload_V10
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(91)))), ((int)(((byte)(175)))));
            this.ClientSize = new System.Drawing.Size(680, 240);
            this.Controls.Add(this.txtResult);
            this.Controls.Add(this.txtProtocol);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.lsbPigeon);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lbl_tt);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lbl_i);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmUpload_V10";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Upload pigeon";
            this.Load += new System.EventHandler(this.frmUpload_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
