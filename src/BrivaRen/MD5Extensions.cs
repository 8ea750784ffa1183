/*
 * Hashes a string's UTF-8 bytes with MD5 and returns the 16-byte digest as 32 uppercase hex
 * characters.
 */
using System;
using System.Security.Cryptography;
using System.Text;
namespace BrivaRen
{
    public static class MD5Extensions
    {
        public static string ToMD5(this string str)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] byteArr = Encoding.UTF8.GetBytes(str);
                byte[] byteArrResult = md5.ComputeHash(byteArr);
                // BitConverter yields dash-separated pairs such as "0A-1B"; stripping dashes
                // leaves two hex digits per byte.
                string strResult = BitConverter.ToString(byteArrResult).Replace("-", string.Empty).ToUpper();
                return strResult;
            }
        }
    }
}
