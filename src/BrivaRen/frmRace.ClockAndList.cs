/*
 * Uploads the pigeons basketed for a race to a clock device and handles this race form's list
 * view, device replies and basketing dialog. CreatePigeon sets up the device in a fixed order:
 * COMOpen, then ClockDeviceNo (which fills loftNum, deviceId and pwd by ref), then GetRandom
 * (which needs pwd). It then sends each pigeon row through SavePigeon and ends with COMClose. The
 * V9 helpers read race entries stored as JSON-RPC text in lsbRaceList, and the V10 helpers compare
 * device time strings with DefaultTimeV10. The device result handlers call startSync before
 * showing an error, and the basketing button calls stopSync before opening its dialog.
 */
using System;

using System.Windows.Forms;

using System.Collections.Generic;

using System.Data;
using System.Linq;

using Newtonsoft.Json.Linq;

using Newtonsoft.Json;

using BrivaRen.Properties;


namespace BrivaRen
{
    public partial class frmRace : Form
    {
        /// <summary>
        /// Picks the Pigeons rows whose RingNo equals the first eight characters of a ring number
        /// in Markeds for strRaceCode, in autoinx order. Quotes in the race code are doubled so it
        /// stays one SQL literal.
        /// </summary>
        private void CreatePigeon()
        {
            COMOpen();
            ClockDeviceNo();
            GetRandom();

            int cntR = 0;

            string strSQL = "";

            strSQL = "Select * From Pigeons where 1=1";

            strSQL = strSQL + "  and RingNo in (Select substr(RingNo,1,8) as RingNo From Markeds where RaceCode = '" + (strRaceCode ?? "").Replace("'", "''") + "')";

            strSQL += "  Order by autoinx;";

            DataTable RankTable = new DataTable();
            RankTable = cnndb.GetSQLiteDataTable(strSQL);

            // With no matches, the "1 <> 1" query returns a table with no rows, so the upload
            // block below is skipped and only COMClose runs.
            if (RankTable.Rows.Count == 0)
            {
                strSQL = "Select * From Pigeons where 1 <> 1 Order by autoinx;";
            
                RankTable = new DataTable();
                RankTable = cnndb.GetSQLiteDataTable(strSQL);
            }

            if (RankTable.Rows.Count > 0)
            {
                // Each pass of the outer loop uploads up to three rows and resets the progress
                // bar. For example, 7 rows go as batches of 3, 3 and 1, and the check at the top
                // of the for loop stops the last batch after one row. A null _pigeonDevice ends
                // the loop at once.
                while (cntR < RankTable.Rows.Count)
                {
                    if (_pigeonDevice != null)
                    {
                        progressBar1.Visible = true;
                        progressBar1.Value = 0;
                        progressBar1.Minimum = 0;
                        progressBar1.Maximum = RankTable.Rows.Count;

                        for (int i = 0; i < 3; i++)
                        {
                            if (cntR >= RankTable.Rows.Count)
                                break;

                            Dictionary<string, object> data = new Dictionary<string, object>();
                            // An empty UID column is sent as the eight-zero placeholder instead of
                            // an empty string.
                            if (RankTable.Rows[cntR]["UID"].ToString() == "")
                            {
                                data.Add("Uid", "00000000");
                            }
                            else
                            {
                                data.Add("Uid", RankTable.Rows[cntR]["UID"].ToString());
                            }

                            data.Add("EringNum", RankTable.Rows[cntR]["RingNo"].ToString());
                            data.Add("Assigned", true);
                            data.Add("Test", false);
                            data.Add("AssocCode", RankTable.Rows[cntR]["AssociationCode"].ToString());
                            data.Add("Color", RankTable.Rows[cntR]["ColorCode"].ToString());
                            // A BirthYear that is empty or not an integer is sent as 0.
                            int birthYear;
                            int.TryParse(RankTable.Rows[cntR]["BirthYear"].ToString(), out birthYear);
                            data.Add("Year", birthYear);


                            // Only "H" is sent as false; any other Sex value, empty included, is
                            // sent as true.
                            if (RankTable.Rows[cntR]["Sex"].ToString() == "H")
                            {
                                data.Add("Sex", false);
                            }
                            else
                            {
                                data.Add("Sex", true);
                            }

                            data.Add("RegNum", RankTable.Rows[cntR]["RegNumber"].ToString());
                            data.Add("assocNum", RankTable.Rows[cntR]["PRingNo"].ToString());

                            string resFlgRTC = _pigeonDevice.SavePigeon(data);

                            // Success means the reply text matches this exact JSON. Any other
                            // reply is shown as raw text, and the loop still goes on to the next
                            // row.
                            if (resFlgRTC != "{\"result\":null}")
                            {
                                MessageBox.Show("Error:" + resFlgRTC);
                            }

                            // The tip number is 1-based (cntR + 1). DoEvents lets the form repaint
                            // the progress bar between rows, because the loop runs on the UI
                            // thread.
                            _pigeonDevice.SendTip("Upload Pigeon " + (cntR + 1).ToString());
                            Application.DoEvents();

                            cntR++;
                            progressBar1.Value = cntR;
                        }

                        progressBar1.Visible = false;
                    }
                    else
                    {
                        break;
                    }
                }//while

            }

            COMClose();
        }

