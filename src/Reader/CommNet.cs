using System;
using System.Runtime.InteropServices;

namespace BrivaRen.Reader
{
    /// <summary>
    /// Port entry points of the ring reader library: IFD_OpenPort gives the handle that every
    /// SCReader call takes, or 0 when the port cannot be opened.
    /// </summary>
    public class CommNet
    {
        [DllImport("SCReader2.dll", CharSet = CharSet.Ansi, EntryPoint = "IFD_OpenPort")]
        public static extern UInt32 IFD_OpenPort(string port, string param);

        [DllImport("SCReader2.dll", CharSet = CharSet.Ansi, EntryPoint = "IFD_ClosePort")]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        public static extern bool IFD_ClosePort(UInt32 hPort);
    }
}
