using System;

namespace ReadyShipper
{
    /// <summary>
    /// An error of the program's own logic that callers are not expected to handle.
    /// </summary>
    public class RuntimeException : Exception
    {
        public RuntimeException(string message)
            : base(message)
        {
        }
    }
}
