/*
 * Talks to a device over a serial port by exchanging one JSON line per message. Most public
 * builders select and open the port, put a checksum into the params and serialize a {id, method,
 * params} object with Newtonsoft.Json. They then write it through SerialPortSend and return the
 * JSON, or "0" after showing an error box. Replies come back through OnSerialPortDataCome, which
 * reads one CRLF-terminated line, acknowledges record and list lines with a result9 message, turns
 * status replies into text in the response field and then raises whenGetNew. The static
 * method_code set before each write tells the handler which request a status reply answers. The
 * static tx_id, advanced on each connect call, is both the request id and the first part of every
 * checksum input. After a line, the handler closes the port unless KeepReceiving was left true,
 * which on success follows the caller's SetKeepReceiving flag.
 */
using System;
using V9_;
using System.IO.Ports;
using System.Security.Cryptography;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.Globalization;
using System.IO;


namespace V9_
{
    public class DeviceV9
    {
        /// <summary>
        /// Tags the request in flight so that a status reply can be matched to the operation that
        /// caused it. Such a reply carries only a method name such as result9. The handler switches
        /// on this value, and Method_None means nothing is pending.
        /// </summary>
        public enum Method
        {
            Method_DeviceInit,
            Method_DevInfoGet,
            Method_ParaSet,
            Method_SysData,
            Method_SysDel,
            Method_LoftData,
            Method_LoftDel,
            Method_PigeonData,
            Method_PigeonAllDel,
            Method_BasketData,
            Method_ArriveCount,
            Method_GetRecords,
            Method_SmsData,
            Method_StartTrain,
            Method_CloseTrain,
            Method_CreateRace,
            Method_StartRace,
            Method_CloseRace,
            Method_RaceList,
            Method_RaceDel,
            Method_PigeonCount,
            Method_PigeonRecords,
            Method_PigeonDel,
            Method_MarkedRecords,
            Method_MarkedCount,
            Method_TimeSet,
            Method_None
        };


        /// <summary>
        /// One port is shared by every send and by the receive handler. SetComport gives it its
        /// name and 115200 baud, and ConnectDevice opens it.
        /// </summary>
        public SerialPort serialPort = new SerialPort();

        /// <summary>
        /// Text for display that the receive handler builds: either a status sentence or the
        /// acknowledgements it wrote back. The handler's finally block empties it right after
        /// raising whenGetNew.
        /// </summary>
        public string response = "";
		
		/// <summary>
		/// Holds the last acknowledgement JSON written back for a record line. Unlike response, it
		/// is not emptied after each event.
		/// </summary>
		public string result = "";
		
		/// <summary>
		/// Scratch object for the parsed reply. The handler sets it to null before each parse and
		/// reuses it to serialize the result9 acknowledgement.
		/// </summary>
		private Result _Result = new Result();

		/// <summary>
		/// Holds the most recent line read from the port, without its CRLF. SerialPortSend empties
		/// it, and whenGetNew is raised only while it is non-empty.
		/// </summary>
		public string buff = "";

		/// <summary>
		/// DisconnectDevice sets this, and it is cleared only when a connect call is about to open
		/// a closed port. While it is true, the handler returns without reading anything.
		/// </summary>
		public bool IsTryToClosePort = false;
		/// <summary>
		/// True while the handler is working on a line. The finally block resets it before deciding
		/// whether to disconnect.
		/// </summary>
		public bool IsReceiving = false;
		/// <summary>
		/// Decides in the handler's finally block whether the port stays open. Each read line sets
		/// it true, a successful status reply copies b_SetKeepReceiving, and error codes 1 to 8 set
		/// it false.
		/// </summary>
		public bool KeepReceiving = true;
		/// <summary>
		/// The handler only ever sets this true, when it has acknowledged a record or list line.
		/// </summary>
		public bool SendResult = false;
		/// <summary>
		/// Raised while Method_PigeonData successes still leave items in the batch, and lowered on
		/// the last one.
		/// </summary>
		public bool SendPigeon = false;

        /// <summary>
        /// This is static, so all instances share the pending request. SerialPortSend sets it
        /// before writing. The handler resets it to Method_None on error codes 1 to 8 and whenever
        /// it closes the port.
        /// </summary>
        public static Method method_code;
        private SerialDataReceivedEventHandler threadCallHandler;

		/// <summary>
		/// Static request id, also hashed at the start of each checksum. Builders read it after
		/// their connect call has advanced it, so the id in the JSON matches the one in the
		/// checksum.
		/// </summary>
		public static ushort tx_id = 0;

		/// <summary>
		/// Counts failed opens for ConnectDevice_W. It persists between calls and goes back to 0
		/// once it has reached 2.
		/// </summary>
		private ushort error_count = 0;


		/// <summary>
		/// Raised from the handler's finally block whenever buff is non-empty, including for lines
		/// that are not JSON replies. Raised from DataReceived, it runs on a secondary thread
		/// rather than the UI thread.
		/// </summary>
		public event WhenGetNew whenGetNew;

		/// <summary>
		/// Holds the caller's choice from the last SerialPortSend. True keeps the port open after a
		/// successful reply, and it also makes SetComport leave an already open port untouched.
		/// </summary>
		public bool b_SetKeepReceiving;

		/// <summary>
		/// Batch size and zero-based position for a pigeon upload. The handler advances item on
		/// each successful Method_PigeonData reply until item reaches pigeon_num - 1.
		/// </summary>
		public int pigeon_num;
		public int item;

        //------------------------------------
        public class Result
		{
			/// <summary>
			/// Minimal view of any reply line: Newtonsoft fills id, method and result and skips any
			/// other keys. The same object is reserialized as the result9 acknowledgement, such as
			/// {"id":12,"method":"result9","result":0}.
			/// </summary>
			public uint id { get; set; }
			public string method { get; set; }
			public uint result { get; set; }

		}

