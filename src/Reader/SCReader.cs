/*
 * Declares entry points in the native SCReader2.dll for a reader reached through the port handle
 * hPort, which every call takes. RF_Config and RF_Reset return a raw UInt32 that callers must
 * interpret themselves; the other functions return a VARIANT_BOOL marshalled to bool. Functions
 * with [Out] byte arrays let the native side fill buffers the caller allocates, and the write
 * functions send fixed-size buffers. No wrapper logic lives here, so callers own the handle and
 * the buffer sizes.
 */
using System;
using System.Runtime.InteropServices;

namespace BrivaRen.Reader
{
    public class SCReader
    {
        [DllImport("SCReader2.dll", CharSet = CharSet.Ansi, EntryPoint = "RF_Config")]
        public static extern UInt32 RF_Config(UInt32 hPort, UInt32 mode);

        [DllImport("SCReader2.dll", CharSet = CharSet.Ansi, EntryPoint = "RF_Reset")]
        public static extern UInt32 RF_Reset(UInt32 hPort, UInt32 mMsec);

        /// <summary>
        /// VariantBool maps the native 16-bit VARIANT_BOOL, where 0 is false and VARIANT_TRUE (-1)
        /// is true.
        /// </summary>
        [DllImport("SCReader2.dll", CharSet = CharSet.Ansi, EntryPoint = "SC_DoBell")]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        public static extern bool SC_DoBell(UInt32 hPort, UInt32 lCount, UInt32 lOn, UInt32 lOff);


        /// <summary>
        /// The array is passed as a pointer and copied back after the call. No size is declared
        /// here, so its length must cover whatever the native function writes.
        /// </summary>
        [DllImport("SCReader2.dll", CharSet = CharSet.Ansi, EntryPoint = "HTS_Active")]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        public static extern bool HTS_Active(UInt32 hPort,
                 [Out] byte[] pUID);


        [DllImport("SCReader2.dll", CharSet = CharSet.Ansi, EntryPoint = "HTS_ReadPage")]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        public static extern bool HTS_ReadPage(UInt32 hPort, UInt32 page,
                 [Out] byte[] pDataBuf);


        /// <summary>
        /// SizeConst = 4 declares a four-byte buffer per page, so the array passed should be at
        /// least that long.
        /// </summary>
        [DllImport("SCReader2.dll", CharSet = CharSet.Ansi, EntryPoint = "HTS_WritePage")]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        public static extern bool HTS_WritePage(UInt32 hPort, UInt32 page,
                [MarshalAs(UnmanagedType.LPArray, SizeConst = 4)] byte[] pDataBuf);


        [DllImport("SCReader2.dll", CharSet = CharSet.Ansi, EntryPoint = "HTS_Deactive")]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        public static extern bool HTS_Deactive(UInt32 hPort);


        [DllImport("SCReader2.dll", CharSet = CharSet.Ansi, EntryPoint = "HTS_ReadBlock")]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        public static extern bool HTS_ReadBlock(UInt32 hPort, UInt32 block,
                    [Out] byte[] pDataBuf);


        [DllImport("SCReader2.dll", CharSet = CharSet.Ansi, EntryPoint = "HTS_WriteBlock")]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        public static extern bool HTS_WriteBlock(UInt32 hPort, UInt32 block,
                    [MarshalAs(UnmanagedType.LPArray, SizeConst = 4)] byte[] pDataBuf);

        [DllImport("SCReader2.dll", CharSet = CharSet.Ansi, EntryPoint = "TTF_Read")]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        public static extern bool TTF_Read(UInt32 hPort, UInt32 dwMode, [Out] byte[] pDataBuf);

        /// <summary>
        /// Same pattern as the page and block writes, but with a five-byte pUID buffer.
        /// </summary>
        [DllImport("SCReader2.dll", CharSet = CharSet.Ansi, EntryPoint = "HTS_ChangePigeon")]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        public static extern bool HTS_ChangePigeon(UInt32 hPort,
                    [MarshalAs(UnmanagedType.LPArray, SizeConst = 5)] byte[] pUID);
    }
}