        private void COMOpen()
        {
            function.V8_COMOpen(_pigeonDevice, sysClockCOM);
        }

        private void COMClose()
        {
            function.V8_COMClose(_pigeonDevice);
        }

        /// <summary>
        /// loftNum, deviceId and pwd are written back through ref. GetRandom reads pwd, so this
        /// call has to come first.
        /// </summary>
        private void ClockDeviceNo()
        {
            function.V8_ClockDeviceNo(_pigeonDevice, sysClubNo, ref loftNum, ref deviceId, ref pwd);
        }

        private void GetRandom()
        {
            function.V8_GetRandom(_pigeonDevice, pwd);
        }


        private void OnJsonCreated(string cmdJson)
        {
        }

        private void OnJsonReceived(string cmdJson)
        {
        }

        private void OnSendCmd()
        {
        }

        private void OnReceived()
        {
        }

        /// <summary>
        /// Parses every lsbRaceList entry as JSON and keeps the raceSeq of the last entry whose
        /// params.raceCode equals strValue. It returns "99" when none match. A numeric raceSeq
        /// token of 1 casts to the string "1". An entry that is not JSON makes JObject.Parse throw.
        /// </summary>
        private string V9_ChkRace(string strValue)
        {
            string strChkRace = "99";

            for (int i = 0; i < lsbRaceList.Items.Count; i++)
            {
                JObject job = JObject.Parse(lsbRaceList.Items[i].ToString());
                //{"jsonrpc":"2.0","method":"setDevRaceInfo","params":{"raceCode":"20160522GH0452450","raceSeq":1,"birthYear":2011,"loftCode":"000","flag":1}}
                if ((string)job["params"]["raceCode"] == strValue)
                {
                    strChkRace = (string)job["params"]["raceSeq"];
                }

            }

            return strChkRace;

        }

        /// <summary>
        /// Finds the loftCode the same way as V9_ChkRace, with the last match winning. It then
        /// keeps that code only if a Lofts row has that LoftNo, so an unknown loft also gives "99".
        /// A missing loftCode casts to null, and the query sends it as an empty string.
        /// </summary>
        private string V9_ChkLoftNo(string strValue)
        {

            string strChkLoftNo = "99";


            for (int i = 0; i < lsbRaceList.Items.Count; i++)
            {
                JObject job = JObject.Parse(lsbRaceList.Items[i].ToString());
                //{"jsonrpc":"2.0","method":"setDevRaceInfo","params":{"raceCode":"20160522GH0452450","raceSeq":1,"birthYear":2011,"loftCode":"000","flag":1}}
                if ((string)job["params"]["raceCode"] == strValue)
                {
                    strChkLoftNo = (string)job["params"]["loftCode"];                
                }

            }

            if (strChkLoftNo != "99")
            {
                string tmpRXrP = "";

                tmpRXrP = "Select * From Lofts where LoftNo = '" + (strChkLoftNo ?? "").Replace("'", "''") + "'";

                DataTable tmpRXrPTable = new DataTable();
                tmpRXrPTable = cnndb.GetSQLiteDataTable(tmpRXrP);

                if (tmpRXrPTable.Rows.Count == 0)
                {
                    strChkLoftNo = "99";
                }

            }

            return strChkLoftNo;
        }

        /// <summary>
        /// Exact, case-sensitive string equality with DefaultTimeV10.
        /// </summary>
        private bool V10_IsDefaultTime(string strDevTime)
        {
            return strDevTime == DefaultTimeV10;
        }

        /// <summary>
        /// True when at least one argument equals DefaultTimeV10; false when none is passed.
        /// </summary>
        private bool V10_IsDefaultTime(params string[] strDevTime)
        {
            return strDevTime.Any(t => t == DefaultTimeV10);
        }

        /// <summary>
        /// True when any argument is null or empty; false when none is passed.
        /// </summary>
        private bool V10_IsNullOrEmptyTime(params string[] strDevTime)
        {
            return strDevTime.Any(t => string.IsNullOrEmpty(t));
        }

