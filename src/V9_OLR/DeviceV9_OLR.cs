/*
 * Talks to a serial device in CRLF-terminated JSON lines. Most V9_ methods build a request whose
 * checksum is 8 MD5 hex digits, write it, store the pending command in the static method_code, and
 * return the JSON text, or "0" after an error box. OnSerialPortDataCome reads each reply line,
 * answers record messages with result9, turns status codes into response text using method_code,
 * raises whenGetNew_OLR, and closes the port unless KeepReceiving stays true. A firmware transfer
 * calls ReadStreamFromFile, then ReadIndexToStr for the language or audio types, then V9_FwUpdate,
 * then V9_FwUpdateData once per prepared line.
 */
namespace V9_OLR
{
    using System;
    using System.Collections.Generic;
    using System.IO.Ports;
    using System.IO;
    using System.Text;
    using System.Security.Cryptography;
    using System.Windows.Forms;
    using Newtonsoft.Json;

    /// <summary>
    /// Each instance owns one SerialPort and the flags that its receive handler and command methods
    /// share. method_code is static, so all instances share one pending-command code. A reply read
    /// by one instance is therefore matched against whichever instance issued a command last.
    /// </summary>
    public class DeviceV9_OLR
    {
        /// <summary>
        /// SetComport configures this port and ConnectDevice opens it. Each command writes to it
        /// directly. Writing to a closed port throws inside the command's try block, so that
        /// command shows the message and returns "0" without sending anything.
        /// </summary>
        public SerialPort serialPort = new SerialPort();
        /// <summary>
        /// Holds the status text for the latest status reply, such as "SysData OK!\r\n" or an error
        /// message. The handler sets it and the handler's finally block clears it back to "".
        /// Subscribers of whenGetNew_OLR must therefore read it inside their own handler.
        /// </summary>
        public String response = "";
        /// <summary>
        /// Holds the last acknowledgement JSON sent for a record message, with a CRLF added. The
        /// copy written to the port carries the port's NewLine instead.
        /// </summary>
        public String result = "";
        /// <summary>
        /// Static, so it is shared by all instances. It names the command whose reply is awaited,
        /// and the handler uses it to choose the success text. It goes back to Method_None after an
        /// error reply and whenever the handler closes the port.
        /// </summary>
        public static Method method_code = Method.Method_None;
        /// <summary>
        /// Invoked with no arguments for each non-empty line the handler reads, whether or not the
        /// line parsed as JSON. It runs on the port's receive thread, after buff, response and the
        /// Send flags are updated.
        /// </summary>
        public event WhenGetNew_OLR whenGetNew_OLR;
        // 程式透過 SerialPort 物件的 DataReceived 事件來接收資料，以下為方便呼叫而宣告的局部變數。
        private SerialDataReceivedEventHandler threadCallHandler = null;
        /// <summary>
        /// Holds the most recently parsed reply. It is set to null before each parse, so a line
        /// that fails to parse leaves no stale value for the branches below.
        /// </summary>
        private Result _Result = new Result();
        /// <summary>
        /// Holds the raw text of the last line read. ReadTo strips the CRLF terminator, so the text
        /// has none.
        /// </summary>
        public String buff = "";
        /// <summary>
        /// DisconnectDevice sets this before closing, so any DataReceived event that fires
        /// afterwards returns at once. Only ConnectDevice clears it again, and only when it
        /// actually opens a closed port.
        /// </summary>
        public bool IsTryToClosePort = false;
        /// <summary>
        /// True while the handler is between its start and its finally block. DisconnectDevice
        /// waits on it, so the port is not closed during a ReadTo.
        /// </summary>
        public bool IsReceiving = false;
        /// <summary>
        /// The handler checks this at the end of each call, and false makes it close the port. It
        /// is set true after each line is read. A Reset line, a success status for most commands,
        /// or error codes 1 to 6 turn it false.
        /// </summary>
        public bool KeepReceiving = true;
        /// <summary>
        /// Set true after the handler answers a record message with result9. Set false when a
        /// status reply arrives.
        /// </summary>
        public bool SendResult = false;
        /// <summary>
        /// Set true only when a BasketData command succeeds, as a signal for the caller. Nothing in
        /// this class sets it back to false.
        /// </summary>
        public bool SendPigeon = false;
        /// <summary>
        /// Set true when the FwUpdate announcement or a FwUpdateData line succeeds. Nothing in this
        /// class clears it.
        /// </summary>
        public bool SendFirmware = false;
        /// <summary>
        /// The id stamped on each DataUpdate9 line built by ReadStreamFromFile. It starts at 1 and
        /// grows by one per chunk. Nothing resets it, so a second run continues the numbering.
        /// </summary>
        public int bin_id = 1;
        public int pigeon_num = 0;
        /// <summary>
        /// Grows by one for each successful PigeonAdd or BasketData reply.
        /// </summary>
        public int item = 0;
        /// <summary>
        /// Counts successful FwUpdateData replies. V9_FwUpdate sets it back to 0 before each
        /// announcement.
        /// </summary>
        public int bin_item = 0;
        /// <summary>
        /// ReadStreamFromFile reads this source file and cuts it into 462-byte chunks.
        /// </summary>
        public string srcfilePath = @"\\fileserver.example\UserShare\★ V9相關\V9台灣版\韌體更新檔\V9.txt";
        /// <summary>
        /// ReadStreamFromFile truncates this destination file and then fills it with one
        /// DataUpdate9 JSON packet per line.
        /// </summary>
        public string denfilePath = @"\\fileserver.example\UserShare\★ V9相關\V9台灣版\韌體更新檔\Bin.txt";
        /// <summary>
        /// ReadIndexToStr reads this file. It must be assigned before that call.
        /// </summary>
        public string indexPath;
        public string path = System.AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// The index text that V9_FwUpdate sends, and whose hash goes into the md5 field. The
        /// firmware branches overwrite it with a fixed value. The language and audio branches use
        /// whatever ReadIndexToStr loaded last.
        /// </summary>
        private string StrIndex;
        /// <summary>
        /// ReadStreamFromFile sets this to the source file's byte count, and V9_FwUpdate sends it
        /// as lens. The file must therefore be chunked before the transfer is announced.
        /// </summary>
        private long fileLength;
        
        // 本方法只能在 UI 主執行緒中 設定於 serialPort_DataReceived() 事件觸發之前設定 才有作用！
        #region --♦自定義方法♦-- 
        // 【COMPORT】連接端口
        #region [法－設定－連接－清除]
        public void SetComport(string PortName)
        {
            // Port settings can only be applied while closed. Calling this with the port open
            // disconnects it first, then takes the new name.
            if (!serialPort.IsOpen)
            {
                // Baud rate and read timeout are assigned only in this branch, so they keep the
                // values set during a call made while the port was closed. The 500 ms timeout
                // limits each ReadTo in the receive handler.
                serialPort.PortName = PortName;
                serialPort.BaudRate = 115200;
                serialPort.ReadTimeout = 500;
            }
            else
            {
                // Cleared first so the wait loop in DisconnectDevice ends at once. The port stays
                // closed afterwards, so ConnectDevice must be called to use the new name.
                IsReceiving = false;
                this.DisconnectDevice();
                serialPort.PortName = PortName;
            }
        }

        /// <summary>
        /// Drops bytes already received but not yet read, for example the start of a line left
        /// behind after a read timeout. It does nothing while the port is closed.
        /// </summary>
        public void ClearComport()
        {
            if (serialPort.IsOpen) serialPort.DiscardInBuffer();
        }