        /// <summary>
        /// Params body for requests that carry nothing but the checksum. Several builders and
        /// PigeonAllDel reuse it.
        /// </summary>
        public class Checksum_Params
        {
            public string checksum { get; set; }
        }
        public class Checksum
		{
			public uint id { get; set; }
			public string method { get; set; }
			public Checksum_Params @params { get; set; }

		}
        //------------------------------------
        public class DeviceInfo
        {
            /// <summary>
            /// Properties start as empty strings, so unassigned values read as empty rather than
            /// null.
            /// </summary>
            public string Sysid { get; set; } = string.Empty;
            public string LoftNo { get; set; } = string.Empty;
            public string DeviceNo { get; set; } = string.Empty;
            public string FwVersion { get; set; } = string.Empty;
        }
		//------------------------------------
		public class ParaSet_Params
		{
			/// <summary>
			/// Property names are sent as the JSON keys. loftmonitor and timezone are numbers and
			/// dst is a boolean, so V9_ParaSet converts the caller's text before filling them.
			/// </summary>
			public string uploadmode { get; set; }
			public string apn { get; set; }
			public string gprsusername { get; set; }
			public string gprspassword { get; set; }
			public string clockmode { get; set; }
			public ushort loftmonitor { get; set; }
			public short timezone { get; set; }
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
        //------------------------------------
        public class SysData_Params
        {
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
        //------------------------------------
        public class LoftData_Params
		{
			public string loftid { get; set; }
			public string loftname { get; set; }
			/// <summary>
			/// Coordinates in thousandths of an arc second from V9_DMStoInt32 or V9_DDtoInt32,
			/// negative for west or south. For example, 22.5 degrees north is 81000000.
			/// </summary>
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
        //------------------------------------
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
        //------------------------------------
        public class Time_Params
        {
            /// <summary>
            /// Milliseconds since the epoch from V9_DatetoTimeStamp, always a multiple of 1000
            /// because seconds are truncated first.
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
        //------------------------------------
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
        //------------------------------------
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
        //------------------------------------
        public class PigeonAllDel
        {
            public int id { get; set; }
            public string method { get; set; }
            public Checksum_Params @params { get; set; }
        }
        //------------------------------------
        public class PigeonRecords_Params
		{
			public ushort orderBegin { get; set; }
			public ushort num { get; set; }
			public string checksum { get; set; }
		}
		public class PigeonRecords
		{
			public int id { get; set; }
			public string method { get; set; }
			public PigeonRecords_Params @params { get; set; }
		}
        //------------------------------------
        public class PigeonCount_Params
		{
			/// <summary>
			/// Serialized under the key Enum with a capital E, since no naming attribute renames
			/// it.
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
        //------------------------------------
        public class RaceSeq_Params
		{
			public short raceSeq { get; set; }
			public string checksum { get; set; }
		}
		public class RaceSeq
		{
			public int id { get; set; }
			public string method { get; set; }
			public RaceSeq_Params @params { get; set; }

		}
        //------------------------------------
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
        //------------------------------------
        public class CloseRace_Params
		{
			public ushort raceSeq { get; set; }
			/// <summary>
			/// Whole-second millisecond stamp from V9_DatetoTimeStamp, sent alongside a separate
			/// timezone value.
			/// </summary>
			public ulong closeTime { get; set; }
			public short closeTimezone { get; set; }
			public string checksum { get; set; }
		}
		public class CloseRace
		{
			public int id { get; set; }
			public string method { get; set; }
			public CloseRace_Params @params { get; set; }
		}
        //------------------------------------
        public class RaceCode_Params
		{
			public string raceCode { get; set; }
			public string checksum { get; set; }
		}
		public class RaceCode
		{
			public int id { get; set; }
			public string method { get; set; }
			public RaceCode_Params @params { get; set; }
		}
        //------------------------------------
        public class GetRecords_Params
        {
			public short raceSeq { get; set; }
			public ushort orderBegin { get; set; }
			public ushort num { get; set; }
			public string checksum { get; set; }
		}
		public class GetRecords
        {
			public int id { get; set; }
			public string method { get; set; }
			public GetRecords_Params @params { get; set; }
		}
        //------------------------------------
        public class KeyGet_Params
        {
            public string device { get; set; }
            public string checksum { get; set; }
        }
        public class Device
        {
            public int id { get; set; }
            public string method { get; set; }
            public KeyGet_Params @params { get; set; }

        }
        //------------------------------------
        public class EndTransmit_Params
        {
            public string checksum { get; set; }
        }
        public class EndTransmit
        {
            public int id { get; set; }
            public string method { get; set; }
            public EndTransmit_Params @params { get; set; }

        }

        //------------------------------------
        public void SetComport(string PortName)
		{
			// A new name is applied only to a closed port, because SerialPort throws if PortName
			// changes while the port is open. Baud is fixed at 115200 here.
			if (!serialPort.IsOpen)
			{
				serialPort.PortName = PortName;
				serialPort.BaudRate = 115200;
      
			}
			else
			{
				// Clearing IsReceiving first means the value handed to DisconnectDevice is false,
				// so its wait loop does not run.
				IsReceiving = false;
				// When keep-receiving was requested, the open port is left as it is, and the
				// recheck below then skips the rename.
				if (b_SetKeepReceiving == false)
					DisconnectDevice(IsReceiving);
				if (!serialPort.IsOpen)
					serialPort.PortName = PortName;
			}
		}
		/// <summary>
		/// Copies the names reported by SerialPort.GetPortNames into a list in the same order. The
		/// list is empty when no ports exist.
		/// </summary>
		public List<String> GetSerialPortNames()
		{
			List<String> comportName = new List<string>();
			string[] ports = SerialPort.GetPortNames();
			foreach (string port in ports)
			{
				comportName.Add(port);
			}
			return comportName;
		}
		/// <summary>
		/// Advances tx_id on every call, even when the port is already open, so each builder gets a
		/// fresh id. It returns false only when Open throws, after showing the message.
		/// </summary>
		public bool ConnectDevice()
		{
			serialPort.DataReceived -= OnSerialPortDataCome;     //移除，防止重复注册
			serialPort.DataReceived += OnSerialPortDataCome;
            IdCount();
            if (!serialPort.IsOpen)
			{
				// ReadBufferSize can be changed only while the port is closed, so it is set just
				// before Open.
				serialPort.ReadBufferSize = 1000;
				// Clearing this lets the handler read lines again after an earlier
				// DisconnectDevice.
				IsTryToClosePort = false;
				try
				{
					serialPort.Open();
					// Hands the opened port and the same handler to SerialPoll, in addition to the
					// DataReceived subscription above.
					SerialPoll.Start(serialPort, OnSerialPortDataCome);
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message);
					return false;
				}
			}
			return true;
		}