        /// <summary>
        /// Turns the device's default time into an empty string and returns every other value
        /// unchanged.
        /// </summary>
        private string V10_ChkDefaultTime(string strDevTime)
        {
            if (V10_IsDefaultTime(strDevTime))
                return "";
            return strDevTime;
        }

        #region

        #region event ListView

        /// <summary>
        /// Outside the "LOFT" rule, opens the race edit dialog modally for the first selected item.
        /// The item's Tag must hold the race's numeric autoinx, or Convert.ToInt32 throws. The
        /// dialog is disposed after it closes.
        /// </summary>
        private void listView1_DoubleClick(object sender, System.EventArgs e)
        {
            //判断是否为选择状态
            if (!Settings.Default.rulevalue.Equals("LOFT"))
            {
                if (listView1.SelectedItems.Count > 0)
                {
                    Race.frmRace_Edit frmChild = new Race.frmRace_Edit();
                    frmChild.Owner = this;
                    frmChild.autoinxRace = Convert.ToInt32(listView1.SelectedItems[0].Tag.ToString());
                    frmChild.ShowDialog();
                    frmChild.Dispose();
                }
            }
        }

        /// <summary>
        /// This event also fires when the selection becomes empty. Then SelectedItems[0] throws,
        /// the exception is swallowed, and selectitem keeps the last selected Tag.
        /// </summary>
        private void listView1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                selectitem = listView1.SelectedItems[0].Tag.ToString();

            }
            catch (Exception)
            {
                //nothing
            }

        }

        /// <summary>
        /// lvwColumnSorter keeps its column and order between clicks, which is what lets a second
        /// click on the same column flip the direction.
        /// </summary>
        private void listView1_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Determine if the clicked column is already the column that is  
            // being sorted.  
            if (e.Column == lvwColumnSorter.SortColumn)
            {
                // Reverse the current sort direction for this column.  
                if (lvwColumnSorter.Order == SortOrder.Ascending)
                {
                    lvwColumnSorter.Order = SortOrder.Descending;
                }
                else
                {
                    lvwColumnSorter.Order = SortOrder.Ascending;
                }
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.  
                lvwColumnSorter.SortColumn = e.Column;
                lvwColumnSorter.Order = SortOrder.Ascending;
            }

            // Perform the sort with these new sort options.  
            listView1.Sort();

        }

        /// <summary>
        /// Any key turns MultiSelect on. Only Ctrl+A with no other modifier selects all items,
        /// because KeyData must equal that exact combination.
        /// </summary>
        private void listView1_KeyDown(object sender, KeyEventArgs e)
        {
            listView1.MultiSelect = true;
            if (e.KeyData == (Keys.A | Keys.Control))
            {
                foreach (ListViewItem itemtmp in listView1.Items)
                {
                    itemtmp.Selected = true;
                }
            }

        }

        #endregion

        /// <summary>
        /// Sync restarts before any message box. Code "0" and any code not listed show nothing. For
        /// code "3", a version of "0" gives only the not-supported text; otherwise the version is
        /// formatted into the supported-version template.
        /// </summary>
        private void DeviceV9_Result_result(string result, string version)
        {
            startSync();

            //      0 传输成功
            //      1 设备忙
            //      2 数据格式有误
            //      3 不支持的版本
            //      4 MD5检验失败
            //      5 设备返回错误
            //      6 等待超时
            //      7 参数有误
            switch (result)
            {
                case "1"://1 设备忙
                    MessageBox.Show(this, ReadXMLAlert.Read("frmRace_DeviceError_Busy", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case "2"://2 数据格式有误
                    MessageBox.Show(this, ReadXMLAlert.Read("frmRace_DeviceError_Format", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case "3"://3 不支持的版本
                    if (version == "0")
                    {
                        MessageBox.Show(this, ReadXMLAlert.Read("frmRace_Transfer_Notsupported", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        MessageBox.Show(this, ReadXMLAlert.Read("frmRace_Transfer_Notsupported", this) + String.Format(ReadXMLAlert.Read("frmRace_Support_Version", this), version), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                    break;
                case "4"://4 MD5检验失败
                    MessageBox.Show(this, ReadXMLAlert.Read("frmRace_DeviceError_MD5", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case "5"://5 设备返回错误
                    MessageBox.Show(this, ReadXMLAlert.Read("frmRace_DeviceError_Error", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case "6"://6 等待超时
                    MessageBox.Show(this, ReadXMLAlert.Read("frmRace_DeviceError_TimeOut", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case "7"://7 参数有误
                    MessageBox.Show(this, ReadXMLAlert.Read("frmRace_DeviceError_Para", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
            }
        }


        private void DeviceV10_Result_result(string Method, string Result)
        {

            startSync();

            string strVer = "V10.1.0.0";

            switch (Result)
            {
                case "1"://1 设备忙
                    MessageBox.Show(this, ReadXMLAlert.Read("frmRace_DeviceError_Busy", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case "2"://2 数据格式有误
                    MessageBox.Show(this, ReadXMLAlert.Read("frmRace_DeviceError_Format", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case "3"://3 不支持的版本
                    MessageBox.Show(this, ReadXMLAlert.Read("frmRace_Transfer_Notsupported", this) + String.Format(ReadXMLAlert.Read("frmRace_Support_Version", this), strVer), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    break;

                case "4"://4 MD5检验失败
                    MessageBox.Show(this, ReadXMLAlert.Read("frmRace_DeviceError_Error", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case "5"://5 设备返回错误
                    MessageBox.Show(this, ReadXMLAlert.Read("frmRace_DeviceError_Error", this), ReadXMLAlert.Read("MessageboxTitle", this), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;

            }
        }

        private void button1_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// With lsbRaceList empty, V9_ChkRace and V9_ChkLoftNo return "99" until the list is filled
        /// again.
        /// </summary>
        private void ResetTransferUI()
        {
            lsbPigeon.Items.Clear();
            lsbRaceList.Items.Clear();
        }

        /// <summary>
        /// 传输足环信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOLRMarked_Click(object sender, System.EventArgs e)
        {
            // Does nothing without a selection. dtSel.Rows[0] assumes the selected Tag matches an
            // existing Races row.
            if (listView1.SelectedItems.Count > 0)
            {
                DataTable dtSel = cnndb.GetSQLiteDataTable("Select * From Races where autoinx = @autoinx", new Dictionary<string, object> { { "autoinx", Convert.ToInt32(listView1.SelectedItems[0].Tag) } });
                DataTable dtSys = cnndb.GetSQLiteDataTable("Select * From Sys where id = 1");
                // A race without a clock's zone takes the club's, in minutes, as frmOLRMarked
                // does for an older race.
                string strMarkedTmp_to = dtSel.Rows[0]["MarkDeviceTimeZone"].ToString();
                if (strMarkedTmp_to == "")
                {
                    // TimeZone is in hours, and DST "Y" adds one hour. For example, TimeZone 8
                    // with DST "Y" gives (8 + 1) * 60 = "540".
                    strMarkedTmp_to = ((Convert.ToInt32(dtSys.Rows[0]["TimeZone"]) + (dtSys.Rows[0]["DST"].ToString() == "Y" ? 1 : 0)) * 60).ToString();
                }
                // Races with a basketing list to copy from; a race that has none of its own yet
                // opens for copying one when there is such a race.
                List<string> markedRaces = cnndb.GetSQLiteDataTable("Select Distinct RaceCode From Markeds").Rows.Cast<DataRow>().Select(r => r["RaceCode"].ToString()).ToList();
                // Column 7 of the list row holds the race code. This local hides any member named
                // strRaceCode inside this method.
                string strRaceCode = listView1.SelectedItems[0].SubItems[7].Text;

                // Sync stays stopped while the modal basketing dialog is open.
                stopSync();
                BrivaRen.Race.frmOLRMarked fOM = new BrivaRen.Race.frmOLRMarked();
                fOM.Owner = this;
                fOM.RaceCode = strRaceCode;
                fOM.LiberCode = listView1.SelectedItems[0].SubItems[2].Text;
                fOM.LiberDate = listView1.SelectedItems[0].SubItems[4].Text;
                fOM.tmpClubNo = listView1.SelectedItems[0].SubItems[0].Text;
                fOM.tmpDeviceId = dtSel.Rows[0]["DeviceNo"].ToString();
                fOM.tmpMarkedDeviceTimezone = strMarkedTmp_to;
                fOM.tmpMarkedDeviceTime = dtSel.Rows[0]["MarkDeviceTime"].ToString();
                fOM.tmpMarkedReaderTime = dtSel.Rows[0]["MarkReaderTime"].ToString();
                fOM.RaceMarkedslist = markedRaces.Where(r => r != strRaceCode).ToArray();
                // Copying is offered only when the selected race has no Markeds rows of its own
                // and at least one other race has some. For example, if Markeds holds races A and
                // B and the selected race is C, the list is [A, B] and the flag is true. If C is
                // selected and only C has rows, the list is empty and the flag is false.
                fOM.IsDownloadMarkeds = !markedRaces.Contains(strRaceCode) && fOM.RaceMarkedslist.Length > 0;
                fOM.ShowDialog();
                fOM.Dispose();
            }
        }

        private void btnDesign_Click(object sender, EventArgs e)
        {
            
        }

        #endregion

        /// <summary>
        /// Disposes the components container only when disposing is true and it exists, then lets
        /// Form release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
