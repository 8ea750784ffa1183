/*
 * Drives a serial-connected device through a JSON request/reply protocol. Each V10_ request method
 * names and opens the port, then builds a typed request whose id is the shared counter tx_id and
 * whose checksum is a truncated MD5 of that id, the method name and selected fields. It serializes
 * the request with Json.NET and passes it to SerialPortSend, which records the pending Method in
 * method_code and wraps the text in a byte frame ending in an additive check byte. Replies arrive
 * in OnSerialPortDataCome, which pulls the JSON out of the frame with SerialResult.JsonReader,
 * stores it in buff, and then either acknowledges a data push (joining multi-part "seq" pushes
 * with MergeJson) or turns a result code into response and method_Success. After each frame the
 * handler closes the port unless KeepReceiving is set, raises whenGetNew when buff holds text, and
 * then clears response and method_Success, so listeners must read them inside that event.
 */
using System.IO.Ports;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Text;
using System.Security.Cryptography;
using System.Globalization;
using System.Collections.Generic;

namespace V10_
{
    /// <summary>
    /// 負責所有與設備相關的流程。
    /// </summary>
    public class DeviceV10
    {
        /// <summary>
        /// 發送的ID，累加數。
        /// </summary>
        public static ushort tx_id = 0;
        /// <summary>
        /// 目前執行的指令，正常情況若收到Result回復則方法會重置為Method_None。
        /// </summary>
        public static Method method_code = Method.Method_None;

        /// <summary>
        /// 成功的指令方法。
        /// </summary>
        public Method method_Success = Method.Method_None;

        /// <summary>
        /// 新一行資料讀取完成後，當資料不為空彙整進result後，會觸發此事件。
        /// </summary>
        public event WhenGetNew whenGetNew;
        /// <summary>
        /// 宣告序面:序列埠物件。
        /// </summary>
        public SerialPort serialPort = new SerialPort();
        /// <summary>
        /// 宣告序面:回復顯示字串(回復動作時的文字回復)。
        /// </summary>
        public string response = "";
        /// <summary>
        /// 宣告序列埠:回復(讀取動作返回的資料)。
        /// </summary>
        public string result = "";
        /// <summary>
        /// 資料結果物件。
        /// </summary>
        private Result _Result = new Result();
        /// <summary>
        /// 最終取得可解析的Json資料。
        /// </summary>
        public string buff = "";
        /// <summary>
        /// Set true by DisconnectDevice so the receive handler ignores frames during a close.
        /// ConnectDevice clears it before reopening.
        /// </summary>
        public bool IsTryToClosePort = false;
        /// <summary>
        /// True while the receive handler is processing a frame.
        /// </summary>
        public bool IsReceiving = false;
        /// <summary>
        /// Decided anew for each reply: data pushes set it true, result 0 replies copy
        /// b_SetKeepReceiving, and error codes set it false. If it is false when the handler
        /// finishes, the port is closed and method_code is reset.
        /// </summary>
        public bool KeepReceiving = true;
        /// <summary>
        /// true則返回Result。
        /// </summary>
        public bool SendResult = false;
        /// <summary>
        /// Set true by the handler when a PigeonData reply is OK and more records remain; set false
        /// after the last record's reply.
        /// </summary>
        public bool SendPigeon = false;
        /// <summary>
        /// 透過序列埠接收事件的Handler。
        /// </summary>
        private SerialDataReceivedEventHandler threadCallHandler;
        /// <summary>
        /// true:取得序列埠資料後將保持連線。
        /// </summary>
        public bool b_SetKeepReceiving;
        /// <summary>
        /// Number of pigeon records in a PigeonData batch. The handler compares item with
        /// pigeon_num - 1 to decide whether more remain.
        /// </summary>
        public int pigeon_num;
        /// <summary>
        /// Zero-based index of the pigeon record whose reply is being handled. The handler advances
        /// it after each OK reply until it reaches pigeon_num - 1.
        /// </summary>
        public int item;
        public static readonly int tCountMax = 10;  //避免tCount遇到一些例外情況累積未歸零
        /// <summary>
        /// Returned by V10_TimeStamptoDate when a conversion throws. It has the same layout as that
        /// method's normal output and reads as the epoch itself.
        /// </summary>
        public static readonly string DefaultTime = "1970/01/01 00:00:00.000";

        /// <summary>
        /// Incoming frames with these method names are treated as data pushed by the device rather
        /// than as replies. The handler acknowledges each one with a result 0 message and joins
        /// "seq"-numbered segments instead of reading a result code. Matching ignores case, so
        /// "racelist10" is treated as RaceList10.
        /// </summary>
        private static readonly HashSet<string> AutoReplyMethods = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "PigeonData10",
            "PigeonRecords10",
            "RaceList10",
            "MarkRecords10",
            "RaceRecords10",
            "MarkedRecords10"
        };