        /// <summary>
        /// Does the same steps as ConnectDevice, but returns nothing and retries once on a failed
        /// Open. error_count is a field, so three calls that each fail see 0, 1 and 2. The first
        /// two each retry once through ConnectDevice, which advances tx_id again, and the third
        /// resets the count to 0 and returns.
        /// </summary>
        public void ConnectDevice_W()
        {
            serialPort.DataReceived -= OnSerialPortDataCome;     //移除，防止重复注册
            serialPort.DataReceived += OnSerialPortDataCome;
            IdCount();
            if (!serialPort.IsOpen)
            {
                serialPort.ReadBufferSize = 1000;
                IsTryToClosePort = false;
                try
                {
                    serialPort.Open();
                    SerialPoll.Start(serialPort, OnSerialPortDataCome);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    if (error_count >= 2)
                    {
                        error_count = 0;
                        return;
                    }
                    error_count++;
	                ConnectDevice();
                }
            }
        }
        /// <summary>
        /// Sets IsTryToClosePort before Close so that a handler firing meanwhile returns without
        /// reading. Both callers in this class pass IsReceiving just after setting it false, so
        /// Close follows at once.
        /// </summary>
        public void DisconnectDevice(bool bIsReceiving)
		{
			if (serialPort.IsOpen)
			{
				IsTryToClosePort = true;
				while (bIsReceiving)
				{
					Application.DoEvents();
				}
				serialPort.Close();
			}
		}

		
		/// <summary>
		/// Handles one reply line per event. It reads up to CRLF and parses only lines shaped like
		/// {"id...}. Record and list lines are acknowledged, and status lines are mapped to
		/// response text through method_code and the result code. The finally block then decides on
		/// disconnecting, raises whenGetNew and empties response.
		/// </summary>
		private void OnSerialPortDataCome(object sender, SerialDataReceivedEventArgs e)  
		{
			// Once a disconnect has begun, incoming data is left unread so the port can close.
			if (IsTryToClosePort)
				return;

			IsReceiving = true; 
    
			try
			{
								
				if (threadCallHandler == null)
					threadCallHandler = new SerialDataReceivedEventHandler(OnSerialPortDataCome);

				// ReadTo waits for CRLF and returns the text before it, dropping the terminator.
				// Any bytes after it stay buffered for the next event.
				buff = serialPort.ReadTo("\r\n");
				
				// Assumes the exchange goes on. Only a successful status reply, or an error code
				// from 1 to 8, below can turn this off.
				KeepReceiving = true;
				_Result = null;
				
				// Only lines starting exactly with {"id are deserialized. Any other line still
				// reaches whenGetNew through buff and leaves the port open.
				if (buff.Length >= 4 && buff[0] == '{' && buff[1] == '"' && buff[2] == 'i' && buff[3] == 'd')
				{
					_Result = Newtonsoft.Json.JsonConvert.DeserializeObject<Result>(buff);

					if (_Result != null)
					{
                        // Records and lists arrive as many lines. Each one is answered with
                        // result9, the same id and result 0, and KeepReceiving stays true so the
                        // next line can still be read.
                        if (_Result.method == "PigeonRecords9" || _Result.method == "MarkedRecords9" || _Result.method == "TrainRecords9" || _Result.method == "RaceRecords9" || _Result.method == "RaceList9")
						{
							//发送result
							SendResult = true;
							_Result.id = _Result.id;
                            _Result.method = "result9";
                            _Result.result = 0;
							string f_RPY = Newtonsoft.Json.JsonConvert.SerializeObject(_Result);
							result = f_RPY;
							// Acknowledgements are appended, so response lists every
							// acknowledgement written during this event until the finally block
							// empties it.
							response += f_RPY + "\r\n";
							serialPort.WriteLine(f_RPY);

							KeepReceiving = true;
						}
                        else if (_Result.method == "result9" || _Result.method == "PigeonCount9" || _Result.method == "ArriveCount9" || _Result.method == "MarkedCount9" || _Result.method == "PigeonDel9" || _Result.method == "StartRace9" || _Result.method == "DevInfoGet9")
						{
                            if (_Result.result == 0)
							{
								// On success, the caller's SetKeepReceiving choice decides whether
								// the port stays open.
								KeepReceiving = b_SetKeepReceiving;

								switch (method_code)
								{
									case Method.Method_DeviceInit:
										response = "DeviceInit OK!\r\n";
										break;
									
									case Method.Method_DevInfoGet:
										response = "DevInfoGet9 OK!\r\n";
										break;
									
									case Method.Method_ParaSet:
										response = "ParaSet OK!\r\n";
										break;
									
									case Method.Method_TimeSet:
										response = "TimeSet OK ! \r\n";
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
									
									// Pigeons go up one message per reply. With pigeon_num 3 and
									// item starting at 0, the first two successes raise SendPigeon
									// and move item to 1 and then 2 with the port kept open. The
									// third finds 2 < 2 false and ends the batch, which closes the
									// port. No response text is set in this case.
									case Method.Method_PigeonData:
										if (item < (pigeon_num - 1))
										{
											SendPigeon = true;
											KeepReceiving = true;
											item++;
										}
										else
										{
											SendPigeon = false;
											KeepReceiving = false;
										}
										break;
									
									case Method.Method_PigeonAllDel:
										response = "PigeonAllDel OK ! \r\n";
										break;
									
									case Method.Method_BasketData:
										response = "BasketData OK ! \r\n";
										break;
									
									case Method.Method_ArriveCount:
										response = "ArriveCount OK ! \r\n";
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
									
									case Method.Method_PigeonRecords:
										response = "PigeonRecords OK ! \r\n";
										break;
									
									case Method.Method_PigeonDel:
										response = "PigeonDel OK ! \r\n";
										break;
									
									case Method.Method_PigeonCount:
										response = "PigeonCount OK ! \r\n";
										break;
									
									case Method.Method_MarkedRecords:
										response = "MarkedRecords OK ! \r\n";
										break;
									
									case Method.Method_MarkedCount:
										response = "MarkedCount OK ! \r\n";
										break;
									
									case Method.Method_GetRecords:
										response = "GetRecords OK ! \r\n";
										break;

									default:
										response = "OK !\r\n";
										break;
								}
							}
							else
							{
								// Codes 1 to 8 stop the exchange and clear method_code. A larger
								// code leaves KeepReceiving true and, with no matching case,
								// response stays empty.
								if (_Result.result <= 8)
								{
									KeepReceiving = false;
									method_code = Method.Method_None;
								}

								switch (_Result.result)
								{
									case 1:
										response = "Device is busy.\r\n";
										break;

									case 2:
										response = "Format is wrong.\r\n";
										break;

									case 3:
										response = "Method is wrong.\r\n";
										break;

									case 4:
										response = "MD5 is wrong.\r\n";
										break;

									case 5:
										response = "Error\r\n";
										break;

									case 6:
										response = "Time out.\r\n";
										break;

									case 7:
										response = "Para error.\r\n";
										break;

									case 8:
										response = "Race Running.\r\n";
										break;
								}
							}
						}
					}
				}
			}
			catch (Exception)
			{
				// A malformed line or a port closed during the read ends this event quietly.
			}

			finally
			{
				// Cleared before the check below, so DisconnectDevice receives false.
				IsReceiving = false;
				// If ReadTo threw, KeepReceiving and buff still hold the previous event's values
				// here, and those values decide this step.
				if (KeepReceiving == false)
				{
					DisconnectDevice(IsReceiving);
					method_code = Method.Method_None;
				}
                // Subscribers must copy response during this call, because the next line empties
                // it.
                if (buff != "" && whenGetNew != null)
					whenGetNew();
				response = "";
			}
		}

