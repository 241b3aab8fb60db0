// Stand-in for the shipping engine (com.nortetor.*): builds the program's internal links (http://readyshipper/...).
using System;

namespace com.nortetor.cordage.util
{
    public static class CoreLinkHandlerBase
    {
        /// <summary>A link that opens the file: http://readyshipper/core/open%20file/ and the escaped path (with '/' for '\').</summary>
        public static string getOpenFileLink(string path) =>
            "http://readyshipper/core/" + Uri.EscapeDataString("open file") + "/" + Uri.EscapeDataString((path ?? "").Replace('\\', '/'));
    }
}
