/*
 * Drives a serial-port device that speaks a line-based JSON protocol. Each public V9_ method
 * builds one request object, signs it with a short MD5-derived checksum, records the pending
 * command in the static method_code and writes the request as one line. Replies are handled in
 * OnSerialPortDataCome on the port's event thread, one "\r\n"-terminated line per call. That
 * handler answers record lines the device sends and turns result replies into a response text for
 * the pending command. Subscribers of whenGetNew run once per line and must read response during
 * that call, because it is cleared afterwards. A final success or error reply closes the port and
 * resets method_code, so ConnectDevice must run again before the next command can be written.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace V9_Past
{
    /// <summary>
    /// Owns one SerialPort and the flags that let its receive handler and DisconnectDevice
    /// coordinate. method_code is static, so every instance shares the same pending command.
    /// </summary>
    public class DeviceV9_Past
    {
        /// <summary>
        /// Created unconfigured. SetComport sets its name, baud rate and timeout, and ConnectDevice
        /// opens it.
        /// </summary>
        public SerialPort serialPort = new SerialPort();
        /// <summary>
        /// Raised from the SerialPort event thread, not the UI thread, after each non-empty line is
        /// read, whether or not that line was JSON.
        /// </summary>
        public event WhenGetNew whenGetNew;		//事件		

        /// <summary>
        /// Holds the text for the current line only. It is a status message for a result reply, or
        /// the acknowledgement that was sent for a record line. The handler's finally block resets
        /// it to "" after every line, so the appending never carries text over from an earlier
        /// line.
        /// </summary>
        public string response = "";
        public string result = "";
        /// <summary>
        /// Reset to null before each line is parsed, so a line that fails to parse, or that does
        /// not start with {"id, leaves it null.
        /// </summary>
        private Result _Result = new Result();

        /// <summary>
        /// The last line read, without its "\r\n". Unlike response, it keeps its value after the
        /// handler returns.
        /// </summary>
        public string buff="";
        /// <summary>
        /// Set by DisconnectDevice so that handler calls starting during a close return at once.
        /// Only ConnectDevice sets it back to false.
        /// </summary>
        public bool IsTryToClosePort = false;
        /// <summary>
        /// True from the handler's entry check until its finally block. DisconnectDevice spins
        /// while it is true.
        /// </summary>
        public bool IsReceiving = false;
        private SerialDataReceivedEventHandler threadCallHandler;

        /// <summary>
        /// Decides at the end of each line whether the port stays open. It is false after a final
        /// success or error reply and true in every other case.
        /// </summary>
        public bool KeepReceiving = true;
        /// <summary>
        /// Set when the handler acknowledges a record line. This class only ever sets it to true.
        /// </summary>
        public bool SendResult = false;
        /// <summary>
        /// Set when a pigeon upload is confirmed. This class only ever sets it to true.
        /// </summary>
        public bool SendPigeon = false;

        public int pigeon_num;
        /// <summary>
        /// Counts confirmed pigeon uploads. Each result 0 reply that arrives while method_code is
        /// Method_PigeonData adds one.
        /// </summary>
        public int item;


        /// <summary>
        /// Shape of both the incoming device lines and the acknowledgement sent back. Json.NET by
        /// default skips members it has no property for, so only id, method and result survive a
        /// parse.
        /// </summary>
        public class Result
        {
            public uint id { get; set; }
            public string method { get; set; }
            /// <summary>
            /// Status code of a reply. 0 means success, and 1 to 6 map to the error texts set in
            /// OnSerialPortDataCome. Any other value leaves response empty and keeps the port open.
            /// </summary>
            public uint result { get; set; }

        }


        /// <summary>
        /// If the port is already open, this call closes it and takes the new name. A second call
        /// is then needed to apply the 115200 baud rate and the 500 ms read timeout.
        /// </summary>
        public void SetComport(String PortName)
        {
            // On a closed port the name, 115200 baud and the 500 ms timeout are applied together.
            // That timeout bounds each ReadTo in the receive handler.
            if (!serialPort.IsOpen)
            {
                serialPort.PortName = PortName;
                serialPort.BaudRate = 115200;
                serialPort.ReadTimeout = 500;
            }
            else
            {
                // Cleared before DisconnectDevice so that its wait loop does not block on a
                // handler that is still reading. The port is closed even in the middle of a line.
                IsReceiving = false;
                DisconnectDevice();    //先关闭串口
                serialPort.PortName = PortName;
            }
        }
        /// <summary>
        /// Copies the names reported by the operating system into a list. The list is empty when no
        /// port exists.
        /// </summary>
        public List<String> GetSerialPortNames()
        {//返回所有可用串口
            List<String> names = new List<string>();
            string[] portNames = SerialPort.GetPortNames();
            foreach (string s in portNames)
            {
                names.Add(s);
            }
            return names;
        }

        /// <summary>
        /// Opens the configured port with the receive handler attached. On an open failure it shows
        /// the error and calls itself again for as long as the user picks Retry.
        /// </summary>
        public void ConnectDevice()
        {
            // Removing before adding keeps exactly one subscription across repeated calls.
            // Removing a delegate that is not attached does nothing, and delegates for the same
            // method on the same object compare equal.
            serialPort.DataReceived -= new SerialDataReceivedEventHandler(OnSerialPortDataCome);
            serialPort.DataReceived += new SerialDataReceivedEventHandler(OnSerialPortDataCome);

            if (!serialPort.IsOpen)
            {
                // A threshold of 1 raises DataReceived as soon as any byte arrives. ReadTo then
                // blocks until a full "\r\n" line is present or ReadTimeout runs out.
                serialPort.ReadBufferSize = 1000;
                serialPort.ReceivedBytesThreshold = 1;


                // Cleared before Open so the handler processes lines again after an earlier
                // DisconnectDevice.
                IsTryToClosePort = false;
                try
                {
                    serialPort.Open();
                }
                catch (Exception ex)
                {
                    // Choosing Cancel leaves the port closed without throwing. Later writes then
                    // fail inside each V9_ method, which shows the error and returns "0".
                    if (MessageBox.Show(ex.Message, "", MessageBoxButtons.RetryCancel) == DialogResult.Retry)
                        ConnectDevice();
                }
            }

        }

        /// <summary>
        /// Closes the port once any running handler call has finished. It is called from the UI and
        /// also from the handler itself when a reply ends the exchange.
        /// </summary>
        public void DisconnectDevice()
        {
            if (serialPort.IsOpen)
            {
                // Set before the wait so that handler calls starting during the wait return
                // without reading.
                IsTryToClosePort = true;
                //Wait until the serial port is not receiving data
                while (IsReceiving)
                {
                    // Keeps the message loop running while waiting. A whenGetNew subscriber that
                    // calls Invoke back onto this thread can then finish instead of blocking the
                    // wait forever.
                    Application.DoEvents();
                }
                serialPort.DiscardInBuffer();
                serialPort.DiscardOutBuffer();
                serialPort.Close();
            }
        }

        /// <summary>
        /// Handles one "\r\n"-terminated line per call and decides from it whether the exchange is
        /// over. Only a TimeoutException is caught here. Any other exception from reading or
        /// writing runs the finally block and then leaves the handler.
        /// </summary>
        private void OnSerialPortDataCome(object sender, SerialDataReceivedEventArgs e)
        {
            //If the serial port is to be closed, return
            if (IsTryToClosePort)
                return;

            // Marks a read in progress so that DisconnectDevice waits for it.
            IsReceiving = true;

            try
            {
                if (threadCallHandler == null)
                    threadCallHandler = new SerialDataReceivedEventHandler(OnSerialPortDataCome);
                //KeyWord:ThreadCall

                buff = serialPort.ReadTo("\r\n");
                // Reset to true for every line, so only a reply that explicitly ends the exchange
                // closes the port. Lines that are not JSON, unknown methods and unparsable objects
                // all keep the port open.
                KeepReceiving = true;
                _Result = null;

                // A cheap prefix test on {"id, so only lines that look like protocol objects reach
                // the JSON parser. Other lines go to the subscribers unparsed.
                if (buff.Length >= 4
                    && buff[0] == '{'
                    && buff[1] == '\"'
                    && buff[2] == 'i'
                    && buff[3] == 'd')
                {
                    try
                    {
                        // Malformed JSON with the right prefix is treated the same as a non-JSON
                        // line.
                        _Result = JsonConvert.DeserializeObject<Result>(buff);
                    }
                    catch (JsonException)
                    {
                        _Result = null;
                    }
                    if (_Result != null)
                    {
                        // Lines with these methods are record lines. Each one is answered with
                        // result9 and result 0 under the same id, and the port stays open for the
                        // lines that follow.
                        if (_Result.method == "PigeonRecords9"
                            || _Result.method == "MarkRecords9"
                            || _Result.method == "TrainRecords9"
                            || _Result.method == "RaceRecords9"
                            || _Result.method == "RaceList9")
                        {
                            SendResult = true;
                            _Result.id = _Result.id;
                            // The acknowledgement reuses the parsed object, so only id, method and
                            // result are sent back. For example,
                            // {"id":7,"method":"RaceRecords9",...} is answered with
                            // {"id":7,"method":"result9","result":0}.
                            _Result.method = "result9";
                            _Result.result = 0;
                            string sjsonmark = JsonConvert.SerializeObject(_Result); //to string
                            response = response + sjsonmark + "\r\n";
                            // WriteLine ends the text with SerialPort.NewLine, which is "\n"
                            // unless it is changed. Incoming lines, by contrast, are split on
                            // "\r\n".
                            serialPort.WriteLine(sjsonmark);
                            KeepReceiving = true;
                        }
                        else if (_Result.method == "result9" || _Result.method == "PigeonCount9" || _Result.method == "ArriveCount9"
                            || _Result.method == "MarkedCount9" || _Result.method == "PigeonDel9" || _Result.method == "StartRace9")
                        {
                            // A success reply ends the exchange, except for pigeon uploads. The
                            // message comes from method_code, the command last written, and not
                            // from the reply's own method or id.
                            if (_Result.result == 0)
                            {
                                KeepReceiving = false;

                                // Before any command has been written, the static field still
                                // holds its default, Method_DeviceInit. A success reply at that
                                // point therefore reads "DeviceInit OK!".
                                switch (method_code)
                                {
                                    case Method.Method_DeviceInit: response = "DeviceInit OK!" + "\r\n"; break;
                                    case Method.Method_ParaSet: response = "ParaSet OK!" + "\r\n"; break;
                                    case Method.Method_TimeSet: response = "TimeSet OK ! " + "\r\n"; break;
                                    case Method.Method_SysData: response = "SysData OK!" + "\r\n"; break;
                                    case Method.Method_SysDel: response = "SysDel OK!" + "\r\n"; break;
                                    case Method.Method_LoftData: response = "LoftData OK!" + "\r\n"; break;
                                    case Method.Method_LoftDel: response = "LoftDel OK!" + "\r\n"; break;
                                    // A confirmed pigeon upload keeps the port open and counts the
                                    // confirmation in item. method_code stays Method_PigeonData,
                                    // so each later V9_PigeonSet confirmation lands here as well.
                                    case Method.Method_PigeonData: SendPigeon = true; KeepReceiving = true; item++; break;
                                    case Method.Method_PigeonAllDel: response = "PigeonAllDel OK ! " + "\r\n"; break;
                                    case Method.Method_BasketData: response = "BasketData OK ! " + "\r\n"; break;
                                    case Method.Method_ArriveCount: response = "ArriveCount OK ! " + "\r\n"; break;
                                    case Method.Method_SmsData: response = "SmsData OK ! " + "\r\n"; break;
                                    case Method.Method_StartTrain: response = "StartTrain OK ! " + "\r\n"; break;
                                    case Method.Method_CloseTrain: response = "CloseTrain OK ! " + "\r\n"; break;
                                    case Method.Method_CreateRace: response = "CreateRace OK ! " + "\r\n"; break;
                                    case Method.Method_StartRace: response = "StartRace OK ! " + "\r\n"; break;
                                    case Method.Method_CloseRace: response = "CloseRace OK ! " + "\r\n"; break;
                                    case Method.Method_RaceList: response = "RaceList OK ! " + "\r\n"; break;
                                    case Method.Method_RaceDel: response = "RaceDel OK ! " + "\r\n"; break;
                                    case Method.Method_PigeonRecords: response = "PigeonRecords OK ! " + "\r\n"; break;
                                    case Method.Method_PigeonDel: response = "PigeonDel OK ! " + "\r\n"; break;
                                    case Method.Method_PigeonCount: response = "PigeonCount OK ! " + "\r\n"; break;
                                    case Method.Method_MarkedRecords: response = "MarkedRecords OK ! " + "\r\n"; break;
                                    case Method.Method_MarkedCount: response = "MarkedCount OK ! " + "\r\n"; break;
                                    case Method.Method_GetRecords: response = "GetRecords OK ! " + "\r\n"; break;
                                    // Only Method_None reaches this case, because every other
                                    // member of Method has its own case. That happens, for
                                    // example, when a success reply follows an error reply that
                                    // reset method_code.
                                    default: response = "OK !" + "\r\n"; break;
                                }
                            }
                            else if (_Result.result == 1)
                            { response = "Device is busy." + "\r\n"; KeepReceiving = false; method_code = Method.Method_None; }
                            else if (_Result.result == 2)
                            { response = "Format is wrong." + "\r\n"; KeepReceiving = false; method_code = Method.Method_None; }
                            else if (_Result.result == 3)
                            { response = "Method is wrong." + "\r\n"; KeepReceiving = false; method_code = Method.Method_None; }
                            else if (_Result.result == 4)
                            { response = "MD5 is wrong." + "\r\n"; KeepReceiving = false; method_code = Method.Method_None; }
                            else if (_Result.result == 5)
                            { response = "Error" + "\r\n"; KeepReceiving = false; method_code = Method.Method_None; }
                            else if (_Result.result == 6)
                            { response = "Time out." + "\r\n"; KeepReceiving = false; method_code = Method.Method_None; }
                        }
                    }
                }

                // Raised after response has been set and before the finally block clears it. An
                // empty line, meaning a bare "\r\n", raises nothing.
                if (buff != "" && whenGetNew != null)//触发事件
                    whenGetNew();
            }
            catch (TimeoutException)
            {
                // The line is not complete yet; keep the port open for the rest of it.
                KeepReceiving = true;
            }
            finally
            {
                // Cleared before the disconnect below, because DisconnectDevice waits while this
                // flag is true and would otherwise spin forever on this same thread.
                IsReceiving = false;
                // Clearing here means response is only readable inside whenGetNew subscribers.
                response = "";

                // After a TimeoutException, KeepReceiving is true, so a partial line never closes
                // the port.
                if (!KeepReceiving)
                {
                    DisconnectDevice();
                    // Reset after closing so the next command starts from Method_None.
                    method_code = Method.Method_None;
                }
            }
        }


        #region new v9

        /// <summary>
        /// Identifies the command that is waiting for a reply. The handler picks its success
        /// message by this value, and Method_None means no command is pending.
        /// </summary>
        public enum Method
        {
            Method_DeviceInit, Method_ParaSet, Method_SysData, Method_SysDel,
            Method_LoftData, Method_LoftDel, Method_PigeonData, Method_PigeonAllDel,
            Method_BasketData, Method_ArriveCount, Method_GetRecords, Method_SmsData,
            Method_StartTrain, Method_CloseTrain, Method_CreateRace, Method_StartRace,
            Method_CloseRace, Method_RaceList, Method_RaceDel, Method_PigeonCount, Method_PigeonRecords,
            Method_PigeonDel, Method_MarkedRecords, Method_MarkedCount, Method_TimeSet,Method_None,
        }
        /// <summary>
        /// Static, so a command sent through one instance changes which message another instance's
        /// handler reports.
        /// </summary>
        public static Method method_code;

        //Init
        public class Checksum_Params
        {
            public string checksum { get; set; }
        }

        public class Checksum
        {
            public uint id { get; set; }
            public string method { get; set; }
            /// <summary>
            /// The @ prefix lets the C# keyword serve as the JSON key "params".
            /// </summary>
            public Checksum_Params @params { get; set; }
        }

        /// <summary>
        /// Sends DeviceInit9 with id 1, signed with the checksum of its own method name. Like every
        /// sender here, it returns the JSON line it wrote, or "0" after showing the error.
        /// </summary>
        public string V9_Init()
        {
            try
            {
                Checksum_Params Checksum_Params = new Checksum_Params
                {
                    checksum = Get32MD5One("DeviceInit9")
                };

                Checksum Checksum = new Checksum()
                {
                    id = 1,
                    method = "DeviceInit9",
                    @params = Checksum_Params,
                };

                string sjsonmark = JsonConvert.SerializeObject(Checksum); //to string
                // method_code is set before the write so that a reply arriving right after it is
                // matched to this command. If the write throws, the code stays set.
                method_code = Method.Method_DeviceInit;
                serialPort.WriteLine(sjsonmark);
                return sjsonmark;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }



        //Set sysid
        public class SysData_Params
        {
            /// <summary>
            /// The checksum covers only sysid and assoc_code, hashed as one string.
            /// </summary>
            public string sysid { get; set; }
            public string assoc_code { get; set; }
            public string checksum { get; set; }
        }

        public class SysData
        {
            public int id { get; set; }
            public string method { get; set; }
            public SysData_Params @params { get; set; }
        }

        /// <summary>
        /// The checksum hashes the two texts joined together. For example, "12" and "34" hash
        /// "1234", the same input as "1" and "234".
        /// </summary>
        public string V9_SysidSet(string strSysid, string strAssocid)
        {
            try
            {
                SysData_Params SysData_Params = new SysData_Params
                {
                    sysid = strSysid,
                    assoc_code = strAssocid,
                    checksum = Get32MD5One(strSysid+strAssocid)
                };

                SysData SysData = new SysData()
                {
                    id = 2,
                    method = "SysData9",
                    @params = SysData_Params,
                };

                string sjsonmark = JsonConvert.SerializeObject(SysData); //to string
                method_code = Method.Method_SysData;
                serialPort.WriteLine(sjsonmark);
                return sjsonmark;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }



        //Del sysid
        public string V9_SysidDelete()
        {
            // Same shape as DeviceInit9 but with id 3, signed with the checksum of "SysDel9".
            try
            {
                Checksum_Params Checksum_Params = new Checksum_Params
                {
                    checksum = Get32MD5One("SysDel9")
                };

                Checksum Checksum = new Checksum()
                {
                    id = 3,
                    method = "SysDel9",
                    @params = Checksum_Params,
                };

                string sjsonmark = JsonConvert.SerializeObject(Checksum); //to string
                method_code = Method.Method_SysDel;
                serialPort.WriteLine(sjsonmark);
                return sjsonmark;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }



        //Set LofeidId
        public class LoftData_Params
        {
            /// <summary>
            /// loftlo and loftla are integers in thousandths of an arc second, as produced by
            /// V9_DMStoInt32 or V9_DDtoInt32.
            /// </summary>
            public string loftid { get; set; }
            public string loftname { get; set; }
            public int loftlo { get; set; }
            public int loftla { get; set; }
            public string smsnum { get; set; }
            public string checksum { get; set; }
        }

        public class LoftData
        {
            public int id { get; set; }
            public string method { get; set; }
            public LoftData_Params @params { get; set; }
        }

        /// <summary>
        /// Sends LoftData9 with id 4. Only the loft id and name are covered by the checksum, so the
        /// coordinates and the SMS number are not hashed.
        /// </summary>
        public string V9_LoftidSet(string strLoftid, string strLoftName, string strLoftLo, string strLoftLa, string strLoftSms)
        {
            try
            {
                int nLoftLo, nLoftLa;

                // The coordinate format is chosen from the raw text. When both values are "0",
                // both become 0. When both contain an apostrophe, the degrees'minutes:seconds
                // parser is used. Anything else, including a mix of the two formats, goes through
                // the decimal-degree parser.
                if (strLoftLo == "0" && strLoftLa == "0")
                {
                    nLoftLo = 0;
                    nLoftLa = 0;
                }
                else if ((strLoftLo.IndexOf("\'") != -1) && (strLoftLa.IndexOf("\'") != -1))
                {
                    // Convert.ToInt32 on an int returns it unchanged. If the helper failed to
                    // parse, it has already shown a message and returned 0, so the request is
                    // still sent with 0.
                    nLoftLo = Convert.ToInt32(V9_DMStoInt32(strLoftLo));
                    nLoftLa = Convert.ToInt32(V9_DMStoInt32(strLoftLa));
                }
                else
                {
                    nLoftLo = Convert.ToInt32(V9_DDtoInt32(strLoftLo));
                    nLoftLa = Convert.ToInt32(V9_DDtoInt32(strLoftLa));
                }

                LoftData_Params LoftData_Params = new LoftData_Params
                {
                    loftid = strLoftid,
                    loftname = strLoftName,
                    loftlo = nLoftLo,
                    loftla = nLoftLa,
                    smsnum = strLoftSms,
                    checksum = Get32MD5One(strLoftid + strLoftName)
                };

                LoftData LoftData = new LoftData()
                {
                    id = 4,
                    method = "LoftData9",
                    @params = LoftData_Params,
                };

                string sjsonmark = JsonConvert.SerializeObject(LoftData); //to string
                method_code = Method.Method_LoftData;
                serialPort.WriteLine(sjsonmark);
                return sjsonmark;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }



        //Del loftid
        public class LoftDel_Params
        {
            public string loftid { get; set; }
            public string checksum { get; set; }
        }

        public class LoftDel
        {
            public int id { get; set; }
            public string method { get; set; }
            public LoftDel_Params @params { get; set; }
        }

        /// <summary>
        /// Sends LoftDel9 with id 5, signed with the checksum of the loft id text alone.
        /// </summary>
        public string V9_LoftidDelete(string strLoftid)
        {
            try
            {
                LoftDel_Params LoftDel_Params = new LoftDel_Params
                {
                    loftid = strLoftid,
                    checksum = Get32MD5One(strLoftid)
                };

                LoftDel LoftDel = new LoftDel()
                {
                    id = 5,
                    method = "LoftDel9",
                    @params = LoftDel_Params,
                };

                string sjsonmark = JsonConvert.SerializeObject(LoftDel); //to string
                method_code = Method.Method_LoftDel;
                serialPort.WriteLine(sjsonmark);
                return sjsonmark;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }



        //Set ParaSet
        public class ParaSet_Params
        {
            /// <summary>
            /// loftmonitor is a UInt16, so only 0 to 65535 converts. timezone is an Int16.
            /// </summary>
            public string uploadmode { get; set; }
            public string apn { get; set; }
            public string gprsusername { get; set; }
            public string gprspassword { get; set; }
            public string clockmode { get; set; }
            public UInt16 loftmonitor { get; set; }
            public Int16 timezone { get; set; }
            public string language { get; set; }
            public string url { get; set; }
            public bool dst { get; set; }
            public string checksum { get; set; }
        }

        public class ParaSet
        {
            public int id { get; set; }
            public string method { get; set; }
            public ParaSet_Params @params { get; set; }
        }

        /// <summary>
        /// Converts the numeric and boolean texts first. Convert.ToBoolean accepts "True" or
        /// "False" in any case. Any conversion failure throws before method_code is set or anything
        /// is written, shows the message and returns "0". The checksum covers the upload mode and
        /// loft monitor texts joined together.
        /// </summary>
        public string V9_ParaSet(string strUploadMode, string strApn, string strGprsusername, string strGprspassword, string strClockmode, string strLoftMonitor, string strTimezone, string strLanguage, string strUrl, string strDst)
        {
            try
            {

                ParaSet_Params ParaSet_Params = new ParaSet_Params
                {
                    uploadmode = strUploadMode,
                    apn = strApn,
                    gprsusername = strGprsusername,
                    gprspassword = strGprspassword,
                    clockmode = strClockmode,
                    loftmonitor = Convert.ToUInt16(strLoftMonitor),
                    timezone = Convert.ToInt16(strTimezone),
                    language = strLanguage,
                    url = strUrl,
                    dst = Convert.ToBoolean(strDst),
                    checksum = Get32MD5One(strUploadMode + strLoftMonitor)
                };

                ParaSet ParaSet = new ParaSet()
                {
                    id=6,
                    method = "ParaSet9",
                    @params = ParaSet_Params,
                };

                string sjsonmark = JsonConvert.SerializeObject(ParaSet); //to string
                method_code = Method.Method_ParaSet;
                serialPort.WriteLine(sjsonmark);
                return sjsonmark;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }




        //Set Time9
        public class Time_Params
        {
            /// <summary>
            /// Milliseconds from V9_DatetoTimeStamp. It is always whole seconds times 1000.
            /// </summary>
            public ulong devTime { get; set; }
            public string checksum { get; set; }
        }

        public class Time
        {
            public int id { get; set; }
            public string method { get; set; }
            public Time_Params @params { get; set; }
        }

        /// <summary>
        /// The request method is "SetTime9" while method_code is Method_TimeSet. The checksum
        /// hashes the decimal digits of the timestamp, so 90000 hashes "90000".
        /// </summary>
        public string V9_TimeSet(string strDevTime)
        {
            try
            {
                // DateTime.Parse reads the text with the current culture's date format.
                System.DateTime dt = System.DateTime.Parse(strDevTime);
                ulong curTime = V9_DatetoTimeStamp(dt);

                Time_Params Time_Params = new Time_Params
                {
                    devTime = curTime,
                    checksum = Get32MD5One(curTime.ToString())
                };

                Time Time = new Time()
                {
                    id = 1,
                    method = "SetTime9",
                    @params = Time_Params,
                };

                string sjsonmark = JsonConvert.SerializeObject(Time); //to string
                method_code = Method.Method_TimeSet;
                serialPort.WriteLine(sjsonmark);
                return sjsonmark;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }



        //Set Pigeon
        public class Pigeon_Params
        {
            public ushort order { get; set; }
            public string eringname { get; set; }
            public string eringnum { get; set; }
            public string eringuid { get; set; }
            public string color { get; set; }
            public string gender { get; set; }
            public string feed { get; set; }
            public ushort code { get; set; }
            public string nom { get; set; }
            public string checksum { get; set; }
        }

        public class Pigeon
        {
            public int id { get; set; }
            public string method { get; set; }
            public Pigeon_Params @params { get; set; }
        }

        /// <summary>
        /// Writes the caller's line unchanged, so the caller supplies the whole JSON object,
        /// checksum included. It returns that same string, or "0" if the write fails.
        /// </summary>
        public string V9_PigeonSet(string strPigeon)
        {
            try
            {
                method_code = Method.Method_PigeonData;
                serialPort.WriteLine(strPigeon);
                return strPigeon;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
            
        }


        //Del Pigeon
        public class PigeonDel_Params
        {
            public ushort order { get; set; }
            public string checksum { get; set; }
        }

        public class PigeonDel
        {
            public int id { get; set; }
            public string method { get; set; }
            public PigeonDel_Params @params { get; set; }
        }

        /// <summary>
        /// order is parsed as a UInt16 (0 to 65535), but the checksum is taken over the raw text.
        /// "007" and "7" therefore send the same order with different checksums.
        /// </summary>
        public string V9_PigeonDelete(string strOrder)
        {
            try
            {
                PigeonDel_Params PigeonDel_Params = new PigeonDel_Params
                {
                    order = Convert.ToUInt16(strOrder),
                    checksum = Get32MD5One(strOrder)
                };

                PigeonDel PigeonDel = new PigeonDel()
                {
                    id = 1,
                    method = "PigeonDel9",
                    @params = PigeonDel_Params,
                };

                string sjsonmark = JsonConvert.SerializeObject(PigeonDel); //to string
                method_code = Method.Method_PigeonDel;
                serialPort.WriteLine(sjsonmark);
                return sjsonmark;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }



        //Del AllPigeon
        public class PigeonAllDel_Params
        {
            public string loftid { get; set; }
            public string checksum { get; set; }
        }

        /// <summary>
        /// Request shape for PigeonAllDel9. It has no params member, so the request is sent as id
        /// and method only, with no checksum.
        /// </summary>
        public class PigeonAllDel
        {
            public int id { get; set; }
            public string method { get; set; }
        }

        public string V9_PigeonAllDelete()
        {
            try
            {

                PigeonAllDel PigeonAllDel = new PigeonAllDel()
                {
                    id = 1,
                    method = "PigeonAllDel9",
                };

                string sjsonmark = JsonConvert.SerializeObject(PigeonAllDel); //to string
                method_code = Method.Method_PigeonAllDel;
                serialPort.WriteLine(sjsonmark);
                return sjsonmark;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }



        //Start Train
        public string V9_StartTrain()
        {
            try
            {
                // Sends StartTrain9 with id 2, signed with the checksum of its own method name.
                Checksum_Params Checksum_Params = new Checksum_Params
                {
                    checksum = Get32MD5One("StartTrain9")
                };

                Checksum Checksum = new Checksum()
                {
                    id = 2,
                    method = "StartTrain9",
                    @params = Checksum_Params,
                };

                string sjsonmark = JsonConvert.SerializeObject(Checksum); //to string
                method_code = Method.Method_StartTrain;
                serialPort.WriteLine(sjsonmark);
                return sjsonmark;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }



        //Close Train
        public string V9_CloseTrain()
        {
            try
            {
                // Sends CloseTrain9 with id 3, signed with the checksum of its own method name.
                Checksum_Params Checksum_Params = new Checksum_Params
                {
                    checksum = Get32MD5One("CloseTrain9")
                };

                Checksum Checksum = new Checksum()
                {
                    id = 3,
                    method = "CloseTrain9",
                    @params = Checksum_Params,
                };

                string sjsonmark = JsonConvert.SerializeObject(Checksum); //to string
                method_code = Method.Method_CloseTrain;
                serialPort.WriteLine(sjsonmark);
                return sjsonmark;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }



        //Get Pigeon Records
        public class PigeonRecords_Params
        {
            /// <summary>
            /// orderBegin and num are UInt16 values. Texts outside 0 to 65535 throw, and the error
            /// is shown instead of a send.
            /// </summary>
            public UInt16 orderBegin { get; set; }
            public UInt16 num { get; set; }
            public string checksum { get; set; }
        }

        public class PigeonRecords
        {
            public int id { get; set; }
            public string method { get; set; }
            public PigeonRecords_Params @params { get; set; }
        }

        //params
        public string V9_GetPigeonRecords(string strOrderBegin, string strNum)
        {
            try
            {
                // The checksum prefixes "1", matching the id, and the method name to the raw
                // texts. For example, orderBegin "0" and num "10" hash "1PigeonRecords9010".
                PigeonRecords_Params PigeonRecords_Params = new PigeonRecords_Params
                {
                    orderBegin = Convert.ToUInt16(strOrderBegin),
                    num = Convert.ToUInt16(strNum),
                    checksum = Get32MD5One((1).ToString() + "PigeonRecords9" + strOrderBegin + strNum)
                };

                PigeonRecords PigeonRecords = new PigeonRecords()
                {
                    id = 1,
                    method = "PigeonRecords9",
                    @params = PigeonRecords_Params,
                };

                string sjsonmark = JsonConvert.SerializeObject(PigeonRecords); //to string
                method_code = Method.Method_PigeonRecords;
                serialPort.WriteLine(sjsonmark);
                return sjsonmark;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }



        //Get Pigeon Count
        public class PigeonCount_Params
        {
            /// <summary>
            /// Sent under the JSON key "Enum" as the caller's text, without any parsing.
            /// </summary>
            public string Enum { get; set; }
            public string checksum { get; set; }
        }

        public class PigeonCount
        {
            public int id { get; set; }
            public string method { get; set; }
            public PigeonCount_Params @params { get; set; }
        }

        /// <summary>
        /// The checksum hashes "1PigeonCount9" followed by the caller's text.
        /// </summary>
        public string V9_PigeonCount(string strPigeonCount)
        {
            try
            {
                PigeonCount_Params PigeonCount_Params = new PigeonCount_Params
                {
                    Enum = strPigeonCount,
                    checksum = Get32MD5One((1).ToString() + "PigeonCount9" + strPigeonCount)
                };

                PigeonCount PigeonCount = new PigeonCount()
                {
                    id = 1,
                    method = "PigeonCount9",
                    @params = PigeonCount_Params,
                };

                string sjsonmark = JsonConvert.SerializeObject(PigeonCount); //to string
                method_code = Method.Method_PigeonCount;
                serialPort.WriteLine(sjsonmark);
                return sjsonmark;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }



        //Get Marked Records
        public class RaceSeq_Params
        {
            /// <summary>
            /// raceSeq is an Int16, filled by Convert.ToInt16, so texts outside -32768 to 32767
            /// throw and are reported instead of sent.
            /// </summary>
            public Int16 raceSeq { get; set; }
            public string checksum { get; set; }
        }

        public class RaceSeq
        {
            public int id { get; set; }
            public string method { get; set; }
            public RaceSeq_Params @params { get; set; }
        }

        /// <summary>
        /// Sends "MarkRecords9" with id 3, signed with the checksum of the sequence text alone. The
        /// same method name is one the handler acknowledges when it arrives as a record line.
        /// </summary>
        public string V9_GetMarkedRecords(string strRaceSeq)
        {
            try
            {
                RaceSeq_Params RaceSeq_Params = new RaceSeq_Params
                {
                    raceSeq = Convert.ToInt16(strRaceSeq),
                    checksum = Get32MD5One(strRaceSeq)
                };

                RaceSeq RaceSeq = new RaceSeq()
                {
                    id = 3,
                    method = "MarkRecords9",
                    @params = RaceSeq_Params,
                };

                string sjsonmark = JsonConvert.SerializeObject(RaceSeq); //to string
                method_code = Method.Method_MarkedRecords;
                serialPort.WriteLine(sjsonmark);
                return sjsonmark;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }



        //Create Race
        public class CreateRace_Params
        {
            public string raceCode { get; set; }
            public string raceName { get; set; }
            public string liberCode { get; set; }
            public string liberName { get; set; }
            public double liberTime { get; set; }
            public string stage { get; set; }
            public int liberLo { get; set; }
            public int liberLa { get; set; }
            public bool preNom { get; set; }
            public string checksum { get; set; }
        }

        public class CreateRace
        {
            public int id { get; set; }
            public string method { get; set; }
            public CreateRace_Params @params { get; set; }
        }

        /// <summary>
        /// Release coordinates follow the same three-way format choice as the loft coordinates.
        /// preNom is read by Convert.ToBoolean. The checksum covers only the race id and release
        /// code joined together.
        /// </summary>
        public string V9_CreateRace(string strRaceId, string strRaceName, string strLiberCode, string strLiberName, string strLiberLo, string strLiberLa, string strRaceTime, string strStage, string strPreNom)
        {
            try
            {
                int nLiberLo, nLiberLa;

                if (strLiberLo == "0" && strLiberLa == "0")
                {
                    nLiberLo = 0;
                    nLiberLa = 0;
                }
                else if ((strLiberLo.IndexOf("\'") != -1) && (strLiberLa.IndexOf("\'") != -1))
                {
                    nLiberLo = Convert.ToInt32(V9_DMStoInt32(strLiberLo));
                    nLiberLa = Convert.ToInt32(V9_DMStoInt32(strLiberLa));
                }
                else
                {
                    nLiberLo = Convert.ToInt32(V9_DDtoInt32(strLiberLo));
                    nLiberLa = Convert.ToInt32(V9_DDtoInt32(strLiberLa));
                }

                CreateRace_Params CreateRace_Params = new CreateRace_Params
                {
                    raceCode = strRaceId,
                    raceName = strRaceName,
                    liberCode = strLiberCode,
                    liberName = strLiberName,
                    liberTime = Convert.ToDouble(strRaceTime),
                    stage = strStage,
                    liberLo = nLiberLo,
                    liberLa = nLiberLa,
                    preNom = Convert.ToBoolean(strPreNom),
                    checksum = Get32MD5One(strRaceId + strLiberCode)
                };

                CreateRace CreateRace = new CreateRace()
                {
                    id = 1,
                    method = "CreateRace9",
                    @params = CreateRace_Params,
                };

                string sjsonmark = JsonConvert.SerializeObject(CreateRace); //to string
                method_code = Method.Method_CreateRace;
                serialPort.WriteLine(sjsonmark);
                return sjsonmark;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }



        //Start Race
        public string V9_StartRace(string strRaceSeq)
        {
            try
            {
                RaceSeq_Params RaceSeq_Params = new RaceSeq_Params
                {
                    raceSeq = Convert.ToInt16(strRaceSeq),
                    checksum = Get32MD5One(strRaceSeq)
                };

                RaceSeq RaceSeq = new RaceSeq()
                {
                    id = 1,
                    method = "StartRace9",
                    @params = RaceSeq_Params,
                };

                string sjsonmark = JsonConvert.SerializeObject(RaceSeq); //to string
                method_code = Method.Method_StartRace;
                serialPort.WriteLine(sjsonmark);
                return sjsonmark;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }



        //Close Race
        public class CloseRace_Params
        {
            public UInt16 raceSeq { get; set; }                        //编号
            public UInt64 closeTime { get; set; }                     // 关舱时间、毫秒级UTCTime
            public Int16 closeTimezone { get; set; }                  // 关舱时区
            public string checksum { get; set; }                       //校验码
        }

        public class CloseRace
        {
            public int id { get; set; }              // 逻辑序列号
            public string method { get; set; }        // 方法名
            public CloseRace_Params @params { get; set; }
        }

        /// <summary>
        /// closeTime comes from V9_DatetoTimeStamp. raceSeq here is a UInt16, so a negative text
        /// throws and is reported, unlike the Int16 sequence used by the other race commands. Only
        /// the sequence text is hashed.
        /// </summary>
        public string V9_CloseRace(string strRaceSeq, string strCloseTime, string strCloseTimezone)
        {
            try
            {
                System.DateTime dt = System.DateTime.Parse(strCloseTime);
                UInt64 curTime = V9_DatetoTimeStamp(dt);

                CloseRace_Params CloseRace_Params = new CloseRace_Params
                {
                    raceSeq = Convert.ToUInt16(strRaceSeq),
                    closeTime = curTime,
                    closeTimezone = Convert.ToInt16(strCloseTimezone),
                    checksum = Get32MD5One(strRaceSeq)
                };

                CloseRace CloseRace = new CloseRace()
                {
                    id = 2,
                    method = "CloseRace9",
                    @params = CloseRace_Params,
                };

                string sjsonmark = JsonConvert.SerializeObject(CloseRace); //to string
                method_code = Method.Method_CloseRace;
                serialPort.WriteLine(sjsonmark);
                return sjsonmark;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }



        //Get Race List 
        public string V9_RaceList()
        {
            try
            {
                // No params are set, so the request carries "params":null.
                Checksum Checksum = new Checksum()
                {
                    id = 1,
                    method = "RaceList9",
                };

                string sjsonmark = JsonConvert.SerializeObject(Checksum); //to string
                method_code = Method.Method_RaceList;
                serialPort.WriteLine(sjsonmark);
                return sjsonmark;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }



        //Del Race
        public string V9_RaceDel(string strRaceSeq)
        {
            // Sends RaceDel9 with id 1, signed with the checksum of the sequence text alone.
            try
            {
                RaceSeq_Params RaceSeq_Params = new RaceSeq_Params
                {
                    raceSeq = Convert.ToInt16(strRaceSeq),
                    checksum = Get32MD5One(strRaceSeq)
                };

                RaceSeq RaceSeq = new RaceSeq()
                {
                    id = 1,
                    method = "RaceDel9",
                    @params = RaceSeq_Params,
                };

                string sjsonmark = JsonConvert.SerializeObject(RaceSeq); //to string
                method_code = Method.Method_RaceDel;
                serialPort.WriteLine(sjsonmark);
                return sjsonmark;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }



        //Get MarkedCount
        public string V9_MarkedCount(string strRaceSeq)
        {
            // The checksum hashes "1MarkedCount9" followed by the sequence text. A sequence of
            // "2", for example, hashes "1MarkedCount92".
            try
            {
                RaceSeq_Params RaceSeq_Params = new RaceSeq_Params
                {
                    raceSeq = Convert.ToInt16(strRaceSeq),
                    checksum = Get32MD5One((1).ToString() + "MarkedCount9" + strRaceSeq)
                };

                RaceSeq RaceSeq = new RaceSeq()
                {
                    id = 1,
                    method = "MarkedCount9",
                    @params = RaceSeq_Params,
                };

                string sjsonmark = JsonConvert.SerializeObject(RaceSeq); //to string
                method_code = Method.Method_MarkedCount;
                serialPort.WriteLine(sjsonmark);
                return sjsonmark;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }



        //Get MarkedRecords 
        public string V9_MarkedRecords(string StrMarkedSeq, string strOrderBegin, string strNum)
        {
            // Reuses the GetRecords shape under the method "MarkedRecords9". method_code is set to
            // Method_PigeonRecords, so a success reply reports "PigeonRecords OK !".
            try
            {
                GetRecords_Params GetRecords_Params = new GetRecords_Params
                {
                    raceSeq = Convert.ToInt16(StrMarkedSeq),
                    orderBegin = Convert.ToUInt16(strOrderBegin),
                    num = Convert.ToUInt16(strNum),
                    checksum = Get32MD5One((1).ToString() + "MarkedRecords9" + StrMarkedSeq + strOrderBegin + strNum)
                };

                GetRecords GetRecords = new GetRecords()
                {
                    id = 1,
                    method = "MarkedRecords9",
                    @params = GetRecords_Params,
                };

                string sjsonmark = JsonConvert.SerializeObject(GetRecords); //to string
                method_code = Method.Method_PigeonRecords;
                serialPort.WriteLine(sjsonmark);
                return sjsonmark;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }



        //Get ArriveNum
        public string V9_ArriveCount(string StrRaceSeq)
        {
            // The checksum hashes "1ArriveCount9" followed by the sequence text.
            try
            {
                RaceSeq_Params RaceSeq_Params = new RaceSeq_Params
                {
                    raceSeq = Convert.ToInt16(StrRaceSeq),
                    checksum = Get32MD5One((1).ToString() + "ArriveCount9" + StrRaceSeq)
                };

                RaceSeq RaceSeq = new RaceSeq()
                {
                    id = 1,
                    method = "ArriveCount9",
                    @params = RaceSeq_Params,
                };

                string sjsonmark = JsonConvert.SerializeObject(RaceSeq); //to string
                method_code = Method.Method_ArriveCount;
                serialPort.WriteLine(sjsonmark);
                return sjsonmark;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }



        //Get Records
        public class GetRecords_Params
        {
            /// <summary>
            /// This shape is shared by GetRecords9 and MarkedRecords9.
            /// </summary>
            public Int16 raceSeq { get; set; }
            public UInt16 orderBegin { get; set; }
            public UInt16 num { get; set; }
            public string checksum { get; set; }
        }

        public class GetRecords
        {
            public int id { get; set; }
            public string method { get; set; }
            public GetRecords_Params @params { get; set; }
        }

        public string V9_GetRecords(string strRaceSeq, string strOrderBegin, string strNum)
        {
            try
            {
                // The checksum joins "1GetRecords9" with the three raw texts. Sequence "3", begin
                // "0" and count "20", for example, hash "1GetRecords93020".
                GetRecords_Params GetRecords_Params = new GetRecords_Params
                {
                    raceSeq = Convert.ToInt16(strRaceSeq),
                    orderBegin = Convert.ToUInt16(strOrderBegin),
                    num = Convert.ToUInt16(strNum),
                    checksum = Get32MD5One((1).ToString() + "GetRecords9" + strRaceSeq + strOrderBegin + strNum)
                };

                GetRecords GetRecords = new GetRecords()
                {
                    id = 1,
                    method = "GetRecords9",
                    @params = GetRecords_Params,
                };

                string sjsonmark = JsonConvert.SerializeObject(GetRecords); //to string
                method_code = Method.Method_GetRecords; 
                serialPort.WriteLine(sjsonmark);
                return sjsonmark;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }




        #endregion

        #region False
        /// <summary>
        /// Converts text such as "E113'20:30.5" (a leading letter, then degrees, an apostrophe,
        /// minutes, a colon and seconds) into thousandths of an arc second. That example gives
        /// 113*3600000 + 20*60000 + 30.5*1000 = 408030500. Text that does not fit leaves the result
        /// empty. Convert.ToInt32 then throws, the message is shown and 0 is returned.
        /// </summary>
        public static int V9_DMStoInt32(string strDMS)
        {
            try
            {
                string nDMS = "";
                bool temp = false;

                strDMS = strDMS.Trim();
                // The check runs over the whole trimmed text, so a W or S anywhere makes the
                // result negative.
                if ((strDMS.IndexOf("W") != -1) || (strDMS.IndexOf("S") != -1))
                    temp = true;

                // Splitting on the first character drops that character and keeps the text up to
                // any later copy of it. An empty input throws here, which shows a message and
                // returns 0.
                strDMS = strDMS.Split(strDMS[0])[1];
                // The seconds need a decimal point or a comma. "E113'20:30" has neither and yields
                // 0.
                if ((strDMS.IndexOf("\'") != -1) && (strDMS.IndexOf(":") != -1) && ((strDMS.IndexOf(".") != -1) || (strDMS.IndexOf(",") != -1)))
                {
                    double strDu, strFen, strMiao;
                    // Degrees and minutes parse with the current culture. Seconds parse with the
                    // invariant culture after any comma becomes a point, so "30,5" reads as 30.5.
                    if (double.TryParse(strDMS.Split(new char[] { '\'' })[0], out strDu)
                        && double.TryParse(strDMS.Split(new char[] { '\'' })[1].Split(new char[] { ':' })[0], out strFen)
                        && double.TryParse(strDMS.Split(new char[] { '\'' })[1].Split(new char[] { ':' })[1].Replace(',', '.'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out strMiao))
                    {
                        // Math.Round rounds a total that ends in exactly half a unit to the
                        // nearest even integer.
                        nDMS = Math.Round(strDu * (60 * 60 * 1000) + strFen * (60 * 1000) + strMiao * 1000).ToString();
                        if(temp == true)
                            nDMS = "-" + nDMS;
                    }
                }
                return Convert.ToInt32(nDMS);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// Converts decimal degrees after a leading letter into thousandths of an arc second.
        /// "N22.5", for example, gives 22.5*3600000 = 81000000, and a W or S anywhere makes the
        /// result negative.
        /// </summary>
        public static int V9_DDtoInt32(string strDD)
        {
            try
            {
                string nDD = "";
                bool temp = false;

                strDD = strDD.Trim();
                if ((strDD.IndexOf("W") != -1) || (strDD.IndexOf("S") != -1))
                    temp = true;

                // Splitting on the first character drops the leading letter and keeps the text up
                // to any later copy of that letter.
                strDD = strDD.Split(strDD[0])[1];
                if (strDD.IndexOf(".") != -1)
                {
                    double strDu;
                    if (double.TryParse(strDD, out strDu))
                    {
                        // Parsing uses the current culture, and a point is required. "N22"
                        // therefore leaves the result empty and returns 0 after showing the error.
                        nDD = Math.Round(strDu * (60 * 60 * 1000)).ToString();
                        if (temp == true)
                            nDD = "-" + nDD;
                    }
                }           

                return Convert.ToInt32(nDD);
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// Returns the milliseconds between a local date and the Unix epoch, counted in whole
        /// seconds.
        /// </summary>
        public static UInt64 V9_DatetoTimeStamp(DateTime dateTime)
        {
            try
            {
                // TimeZone.ToLocalTime treats the unspecified epoch as UTC and converts it to
                // local wall-clock time. Subtracting it from a local date therefore measures from
                // the epoch in local terms; in a UTC+8 zone, for example, start is 1970-01-01
                // 08:00.
                var start = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)); // 当地时区
                // The cast applies to TotalSeconds before the multiplication, so fractions are
                // dropped. A difference of 90.7 s, for example, becomes 90 and then 90000.
                UInt64 timeStamp = (UInt64)(dateTime - start).TotalSeconds * 1000; // 相差秒数
                return timeStamp;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return 0;
            }
        }
        #endregion

        #region help
        /// <summary>
        /// Hashes the UTF-8 bytes of the source with MD5 and keeps only the first four bytes of the
        /// digest. The result is always 8 uppercase hex characters, whatever the input length.
        /// </summary>
        public string Get32MD5One(string source)
        {
            using (MD5 md5Hash = MD5.Create())
            {
                // 通过传入我们刚创建的md5Hash对象以及我们需要转换的字符
                // 来加密源字符串，并将加密的'字符串'返回给data
                byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(source));

                // 创建新的Stringbulider(可变字符串)收集字节
                StringBuilder sBuilder = new StringBuilder();
                // 遍历'data(字节数组)'
                // 目的：把字节数组转换成加密的字符串----->转换成十六进制的字符串形式,两位
                for (int i = 0; i < 4; i++)
                {
                    // "x2" writes each byte as two lowercase hex digits, which are upper-cased on
                    // return.
                    sBuilder.Append(data[i].ToString("x2"));
                }
                // 返回十六进制字符串
                string temp = sBuilder.ToString();
                return temp.ToUpper();
            }
        }


        #endregion
    }
}
