/*
 * Talks to a device over a serial port using byte frames. Each command is built in the shared
 * _cmdBuff as a header byte, a second header byte, a command byte, a length byte and a payload.
 * SendCmd appends an additive checksum and writes the frame, and ReadResponse polls for the reply,
 * checks its checksum and status byte, and returns the payload. DeviceInit reads _deviceId and
 * _deviceRandom, so GetDeviceID and ExchangeRandom must run before it. JSON commands are signed
 * with a truncated MD5 of the text plus _sessionKey, and their replies are checked the same way.
 * All methods share the two buffers and their lengths, so only one exchange may run at a time.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO.Ports;
using System.Security.Cryptography;
using System.Threading;
using Newtonsoft.Json;

namespace PigeonEuropeanVersion {
    class PigeonDevice {
        /// <summary>
        /// Raised after a frame has been written; the frame is still in _cmdBuff, and _cmdLen by
        /// then includes the checksum byte.
        /// </summary>
        public delegate void OnSendCmdCallbace();
        public event OnSendCmdCallbace OnSendCmd;


        /// <summary>
        /// Raised as soon as a complete reply frame has arrived, before its checksum and status are
        /// checked, so it also fires for replies that then throw.
        /// </summary>
        public delegate void OnReceivedCallbace();
        public event OnReceivedCallbace OnReceived;

        /// <summary>
        /// Receives each JSON command text before SendJsonCmd encodes and frames it.
        /// </summary>
        public delegate void OnJsonCreatedCallbace(String json);
        public event OnJsonCreatedCallbace OnJsonCreated;

        /// <summary>
        /// ReadJsonResponse calls this without checking for subscribers, so a handler has to be
        /// attached before any JSON reply is read.
        /// </summary>
        public delegate void OnJsonReceivedCallbace(String json);
        public event OnJsonReceivedCallbace OnJsonReceived;

        private SerialPort _port;
        /// <summary>
        /// Sent to the device by ExchangeRandom and mixed into the DeviceInit digest source; both
        /// read exactly 4 bytes from it.
        /// </summary>
        public byte[] _pcRandom = new byte[4];
        /// <summary>
        /// Holds the 4 raw id bytes from GetDeviceID's reply, or zeros if that reply was short;
        /// DeviceInit mixes them into its digest.
        /// </summary>
        public byte[] _deviceId = new byte[4];
        public byte[] _deviceRandom = new byte[4];
        /// <summary>
        /// These 8 bytes are appended to the JSON text before hashing, both when SendJsonCmd signs
        /// a command and when ReadJsonResponse checks a reply.
        /// </summary>
        public byte[] _sessionKey = new byte[8];
        /// <summary>
        /// When false, ReadJsonResponse skips the digest comparison but still strips the last 4
        /// payload bytes.
        /// </summary>
        public bool CheckMD5 { get; set; } = true;
        /// <summary>
        /// Every command resets _cmdLen to 0 and refills the buffer from index 0. The header,
        /// payload, any digest and the checksum byte together must fit in 255 bytes, or a write
        /// past the end throws IndexOutOfRangeException.
        /// </summary>
        public byte[] _cmdBuff = new byte[255];
        public int _cmdLen = 0;
        /// <summary>
        /// ReadResponse resets _rspLen for each reply and fails if 255 bytes arrive without a
        /// complete frame.
        /// </summary>
        public byte[] _rspBuff = new byte[255];
        public int _rspLen = 0;
        /// <summary>
        /// When set, SetLoftInfo and SetClubInfo add a cache flag to the caller's parameter
        /// dictionary.
        /// </summary>
        public bool _bCache = false;
        /// <summary>
        /// Zero turns request ids off; any other value is sent as id and then incremented once per
        /// JSON command.
        /// </summary>
        public int _jsonId = 0;
        /// <summary>
        /// Chooses whether CreateJsonCmd nests the parameters under params or copies them to the
        /// top level.
        /// </summary>
        public bool _paramsMode = false;

        /// <summary>
        /// Set to Y only when Open creates a new port; Close leaves it unchanged.
        /// </summary>
        public String COMStatus;
        /// <summary>
        /// A port is created only when none exists, so port and baud are ignored on later calls
        /// until Close has dropped the old port. An existing port that is closed is reopened with
        /// its earlier settings.
        /// </summary>
        public void Open(string port, int baud) {
            if (_port == null) {
                _port = new SerialPort(port, baud); //串口号/波特率
                COMStatus = "Y";
            }
            if (!_port.IsOpen)
                _port.Open();
        }
        /// <summary>
        /// After this, SendCmd does nothing and ReadResponse throws Communication abnormal until
        /// Open runs again.
        /// </summary>
        public void Close() {
            if (_port != null) {
                _port.Close();
                _port = null;
            }
        }

        /**
         * 清空缓冲区
         */
        public void Clear() {
            // Drains the waiting bytes so stale data is not taken as the start of the next reply;
            // any exception during the drain is swallowed.
            try {
                if (_port != null) {
                    while (_port.BytesToRead > 0) {
                        ReadByte();
                    }
                }
            } catch (Exception) {

            }
        }

        private byte ReadByte() {
            int c = _port.ReadByte();

            return (byte)c;
        }

        private string ReadJsonResponse() {
            // The reply payload is UTF-8 JSON followed by 4 check bytes. These must equal the
            // first 4 bytes of the MD5 of the JSON bytes followed by the 8 session key bytes,
            // mirroring SendJsonCmd. Example: a 20-byte payload holds 16 JSON bytes, which are
            // hashed as 24 bytes together with the key.
            byte[] data = ReadResponse();
            if (data.Length < 4) {
                throw new Exception("Protocol format error!");
            }
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            // Holds the JSON bytes, then the session key, so pos ends at data.Length + 4.
            byte[] src = new byte[data.Length - 4 + 8];
            int pos = 0;
            for (int i = 0; i < data.Length - 4; i++) {
                src[pos++] = data[i];
            }
            for (int i = 0; i < 8; i++) {
                src[pos++] = _sessionKey[i];
            }

            if (CheckMD5) {
                byte[] resultData = md5.ComputeHash(src, 0, pos);
                // Compares the four leading digest bytes with the four trailing payload bytes, in
                // order.
                if (resultData[0] != data[data.Length - 4] || resultData[1] != data[data.Length - 3] || resultData[2] != data[data.Length - 2] || resultData[3] != data[data.Length - 1]) {
                    throw new Exception("md5 verify failed!");
                }
            }

            string txt = Encoding.UTF8.GetString(data, 0, data.Length - 4);
            OnJsonReceived(txt);
            return txt;
        }

        /// <summary>
        /// Polls up to 40 times. Each round drains everything available, then sleeps 50 ms, so a
        /// reply gets about 2 seconds of sleep time to complete. A frame is header, second byte,
        /// command and length L, then L bytes starting with the status byte, then the checksum.
        /// </summary>
        private byte[] ReadResponse() {
            _rspLen = 0;
            if (_port != null) {
                for (int i = 0; i < 40; i++) {
                    while (_port.BytesToRead > 0) {
                        int c = _port.ReadByte();
                        // Fails once 255 bytes have arrived without completing a frame.
                        if (_rspLen >= _rspBuff.Length) {
                            throw new Exception("Communication abnormal");
                        }
                        _rspBuff[_rspLen++] = (byte)c;
                        // The frame is complete when _rspLen equals L + 5, and its last byte must
                        // equal the byte-wrapped sum of all earlier bytes. Example: a length byte
                        // of 9 completes the frame at 14 bytes, with status at index 4, 8 payload
                        // bytes at 5 to 12 and the checksum at 13.
                        if (_rspLen >= 6 && _rspLen - 5 == _rspBuff[3]) {
                            if (OnReceived != null)
                                OnReceived();
                            //crc verify
                            if (_rspBuff[_rspLen - 1] != GetFCS(_rspBuff, _rspLen - 1)) {
                                throw new Exception("CRC Error");
                            }
                            // A nonzero status aborts with its value in two hex digits in the
                            // message.
                            if (_rspBuff[4] != 0) {
                                throw new Exception("Status Error:" + _rspBuff[4].ToString("X2"));
                            }
                            if (_rspBuff[3] < 1) {
                                throw new Exception("Protocol format error!");
                            }
                            // Returns only the L - 1 bytes after the status; header, status and
                            // checksum are dropped.
                            byte[] data = new byte[_rspBuff[3] - 1];
                            Array.Copy(_rspBuff, 5, data, 0, data.Length);
                            return data;
                        }
                    }

                    Thread.Sleep(50);
                }
            }

            // Reached when the port is null or no frame completed within the polling rounds.
            throw new Exception("Communication abnormal");
        }


        /// <summary>
        /// Does nothing when there is no port. The input buffer is drained just before writing, so
        /// only bytes arriving after this command are read as its reply.
        /// </summary>
        private void SendCmd() {
            if (_port != null) {
                // The checksum is appended, so _cmdLen grows by one. Example: for RouterInit's 6c
                // 00 a0 02 00 00 the sum is 0x10E, stored as 0x0E.
                byte crc = GetFCS(_cmdBuff, _cmdLen);
                _cmdBuff[_cmdLen++] = crc;

                Clear();
                _port.Write(_cmdBuff, 0, _cmdLen);

                if (OnSendCmd != null)
                    OnSendCmd();
            }
        }



        /**
         * 计算校验码
         */
        private byte GetFCS(byte[] data, int count) {
            // Byte addition wraps, so the result is the sum of the first count bytes modulo 256.
            byte crc = 0x00;

            for (int j = 0; j < count; j++) {
                crc += data[j];
            }

            return crc;
        }

        /**
         * 计算校验码
         */
        private byte GetFCS(byte[] data) {
            // Same sum over every byte except the last, for an array whose final slot holds the
            // checksum.
            byte crc = 0x00;

            for (int j = 0; j < data.Length - 1; j++) {
                crc += data[j];
            }

            return crc;
        }

        /// <summary>
        /// Sends the 4 bytes of _pcRandom with command C1 and needs at least 8 reply bytes. The
        /// first 4 are the device random, copied to both _deviceRandom and the caller's
        /// deviceRandom. The next 4 are copied to md5. Both arrays must hold at least 4 bytes.
        /// </summary>
        public void ExchangeRandom(byte[] deviceRandom, byte[] md5) {
            _cmdLen = 0;
            _cmdBuff[_cmdLen++] = 0x6c;
            _cmdBuff[_cmdLen++] = 0x21;
            _cmdBuff[_cmdLen++] = 0xC1;
            _cmdBuff[_cmdLen++] = 0x04;
            _cmdBuff[_cmdLen++] = _pcRandom[0];
            _cmdBuff[_cmdLen++] = _pcRandom[1];
            _cmdBuff[_cmdLen++] = _pcRandom[2];
            _cmdBuff[_cmdLen++] = _pcRandom[3];

            SendCmd();

            byte[] data = ReadResponse();
            if (data.Length < 8) {
                throw new Exception("Protocol format error!");
            }
            _deviceRandom[0] = deviceRandom[0] = data[0];
            _deviceRandom[1] = deviceRandom[1] = data[1];
            _deviceRandom[2] = deviceRandom[2] = data[2];
            _deviceRandom[3] = deviceRandom[3] = data[3];
            md5[0] = data[4];
            md5[1] = data[5];
            md5[2] = data[6];
            md5[3] = data[7];

        }

        /// <summary>
        /// Only the first 4 MD5 bytes of md5Src are written, so target needs room for offset + 4
        /// bytes.
        /// </summary>
        private void ComputeMD5(byte[] md5Src, byte[] target, int offset) {

            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            byte[] sessionKeyMD5 = md5.ComputeHash(md5Src);
            target[offset] = sessionKeyMD5[0];
            target[offset + 1] = sessionKeyMD5[1];
            target[offset + 2] = sessionKeyMD5[2];
            target[offset + 3] = sessionKeyMD5[3];

        }


        /// <summary>
        /// Sends command C2 with the text loftNumber,password followed by a 4-byte digest, then
        /// waits for a reply whose status must be zero.
        /// </summary>
        public void DeviceInit(string loftNumber, string password) {

            String text = loftNumber + "," + password;

            int pos = 0;

            // The digest source is the text, _pcRandom, _deviceRandom, _deviceId and the 7
            // characters of extraKey. Example: loft 123 and password ab give the 6-character text
            // 123,ab and a 25-byte source.
            byte[] sessionKeySrc = new byte[text.Length + 4 + 4 + 4 + 7];

            pos = 0;
            for (int i = 0; i < text.Length; i++) {
                // Each char is cast to a byte, which keeps only its low 8 bits, so the text should
                // be ASCII; the frame payload below uses the same cast.
                sessionKeySrc[pos++] = (byte)text[i];
            }
            for (int i = 0; i < 4; i++) {
                sessionKeySrc[pos++] = _pcRandom[i];
            }
            for (int i = 0; i < 4; i++) {
                sessionKeySrc[pos++] = _deviceRandom[i];
            }
            for (int i = 0; i < 4; i++) {
                sessionKeySrc[pos++] = _deviceId[i];
            }
            string extraKey = "KEY_PH7";
            for (int i = 0; i < extraKey.Length; i++) {
                sessionKeySrc[pos++] = (byte)extraKey[i];
            }
            _cmdLen = 0;
            _cmdBuff[_cmdLen++] = 0x6c;
            _cmdBuff[_cmdLen++] = 0x21;
            _cmdBuff[_cmdLen++] = 0xc2;
            // The length counts the text plus the 4 digest bytes but not the checksum.
            _cmdBuff[_cmdLen++] = (byte)(text.Length + 4);
            for (int i = 0; i < text.Length; i++) {
                _cmdBuff[_cmdLen++] = (byte)text[i];
            }
            ComputeMD5(sessionKeySrc, _cmdBuff, _cmdLen);
            _cmdLen += 4;

            SendCmd();

            ReadResponse();
        }


        /// <summary>
        /// Frames the UTF-8 text under command C0 with a length of text bytes + 4, followed by the
        /// first 4 MD5 bytes of the text and session key. The reply is not read here; each caller
        /// follows with ReadJsonResponse. Since 4 + N + 4 + 1 must stay within 255, the text can be
        /// at most 246 bytes.
        /// </summary>
        public void SendJsonCmd(String jsonText) {
            if (OnJsonCreated != null)
                OnJsonCreated(jsonText);

            byte[] jsonTextBytes = Encoding.UTF8.GetBytes(jsonText);
            _cmdLen = 0;
            byte[] md5src = new byte[jsonTextBytes.Length + 8];
            _cmdBuff[_cmdLen++] = 0x6c;
            _cmdBuff[_cmdLen++] = 0x21;
            _cmdBuff[_cmdLen++] = 0xc0;
            _cmdBuff[_cmdLen++] = (byte)(jsonTextBytes.Length + 4);
            Array.Copy(jsonTextBytes, 0, _cmdBuff, 4, jsonTextBytes.Length);
            _cmdLen += jsonTextBytes.Length;

            Array.Copy(jsonTextBytes, 0, md5src, 0, jsonTextBytes.Length);
            Array.Copy(_sessionKey, 0, md5src, jsonTextBytes.Length, 8);
            ComputeMD5(md5src, _cmdBuff, _cmdLen);
            _cmdLen += 4;

            SendCmd();
        }

        /// <summary>
        /// Returns the verified reply JSON unparsed; GetParams and GetClubInfo follow the same
        /// pattern with their own method names.
        /// </summary>
        public String GetLoftInfo(List<string> fields) {


            Dictionary<string, object> para = new Dictionary<string, object>();
            para.Add("fields", fields);
            SendJsonCmd(CreateJsonCmd("getLoftInfo", para));


            return ReadJsonResponse();
        }
        public String GetParams(List<string> fields) {

            Dictionary<string, object> para = new Dictionary<string, object>();
            para.Add("fields", fields);
            SendJsonCmd(CreateJsonCmd("getParams", para));

            return ReadJsonResponse();
        }
        public String GetClubInfo(List<string> fields) {
            Dictionary<string, object> para = new Dictionary<string, object>();
            para.Add("fields", fields);
            SendJsonCmd(CreateJsonCmd("getClubInfo", para));


            return ReadJsonResponse();
        }

        /// <summary>
        /// Collects an optional id, the method and the parameters in one dictionary, then
        /// serialises it with JsonExParser. Example: with _jsonId 5, _paramsMode false and fields
        /// [a], the nodes are id 5, method getParams and fields, and _jsonId becomes 6. A flattened
        /// parameter named method, or id while ids are on, makes Dictionary.Add throw.
        /// </summary>
        private string CreateJsonCmd(string method, Dictionary<string, object> para) {
            Dictionary<string, object> nodes = new Dictionary<string, object>();
            if (_jsonId != 0) {
                nodes.Add("id", _jsonId++);
            }
            nodes.Add("method", method);
            if (_paramsMode) {
                nodes.Add("params", para);
            } else {
                foreach (string key in para.Keys) {
                    nodes.Add(key, para[key]);
                }
            }
            return JsonExParser.toJsonString(nodes);
        }

        /// <summary>
        /// The cache flag is added to the caller's own dictionary, so passing the same dictionary
        /// twice makes Add throw on the existing key. The reply is checked, then its text is
        /// discarded.
        /// </summary>
        public void SetLoftInfo(Dictionary<string, object> para) {
            if (_bCache) {
                para.Add("cache", true);
            }

            SendJsonCmd(CreateJsonCmd("setLoftInfo", para));

            ReadJsonResponse();
        }
        /// <summary>
        /// Unlike SetLoftInfo and SetClubInfo, never adds the cache flag.
        /// </summary>
        public void SetParams(Dictionary<string, object> para) {

            SendJsonCmd(CreateJsonCmd("setParams", para));

            ReadJsonResponse();
        }
        public void SetClubInfo(Dictionary<string, object> para) {
            if (_bCache) {
                para.Add("cache", true);
            }
            SendJsonCmd(CreateJsonCmd("setClubInfo", para));


            ReadJsonResponse();
        }
        /// <summary>
        /// Returns the checked reply text unparsed.
        /// </summary>
        public String SavePigeon(Dictionary<string, object> para) {

            SendJsonCmd(CreateJsonCmd("savePigeon", para));

            return ReadJsonResponse();
        }

        /// <summary>
        /// The reply is checked and then dropped.
        /// </summary>
        public void deletePigeon(String AssocNum) {
            Dictionary<string, object> para = new Dictionary<string, object>();
            para.Add("AssocNum", AssocNum);
            SendJsonCmd(CreateJsonCmd("deletePigeon", para));
           
            ReadJsonResponse();
        }

        /// <summary>
        /// Returns the reply's result member as an int. int.Parse throws if result is not a whole
        /// number, and the indexer throws KeyNotFoundException if result is absent.
        /// </summary>
        public int QueryPigeon(String filter) {
            Dictionary<string, object> para = new Dictionary<string, object>();
            para.Add("filter", filter);
            SendJsonCmd(CreateJsonCmd("queryPigeon", para));
            String txt = ReadJsonResponse();
            Dictionary<string, object> json = (Dictionary<string, object>)JsonExParser.Parse(txt);
            return int.Parse(json["result"].ToString());
        }

        /// <summary>
        /// Returns result cast to a dictionary; the cast throws InvalidCastException if the parser
        /// produced any other type. Unlike QueryRaceRecord, no error member is checked.
        /// </summary>
        public Dictionary<string, object> getPigeonInfo(int index, List<string> fileds) {

            Dictionary<string, object> para = new Dictionary<string, object>();
            para.Add("index", index);
            para.Add("fields", fileds);
            SendJsonCmd(CreateJsonCmd("getPigeonInfo", para));
            String txt = ReadJsonResponse();
            Dictionary<string, object> json = (Dictionary<string, object>)JsonExParser.Parse(txt);
            return (Dictionary<string, object>)json["result"];
        }

        public String SaveRace(Dictionary<string, object> para) {

            SendJsonCmd(CreateJsonCmd("saveRace", para));

            return ReadJsonResponse();
        }
        public void DeleteRace(String raceCode) {
            Dictionary<string, object> para = new Dictionary<string, object>();
            para.Add("raceCode", raceCode);
            SendJsonCmd(CreateJsonCmd("deleteRace", para));
           
            ReadJsonResponse();
        }
        /// <summary>
        /// Reads the same integer result as QueryPigeon.
        /// </summary>
        public int QueryRace(String filter) {
            Dictionary<string, object> para = new Dictionary<string, object>();
            para.Add("filter", filter);
            SendJsonCmd(CreateJsonCmd("queryRace", para));
            String txt = ReadJsonResponse();

            Dictionary<string, object> json = (Dictionary<string, object>)JsonExParser.Parse(txt);
            return int.Parse(json["result"].ToString());
        }

        /// <summary>
        /// Returns the reply text without parsing it.
        /// </summary>
        public String GetRaceInfo(int index, List<string> fields) {
            Dictionary<string, object> para = new Dictionary<string, object>();
            para.Add("index", index);
            para.Add("fields", fields);
            SendJsonCmd(CreateJsonCmd("getRaceInfo", para));
            String txt = ReadJsonResponse();
            return txt;
        }

        /// <summary>
        /// If the reply has a nonzero error member, its result text becomes the exception message;
        /// otherwise result is returned as a dictionary.
        /// </summary>
        public Dictionary<string, object> QueryRaceRecord(String assocNum, List<string> fields) {
            Dictionary<string, object> para = new Dictionary<string, object>();
            para.Add("assocNum", assocNum);
            para.Add("fields", fields);
            SendJsonCmd(CreateJsonCmd("queryRaceRecord", para));
            String txt = ReadJsonResponse();
            Dictionary<string, object> json = (Dictionary<string, object>)JsonExParser.Parse(txt);
            if (json.ContainsKey("error") && int.Parse(json["error"].ToString()) != 0) {
                throw new Exception(json["result"].ToString());
            }
            return (Dictionary<string, object>)json["result"];
        }


        /// <summary>
        /// Sends the race code, filter and sort strings and returns the integer result.
        /// </summary>
        public int QueryRecord(String racecode, String filter, String sort) {
            Dictionary<string, object> para = new Dictionary<string, object>();
            para.Add("racecode", racecode);
            para.Add("filter", filter);
            para.Add("sort", sort);
            SendJsonCmd(CreateJsonCmd("queryRecord", para));
            String txt = ReadJsonResponse();
            Dictionary<string, object> json = (Dictionary<string, object>)JsonExParser.Parse(txt);
            return int.Parse(json["result"].ToString());
        }

        /// <summary>
        /// Sends the method getRecordInfo; error handling matches QueryRaceRecord.
        /// </summary>
        public Dictionary<string, object> QueryRecordInfo(int index, List<string> fields) {
            Dictionary<string, object> para = new Dictionary<string, object>();
            para.Add("index", index);
            para.Add("fields", fields);
            SendJsonCmd(CreateJsonCmd("getRecordInfo", para));
            String txt = ReadJsonResponse();
            Dictionary<string, object> json = (Dictionary<string, object>)JsonExParser.Parse(txt);
            if (json.ContainsKey("error") && int.Parse(json["error"].ToString()) != 0) {
                throw new Exception(json["result"].ToString());
            }
            return (Dictionary<string, object>)json["result"];
        }

        /// <summary>
        /// Command C3 with an empty payload. A reply of at least 4 bytes yields the raw id in
        /// _deviceId and the rest as ASCII, so a 10-byte reply gives a 6-character string. A
        /// shorter reply zeroes _deviceId and returns an empty string instead of throwing.
        /// </summary>
        public String GetDeviceID() {
            
            _cmdLen = 0;
            _cmdBuff[_cmdLen++] = 0x6c;
            _cmdBuff[_cmdLen++] = 0x21;
            _cmdBuff[_cmdLen++] = 0xc3;
            _cmdBuff[_cmdLen++] = 0;

            SendCmd();
            String deviceId;
            byte[] data = ReadResponse();
            if (data.Length >= 4) {
                _deviceId[0] = data[0];
                _deviceId[1] = data[1];
                _deviceId[2] = data[2];
                _deviceId[3] = data[3];

                deviceId = Encoding.ASCII.GetString(data, 4, data.Length - 4);
            } else {
                _deviceId[0] = 0;
                _deviceId[1] = 0;
                _deviceId[2] = 0;
                _deviceId[3] = 0;
                deviceId = "";
            }
            return deviceId;
        }


        /// <summary>
        /// Command C6 with a one-byte payload; only the reply's checksum and zero status are
        /// checked.
        /// </summary>
        public void SetRfReaderVersion(byte version) {
            _cmdLen = 0;
            _cmdBuff[_cmdLen++] = 0x6c;
            _cmdBuff[_cmdLen++] = 0x21;
            _cmdBuff[_cmdLen++] = 0xc6;
            _cmdBuff[_cmdLen++] = 0x01;
            _cmdBuff[_cmdLen++] = version;
            SendCmd();
            ReadResponse();
        }

        /// <summary>
        /// Command C4 with the UTF-8 text. No reply is read, so any reply stays in the input buffer
        /// until the next SendCmd drains it. Text over 250 bytes would run past _cmdBuff.
        /// </summary>
        public void SendTip(String text) {

            byte[] data = Encoding.UTF8.GetBytes(text);
            _cmdLen = 0;
            _cmdBuff[_cmdLen++] = 0x6c;
            _cmdBuff[_cmdLen++] = 0x21;
            _cmdBuff[_cmdLen++] = 0xc4;
            _cmdBuff[_cmdLen++] = (byte)(data.Length);
            for (int i = 0; i < data.Length; i++) {
                _cmdBuff[_cmdLen++] = data[i];
            }
            SendCmd();


        }

        /// <summary>
        /// Sends logId and limit and returns the integer result.
        /// </summary>
        internal int QueryLog(int logId, int limit) {
            Dictionary<string, object> para = new Dictionary<string, object>();
            para.Add("logId", logId);
            para.Add("limit", limit);
            
            SendJsonCmd(CreateJsonCmd("queryLog", para));
            String txt = ReadJsonResponse();
            Dictionary<string, object> json = (Dictionary<string, object>)JsonExParser.Parse(txt);
            
            return int.Parse(json["result"].ToString());
        }

        /// <summary>
        /// Returns result cast to a dictionary, with no error member check.
        /// </summary>
        public Dictionary<string, object> GetLogInfo(int index) {
            Dictionary<string, object> para = new Dictionary<string, object>();
            para.Add("index", index);
            SendJsonCmd(CreateJsonCmd("getLogInfo", para));
            String txt = ReadJsonResponse();
            Dictionary<string, object> json = (Dictionary<string, object>)JsonExParser.Parse(txt);
            return (Dictionary<string, object>)json["result"];
        }

        /// <summary>
        /// Uses 00 as the second header byte instead of 21, with command A0 and two zero payload
        /// bytes; the reply only has to pass checksum and status.
        /// </summary>
        public void RouterInit() {
            _cmdLen = 0;
            _cmdBuff[_cmdLen++] = 0x6c;
            _cmdBuff[_cmdLen++] = 0x00;
            _cmdBuff[_cmdLen++] = 0xa0;
            _cmdBuff[_cmdLen++] = 0x02;
            _cmdBuff[_cmdLen++] = 0x00;
            _cmdBuff[_cmdLen++] = 0x00;
            SendCmd();
            ReadResponse();
        }

        /// <summary>
        /// Sends command BD with payload 07 00 and needs at least 8 reply bytes. Bytes 4 to 7
        /// become 8 upper-case hex digits, so 01 A2 03 FF gives 01A203FF. Bytes 0 to 3 are ignored.
        /// </summary>
        public String GetRouterID() {
            
            _cmdLen = 0;
            _cmdBuff[_cmdLen++] = 0x6c;
            _cmdBuff[_cmdLen++] = 0x00;
            _cmdBuff[_cmdLen++] = 0xbd;
            _cmdBuff[_cmdLen++] = 0x02;
            _cmdBuff[_cmdLen++] = 0x07;
            _cmdBuff[_cmdLen++] = 0x00;

            SendCmd();
            byte[] data = ReadResponse();
            if (data.Length >= 8) {

                String routerId = data[4].ToString("X2") +
                                     data[5].ToString("X2") +
                                    data[6].ToString("X2") +
                                     data[7].ToString("X2");
                return routerId;
            } else {
                throw new Exception("Protocol format error!");
            }
        }

        /// <summary>
        /// Second byte 56, command 52, no payload. The first 13 reply bytes are taken as characters
        /// and rearranged: 0-1 hour, 2-3 minute, 4-5 second, 7-8 day, 9-10 month, and 11-12 a
        /// two-digit year prefixed with 20; byte 6 is skipped. No check is made that the characters
        /// are digits.
        /// </summary>
        internal String ReadRouterTime() {
            _cmdLen = 0;
            _cmdBuff[_cmdLen++] = 0x6c;
            _cmdBuff[_cmdLen++] = 0x56;
            _cmdBuff[_cmdLen++] = 0x52;
            _cmdBuff[_cmdLen++] = 0x00;

            SendCmd();
            byte[] data = ReadResponse();
            if (data.Length >= 13) {
                String timeStr = "";
                timeStr += "20";
                timeStr += (char)data[11];
                timeStr += (char)data[12];
                timeStr += "-";
                timeStr += (char)data[9];
                timeStr += (char)data[10];
                timeStr += "-";
                timeStr += (char)data[7];
                timeStr += (char)data[8];
                timeStr += " ";
                timeStr += (char)data[0];
                timeStr += (char)data[1];
                timeStr += ":";
                timeStr += (char)data[2];
                timeStr += (char)data[3];
                timeStr += ":";
                timeStr += (char)data[4];
                timeStr += (char)data[5];


                return timeStr;
            } else {
                throw new Exception("Protocol format error!");
            }
        }

        /// <summary>
        /// Sends binary values, not characters, under length 8: the year modulo 100, so only its
        /// last two digits, then month, day, hour, minute, second and two zero bytes.
        /// </summary>
        internal void SetRouterTime(DateTime dt) {
            _cmdLen = 0;
            _cmdBuff[_cmdLen++] = 0x6c;
            _cmdBuff[_cmdLen++] = 0x56;
            _cmdBuff[_cmdLen++] = 0xc2;
            _cmdBuff[_cmdLen++] = 0x08;
            _cmdBuff[_cmdLen++] = (byte)((dt.Year) % 100);//year
            _cmdBuff[_cmdLen++] = (byte)(dt.Month);//month
            _cmdBuff[_cmdLen++] = (byte)(dt.Day);//day
            _cmdBuff[_cmdLen++] = (byte)dt.Hour;
            _cmdBuff[_cmdLen++] = (byte)dt.Minute;
            _cmdBuff[_cmdLen++] = (byte)dt.Second;
            _cmdBuff[_cmdLen++] = 0;
            _cmdBuff[_cmdLen++] = 0;

            SendCmd();
            ReadResponse();

        }

        /// <summary>
        /// Command 5F with no payload; needs at least 5 reply bytes. The result is byte 0 in hex, a
        /// tilde, then bytes 1 to 4 in hex, plus byte 5 when present; any later bytes are ignored.
        /// Example: 0A 11 22 33 44 gives 0A~11223344.
        /// </summary>
        internal String AuthRouter() {

            _cmdLen = 0;
            _cmdBuff[_cmdLen++] = 0x6c;
            _cmdBuff[_cmdLen++] = 0x00;
            _cmdBuff[_cmdLen++] = 0x5f;
            _cmdBuff[_cmdLen++] = 0x00;

            SendCmd();
            byte[] data = ReadResponse();
            if (data.Length >= 5) {
                String result;
                if (data.Length > 5) {
                    result = data[0].ToString("X2") + "~" +
                                     data[1].ToString("X2") +
                                     data[2].ToString("X2") +
                                      data[3].ToString("X2") +
                                    data[4].ToString("X2") +
                                     data[5].ToString("X2");
                } else {
                    result = data[0].ToString("X2") + "~" +
                                     data[1].ToString("X2") +
                                     data[2].ToString("X2") +
                                      data[3].ToString("X2") +
                                    data[4].ToString("X2");
                }

                return result;
            } else {
                throw new Exception("Protocol format error!");
            }
        }

        /// <summary>
        /// Second byte 54, command 50. Each character of p is cast to one byte, and the length byte
        /// is p.Length, so p must be single-byte text of at most 250 characters.
        /// </summary>
        internal void RouterPrint(String p) {
            _cmdLen = 0;
            _cmdBuff[_cmdLen++] = 0x6c;
            _cmdBuff[_cmdLen++] = 0x54;
            _cmdBuff[_cmdLen++] = 0x50;
            _cmdBuff[_cmdLen++] = (byte)(p.Length);


            for (int i = 0; i < p.Length; i++) {
                _cmdBuff[_cmdLen++] = (byte)p[i];
            }
            SendCmd();
            ReadResponse();
        }
    }
}