		/// <summary>
		/// Stores the keep-open choice and, only if the port is open, discards stale input and
		/// pending output. It then empties buff and records method before writing, so the reply is
		/// matched to this request. It returns false without sending when the port is closed.
		/// </summary>
		public bool SerialPortSend(string strMessage, Method method, bool SetKeepReceiving)
		{
			b_SetKeepReceiving = SetKeepReceiving;
			
			if (serialPort.IsOpen == true)
			{
				serialPort.DiscardInBuffer();
				serialPort.DiscardOutBuffer();
				buff = "";
				method_code = method;
				// WriteLine appends the port's NewLine, "\n" by default, as the end of the
				// message.
				serialPort.WriteLine(strMessage);
				return true;
			}
			else
			{
				return false;
			}
		}
		//-------------------------------------
		public string V9_Init(string strPortName, bool bSetKeepReceiving)
		{
			// Follows the builder pattern used below: choose and open the port, which advances
			// tx_id, then hash tx_id plus the method name, wrap the result and send it. For tx_id
			// 5 the hashed text is "5DeviceInit9". The JSON is returned even when SerialPortSend
			// found the port closed, and any exception shows a box and returns "0".
			try
			{
				SetComport(strPortName);
				ConnectDevice();
				Checksum_Params Checksum_Params = new Checksum_Params();
				Checksum_Params.checksum = Get32MD5One(tx_id.ToString() + "DeviceInit9");
				V9_.DeviceV9.Checksum Checksum = new V9_.DeviceV9.Checksum();
				Checksum.id = tx_id;
				Checksum.method = "DeviceInit9";
				Checksum.@params = Checksum_Params;

				string Checksum_serialize = Newtonsoft.Json.JsonConvert.SerializeObject(Checksum);

				SerialPortSend(Checksum_serialize, Method.Method_DeviceInit, bSetKeepReceiving);
				return Checksum_serialize;

			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return "0";
			}
		}
        /// <summary>
        /// Sends only when ConnectDevice succeeds and returns "0" otherwise. A DevInfoGet9 reply
        /// goes through the handler's status branch.
        /// </summary>
        public string V9_DevInfoGet(string strPortName, bool bSetKeepReceiving)
        {
            try
            {
				SetComport(strPortName);
				if (ConnectDevice())
                {
                    Checksum_Params Checksum_Params = new Checksum_Params();
                    Checksum_Params.checksum = Get32MD5One(tx_id.ToString() + "DevInfoGet9");
                    V9_.DeviceV9.Checksum Checksum = new V9_.DeviceV9.Checksum();
                    Checksum.id = tx_id;
                    Checksum.method = "DevInfoGet9";
                    Checksum.@params = Checksum_Params;

                    string Checksum_serialize = Newtonsoft.Json.JsonConvert.SerializeObject(Checksum);

                    SerialPortSend(Checksum_serialize, Method.Method_DevInfoGet, bSetKeepReceiving);
                    return Checksum_serialize;
                }
                else
                    return "0";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }
        /// <summary>
        /// Text is converted first. Convert.ToUInt16 and ToInt16 throw on non-numbers or
        /// out-of-range values such as loftmonitor "70000", and Convert.ToBoolean takes only true
        /// or false in any letter case, so bad input ends in the catch with "0". A null string
        /// converts to 0 or false. Only uploadmode and loftmonitor, as passed, are hashed after
        /// tx_id and ParaSet9.
        /// </summary>
        public string V9_ParaSet(string strPortName, bool bSetKeepReceiving, string strUploadMode, string strApn, string strGprsusername, string strGprspassword, string strClockmode, string strLoftMonitor, string strTimezone, string strLanguage, string strUrl, string strDst)
		{
			try
			{
				SetComport(strPortName);
				ConnectDevice();
				ParaSet_Params ParaSet_Params = new ParaSet_Params();
                ParaSet_Params.uploadmode = strUploadMode;
                ParaSet_Params.apn = strApn;
                ParaSet_Params.gprsusername = strGprsusername;
                ParaSet_Params.gprspassword = strGprspassword;
                ParaSet_Params.clockmode = strClockmode;
                ParaSet_Params.loftmonitor = Convert.ToUInt16(strLoftMonitor);
                ParaSet_Params.timezone = Convert.ToInt16(strTimezone);
                ParaSet_Params.language = strLanguage;
                ParaSet_Params.url = strUrl;
                ParaSet_Params.dst = Convert.ToBoolean(strDst);
                ParaSet_Params.checksum = Get32MD5One(tx_id.ToString() +"ParaSet9" + strUploadMode + strLoftMonitor);
                V9_.DeviceV9.ParaSet ParaSet = new V9_.DeviceV9.ParaSet();
				ParaSet.id = tx_id;
				ParaSet.method = "ParaSet9";
				ParaSet.@params = ParaSet_Params;

				string Message_serialize = Newtonsoft.Json.JsonConvert.SerializeObject(ParaSet);

				SerialPortSend(Message_serialize, Method.Method_ParaSet, bSetKeepReceiving);

				return Message_serialize;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return "0";
			}
		}
		/// <summary>
		/// The checksum joins tx_id, SysData9, sysid and the association code with no separators.
		/// For example, tx_id 7 gives "7SysData9" followed by both values.
		/// </summary>
		public string V9_SysidSet(string strPortName, bool bSetKeepReceiving, string strSysid, string strAssocid)
		{
			try
			{
				SetComport(strPortName);
				ConnectDevice();

				SysData_Params SysData_Params = new SysData_Params();
                SysData_Params.sysid = strSysid;
				SysData_Params.assoc_code = strAssocid;
                SysData_Params.checksum = Get32MD5One(tx_id.ToString() + "SysData9" + strSysid + strAssocid);
                SysData SysData = new SysData();
                SysData.id = tx_id;
				SysData.method = "SysData9";
				SysData.@params = SysData_Params;

				string Message_serialize = JsonConvert.SerializeObject(SysData);

			SerialPortSend(Message_serialize, Method.Method_SysData, bSetKeepReceiving);

				return Message_serialize;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return "0";
			}
		}
		/// <summary>
		/// Checksum-only request. A success status reply shows "SysDel OK!".
		/// </summary>
		public string V9_SysidDelete(string strPortName, bool bSetKeepReceiving)
		{
			try
			{
				SetComport(strPortName);
				ConnectDevice();

                Checksum_Params Checksum_Params = new Checksum_Params();
                Checksum_Params.checksum = Get32MD5One(tx_id.ToString() + "SysDel9");
                V9_.DeviceV9.Checksum Checksum = new V9_.DeviceV9.Checksum();
                Checksum.id = tx_id;
                Checksum.method = "SysDel9";
                Checksum.@params = Checksum_Params;

                string Checksum_serialize = Newtonsoft.Json.JsonConvert.SerializeObject(Checksum);

                SerialPortSend(Checksum_serialize, Method.Method_SysDel, bSetKeepReceiving);

				return Checksum_serialize;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return "0";
			}
		}
		/// <summary>
		/// Coordinates are handled as a pair. "0" and "0" send 0 and 0. If both contain an
		/// apostrophe, both go through V9_DMStoInt32, otherwise both go through V9_DDtoInt32. So
		/// "E120'30:15.5" with "N22.5" sends both through the decimal path, which cannot read the
		/// first value and yields 0 for it after a message box.
		/// </summary>
		public string V9_LoftidSet(string strPortName, bool bSetKeepReceiving, string strLoftid, string strLoftName, string strLoftLo, string strLoftLa, string strLoftSms)
		{
			try
			{
				SetComport(strPortName);
				ConnectDevice();
				int d1, d2;
				if (strLoftLo == "0" && strLoftLa == "0")
				{
					d1 = 0;
					d2 = 0;
				}
				else
				{
					if (strLoftLo.IndexOf('\'') != -1 && strLoftLa.IndexOf('\'') != -1)
					{
						d1 = Convert.ToInt32(V9_DMStoInt32(strLoftLo));
						d2 = Convert.ToInt32(V9_DMStoInt32(strLoftLa));
					}
					else
					{
						d1 = Convert.ToInt32(V9_DDtoInt32(strLoftLo));
						d2 = Convert.ToInt32(V9_DDtoInt32(strLoftLa));
					}

				}
				LoftData_Params LoftData_Params = new LoftData_Params();
                LoftData_Params.loftid = strLoftid;
                LoftData_Params.loftname = strLoftName;
				LoftData_Params.loftlo = d1;
				LoftData_Params.loftla = d2;
				LoftData_Params.smsnum = strLoftSms;
                // Only the loft id and name are hashed. The coordinates and the SMS number are
                // sent without being part of the checksum.
                LoftData_Params.checksum = Get32MD5One(tx_id.ToString() + "LoftData9" + strLoftid + strLoftName);
                V9_.DeviceV9.LoftData LoftData = new V9_.DeviceV9.LoftData();
				LoftData.id = tx_id;
				LoftData.method = "LoftData9";
				LoftData.@params = LoftData_Params;

				string Message_serialize = JsonConvert.SerializeObject(LoftData);

				SerialPortSend(Message_serialize, Method.Method_LoftData, bSetKeepReceiving);

				return Message_serialize;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return "0";
			}
		}
		/// <summary>
		/// The checksum covers tx_id, LoftDel9 and the loft id exactly as passed.
		/// </summary>
		public string V9_LoftidDelete(string strPortName, bool bSetKeepReceiving, string strLoftid)
		{
			try
			{
				SetComport(strPortName);
				ConnectDevice();

				LoftDel_Params LoftDel_Params = new LoftDel_Params();
				LoftDel_Params.loftid = strLoftid;
                LoftDel_Params.checksum = Get32MD5One(tx_id.ToString() + "LoftDel9" + strLoftid);
                V9_.DeviceV9.LoftDel LoftDel = new V9_.DeviceV9.LoftDel();
                LoftDel.id = tx_id;
                LoftDel.method = "LoftDel9";
                LoftDel.@params = LoftDel_Params;

                string Message_serialize = JsonConvert.SerializeObject(LoftDel);

				SerialPortSend(Message_serialize, Method.Method_LoftDel, bSetKeepReceiving);

				return Message_serialize;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return "0";
			}
		}
        /// <summary>
        /// DateTime.Parse reads the text using the current culture, and V9_DatetoTimeStamp turns it
        /// into whole-second milliseconds. The checksum hashes that number's decimal text. The JSON
        /// method is SetTime9, while success maps to "TimeSet OK !" through Method_TimeSet.
        /// </summary>
        public string V9_TimeSet(string strPortName, bool bSetKeepReceiving, string strDevTime)
        {
            try
            {
                SetComport(strPortName);
                ConnectDevice();
                DateTime st = DateTime.Parse(strDevTime);
                ulong u_devTime = V9_DatetoTimeStamp(st);
                Time_Params Time_Params = new Time_Params();
                Time_Params.devTime = u_devTime;
                Time_Params.checksum = Get32MD5One(tx_id.ToString() + "SetTime9" + u_devTime.ToString());
                V9_.DeviceV9.Time Time = new V9_.DeviceV9.Time();
                Time.id = tx_id;
                Time.method = "SetTime9";
                Time.@params = Time_Params;

                string Message_serialize = JsonConvert.SerializeObject(Time);

                SerialPortSend(Message_serialize, Method.Method_TimeSet, bSetKeepReceiving);

                return Message_serialize;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }

        /// <summary>
        /// Sends the caller's prepared JSON line unchanged; no id or checksum is added here, though
        /// ConnectDevice still advances tx_id. Each success reply drives the pigeon_num/item
        /// stepping in the handler.
        /// </summary>
        public string V9_PigeonSet(string strPortName, bool bSetKeepReceiving, string strPigeon)
		{
			try
			{
				SetComport(strPortName);
				ConnectDevice();

				SerialPortSend(strPigeon, Method.Method_PigeonData, bSetKeepReceiving);
				return strPigeon;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return "0";
			}
		}
		/// <summary>
		/// order is parsed to a ushort for the JSON, but the checksum hashes strOrder as given. So
		/// "07" sends order 7 and hashes "07".
		/// </summary>
		public string V9_PigeonDelete(string strPortName, bool bSetKeepReceiving, string strOrder)
		{
			try
			{
				SetComport(strPortName);
				ConnectDevice();

				PigeonDel_Params PigeonDel_Params = new PigeonDel_Params();
				PigeonDel_Params.order = Convert.ToUInt16(strOrder);
                PigeonDel_Params.checksum = Get32MD5One(tx_id.ToString() + "PigeonDel9" + strOrder);
                V9_.DeviceV9.PigeonDel PigeonDel = new V9_.DeviceV9.PigeonDel();
				PigeonDel.id = tx_id;
				PigeonDel.method = "PigeonDel9";
				PigeonDel.@params = PigeonDel_Params;

				string Message_serialize = JsonConvert.SerializeObject(PigeonDel);

				SerialPortSend(Message_serialize, Method.Method_PigeonDel, bSetKeepReceiving);

				return Message_serialize;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return "0";
			}
		}
        /// <summary>
        /// Like V9_DevInfoGet, it sends only after a successful ConnectDevice and returns "0"
        /// otherwise.
        /// </summary>
        public string V9_PigeonAllDelete(string strPortName, bool bSetKeepReceiving)
        {
            try
            {
                SetComport(strPortName);
                if (ConnectDevice())
                {
                    Checksum_Params Checksum_Params = new Checksum_Params();
                    Checksum_Params.checksum = Get32MD5One(tx_id.ToString() + "PigeonAllDel9");
                    V9_.DeviceV9.PigeonAllDel PigeonAllDel = new V9_.DeviceV9.PigeonAllDel();
                    PigeonAllDel.id = tx_id;
                    PigeonAllDel.method = "PigeonAllDel9";
                    PigeonAllDel.@params = Checksum_Params;

                    string Checksum_serialize = Newtonsoft.Json.JsonConvert.SerializeObject(PigeonAllDel);

                    SerialPortSend(Checksum_serialize, Method.Method_PigeonAllDel, bSetKeepReceiving);

                    return Checksum_serialize;
                }
                else
                    return "0";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }
        /// <summary>
        /// Checksum-only request. A success status reply shows "StartTrain OK !".
        /// </summary>
        public string V9_StartTrain(string strPortName, bool bSetKeepReceiving)
		{
			try
			{
				SetComport(strPortName);
				ConnectDevice();

                Checksum_Params Checksum_Params = new Checksum_Params();
                Checksum_Params.checksum = Get32MD5One(tx_id.ToString() + "StartTrain9");
                V9_.DeviceV9.Checksum Checksum = new V9_.DeviceV9.Checksum();
                Checksum.id = tx_id;
                Checksum.method = "StartTrain9";
                Checksum.@params = Checksum_Params;

                string Checksum_serialize = Newtonsoft.Json.JsonConvert.SerializeObject(Checksum);

                SerialPortSend(Checksum_serialize, Method.Method_StartTrain, bSetKeepReceiving);

				return Checksum_serialize;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return "0";
			}
		}
		/// <summary>
		/// Checksum-only request. A success status reply shows "CloseTrain OK !".
		/// </summary>
		public string V9_CloseTrain(string strPortName, bool bSetKeepReceiving)
		{
			try
			{
				SetComport(strPortName);
				ConnectDevice();

                Checksum_Params Checksum_Params = new Checksum_Params();
                Checksum_Params.checksum = Get32MD5One(tx_id.ToString() + "CloseTrain9");
                V9_.DeviceV9.Checksum Checksum = new V9_.DeviceV9.Checksum();
                Checksum.id = tx_id;
                Checksum.method = "CloseTrain9";
                Checksum.@params = Checksum_Params;

                string Checksum_serialize = Newtonsoft.Json.JsonConvert.SerializeObject(Checksum);

                SerialPortSend(Checksum_serialize, Method.Method_CloseTrain, bSetKeepReceiving);

				return Checksum_serialize;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return "0";
			}
		}
		/// <summary>
		/// Asks for num records starting at orderBegin. PigeonRecords9 reply lines are each
		/// acknowledged while the port stays open. Both numbers are hashed as the caller's text.
		/// </summary>
		public string V9_GetPigeonRecords(string strPortName, bool bSetKeepReceiving, string strOrderBegin, string strNum)
		{
			try
			{
				SetComport(strPortName);
				ConnectDevice();

				PigeonRecords_Params GetPigeonRecords_Params = new PigeonRecords_Params();
				GetPigeonRecords_Params.orderBegin = Convert.ToUInt16(strOrderBegin);
				GetPigeonRecords_Params.num = Convert.ToUInt16(strNum);
                GetPigeonRecords_Params.checksum = Get32MD5One(tx_id.ToString() + "PigeonRecords9" + strOrderBegin + strNum);
                V9_.DeviceV9.PigeonRecords GetPigeonRecords = new V9_.DeviceV9.PigeonRecords();
                GetPigeonRecords.id = tx_id;
                GetPigeonRecords.method = "PigeonRecords9";
                GetPigeonRecords.@params = GetPigeonRecords_Params;

				string Message_serialize = JsonConvert.SerializeObject(GetPigeonRecords);

				SerialPortSend(Message_serialize, Method.Method_PigeonRecords, bSetKeepReceiving);

				return Message_serialize;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return "0";
			}
		}
		/// <summary>
		/// The selector text goes out under the key Enum and is hashed verbatim after PigeonCount9.
		/// </summary>
		public string V9_PigeonCount(string strPortName, bool bSetKeepReceiving, string strPigeonCount)
		{

			try
			{
				SetComport(strPortName);
				ConnectDevice();

				PigeonCount_Params GetPigeonCount_Params = new PigeonCount_Params();
				GetPigeonCount_Params.Enum = strPigeonCount;
                GetPigeonCount_Params.checksum = Get32MD5One(tx_id.ToString() + "PigeonCount9" + strPigeonCount);
                V9_.DeviceV9.PigeonCount GetPigeonCount = new V9_.DeviceV9.PigeonCount();
                GetPigeonCount.id = tx_id;
                GetPigeonCount.method = "PigeonCount9";
                GetPigeonCount.@params = GetPigeonCount_Params;

				string Message_serialize = JsonConvert.SerializeObject(GetPigeonCount);

				SerialPortSend(Message_serialize, Method.Method_PigeonCount, bSetKeepReceiving);
				return Message_serialize;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return "0";
			}
		}
		/// <summary>
		/// raceSeq is parsed to a short, -32768 to 32767, for the JSON, and hashed as passed.
		/// Overflow or non-numeric text ends in the catch with "0".
		/// </summary>
		public string V9_GetMarkedRecords(string strPortName, bool bSetKeepReceiving, string strRaceSeq)
		{
			try
			{
				SetComport(strPortName);
				ConnectDevice();

                RaceSeq_Params RaceSeq_Params = new RaceSeq_Params();
                RaceSeq_Params.raceSeq = Convert.ToInt16(strRaceSeq);
                RaceSeq_Params.checksum = Get32MD5One(tx_id.ToString() + "MarkRecords9" + strRaceSeq);
                V9_.DeviceV9.RaceSeq RaceSeq = new V9_.DeviceV9.RaceSeq();
                RaceSeq.id = tx_id;
                RaceSeq.method = "MarkRecords9";
                RaceSeq.@params = RaceSeq_Params;

				string Message_serialize = JsonConvert.SerializeObject(RaceSeq);

				SerialPortSend(Message_serialize, Method.Method_MarkedRecords, bSetKeepReceiving);

				return Message_serialize;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return "0";
			}
		}
		/// <summary>
		/// Release coordinates follow the same pair rule as in V9_LoftidSet. liberTime parses with
		/// the current culture's decimal separator, and preNom accepts only true or false. Only the
		/// race code and release code are hashed after tx_id and CreateRace9.
		/// </summary>
		public string V9_CreateRace(string strPortName, bool bSetKeepReceiving, string strRaceId, string strRaceName, string strLiberCode, string strLiberName, string strLiberLo, string strLiberLa, string strRaceTime, string strStage, string strPreNom)
		{
			try
			{
				SetComport(strPortName);
				ConnectDevice();
				int d1, d2;
				if (strLiberLo == "0" && strLiberLa == "0")
				{
					d1 = 0;
					d2 = 0;
				}
				else
				{
					if (strLiberLo.IndexOf('\'') != -1 && strLiberLa.IndexOf('\'') != -1)
					{
						d1 = Convert.ToInt32(V9_DMStoInt32(strLiberLo));
						d2 = Convert.ToInt32(V9_DMStoInt32(strLiberLa));
					}
					else
					{
						d1 = Convert.ToInt32(V9_DDtoInt32(strLiberLo));
						d2 = Convert.ToInt32(V9_DDtoInt32(strLiberLa));
					}

				}
				CreateRace_Params CreateRace_Params = new CreateRace_Params();
				CreateRace_Params.raceCode = strRaceId;
				CreateRace_Params.raceName = strRaceName;
				CreateRace_Params.liberCode = strLiberCode;
				CreateRace_Params.liberName = strLiberName;
				CreateRace_Params.liberTime = Convert.ToDouble(strRaceTime);
				CreateRace_Params.stage = strStage;
				CreateRace_Params.liberLo = d1;
				CreateRace_Params.liberLa = d2;
				CreateRace_Params.preNom = Convert.ToBoolean(strPreNom);
                CreateRace_Params.checksum = Get32MD5One(tx_id.ToString() + "CreateRace9" + strRaceId + strLiberCode);
                V9_.DeviceV9.CreateRace CreateRace = new V9_.DeviceV9.CreateRace();
				CreateRace.id = tx_id;
				CreateRace.method = "CreateRace9";
				CreateRace.@params = CreateRace_Params;

				string Message_serialize = JsonConvert.SerializeObject(CreateRace);

				SerialPortSend(Message_serialize, Method.Method_CreateRace, bSetKeepReceiving);

				return Message_serialize;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return "0";
			}
		}
		/// <summary>
		/// A StartRace9 reply is handled in the status branch, and success shows "StartRace OK !".
		/// </summary>
		public string V9_StartRace(string strPortName, bool bSetKeepReceiving, string strRaceSeq)
		{
			try
			{
				SetComport(strPortName);
				ConnectDevice();

				RaceSeq_Params StartRace_Params = new RaceSeq_Params();
				StartRace_Params.raceSeq = Convert.ToInt16(strRaceSeq);
                StartRace_Params.checksum = Get32MD5One(tx_id.ToString() + "StartRace9" + strRaceSeq);
                V9_.DeviceV9.RaceSeq StartRace = new V9_.DeviceV9.RaceSeq();
                StartRace.id = tx_id;
                StartRace.method = "StartRace9";
                StartRace.@params = StartRace_Params;

				string Message_serialize = JsonConvert.SerializeObject(StartRace);

				SerialPortSend(Message_serialize, Method.Method_StartRace, bSetKeepReceiving);
				return Message_serialize;

			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return "0";
			}

		}
		/// <summary>
		/// closeTime is a whole-second millisecond stamp built from the parsed text, and
		/// closeTimezone is sent as its own short. Only tx_id, CloseRace9 and the race sequence
		/// text are hashed.
		/// </summary>
		public string V9_CloseRace(string strPortName, bool bSetKeepReceiving, string strRaceSeq, string strCloseTime, string strCloseTimezone)
		{
			try
			{
				SetComport(strPortName);
				ConnectDevice();
				DateTime st = DateTime.Parse(strCloseTime);
				ulong u_closeTime = V9_DatetoTimeStamp(st);

				CloseRace_Params CloseRace_Params = new CloseRace_Params();
				CloseRace_Params.raceSeq = Convert.ToUInt16(strRaceSeq);
				CloseRace_Params.closeTime = u_closeTime;
                CloseRace_Params.closeTimezone = Convert.ToInt16(strCloseTimezone);
                CloseRace_Params.checksum = Get32MD5One(tx_id.ToString() + "CloseRace9" + strRaceSeq);
                V9_.DeviceV9.CloseRace CloseRace = new V9_.DeviceV9.CloseRace();
				CloseRace.id = tx_id;
				CloseRace.method = "CloseRace9";
				CloseRace.@params = CloseRace_Params;

				string Message_serialize = JsonConvert.SerializeObject(CloseRace);

				SerialPortSend(Message_serialize, Method.Method_CloseRace, bSetKeepReceiving);

				return Message_serialize;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return "0";
			}
		}
		/// <summary>
		/// RaceList9 reply lines are acknowledged one by one, so the port stays open while the list
		/// arrives.
		/// </summary>
		public string V9_RaceList(string strPortName, bool bSetKeepReceiving)
		{
			try
			{
				SetComport(strPortName);
				ConnectDevice();

                Checksum_Params Checksum_Params = new Checksum_Params();
                Checksum_Params.checksum = Get32MD5One(tx_id.ToString() + "RaceList9");
                V9_.DeviceV9.Checksum Checksum = new V9_.DeviceV9.Checksum();
                Checksum.id = tx_id;
                Checksum.method = "RaceList9";
                Checksum.@params = Checksum_Params;

                string Checksum_serialize = Newtonsoft.Json.JsonConvert.SerializeObject(Checksum);

                SerialPortSend(Checksum_serialize, Method.Method_RaceList, bSetKeepReceiving);
				return Checksum_serialize;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return "0";
			}

		}

		/// <summary>
		/// Looks a race up by its code. The request is tagged Method_RaceList, so a success status
		/// reply shows "RaceList OK !".
		/// </summary>
		public string V9_RaceGet(string strPortName, bool bSetKeepReceiving,string StrRaceCode)
		{
			try
			{
				SetComport(strPortName);
				ConnectDevice();

				RaceCode_Params RaceCode_Params = new RaceCode_Params();
                RaceCode_Params.raceCode = StrRaceCode;
                RaceCode_Params.checksum = Get32MD5One(tx_id.ToString() + "RaceGet9" + StrRaceCode);
                V9_.DeviceV9.RaceCode RaceCode = new V9_.DeviceV9.RaceCode();
                RaceCode.id = tx_id;
                RaceCode.method = "RaceGet9";
                RaceCode.@params = RaceCode_Params;

                string Checksum_serialize = Newtonsoft.Json.JsonConvert.SerializeObject(RaceCode);

                SerialPortSend(Checksum_serialize, Method.Method_RaceList, bSetKeepReceiving);
                return Checksum_serialize;
            }
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return "0";
			}

		}
		/// <summary>
		/// raceSeq is parsed to a short for the JSON and hashed as passed after RaceDel9.
		/// </summary>
		public string V9_RaceDel(string strPortName, bool bSetKeepReceiving, string strRaceSeq)
		{

			try
			{
				SetComport(strPortName);
				ConnectDevice();

                RaceSeq_Params RaceSeq_Params = new RaceSeq_Params();
                RaceSeq_Params.raceSeq = Convert.ToInt16(strRaceSeq);
                RaceSeq_Params.checksum = Get32MD5One(tx_id.ToString() + "RaceDel9" + strRaceSeq);
                V9_.DeviceV9.RaceSeq RaceSeq = new V9_.DeviceV9.RaceSeq();
                RaceSeq.id = tx_id;
                RaceSeq.method = "RaceDel9";
                RaceSeq.@params = RaceSeq_Params;

				string Message_serialize = JsonConvert.SerializeObject(RaceSeq);

				SerialPortSend(Message_serialize, Method.Method_RaceDel, bSetKeepReceiving);

				return Message_serialize;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return "0";
			}
		}
		/// <summary>
		/// A MarkedCount9 reply is handled as a status reply. The full reply line stays in buff for
		/// the whenGetNew subscriber.
		/// </summary>
		public string V9_MarkedCount(string strPortName, bool bSetKeepReceiving, string strRaceSeq)
		{
			try
			{
				SetComport(strPortName);
				ConnectDevice();
				RaceSeq_Params RaceSeq_Params = new RaceSeq_Params();
				RaceSeq_Params.raceSeq = Convert.ToInt16(strRaceSeq);
                RaceSeq_Params.checksum = Get32MD5One(tx_id.ToString() + "MarkedCount9" + strRaceSeq);
                V9_.DeviceV9.RaceSeq RaceSeq = new V9_.DeviceV9.RaceSeq();
                RaceSeq.id = tx_id;
                RaceSeq.method = "MarkedCount9";
                RaceSeq.@params = RaceSeq_Params;

				string Message_serialize = JsonConvert.SerializeObject(RaceSeq);

				SerialPortSend(Message_serialize, Method.Method_MarkedCount, bSetKeepReceiving);

				return Message_serialize;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return "0";
			}
		}
		/// <summary>
		/// Same shape as V9_GetRecords but sent as MarkedRecords9. The checksum joins the sequence,
		/// start and count text with no separators: tx_id 9 with "3", "0" and "50" hashes
		/// "9MarkedRecords93050".
		/// </summary>
		public string V9_MarkedRecords(string strPortName, bool bSetKeepReceiving, string StrMarkedSeq, string strOrderBegin, string strNum)
		{

			try
			{
				SetComport(strPortName);
				ConnectDevice();

				GetRecords_Params MarkedRecords_Params = new GetRecords_Params
				{
					raceSeq = Convert.ToInt16(StrMarkedSeq),
					orderBegin = Convert.ToUInt16(strOrderBegin),
					num = Convert.ToUInt16(strNum),
                    checksum = Get32MD5One(tx_id.ToString() + "MarkedRecords9" + StrMarkedSeq + strOrderBegin + strNum)
                };
				V9_.DeviceV9.GetRecords MarkedRecords = new V9_.DeviceV9.GetRecords();
                MarkedRecords.id = tx_id;
                MarkedRecords.method = "MarkedRecords9";
                MarkedRecords.@params = MarkedRecords_Params;

				string Message_serialize = JsonConvert.SerializeObject(MarkedRecords);

				SerialPortSend(Message_serialize, Method.Method_PigeonRecords, bSetKeepReceiving);

				return Message_serialize;
			}
			catch (Exception ex)
			{

				MessageBox.Show(ex.Message);
				return "0";

			}

		}

		/// <summary>
		/// An ArriveCount9 reply is handled as a status reply, and its full line is left in buff.
		/// </summary>
		public string V9_ArriveCount(string strPortName, bool bSetKeepReceiving, string StrRaceSeq)
		{
			try
			{
				SetComport(strPortName);
				ConnectDevice();

				RaceSeq_Params RaceSeq_Params = new RaceSeq_Params();
				RaceSeq_Params.raceSeq = Convert.ToInt16(StrRaceSeq);
				RaceSeq_Params.checksum = Get32MD5One(tx_id.ToString() + "ArriveCount9" + StrRaceSeq);
                V9_.DeviceV9.RaceSeq RaceSeq = new V9_.DeviceV9.RaceSeq();
                RaceSeq.id = tx_id;
                RaceSeq.method = "ArriveCount9";
                RaceSeq.@params = RaceSeq_Params;

				string Message_serialize = JsonConvert.SerializeObject(RaceSeq);

				SerialPortSend(Message_serialize, Method.Method_ArriveCount, bSetKeepReceiving);
				return Message_serialize;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return "0";
			}
		}

        /// <summary>
        /// The object initializer reads tx_id after ConnectDevice has advanced it, so the checksum
        /// and the id agree.
        /// </summary>
        public string V9_GetRecords(string strPortName, bool bSetKeepReceiving, string strRaceSeq, string strOrderBegin, string strNum)
        {
            try
            {
                SetComport(strPortName);
                ConnectDevice();

                GetRecords_Params GetRecords_Params = new GetRecords_Params
                {
                    raceSeq = Convert.ToInt16(strRaceSeq),
                    orderBegin = Convert.ToUInt16(strOrderBegin),
                    num = Convert.ToUInt16(strNum),
                    checksum = Get32MD5One(tx_id.ToString() + "GetRecords9" + strRaceSeq + strOrderBegin + strNum)
                };
                V9_.DeviceV9.GetRecords GetRecords = new V9_.DeviceV9.GetRecords();
                GetRecords.id = tx_id;
                GetRecords.method = "GetRecords9";
                GetRecords.@params = GetRecords_Params;

                string Message_serialize = JsonConvert.SerializeObject(GetRecords);

                SerialPortSend(Message_serialize, Method.Method_GetRecords, bSetKeepReceiving);

                return Message_serialize;
            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.Message);
                return "0";

            }
        }

        //-------------------------------------
        public static int V9_DMStoInt32(string strDMS)
		{
			// Converts degree'minute:second text to thousandths of an arc second. A value that
			// lacks the apostrophe, the colon and a dot or comma, or whose part fails to parse,
			// leaves value empty. Convert.ToInt32 then throws, and the catch shows a box and
			// returns 0.
			try
			{
				string value = "";
				bool bFlag = false;
				strDMS = strDMS.Trim();
				// A W or S anywhere in the text marks west or south and makes the result negative.
				if (strDMS.IndexOf('W') != -1 || strDMS.IndexOf('S') != -1)
					bFlag = true;
				// Splitting on the first character and keeping piece 1 drops a leading hemisphere
				// letter, so "E120'30:15.5" becomes "120'30:15.5".
				strDMS = strDMS.Split(strDMS[0])[1];
				if (strDMS.IndexOf('\'') != -1 && strDMS.IndexOf(':') != -1 && (strDMS.IndexOf('.') != -1 || strDMS.IndexOf(',') != -1))
				{
					// Degrees and minutes parse using the current culture. Seconds parse with the
					// invariant culture after any comma is turned into a dot.
					if (double.TryParse(strDMS.Split('\'')[0], out double dd) && double.TryParse(strDMS.Split('\'')[1].Split(':')[0], out double mm) && double.TryParse(strDMS.Split('\'')[1].Split(':')[1].Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out double ss))
					{
						// For 120, 30 and 15.5: 120*3600000 + 30*60000 + 15500 = 433815500.
						value = Math.Round(dd * 3600 * 1000.0 + mm * 60 * 1000 + ss * 1000.0).ToString();
						if (bFlag)
							value = '-' + value;
					}
				}
				return Convert.ToInt32(value);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return 0;
			}
		}
		/// <summary>
		/// Converts decimal degrees after a hemisphere letter to thousandths of an arc second.
		/// "N22.5" gives 22.5*3600000 = 81000000 and "S22.5" gives -81000000. Text without a dot,
		/// such as "N22", leaves value empty, so the catch shows a box and returns 0.
		/// </summary>
		public static int V9_DDtoInt32(string strDD)
		{

			try
			{
				string value = "";
				bool bFlag = false;
				strDD = strDD.Trim();
				if (strDD.IndexOf('W') != -1 || strDD.IndexOf('S') != -1)
					bFlag = true;
				// Drops the leading hemisphere letter in the same way as V9_DMStoInt32.
				strDD = strDD.Split(strDD[0])[1];
				if (strDD.IndexOf('.') != -1)
				{
					if (double.TryParse(strDD, out double dd))
					{
						value = Math.Round(dd * 3600 * 1000.0).ToString();
						if (bFlag)
							value = '-' + value;
					}
				}
				return Convert.ToInt32(value);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return 0;
			}

		}
        /// <summary>
        /// The UTC epoch is shifted to local time, so a local dateTime yields milliseconds since
        /// the true epoch. The cast truncates the seconds before multiplying, so 90061.7 s becomes
        /// 90061000 ms.
        /// </summary>
        public static ulong V9_DatetoTimeStamp(DateTime dateTime)
        {
            try
            {
                DateTime dt = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
                ulong ts = (ulong)(dateTime - dt).TotalSeconds * 1000;
                return ts;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return 0;
            }
		}

		/// <summary>
		/// Keeps only the first 4 of MD5's 16 digest bytes over the UTF-8 text, so each checksum is
		/// 8 uppercase hex characters.
		/// </summary>
		public string Get32MD5One(string source)
		{
			using (MD5 md5 = MD5.Create())
			{
				byte[] result = md5.ComputeHash(Encoding.UTF8.GetBytes(source));
				StringBuilder strbul = new StringBuilder(40);
				for (int i = 0; i < 4; i++)
				{
					//result[i]即对应MD5的字节数组的每一个元素 ，转换为2位十六进制数的字符串
					strbul.Append(result[i].ToString("x2"));
				}
				string res = strbul.ToString();
				return res.ToUpper();
			}
		}
        /// <summary>
        /// Incrementing a ushort at 65535 wraps to 0 in an unchecked context, so ids cycle back to
        /// 0 after 65535.
        /// </summary>
        public static void IdCount()
        {
            tx_id++;
            if (tx_id > 65535)
                tx_id = 0;
        }

        //-----V10--------

        public string KeyGet10(string strPortName, bool bSetKeepReceiving,string strdevice)
        {
            // The checksum covers tx_id, KeyGet10 and the device text. The request is tagged
            // Method_ArriveCount, so a success status reply reads "ArriveCount OK !".
            try
            {
                SetComport(strPortName);
                ConnectDevice();

                KeyGet_Params KeyGet_Params = new KeyGet_Params();
                KeyGet_Params.device = strdevice;
                KeyGet_Params.checksum = Get32MD5One(tx_id.ToString() + "KeyGet10" + strdevice);
                V9_.DeviceV9.Device Device = new V9_.DeviceV9.Device();
                Device.id = tx_id;
                Device.method = "KeyGet10";
                Device.@params = KeyGet_Params;

                string Message_serialize = JsonConvert.SerializeObject(Device);

                SerialPortSend(Message_serialize, Method.Method_ArriveCount, bSetKeepReceiving);
                return Message_serialize;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }
        /// <summary>
        /// Checksum-only request, also tagged Method_ArriveCount for the handler's status text.
        /// </summary>
        public string EndTransmit10(string strPortName, bool bSetKeepReceiving)
        {
            try
            {
                SetComport(strPortName);
                ConnectDevice();

                EndTransmit_Params EndTransmit_Params = new EndTransmit_Params();
                EndTransmit_Params.checksum = Get32MD5One(tx_id.ToString() + "EndTransmit10");
                V9_.DeviceV9.EndTransmit Checksum = new V9_.DeviceV9.EndTransmit();
                Checksum.id = tx_id;
                Checksum.method = "EndTransmit10";
                Checksum.@params = EndTransmit_Params;

                string Checksum_serialize = Newtonsoft.Json.JsonConvert.SerializeObject(Checksum);

                SerialPortSend(Checksum_serialize, Method.Method_ArriveCount, bSetKeepReceiving);
                return Checksum_serialize;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "0";
            }
        }

    }
}