        /// <summary>
        /// Copies the port names the system reports at call time into a new list. The list is empty
        /// when no ports exist.
        /// </summary>
        public List<string> GetSerialPortNames()
        {
            List<string> list = new List<string>();
            string[] portNames = SerialPort.GetPortNames();
            foreach (string item in portNames)
            {
                list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// Attaches the receive handler and opens the port. Call it after SetComport, because Open
        /// uses the name and settings already applied. If the port is already open, nothing is
        /// reopened and IsTryToClosePort keeps its current value.
        /// </summary>
        public void ConnectDevice()
        {
            // Removing the handler before adding it keeps exactly one subscription, even across
            // repeated calls. Otherwise each incoming line would be handled once per extra
            // subscription.
            this.serialPort.DataReceived -= OnSerialPortDataCome;// 先拔掉事件掛載
            this.serialPort.DataReceived += OnSerialPortDataCome;// 再重掛事件
            if (!this.serialPort.IsOpen) // 如果目前空閒中，就開啟主機端連接埠
            {
                //堆疊液態大小1000
                serialPort.ReadBufferSize = 1000;
                //資料大小
                serialPort.ReceivedBytesThreshold = 1;
                // Cleared before Open so the first DataReceived event is not discarded by the
                // handler's early return.
                IsTryToClosePort = false;
                this.serialPort.Open();
            }
        }
        /// <summary>
        /// Closes the port once any handler call in progress has finished. If called on the UI
        /// thread, Application.DoEvents keeps window messages flowing during the wait. Closing an
        /// already closed port is skipped.
        /// </summary>
        public void DisconnectDevice()
        {
            if (this.serialPort.IsOpen)
            {
                // Set before the wait so that an event raised during the wait returns without
                // starting another read.
                IsTryToClosePort = true;
                while (IsReceiving)
                {
                    Application.DoEvents();
                }
                this.serialPort.Close();
            }
        }
        #endregion
        #region ~方法.資料接收事件Serial Port DataReceived (原廠)～
        // 程式接收資料區～當接收來著設備的事件觸發時～進來執行
        private void OnSerialPortDataCome(object sender, SerialDataReceivedEventArgs e)
        {
            // Once a close has begun, new events return here before reading, so no ReadTo starts
            // on a port that is about to close.
            if (IsTryToClosePort) return;

            // Tells DisconnectDevice that a read is active. The finally block clears it on every
            // path out of the try.
            IsReceiving = true;
            try
            {
                if (threadCallHandler == null)
                    threadCallHandler = new SerialDataReceivedEventHandler(OnSerialPortDataCome);
                // Blocks until "\r\n" arrives or ReadTimeout (500 ms) runs out. A timeout is
                // caught below, and finally still clears IsReceiving.
                buff = serialPort.ReadTo("\r\n");
                // Reset to true for each line read. Later branches set it false only for Reset, a
                // final status reply, or error codes 1 to 6. Any other line, including
                // unrecognized text, keeps the port open.
                KeepReceiving = true;
                _Result = null;

                // A bare Reset line ends the session. With KeepReceiving false, the finally block
                // closes the port and clears method_code.
                if (buff == "Reset")
                {
                    KeepReceiving = false;
                }
                else if (buff != "")
                {
                    // Only lines that begin exactly with {"id" are parsed. Lines shorter than 5
                    // characters are skipped.
                    if ((buff.Length >= 5) && (buff[0] == '{') && (buff[1] == '\"') && (buff[2] == 'i') && (buff[3] == 'd') && (buff[4] == '\"'))
                    {
                        try
                        {
                            // A line that starts with {"id" but is not valid JSON is caught below.
                            // It then counts as unparsed, and the port stays open.
                            _Result = JsonConvert.DeserializeObject<Result>(buff);
                        }
                        catch (JsonException)
                        {
                            _Result = null;
                        }
                        if (_Result != null)
                        {
                            // A message carrying one of these method names gets an immediate
                            // reply: the same object is reused with its id kept, method changed to
                            // result9 and result set to 0. The port stays open for more messages.
                            if (_Result.method == "PigeonRecords9" || _Result.method == "MarkRecords9" || _Result.method == "TrainRecords9" || _Result.method == "RaceRecords9" || _Result.method == "RaceList9")
                            {
                                SendResult = true;
                                _Result.id = _Result.id;
                                _Result.method = "result9";
                                _Result.result = 0;

                                // result keeps a copy ending in CRLF, while WriteLine sends the
                                // same JSON followed by the port's NewLine.
                                result = JsonConvert.SerializeObject(_Result);
                                result += "\r\n";
                                serialPort.WriteLine(JsonConvert.SerializeObject(_Result));
                                KeepReceiving = true;
                            }

                            else if (_Result.method == "result9" || _Result.method == "PigeonCount9" || _Result.method == "ArriveCount9" || _Result.method == "DevInfoGet9")
                            {  
                                // These names are replies to commands this class sent. SendResult
                                // is cleared, and the numeric result field decides the outcome.
                                SendResult = false;
                                // Result 0 means success. The port closes afterwards by default,
                                // and method_code selects the text placed in response.
                                if (_Result.result == 0)
                                {
                                    KeepReceiving = false;
                                    switch (method_code)
                                    {
                                        case Method.Method_DeviceInit: response = "DeviceInit OK!\r\n"; break;
                                        case Method.Method_DeviceInfoGet: response = "DeviceInfoGet OK!\r\n"; break;
                                        case Method.Method_ParaSet: response = "ParaSet OK!\r\n"; break;
                                        case Method.Method_SysData: response = "SysData OK!\r\n"; break;
                                        case Method.Method_SysDel: response = "SysDel OK!\r\n"; break;
                                        case Method.Method_LoftData: response = "LoftData OK!\r\n"; break;
                                        case Method.Method_LoftDel: response = "LoftDel OK!\r\n"; break;
                                        // V9_PigeonData records this code. Each accepted pigeon
                                        // therefore adds one to item and closes the port.
                                        case Method.Method_PigeonAdd: response = "PigeonAdd OK!\r\n"; item++; break;
                                        case Method.Method_PigeonAllDel: response = "PigeonAllDel OK ! \r\n"; break;
                                        // On BasketData success, response stays empty, the port
                                        // stays open, item grows by one and SendPigeon is set.
                                        // This lets lines sent through V9_BasketData follow one
                                        // another without reconnecting.
                                        case Method.Method_BasketData: SendPigeon = true; KeepReceiving = true; item++;  break;
                                        case Method.Method_SmsData: response = "SmsData OK ! \r\n"; break;
                                        case Method.Method_StartTrain: response = "StartTrain OK ! \r\n"; break;
                                        case Method.Method_CloseTrain: response = "CloseTrain OK ! \r\n"; break;
                                        case Method.Method_CreateRace: response = "CreateRace OK ! \r\n"; break;
                                        case Method.Method_StartRace: response = "StartRace OK ! \r\n"; break;
                                        case Method.Method_CloseRace: response = "CloseRace OK ! \r\n"; break;
                                        case Method.Method_RaceList: response = "RaceList OK ! \r\n"; break;
                                        case Method.Method_RaceDel: response = "RaceDel OK ! \r\n"; break;
                                        case Method.Method_PigeonCount: response = "PigeonCount OK ! \r\n"; break;
                                        case Method.Method_PigeonRecords: response = "PigeonRecords OK ! \r\n"; break;
                                        case Method.Method_PigeonAllRecords: response = "PigeonAllRecords OK ! \r\n"; break;
                                        case Method.Method_PigeonDel: response = "PigeonDel OK ! \r\n"; break;
                                        case Method.Method_MarkRecords: response = "MarkRecords OK ! \r\n"; break;
                                        case Method.Method_GetRecords: response = "GetRecords OK ! \r\n"; break;
                                        case Method.Method_ArriveCount: response = "ArriveCount OK ! \r\n"; break;
                                        case Method.Method_GetAllRecords: response = "GetAllRecords OK ! \r\n"; break;
                                        case Method.Method_TimeSet: response = "TimeSet OK ! \r\n"; break;
                                        case Method.Method_LteUrlSet: response = "LteUrlSet OK ! \r\n"; break;
                                        case Method.Method_LteApnSet: response = "LteApnSet OK ! \r\n"; break;
                                        // The announcement and each data line both keep the port
                                        // open and set SendFirmware. Only data lines add to
                                        // bin_item, which V9_FwUpdate reset to 0.
                                        case Method.Method_FwUpdate: SendFirmware = true; KeepReceiving = true; break;
                                        case Method.Method_FwUpdateData: SendFirmware = true; KeepReceiving = true; bin_item++; break;
                                        // Method_None falls here, for example when a success reply
                                        // arrives after an earlier error cleared method_code.
                                        default: response = "OK !\r\n"; break;
                                    }//end switch
                                }//end if == 0

                                else if (_Result.result == 1)
                                {
                                    // Codes 1 to 6 set an error text, close the port and clear the
                                    // pending command. Any other nonzero code matches none of
                                    // these branches, so the port stays open and response stays
                                    // empty.
                                    response = "Device is busy.\r\n"; KeepReceiving = false; method_code = Method.Method_None;
                                }
                                else if (_Result.result == 2)
                                {
                                    response = "Format is wrong.\r\n"; KeepReceiving = false; method_code = Method.Method_None;
                                }
                                else if (_Result.result == 3)
                                {
                                    response = "Method is wrong.\r\n"; KeepReceiving = false; method_code = Method.Method_None;
                                }
                                else if (_Result.result == 4)
                                {
                                    response = "MD5 is wrong.\r\n"; KeepReceiving = false; method_code = Method.Method_None;
                                }
                                else if (_Result.result == 5)
                                {
                                    response = "Error\r\n"; KeepReceiving = false; method_code = Method.Method_None;
                                }
                                else if (_Result.result == 6)
                                {
                                    response = "Time out.\r\n"; KeepReceiving = false; method_code = Method.Method_None;
                                }
                            }//end method
                      
                        }//end if query != null 
                    }
                }//end if buff != ""
                // Subscribers run here, after response has been set and before finally clears it.
                // The event also fires for lines that were not JSON, and for Reset.
                if (buff != "" && whenGetNew_OLR != null)
                    whenGetNew_OLR();
            }
            catch (TimeoutException)
            {
                // The line is not complete yet; keep the port open for the rest of it.
                KeepReceiving = true;
            }
            finally
            {
                // This must be cleared before the DisconnectDevice call below. That method waits
                // while IsReceiving is true, and this thread would otherwise wait on itself.
                IsReceiving = false;
                // response keeps its text only for the length of one handler call.
                response = "";
                if (!KeepReceiving)
                {
                
                    // Runs on the receive thread. method_code is cleared only after the port has
                    // closed.
                    this.DisconnectDevice();
                    method_code = Method.Method_None;
                }
            }//end finally
        }
        #endregion

        #region 【設定】命令區
        /// <summary>
        /// The shape shared by every reply and by the acknowledgement: an id echoed from the
        /// request, a method name, and a status code. Code 0 means success, and codes 1 to 6 map to
        /// the error texts in the handler.
        /// </summary>
        public class Result
        {
            public uint id { get; set; }
            public String method { get; set; }
            public uint result { get; set; }
        }// end DeviceInit Result method

        /// <summary>
        /// Tracks which command awaits a reply. No code here serializes it, so the order of its
        /// members has no meaning on the wire.
        /// </summary>
        public enum Method
        {
            Method_DeviceInit, Method_DeviceInfoGet,
            Method_ParaSet, Method_SysData, Method_SysDel, Method_LoftData, Method_LoftDel, Method_PigeonAdd, Method_PigeonAllDel, Method_BasketData,
            Method_ArriveCount, Method_GetRecords, Method_GetAllRecords, Method_SmsData,
            Method_StartTrain, Method_CloseTrain, Method_CreateRace, Method_StartRace, Method_CloseRace, Method_RaceList, Method_RaceDel,
            Method_PigeonCount, Method_PigeonRecords, Method_PigeonAllRecords, Method_PigeonDel, Method_MarkRecords,Method_TimeSet,Method_LteUrlSet,Method_LteApnSet,Method_FwUpdate,Method_FwUpdateData,Method_None
        };
        
        #region 設備作業
        // DeviceInit 方法：用來檢查設備是否處於待機狀態
        #region ☆ 流程：1.設備啟動 2.封包比對 3..封包確定 ☆

        // DeviceInit 方法：< DeviceInit 封包格式 >
        #region [DeviceInit封包格式]
        public class Checksum_Params
        {
            public string checksum { get; set; }
        }

        /// <summary>
        /// A request whose only parameter is a checksum. The commands that use it hash a fixed
        /// string rather than any caller data.
        /// </summary>
        public class Checksum
        {
            public uint id { get; set; }
            public String method { get; set; }
            /// <summary>
            /// The @ lets a C# keyword serve as the property name, so JsonConvert emits the key
            /// "params".
            /// </summary>
            public Checksum_Params @params { get; set; }//out
        }
        #endregion

        #region 【V9_Init】
        /// <summary>
        /// Sends DeviceInit9 with id 1. It returns the JSON it wrote, or "0" after showing the
        /// exception message. OnSerialPortDataCome handles the device's answer later; this call
        /// does not wait for it.
        /// </summary>
        public String V9_Init()
        {
            try
            {
                // The checksum is Get32MD5One of the method name, so every DeviceInit request
                // carries the same value.
                Checksum_Params paras = new Checksum_Params()
                {
                    checksum = Get32MD5One("DeviceInit9")
                };

                Checksum dataInit = new Checksum()
                {
                    id = 1,
                    method = "DeviceInit9",
                    @params = paras
                };

                String Query = JsonConvert.SerializeObject(dataInit);
                // Recorded before the write so the handler can match the answer to this command.
                // If WriteLine throws, method_code still names this command.
                method_code = Method.Method_DeviceInit;
                serialPort.WriteLine(Query);
                return Query;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }

        #endregion
        #endregion

        #region 【V9_DevInfoGet】
        /// <summary>
        /// Same pattern as V9_Init, using DevInfoGet9. The handler treats a DevInfoGet9 line like
        /// result9, so the success text comes from Method_DeviceInfoGet.
        /// </summary>
        public String V9_DevInfoGet()
        {
            try
            {
                Checksum_Params paras = new Checksum_Params()
                {
                    checksum = Get32MD5One("DevInfoGet9")
                };
                Checksum dataDevInfoGet = new Checksum()
                {
                    id = 1,
                    method = "DevInfoGet9",
                    @params = paras
                };

                String Query = JsonConvert.SerializeObject(dataDevInfoGet);
                method_code = Method.Method_DeviceInfoGet;
                serialPort.WriteLine(Query);
                return Query;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }
        #endregion

        #region 設備設定
        #region 【SET SYSTEMS】
        #region [SysData封包格式]
        /// <summary>
        /// Shared by SysData9 and SysDel9, which differ only in their id and method name.
        /// </summary>
        public class SysData_Params
        {
            public string olrsysid { get; set; }
            public string checksum { get; set; }
        }

        public class SysData
        {
            public int id { get; set; }
            public String method { get; set; }
            public SysData_Params @params { get; set; }//out
        }
        #endregion

        #region 【V9_SysidSet】
        /// <summary>
        /// Pads the id with zeros to at least 4 characters and hashes the padded text as the
        /// checksum. For example, "7" is sent as "0007" and the checksum is computed over "0007".
        /// Ids of 4 or more characters pass through unchanged. A null id throws and returns "0".
        /// </summary>
        public String V9_SysidSet(String strSysid)
        {
            try
            {
                if(strSysid.Length < 4)
                {
                    strSysid = strSysid.ToString().PadLeft(4, '0');
                }
                SysData_Params paras = new SysData_Params()
                {
                    olrsysid = strSysid,
                    checksum=Get32MD5One(strSysid),
                };
                SysData dataSysData = new SysData()
                {
                    id = 2,
                    method = "SysData9",
                    @params = paras
                };

                String Query = JsonConvert.SerializeObject(dataSysData);
                method_code = Method.Method_SysData;
                serialPort.WriteLine(Query);
                return Query;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);

                return "0";
            }
        }
        #endregion

        #region 【V9_SysidDelete】
        /// <summary>
        /// Builds the same packet as V9_SysidSet with the same padding, but with id 3 and the
        /// method SysDel9.
        /// </summary>
        public String V9_SysidDelete(String strSysid)
        {
            try
            {
                if (strSysid.Length < 4)
                {
                    strSysid = strSysid.ToString().PadLeft(4, '0');
                }
                SysData_Params paras = new SysData_Params()
                {
                    olrsysid = strSysid,
                    checksum = Get32MD5One(strSysid),
                };
                SysData dataSysData = new SysData()
                {
                    id = 3,
                    method = "SysDel9",
                    @params = paras
                };

                String Query = JsonConvert.SerializeObject(dataSysData);
                method_code = Method.Method_SysDel;
                serialPort.WriteLine(Query);
                return Query;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);

                return "0";
            }
        }
        #endregion
        #endregion

        #region 【LOFT】
        #region [LoftData封包格式]
        /// <summary>
        /// loftlo and loftla hold integer coordinates in thousandths of an arc-second, as produced
        /// by V9_DMStoInt32 or V9_DDtoInt32.
        /// </summary>
        public class LoftData_Params
        {
            public string olrloftid { get; set; }
            public string olrloftname { get; set; }
            public int loftlo { get; set; }
            public int loftla { get; set; }
            public string checksum { get; set; }
        }

        public class LoftData
        {
            public int id { get; set; }
            public String method { get; set; }
            public LoftData_Params @params { get; set; }//out
        }

        public class LoftDel_Params
        {
            public string olrloftid { get; set; }
            public string checksum { get; set; }
        }

        public class LoftDel
        {
            public int id { get; set; }
            public String method { get; set; }
            public LoftDel_Params @params { get; set; }//out
        }

        #endregion

        #region 【V9_LoftidSet】
        /// <summary>
        /// Pads the loft id like V9_SysidSet. The checksum covers the padded id followed by the
        /// name, for example "0012" + "North" hashes "0012North".
        /// </summary>
        public String V9_LoftidSet(String strLoftid, String strLoftName, String strLoftLo, String strLoftLa)
        {

            try
            {
                if (strLoftid.Length < 4)
                {
                    strLoftid = strLoftid.ToString().PadLeft(4, '0');
                }
                int pLoftLo, pLoftLa;
                // One format is chosen for both values together. Both "0" gives 0 and 0. Both
                // containing an apostrophe goes to V9_DMStoInt32. Anything else, including only
                // one value containing an apostrophe, goes to V9_DDtoInt32. A value a converter
                // cannot read shows its own message and becomes 0, and the packet is still sent.
                if (strLoftLo == "0" && strLoftLa == "0") { pLoftLo = 0; pLoftLa = 0; }
                else if ((strLoftLo.IndexOf('\'') != -1) && (strLoftLa.IndexOf('\'') != -1)) { pLoftLo = Convert.ToInt32(V9_DMStoInt32(strLoftLo)); pLoftLa = Convert.ToInt32(V9_DMStoInt32(strLoftLa)); }
                else { pLoftLo = Convert.ToInt32(V9_DDtoInt32(strLoftLo)); pLoftLa = Convert.ToInt32(V9_DDtoInt32(strLoftLa)); }
                LoftData_Params paras = new LoftData_Params()
                {
                    olrloftid = strLoftid,
                    olrloftname = strLoftName,
                    loftlo = pLoftLo,
                    loftla = pLoftLa,
                    checksum=Get32MD5One(strLoftid+strLoftName),
                };
                LoftData datadata = new LoftData()
                {
                    id = 4,
                    method = "LoftData9",
                    @params = paras
                };

                String Query = JsonConvert.SerializeObject(datadata);
                method_code = Method.Method_LoftData;
                serialPort.WriteLine(Query);

                return Query;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }
        #endregion

        #region 【V9_LoftidDelete】
        /// <summary>
        /// Sends LoftDel9 with id 5 and the loft id padded as above. The checksum covers only the
        /// padded id.
        /// </summary>
        public String V9_LoftidDelete(String strLoftid)
        {
            try
            {
                if (strLoftid.Length < 4)
                {
                    strLoftid = strLoftid.ToString().PadLeft(4, '0');
                }
                LoftDel_Params paras = new LoftDel_Params()
                {
                    olrloftid = strLoftid,
                    checksum= Get32MD5One(strLoftid)
                };
                LoftDel datadata = new LoftDel()
                {
                    id = 5,
                    method = "LoftDel9",
                    @params = paras
                };

                String Query = JsonConvert.SerializeObject(datadata);
                method_code = Method.Method_LoftDel;
                serialPort.WriteLine(Query);
                
                return Query;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }
        #endregion

        #endregion

        #region SMS
        #region [Sms封包格式]
        /// <summary>
        /// smsnum is sent as text, exactly as the caller gave it.
        /// </summary>
        public class Sms_Params
        {
            public string smsnum { get; set; }
            public string checksum { get; set; }
        }

        public class Sms
        {
            public int id { get; set; }
            public String method { get; set; }
            public Sms_Params @params { get; set; }//out
        }

        #endregion
        #region 【V9_SmsSet】
        /// <summary>
        /// Sends SmsData9 with the number unchanged. There is no padding or checking, and the
        /// checksum is the hash of that text.
        /// </summary>
        public String V9_SmsSet(String strSms)
        {
            try
            {
                Sms_Params paras = new Sms_Params()
                {
                    smsnum = strSms,
                    checksum=Get32MD5One(strSms)
                };
                Sms datadata = new Sms()
                {
                    id = 5,
                    method = "SmsData9",
                    @params = paras
                };

                String Query = JsonConvert.SerializeObject(datadata);
                method_code = Method.Method_SmsData;
                serialPort.WriteLine(Query);
                return Query;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }

        #endregion
        #endregion

        #region 參數設定
        #region [ParaSet封包格式]
        /// <summary>
        /// loftmonitor and timezone are numbers on the wire; the other fields are strings.
        /// </summary>
        public class ParaSet_Params
        {
            public string uploadmode { get; set; }
            public ushort loftmonitor { get; set; }
            public short timezone { get; set; }
            public string language { get; set; }
            public string gprsusername { get; set; }
            public string gprspassword { get; set; }
            public string clockmode { get; set; }
            public string checksum { get; set; }
        }

        public class ParaSet
        {
            public int id { get; set; }
            public String method { get; set; }
            public ParaSet_Params @params { get; set; }//out
        }

        #endregion

        #region 【V9_ParaSet】
        /// <summary>
        /// Converts the monitor and timezone texts with Convert. Text that is not a number, or
        /// falls outside the ushort or short range, throws before anything is written, and the
        /// method returns "0". The checksum covers only the upload-mode and monitor texts as given,
        /// so "1" and "30" hash "130".
        /// </summary>
        public String V9_ParaSet(String strUploadMode, String strLoftMonitor, String strTimezone, String strLanguage, String strGprsUsername, String strGprsPassword, String strClockMode)
        {
            try
            {
                ParaSet_Params paras = new ParaSet_Params()
                {
                    uploadmode = strUploadMode,
                    loftmonitor = Convert.ToUInt16(strLoftMonitor),
                    timezone = Convert.ToInt16(strTimezone),
                    language = strLanguage,
                    gprsusername = strGprsUsername,
                    gprspassword = strGprsPassword,
                    clockmode = strClockMode,
                    checksum=Get32MD5One(strUploadMode+strLoftMonitor)
                };
                ParaSet datadata = new ParaSet()
                {
                    id = 6,
                    method = "ParaSet9",
                    @params = paras
                };

                String Query = JsonConvert.SerializeObject(datadata);
                method_code = Method.Method_ParaSet;
                serialPort.WriteLine(Query);
                return Query;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }
        #endregion
        #endregion

        #region 系統校時
        #region [SetTime封包格式]
        /// <summary>
        /// devTime holds milliseconds since the epoch from V9_DatetoTimeStamp, so it is a whole
        /// number of seconds times 1000.
        /// </summary>
        public class Time_Params
        {
            public ulong devTime { get; set; }
            public string checksum { get; set; }
        }

        public class Time
        {
            public int id { get; set; }
            public String method { get; set; }
            public Time_Params @params { get; set; }//out
        }
        #endregion
        #region 【V9_TimeSet】
        /// <summary>
        /// Parses the text with the current culture's date rules and converts it to a timestamp.
        /// The checksum hashes the timestamp's decimal string. The packet is named SetTime9, and
        /// the success text comes from Method_TimeSet.
        /// </summary>
        public String V9_TimeSet(String strDevTime)
        {
            try
            {
                DateTime dt = DateTime.Parse(strDevTime);
                ulong timestamp = V9_DatetoTimeStamp(dt);
                Time_Params paras = new Time_Params()
                {
                    devTime = timestamp,
                    checksum=Get32MD5One(timestamp.ToString())
                };
                Time datadata = new Time()
                {
                    id = 1,
                    method = "SetTime9",
                    @params = paras
                };

                String Query = JsonConvert.SerializeObject(datadata);
                method_code = Method.Method_TimeSet;
                serialPort.WriteLine(Query);
                return Query;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }
        #endregion
        #endregion

        #region URL設定
        #region [LteUrlSet封包格式]
        /// <summary>
        /// JsonConvert uses property names as written, so the key is the upper-case URL. The same
        /// applies to APN below.
        /// </summary>
        public class LteUrl_Params
        {
            public string URL { get; set; }
            public string checksum { get; set; }
        }

        public class LteUrl
        {
            public int id { get; set; }
            public String method { get; set; }
            public LteUrl_Params @params { get; set; }//out
        }

        #endregion
        #region 【V9_UrlSet】
        /// <summary>
        /// Sends SetLteUrl9 with id 1. The checksum is the hash of the URL text exactly as passed.
        /// </summary>
        public String V9_UrlSet(String strUrl)
        {
            try
            {
                LteUrl_Params paras = new LteUrl_Params()
                {
                    URL = strUrl,
                    checksum = Get32MD5One(strUrl)
                };
                LteUrl datadata = new LteUrl()
                {
                    id = 1,
                    method = "SetLteUrl9",
                    @params = paras
                };

                String Query = JsonConvert.SerializeObject(datadata);
                method_code = Method.Method_LteUrlSet;
                serialPort.WriteLine(Query);
                return Query;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }
        #endregion
        #endregion

        #region Apn設定
        #region [LteApn封包格式]
        /// <summary>
        /// Holds the access point name sent by V9_ApnSet, together with its checksum.
        /// </summary>
        public class LteApn_Params
        {
            public string APN { get; set; }
            public string checksum { get; set; }
        }

        public class LteApn
        {
            public int id { get; set; }
            public String method { get; set; }
            public LteApn_Params @params { get; set; }//out
        }

        #endregion
        #region 【V9_ApnSet】
        /// <summary>
        /// Sends SetLteApn9 with id 1. The checksum is the hash of the APN text as given.
        /// </summary>
        public String V9_ApnSet(String strApn)
        {
            try
            {
                LteApn_Params paras = new LteApn_Params()
                {
                    
                    APN = strApn,
                    checksum = Get32MD5One(strApn)
                };
                LteApn datadata = new LteApn()
                {
                    id = 1,
                    method = "SetLteApn9",
                    @params = paras
                };

                String Query = JsonConvert.SerializeObject(datadata);
                method_code = Method.Method_LteApnSet;
                serialPort.WriteLine(Query);
                return Query;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }
        #endregion
        #endregion
        #endregion

        #region [BasketData封包格式]
        public class Pigeon_Params
        {
            public bool @continue { get; set; }
            public uint markedSeq { get; set; }
            public string ringName { get; set; }
            public string ringNo { get; set; }
            public string uid { get; set; }
            public ulong markedTime { get; set; }
            public short markedTimezone { get; set; }
            public string markedRand { get; set; }
            public string color { get; set; }
            public string gender { get; set; }
            public string feed { get; set; }
            public string loftid { get; set; }
            public string loftname { get; set; }
            public string checksum { get; set; }
        }

        public class Pigeon
        {
            public int id { get; set; }
            public String method { get; set; }
            public Pigeon_Params @params { get; set; }//out
        }
        #endregion

        #region 【V9_PigeonData】
        /// <summary>
        /// Builds and sends one BasketData9 packet from text fields. The flag, sequence number and
        /// time are parsed first, so bad text throws before the write and returns "0".
        /// markedTimezone is fixed at 0. The checksum covers the ring name, ring number and uid
        /// joined in that order.
        /// </summary>
        public String V9_PigeonData(String strContinue, String strMarkedSeq, String strRingName, String strRingNo, String strUid, String strMarkedTime, String strMarkedRand, String strColor, String strGender, String strFeed, String strpLoftCode, String strpLoftName)
        {
            try
            {
                DateTime dt = DateTime.Parse(strMarkedTime);
                ulong timestamp = V9_DatetoTimeStamp(dt);
                Pigeon_Params paras = new Pigeon_Params()
                {
                    @continue = Convert.ToBoolean(strContinue),
                    markedSeq = Convert.ToUInt32(strMarkedSeq),
                    ringName = strRingName,
                    ringNo = strRingNo,
                    uid = strUid,
                    markedTime = timestamp,
                    markedTimezone = 0,
                    markedRand = strMarkedRand,
                    color = strColor,
                    gender = strGender,
                    feed = strFeed,
                    loftid = strpLoftCode,
                    loftname = strpLoftName,
                    checksum=Get32MD5One(strRingName + strRingNo + strUid)
                };
                Pigeon datadata = new Pigeon()
                {
                    id = 10,
                    method = "BasketData9",
                    @params = paras
                };

                String Query = JsonConvert.SerializeObject(datadata);
                // The code is set after the write, and to Method_PigeonAdd rather than
                // Method_BasketData. A success reply therefore reports PigeonAdd, adds to item and
                // closes the port, unlike V9_BasketData.
                serialPort.WriteLine(Query);
                method_code = Method.Method_PigeonAdd;
                return Query;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }
        #endregion

        #region 訓練鴿
        #region [StartTrain封包格式]

        #endregion

        #region 【V9_StartTrain】
        /// <summary>
        /// Sends StartTrain9 with id 2. The checksum is the hash of the method name.
        /// </summary>
        public String V9_StartTrain()
        {
            try
            {
                Checksum_Params paras = new Checksum_Params()
                {
                    checksum = Get32MD5One("StartTrain9")
                };

                Checksum dataInit = new Checksum()
                {
                    id = 2,
                    method = "StartTrain9",
                    @params = paras
                };

                String Query = JsonConvert.SerializeObject(dataInit);
                method_code = Method.Method_StartTrain;
                serialPort.WriteLine(Query);
                return Query;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }
        #endregion

        #region 【V9_CloseTrain】
        /// <summary>
        /// Sends CloseTrain9 with id 3. The checksum is the hash of the method name.
        /// </summary>
        public String V9_CloseTrain()
        {
            try
            {
                Checksum_Params paras = new Checksum_Params()
                {
                    checksum = Get32MD5One("CloseTrain9")
                };

                Checksum dataInit = new Checksum()
                {
                    id = 3,
                    method = "CloseTrain9",
                    @params = paras
                };

                String Query = JsonConvert.SerializeObject(dataInit);
                method_code = Method.Method_CloseTrain;
                serialPort.WriteLine(Query);
                return Query;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }
        #endregion
        #endregion

        #region 數量
        #region [PigeonCount封包格式]
        /// <summary>
        /// Enum is a plain property name here, so the JSON key is "Enum".
        /// </summary>
        public class PigeonCount_Params
        {
            public string Enum { get; set; }
            public string checksum { get; set; }
        }

        public class PigeonCount
        {
            public int id { get; set; }
            public String method { get; set; }
            public PigeonCount_Params @params { get; set; }//out
        }
        #endregion

        #region 【V9_PigeonCount】
        /// <summary>
        /// The checksum puts "1" (the same value as the id) and the method name in front of the
        /// argument. For example, argument "A" hashes "1PigeonCount9A". The handler treats a
        /// PigeonCount9 reply like result9.
        /// </summary>
        public String V9_PigeonCount(String strPigeonCount)
        {
            try
            {
                PigeonCount_Params paras = new PigeonCount_Params()
                {
                    Enum = strPigeonCount,
                    checksum=Get32MD5One(1.ToString()+"PigeonCount9"+strPigeonCount)
                };

                PigeonCount dataPigeonCount = new PigeonCount()
                {
                    id = 1,
                    method = "PigeonCount9",
                    @params = paras
                };

                String Query = JsonConvert.SerializeObject(dataPigeonCount);
                method_code = Method.Method_PigeonCount;
                serialPort.WriteLine(Query);
                return Query;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }
        #endregion
        #endregion

        #region 資料．鴿子資料
        #region [PigeonRecords封包格式]
        /// <summary>
        /// orderBegin and num are ushort, so each lies between 0 and 65535.
        /// </summary>
        public class PigeonRecords_Params
        {
            public ushort orderBegin { get; set; }
            public ushort num { get; set; }
            public string checksum { get; set; }
        }

        public class PigeonRecords
        {
            public int id { get; set; }
            public String method { get; set; }
            public PigeonRecords_Params @params { get; set; }//out
        }
        #endregion

        #region 【V9_PigeonRecords】
        /// <summary>
        /// Requests num records starting at orderBegin. The checksum uses the original texts, so
        /// "01" and "1" give different checksums even though both send the number 1. Text that does
        /// not parse as a ushort returns "0" without writing.
        /// </summary>
        public String V9_GetPigeonRecords(String strOrderBegin, String strNum)
        {
            try
            {
                PigeonRecords_Params paras = new PigeonRecords_Params()
                {
                    orderBegin = Convert.ToUInt16(strOrderBegin),
                    num = Convert.ToUInt16(strNum),
                    checksum=Get32MD5One(1.ToString()+"PigeonRecords9"+strOrderBegin+strNum)
                };

                PigeonRecords dataPigeonRecords = new PigeonRecords()
                {
                    id = 1,
                    method = "PigeonRecords9",
                    @params = paras
                };

                String Query = JsonConvert.SerializeObject(dataPigeonRecords);
                method_code = Method.Method_PigeonRecords;
                serialPort.WriteLine(Query);
                return Query;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }
        #endregion
        #endregion

        #region [PigeonAllRecords:100%封包格式]

        #region 【V9_PigeonAllRecords】
        /// <summary>
        /// Sends PigeonAllRecords9 with id 1. The checksum is the hash of the method name.
        /// </summary>
        public String V9_GetPigeonAllRecords()
        {
            try
            {
                Checksum_Params paras = new Checksum_Params()
                {
                    checksum = Get32MD5One("PigeonAllRecords9")
                };

                Checksum dataPigeonAllRecords = new Checksum()
                {
                    id = 1,
                    method = "PigeonAllRecords9",
                    @params = paras
                };

                String Query = JsonConvert.SerializeObject(dataPigeonAllRecords);
                method_code = Method.Method_PigeonAllRecords;
                serialPort.WriteLine(Query);
                return Query;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }
        #endregion

        #endregion

        #region [PigeonDel封包格式]
        public class PigeonDel_Params
        {
            /// <summary>
            /// The position of the record to delete, as a ushort.
            /// </summary>
            public ushort order { get; set; }
            public string checksum { get; set; }
        }


        public class PigeonDel
        {
            public int id { get; set; }
            public String method { get; set; }
            public PigeonDel_Params @params { get; set; }//out
        }
        #endregion

        #region 【V9_PigeonDelete】
        /// <summary>
        /// Sends PigeonDel9. order must parse as a ushort, while the checksum hashes the text
        /// exactly as given.
        /// </summary>
        public String V9_PigeonDelete(String strOrder)
        {
            try
            {
                PigeonDel_Params paras = new PigeonDel_Params()
                {
                    order = Convert.ToUInt16(strOrder),
                    checksum=Get32MD5One(strOrder)
                };

                PigeonDel dataPigeonDel = new PigeonDel()
                {
                    id = 1,
                    method = "PigeonDel9",
                    @params = paras
                };

                String Query = JsonConvert.SerializeObject(dataPigeonDel);
                method_code = Method.Method_PigeonDel;
                serialPort.WriteLine(Query);
                return Query;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }
        #endregion

        #region [PigeonAllDel封包格式]
        public class PigeonAllDel_Params
        {
            public string loftid { get; set; }
            public string checksum { get; set; }
        }


        public class PigeonAllDel
        {
            public int id { get; set; }
            public String method { get; set; }
            public PigeonAllDel_Params @params { get; set; }//out
        }
        #endregion

        #region 【V9_PigeonAllDelete】
        /// <summary>
        /// Pads the loft id to 4 characters as the other loft commands do, and hashes the padded
        /// text.
        /// </summary>
        public String V9_PigeonAllDelete(String strLoftid)
        {
            try
            {
                if (strLoftid.Length < 4)
                {
                    strLoftid = strLoftid.ToString().PadLeft(4, '0');
                }
                PigeonAllDel_Params paras = new PigeonAllDel_Params()
                {
                    loftid = strLoftid,
                    checksum=Get32MD5One(strLoftid)
                };
                PigeonAllDel dataPigeonAllDel = new PigeonAllDel()
                {
                    id = 1,
                    method = "PigeonAllDel9",
                    @params = paras
                };

                String Query = JsonConvert.SerializeObject(dataPigeonAllDel);
                method_code = Method.Method_PigeonAllDel;
                serialPort.WriteLine(Query);
                return Query;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }
        #endregion

        #region 【V9_BasketData】
        /// <summary>
        /// Writes a line the caller prepared, exactly as given, with no JSON building or checksum.
        /// It then sets Method_BasketData, so a success reply keeps the port open and sets
        /// SendPigeon. It returns the input text.
        /// </summary>
        public String V9_BasketData(String strPigeon)
        {
            try
            {
                serialPort.WriteLine(strPigeon);
                method_code = Method.Method_BasketData;
                return strPigeon;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }
        #endregion
        #endregion

        #region 賽事資料
        #region [MarkRecords封包格式]
        /// <summary>
        /// The race id is sent as text and hashed as the checksum.
        /// </summary>
        public class Race_Params
        {
            public string raceid { get; set; }
            public string checksum { get; set; }
        }

        public class Race
        {
            public int id { get; set; }
            public String method { get; set; }
            public Race_Params @params { get; set; }//out
        }
        #endregion

        #region 【V9_GetMarkedRecords】
        /// <summary>
        /// Sends MarkRecords9 with id 3 through serialPort, whatever the Comport argument holds.
        /// The checksum hashes the race id text.
        /// </summary>
        public String V9_GetMarkedRecords(String Comport, String strRaceId)
        {
            try
            {
                Race_Params paras = new Race_Params()
                {
                    raceid = strRaceId,
                    checksum=Get32MD5One(strRaceId)
                };

                Race dataRace = new Race()
                {
                    id = 3,
                    method = "MarkRecords9",
                    @params = paras
                };

                String Query = JsonConvert.SerializeObject(dataRace);
                method_code = Method.Method_MarkRecords;
                serialPort.WriteLine(Query);
                return Query;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }
        #endregion
        #endregion

        #region 【比賽】
        #region [CreateRace封包格式]

        /// <summary>
        /// FlyDist and FlyUnit keep their capitalized names in the JSON. liberTime holds epoch
        /// milliseconds, and liberLo and liberLa use the same integer coordinate format as
        /// LoftData.
        /// </summary>
        public class CreateRace_Params
        {
            public string raceCode { get; set; }
            public string raceName { get; set; }
            public string liberCode { get; set; }
            public string liberName { get; set; }
            public ulong liberTime { get; set; }
            public string stage { get; set; }
            public int liberLo { get; set; }
            public int liberLa { get; set; }
            public string FlyDist { get; set; }
            public string FlyUnit { get; set; }
            public string checksum { get; set; }
        }

        public class CreateRace
        {
            public int id { get; set; }
            public String method { get; set; }
            public CreateRace_Params @params { get; set; }//out
        }
        #endregion

        #region [StartRace封包格式]        
        /// <summary>
        /// Holds the race id and its checksum for StartRace9.
        /// </summary>
        public class StartRace_Params
        {
            public string raceid { get; set; }
            public string checksum { get; set; }
        }


        public class StartRace
        {
            public int id { get; set; }
            public String method { get; set; }
            public StartRace_Params @params { get; set; }//out
        }
        #endregion

        #region [CloseRace封包格式]
        /// <summary>
        /// Holds the race id and its checksum for CloseRace9.
        /// </summary>
        public class CloseRace_Params
        {
            public string raceid { get; set; }
            public string checksum { get; set; }
        }


        public class CloseRace
        {
            public int id { get; set; }
            public String method { get; set; }
            public CloseRace_Params @params { get; set; }//out
        }
        #endregion

        #region [RaceDel封包格式]
        /// <summary>
        /// raceSeq is a ushort here, while GetRecords sends a signed short.
        /// </summary>
        public class RaceDel_Params
        {
            public ushort raceSeq { get; set; }
            public string checksum { get; set; }
        }


        public class RaceDel
        {
            public int id { get; set; }
            public String method { get; set; }
            public RaceDel_Params @params { get; set; }//out
        }
        #endregion
        #region 【V9_CreateRace】
        /// <summary>
        /// Converts the coordinates using the same rule for the pair as V9_LoftidSet, then parses
        /// the race time. The checksum covers the race code followed by the liberation code. Only a
        /// failure in the outer steps, such as an unreadable date, returns "0" without writing.
        /// </summary>
        public String V9_CreateRace(String strRaceId, String strRaceName, String strLiberCode, String strLiberName, String strLiberLo, String strLiberLa, String strRaceTime, String strStage, String strFlyDist, String strFlyUnit)
        {
            try
            {

                int pLiberLo, pLiberLa;
                if (strLiberLo == "0" && strLiberLa == "0") { pLiberLo = 0; pLiberLa = 0; }
                else if ((strLiberLo.IndexOf('\'') != -1) && (strLiberLa.IndexOf('\'') != -1)) { pLiberLo = Convert.ToInt32(V9_DMStoInt32(strLiberLo)); pLiberLa = Convert.ToInt32(V9_DMStoInt32(strLiberLa)); }
                else { pLiberLo = Convert.ToInt32(V9_DDtoInt32(strLiberLo)); pLiberLa = Convert.ToInt32(V9_DDtoInt32(strLiberLa)); }

                DateTime dt = DateTime.Parse(strRaceTime);
                ulong timestamp = V9_DatetoTimeStamp(dt);
                CreateRace_Params paras = new CreateRace_Params()
                {
                    raceCode = strRaceId,
                    raceName = strRaceName,
                    liberCode = strLiberCode,
                    liberName = strLiberName,
                    liberTime = timestamp,
                    stage = strStage,
                    liberLo = pLiberLo,
                    liberLa = pLiberLa,
                    FlyDist = strFlyDist,
                    FlyUnit = strFlyUnit,
                    checksum=Get32MD5One(strRaceId+strLiberCode),
                };
                CreateRace datadata = new CreateRace()
                {
                    id = 1,
                    method = "CreateRace9",
                    @params = paras
                };

                String Query = JsonConvert.SerializeObject(datadata);
                method_code = Method.Method_CreateRace;
                serialPort.WriteLine(Query);
                return Query;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }
        #endregion

        #region 【V9_StartRace】
        /// <summary>
        /// Sends StartRace9 for one race. The checksum is the hash of the race id text.
        /// </summary>
        public String V9_StartRace(String strRaceid)
        {
            try
            {
                StartRace_Params paras = new StartRace_Params()
                {
                    raceid = strRaceid,
                    checksum=Get32MD5One(strRaceid)
                };
                StartRace datadata = new StartRace()
                {
                    id = 1,
                    method = "StartRace9",
                    @params = paras
                };

                String Query = JsonConvert.SerializeObject(datadata);
                method_code = Method.Method_StartRace;
                serialPort.WriteLine(Query);
                return Query;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }
        #endregion

        #region 【V9_RaceList】
        /// <summary>
        /// Sends RaceList9 with id 1. Note that the handler answers an incoming RaceList9 line with
        /// result9.
        /// </summary>
        public String V9_RaceList()
        {
            try
            {
                Checksum_Params paras = new Checksum_Params()
                {
                    checksum = Get32MD5One("RaceList9")
                };

                Checksum dataInit = new Checksum()
                {
                    id = 1,
                    method = "RaceList9",
                    @params = paras
                };

                String Query = JsonConvert.SerializeObject(dataInit);
                method_code = Method.Method_RaceList;
                serialPort.WriteLine(Query);
                return Query;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }
        #endregion

        #region 【V9_CloseRace】
        /// <summary>
        /// Sends CloseRace9 with id 2. The checksum is the hash of the race id text.
        /// </summary>
        public String V9_CloseRace(String strRaceid)
        {
            try
            {
                CloseRace_Params paras = new CloseRace_Params()
                {
                    raceid = strRaceid,
                    checksum=Get32MD5One(strRaceid)
                };
                CloseRace datadata = new CloseRace()
                {
                    id = 2,
                    method = "CloseRace9",
                    @params = paras
                };

                String Query = JsonConvert.SerializeObject(datadata);
                method_code = Method.Method_CloseRace;
                serialPort.WriteLine(Query);
                return Query;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }
        #endregion

        #region 【V9_RaceDel】
        /// <summary>
        /// Sends RaceDel9. The sequence must parse as a ushort, and the checksum hashes the text as
        /// given.
        /// </summary>
        public String V9_RaceDel(String strRaceSeq)
        {
            try
            {
                RaceDel_Params paras = new RaceDel_Params()
                {
                    raceSeq = Convert.ToUInt16(strRaceSeq),
                    checksum=Get32MD5One(strRaceSeq)
                };
                RaceDel datadata = new RaceDel()
                {
                    id = 1,
                    method = "RaceDel9",
                    @params = paras
                };

                String Query = JsonConvert.SerializeObject(datadata);
                method_code = Method.Method_RaceDel;
                serialPort.WriteLine(Query);
                return Query;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }
        #endregion
        #endregion

        #region 後台
        #region 【V9_ArriveCount】
        /// <summary>
        /// The checksum hashes the fixed string "1ArriveCount9", the id followed by the method
        /// name, which is the same prefix scheme as V9_PigeonCount. The handler treats an
        /// ArriveCount9 reply like result9.
        /// </summary>
        public String V9_ArriveCount()
        {
            try
            {
                Checksum_Params paras = new Checksum_Params()
                {
                    checksum = Get32MD5One("1ArriveCount9")
                };

                Checksum dataInit = new Checksum()
                {
                    id = 1,
                    method = "ArriveCount9",
                    @params = paras
                };

                String Query = JsonConvert.SerializeObject(dataInit);
                method_code = Method.Method_ArriveCount;
                serialPort.WriteLine(Query);
                return Query;
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }
        #endregion

        #region [GetRecords封包格式]
        /// <summary>
        /// raceSeq is a signed short, while orderBegin and num are ushort.
        /// </summary>
        public class GetRecords_Params
        {
            public short raceSeq { get; set; }
            public ushort orderBegin { get; set; }
            public ushort num { get; set; }
            public String checksum { get; set; }
        }

        public class GetRecords
        {
            public int id { get; set; }
            public String method { get; set; }
            public GetRecords_Params @params { get; set; }//out
        }
        #endregion
        #region 【V9_GetRecords】
        /// <summary>
        /// The checksum joins "1", "GetRecords9" and the three texts as given. For example, "2",
        /// "0" and "50" hash "1GetRecords92050".
        /// </summary>
        public String V9_GetRecords(String strRaceSeq, String strOrderBegin, String strNum)
        {
            try
            {
                GetRecords_Params paras = new GetRecords_Params()
                {
                    raceSeq = Convert.ToInt16(strRaceSeq),
                    orderBegin = Convert.ToUInt16(strOrderBegin),
                    num = Convert.ToUInt16(strNum),
                    checksum=Get32MD5One(1.ToString()+"GetRecords9"+strRaceSeq+strOrderBegin+strNum)
                };
                GetRecords datadata = new GetRecords()
                {
                    id = 1,
                    method = "GetRecords9",
                    @params = paras
                };

                String Query = JsonConvert.SerializeObject(datadata);
                method_code = Method.Method_GetRecords;
                serialPort.WriteLine(Query);
                return Query;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }
        #endregion
        #region [GetAllRecords封包格式]
        public class GetAllRecords_Params
        {
            public short raceSeq { get; set; }
            public string checksum { get; set; }
        }

        public class GetAllRecords
        {
            public int id { get; set; }
            public String method { get; set; }
            public GetAllRecords_Params @params { get; set; }//out
        }

        #endregion
        #region 【V9_GetAllRecords】
        /// <summary>
        /// raceSeq must parse as a short, between -32768 and 32767. The checksum hashes the text as
        /// given.
        /// </summary>
        public String V9_GetAllRecords(String strRaceSeq)
        {
            try
            {
                GetAllRecords_Params paras = new GetAllRecords_Params()
                {
                    raceSeq = Convert.ToInt16(strRaceSeq),
                    checksum=Get32MD5One(strRaceSeq)
                };
                GetAllRecords datadata = new GetAllRecords()
                {
                    id = 1,
                    method = "GetAllRecords9",
                    @params = paras
                };

                String Query = JsonConvert.SerializeObject(datadata);
                method_code = Method.Method_GetAllRecords;
                serialPort.WriteLine(Query);
                return Query;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }
        #endregion

        #region [FwUpdate封包格式]
        /// <summary>
        /// The transfer announcement carries a type, two address values, the index text and its
        /// hash, and lens, the byte length of the source file.
        /// </summary>
        public class BinLens_Params
        {
            public String type { get; set; }
            public long index_addr { get; set; }
            public String index { get; set; }
            public long addr { get; set; }
            public long lens { get; set; }
            public String md5 { get; set; }
            public String checksum { get; set; }
        }

        public class BinLens
        {
            public int id { get; set; }
            public String method { get; set; }
            public BinLens_Params @params { get; set; }//out
        }

        #endregion
        #region 【V9_FwUpdate】
        /// <summary>
        /// Announces a transfer as DataType9 with id 0. The type and address values come from the
        /// index argument. Call ReadStreamFromFile first so lens is set, and for the language or
        /// audio types call ReadIndexToStr first so StrIndex is set.
        /// </summary>
        public String V9_FwUpdate(int IntIndex)
        {
            try
            {
                string strtype;
                long lenaddr;
                long lenaddr2;
                // Index pairs 0 and 1, 2 and 3, and 4 and 5 each select one type, and any other
                // value takes the firmware settings. Only the firmware branches assign StrIndex.
                switch (IntIndex)
                {
                    case 0:
                    case 1:
                        strtype = "firmware";
                        StrIndex = "FF ";
                        lenaddr = 0;
                        lenaddr2 = 134242304;
                        break;
                    case 2:
                    case 3:
                        strtype = "language";
                        lenaddr = 134733824;
                        lenaddr2 = 134578176;
                        break;
                    case 4:
                    case 5:
                        strtype = "audio";
                        lenaddr = 134737920;
                        lenaddr2 = 134610944;
                        break;
                    default:
                        strtype = "firmware";
                        StrIndex = "FF ";
                        lenaddr = 0;
                        lenaddr2 = 134242304;
                        break;  
                }
                // md5 is the 8-character hash of StrIndex. The checksum hashes type, index_addr,
                // StrIndex, addr, lens and md5 joined as decimal text. For the firmware type that
                // is "firmware" + "0" + StrIndex + "134242304" + fileLength + md5. If StrIndex was
                // never set, hashing it throws and the method returns "0".
                String md5 = Get32MD5One(StrIndex);
                String checksum = Get32MD5One(strtype + Convert.ToString(lenaddr)
                                     + StrIndex + Convert.ToString(lenaddr2) + Convert.ToString(fileLength) + md5);
                BinLens_Params paras = new BinLens_Params()
                {
                    type = strtype,
                    index_addr = lenaddr,
                    index = StrIndex,
                    addr = lenaddr2,
                    lens = fileLength,
                    md5 = md5,
                    checksum = checksum
                };
                BinLens datadata = new BinLens()
                {
                    id = 0,
                    method = "DataType9",
                    @params = paras
                };
                // Reset before the write so that bin_item counts only the data lines acknowledged
                // in this transfer.
                bin_item = 0;

                String Query = JsonConvert.SerializeObject(datadata);
                serialPort.WriteLine(Query);
                // Set after the write. The success reply for this code keeps the port open and
                // sets SendFirmware.
                method_code = Method.Method_FwUpdate;
                return Query;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }
        #endregion

        #region [FwUpdateData封包格式]
        /// <summary>
        /// One DataUpdate9 chunk: buff holds the decoded text, lens its character count, md5 its
        /// hash, and checksum the hash of md5 + lens + buff.
        /// </summary>
        public class Bin_Params
        {
            public String md5 { get; set; }
            public int lens { get; set; }
            public String buff { get; set; }
            public String checksum { get; set; }

        }

        public class Bin
        {
            public int id { get; set; }
            public String method { get; set; }
            public Bin_Params @params { get; set; }//out
        }
        #endregion
        #region 【V9_FwUpdateData】
        /// <summary>
        /// Writes one prepared line unchanged, in the same way as V9_BasketData. It then marks
        /// Method_FwUpdateData, so each success reply adds one to bin_item and keeps the port open.
        /// </summary>
        public String V9_FwUpdateData(String strBin)
        {
            try
            {
                serialPort.WriteLine(strBin);
                method_code = Method.Method_FwUpdateData;
                return strBin;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }
        #endregion
        #endregion

        #region ＠方法.計算區＠
        // DMS 轉換成 Int32 格式的方法
        #region【V9_DMStoInt32】
        public int V9_DMStoInt32(String strDMS)
        {
            try
            {
                // Stays empty unless all three separators are present and all three parts parse.
                // In that case Convert.ToInt32("") throws, the catch shows the message, and the
                // method returns 0.
                String strInt = "";
                int iDirection = 0;
                strDMS = strDMS.Trim();
                // A W or S anywhere in the text makes the result negative. E, N or no letter leave
                // it positive.
                if ((strDMS.IndexOf('W') != -1) || (strDMS.IndexOf('S') != -1)) iDirection = 1; //Direction = 0(E東) or 1(W西)(N北) or 1(S南)
                // Splitting on the first character drops it when it is a hemisphere letter. The
                // piece kept ends at that character's next occurrence, if there is one.
                strDMS = strDMS.Split(strDMS[0])[1];//把第一個E or W or N or S去掉
                // After the letter the text must look like D'M:S and contain a '.', as in
                // "E121'30:15.5". Seconds written without a decimal point give 0.
                if ((strDMS.IndexOf('\'') != -1) && (strDMS.IndexOf(':') != -1) && (strDMS.IndexOf('.') != -1))
                {
                    double iD = 0, iM = 0, iS = 0;
                    if (double.TryParse(strDMS.Split('\'')[0], out iD)
                        && double.TryParse(strDMS.Split('\'')[1].Split(':')[0], out iM)
                        && double.TryParse(strDMS.Split('\'')[1].Split(':')[1], out iS))
                    {
                        // Worked example for "E121'30:15.5": 121 * 3600000 + 30 * 60000 +
                        // round(15.5 * 1000) = 435600000 + 1800000 + 15500 = 437415500, in
                        // thousandths of an arc-second. A W prefix gives -437415500.
                        strInt = (iD * 3600000 + iM * 60000 + Math.Round(iS * 1000)).ToString();
                        if (iDirection == 1) strInt = "-" + strInt;
                    }
                }
                return Convert.ToInt32(strInt);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return 0;
            }
        }
        #endregion

        // DD 轉換成 Int32 格式的方法
        #region【V9_DDtoInt32】
        public int V9_DDtoInt32(String strDD)
        {
            try
            {
                String strInt = "";
                int iDirection = 0;
                strDD = strDD.Trim();
                // A W or S gives a negative value, so "W121.5" gives -437400000.
                if ((strDD.IndexOf('W') != -1) || (strDD.IndexOf('S') != -1)) iDirection = 1; //Direction = 0(E東) or 1(W西)(N北) or 1(S南)
                // Without a leading letter, the first digit becomes the split character. "121.5"
                // splits on '1' and leaves "2", which has no '.', so the result is 0.
                strDD = strDD.Split(strDD[0])[1];//把第一個E or W or N or S去掉

                if (strDD.IndexOf('.') != -1)
                {
                    double iD = 0;
                    if (double.TryParse(strDD, out iD))
                    {
                        // Decimal degrees become thousandths of an arc-second. Example: 121.5
                        // gives 437400000. A fraction in the product is rounded with banker's
                        // rounding. Input without a '.' throws and returns 0.
                        strInt = Math.Round(iD * 3600000).ToString();
                        if (iDirection == 1) strInt = "-" + strInt;
                    }
                }
                return Convert.ToInt32(strInt);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return 0;
            }
        }
        #endregion

        #region【V9_DatetoTimeStamp】
        public ulong V9_DatetoTimeStamp(DateTime dateTime)
        {
            try
            {
                // The epoch is converted to the local zone, so subtracting it from a local
                // DateTime gives the seconds elapsed since the epoch.
                DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
                // The cast applies to TotalSeconds before the multiplication, so fractions are
                // dropped first: 12.7 seconds becomes 12 and then 12000.
                ulong timeStamp = (ulong)(dateTime - startTime).TotalSeconds * 1000;
                return timeStamp;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return 0;
            }
        }
        #endregion

        #region【32MD5CODE】
        /// <summary>
        /// Returns 8 uppercase hex characters taken from the first 4 of the 16 MD5 bytes of the
        /// UTF-8 text. Every checksum and md5 field in this class uses it. A null argument throws,
        /// and the command methods catch that and return "0".
        /// </summary>
        public string Get32MD5One(string source)
        {
            using (MD5 md5Hash = MD5.Create())
            {
                // Convert the input string to a byte array and compute the hash.
                byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(source));

                // Create a new Stringbuilder to collect the bytes and create a string.
                StringBuilder sBuilder = new StringBuilder();

                // Loop through the first bytes of the hashed data 
                // and format each one as a hexadecimal string.
                for (int i = 0; i < 4; i++)
                {
                    // "x2" writes two lowercase digits per byte, so byte 10 becomes "0a". The
                    // ToUpper call below turns it into "0A".
                    sBuilder.Append(data[i].ToString("x2"));
                }
                string strReturn = sBuilder.ToString();
                return strReturn.ToUpper();
            }
        }
        #endregion

        #region【ReadIndexToStr】
        /// <summary>
        /// Reads each line and keeps only the last one in StrIndex, so an empty file leaves
        /// StrIndex unchanged. There is no catch here, so a missing file or an unset indexPath
        /// throws to the caller.
        /// </summary>
        public void ReadIndexToStr()
        {

            FileStream fsf = new FileStream(indexPath, FileMode.Open);
            StreamReader srf = new StreamReader(fsf);
            string s2;
            while ((s2 = srf.ReadLine()) != null)
            {
                StrIndex = s2;
            }
            // Closing the reader also closes the FileStream it wraps.
            srf.Close();
        }
        #endregion

        #region 【Bin】
        #region[ReadStreamFromFile]
        /// <summary>
        /// Cuts the source file into 462-byte chunks, with a shorter last one, and wraps each chunk
        /// in a DataUpdate9 packet stamped with a running bin_id. It writes the packets to the
        /// destination file as CRLF-separated lines and stores the source length in fileLength for
        /// V9_FwUpdate. Errors show a message box and end the run.
        /// </summary>
        public void ReadStreamFromFile()
        {
            // The chunk size in bytes; the last chunk is resized to the bytes that remain.
            int size = 462;//每次读取文件流的大小
            byte[] bytes = null;
            FileStream sourceStreamSource = new FileStream(srcfilePath, FileMode.Open);
            // FileMode.Create creates or truncates the destination. The stream is closed right
            // away so the StreamWriter below can open the same file in append mode.
            FileStream desStreamSource = new FileStream(denfilePath, FileMode.Create);
            try
            {
                /*开始读取*/
                desStreamSource.Seek(0, SeekOrigin.Begin);
                desStreamSource.SetLength(0);
                desStreamSource.Close();
                fileLength = sourceStreamSource.Length;
                // count = ceil(fileLength / 462), so a 1000-byte file gives 3 chunks.
                int count = (int)Math.Ceiling((double)fileLength / size);//计算总共读取的次数
                int i = 0;
                StreamWriter wri = new StreamWriter(denfilePath, true);
                while(true)
                {
                    bytes = new byte[size];
                    // A fresh buffer of the current size. Bytes that Read does not fill stay zero
                    // and become part of the decoded text.
                    sourceStreamSource.Read(bytes, 0, size);
                    // The text comes from Encoding.Default, so lens counts decoded characters, and
                    // that count can differ from the chunk's byte count.
                    string binstring = Encoding.Default.GetString(bytes);
                    Bin_Params paras = new Bin_Params()
                    {
                        md5 = Get32MD5One(binstring),
                        lens = binstring.Length,
                        buff = binstring,
                        checksum = Get32MD5One(Get32MD5One(binstring) + binstring.Length.ToString() + binstring)
                    };

                    Bin datadata = new Bin()
                    {
                        id = bin_id,
                        method = "DataUpdate9",
                        @params = paras
                    };
                    // Each chunk takes the next id, so lines are numbered in file order.
                    bin_id++;

                    String Query = JsonConvert.SerializeObject(datadata);

                    wri.Write(Query);

                    i = i + 1;
                    // Trace for 1000 bytes: after the first chunk i is 1. After the second, i is
                    // 2, which equals count - 1, so size becomes 1000 - 2 * 462 = 76. The third
                    // read takes those 76 bytes and i reaches 3.
                    if (i == count - 1) size = (int)(fileLength - (i * size));//最后一部分特殊处理
                    // The exit check comes before the separator is written, so lines are joined by
                    // CRLF with none after the last line.
                    if (i >= count)
                    {
                        break;
                    }
                    wri.Write("\r\n");
                }
                wri.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // Only the source stream is released here; the writer was closed at the end of the
                // try.
                if (sourceStreamSource != null)
                {
                    sourceStreamSource.Close();
                    sourceStreamSource.Dispose();
                }
            }
        }
        #endregion
        #endregion
        #endregion


        #endregion
        #endregion
    }//end of class DeviceV9_OLR
}
