using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ReadyShipper.Printing.Targets;

namespace ReadyShipper.Printing.RawPrinter
{
    public static class RawPrinterHelper
    {
        // Structure and API declarations:
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public class DOCINFOA
        {
            [MarshalAs(UnmanagedType.LPStr)] public string pDocName;
            [MarshalAs(UnmanagedType.LPStr)] public string pOutputFile;
            [MarshalAs(UnmanagedType.LPStr)] public string pDataType;
        }
        
        #region ExternalWin32Functions

        // SetLastError marshals DLL function calls and error setting; CharSet specifies marshaling format for strings.
        [DllImport("winspool.Drv", EntryPoint = "OpenPrinterA", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool OpenPrinter([MarshalAs(UnmanagedType.LPStr)] string szPrinter, out IntPtr hPrinter, IntPtr pd);

        // Close the Printer.
        [DllImport("winspool.Drv", EntryPoint = "ClosePrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool ClosePrinter(IntPtr hPrinter);

        // Start a Document.
        [DllImport("winspool.Drv", EntryPoint = "StartDocPrinterA", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool StartDocPrinter(IntPtr hPrinter, Int32 level, [In, MarshalAs(UnmanagedType.LPStruct)] DOCINFOA di);

        // End a Document.
        [DllImport("winspool.Drv", EntryPoint = "EndDocPrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool EndDocPrinter(IntPtr hPrinter);

        // Start a Page.
        [DllImport("winspool.Drv", EntryPoint = "StartPagePrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool StartPagePrinter(IntPtr hPrinter);

        // End a Page.
        [DllImport("winspool.Drv", EntryPoint = "EndPagePrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool EndPagePrinter(IntPtr hPrinter);

        // Write Raw Data.
        [DllImport("winspool.Drv", EntryPoint = "WritePrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool WritePrinter(IntPtr hPrinter, IntPtr pBytes, Int32 dwCount, out Int32 dwWritten);

        #endregion ExternalWin32Functions
        
        #region Public Methods

        /// <summary>
        /// Sends bytes to the printer unchanged, as a single document with a single page. It
        /// returns false if any step fails.
        /// </summary>
        public static bool SendBytesToPrinter(string szPrinterName, string docName, IntPtr pBytes, Int32 dwCount)
        {
            Int32 dwError = 0, dwWritten = 0;
            var di = new DOCINFOA();
            // The result reflects only WritePrinter. If the document or page fails to start,
            // nothing is written and the result stays false.
            bool success = false; // Assume failure unless you specifically succeed.

            di.pDocName = docName;
            di.pDataType = "RAW";

            // Normalize to the standard chars to prevent errors when copying the text
            szPrinterName = szPrinterName.Normalize();

            // Open the printer.
            if (!OpenPrinter(szPrinterName, out IntPtr hPrinter, IntPtr.Zero))
            {
                return false;
            }

            // Start a document.
            if (StartDocPrinter(hPrinter, 1, di))
            {
                // Start a page.
                if (StartPagePrinter(hPrinter))
                {
                    // Write your bytes.
                    success = WritePrinter(hPrinter, pBytes, dwCount, out dwWritten);
                    // The page and document are always ended after they have started, even when
                    // the write fails.
                    EndPagePrinter(hPrinter);
                }
                EndDocPrinter(hPrinter);
            }
            // The handle is always closed once it has been opened.
            ClosePrinter(hPrinter);
            
            // If we did not succeed, GetLastError may give more information about why not.
            if (success == false)
            {
                // This reads the last Win32 error, which may come from a later call such as
                // ClosePrinter rather than the one that failed.
                dwError = Marshal.GetLastWin32Error();

                Log.Error($"RawPrinter Failed. Last Win32Error is {dwError}");
            }

            return success;
        }

        /// <summary>
        /// Returns the result of SendBytesToPrinter.
        /// </summary>
        public static bool SendStringToPrinter(string szPrinterName, string docName, string szString)
        {
            IntPtr pBytes;
            Int32 dwCount;
            // How many characters are in the string?
            dwCount = szString.Length;
            // Assume that the printer is expecting ANSI text, and then convert
            // the strin to ANSI text.
            pBytes = Marshal.StringToCoTaskMemAnsi(szString);
            // Send the converted ANSI string to the printer.
            try
            {
                return SendBytesToPrinter(szPrinterName, docName, pBytes, dwCount);
            }
            finally
            {
                Marshal.FreeCoTaskMem(pBytes);
            }
        }
        
        /// <summary>
        /// Each string in rawData is sent as a separate print job. Returns whether all were sent.
        /// </summary>
        public static bool SendStringToPrinter(string printerName, string documentName, List<string> rawData, GeneralTarget target)
        {
            try
            {
                // A failed job or an exception stops the remaining strings from being sent.
                if (rawData.All(rd => SendStringToPrinter(printerName, documentName, rd)))
                {
                    target.SuccessCallback?.Invoke();
                    return true;
                }
            }
            catch (Exception e)
            {
                e.Log($"Failed to send raw data for {documentName} to the selected printer.");
            }

            target.FailureCallback?.Invoke();
            return false;
        }

        #endregion Public
    }
}