        private static readonly HashSet<string> ResultMethods = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "DevInfoGet10",
            "DeviceInit10",
            "ParaSet10",
            "MemData10",
            "PigeonCount10",
            "PigeonData10",
            "PigeonRecords10",
            "RaceList10",
            "CreateRace10",
            "MarkedRecords10",
            "GetRecords10"
        };

        private string TEST_buffTmp = "";

        /// <summary>
        /// Segments of the multi-part push now being received, kept in arrival order. The handler
        /// clears it after each merge attempt.
        /// </summary>
        private List<JObject> seqbuff = new List<JObject>();
        #region TransferBase[類別] (參數包型態-請求)
        //參數包型態-請求
        public class Result
        {
            /// <summary>
            /// Shape used both to read any incoming frame and to write the acknowledgement. In
            /// result the handler treats 0 as OK and 1 to 5 as busy, format, method, MD5 and
            /// generic errors.
            /// </summary>
            public uint id { get; set; }
            public string method { get; set; }
            public uint result { get; set; }

            /// <summary>
            /// Params and Seq are dropped from the output when null. The acknowledgement sets
            /// neither, so it serializes as only id, method and result, e.g.
            /// {"id":5,"method":"PigeonData10","result":0}.
            /// </summary>
            [JsonProperty("params", NullValueHandling = NullValueHandling.Ignore)]
            public JObject Params { get; set; }
            [JsonProperty("seq", NullValueHandling = NullValueHandling.Ignore)]
            public string Seq { get; set; }
        }
        /// <summary>
        /// Parses one incoming frame: a header of fixed bytes that includes one length byte, then
        /// the JSON text, then a trailing check character. JsonReader fills the header properties
        /// and returns the JSON part, or "" when the header does not match.
        /// </summary>
        public class SerialResult
        {
            public byte SD2 { get; set; }
            public byte ADR { get; set; }
            public byte CMD { get; set; }
            public int LEN { get; set; }
            public byte STATUS { get; set; }
            public string Parameter { get; set; } = String.Empty;
            public byte FCS { get; set; }
            public string JsonReader(string buff)
            {
                // Six characters is the header plus the opening '{', the least a frame can hold.
                if (string.IsNullOrEmpty(buff) || buff.Length < 6)
                    return "";

                // The search starts at the first 0x33 character, so any bytes before it in the
                // read text are skipped.
                int startIndex = buff.IndexOf((char)0x33); // 找起始符別 "3"
                if (startIndex == -1)
                    return "";

                SD2 = (byte)buff[startIndex];
                // Each header byte except LEN must equal a fixed value. A mismatch returns "",
                // which the caller treats as a frame with no JSON. The end of the JSON is found by
                // searching below, not from LEN.
                if ((byte)buff[startIndex + 1] != 0x21) return "";
                ADR = (byte)buff[startIndex + 1];
                if ((byte)buff[startIndex + 2] != 0x3F) return "";
                CMD = (byte)buff[startIndex + 2];
                LEN = (byte)buff[startIndex + 3];
                if ((byte)buff[startIndex + 4] != 0x00) return "";
                STATUS = (byte)buff[startIndex + 4];
                if ((byte)buff[startIndex + 5] != 0x7B) return ""; //JSON字串 "{"

                // 取出 JSON 字串
                string str = buff.Substring(startIndex + 5).Trim();
                // 先找 "json結尾的雙引號格式"
                int idx = str.LastIndexOf("\"}}");
                if (idx != -1)
                {
                    // Example: for str = {"id":3,"params":{"a":"b"}}Q, idx points at the quote
                    // before the closing braces. Parameter becomes the text through both braces
                    // and FCS becomes 'Q'. If nothing follows the JSON, FCS keeps its previous
                    // value, which is 0 for a new object.
                    Parameter = str.Substring(0, idx + 3); // 保留 "}}

                    // 運算核對碼
                    if (str.Length > idx + 3)
                    {
                        FCS = (byte)str[str.Length - 1];
                    }
                }
                else
                {
                    // 否則找最後一個 '}'
                    int idx2 = str.LastIndexOf('}');
                    // With no '}' anywhere, Parameter stays empty and "" is returned.
                    if (idx2 > -1)
                    {
                        Parameter = str.Substring(0, idx2 + 1);

                        // 運算核對碼 idx+1 >= substr.Length
                        if (str.Length > idx2 + 1)
                        {
                            FCS = (byte)str[str.Length - 1];
                        }
                    }
                }
                return Parameter;
            }
        }
        /// <summary>
        /// RESTful參數包基礎抽象類別。
        /// </summary>
        public abstract class TransferBase
        {
            /// <summary>
            /// Order 1, 2, 3 here and Order 10 on each subclass's params fix the key order as id,
            /// method, seq, params. Seq is left out when null, e.g.
            /// {"id":7,"method":"RaceList10","params":{"checksum":"..."}}.
            /// </summary>
            [JsonProperty(Order = 1)]
            public ushort id { get; set; }
            [JsonProperty(Order = 2)]
            public string method { get; set; }
            [JsonProperty("seq", Order = 3, NullValueHandling = NullValueHandling.Ignore)]
            public string seq { get; set; }
        }
        /// <summary>
        /// (參數包型態-請求)Checksum【發送】。
        /// </summary>
        public class Checksum_Params
        {
            /// <summary>
            /// Body for requests whose only parameter is the checksum: DevInfoGet10 and RaceList10,
            /// and PigeonAllDel10 through the PigeonAllDel class.
            /// </summary>
            public string checksum { get; set; }
        }
        public class Checksum : TransferBase
        {
            [JsonProperty("params", Order = 10)]
            public Checksum_Params @params { get; set; }
        }
        /// <summary>
        /// (參數包型態-請求)DeviceInit資料【發送】。
        /// </summary>
        public class DeviceInitData_Params
        {
            /// <summary>
            /// lo and la are sent as whole numbers of milliseconds of arc, produced by
            /// V10_DMStoInt32 or V10_DDtoInt32 in V10_DeviceInit.
            /// </summary>
            public string assoc { get; set; }
            public string sysid { get; set; }
            public string loft { get; set; }
            public string loftName { get; set; }
            public int lo { get; set; }
            public int la { get; set; }
            public string checksum { get; set; }
        }
        /// <summary>
        /// (參數包型態-請求)DeviceInit資料【發送】。
        /// </summary>
        public class DeviceInitData : TransferBase
        {
            [JsonProperty("params", Order = 10)]
            public DeviceInitData_Params @params { get; set; }
        }
        /// <summary>
        /// (參數包型態-請求)MemData【發送】。
        /// </summary>
        public class MemData_Params
        {
            /// <summary>
            /// Only phone goes into the checksum built by V10_MemSet; city, street and email are
            /// sent but not included in it.
            /// </summary>
            public string city { get; set; }
            public string street { get; set; }
            public string phone { get; set; }
            public string email { get; set; }
            public string checksum { get; set; }
        }
        /// <summary>
        /// (參數包型態-請求)MemData【發送】。
        /// </summary>
        public class MemData : TransferBase
        {
            [JsonProperty("params", Order = 10)]
            public MemData_Params @params { get; set; }
        }
        /// <summary>
        /// (參數包型態-請求)ParaSet【發送】。
        /// </summary>
        public class ParaSet_Params
        {
            public string host { get; set; }
            public string uploadmode { get; set; }
            public string apn { get; set; }
            public string smsCenter { get; set; }
            public string clockmode { get; set; }
            /// <summary>
            /// V10_ParaSet fills these with Convert.ToUInt16 and Convert.ToInt16. Text that is not
            /// numeric or is out of range throws, and the method then returns "0".
            /// </summary>
            public UInt16 loftmonitor { get; set; }
            public Int16 timezone { get; set; }
            public string checksum { get; set; }
        }
        /// <summary>
        /// (參數包型態-請求)ParaSet【發送】。
        /// </summary>
        public class ParaSet : TransferBase
        {
            [JsonProperty("params", Order = 10)]
            public ParaSet_Params @params { get; set; }
        }
        /// <summary>
        /// (參數包型態-請求接收)DevInfoGet【接收】。mod1.2
        /// </summary>
        public class DevInfoGet10_Params
        {
            /// <summary>
            /// The properties start as empty strings, so keys missing from the reply read as "" and
            /// not as null.
            /// </summary>
            [JsonProperty("sysid")]
            public string Sysid { get; set; } = String.Empty;
            [JsonProperty("loft")]
            public string LoftNo { get; set; } = String.Empty;
            [JsonProperty("deviceId")]
            public string DeviceNo { get; set; } = String.Empty;
            [JsonProperty("fwVer")]
            public string FwVersion { get; set; } = String.Empty;
        }
        /// <summary>
        /// (參數包型態-請求接收)DevInfoGet【接收】。mod1.2
        /// </summary>
        public class DevInfoGet10 : TransferBase
        {
            [JsonProperty("params")]
            public DevInfoGet10_Params @params { get; set; }
        }
        /// <summary>
        /// (參數包型態-請求)Time資料【發送】。
        /// </summary>
        public class Time_Params
        {
            /// <summary>
            /// Milliseconds from V10_DatetoTimeStamp. That method truncates to whole seconds, so
            /// the last three digits are always zero.
            /// </summary>
            public UInt64 devTime { get; set; }
            public string checksum { get; set; }
        }
        /// <summary>
        /// (參數包型態-請求)Time【發送】。
        /// </summary>
        public class Time : TransferBase
        {
            [JsonProperty("params", Order = 10)]
            public Time_Params @params { get; set; }
        }
        /// <summary>
        /// (參數包型態-請求)Pigeon_mod1.2【發送】。
        /// </summary>
        public class Pigeon_Params
        {
            /// <summary>
            /// sysid and loft are omitted from the JSON when null; the remaining fields are always
            /// written.
            /// </summary>
            [JsonProperty("sysid", NullValueHandling = NullValueHandling.Ignore)]
            public string sysid { get; set; }
            [JsonProperty("loft", NullValueHandling = NullValueHandling.Ignore)]
            public string loft { get; set; }
            public string pRing { get; set; }
            public string eRing { get; set; }
            public string uid { get; set; }
            public string color { get; set; }
            public string gender { get; set; }
            public string feed { get; set; }
            public UInt16 code { get; set; }
            public string nom { get; set; }
            public string checksum { get; set; }
        }
        /// <summary>
        /// (參數包型態-請求)Pigeon【發送】。
        /// </summary>
        public class Pigeon : TransferBase
        {
            [JsonProperty("params", Order = 10)]
            public Pigeon_Params @params { get; set; }
        }
        /// <summary>
        /// (參數包型態-請求)PigeonAllDel【發送】mod1.2。
        /// </summary>
        public class PigeonAllDel
        {
            /// <summary>
            /// This class does not derive from TransferBase, so it has no seq member and its keys
            /// follow declaration order: id, method, params.
            /// </summary>
            public Int32 id { get; set; }
            public string method { get; set; }
            public Checksum_Params @params { get; set; }
        }
        /// <summary>
        /// (參數包型態-請求)PigeonCount【發送】。
        /// </summary>
        public class PigeonCount_Params
        {
            /// <summary>
            /// The @ prefix only lets the C# keyword be a property name; it is serialized as
            /// "enum".
            /// </summary>
            public string @enum { get; set; }
            public string checksum { get; set; }
        }
        /// <summary>
        /// (參數包型態-請求)PigeonCount【發送】。
        /// </summary>
        public class PigeonCount : TransferBase
        {
            [JsonProperty("params", Order = 10)]
            public PigeonCount_Params @params { get; set; }
        }
        /// <summary>
        /// (參數包型態-請求)PigeonRecords【發送】。
        /// </summary>
        public class PigeonRecords_Params
        {
            /// <summary>
            /// V10_GetPigeonRecords fills these with Convert.ToUInt16, so text outside 0 to 65535
            /// throws and the method returns "0".
            /// </summary>
            public UInt16 begin { get; set; }
            public UInt16 num { get; set; }
            public string checksum { get; set; }
        }
        /// <summary>
        /// (參數包型態-請求接收)PigeonRecords【接收】。
        /// </summary>
        public class PigeonRecords : TransferBase
        {
            [JsonProperty("params", Order = 10)]
            public PigeonRecords_Params @params { get; set; }
        }
        /// <summary>
        /// (參數包型態-請求接收)PigeonRecords10【接收】。
        /// </summary>
        public class PigeonRecords10_Params
        {
            /// <summary>
            /// Maps the device's keys to the application's names, e.g. "no" to order and "eRing" to
            /// RingNo.
            /// </summary>
            [JsonProperty("no")]
            public ushort order { get; set; }
            [JsonProperty("pRing")]
            public string PRingNo { get; set; }
            [JsonProperty("eRing")]
            public string RingNo { get; set; }
            [JsonProperty("uid")]
            public string UID { get; set; }
            [JsonProperty("color")]
            public string ColorCode { get; set; }
            [JsonProperty("gender")]
            public string Sex { get; set; }
            [JsonProperty("feed")]
            public string Feed { get; set; }
            public string BirthYear { get; set; }
            public string YearMode { get; set; }
            [JsonProperty("year")]
            public string year { set { BirthYear = value; YearMode = (value.Length == 2 ? "00" : "0000"); } }
            [JsonProperty("code")]
            public string Code { get; set; }
            [JsonProperty("nom")]
            public string NOM { get; set; }
            [JsonProperty("checksum")]
            public string Checksum { get; set; }
        }
        /// <summary>
        /// (參數包型態-請求接收)PigeonRecords10【接收】。
        /// </summary>
        public class PigeonRecords10 : TransferBase
        {
            [JsonProperty("params", Order = 10)]
            public PigeonRecords10_Params @params { get; set; }
        }
        /// <summary>
        /// (參數包型態-請求)CreateRace【發送】。
        /// </summary>
        public class CreateRace_Params
        {
            public string raceCode { get; set; }
            public string raceName { get; set; }
            public string liberCode { get; set; }
            public double time { get; set; }
            public int lo { get; set; }
            public int la { get; set; }
            public bool preNom { get; set; }
            public string checksum { get; set; }
        }
        /// <summary>
        /// (參數包型態-請求)CreateRace【發送】。
        /// </summary>
        public class CreateRace
        {
            /// <summary>
            /// Like PigeonAllDel, this class stands alone, so its keys are id, method, params with
            /// no seq.
            /// </summary>
            public int id { get; set; }
            public string method { get; set; }
            public CreateRace_Params @params { get; set; }
        }
        /// <summary>
        /// (參數包型態-請求接收)RaceList10【接收】。
        /// </summary>
        public class RaceList10_Params
        {
            /// <summary>
            /// Several keys map to private or write-only setters that fill display properties
            /// during deserialization. Json.NET sets private members that carry JsonProperty.
            /// </summary>
            [JsonProperty("assoc")]
            public string AssociationCode { get; set; }
            [JsonProperty("sysid")]
            public string Sysid { get; set; }
            [JsonProperty("loft")]
            public string LoftNo { get; set; }
            public string RaceCode { get; set; }
            public string Season { get; set; }
            [JsonProperty("code")]
            private string code { set { RaceCode = value; Season = ("Race_" + value); } }

            [JsonProperty("state")]
            public UInt16 RaceState { get; set; }
            [JsonProperty("name")]
            public string RaceName { get; set; }
            [JsonProperty("liberCode")]
            public string LiberCode { get; set; }
            [JsonProperty("dev")]
            public string DeviceNo { get; set; }
            public string LiberDate { get; set; }
            public string LiberTime { get; set; }
            [JsonProperty("time")]
            private double time { set { string Default = V10_TimeStamptoDate(value); LiberDate = Default.Substring(0, 10); LiberTime = Default.Substring(11, 5); } }
            [JsonProperty("preNom")]
            public string nomination { get; set; }
            public string Lo { get; set; }
            [JsonProperty("lo")]
            public string lo { set { Lo = BrivaRen.function.GPSCal_lon(value); } }
            public string La { get; set; }
            [JsonProperty("la")]
            public string la { set { La = BrivaRen.function.GPSCal_lat(value); } }
            [JsonProperty("marked")]
            public UInt16 MarkedNumTotal { get; set; }
            [JsonProperty("arrival")]
            public UInt16 ArrivalNumTotal { get; set; }

            [JsonProperty("checksum")]
            public string Checksum { get; set; }
        }
        /// <summary>
        /// (參數包型態-請求)RaceList10【接收】。
        /// </summary>
        public class RaceList10 : TransferBase
        {
            [JsonProperty("params", Order = 10)]
            public RaceList10_Params @params { get; set; }
        }
        /// <summary>
        /// (參數包型態-請求)Race的Code【發送】。mod1.2
        /// </summary>
        public class RaceCode_Params
        {
            public string raceCode { get; set; }
            public string checksum { get; set; }
        }
        /// <summary>
        /// (參數包型態-請求)Race的Code【發送】。mod1.2
        /// </summary>
        public class RaceCode : TransferBase
        {
            [JsonProperty("params", Order = 10)]
            public RaceCode_Params @params { get; set; }
        }
        /// <summary>
        /// (參數包型態-請求)GetRecords【發送】。
        /// </summary>
        public class GetRecords_Params
        {
            public string raceCode { get; set; }
            public UInt16 begin { get; set; }
            public UInt16 num { get; set; }
            public string checksum { get; set; }
        }
        /// <summary>
        /// (參數包型態-請求)GetRecords【發送】。
        /// </summary>
        public class GetRecords : TransferBase
        {
            [JsonProperty("params", Order = 10)]
            public GetRecords_Params @params { get; set; }
        }
        /// <summary>
        /// (參數包型態-請求接收)MarkedList10【接收】。
        /// </summary>
        public class MarkedList_Params
        {
            /// <summary>
            /// The readerT and userT millisecond timestamps become MarkReaderTime and
            /// MarkDeviceTime strings through V10_TimeStamptoDate. The time-zone values are kept as
            /// received.
            /// </summary>
            [JsonProperty("num")]
            public UInt16 Num { get; set; }
            [JsonProperty("h")]
            public UInt16 MarkedH { get; set; }
            [JsonProperty("c")]
            public UInt16 MarkedC { get; set; }

            public string MarkReaderTime { get; set; }
            [JsonProperty("readerT")]
            private double readerT { set { MarkReaderTime = V10_TimeStamptoDate(value); } }
            [JsonProperty("readerTZ")]
            public string MarkReaderTimezone { get; set; }

            public string MarkDeviceTime { get; set; }
            [JsonProperty("userT")]
            private double userT { set { MarkDeviceTime = V10_TimeStamptoDate(value); } }
            [JsonProperty("userTZ")]
            public string MarkDeviceTimeZone { get; set; } = String.Empty;

            [JsonProperty("checksum")]
            public string Checksum { get; set; }
        }
        /// <summary>
        /// (參數包型態-請求接收)MarkedList10【接收】。
        /// </summary>
        public class MarkedList : TransferBase
        {
            [JsonProperty("params", Order = 10)]
            public MarkedList_Params @params { get; set; }
        }
        /// <summary>
        /// (參數包型態-請求接收)MarkedRecords【接收】。
        /// </summary>
        public class MarkRecords10_Params
        {
            [JsonProperty("sysid")]
            public string Sysid { get; set; }
            [JsonProperty("eRing")]
            public string RingNo { get; set; }
            [JsonProperty("uid")]
            public string UID { get; set; }
            [JsonProperty("pRing")]
            public string PRingNo { get; set; }
            [JsonProperty("assoc")]
            public string AssociationCode { get; set; }
            public string LoftNo { get; set; }
            public string LoftName { get; set; }
            [JsonProperty("loft")]
            private string loft { set { LoftNo = value; LoftName = BrivaRen.function.Select_Lofts_Name(value); } }
            [JsonProperty("rand")]
            public string Random { get; set; }
            public string MarkTime { get; set; }
            [JsonProperty("time")]
            private double time { set { MarkTime = V10_TimeStamptoDate(value); } }
            [JsonProperty("color")]
            public string ColorCode { get; set; }
            [JsonProperty("gender")]
            public string Sex { get; set; }
            [JsonProperty("feed")]
            public string Feed { get; set; }
            [JsonProperty("nom")]
            public string NOM { get; set; }
            [JsonProperty("checksum")]
            public string Checksum { get; set; }
        }
        /// <summary>
        /// (參數包型態-請求接收)MarkedRecords【接收】。
        /// </summary>
        public class MarkRecords10 : TransferBase
        {
            [JsonProperty("params", Order = 10)]
            public MarkRecords10_Params @params { get; set; }
        }
        /// <summary>
        /// (參數包型態-請求接收)ArriveList【接收】。
        /// </summary>
        public class ArriveList_Params
        {
            [JsonProperty("num")]
            public UInt16 Num { get; set; }
            public string ClubArriveTime { get; set; }
            [JsonProperty("readerT")]
            private double readerT { set { ClubArriveTime = V10_TimeStamptoDate(value); } }
            /// <summary>
            /// Here the reader and user time zones are ints, while MarkedList_Params keeps them as
            /// strings.
            /// </summary>
            [JsonProperty("readerTZ")]
            public int CloseReaderTimezone { get; set; }
            public string DeviceArriveTime { get; set; }
            [JsonProperty("userT")]
            private double userT { set { DeviceArriveTime = V10_TimeStamptoDate(value); } }
            [JsonProperty("userTZ")]
            public int CloseUserTimezone { get; set; }
            [JsonProperty("checksum")]
            public string Checksum { get; set; }
        }
        public class ArriveList : TransferBase
        {
            [JsonProperty("params", Order = 10)]
            public ArriveList_Params @params { get; set; }
        }
        /// <summary>
        /// (參數包型態-請求接收)RaceRecords10【接收】。
        /// </summary>
        public class RaceRecords10_Params
        {
            /// <summary>
            /// ringT and uidT timestamps become the Arrival and UIDScanTime strings, and lo/la are
            /// converted through BrivaRen.function as in RaceList10_Params.
            /// </summary>
            [JsonProperty("pRing")]
            public string PRingNo { get; set; }
            [JsonProperty("eRing")]
            public string RingNo { get; set; }
            [JsonProperty("uid")]
            public string UID { get; set; }
            [JsonProperty("rand")]
            public string Random { get; set; }
            public string Arrival { get; set; }
            [JsonProperty("ringT")]
            private double ringT { set { Arrival = V10_TimeStamptoDate(value); } }
            public string UIDScanTime { get; set; }
            [JsonProperty("uidT")]
            public double uidT { set { UIDScanTime = V10_TimeStamptoDate(value); } }

            public string Lo { get; set; }
            [JsonProperty("lo")]
            private string lo { set { Lo = BrivaRen.function.GPSCal_lon(value); } }
            public string La { get; set; }
            [JsonProperty("la")]
            private string la { set { La = BrivaRen.function.GPSCal_lat(value); } }
            [JsonProperty("tz")]
            public UInt16 TimeZone { get; set; }

            [JsonProperty("color")]
            public string ColorCode { get; set; }
            [JsonProperty("gender")]
            public string Sex { get; set; }
            [JsonProperty("feed")]
            public string Feed { get; set; }
            [JsonProperty("checksum")]
            public string Checksum { get; set; }
        }
        /// <summary>
        /// (參數包型態-請求接收)RaceRecords10【接收】。
        /// </summary>
        public class RaceRecords10 : TransferBase
        {
            [JsonProperty("params", Order = 10)]
            public RaceRecords10_Params @params { get; set; }
        }
        #endregion
        /// <summary>
        /// 以列舉方式表達近端設備串列埠(serai port)指令種類。
        /// </summary>
        public enum Method
        {
            /// <summary>
            /// method_code holds one of these values, with Method_None meaning no request is
            /// pending. For result 0 replies the handler builds its text from the name without the
            /// "Method_" prefix, e.g. Method_ParaSet gives "ParaSet OK ! \r".
            /// </summary>
            Method_None,
            Method_DeviceInit,
            Method_ParaSet,
            Method_MemData,
            Method_TimeSet,
            Method_PigeonRecords,
            Method_PigeonCount,
            Method_PigeonData,
            Method_PigeonAllDel,
            Method_RaceList,
            Method_CreateRace,
            Method_RaceDel,
            Method_MarkedList,
            Method_MarkedRecords,
            Method_ArriveList,
            Method_GetRecords,
            Method_DevInfoGet,
        }

        /// <summary>
        /// 設置號碼
        /// </summary>
        /// <param name="PortName">序列埠號碼名稱</param>
        public void SetComport(string PortName)
        {
            // A closed port takes the new name and 9600 baud. An open port keeps its baud rate.
            if (!serialPort.IsOpen)//序列埠狀態為沒連接時
            {
                serialPort.PortName = PortName;
                serialPort.BaudRate = 9600;
            }
            else
            {
                // Clearing IsReceiving first means the DisconnectDevice call below receives false
                // and skips its wait loop.
                IsReceiving = false;  //確保先停止

                if (!this.b_SetKeepReceiving)
                    this.DisconnectDevice(this.IsReceiving);
                // SerialPort does not allow PortName to change while open. With b_SetKeepReceiving
                // true the port is not closed above, so it stays open under its old name.
                if (!serialPort.IsOpen)
                    serialPort.PortName = PortName;
            }
        }

        /// <summary>
        /// 取得近端設備所有的串列埠號碼名稱
        /// </summary>
        /// <returns>當前系統中所有可用的串列埠名稱</returns>
        public List<string> GetSerialPortNames()
        {
            // Copies the names returned by SerialPort.GetPortNames into a new list; an empty list
            // means the system reports no ports.
            List<string> list = new List<string>();
            string[] portnames = System.IO.Ports.SerialPort.GetPortNames();
            foreach (string s in portnames)
            {
                list.Add(s);
            }

            return list;
        }
        /// <summary>
        /// 近端序列埠連結開啟
        /// </summary>
        /// <returns>true:近端設備序列埠連線狀態開啟。/false:近端設備序列埠連線狀態未成功開啟</returns>
        public bool ConnectDevice(bool ShowMsg = true)
        {
            // Removing before adding keeps this instance's handler attached only once, however
            // often ConnectDevice runs. Removing a handler that is not attached does nothing.
            serialPort.DataReceived -= new SerialDataReceivedEventHandler(OnSerialPortDataCome);
            serialPort.DataReceived += new SerialDataReceivedEventHandler(OnSerialPortDataCome);
            // tx_id advances on every call, even when the port is already open. Each V10_ method
            // calls ConnectDevice before building its request, so the request carries the new id.
            IdCount();  // tx_id ++
            if (!serialPort.IsOpen)
            {
                // SerialPort rejects ReadBufferSize changes while open, so this is set only in the
                // closed branch, before Open.
                this.serialPort.ReadBufferSize = 1000; //配置做大些的串口數據緩存
                // Clears the close flag so the handler processes frames again after a reopen.
                IsTryToClosePort = false;
                try
                {
                    this.serialPort.Open();
                    // After opening, the port and the same handler are also passed to
                    // V9_.SerialPoll.Start. An exception from Open or from that call makes
                    // ConnectDevice return false.
                    V9_.SerialPoll.Start(serialPort, OnSerialPortDataCome);
                }
                catch (Exception e)
                {
                    if (ShowMsg)
                    {
                        MessageBox.Show(e.Message);
                    }
                    return false;
                }
                return true;
            }
            else
            {
                // An already open port counts as connected and is not reopened.
                return true;
            }
        }
        /// <summary>
        /// 近端序列埠連結關閉
        /// </summary>
        public void DisconnectDevice(bool bIsReceiving)
        {
            // IsTryToClosePort is set before Close so that frames arriving during the close are
            // ignored by the handler. The loop pumps the UI message queue while its argument is
            // true; both callers pass IsReceiving right after setting it false.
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
        /// 發送Serial Port指令與訊息
        /// </summary>
        /// <param name="strMessage">發送指令訊息</param>
        /// <param name="method">使用方法</param>
        /// <param name="SetKeepReceiving">true:取得序列埠資料後將保持連線</param>
        /// <returns>有開啟串接則為true,反之為false</returns>
        public bool SerialPortSend(string strMessage, Method method, bool SetKeepReceiving)
        {
            // The flag is kept for the handler's result 0 path, where it becomes KeepReceiving,
            // and for SetComport's decision whether to close an open port.
            this.b_SetKeepReceiving = SetKeepReceiving;

            if (serialPort.IsOpen)
            {
                // Unsent bytes from earlier writes are dropped, and buff is cleared so whatever is
                // next seen in it comes from the reply to this request.
                serialPort.DiscardOutBuffer();  //清除緩衝區
                buff = ""; //1.1 otg+v10接收結果一致
                method_code = method;  //指令動作暫存
                // "\r" is appended before framing, so it counts in LEN and in the check byte; a
                // 40-character ASCII JSON gives LEN 41. With the port closed nothing is written,
                // method_code keeps its old value, and false is returned.
                byte[] cmd_buff = SendJsonCmdV10(strMessage + "\r");
                serialPort.Write(cmd_buff, 0, cmd_buff.Length);
                TEST_buffTmp += strMessage + "\n"; //1.1 開發測試點
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// 於要求時才會送出的Command
        /// </summary>
        /// <param name="JSONText">JSON指令字串</param>
        /// <returns>含核對碼的指令封包</returns>
        public byte[] SendJsonCmdV10(string JSONText)
        {
            // Frame layout: three fixed header bytes, one length byte, then the UTF-8 JSON.
            // SendCmd appends the check byte. The buffer is sized 5 + length to leave room for
            // that byte.
            byte[] json_buff = System.Text.Encoding.UTF8.GetBytes(JSONText);
            byte[] newbuff = new byte[5 + json_buff.Length];  //cmd長度 + JSON String長度
            int iByteIndex = 0;
            #region cmd命令
            newbuff[iByteIndex++] = 0x6C;
            newbuff[iByteIndex++] = 0x21;
            newbuff[iByteIndex++] = 0xC0;
            // LEN is the UTF-8 byte count cast to byte, so counts above 255 keep only the low 8
            // bits (300 becomes 44). Characters that encode to several bytes count as several.
            newbuff[iByteIndex++] = (byte)json_buff.Length;//LEN
            Array.Copy(json_buff, 0, newbuff, iByteIndex, json_buff.Length);
            iByteIndex += json_buff.Length;
            #endregion

            #region 於要求時才返回結果發送方法
            return SendCmd(newbuff, iByteIndex);
            #endregion
        }
        /// <summary>
        /// 發送cmd命令
        /// </summary>
        /// <param name="_cmdBuff"></param>
        /// <param name="_cmdLen"></param>
        /// <returns></returns>
        private byte[] SendCmd(byte[] _cmdBuff, int _cmdLen)
        {
            #region 其他資料
            // The check byte goes into the spare slot at _cmdLen. Exactly _cmdLen + 1 bytes are
            // then copied out, so the caller gets header, LEN, JSON and check byte with no
            // padding.
            byte fcs = GetFCS(_cmdBuff, _cmdLen);

            _cmdBuff[_cmdLen++] = fcs;

            byte[] cmdBuff = new byte[_cmdLen];
            Array.Copy(_cmdBuff, 0, cmdBuff, 0, _cmdLen);
            return cmdBuff;
            #endregion
        }

        private byte GetFCS(byte[] data, int count)
        {
            #region 其他資料
            // Sum of the first count bytes, wrapped to 8 bits by the byte cast. Example: the three
            // header bytes add to 333; with LEN 1 and a JSON of only "\r" (13) the total is 347,
            // which wraps to 91 (0x5B).
            byte fcs = 0;
            for (int i = 0; i < count; i++)
            {
                fcs = (byte)(fcs + data[i]);
            }
            return fcs;
            #endregion
        }
        /// <summary>
        /// 當接收到近端設備串列埠結果時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSerialPortDataCome(Object sender, SerialDataReceivedEventArgs e)
        {
            // This return comes before the try, so the finally block does not run: no disconnect,
            // no event, and response is not cleared.
            if (IsTryToClosePort)
            {
                return;
            }

            IsReceiving = true;
            try
            {
                if (threadCallHandler == null)
                    threadCallHandler = OnSerialPortDataCome;

                // ReadTo waits for "\r" or the port's read timeout and drops the delimiter. A
                // timeout raises TimeoutException, which the empty catch below ignores.
                // ReadExisting then adds any bytes already buffered, so RecTemp may hold more than
                // one frame's text; JsonReader works from the first header it finds.
                string RecTemp = serialPort.ReadTo("\r");
                RecTemp += serialPort.ReadExisting();

                SerialResult deserialJson = new SerialResult();

                // "" when no matching header is found, which leaves buff empty so no event is
                // raised.
                buff = deserialJson.JsonReader(RecTemp);

                #region 確保JSONString正常可存取
                // Only text beginning with {"id is parsed. Other non-empty text skips parsing but
                // stays in buff, so whenGetNew is still raised for it in finally.
                if (buff != "" && buff[0] == '{' && buff[1] == '"' && buff[2] == 'i' && buff[3] == 'd') //是否為正常的JSON確保可存取
                {
                    _Result = null;  //置為null避免抓到前次資料
                    // Malformed JSON throws here and is reported by the general catch below.
                    _Result = JsonConvert.DeserializeObject<Result>(buff);

                    if (_Result != null)
                    {
                        // V1.0/V2.0_內部封包重組
                        if (AutoReplyMethods.Contains(_Result.method) && _Result.Params != null)
                        {
                            // A push without seq arrives in one piece: it is acknowledged, and
                            // buff is passed on to whenGetNew unchanged.
                            if (_Result.Seq != null)
                            {
                                // seq has the form "n/m"; "2/3" gives RecCount 2 and RecMax 3. A
                                // value without '/' makes the [1] index throw, which the general
                                // catch reports. If either part is not a number, nothing is
                                // buffered, but the acknowledgement below is still sent and buff
                                // passes on unchanged.
                                if (Int32.TryParse(_Result.Seq.Split(new char[] { '/' })[0], out int RecCount) && Int32.TryParse(_Result.Seq.Split(new char[] { '/' })[1], out int RecMax))
                                {
                                    // Each segment is kept whole. buff is emptied so the finally
                                    // block raises no event until the last segment.
                                    seqbuff.Add(JObject.Parse(buff));
                                    buff = "";
                                    // Completion is decided only by RecCount reaching RecMax, not
                                    // by how many segments were stored. Segments are merged in
                                    // arrival order, e.g. "1/3", "2/3", "3/3" give three objects
                                    // merged when "3/3" arrives.
                                    if (RecCount == RecMax)
                                    {
                                        // If the merge fails, the handler clears seqbuff and
                                        // returns before acknowledging. The finally block still
                                        // runs.
                                        if (!MergeJson(seqbuff.ToArray(), out string PigeonDataString)) { seqbuff.Clear(); return; }
                                        // The merged text has no seq key, so the listener sees one
                                        // object, as if the data had been sent in one piece. If
                                        // the merge fails, buff is still "" from above, so no
                                        // event is raised.
                                        buff = PigeonDataString;
                                        // Cleared after the merge, so a later
                                        // sequence does not start with leftover segments.
                                        seqbuff.Clear(); //1.1置於外,避免逾時無歸零影響第2次
                                    }
                                }
                            }
                            SendResult = true;
                            #region &等 試管驗證&
                            // Every data push is acknowledged with its own id and method and
                            // result 0, partial segments included.
                            Result response_result = new Result()
                            {
                                id = _Result.id,
                                method = _Result.method,
                                result = 0
                            };
                            string jsonString = JsonConvert.SerializeObject(response_result);
                            // Uses the same framing as requests but writes directly, not through
                            // SerialPortSend, so method_code and buff are left as they are.
                            byte[] cmd_buff = SendJsonCmdV10(jsonString + "\r");
                            serialPort.Write(cmd_buff, 0, cmd_buff.Length);
                            if (_Result.Seq != null && buff.Contains("\"id\":20"))
                            {
                                MessageBox.Show(buff);
                            }
                            // The port stays open after a push so the next segment or record can
                            // arrive.
                            KeepReceiving = true;//改為保持連線
                            #endregion
                        }
                        else
                        {
                            // Codes 1 to 5 are handled below. Any other code changes no state
                            // here, and KeepReceiving keeps whatever value it had before.
                            if (_Result.result == 0)
                            {
                                // A successful reply keeps the port open only if the caller asked
                                // for that when sending.
                                KeepReceiving = b_SetKeepReceiving;
                                switch (method_code)
                                {
                                    case Method.Method_DeviceInit:
                                    case Method.Method_ParaSet:
                                    case Method.Method_MemData:
                                    case Method.Method_PigeonRecords:
                                    case Method.Method_PigeonCount:
                                    case Method.Method_PigeonAllDel:
                                    case Method.Method_RaceList:
                                    case Method.Method_CreateRace:
                                    case Method.Method_MarkedList:
                                    case Method.Method_MarkedRecords:
                                    case Method.Method_ArriveList:
                                    case Method.Method_GetRecords:
                                    case Method.Method_DevInfoGet:

                                        // These requests share the generic OK report.
                                        // Method_TimeSet and Method_RaceDel are not listed, so
                                        // their OK replies fall to the default case and report "OK
                                        // !\r".
                                        method_Success = method_code;  //回復成功
                                        response = method_code.ToString().Replace("Method_", "") + " OK ! \r";
                                        break;

                                    case Method.Method_PigeonData:
                                        // Example with pigeon_num 3 and item starting at 0: the
                                        // first OK moves item to 1, the second to 2, and on the
                                        // third 2 < 2 fails, so the batch is reported finished.
                                        // Setting KeepReceiving true keeps the port open for the
                                        // next record.
                                        if (item < (pigeon_num - 1))  //AUX_繼續發送鴿資料
                                        {
                                            SendPigeon = true;
                                            KeepReceiving = true;
                                            item++;
                                        }
                                        else  //發送完畢
                                        {
                                            method_Success = method_code;  //回復成功
                                            response = method_code.ToString().Replace("Method_", "") + " OK ! \r"; //顯示發送狀態
                                            SendPigeon = false;
                                            // The last record closes the port in finally
                                            // regardless of b_SetKeepReceiving.
                                            KeepReceiving = false;
                                        }
                                        break;
                                    case Method.Method_None:
                                    default:
                                        // Covers Method_None and any pending method not listed
                                        // above, with a plain "OK !\r" text.
                                        method_Success = method_code;  //回復成功
                                        response = "OK !\r";
                                        break;
                                }
                            }
                            else if (_Result.result == 1)
                            {
                                // Codes 1 to 5 all end the exchange the same way: the port is
                                // closed in finally and no request stays pending; only the text
                                // differs.
                                response = "Device is busy.\r\n";
                                KeepReceiving = false;
                                method_code = Method.Method_None;  //指令動作終結
                            }
                            else if (_Result.result == 2)
                            {
                                response = "Format is wrong.\r\n";
                                KeepReceiving = false;
                                method_code = Method.Method_None;  //指令動作終結
                            }
                            else if (_Result.result == 3)
                            {
                                response = "Method is wrong.\r\n";
                                KeepReceiving = false;
                                method_code = Method.Method_None;  //指令動作終結
                            }
                            else if (_Result.result == 4)
                            {
                                response = "MD5 is wrong.\r\n";
                                KeepReceiving = false;
                                method_code = Method.Method_None;  //指令動作終結
                            }
                            else if (_Result.result == 5)
                            {
                                response = "Error\r\n";
                                KeepReceiving = false;
                                method_code = Method.Method_None;  //指令動作終結
                            }
                        }
                    }
                }
                #endregion
            }
            catch (TimeoutException) { }
            catch (Exception exc)
            {
                // Any other failure, including JSON parse errors, is shown in a message box; the
                // finally block still runs.
                MessageBox.Show(exc.ToString());
            }
            finally
            {
                // Cleared before DisconnectDevice so that its wait loop is skipped.
                IsReceiving = false;  //代表資料讀取完成
                if (!KeepReceiving)  //非保持連線狀態時，中斷
                {
                    DisconnectDevice(IsReceiving);
                    method_code = Method.Method_None;  //指令動作終結
                }
                // Raised before response and method_Success are reset below, so listeners can
                // still read them. Any non-empty buff raises it, including text that failed the
                // {"id check.
                if (buff != "" && whenGetNew != null) whenGetNew(); //飛鴿主程式端之委派
                //恢復預設值
                response = "";
                method_Success = Method.Method_None;  //指令動作終結
            }
        }
        #region Device
        /// <summary>
        /// 初始化設備。
        /// </summary>
        /// <param name="strPortName">使用的串列埠連接埠號碼名稱(serai port)。</param>
        /// <param name="bSetKeepReceiving">true:取得序列埠資料後將保持連線。</param>
        /// <param name="strAssocid">AssocID</param>
        /// <param name="strLoftid">LoftID</param>
        /// <param name="strLoftLa">Loft Latitude</param>
        /// <param name="strLoftLo">Loft Longitude</param>
        /// <param name="strLoftName">未知參數:lfotName</param>
        /// <param name="strSysid">SysID</param>
        /// <returns>發送的Json格式字串。註:非回復事件封包，如函數內捕捉到例外則回傳字串"0"</returns>
        public string V10_DeviceInit(string strPortName, bool bSetKeepReceiving, string strAssocid, string strLoftid, string strLoftLa, string strLoftLo, string strLoftName, string strSysid)
        {
            try
            {
                // ConnectDevice's result is not checked here. If the port did not open,
                // SerialPortSend writes nothing, but the JSON is still returned.
                SetComport(strPortName);
                ConnectDevice(true);
                // Turns degree notation into the form V10_DMStoInt32 parses: "121°30'15.5" first
                // becomes "121°30:15.5", then "121'30:15.5".
                strLoftLo = strLoftLo.Replace('\'', ':').Replace('°', '\'');
                strLoftLa = strLoftLa.Replace('\'', ':').Replace('°', '\'');
                int lo, la;
                // Both "0" gives zero coordinates. If both values contain ' they are read as
                // degrees, minutes and seconds; otherwise both are read as decimal degrees,
                // including when only one of them contains '.
                if (strLoftLo == "0" && strLoftLa == "0")
                {
                    lo = 0;
                    la = 0;
                }
                else if (strLoftLo.IndexOf('\'') != -1 && strLoftLa.IndexOf('\'') != -1)
                {
                    lo = Convert.ToInt32(V10_DMStoInt32(strLoftLo));
                    la = Convert.ToInt32(V10_DMStoInt32(strLoftLa));
                }
                else
                {
                    lo = Convert.ToInt32(V10_DDtoInt32(strLoftLo));
                    la = Convert.ToInt32(V10_DDtoInt32(strLoftLa));
                }

                #region DeviceInit
                // The checksum covers tx_id, "DeviceInit10", assoc, sysid and loft. loftName and
                // the coordinates are sent but not included in it.
                DeviceInitData_Params di_params = new DeviceInitData_Params
                {
                    assoc = strAssocid,
                    sysid = strSysid,
                    loft = strLoftid,
                    loftName = strLoftName,
                    lo = lo,
                    la = la,
                    checksum = Get32MD5One(tx_id.ToString() + "DeviceInit10" + strAssocid + strSysid + strLoftid)
                };

                DeviceInitData DeviceInit = new DeviceInitData
                {
                    id = tx_id,
                    method = "DeviceInit10",
                    @params = di_params
                };

                string strJson = JsonConvert.SerializeObject(DeviceInit);
                SerialPortSend(strJson, Method.Method_DeviceInit, bSetKeepReceiving);
                return strJson;
                #endregion
            }
            catch (Exception exc)
            {
                // Any exception, including failed number conversions, is shown and reported as
                // "0".
                MessageBox.Show(exc.Message);
                return "0";
            }
        }
        /// <summary>
        /// 設置設備基本資訊。
        /// </summary>
        /// <param name="strPortName">使用的串列埠連接埠號碼名稱(serai port)。</param>
        /// <param name="bSetKeepReceiving">true:取得序列埠資料後將保持連線。</param>
        /// <param name="strcity">Club's city.</param>
        /// <param name="strstreet">The street name for the club's address.</param>
        /// <param name="strphone">The telephone number for the club.</param>
        /// <param name="stremail">The email address for the club.</param>
        /// <returns>發送的Json格式字串。註:非回復事件封包，如函數內捕捉到例外則回傳字串"0"</returns>
        public string V10_MemSet(string strPortName, bool bSetKeepReceiving, string strcity, string strstreet, string strphone, string stremail)
        {
            try //modv1.2
            {
                SetComport(strPortName);
                ConnectDevice(true);
                #region MemSet
                // Only phone is included in the checksum, after tx_id and "MemData10".
                MemData_Params md_params = new MemData_Params
                {
                    city = strcity,
                    street = strstreet,
                    phone = strphone,
                    email = stremail,
                    checksum = Get32MD5One(tx_id.ToString() + "MemData10" + strphone)
                };
                MemData MemSet = new MemData
                {
                    id = tx_id,
                    method = "MemData10",
                    @params = md_params
                };
                string strJson = JsonConvert.SerializeObject(MemSet);

                SerialPortSend(strJson, Method.Method_MemData, bSetKeepReceiving);
                return strJson;
                #endregion
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
                return "0";
            }
        }
        /// <summary>
        /// 設定設備參數。
        /// </summary>
        /// <param name="strPortName">使用的串列埠連接埠號碼名稱(serai port)。</param>
        /// <param name="bSetKeepReceiving">true:取得序列埠資料後將保持連線。</param>
        /// <param name="strUrl">自動上傳的URL。</param>
        /// <param name="strUploadMode">上傳模式。</param>
        /// <param name="strApn">APN值。</param>
        /// <param name="strSMSCenter">SMS確認中心。</param>
        /// <param name="strClockmode">0:自動 / 1:手動確認校正時間。</param>
        /// <param name="strLoftMonitor">留鴿時間區間值。</param>
        /// <param name="strTimezone">時區值。頭部有（+ / -/ 無）字元。</param>
        /// <returns>發送的Json格式字串。註:非回復事件封包，如函數內捕捉到例外則回傳字串"0"</returns>
        public string V10_ParaSet(string strPortName, bool bSetKeepReceiving, string strUrl, string strUploadMode, string strApn, string strSMSCenter, string strClockmode, string strLoftMonitor, string strTimezone)
        {
            try
            {
                SetComport(strPortName);
                ConnectDevice(true);
                #region ParaSet
                // The checksum uses the raw uploadmode and loftmonitor text, not the parsed
                // numbers.
                ParaSet_Params ps_params = new ParaSet_Params
                {
                    host = strUrl,
                    uploadmode = strUploadMode,
                    apn = strApn,
                    smsCenter = strSMSCenter,
                    clockmode = strClockmode,
                    loftmonitor = Convert.ToUInt16(strLoftMonitor),
                    timezone = Convert.ToInt16(strTimezone),
                    checksum = Get32MD5One(tx_id.ToString() + "ParaSet10" + strUploadMode + strLoftMonitor)
                };
                ParaSet ParaSet = new ParaSet
                {
                    id = tx_id,
                    method = "ParaSet10",
                    @params = ps_params
                };
                string strJson = JsonConvert.SerializeObject(ParaSet);
                SerialPortSend(strJson, Method.Method_ParaSet, bSetKeepReceiving);
                return strJson;
                #endregion
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
                return "0";
            }
        }
        /// <summary>
        /// 設備連線後取得基本資訊。
        /// </summary>
        /// <param name="strPortName">使用的串列埠連接埠號碼名稱(serai port)。</param>
        /// <param name="bSetKeepReceiving">true:取得序列埠資料後將保持連線。</param>
        /// <param name="Data_DevInfoGet">取得設備基本資訊的封包Json字串。</param>
        /// <param name="showMsg">當為false則不顯示連線失敗訊息視窗</param>
        /// <returns>是否成功部署給出參數。成功(true)，反之(false)</returns>
        public bool V10_DevInfoGet(string strPortName, bool bSetKeepReceiving, out string Data_DevInfoGet, bool showMsg = true)
        {
            // Stays "0" unless the request is built. showMsg false hides only the port-open
            // failure box; other exceptions are still shown.
            Data_DevInfoGet = "0";
            try
            {
                SetComport(strPortName);
                //必須判斷連線結果，若連線失敗則不可以傳送。modv1.2
                if (this.ConnectDevice(showMsg))
                {
                    #region DevInfoGet
                    Checksum_Params di_params = new Checksum_Params
                    {
                        checksum = Get32MD5One(tx_id.ToString() + "DevInfoGet10")
                    };
                    Checksum DevInfoGet = new Checksum
                    {
                        id = tx_id,
                        method = "DevInfoGet10",
                        @params = di_params
                    };
                    Data_DevInfoGet = JsonConvert.SerializeObject(DevInfoGet);
                    SerialPortSend(Data_DevInfoGet, Method.Method_DevInfoGet, bSetKeepReceiving);
                    #endregion
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
                return false;
            }
        }
        /// <summary>
        /// 設定設備基本資訊。
        /// </summary>
        /// <param name="strPortName">使用的串列埠連接埠號碼名稱(serai port)。</param>
        /// <param name="bSetKeepReceiving">true:取得序列埠資料後將保持連線。</param>
        /// <param name="strDevTime">時間日期轉換為字串的型態(yyyy/MM/dd HH:mm:ss)。</param>
        /// <returns>發送的Json格式字串。註:非回復事件封包，如函數內捕捉到例外則回傳字串"0"</returns>
        public string V10_TimeSet(string strPortName, bool bSetKeepReceiving, string strDevTime)
        {
            try
            {
                SetComport(strPortName);
                ConnectDevice(true);
                // DateTime.Parse follows the current culture. The request name is "SetTime10", and
                // the checksum appends the millisecond value's text.
                DateTime devDateTime = DateTime.Parse(strDevTime);
                ulong time = V10_DatetoTimeStamp(devDateTime);
                #region TimeSet
                Time_Params ti_params = new Time_Params
                {
                    devTime = time,
                    checksum = Get32MD5One(tx_id.ToString() + "SetTime10" + time.ToString())
                };
                Time Time = new Time
                {
                    id = tx_id,
                    method = "SetTime10",
                    @params = ti_params
                };
                string strJson = JsonConvert.SerializeObject(Time);
                SerialPortSend(strJson, Method.Method_TimeSet, bSetKeepReceiving);
                return strJson;
                #endregion
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
                return "0";
            }
        }
        #endregion
        #region Pigeon
        /// <summary>
        /// 新增鴿子資料至設備。
        /// </summary>
        /// <param name="strPortName">使用的串列埠連接埠號碼名稱(serai port)。</param>
        /// <param name="bSetKeepReceiving">true:取得序列埠資料後將保持連線。</param>
        /// <param name="strPigeon">將發送Pigeon的物件資料封包字串。</param>
        /// <returns>發送的Json格式字串。註:非回復事件封包，如函數內捕捉到例外則回傳字串"0"</returns>
        public string V10_PigeonSet(string strPortName, bool bSetKeepReceiving, string strPigeon)
        {
            try
            {
                SetComport(strPortName);
                ConnectDevice(true);
                // The caller's JSON is sent unchanged: no id or checksum is added here, although
                // ConnectDevice has still advanced tx_id.
                SerialPortSend(strPigeon, Method.Method_PigeonData, bSetKeepReceiving);
                return strPigeon;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
                return "0";
            }
        }
        /// <summary>
        /// 設備刪除所有鴿資料。
        /// </summary>
        /// <param name="strPortName">使用的串列埠連接埠號碼名稱(serai port)。</param>
        /// <param name="bSetKeepReceiving">true:取得序列埠資料後將保持連線。</param>
        /// <param name="Data_PigeonAllDel">PigeonAllDel刪除鴿塔內鴿資料的Json格式字串。</param>
        /// <returns>是否成功部署給出參數。成功(true)，反之(false)</returns>
        public bool V10_PigeonAllDelete(string strPortName, bool bSetKeepReceiving, out string Data_PigeonAllDel)
        {
            // Stays "0" unless the port opened and the request was built, so a delete is never
            // reported as sent on a failed connection.
            Data_PigeonAllDel = "0";
            try
            {
                SetComport(strPortName);
                //必須判斷連線結果，警告要刪除鴿資料如果連線失敗則不可以刪除。modv1.2
                if (this.ConnectDevice(true))
                {
                    #region PigeonAllDel
                    Checksum_Params pad_params = new Checksum_Params()
                    {
                        checksum = Get32MD5One(tx_id.ToString() + "PigeonAllDel10")
                    };
                    PigeonAllDel PigeonAllDel = new PigeonAllDel
                    {
                        id = tx_id,
                        method = "PigeonAllDel10",
                        @params = pad_params
                    };
                    Data_PigeonAllDel = JsonConvert.SerializeObject(PigeonAllDel);
                    SerialPortSend(Data_PigeonAllDel, Method.Method_PigeonAllDel, bSetKeepReceiving);
                    #endregion
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
                return false;
            }
        }
        /// <summary>
        /// 設備查詢鴿子資料數量。
        /// </summary>
        /// <param name="strPortName">使用的串列埠連接埠號碼名稱(serai port)。</param>
        /// <param name="bSetKeepReceiving">true:取得序列埠資料後將保持連線。</param>
        /// <param name="strenum">未知參數。</param>
        /// <returns>發送的Json格式字串。註:非回復事件封包，如函數內捕捉到例外則回傳字串"0"</returns>
        public string V10_PigeonCount(string strPortName, bool bSetKeepReceiving, string strenum)
        {
            try
            {
                SetComport(strPortName);
                ConnectDevice(true);
                #region PigeonCount
                // The checksum covers tx_id, "PigeonCount10" and the enum text.
                PigeonCount_Params pc_params = new PigeonCount_Params
                {
                    @enum = strenum,
                    checksum = Get32MD5One(tx_id.ToString() + "PigeonCount10" + strenum)
                };
                PigeonCount PigeonCount = new PigeonCount
                {
                    id = tx_id,
                    method = "PigeonCount10",
                    @params = pc_params
                };
                string strJson = JsonConvert.SerializeObject(PigeonCount);
                SerialPortSend(strJson, Method.Method_PigeonCount, bSetKeepReceiving);
                return strJson;
                #endregion
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
                return "0";
            }
        }
        /// <summary>
        /// 設備讀取指定範圍鴿子對應所在序號HEX值資料。
        /// </summary>
        /// <param name="strPortName">使用的串列埠連接埠號碼名稱(serai port)。</param>
        /// <param name="bSetKeepReceiving">true:取得序列埠資料後將保持連線。</param>
        /// <param name="strOrderBegin">鴿子自動分配的序號HEX值起始。</param>
        /// <param name="strNum">讀取的鴿子資料數量。</param>
        /// <returns>發送的Json格式字串。註:非回復事件封包，如函數內捕捉到例外則回傳字串"0"</returns>
        public string V10_GetPigeonRecords(string strPortName, bool bSetKeepReceiving, string strOrderBegin, string strNum)
        {
            try
            {
                SetComport(strPortName);
                ConnectDevice(true);
                #region GetPigeonRecords
                // The checksum uses the begin and num text as given, not the parsed numbers, so
                // "05" and "5" give different checksums.
                PigeonRecords_Params pr_params = new PigeonRecords_Params
                {
                    begin = Convert.ToUInt16(strOrderBegin),
                    num = Convert.ToUInt16(strNum),
                    checksum = Get32MD5One(tx_id.ToString() + "PigeonRecords10" + strOrderBegin + strNum)
                };
                PigeonRecords GetPigeonRecords = new PigeonRecords
                {
                    id = tx_id,
                    method = "PigeonRecords10",
                    @params = pr_params
                };
                string strJson = JsonConvert.SerializeObject(GetPigeonRecords);
                SerialPortSend(strJson, Method.Method_PigeonRecords, bSetKeepReceiving);
                return strJson;
                #endregion
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
                return "0";
            }
        }
        #endregion
        #region Race
        /// <summary>
        /// 設備創建賽事。
        /// </summary>
        /// <param name="strPortName">使用的串列埠連接埠號碼名稱(serai port)。</param>
        /// <param name="bSetKeepReceiving">true:取得序列埠資料後將保持連線。</param>
        /// <param name="strRaceId">10位數內的賽事唯一值。</param>
        /// <param name="strRaceName">賽事名稱，例如(2009 3rd Joy Derby)。</param>
        /// <param name="strLiberCode">LiberCode。(AssocID-EventNo-LibertyNo)</param>
        /// <param name="strLiberLo">LiberLongitude值。</param>
        /// <param name="strLiberLa">LiberLatitude值。</param>
        /// <param name="strRaceTime">放鴿時間的時間戳。由1970/01/01 00:00:00.000到當下的秒數，最小有意義為毫秒，預估15位數。</param>
        /// <param name="strPreNom">Nomination參數，以true/false表示布林割分。</param>
        /// <returns>發送的Json格式字串。註:非回復事件封包，如函數內捕捉到例外則回傳字串"0"</returns>
        public string V10_CreateRace(string strPortName, bool bSetKeepReceiving, string strRaceId, string strRaceName, string strLiberCode, string strLiberLo, string strLiberLa, string strRaceTime, string strPreNom)
        {
            try
            {
                SetComport(strPortName);
                ConnectDevice(true);
                int lo, la;
                // Unlike V10_DeviceInit, no ° normalization happens here, so DMS input must
                // already use the ' and : form.
                if (strLiberLo == "0" && strLiberLa == "0")
                {
                    lo = 0;
                    la = 0;
                }
                else if (strLiberLo.IndexOf('\'') != -1 && strLiberLa.IndexOf('\'') != -1)
                {
                    lo = Convert.ToInt32(V10_DMStoInt32(strLiberLo));
                    la = Convert.ToInt32(V10_DMStoInt32(strLiberLa));
                }
                else
                {
                    lo = Convert.ToInt32(V10_DDtoInt32(strLiberLo));
                    la = Convert.ToInt32(V10_DDtoInt32(strLiberLa));
                }

                #region CreateRace
                // Only the race id and liberation code follow tx_id and "CreateRace10" in the
                // checksum.
                CreateRace_Params cr_params = new CreateRace_Params
                {
                    raceCode = strRaceId,
                    raceName = strRaceName,
                    liberCode = strLiberCode,
                    time = Convert.ToDouble(strRaceTime),
                    lo = lo,
                    la = la,
                    preNom = Convert.ToBoolean(strPreNom),
                    checksum = Get32MD5One(tx_id.ToString() + "CreateRace10" + strRaceId + strLiberCode)
                };
                CreateRace CreateRace = new CreateRace
                {
                    id = tx_id,
                    method = "CreateRace10",
                    @params = cr_params
                };
                string strJson = JsonConvert.SerializeObject(CreateRace);
                SerialPortSend(strJson, Method.Method_CreateRace, bSetKeepReceiving);
                return strJson;
                #endregion
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
                return "0";
            }
        }
        /// <summary>
        /// 設備讀取賽事清單。
        /// </summary>
        /// <param name="strPortName">使用的串列埠連接埠號碼名稱(serai port)。</param>
        /// <param name="bSetKeepReceiving">true:取得序列埠資料後將保持連線。</param>
        /// <returns>發送的Json格式字串。註:非回復事件封包，如函數內捕捉到例外則回傳字串"0"</returns>
        public string V10_RaceList(string strPortName, bool bSetKeepReceiving)
        {
            try
            {
                SetComport(strPortName);
                ConnectDevice(true);
                #region RaceList
                // The checksum covers only tx_id and the method name.
                Checksum_Params rl_params = new Checksum_Params
                {
                    checksum = Get32MD5One(tx_id.ToString() + "RaceList10")
                };
                Checksum RaceList = new Checksum
                {
                    id = tx_id,
                    method = "RaceList10",
                    @params = rl_params
                };
                string strJson = JsonConvert.SerializeObject(RaceList);
                SerialPortSend(strJson, Method.Method_RaceList, bSetKeepReceiving);
                return strJson;
                #endregion
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
                return "0";
            }
        }
        /// <summary>
        /// 設備讀取指定賽事詳情。此方法用於此版本Legacy功能沒必要，未來可直接以RaceList10讀取全部賽事而此方法功能是用於讀取單一賽事詳情，故保留此方法與功能。
        /// </summary>
        /// <param name="strPortName">使用的串列埠連接埠號碼名稱(serai port)。</param>
        /// <param name="bSetKeepReceiving">true:取得序列埠資料後將保持連線。</param>
        /// <param name="strRaceId">10位數內的賽事唯一值。</param>
        /// <returns>發送的Json格式字串。註:非回復事件封包，如函數內捕捉到例外則回傳字串"0"</returns>
        public string V10_RaceGet(string strPortName, bool bSetKeepReceiving, string strRaceId)
        {
            try
            {
                SetComport(strPortName);
                ConnectDevice(true);
                #region RaceGet
                // The race id follows tx_id and "RaceGet10" in the checksum.
                RaceCode_Params rg_params = new RaceCode_Params
                {
                    raceCode = strRaceId,
                    checksum = Get32MD5One(tx_id.ToString() + "RaceGet10" + strRaceId)
                };
                RaceCode RaceGet = new RaceCode
                {
                    id = tx_id,
                    method = "RaceGet10",
                    @params = rg_params
                };
                string strJson = JsonConvert.SerializeObject(RaceGet);
                SerialPortSend(strJson, Method.Method_RaceList, bSetKeepReceiving);
                return strJson;
                #endregion
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
                return "0";
            }
        }
        /// <summary>
        /// 刪除設備儲存的指定賽事。
        /// </summary>
        /// <param name="strPortName">使用的串列埠連接埠號碼名稱(serai port)。</param>
        /// <param name="bSetKeepReceiving">true:取得序列埠資料後將保持連線。</param>
        /// <param name="strRaceId">10位數內的賽事唯一值。</param>
        /// <returns>發送的Json格式字串。註:非回復事件封包，如函數內捕捉到例外則回傳字串"0"</returns>
        public string V10_RaceDel(string strPortName, bool bSetKeepReceiving, string strRaceId)
        {
            try
            {
                SetComport(strPortName);
                ConnectDevice(true);
                #region RaceDel
                // A result 0 reply to this request falls to the handler's default case and reports
                // "OK !\r".
                RaceCode_Params rd_params = new RaceCode_Params()
                {
                    raceCode = strRaceId,
                    checksum = Get32MD5One(tx_id.ToString() + "RaceDel10" + strRaceId)
                };
                RaceCode RaceDel = new RaceCode
                {
                    id = tx_id,
                    method = "RaceDel10",
                    @params = rd_params
                };
                string strJson = JsonConvert.SerializeObject(RaceDel);
                SerialPortSend(strJson, Method.Method_RaceDel, bSetKeepReceiving);
                return strJson;
                #endregion
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
                return "0";
            }
        }
        #endregion
        #region Action
        /// <summary>
        /// 設備取得已在此設備管理Dead Box讀卡時間至鴿塔與俱樂部反轉時間。
        /// </summary>
        /// <param name="strPortName">使用的串列埠連接埠號碼名稱(serai port)。</param>
        /// <param name="bSetKeepReceiving">true:取得序列埠資料後將保持連線。</param>
        /// <param name="strRaceId">賽事ID(唯一值)。</param>
        /// <returns>發送的MarkedList Json格式字串。註:非回復事件封包，如函數內捕捉到例外則回傳字串"0"</returns>
        public string V10_MarkedList(string strPortName, bool bSetKeepReceiving, string strRaceId)
        {
            try
            {
                SetComport(strPortName);
                ConnectDevice(true);
                #region MarkedList
                // The checksum covers tx_id, "MarkedList10" and the race id.
                RaceCode_Params ml_params = new RaceCode_Params
                {
                    raceCode = strRaceId,
                    checksum = Get32MD5One(tx_id.ToString() + "MarkedList10" + strRaceId)
                };
                RaceCode MarkedList = new RaceCode
                {
                    id = tx_id,
                    method = "MarkedList10",
                    @params = ml_params
                };
                string strJson = JsonConvert.SerializeObject(MarkedList);
                SerialPortSend(strJson, Method.Method_MarkedList, bSetKeepReceiving);
                return strJson;
                #endregion
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
                return "0";
            }
        }
        /// <summary>
        /// 設備取得指定賽事Dead Box讀卡時間鴿資料範圍。
        /// </summary>
        /// <param name="strPortName">使用的串列埠連接埠號碼名稱(serai port)。</param>
        /// <param name="bSetKeepReceiving">true:取得序列埠資料後將保持連線。</param>
        /// <param name="strRaceId">賽事ID(唯一值)。</param>
        /// <param name="strOrderBegin">讀取鴿子資料的起始序0H號。</param>
        /// <param name="strNum">讀取鴿子資料的數量。</param>
        /// <returns>回復Json字串。註:非回復事件封包，如函數內捕捉到例外則回傳字串"0"</returns>
        public string V10_MarkedRecords(string strPortName, bool bSetKeepReceiving, string strRaceId, string strOrderBegin, string strNum)
        {
            try
            {
                SetComport(strPortName);
                ConnectDevice(true);
                #region MarkedRecords
                // The checksum appends the race id, begin and num text in that order after tx_id
                // and "MarkedRecords10".
                GetRecords_Params mr_params = new GetRecords_Params
                {
                    raceCode = strRaceId,
                    begin = Convert.ToUInt16(strOrderBegin),
                    num = Convert.ToUInt16(strNum),
                    checksum = Get32MD5One(tx_id.ToString() + "MarkedRecords10" + strRaceId + strOrderBegin + strNum)
                };
                GetRecords MarkedRecords = new GetRecords
                {
                    id = tx_id,
                    method = "MarkedRecords10",
                    @params = mr_params
                };
                string strJson = JsonConvert.SerializeObject(MarkedRecords);
                SerialPortSend(strJson, Method.Method_MarkedRecords, bSetKeepReceiving);
                return strJson;
                #endregion
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
                return "0";
            }
        }
        /// <summary>
        /// 設備取得指定賽事鴿到時間資料(Flydate、Arrival Time)。到俱樂部反轉時間使用。
        /// </summary>
        /// <param name="strPortName">使用的串列埠連接埠號碼名稱(serai port)。</param>
        /// <param name="bSetKeepReceiving">true:取得序列埠資料後將保持連線。</param>
        /// <param name="strRaceId">賽事ID(唯一值)。</param>
        /// <returns>發送的Json格式字串。註:非回復事件封包，如函數內捕捉到例外則回傳字串"0"</returns>
        public string V10_ArriveList(string strPortName, bool bSetKeepReceiving, string strRaceId)
        {
            try
            {
                SetComport(strPortName);
                ConnectDevice(true);
                #region ArriveList
                // The checksum covers tx_id, "ArriveList10" and the race id.
                RaceCode_Params al_params = new RaceCode_Params
                {
                    raceCode = strRaceId,
                    checksum = Get32MD5One(tx_id.ToString() + "ArriveList10" + strRaceId)
                };
                RaceCode ArriveList = new RaceCode
                {
                    id = tx_id,
                    method = "ArriveList10",
                    @params = al_params
                };
                string strJson = JsonConvert.SerializeObject(ArriveList);
                SerialPortSend(strJson, Method.Method_ArriveList, bSetKeepReceiving);
                return strJson;
                #endregion
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
                return "0";
            }
        }
        /// <summary>
        /// 設備取得指定賽事鴿資料。
        /// </summary>
        /// <param name="strPortName">使用的串列埠連接埠號碼名稱(serai port)。</param>
        /// <param name="bSetKeepReceiving">true:取得序列埠資料後將保持連線。</param>
        /// <param name="strRaceId">賽事ID(唯一值)。</param>
        /// <param name="strOrderBegin">讀取鴿子資料的起始序0H號。</param>
        /// <param name="strNum">讀取鴿子資料的數量。</param>
        /// <returns>發送的Json格式字串。註:非回復事件封包，如函數內捕捉到例外則回傳字串"0"</returns>
        public string V10_GetRecords(string strPortName, bool bSetKeepReceiving, string strRaceId, string strOrderBegin, string strNum)
        {
            try
            {
                SetComport(strPortName);
                ConnectDevice(true);
                #region GetRecords
                // Same body and checksum layout as V10_MarkedRecords, with "GetRecords10" as the
                // method name.
                GetRecords_Params gr_params = new GetRecords_Params()
                {
                    raceCode = strRaceId,
                    begin = Convert.ToUInt16(strOrderBegin),
                    num = Convert.ToUInt16(strNum),
                    checksum = Get32MD5One(tx_id.ToString() + "GetRecords10" + strRaceId + strOrderBegin + strNum)
                };
                GetRecords GetRecords = new GetRecords
                {
                    id = tx_id,
                    method = "GetRecords10",
                    @params = gr_params
                };
                string strJson = JsonConvert.SerializeObject(GetRecords);
                SerialPortSend(strJson, Method.Method_GetRecords, bSetKeepReceiving);
                return strJson;
                #endregion
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
                return "0";
            }
        }
        #endregion
        #region &功能函數&
        #region 換算程式
        /// <summary>
        /// 度,分,秒轉換
        /// </summary>
        /// <param name="strDMS">經緯度DMS格式 +-000'00:00.00000 or +-00°00'00.00000</param>
        /// <returns>int值</returns>
        public static int V10_DMStoInt32(string strDMS)
        {
            try
            {
                // +-000'00:00.00000
                // DMS，我們把其轉換成ms 數值後再回傳
                string reto = "";
                // The result is signed milliseconds of arc. Example: "+121'30:15.5" gives 121×3
                // 600 000 + 30×60 000 + 15.5×1 000 = 437415500.
                bool IsMinus = false;

                strDMS = strDMS.Trim();

                // 是否為負數?
                if (strDMS.IndexOf('W') != -1 || strDMS.IndexOf('S') != -1 || strDMS[0] == '-')
                    IsMinus = true;

                // The first character is treated as a sign or hemisphere prefix and split away.
                // The text kept runs up to the next occurrence of that same character:
                // "+121'30:15.5" becomes "121'30:15.5".
                strDMS = strDMS.Split(strDMS[0])[1];
                // 000'00:00.00000
                // 000°00'00.00000

                if (strDMS.IndexOf('\'') != -1 && strDMS.IndexOf(':') != -1 &&
                    (strDMS.IndexOf('.') != -1 || strDMS.IndexOf(',') != -1))
                {
                    double G, M, S;

                    // Degrees and minutes parse with the current culture and seconds with the
                    // invariant culture, so the seconds must use '.' as the decimal mark.
                    if (double.TryParse(strDMS.Split('\'')[0], out G)
                        &&
                        double.TryParse(strDMS.Split('\'')[1].Split(':')[0], out M)
                        &&
                        double.TryParse(strDMS.Split('\'')[1].Split(':')[1], NumberStyles.Float, CultureInfo.InvariantCulture, out S))
                    {
                        reto = Math.Round((G * 60 * 60 * 1000) + (M * 60 * 1000) + (S * 1000)).ToString(CultureInfo.InvariantCulture);

                        if (IsMinus)
                            reto = "-" + reto;
                    }
                }

                // If the format check or a parse failed, reto is still "", so Convert.ToInt32
                // throws and the catch returns 0. Results beyond int range, about 596 degrees,
                // also end at 0.
                return Convert.ToInt32(reto);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
                return 0;
            }
        }
        /// <summary>
        /// 度,分,秒轉換
        /// </summary>
        /// <param name="strDD">經緯度DD格式 +-000.00000</param>
        /// <returns>int值</returns>
        public static int V10_DDtoInt32(string strDD)
        {
            try
            {
                // DMS，我們把其轉換成ms 數值後再回傳
                string reto = "";
                bool IsMinus = false;

                strDD = strDD.Trim();

                // 是否為負數?
                if (strDD.IndexOf('W') != -1 || strDD.IndexOf('S') != -1 || strDD[0] == '-')
                    IsMinus = true;

                // The same prefix removal as V10_DMStoInt32: "+25.03375" becomes "25.03375".
                strDD = strDD.Split(strDD[0])[1];

                if (strDD.IndexOf('.') != -1)
                {
                    double DD;

                    if (double.TryParse(strDD, out DD))
                    {
                        // Decimal degrees to milliseconds of arc: 25.03375 × 3 600 000 = 90121500.
                        reto = Math.Round(DD * 60 * 60 * 1000).ToString(CultureInfo.InvariantCulture);

                        if (IsMinus)
                            reto = "-" + reto;
                    }
                }

                return Convert.ToInt32(reto);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
                return 0;
            }
        }
        /// <summary>
        /// 轉換DateTime到設備時間
        /// </summary>
        /// <param name="dateTime">待轉換為設備時間的DateTime物件。</param>
        /// <returns>轉換過後的設備時間ulong型態數字。</returns>
        public static ulong V10_DatetoTimeStamp(DateTime dateTime)
        {
            try
            {
                // The epoch 1970-01-01 is passed through TimeZone.CurrentTimeZone.ToLocalTime
                // before subtracting, so the input is measured against that local-time view of the
                // epoch.
                DateTime utcTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
                // TotalSeconds is cut to a whole number before multiplying by 1000, so 10.7
                // seconds gives 10000 and never 10700.
                ulong Default = (ulong)(dateTime - utcTime).TotalSeconds * 1000;
                return Default;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
                return 0;
            }
        }
        /// <summary>
        /// 轉換經過OTG設備毫秒時間為DateTime字串型態。
        /// </summary>
        /// <param name="devTime">待轉換為DateTime的設備時間。</param>
        /// <returns>DateTime的格式字串(yyyy/MM/dd HH:mm:ss.fff)。</returns>
        public static string V10_TimeStamptoDate(double devTime)
        {
            try
            {
                // The value is read as milliseconds after the UTC epoch and formatted with no
                // local-time conversion: 1500 gives "1970/01/01 00:00:01.500". A value out of
                // DateTime's range makes AddMilliseconds throw, and DefaultTime is returned.
                DateTime Default_UTC = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                DateTime Default_Date = Default_UTC.AddMilliseconds(devTime);
                string Date = Default_Date.ToString("yyyy/MM/dd HH:mm:ss.fff");
                return Date;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
                return DefaultTime;
            }
        }
        /// <summary>
        /// 合併JSON物件
        /// </summary>
        /// <param name="objects">JSON物件陣列</param>
        /// <param name="result">string ref參數</param>
        /// <returns>回傳為boolean, true:成功/false:失敗</returns>
        public static bool MergeJson(JObject[] objects, out string result)
        {
            // objects[0] is the base and is changed in place. The caller adds a segment before any
            // merge, so the array is never empty there.
            result = string.Empty;
            JObject res = objects[0];
            JObject resParams = res["params"] as JObject;
            string checksum = (string)resParams["checksum"];
            for (int i = 1; i < objects.Length; ++i)
            {
                // Every later segment must carry the first segment's checksum. On a mismatch the
                // method returns false and result stays empty.
                if (checksum != (objects[i]["params"] as JObject)["checksum"].ToString())
                    return false;
                // 取得原封包params物件下的所有屬性，並且填到要回傳的封包params物件內
                foreach (var item in (objects[i]["params"] as JObject).Properties())
                {
                    // Later segments overwrite keys with the same name. {"a":1,"checksum":"X"}
                    // followed by {"b":2,"checksum":"X"} gives {"a":1,"checksum":"X","b":2}.
                    resParams[item.Name] = item.Value;
                }
            }
            res.Remove("seq"); // 刪除seq屬性
            // Formatting.None writes the merged object as compact one-line JSON.
            result = res.ToString(Formatting.None, null);
            return true;
        }
        #endregion
        /// <summary>
        /// 將字串轉換為MD5編碼。
        /// </summary>
        /// <param name="source">要轉換成md5的字串。</param>
        /// <returns>取得字串的MD5編碼字串(大寫)。</returns>
        public string Get32MD5One(string source)
        {
            // Only the first 4 of the 16 MD5 bytes are used, written as 8 hex digits and then
            // uppercased.
            using (MD5 md5 = MD5.Create())
            {
                // 字串轉換為md5編碼之後，將編碼後的byte陣列的前4碼轉換為大寫格式
                byte[] bytes = md5.ComputeHash(Encoding.UTF8.GetBytes(source));
                StringBuilder builder = new StringBuilder();
                for (int i = 0; i < 4; ++i)
                {
                    builder.Append(bytes[i].ToString("x2"));
                }
                string md5_str = builder.ToString();
                return md5_str.ToUpper();
            }
        }
        /// <summary>
        /// TX_ID值在讀取(接收)與傳送(發送)同樣為累加的十進制數。
        /// </summary>
        public static void IdCount()
        {
            // The ushort increment wraps from 65535 to 0.
            tx_id++;
        }
        #endregion
    }
}
