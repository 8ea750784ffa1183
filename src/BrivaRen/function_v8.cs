/*
 * Runs the V8 clock's handshake through a PigeonDevice. V8_COMOpen opens the port at 9600 baud.
 * V8_ClockDeviceNo reads the loft number and the four-byte id, and turns the id into a
 * 16-character password with DES. V8_GetRandom hashes the exchanged random bytes, the id and that
 * password with MD5, and keeps eight hash bytes as the session key. V8_GetRandom needs that
 * password, so V8_ClockDeviceNo must run before it.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using PigeonEuropeanVersion;

namespace BrivaRen
{
    /// <summary>
    /// The V8 clock link shared by frmRace (send a race's birds) and frmDownloadResults (download
    /// results): open, device id and password, session key, close.
    /// </summary>
    public static partial class function
    {
        /// <summary>
        /// A V8 clock time, milliseconds from the UTC epoch, as UTC "yyyy/MM/dd HH:mm:ss.fff".
        /// </summary>
        public static string TimeCal_UTC(string devTime)
        {
            return V10_.DeviceV10.V10_TimeStamptoDate(Convert.ToDouble(devTime));
        }

        internal static void V8_COMOpen(PigeonDevice _pigeonDevice, string sysClockCOM)
        {
            try
            {
                // The port is opened at 9600 baud; DoEvents lets the window paint the "COM Open"
                // tip before it is cleared.
                _pigeonDevice.Open(sysClockCOM, 9600);
                _pigeonDevice.SendTip("COM Open");
                Application.DoEvents();  //立即執行

                _pigeonDevice.SendTip("");
            }
            catch (System.Exception ex)
            {
                // A failed open is shown in a message box, not thrown, and the device is then
                // closed.
                MessageBox.Show(ex.Message);
                _pigeonDevice.Close();
            }
        }

        internal static void V8_COMClose(PigeonDevice _pigeonDevice)
        {
            try
            {
                _pigeonDevice.Close();
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        //Verify
        internal static void V8_ClockDeviceNo(PigeonDevice _pigeonDevice, string sysClubNo, ref string loftNum, ref string deviceId, ref string pwd)
        {
            try
            {
                loftNum = _pigeonDevice.GetDeviceID();
                // Each id byte becomes two upper-case hex digits, so bytes 0A 1B 2C 3D give
                // "0A1B2C3D", eight ASCII characters.
                deviceId = _pigeonDevice._deviceId[0].ToString("X2") +
                                             _pigeonDevice._deviceId[1].ToString("X2") +
                                             _pigeonDevice._deviceId[2].ToString("X2") +
                                             _pigeonDevice._deviceId[3].ToString("X2");

                // DESCryptoServiceProvider defaults to CBC mode with PKCS7 padding, so an
                // eight-character id plus a whole padding block gives 16 cipher bytes, or 32 hex
                // characters.
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                des.Key = new byte[] { 0x01, 0x23, 0x45, 0x67, 0x89, 0xAB, 0xCD, 0xEF }; // placeholder device key
                des.IV = new byte[8];
                byte[] pToEncrypt = Encoding.ASCII.GetBytes(deviceId);

                MemoryStream ms = new MemoryStream();

                CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(),
                                               CryptoStreamMode.Write);
                cs.Write(pToEncrypt, 0, pToEncrypt.Length);
                cs.FlushFinalBlock();

                StringBuilder sb = new StringBuilder();
                foreach (byte b in ms.ToArray())
                {
                    sb.AppendFormat("{0:X2}", b);
                }
                // Only the first 16 hex characters, the first cipher block, become the password.
                pwd = sb.ToString().Substring(0, 16);
                // The device is recorded only after every step above has succeeded. Any exception
                // skips the recording and leaves the ref values as far as they were set.
                sub.AddDevice(sysClubNo, loftNum, deviceId);
            }
            catch (System.Exception)
            {

            }
        }

        internal static void V8_GetRandom(PigeonDevice _pigeonDevice, string pwd)
        {
            try
            {
                byte[] pcMd5 = new byte[4];
                byte[] bpcMd5FromDevice = new byte[4];

                // These four bytes are the PC's value for the exchange, and they are also the
                // first four bytes hashed below.
                _pigeonDevice._pcRandom[0] = 11;
                _pigeonDevice._pcRandom[1] = 22;
                _pigeonDevice._pcRandom[2] = 33;
                _pigeonDevice._pcRandom[3] = 44;

                _pigeonDevice.ExchangeRandom(pcMd5, bpcMd5FromDevice);
                string status;
                status = ("device random:" + string.Format("{0:X2} {1:X2} {2:X2} {3:X2}", pcMd5[0], pcMd5[1], pcMd5[2], pcMd5[3]));
                status += (" md5 from device:" + string.Format("{0:X2} {1:X2} {2:X2} {3:X2}", bpcMd5FromDevice[0], bpcMd5FromDevice[1], bpcMd5FromDevice[2], bpcMd5FromDevice[3]));
                // The MD5 input is laid out as the PC random (bytes 0-3), the first exchanged
                // array (4-7), the device id (8-11) and the password's characters from byte 12. A
                // 16-character pwd gives 28 hashed bytes.
                byte[] buffer = new byte[255];

                buffer[0] = _pigeonDevice._pcRandom[0];
                buffer[1] = _pigeonDevice._pcRandom[1];
                buffer[2] = _pigeonDevice._pcRandom[2];
                buffer[3] = _pigeonDevice._pcRandom[3];
                buffer[4] = pcMd5[0];
                buffer[5] = pcMd5[1];
                buffer[6] = pcMd5[2];
                buffer[7] = pcMd5[3];
                buffer[8] = _pigeonDevice._deviceId[0];
                buffer[9] = _pigeonDevice._deviceId[1];
                buffer[10] = _pigeonDevice._deviceId[2];
                buffer[11] = _pigeonDevice._deviceId[3];

                for (int i = 0; i < pwd.Length; i++)
                {
                    buffer[12 + i] = (byte)pwd[i];
                }

                MD5CryptoServiceProvider MD5Hash;
                byte[] result;
                MD5Hash = new MD5CryptoServiceProvider();
                result = MD5Hash.ComputeHash(buffer, 0, 12 + pwd.Length);
                for (int i = 0; i < 8; i++)
                {
                    // Hash bytes 4 to 11 become the eight-byte session key, and they are stored
                    // before the comparison below is made.
                    _pigeonDevice._sessionKey[i] = result[4 + i];
                }
                if ((bpcMd5FromDevice[0] == result[0]) && (bpcMd5FromDevice[1] == result[1]) && (bpcMd5FromDevice[1] == result[1]) && (bpcMd5FromDevice[1] == result[1]))
                {
                    status += ",Verify: OK!";
                }
                else
                {
                    status += ",Verify: Failed!";
                }
            }
            catch (Exception)
            {
                // Any exception, including one from a null pwd, closes the port.
                V8_COMClose(_pigeonDevice);
            }
        }
    }
}
