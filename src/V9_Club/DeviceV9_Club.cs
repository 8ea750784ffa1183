/*
 * Talks to a device over a serial port with one JSON object per line. Each V9_ command method
 * selects and opens the port, advances the shared transaction id, builds a request whose checksum
 * is the first four MD5 bytes of the id, the method name and chosen fields, serializes it with
 * Newtonsoft.Json and writes it as one line. Replies arrive on the SerialPort DataReceived thread
 * in OnSerialPortDataCome. It reads one CRLF-terminated line and acknowledges record messages the
 * device pushes. It also maps result codes to status text, using the static method_code that
 * SerialPortSend stored. KeepReceiving and b_SetKeepReceiving decide whether the port closes after
 * a reply, and whenGetNew tells the owner that buff holds a new line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.IO.Ports;
using System.Text;
using Newtonsoft.Json;
using System.Security.Cryptography;

namespace V9_Club
{
    /// <summary>
    /// Holds one SerialPort plus the mutable state of the current exchange. Callers run a V9_
    /// method, which sends a request, and then read buff, response, result, item and the Send*
    /// flags when whenGetNew fires.
    /// </summary>
    public class DeviceV9_Club
    {

        /// <summary>
        /// DeviceV9_Club_ replaces this instance and SetComport configures it. The data handler is
        /// attached to whichever instance is current when ConnectDevice, ConnectDevice_W or a
        /// ChkConnect method runs.
        /// </summary>
        public SerialPort serialPort = new SerialPort();

        /// <summary>
        /// A local tag for the request in flight. SerialPortSend stores it in method_code, and the
        /// reply handler's switch reads it to choose the status text. These numbers are never
        /// written to the device, which receives the method name strings instead.
        /// </summary>
        public enum Method
        {
            Method_DeviceInit = 0,
            Method_DevInfoGet = 1,
            Method_Reboot = 2,
            Method_ParaSet = 3,
            Method_SysData = 4,
            Method_SysDel = 5,
            Method_LoftData = 6,
            Method_LoftDel = 7,
            Method_PigeonAdd = 8,
            Method_PigeonAllDel = 9,
            Method_TrainData = 10,
            Method_BasketData = 11,
            Method_ArriveCount = 12,
            Method_GetRecords = 13,
            Method_GetAllRecords = 14,
            Method_SmsData=15,
            Method_StartTrain = 16,
            Method_CloseTrain = 17,
            Method_CreateRace = 18,
            Method_StartRace = 19,
            Method_CloseRace = 20,
            Method_RaceList = 21,
            Method_RaceDel = 22,
            Method_PigeonCount = 23,
            Method_PigeonRecords = 24,
            Method_PigeonAllRecords = 25,
            Method_PigeonDel = 26,
            Method_MarkRecords = 27,
            Method_TimeSet = 28,
            Method_LteUrlSet = 29,
            Method_LteApnSet = 30,
            Method_SendAndStartTrain = 31,
            /// <summary>
            /// Idle marker. The handler assigns it after an error code or a disconnect, and its
            /// switch case leaves response unchanged.
            /// </summary>
            Method_None = 32,
            Method_ReadPage = 33,
            Method_TtfRead = 34,
            Method_WriteRand = 35,
            Method_Beep = 36,
        }

        /// <summary>
        /// Status text written by the reply handler, for example "Device is busy.\r\n" for result
        /// code 1. It is emptied right after whenGetNew subscribers return. It becomes "Clock
        /// out.\r\n" when the line was empty or nobody subscribed.
        /// </summary>
        public string response = "";
        /// <summary>
        /// Copy of the last result9 acknowledgement sent back to the device, with CRLF appended.
        /// </summary>
        public string result = "";
        /// <summary>
        /// Last parsed reply. It is set to null before each line is examined, so a line that is not
        /// JSON leaves it null.
        /// </summary>
        private Result _Result = new Result();
        /// <summary>
        /// Last line read by the handler, without its CRLF. SerialPortSend empties it before each
        /// write.
        /// </summary>
        public string buff = "";


        /// <summary>
        /// Static, so all instances share one pending request tag. SerialPortSend sets it before
        /// writing, and the handler resets it to Method_None after errors and disconnects.
        /// </summary>
        public static Method method_code;
        /// <summary>
        /// Set by DisconnectDevice before closing, so the handler returns at its first line.
        /// Cleared whenever a connect method opens the port.
        /// </summary>
        public bool IsTryToClosePort = false;
        /// <summary>
        /// True only while the handler body runs; its finally block clears it.
        /// </summary>
        public bool IsReceiving = false;
        /// <summary>
        /// Read in the handler's finally block to decide whether the port stays open. It is reset
        /// to true for every line, then lowered by a "Reset" line, by most error codes, or by a
        /// success when the caller did not ask to keep receiving.
        /// </summary>
        public bool KeepReceiving = true;
        /// <summary>
        /// True after the handler answered a pushed record message, false after it processed an
        /// acknowledgement of a request.
        /// </summary>
        public bool SendResult = false;
        /// <summary>
        /// Raised when a TrainData or BasketData request is acknowledged with result 0; nothing in
        /// this class lowers it again.
        /// </summary>
        public bool SendPigeon = false;
        public bool SendFirmware = false;
        /// <summary>
        /// Transaction id shared by all instances. IdCount advances it inside each connect call,
        /// and it goes into every request's id field and checksum text.
        /// </summary>
        public static UInt16 tx_id;
        /// <summary>
        /// Raised when a SendAndStartTrain request is acknowledged with result 0; nothing in this
        /// class lowers it again.
        /// </summary>
        public bool SendAndStartTrain = false;

        //For Threading INVOKE use
        private System.IO.Ports.SerialDataReceivedEventHandler threadCallHandler = null;

        /// <summary>
        /// The caller's wish to keep the port open after a successful reply, stored by
        /// SerialPortSend. SetComport also reads it to decide whether an open port is closed before
        /// a port change.
        /// </summary>
        public bool b_SetKeepReceiving;

        public int pigeon_num = 0;
        /// <summary>
        /// Counts successful acknowledgements of PigeonAdd, TrainData, BasketData and
        /// SendAndStartTrain requests; nothing here resets it.
        /// </summary>
        public int item = 0;

        #region SerialPort
        /// <summary>
        /// Replaces serialPort with a new, unopened instance at 115200 baud. Handlers hooked to the
        /// previous instance stay on that instance, so a connect method must run again to attach
        /// OnSerialPortDataCome.
        /// </summary>
        public void DeviceV9_Club_(string PortName)
        {
            try
            {
                serialPort = new SerialPort(PortName, 115200);
            }
            catch
            {
                MessageBox.Show("Open COM Fail");
            }
        }

        /// <summary> 
        /// Get System Comport data
        /// </summary> 
        public List<string> GetSerialPortNames()
        {
            // Copies the names SerialPort.GetPortNames reports into a new list in the same order.
            // An empty list means the system reports no port.
            List<string> availablePorts = new List<string>();
            string[] ports = SerialPort.GetPortNames();
            foreach (string port in ports)
            {
                availablePorts.Add(port);
            }

            return availablePorts;
        }

        /// <summary> 
        /// Connect Comport and return Comport name ! 
        /// </summary>
        public string ChkConnect()
        {
            // add new 
            serialPort.DataReceived -= new System.IO.Ports.SerialDataReceivedEventHandler(OnSerialPortDataCome);
            // Removing before adding leaves exactly one subscription of OnSerialPortDataCome, so
            // repeated connect calls never make one DataReceived event run the handler twice.
            serialPort.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(OnSerialPortDataCome);
            // 20191106 modify.
            if (!serialPort.IsOpen)
            {
                // ReadBufferSize can only be changed while the port is closed, which is why both
                // settings sit inside this branch. A threshold of 1 raises DataReceived as soon as
                // one byte is waiting.
                serialPort.ReadBufferSize = 1000;
                serialPort.ReceivedBytesThreshold = 1;
                // Lets the handler process lines again after an earlier DisconnectDevice blocked
                // it.
                IsTryToClosePort = false;
                try
                {
                    serialPort.Open();
                    return serialPort.PortName;

                }
                catch (Exception ex)
                {
                    serialPort.Close();
                    MessageBox.Show("Open COM Fail");
                    // "0" is this method's failure marker in place of a port name.
                    return "0";
                }
            }
            else
            {
                // An already open port is reported by name without being reopened or reconfigured.
                return serialPort.PortName;
            }
        }


        /// <summary>
        /// Toggles the port, closing it when open and opening it otherwise. Unlike ChkConnect it
        /// catches nothing, so an Open failure reaches the caller. It also leaves IsTryToClosePort
        /// and the buffer settings as they were.
        /// </summary>
        public void ChkConnect_K()
        {
            // add new 
            serialPort.DataReceived -= new System.IO.Ports.SerialDataReceivedEventHandler(OnSerialPortDataCome);
            serialPort.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(OnSerialPortDataCome);
            // 20191106 modify.
            if (serialPort.IsOpen)
            {
                // Close com port
                serialPort.Close();
            }
            else
            {
                serialPort.Open();
            }
        }

        /// <summary> 
        /// Select Comport
        /// </summary> 
        public void SetComport(string PortName)
        {
            // 20191106 modify.
            if (!serialPort.IsOpen)
            {
                // Set comport name and baudrate
                serialPort.PortName = PortName;
                // Port name and baud rate are changed only while the port is closed.
                serialPort.BaudRate = 115200;
            }
            else
            {
                // Cleared first so the DisconnectDevice call below receives false and skips its
                // wait loop.
                IsReceiving = false;
                // 確認是否要Keep Receiving
                if (!b_SetKeepReceiving)
                    DisconnectDevice(IsReceiving);
                // With keep-receiving set, the port is still open here, so the name is left alone.
                // For example, an open COM3 asked to switch to COM4 stays on COM3 and keeps
                // listening.
                if (!serialPort.IsOpen)
                    serialPort.PortName = PortName;
            }
        }

        /// <summary> 
        /// USB port create
        /// </summary> 
        public bool ConnectDevice()
        {
            // add new 
            serialPort.DataReceived -= new System.IO.Ports.SerialDataReceivedEventHandler(OnSerialPortDataCome);
            // Same single-subscription step as in ChkConnect.
            serialPort.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(OnSerialPortDataCome);
            // Runs before the open check, so every V9_ command gets a fresh tx_id even when the
            // port was already open.
            IdCount();
            // 20191106 modify.
            if (!serialPort.IsOpen)
            {
                serialPort.ReadBufferSize = 1000;
                serialPort.ReceivedBytesThreshold = 1;
                IsTryToClosePort = false;
                try
                {
                    serialPort.Open();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    // The V9_ callers ignore this false. SerialPortSend then finds the port closed
                    // and writes nothing, yet the caller still returns the JSON it built.
                    return false;
                }
            }

            // Also true when the port was already open before this call.
            return true;
        }
        #endregion

        /// <summary> 
        /// USB port create with return comport name and 0 if not success !
        /// </summary> 
        public string ConnectDevice_W()
        {
            // add new 
            serialPort.DataReceived -= new System.IO.Ports.SerialDataReceivedEventHandler(OnSerialPortDataCome);
            // Same single-subscription step as in ChkConnect.
            serialPort.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(OnSerialPortDataCome);
            // Advances tx_id just as ConnectDevice does.
            IdCount();
            // 20191106 modify.
            if (serialPort != null) {
                if (!serialPort.IsOpen)
                {
                    serialPort.ReadBufferSize = 1000;
                    serialPort.ReceivedBytesThreshold = 1;
                    IsTryToClosePort = false;
                    try
                    {
                        serialPort.Open();
                        // Returns the port name on success, as ChkConnect does, instead of
                        // ConnectDevice's true.
                        return serialPort.PortName;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                        // "0" marks failure; the exception message has already been shown.
                        return "0";
                    }
                }
                else
                {
                    return serialPort.PortName;
                }
            }
            else
            {
                return "0";
            }
        }

        /// <summary>
        /// Drops received bytes not yet read, including any partial reply line still waiting for
        /// its CRLF.
        /// </summary>
        public void ClearComport()
        {
            // 20191106 modify.
            if (serialPort.IsOpen)
                serialPort.DiscardInBuffer();
        }

        #region DisconnectDevice
        /// <summary>
        /// USB port disconnect
        /// </summary>
        public void DisconnectDevice(bool bIsReceiving)
        {
            // 20191106 modify.
            if (serialPort.IsOpen)
            {
                // Raised before closing so any DataReceived event delivered meanwhile returns at
                // its first line.
                IsTryToClosePort = true;
                // bIsReceiving is a copy made by the caller. Both callers in this class pass
                // false, so this loop, which pumps Windows messages, runs only when some other
                // caller passes true.
                while (bIsReceiving)
                {
                    Application.DoEvents();
                }
                if (serialPort != null)
                {
                    // Close is reached only when the port was open, so calling this on a closed
                    // port does nothing.
                    serialPort.Close();
                }
            }
        }
        #endregion

        #region SerialPortSend, 
        /// <summary>
        /// Stores the keep-open wish even when the port is closed. Returns false without writing
        /// when the port is closed; otherwise returns true after the write.
        /// </summary>
        public bool SerialPortSend(string strMessage, Method method, bool SetKeepReceiving)
        {
            // 確認是否要keep Receiving
            b_SetKeepReceiving = SetKeepReceiving;
            // 20191106 modify.
            if (serialPort.IsOpen)
            {
                // flushing
                serialPort.DiscardInBuffer();
                // Discarding both buffers before the write keeps a stale or partial reply from
                // being read as the answer to this request.
                serialPort.DiscardOutBuffer();

                // reset buffer variable
                buff = "";
                // Set before the write because the reply handler may run on another thread as soon
                // as the device answers. WriteLine then appends the port's NewLine, which defaults
                // to "\n".
                method_code = method;

                // Send Message
                serialPort.WriteLine(strMessage);

                return true;
            }
            else
                return false;
        }
        #endregion

        #region OnSerialPortDataCome
        /// <summary>
        /// Serial port receive
        /// </summary>
        // 20191106 modify.
        private void OnSerialPortDataCome(object sender, SerialDataReceivedEventArgs e)
        {

            // Runs on the thread SerialPort uses for DataReceived, not on the UI thread, and reads
            // and writes the shared fields without locking. Returns at once while DisconnectDevice
            // is closing the port.
            if (IsTryToClosePort) return;
            // Seen by DisconnectDevice callers; the finally block lowers it again.
            IsReceiving = true;
            try
            {
                // Created once and kept; it wraps this same method.
                if (threadCallHandler == null)
                    threadCallHandler = new SerialDataReceivedEventHandler(OnSerialPortDataCome);

                // 有時串口get data有漏失，所以用readTo
                buff = serialPort.ReadTo("\r\n");
                // ReadTo above blocks until CRLF arrives or the port's ReadTimeout elapses, and
                // strips the CRLF. If it throws, buff keeps the previous line and the finally
                // block still runs. Each new line starts out as keep-open.
                KeepReceiving = true;
                // Cleared so a non-JSON line leaves no parsed reply from the previous line.
                _Result = null;

                // for warning info
                if (buff == "Reset") KeepReceiving = false;

                // Only lines starting with the five characters {"id" are treated as JSON. For
                // example, {"id":7,"method":"result9","result":0} is parsed, while "Reset" is not
                // and instead lowers KeepReceiving so the port closes. Unparsed lines still reach
                // whenGetNew subscribers as raw text in buff.
                if (buff.Length > 4 && buff[0] == '{' && buff[1] == '"' && buff[2] == 'i' && buff[3] == 'd' && buff[4] == '"')
                {
                    try
                    {
                        // With Newtonsoft's default settings, keys that Result lacks are ignored,
                        // so pushed record messages carrying extra data still yield id, method and
                        // result.
                        _Result = JsonConvert.DeserializeObject<Result>(buff);
                    }
                    catch (JsonException)
                    {
                        // Malformed JSON is treated like any other unparsed line: no reply is sent
                        // and the port stays open.
                        _Result = null;
                    }

                    // A JSON line whose method is in neither list below changes no flags and
                    // leaves response as it was.
                    if (_Result != null)
                    {
                        // 收到Device給的指令, PC軟體需要回覆
                        if (_Result.method == "PigeonRecords9" || _Result.method == "MarkRecords9" || _Result.method == "TrainRecords9"
                            || _Result.method == "RaceRecords9" || _Result.method == "RaceList9")
                        {
                            // Pushed record and race-list messages are answered by reusing the
                            // parsed object: the id is echoed as received, method becomes result9
                            // and result becomes 0. The port stays open for further pushes.
                            SendResult = true;
                            _Result.id = _Result.id;
                            _Result.method = "result9";
                            _Result.result = 0;
                            // Serializes to the three keys id, method and result.
                            string data = JsonConvert.SerializeObject(_Result);
                            result = data + "\r\n";
                            // The result field holds the reply with CRLF, while WriteLine appends
                            // the port's own NewLine.
                            serialPort.WriteLine(data);
                            KeepReceiving = true;
                        }
                        else if (_Result.method == "result9" || _Result.method == "PigeonCount9" || _Result.method == "ArriveCount9"
                                || _Result.method == "DevInfoGet9" || _Result.method == "TtfRead9" || _Result.method == "ReadPage9"
                                || _Result.method == "WriteRand9" || _Result.method == "FwGet9" || _Result.method == "Beep9" || _Result.method == "TtfRead10")
                        {
                            // Replies to a request sent from here. Codes 0 to 7 are mapped below.
                            // Any other code leaves response unchanged and KeepReceiving true, so
                            // the port stays open.
                            SendResult = false;

                            if (_Result.result == 0)
                            {
                                // On success the port stays open only if the request asked for it.
                                // The switch reads the tag SerialPortSend stored, not the method
                                // name in the reply.
                                KeepReceiving = b_SetKeepReceiving;
                                switch (method_code)
                                {
                                    case Method.Method_DeviceInit:
                                        response = "DeviceInit OK!\r\n";
                                        break;
                                    case Method.Method_DevInfoGet:
                                        response = "DevInfoGet OK!\r\n";
                                        break;
                                    case Method.Method_ParaSet:
                                        response = "ParaSet OK!\r\n";
                                        break;
                                    case Method.Method_SysData:
                                        response = "SysData OK!\r\n";
                                        break;
                                    case Method.Method_SysDel:
                                        response = "SysDel OK!\r\n";
                                        break;
                                    case Method.Method_LoftData:
                                        response = "LoftData OK!\r\n";
                                        break;
                                    case Method.Method_LoftDel:
                                        response = "LoftDel OK!\r\n";
                                        break;
                                    case Method.Method_PigeonAdd:
                                        response = "PigeonAdd OK!\r\n";
                                        // item counts successful PigeonAdd acknowledgements;
                                        // V9_PigeonData is the method that sends with this tag.
                                        item++;
                                        break;
                                    case Method.Method_PigeonAllDel:
                                        response = "PigeonAllDel OK ! \r\n";
                                        break;
                                    case Method.Method_TrainData:
                                        // Train and basket acknowledgements keep the port open
                                        // whatever the caller asked, raise SendPigeon for the
                                        // owner and increment item. response is not changed here.
                                        SendPigeon = true;
                                        KeepReceiving = true;
                                        item++;
                                        break;
                                    case Method.Method_BasketData:
                                        SendPigeon = true;
                                        KeepReceiving = true;
                                        item++;
                                        break;
                                    case Method.Method_SmsData:
                                        response = "SmsData OK ! \r\n";
                                        break;
                                    case Method.Method_StartTrain:
                                        response = "StartTrain OK ! \r\n";
                                        break;
                                    case Method.Method_CloseTrain:
                                        response = "CloseTrain OK ! \r\n";
                                        break;
                                    case Method.Method_CreateRace:
                                        response = "CreateRace OK ! \r\n";
                                        break;
                                    case Method.Method_StartRace:
                                        response = "StartRace OK ! \r\n";
                                        break;
                                    case Method.Method_CloseRace:
                                        response = "CloseRace OK ! \r\n";
                                        break;
                                    case Method.Method_RaceList:
                                        response = "RaceList OK ! \r\n";
                                        break;
                                    case Method.Method_RaceDel:
                                        response = "RaceDel OK ! \r\n";
                                        break;
                                    case Method.Method_PigeonCount:
                                        response = "PigeonCount OK ! \r\n";
                                        break;
                                    case Method.Method_PigeonRecords:
                                        response = "PigeonRecords OK ! \r\n";
                                        break;
                                    case Method.Method_PigeonAllRecords:
                                        response = "PigeonAllRecords OK ! \r\n";
                                        break;
                                    case Method.Method_PigeonDel:
                                        response = "PigeonDel OK ! \r\n";
                                        break;
                                    case Method.Method_MarkRecords:
                                        response = "MarkRecords OK ! \r\n";
                                        break;
                                    case Method.Method_GetRecords:
                                        response = "GetRecords OK ! \r\n";
                                        break;
                                    case Method.Method_ArriveCount:
                                        response = "ArriveCount OK ! \r\n";
                                        break;
                                    case Method.Method_GetAllRecords:
                                        response = "GetAllRecords OK ! \r\n";
                                        break;
                                    case Method.Method_TimeSet:
                                        response = "TimeSet OK ! \r\n";
                                        break;
                                    case Method.Method_LteUrlSet:
                                        response = "LteUrlSet OK ! \r\n";
                                        break;
                                    case Method.Method_LteApnSet:
                                        response = "LteApnSet OK ! \r\n";
                                        break;
                                    case Method.Method_SendAndStartTrain:
                                        // Same pattern as the train and basket cases, but it
                                        // raises SendAndStartTrain.
                                        SendAndStartTrain = true;
                                        KeepReceiving = true;
                                        item++;
                                        break;
                                    case Method.Method_ReadPage:
                                        response = "ReadPage OK ! \r\n";
                                        break;
                                    case Method.Method_TtfRead:
                                        response = "TtfRead OK ! \r\n";
                                        break;
                                    case Method.Method_WriteRand:
                                        response = "WriteRand OK ! \r\n";
                                        break;
                                    case Method.Method_Beep:
                                        response = "Beep OK ! \r\n";
                                        break;
                                    // After an earlier error or disconnect the tag is Method_None,
                                    // so a late acknowledgement changes nothing here.
                                    case Method.Method_None:
                                        break;
                                    default:
                                        // Reached by tags with no case of their own, such as
                                        // Method_Reboot.
                                        response = "OK !\r\n";
                                        break;
                                }
                            }
                            else if (_Result.result == 1)
                            {
                                // Codes 1 to 4, 6 and 7 all close the port in the finally block
                                // and clear the pending tag.
                                response = "Device is busy.\r\n";
                                KeepReceiving = false;
                                method_code = Method.Method_None;
                            }
                            else if (_Result.result == 2)
                            {
                                response = "Format is wrong.\r\n";
                                KeepReceiving = false;
                                method_code = Method.Method_None;
                            }
                            else if (_Result.result == 3)
                            {
                                response = "Method is wrong.\r\n";
                                KeepReceiving = false;
                                method_code = Method.Method_None;
                            }
                            else if (_Result.result == 4)
                            {
                                response = "MD5 is wrong.\r\n";
                                KeepReceiving = false;
                                method_code = Method.Method_None;
                            }
                            else if (_Result.result == 5)
                            {
                                response = "Error\r\n";
                                // Code 5 is the only error that honours the caller's keep-open
                                // wish, yet it still clears the pending tag.
                                KeepReceiving = b_SetKeepReceiving;
                                method_code = Method.Method_None;
                            }
                            else if (_Result.result == 6)
                            {
                                response = "Time out.\r\n";
                                KeepReceiving = false;
                                method_code = Method.Method_None;
                            }
                            else if (_Result.result == 7)
                            {
                                // para error
                                response = "Para error.\r\n";
                                KeepReceiving = false;
                                method_code = Method.Method_None;
                            }
                        }
                    }
                }
            }
            finally
            {
                // Lowered before the disconnect check so DisconnectDevice receives false and skips
                // its wait loop.
                IsReceiving = false;
                if (!KeepReceiving)
                {
                    DisconnectDevice(IsReceiving);
                    // Reset after closing so a reply arriving after a reconnect is not matched to
                    // the old request.
                    method_code = Method.Method_None;
                }
                // whenGetNew fires for every non-empty line, parsed or not. response is emptied
                // once subscribers return, so they must read it during the call. When the line was
                // empty or nobody subscribed, response becomes "Clock out.\r\n".
                if (buff != "" && whenGetNew != null)
                {
                    whenGetNew();
                    response = "";
                }
                else
                    response = "Clock out.\r\n";
            }
        }

        /// <summary>
        /// Raised with no arguments from the serial data thread. Subscribers read buff, response,
        /// result and the flags themselves, and touching WinForms controls from it needs Invoke.
        /// </summary>
        public event WhenGetNew whenGetNew;

        #endregion

        #region V9_初始化
        /// <summary>
        /// V9初始化
        /// </summary>
        public string V9_Init(string strPortName, Boolean bSetKeepReceiving)
        {
            string init_string = "";

            try
            {
                SetComport(strPortName);
                ConnectDevice();

                // Every command below follows the same order: SetComport, ConnectDevice (which
                // advances tx_id), checksum, envelope, serialize, send. The checksum must be built
                // after ConnectDevice so it uses the id that goes into the request. Here the
                // hashed text is the decimal id followed by DeviceInit9; for example, id 12 hashes
                // "12DeviceInit9".
                Checksum_Params _params = new Checksum_Params
                {
                    checksum = Get32MD5One((tx_id).ToString() + "DeviceInit9")
                };
                Checksum _init = new Checksum
                {
                    id = tx_id,
                    method = "DeviceInit9",
                    @params = _params
                };

                // Produces {"id":...,"method":"DeviceInit9","params":{"checksum":"..."}}. The @
                // prefix on params is C# syntax only and does not appear in the key.
                string chk_result = JsonConvert.SerializeObject(_init);
                // The boolean from SerialPortSend is not checked, so a closed port only shows up
                // as an absent reply.
                SerialPortSend(chk_result, Method.Method_DeviceInit, bSetKeepReceiving);

                init_string = chk_result;

                // Returns the built JSON even when nothing was written. "0" comes back only when
                // an exception reached the catch.
                return init_string;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return "0";
            }
        }
        #endregion

        #region V9_回傳韌體資訊
        /// <summary>
        /// V9回傳韌體資訊
        /// </summary>
        public string V9_DevInfoGet(string strPortName, Boolean bSetKeepReceiving)
        {
            string info_string = "";

            try
            {
                SetComport(strPortName);
                ConnectDevice();

                // Hash input is the id followed by DevInfoGet9. The handler accepts DevInfoGet9 as
                // an acknowledgement method name.
                Checksum_Params _params = new Checksum_Params
                {
                    checksum = Get32MD5One((tx_id).ToString() + "DevInfoGet9")
                };
                Checksum _info = new Checksum
                {
                    id = tx_id,
                    method = "DevInfoGet9",
                    @params = _params
                };

                string chk_result = JsonConvert.SerializeObject(_info);
                SerialPortSend(chk_result, Method.Method_DevInfoGet, bSetKeepReceiving);

                info_string = chk_result;

                return info_string;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return "0";
            }
        }
        #endregion

        #region V9_重置設備
        /// <summary>
        /// V9重置設備
        /// </summary>
        public string V9_Reboot(string strPortName, Boolean bSetKeepReceiving)
        {
            string init_string = "";

            try
            {
                SetComport(strPortName);
                ConnectDevice();

                // Hash input is the id followed by Reboot9, with no other field.
                Checksum_Params _params = new Checksum_Params
                {
                    checksum = Get32MD5One((tx_id).ToString() + "Reboot9")
                };
                Checksum _init = new Checksum
                {
                    id = tx_id,
                    method = "Reboot9",
                    @params = _params
                };
                // Advances tx_id a second time after the request took its value, so the next
                // command skips one id. For example, a Reboot sent with id 5 leaves the next
                // ConnectDevice producing 7.
                tx_id++;
                string chk_result = JsonConvert.SerializeObject(_init);
                // Method_Reboot has no switch case, so a result 0 reply sets response to "OK
                // !\r\n".
                SerialPortSend(chk_result, Method.Method_Reboot, bSetKeepReceiving);

                init_string = chk_result;

                return init_string;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return "0";
            }
        }
        #endregion

        #region V9_鴿場序號
        /// <summary>
        /// V9鴿場序號
        /// </summary>
        public String V9_SysidSet(string strPortName, Boolean bSetKeepReceiving, String strSysid)
        {
            String strReturn = "";

            try
            {
                SetComport(strPortName);
                ConnectDevice();

                // The system id is appended after the method name. For example, id 3 with sysId
                // ABC hashes "3SysData9ABC".
                SysId_Params _params = new SysId_Params
                {
                    sysId = strSysid,
                    checksum = Get32MD5One((tx_id).ToString() + "SysData9" + strSysid)
                };
                SysId _sysid = new SysId
                {
                    id = tx_id,
                    method = "SysData9",
                    @params = _params
                };

                string Result = JsonConvert.SerializeObject(_sysid);

                // Tagged Method_SysData, so success sets response to "SysData OK!\r\n".
                SerialPortSend(Result, Method.Method_SysData, bSetKeepReceiving);

                strReturn = Result;
                return strReturn;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return "0";
            }
        }
        #endregion

        #region V9_刪除所有鴿場序號
        /// <summary>
        /// V9刪除鴿場序號
        /// </summary>
        public String V9_SysidDelete(string strPortName, Boolean bSetKeepReceiving, String strSysid)
        {
            String strReturn = "";

            try
            {
                SetComport(strPortName);
                ConnectDevice();

                // Same shape as V9_SysidSet but with method SysDel9, both in the JSON and in the
                // hashed text.
                SysId_Params _params = new SysId_Params
                {
                    sysId = strSysid,
                    checksum = Get32MD5One((tx_id).ToString() + "SysDel9" + strSysid)
                };
                SysId _sysid = new SysId
                {
                    id = tx_id,
                    method = "SysDel9",
                    @params = _params
                };

                string Result = JsonConvert.SerializeObject(_sysid);

                SerialPortSend(Result, Method.Method_SysDel, bSetKeepReceiving);

                strReturn = Result;
                return strReturn;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return "0";
            }
        }
        #endregion

        #region V9_鴿會代碼
        /// <summary>
        /// V9鴿會代碼(格式要四碼0000~9999)
        /// </summary>
        public String V9_LoftidSet(string strPortName, Boolean bSetKeepReceiving, String strLoftid, String strLoftName, String strLoftLo, String strLoftLa)
        {
            String strReturn = "";

            try
            {
                SetComport(strPortName);
                ConnectDevice();

                //如果鴿會四碼以下(0001),自動補0
                if (strLoftid.Length < 4)
                {
                    // Codes shorter than four characters are zero-padded, so "12" becomes "0012";
                    // longer codes pass unchanged. An empty string becomes "0000".
                    strLoftid = strLoftid.ToString().PadLeft(4, '0');
                }

                int intLoftLo, intLoftLa;
                // Both coordinates use one format. If both are exactly "0", zeros are sent. If
                // both contain an apostrophe, they go through the degree-minute-second parser.
                // Anything else goes through the decimal-degree parser. Parse failures inside
                // those helpers show a message and yield 0, so the request is still sent.
                if (strLoftLo == "0" && strLoftLa == "0")
                {
                    intLoftLo = 0;
                    intLoftLa = 0;
                }
                else if (strLoftLo.IndexOf('\'') != -1 && strLoftLa.IndexOf('\'') != -1)
                {
                    intLoftLo = System.Convert.ToInt32(V9_DMStoInt32(strLoftLo));
                    intLoftLa = System.Convert.ToInt32(V9_DMStoInt32(strLoftLa));
                }
                else
                {
                    intLoftLo = System.Convert.ToInt32(V9_DDtoInt32(strLoftLo));
                    intLoftLa = System.Convert.ToInt32(V9_DDtoInt32(strLoftLa));
                }

                // The checksum covers the padded loft code and the name, but not the coordinates.
                LoftData_Params _params = new LoftData_Params
                {
                    loftId = strLoftid,
                    loftName = strLoftName,
                    loftLo = intLoftLo,
                    loftLa = intLoftLa,
                    checksum = Get32MD5One((tx_id).ToString() + "LoftData9" + strLoftid + strLoftName)
                };
                LoftData _loft = new LoftData
                {
                    id = tx_id,
                    method = "LoftData9",
                    @params = _params
                };

                string Result = JsonConvert.SerializeObject(_loft);

                // Tagged Method_LoftData, so success sets response to "LoftData OK!\r\n".
                SerialPortSend(Result, Method.Method_LoftData, bSetKeepReceiving);

                strReturn = Result;
                return strReturn;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return "0";
            }
        }
        #endregion

        #region V9_刪除鴿會代碼
        /// <summary>
        /// V9刪除鴿會代碼
        /// </summary>
        public String V9_LoftidDelete(string strPortName, Boolean bSetKeepReceiving, String strLoftid)
        {
            String strReturn = "";

            try
            {
                SetComport(strPortName);
                ConnectDevice();

                // Unlike V9_LoftidSet and V9_PigeonAllDelete, the code is sent and hashed without
                // zero padding.
                LoftDel_Params _params = new LoftDel_Params
                {
                    loftId = strLoftid,
                    checksum = Get32MD5One((tx_id).ToString() + "LoftDel9" + strLoftid)
                };
                LoftDel _loft = new LoftDel
                {
                    id = tx_id,
                    method = "LoftDel9",
                    @params = _params
                };

                string Result = JsonConvert.SerializeObject(_loft);

                SerialPortSend(Result, Method.Method_LoftDel, bSetKeepReceiving);

                strReturn = Result;
                return strReturn;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return "0";
            }
        }
        #endregion

        #region V9_簡訊通知號碼
        /// <summary>
        /// V9號碼10
        /// </summary>
        public String V9_SmsSet(string strPortName, Boolean bSetKeepReceiving, String strSms)
        {
            String strReturn = "";

            try
            {
                SetComport(strPortName);
                ConnectDevice();

                // The number string is sent as given and appended after SmsData9 in the hashed
                // text.
                Sms_Params _params = new Sms_Params
                {
                    smsNum = strSms,
                    checksum = Get32MD5One((tx_id).ToString() + "SmsData9" + strSms)
                };
                Sms _sms = new Sms
                {
                    id = tx_id,
                    method = "SmsData9",
                    @params = _params
                };

                string Result = JsonConvert.SerializeObject(_sms);

                SerialPortSend(Result, Method.Method_SmsData, bSetKeepReceiving);

                strReturn = Result;
                return strReturn;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return "0";
            }
        }
        #endregion

        #region V9_參數
        /// <summary>
        /// V9參數
        /// </summary>
        public String V9_ParaSet(string strPortName, Boolean bSetKeepReceiving, String strUploadMode, String strLoftMonitor, String strTimezone, String strLanguage)
        {
            String strReturn = "";

            try
            {
                SetComport(strPortName);
                ConnectDevice();

                // loftMonitor goes through Convert.ToUInt16 and timezone through Convert.ToInt16.
                // Text that is not a number or is out of range, such as "-1" for loftMonitor or
                // "40000" for timezone, throws before sending, and the catch returns "0". The hash
                // uses the raw text of uploadMode and loftMonitor only.
                ParaSet_Params _params = new ParaSet_Params
                {
                    uploadMode = strUploadMode,
                    loftMonitor = System.Convert.ToUInt16(strLoftMonitor),
                    timezone = System.Convert.ToInt16(strTimezone),
                    language = strLanguage,
                    checksum = Get32MD5One((tx_id).ToString() + "ParaSet9" + strUploadMode + strLoftMonitor)
                };
                ParaSet _paraset = new ParaSet
                {
                    id = tx_id,
                    method = "ParaSet9",
                    @params = _params
                };

                // The @params property serializes under the key params, as in every envelope here.
                string Result = JsonConvert.SerializeObject(_paraset);

                SerialPortSend(Result, Method.Method_ParaSet, bSetKeepReceiving);

                strReturn = Result;
                return strReturn;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return "0";
            }
        }
        #endregion

        #region V9_時鐘校時
        /// <summary>
        /// V9時鐘校時
        /// </summary>
        public string V9_TimeSet(string strPortName, Boolean bSetKeepReceiving, string strDevTime)
        {
            string init_string = "";

            try
            {
                SetComport(strPortName);
                ConnectDevice();

                // DateTime.Parse follows the current culture's date format, and unparsable text
                // throws into the catch before anything is sent.
                DateTime dDevTime = DateTime.Parse(strDevTime);

                // Local time becomes milliseconds since the epoch in whole seconds; see
                // V9_DatetoTimeStamp.
                ulong timeStamp = V9_DatetoTimeStamp(dDevTime);

                // The wire method is SetTime9 while the local tag is Method_TimeSet. The hash
                // appends the decimal text of the millisecond value.
                Time_Params _params = new Time_Params
                {
                    devTime = timeStamp,
                    checksum = Get32MD5One((tx_id).ToString() + "SetTime9" + timeStamp)
                };
                Time _init = new Time
                {
                    id = tx_id,
                    method = "SetTime9",
                    @params = _params
                };

                string chk_result = JsonConvert.SerializeObject(_init);
                SerialPortSend(chk_result, Method.Method_TimeSet, bSetKeepReceiving);

                init_string = chk_result;

                return init_string;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return "0";
            }
        }
        #endregion

        #region V9_4GLTE URL
        /// <summary>
        /// V9 4GLTE URL
        /// </summary>
        public String V9_UrlSet(string strPortName, Boolean bSetKeepReceiving, String strUrl)
        {
            String strReturn = "";

            try
            {
                SetComport(strPortName);
                ConnectDevice();

                // The URL is sent unchanged and appended after SetLteUrl9 in the hashed text.
                LteUrl_Params _params = new LteUrl_Params
                {
                    url = strUrl,
                    checksum = Get32MD5One((tx_id).ToString() + "SetLteUrl9" + strUrl)
                };
                LteUrl _lteurl = new LteUrl
                {
                    id = tx_id,
                    method = "SetLteUrl9",
                    @params = _params
                };

                string Result = JsonConvert.SerializeObject(_lteurl);

                SerialPortSend(Result, Method.Method_LteUrlSet, bSetKeepReceiving);

                strReturn = Result;
                return strReturn;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return "0";
            }
        }
        #endregion

        #region V9_4GLTE APN
        /// <summary>
        /// V9 4GLTE APN
        /// </summary>
        public String V9_ApnSet(string strPortName, Boolean bSetKeepReceiving, String strApn)
        {
            String strReturn = "";

            try
            {
                SetComport(strPortName);
                ConnectDevice();

                // The APN is sent unchanged and appended after SetLteApn9 in the hashed text.
                LteApn_Params _params = new LteApn_Params
                {
                    apn = strApn,
                    checksum = Get32MD5One((tx_id).ToString() + "SetLteApn9" + strApn)
                };
                LteApn _lteapn = new LteApn
                {
                    id = tx_id,
                    method = "SetLteApn9",
                    @params = _params
                };

                string Result = JsonConvert.SerializeObject(_lteapn);

                SerialPortSend(Result, Method.Method_LteApnSet, bSetKeepReceiving);

                strReturn = Result;
                return strReturn;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return "0";
            }
        }
        #endregion

        #region V9_設定鴿子
        /// <summary>
        /// V9設定鴿子
        /// </summary>
        public String V9_PigeonData(string strPortName, Boolean bSetKeepReceiving, String strContinue, String strMarkedSeq, String strRingName, String strRingNo, String strUid, String strMarkedTime, String strMarkedRand, String strColor, String strGender, String strFeed)
        {
            String strReturn = "";

            try
            {
                SetComport(strPortName);
                ConnectDevice();

                // Parsed with the current culture and converted to milliseconds in the same way as
                // V9_TimeSet's clock value.
                DateTime dMarkedTime = DateTime.Parse(strMarkedTime);
                // Convert.ToBoolean accepts "true" or "false" in any letter case, and markedSeq
                // must fit UInt32; other text throws before sending. markedTimezone is always 0.
                // The hash covers ring name, ring number and uid only.
                Pigeon_Params _params = new Pigeon_Params
                {
                    @continue = System.Convert.ToBoolean(strContinue),
                    markedSeq = System.Convert.ToUInt32(strMarkedSeq),
                    ringName = strRingName,
                    ringNo = strRingNo,
                    uid = strUid,
                    markedTime = V9_DatetoTimeStamp(dMarkedTime),
                    markedTimezone = 0,
                    markedRand = strMarkedRand,
                    color = strColor,
                    gender = strGender,
                    feed = strFeed,
                    checksum = Get32MD5One((tx_id).ToString() + "BasketData9" + strRingName + strRingNo + strUid)
                };
                // The wire method is BasketData9, but the local tag is Method_PigeonAdd. A success
                // therefore increments item and sets response to "PigeonAdd OK!\r\n", not the
                // basket handling.
                Pigeon _pigeon = new Pigeon
                {
                    id = tx_id,
                    method = "BasketData9", //10/27
                    @params = _params
                };

                string Result = JsonConvert.SerializeObject(_pigeon);

                SerialPortSend(Result, Method.Method_PigeonAdd, bSetKeepReceiving);

                strReturn = Result;
                return strReturn;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return "0";
            }
        }
        #endregion

        #region V9_啟動計時(============= 無用)
        /// <summary>
        /// V9啟動計時
        /// </summary>
        public string V9_StartTrain(string strPortName, bool bSetKeepReceiving)
        {
            string init_string = "";

            try
            {
                SetComport(strPortName);
                ConnectDevice();

                // Hash input is the id followed by StartTrain9, with no other field.
                Checksum_Params _params = new Checksum_Params
                {
                    checksum = Get32MD5One((tx_id).ToString() + "StartTrain9")
                };
                Checksum _init = new Checksum
                {
                    id = tx_id,
                    method = "StartTrain9",
                    @params = _params
                };

                string chk_result = JsonConvert.SerializeObject(_init);
                SerialPortSend(chk_result, Method.Method_StartTrain, bSetKeepReceiving);

                init_string = chk_result;

                return init_string;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return "0";
            }
        }
        #endregion

        #region V9_關閉計時(============= 無用)
        /// <summary>
        /// V9關閉計時
        /// </summary>
        public string V9_CloseTrain(string strPortName, bool bSetKeepReceiving)
        {
            string init_string = "";

            try
            {
                SetComport(strPortName);
                ConnectDevice();

                // Hash input is the id followed by CloseTrain9. The three-argument overload below
                // builds the same request.
                Checksum_Params _params = new Checksum_Params
                {
                    checksum = Get32MD5One((tx_id).ToString() + "CloseTrain9")
                };
                Checksum _init = new Checksum
                {
                    id = tx_id,
                    method = "CloseTrain9",
                    @params = _params
                };

                string chk_result = JsonConvert.SerializeObject(_init);
                SerialPortSend(chk_result, Method.Method_CloseTrain, bSetKeepReceiving);

                init_string = chk_result;

                return init_string;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return "0";
            }
        }
        #endregion

        #region V9_回傳可接收鴿子數量
        /// <summary>
        /// V9回傳可接收鴿子數量
        /// </summary>
        public String V9_PigeonCount(string strPortName, Boolean bSetKeepReceiving, String strPigeonCount)
        {
            String strReturn = "";

            try
            {
                SetComport(strPortName);
                ConnectDevice();

                // The count is sent as a string under the JSON key Enum, since property names
                // serialize verbatim, and is appended to the hashed text.
                PigeonCount_Params _params = new PigeonCount_Params
                {
                    Enum = strPigeonCount,
                    checksum = Get32MD5One((tx_id).ToString() + "PigeonCount9" + strPigeonCount)
                };
                PigeonCount _count = new PigeonCount
                {
                    id = tx_id,
                    method = "PigeonCount9",
                    @params = _params
                };

                string Result = JsonConvert.SerializeObject(_count);

                SerialPortSend(Result, Method.Method_PigeonCount, bSetKeepReceiving);

                strReturn = Result;
                return strReturn;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return "0";
            }
        }
        #endregion

        #region V9_取得指定範圍的紀錄
        /// <summary>
        /// V9取得指定範圍的紀錄
        /// </summary>
        public String V9_GetPigeonRecords(string strPortName, Boolean bSetKeepReceiving, String strOrderBegin, String strNum)
        {
            String strReturn = "";

            try
            {
                SetComport(strPortName);
                ConnectDevice();

                // orderBegin and num must parse to 0..65535, but the hash appends their raw text.
                // For example, "007" sends 7 in the number field while "007" is what gets hashed.
                PigeonRecords_Params _params = new PigeonRecords_Params
                {
                    orderBegin = System.Convert.ToUInt16(strOrderBegin),
                    num = System.Convert.ToUInt16(strNum),
                    checksum = Get32MD5One((tx_id).ToString() + "PigeonRecords9" + strOrderBegin + strNum)
                };
                PigeonRecords _records = new PigeonRecords
                {
                    id = tx_id,
                    method = "PigeonRecords9",
                    @params = _params
                };

                string Result = JsonConvert.SerializeObject(_records);

                // If PigeonRecords9 lines arrive, the handler answers each with a result9
                // acknowledgement and keeps the port open.
                SerialPortSend(Result, Method.Method_PigeonRecords, bSetKeepReceiving);

                strReturn = Result;
                return strReturn;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return "0";
            }
        }
        #endregion

        #region V9_取得所有紀錄
        /// <summary>
        /// V9取得所有紀錄
        /// </summary>
        public String V9_GetPigeonAllRecords(string strPortName, Boolean bSetKeepReceiving)
        {
            String strReturn = "";

            try
            {
                SetComport(strPortName);
                ConnectDevice();

                // Hash input is the id followed by PigeonAllRecords9, with no other field.
                Checksum_Params _params = new Checksum_Params
                {
                    checksum = Get32MD5One((tx_id).ToString() + "PigeonAllRecords9")
                };
                Checksum _allrecords = new Checksum
                {
                    id = tx_id,
                    method = "PigeonAllRecords9",
                    @params = _params
                };

                string Result = JsonConvert.SerializeObject(_allrecords);

                SerialPortSend(Result, Method.Method_PigeonAllRecords, bSetKeepReceiving);

                strReturn = Result;
                return strReturn;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return "0";
            }
        }
        #endregion

        #region V9_刪除所有鴿子
        /// <summary>
        /// V9刪除所有鴿子
        /// </summary>
        public String V9_PigeonAllDelete(string strPortName, Boolean bSetKeepReceiving, String strLoftid)
        {
            String strReturn = "";

            try
            {
                SetComport(strPortName);
                ConnectDevice();

                //如果鴿會四碼以下(0001),自動補0
                if (strLoftid.Length < 4)
                {
                    // Same padding as V9_LoftidSet, so "7" is sent and hashed as "0007".
                    strLoftid = strLoftid.ToString().PadLeft(4, '0');
                }

                // The padded loft code is both the only parameter and the only hashed field after
                // the method name.
                PigeonAllDel_Params _params = new PigeonAllDel_Params
                {
                    loftId = strLoftid,
                    checksum = Get32MD5One((tx_id).ToString() + "PigeonAllDel9" + strLoftid)
                };
                PigeonAllDel _alldel = new PigeonAllDel
                {
                    id = tx_id,
                    method = "PigeonAllDel9",
                    @params = _params
                };

                string Result = JsonConvert.SerializeObject(_alldel);

                SerialPortSend(Result, Method.Method_PigeonAllDel, bSetKeepReceiving);

                strReturn = Result;
                return strReturn;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return "0";
            }
        }
        #endregion

        #region V9_傳送鴿子並啟動計時
        /// <summary>
        /// V9傳送鴿子並啟動計時
        /// </summary>
        public string V9_BasketData(string strPortName, Boolean bSetKeepReceiving, string strPigeon)
        {
            String strReturn = "";

            try
            {
                SetComport(strPortName);
                ConnectDevice();

                // strPigeon is written exactly as given, with no id or checksum added here, even
                // though ConnectDevice has already advanced tx_id. A result 0 reply raises
                // SendPigeon, increments item and keeps the port open.
                SerialPortSend(strPigeon, Method.Method_BasketData, bSetKeepReceiving);
                strReturn = strPigeon;

                return strReturn;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return "0";
            }
        }
        #endregion

        #region V9_傳送鴿子並啟動計時
        /// <summary>
        /// V9傳送鴿子並啟動計時
        /// </summary>
        public string V9_SendAndStartTrain(string strPortName, Boolean bSetKeepReceiving, string strPigeon)
        {
            String strReturn = "";

            try
            {
                SetComport(strPortName);
                ConnectDevice();

                // Same as V9_BasketData, but a result 0 reply raises SendAndStartTrain instead of
                // SendPigeon.
                SerialPortSend(strPigeon, Method.Method_SendAndStartTrain, bSetKeepReceiving);
                strReturn = strPigeon;

                return strReturn;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return "0";
            }
        }
        #endregion

        #region V9_+取得比賽code鴿子的紀錄
        /// <summary>
        /// V9+取得比賽code鴿子的紀錄
        /// </summary>
        public String V9_GetMarkedRecords(string strPortName, bool bSetKeepReceiving, String Comport, String strRaceId)
        {
            String strReturn = "";

            try
            {
                SetComport(strPortName);
                ConnectDevice();

                // The race code is appended after MarkRecords9 in the hash, and MarkRecords9 lines
                // pushed by the device are acknowledged by the handler.
                Race_Params _params = new Race_Params
                {
                    raceCode = strRaceId,
                    checksum = Get32MD5One((tx_id).ToString() + "MarkRecords9" + strRaceId)
                };
                Race _paraset = new Race
                {
                    id = tx_id,
                    method = "MarkRecords9",
                    @params = _params
                };

                string Result = JsonConvert.SerializeObject(_paraset);

                SerialPortSend(Result, Method.Method_MarkRecords, bSetKeepReceiving);

                strReturn = Result;
                return strReturn;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return "0";
            }
        }
        #endregion

        #region V9_創建比賽
        /// <summary>
        /// V9創建比賽(再看一下比賽碼型態)
        /// </summary>
        public String V9_CreateRace(string strPortName, Boolean bSetKeepReceiving, String strRaceId, String strRaceName, String strLiberCode, String strLiberName, String strLiberLo, String strLiberLa, String strRaceTime, String strStage)
        {
            String strReturn = "";

            try
            {
                SetComport(strPortName);
                ConnectDevice();


                int intLiberLo, intLiberLa;
                // Same coordinate format selection as V9_LoftidSet, applied to the release point
                // values.
                if (strLiberLo == "0" && strLiberLa == "0")
                {
                    intLiberLo = 0;
                    intLiberLa = 0;
                }
                else if (strLiberLo.IndexOf('\'') != -1 && strLiberLa.IndexOf('\'') != -1)
                {
                    intLiberLo = System.Convert.ToInt32(V9_DMStoInt32(strLiberLo));
                    intLiberLa = System.Convert.ToInt32(V9_DMStoInt32(strLiberLa));
                }
                else
                {
                    intLiberLo = System.Convert.ToInt32(V9_DDtoInt32(strLiberLo));
                    intLiberLa = System.Convert.ToInt32(V9_DDtoInt32(strLiberLa));
                }

                // Parsed with the current culture; bad text throws into the catch before sending.
                DateTime dRaceTime = DateTime.Parse(strRaceTime);

                // The hash covers raceCode and liberCode only. liberTime is milliseconds from
                // V9_DatetoTimeStamp, and the coordinates are in V9_DMStoInt32 or V9_DDtoInt32
                // units.
                CreateRace_Params _params = new CreateRace_Params
                {
                    raceCode = strRaceId,
                    raceName = strRaceName,
                    liberCode = strLiberCode,
                    liberName = strLiberName,
                    liberTime = V9_DatetoTimeStamp(dRaceTime),
                    stage = strStage,
                    liberLo = intLiberLo,
                    liberLa = intLiberLa,
                    checksum = Get32MD5One((tx_id).ToString() + "CreateRace9" + strRaceId + strLiberCode)
                };
                CreateRace _createrace = new CreateRace
                {
                    id = tx_id,
                    method = "CreateRace9",
                    @params = _params
                };

                string Result = JsonConvert.SerializeObject(_createrace);

                SerialPortSend(Result, Method.Method_CreateRace, bSetKeepReceiving);

                strReturn = Result;
                return strReturn;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return "0";
            }
        }
        #endregion

        #region V9_比賽計時
        /// <summary>
        /// V9比賽計時
        /// </summary>
        public String V9_StartRace(string strPortName, Boolean bSetKeepReceiving, String strRaceid)
        {
            String strReturn = "";

            try
            {
                SetComport(strPortName);
                ConnectDevice();

                // The race code is the only parameter and is appended after StartRace9 in the
                // hashed text.
                Race_Params _params = new Race_Params
                {
                    raceCode = strRaceid,
                    checksum = Get32MD5One((tx_id).ToString() + "StartRace9" + strRaceid)
                };
                Race _race = new Race
                {
                    id = tx_id,
                    method = "StartRace9",
                    @params = _params
                };

                string Result = JsonConvert.SerializeObject(_race);

                SerialPortSend(Result, Method.Method_StartRace, bSetKeepReceiving);

                strReturn = Result;
                return strReturn;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return "0";
            }
        }
        #endregion

        #region V9_回傳比賽紀錄
        /// <summary>
        /// V9回傳比賽紀錄
        /// </summary>
        public String V9_RaceList(string strPortName, Boolean bSetKeepReceiving)
        {
            String strReturn = "";

            try
            {
                SetComport(strPortName);
                ConnectDevice();

                // RaceList9 serves as both this request's method and a name the handler
                // acknowledges when the device pushes it.
                Checksum_Params _params = new Checksum_Params
                {
                    checksum = Get32MD5One((tx_id).ToString() + "RaceList9")
                };
                Checksum _RaceList = new Checksum
                {
                    id = tx_id,
                    method = "RaceList9",
                    @params = _params
                };

                string Result = JsonConvert.SerializeObject(_RaceList);

                SerialPortSend(Result, Method.Method_RaceList, bSetKeepReceiving);

                strReturn = Result;
                return strReturn;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return "0";
            }
        }
        #endregion

        #region V9_關閉比賽
        /// <summary>
        /// V9關閉比賽
        /// </summary>
        public String V9_CloseRace(string strPortName, Boolean bSetKeepReceiving, String strRaceid)
        {
            String strReturn = "";

            try
            {
                SetComport(strPortName);
                ConnectDevice();

                // Same shape as V9_StartRace but with method CloseRace9.
                Race_Params _params = new Race_Params
                {
                    raceCode = strRaceid,
                    checksum = Get32MD5One((tx_id).ToString() + "CloseRace9" + strRaceid)
                };
                Race _race = new Race
                {
                    id = tx_id,
                    method = "CloseRace9",
                    @params = _params
                };

                string Result = JsonConvert.SerializeObject(_race);

                SerialPortSend(Result, Method.Method_CloseRace, bSetKeepReceiving);

                strReturn = Result;
                return strReturn;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return "0";
            }
        }
        #endregion

        #region V9_關閉訓鴿計時
        /// <summary>
        /// V9關閉訓鴿計時
        /// </summary>
        public String V9_CloseTrain(string strPortName, Boolean bSetKeepReceiving, String strTrainId)
        {
            String strReturn = "";

            try
            {
                SetComport(strPortName);
                ConnectDevice();

                // Builds the same request as the two-argument V9_CloseTrain overload, including
                // the CloseTrain9 hash.
                Checksum_Params _params = new Checksum_Params
                {
                    checksum = Get32MD5One((tx_id).ToString() + "CloseTrain9")
                };
                Checksum _Train = new Checksum
                {
                    id = tx_id,
                    method = "CloseTrain9",
                    @params = _params
                };

                string Result = JsonConvert.SerializeObject(_Train);

                SerialPortSend(Result, Method.Method_CloseTrain, bSetKeepReceiving);

                strReturn = Result;
                return strReturn;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return "0";
            }
        }
        #endregion

        #region V9_刪除比賽
        /// <summary>
        /// V9刪除比賽
        /// </summary>
        public String V9_RaceDel(string strPortName, Boolean bSetKeepReceiving, String strRaceid)
        {
            String strReturn = "";

            try
            {
                SetComport(strPortName);
                ConnectDevice();

                // Same shape as V9_StartRace but with method RaceDel9.
                Race_Params _params = new Race_Params
                {
                    raceCode = strRaceid,
                    checksum = Get32MD5One((tx_id).ToString() + "RaceDel9" + strRaceid)
                };
                Race _race = new Race
                {
                    id = tx_id,
                    method = "RaceDel9",
                    @params = _params
                };

                string Result = JsonConvert.SerializeObject(_race);

                SerialPortSend(Result, Method.Method_RaceDel, bSetKeepReceiving);

                strReturn = Result;
                return strReturn;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return "0";
            }
        }
        #endregion

        #region V9_回傳登錄章內容
        /// <summary>
        /// V9_回傳登錄章內容
        /// </summary>
        public String V9_ArriveCount(string strPortName, Boolean bSetKeepReceiving)
        {
            String strReturn = "";

            try
            {
                SetComport(strPortName);
                ConnectDevice();

                // ArriveCount9 is also an acknowledgement name, so a reply carrying it goes
                // through the result code mapping.
                Checksum_Params _params = new Checksum_Params
                {
                    checksum = Get32MD5One((tx_id).ToString() + "ArriveCount9")
                };
                Checksum _Count = new Checksum
                {
                    id = tx_id,
                    method = "ArriveCount9",
                    @params = _params
                };

                string Result = JsonConvert.SerializeObject(_Count);

                SerialPortSend(Result, Method.Method_ArriveCount, bSetKeepReceiving);

                strReturn = Result;
                return strReturn;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return "0";
            }
        }
        #endregion

        #region V9_取得指定範圍比賽紀錄
        /// <summary>
        /// V9取得指定範圍比賽紀錄
        /// </summary>
        public String V9_GetRecords(string strPortName, Boolean bSetKeepReceiving, String strRaceSeq, String strOrderBegin, String strNum)
        {
            String strReturn = "";

            try
            {
                SetComport(strPortName);
                ConnectDevice();

                // raceSeq must fit Int16 (-32768..32767), and orderBegin and num must fit UInt16.
                // The hash appends all three as raw input text, not as converted numbers.
                GetRecords_Params _params = new GetRecords_Params
                {
                    raceSeq = System.Convert.ToInt16(strRaceSeq),
                    orderBegin = System.Convert.ToUInt16(strOrderBegin),
                    num = System.Convert.ToUInt16(strNum),
                    checksum = Get32MD5One((tx_id).ToString() + "GetRecords9" + strRaceSeq + strOrderBegin + strNum)
                };
                GetRecords _records = new GetRecords
                {
                    id = tx_id,
                    method = "GetRecords9",
                    @params = _params
                };

                string Result = JsonConvert.SerializeObject(_records);

                SerialPortSend(Result, Method.Method_GetRecords, bSetKeepReceiving);

                strReturn = Result;
                return strReturn;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return "0";
            }
        }
        #endregion

        #region V9_取得指定場次所有比賽紀錄
        /// <summary>
        /// V9取得指定場次所有比賽紀錄
        /// </summary>
        public String V9_GetAllRecords(string strPortName, Boolean bSetKeepReceiving, String strRaceSeq)
        {
            String strReturn = "";

            try
            {
                SetComport(strPortName);
                ConnectDevice();

                // raceSeq must fit Int16, and its raw text is appended after GetAllRecords9 in the
                // hash.
                GetAllRecords_Params _params = new GetAllRecords_Params
                {
                    raceSeq = System.Convert.ToInt16(strRaceSeq),
                    checksum = Get32MD5One((tx_id).ToString() + "GetAllRecords9" + strRaceSeq)
                };
                GetAllRecords _records = new GetAllRecords
                {
                    id = tx_id,
                    method = "GetAllRecords9",
                    @params = _params
                };

                string Result = JsonConvert.SerializeObject(_records);

                SerialPortSend(Result, Method.Method_GetAllRecords, bSetKeepReceiving);

                strReturn = Result;
                return strReturn;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return "0";
            }
        }
        #endregion

        #region Function

        /// <summary>
        /// DMS轉Int32
        /// </summary>
        public int V9_DMStoInt32(String strDMS)
        {
            // Converts text such as E121'30:15.5 into thousandths of an arc-second. The format is
            // a leading letter, then degrees, an apostrophe, minutes, a colon, and seconds
            // containing a decimal point. Here 121*3600000 + 30*60000 + round(15.5*1000) =
            // 437415500. Any failure shows a message box and returns 0.
            try
            {
                string result = "";
                bool west = false;

                strDMS = strDMS.Trim();
                // A W or S anywhere in the text makes the result negative.
                if (strDMS.IndexOf('W') != -1 || strDMS.IndexOf('S') != -1)
                    west = true;

                // Keeps only the piece after the first character's first occurrence, so splitting
                // "E121'30:15.5" on 'E' leaves "121'30:15.5". An empty string throws here. Text
                // starting with a digit, such as "121'30:15.5", splits on '1' into "2", which
                // fails the separator check below.
                strDMS = strDMS.Split(strDMS[0])[1];

                // All three separators must be present. Otherwise result stays empty,
                // Convert.ToInt32("") throws, and the catch returns 0.
                if (strDMS.IndexOf('\'') != -1 && strDMS.IndexOf(':') != -1 && strDMS.IndexOf('.') != -1)
                {
                    double d1, m1, s1;

                    if (Double.TryParse(strDMS.Split('\'')[0], out d1) && Double.TryParse(strDMS.Split('\'')[1].Split(':')[0], out m1) && Double.TryParse(strDMS.Split('\'')[1].Split(':')[1], out s1))
                    {
                        // Only the seconds term is rounded, using Math.Round's default
                        // round-half-to-even. At most 180 degrees gives 648000000, within Int32.
                        result = (d1 * 3600000 + m1 * 60000 + System.Math.Round(s1 * 1000)).ToString();
                        if (west) result = "-" + result;
                    }
                }

                return System.Convert.ToInt32(result);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return 0;
            }
        }

        /// <summary>
        /// DD轉Int32
        /// </summary>
        public int V9_DDtoInt32(String strDD)
        {
            try
            {
                // Decimal-degree counterpart of V9_DMStoInt32, producing the same unit from text
                // such as N25.0375.
                string result = "";
                bool west = false;

                strDD = strDD.Trim();
                // As in the DMS parser, a W or S anywhere in the text marks a negative value.
                if (strDD.IndexOf('W') != -1 || strDD.IndexOf('S') != -1)
                    west = true;

                // Strips the leading letter the same way V9_DMStoInt32 does, with the same
                // behaviour for empty text or a repeated first character.
                strDD = strDD.Split(strDD[0])[1];

                // A decimal point is required. "E121" leaves result empty, the conversion throws,
                // and the catch returns 0.
                if (strDD.IndexOf('.') != -1)
                {
                    double d1;

                    if (Double.TryParse(strDD, out d1))
                    {
                        // Same unit as the DMS path: 25.0375 degrees becomes 25.0375 * 3600000 =
                        // 90135000. The product is rounded to a whole number before it is
                        // converted.
                        result = System.Math.Round(d1 * 3600000).ToString();
                        // For example, "S33.5" yields 120600000, then "-120600000".
                        if (west) result = "-" + result;
                    }
                }

                return System.Convert.ToInt32(result);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return 0;
            }
        }

        //DateTime轉ulong
        public ulong V9_DatetoTimeStamp(DateTime dateTime)
        {
            try
            {
                // ToLocalTime treats this unspecified-kind epoch as UTC and shifts it to local
                // clock time. Subtracting it from a local dateTime therefore gives seconds since
                // the epoch, using the local offset in force at the epoch.
                DateTime dateStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
                // The cast applies to TotalSeconds before the multiply, so the fraction is dropped
                // first: 90.7 seconds becomes 90, then 90000.
                ulong result = (ulong)(dateTime - dateStart).TotalSeconds * 1000;
                return result;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                // 0 is returned after the message box when the subtraction or cast throws.
                return 0;
            }
        }

        //回傳MD5前4位元組的16進位字串
        public String Get32MD5One(String source)
        {
            using (MD5 md5Hash = MD5.Create())
            {
                // Hashes the UTF-8 bytes of the text. The first four of the sixteen digest bytes
                // become eight lowercase hex digits, which are then upper-cased, so every checksum
                // is eight characters of 0-9 and A-F.
                byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(source));

                StringBuilder s = new StringBuilder();

                for (int i = 0; i < 4; i++)
                    s.Append(data[i].ToString("x2"));

                return s.ToString().ToUpper();

            }
        }

        static public void IdCount()
        {
            // tx_id is UInt16, and in the default unchecked context incrementing 65535 wraps it to
            // 0.
            tx_id++;
            if (tx_id > 65535) tx_id = 0;
        }

        #endregion

        #region 20210623 Add new  -V9 read page
        public String V9_ReadPage9(string strPortName, Boolean bSetKeepReceiving)
        {
            String strReturn = "";
            try
            {
                SetComport(strPortName);
                ConnectDevice();
                // Hash input is the id followed by ReadPage9. The handler accepts ReadPage9
                // replies as acknowledgements, and success sets "ReadPage OK ! \r\n".
                Checksum_Params _params = new Checksum_Params
                {
                    checksum = Get32MD5One((tx_id).ToString() + "ReadPage9")
                };
                Checksum _read_page = new Checksum
                {
                    id = tx_id,
                    method = "ReadPage9",
                    @params = _params
                };

                string Result = JsonConvert.SerializeObject(_read_page);
                SerialPortSend(Result, Method.Method_ReadPage, bSetKeepReceiving);
                strReturn = Result;
                return strReturn;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return "0";
            }
        }
        #endregion

        #region 20210623 Add new  -V9 TTF read -- No use
        public String V9_TtfRead9(string strPortName, Boolean bSetKeepReceiving)
        {
            String strReturn = "";
            try
            {
                SetComport(strPortName);
                ConnectDevice();
                // Hash input is the id followed by TtfRead9, and the reply is matched through
                // Method_TtfRead.
                Checksum_Params _params = new Checksum_Params
                {
                    checksum = Get32MD5One((tx_id).ToString() + "TtfRead9")
                };
                Checksum _ttf_read = new Checksum
                {
                    id = tx_id,
                    method = "TtfRead9",
                    @params = _params
                };
                string Result = JsonConvert.SerializeObject(_ttf_read);
                SerialPortSend(Result, Method.Method_TtfRead, bSetKeepReceiving);
                strReturn = Result;
                return strReturn;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return "0";
            }
        }
        #endregion

        #region 20210623 Add new  -V9 diagnostic_2 Write LBR rand
        public String V9_WriteRand9(string strPortName, Boolean bSetKeepReceiving)
        {
            String strReturn = "";
            try
            {
                SetComport(strPortName);
                ConnectDevice();
                // Hash input is the id followed by WriteRand9, and a WriteRand9 reply goes through
                // the result code mapping.
                Checksum_Params _params = new Checksum_Params
                {
                    checksum = Get32MD5One((tx_id).ToString() + "WriteRand9")
                };
                Checksum _writerand = new Checksum
                {
                    id = tx_id,
                    method = "WriteRand9",
                    @params = _params
                };
                string Result = JsonConvert.SerializeObject(_writerand);
                SerialPortSend(Result, Method.Method_WriteRand, bSetKeepReceiving);
                strReturn = Result;
                return strReturn;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return "0";
            }
        }
        #endregion

        #region 20210623 Add new  -V9 beep
        public String V9_Beep9(string strPortName, Boolean bSetKeepReceiving)
        {
            String strReturn = "";
            try
            {
                SetComport(strPortName);
                ConnectDevice();
                // Hash input is the id followed by Beep9, and a Beep9 reply goes through the
                // result code mapping.
                Checksum_Params _params = new Checksum_Params
                {
                    checksum = Get32MD5One((tx_id).ToString() + "Beep9")
                };
                Checksum _info = new Checksum
                {
                    id = tx_id,
                    method = "Beep9",
                    @params = _params
                };
                string Result = JsonConvert.SerializeObject(_info);
                SerialPortSend(Result, Method.Method_Beep, bSetKeepReceiving);
                strReturn = Result;
                return strReturn;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return "0";
            }
        }
        #endregion

        #region 20210623 Add new  -V10 TTF read
        public String V10_TtfRead10(string strPortName, Boolean bSetKeepReceiving)
        {
            String strReturn = "";
            try
            {
                SetComport(strPortName);
                ConnectDevice();
                // Uses method TtfRead10 on the wire and in the hash, and the handler lists
                // TtfRead10 among acknowledgement names.
                Checksum_Params _params = new Checksum_Params
                {
                    checksum = Get32MD5One((tx_id).ToString() + "TtfRead10")
                };
                Checksum _ttf_read = new Checksum
                {
                    id = tx_id,
                    method = "TtfRead10",
                    @params = _params
                };
                string Result = JsonConvert.SerializeObject(_ttf_read);
                // Shares the Method_TtfRead tag with V9_TtfRead9, so success sets response to
                // "TtfRead OK ! \r\n" for both.
                SerialPortSend(Result, Method.Method_TtfRead, bSetKeepReceiving);
                strReturn = Result;
                return strReturn;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return "0";
            }
        }
        #endregion

        #region 20210623 Add new parameter
        #region result
        // response 參數
        public class Result
        {
            /// <summary>
            /// Filled from the device's JSON. Only id, method and result are read, and the handler
            /// reuses this object when it builds its result9 reply.
            /// </summary>
            public UInt32 id { get; set; }
            public string method { get; set; }
            /// <summary>
            /// 0 means success, and 1 to 7 map to the messages set in the handler.
            /// </summary>
            public UInt32 result { get; set; }
        }
        #endregion

        #region request params 
        // parameter set 
        public class Checksum_Params
        {
            /// <summary>
            /// Eight uppercase hex characters from Get32MD5One.
            /// </summary>
            public string checksum { get; set; }
        }

        // Checksum for return param set
        public class Checksum
        {
            /// <summary>
            /// Shared envelope for requests whose params hold only the checksum. id is UInt32 here
            /// and Int32 in the other envelopes, and both hold tx_id's 0..65535.
            /// </summary>
            public UInt32 id { get; set; }
            public string method { get; set; }
            /// <summary>
            /// Serialized under the key params; the @ only allows the C# keyword as a name.
            /// </summary>
            public Checksum_Params @params { get; set; }
        }

        //鴿場序號 method 4
        public class SysId_Params
        {
            /// <summary>
            /// Sent unchanged; also appended to the hashed text after the method name.
            /// </summary>
            public string sysId { get; set; }
            public string checksum { get; set; }
        }

        public class SysId
        {
            /// <summary>
            /// Carries tx_id as taken right after ConnectDevice advanced it.
            /// </summary>
            public Int32 id { get; set; }
            public string method { get; set; }
            public SysId_Params @params { get; set; }
        }

        //鴿會代碼 method 6
        public class LoftData_Params
        {
            /// <summary>
            /// Zero-padded to at least four characters by V9_LoftidSet before it lands here.
            /// </summary>
            public String loftId { get; set; }
            public String loftName { get; set; }
            /// <summary>
            /// Thousandths of an arc-second from the coordinate helpers, negative for W or S, or 0
            /// when both inputs were "0".
            /// </summary>
            public Int32 loftLo { get; set; }
            public Int32 loftLa { get; set; }
            public String checksum { get; set; }
        }

        public class LoftData
        {
            public Int32 id { get; set; }
            public String method { get; set; }
            public LoftData_Params @params { get; set; }
        }

        //鴿會代碼刪除 method 7
        public class LoftDel_Params
        {
            public String loftId { get; set; }
            public String checksum { get; set; }
        }

        public class LoftDel
        {
            /// <summary>
            /// Same id rule as the other envelopes: tx_id at send time.
            /// </summary>
            public Int32 id { get; set; }
            public String method { get; set; }
            public LoftDel_Params @params { get; set; }
        }

        //號碼 method 15
        public class Sms_Params
        {
            /// <summary>
            /// Sent as the caller typed it; no format check happens here.
            /// </summary>
            public String smsNum { get; set; }
            public String checksum { get; set; }
        }

        public class Sms
        {
            public Int32 id { get; set; }
            public String method { get; set; }
            public Sms_Params @params { get; set; }
        }

        //參數 method 3
        public class ParaSet_Params
        {
            public String uploadMode { get; set; }
            /// <summary>
            /// Parsed with Convert.ToUInt16, so 0..65535.
            /// </summary>
            public ushort loftMonitor { get; set; }
            /// <summary>
            /// Parsed with Convert.ToInt16, so -32768..32767; its value does not enter the
            /// checksum.
            /// </summary>
            public Int16 timezone { get; set; }
            public String language { get; set; }
            public String checksum { get; set; }
        }

        public class ParaSet
        {
            public Int32 id { get; set; }
            public String method { get; set; }
            public ParaSet_Params @params { get; set; }
        }

        // 時鐘校時 method 28
        public class Time_Params
        {
            /// <summary>
            /// Milliseconds since the epoch, always a multiple of 1000.
            /// </summary>
            public ulong devTime { get; set; }
            public String checksum { get; set; }
        }

        public class Time
        {
            public Int32 id { get; set; }
            public String method { get; set; }
            public Time_Params @params { get; set; }
        }

        //LteUrl 設置method 29
        public class LteUrl_Params
        {
            public String url { get; set; }
            public String checksum { get; set; }
        }

        public class LteUrl
        {
            public Int32 id { get; set; }
            public String method { get; set; }
            public LteUrl_Params @params { get; set; }
        }

        //LteApn 設置method 30
        public class LteApn_Params
        {
            public String apn { get; set; }
            public String checksum { get; set; }
        }

        public class LteApn
        {
            public Int32 id { get; set; }
            public String method { get; set; }
            public LteApn_Params @params { get; set; }
        }

        //鴿子 method 10
        public class Pigeon_Params
        {
            /// <summary>
            /// Serialized under the key continue; the @ only allows the C# keyword as a name.
            /// </summary>
            public Boolean @continue { get; set; }
            public UInt32 markedSeq { get; set; }
            public String ringName { get; set; }
            public String ringNo { get; set; }
            public String uid { get; set; }
            /// <summary>
            /// Milliseconds since the epoch from V9_DatetoTimeStamp, always a multiple of 1000.
            /// </summary>
            public ulong markedTime { get; set; }
            /// <summary>
            /// V9_PigeonData always sets this to 0.
            /// </summary>
            public Int16 markedTimezone { get; set; }
            public String markedRand { get; set; }
            public String color { get; set; }
            public String gender { get; set; }
            public String feed { get; set; }
            public String checksum { get; set; }
        }

        public class Pigeon
        {
            public Int32 id { get; set; }
            public String method { get; set; }
            public Pigeon_Params @params { get; set; }
        }

        //取得鴿子數量 method 23
        public class PigeonCount_Params
        {
            /// <summary>
            /// Serialized under the key Enum exactly as written, holding the count as text.
            /// </summary>
            public String Enum { get; set; }
            public String checksum { get; set; }
        }

        public class PigeonCount
        {
            public Int32 id { get; set; }
            public String method { get; set; }
            public PigeonCount_Params @params { get; set; }
        }

        //取得指定範圍的紀錄 method 24
        public class PigeonRecords_Params
        {
            /// <summary>
            /// Starting position of the requested range, parsed from text with Convert.ToUInt16.
            /// </summary>
            public ushort orderBegin { get; set; }
            public ushort num { get; set; }
            public String checksum { get; set; }
        }

        public class PigeonRecords
        {
            public Int32 id { get; set; }
            public String method { get; set; }
            public PigeonRecords_Params @params { get; set; }
        }

        //刪除所有鴿子 method 9
        public class PigeonAllDel_Params
        {
            public String loftId { get; set; }
            public String checksum { get; set; }
        }

        public class PigeonAllDel
        {
            public Int32 id { get; set; }
            public String method { get; set; }
            public PigeonAllDel_Params @params { get; set; }
        }

        //取得比賽code鴿子的紀錄
        public class Race_Params
        {
            public String raceCode { get; set; }
            public String checksum { get; set; }
        }

        public class Race
        {
            public Int32 id { get; set; }
            public String method { get; set; }
            public Race_Params @params { get; set; }
        }

        //創建比賽
        public class CreateRace_Params
        {
            public String raceCode { get; set; }
            public String raceName { get; set; }
            public String liberCode { get; set; }
            public String liberName { get; set; }
            /// <summary>
            /// Milliseconds since the epoch from V9_DatetoTimeStamp, always a multiple of 1000.
            /// </summary>
            public ulong liberTime { get; set; }
            public String stage { get; set; }
            /// <summary>
            /// Same unit and sign rule as loftLo in LoftData_Params.
            /// </summary>
            public Int32 liberLo { get; set; }
            public Int32 liberLa { get; set; }
            public String checksum { get; set; }
        }

        public class CreateRace
        {
            public Int32 id { get; set; }
            public String method { get; set; }
            public CreateRace_Params @params { get; set; }
        }

        //回傳指定範圍的比賽紀錄
        public class GetRecords_Params
        {
            /// <summary>
            /// Parsed with Convert.ToInt16, while the checksum uses the original text.
            /// </summary>
            public Int16 raceSeq { get; set; }
            public ushort orderBegin { get; set; }
            public ushort num { get; set; }
            public String checksum { get; set; }
        }

        public class GetRecords
        {
            public Int32 id { get; set; }
            public String method { get; set; }
            public GetRecords_Params @params { get; set; }
        }

        //回傳場次內所有登錄紀錄
        public class GetAllRecords_Params
        {
            /// <summary>
            /// Parsed with Convert.ToInt16, while the checksum uses the original text.
            /// </summary>
            public Int16 raceSeq { get; set; }
            public String checksum { get; set; }
        }

        public class GetAllRecords
        {
            public Int32 id { get; set; }
            public String method { get; set; }
            public GetAllRecords_Params @params { get; set; }
        }
        #endregion
        #endregion
    }
}
