/*
 * Exception that carries the LMX status, so that callers such as TestServerConnection can return
 * that status instead of only a message.
 */
using System;

namespace Beldemex.Library.Licensing.Services.LMX
{
    class LMXException : Exception
    {
        public XFormation.LMX_STATUS LMXStatus { get; set; }

        public LMXException(string message, XFormation.LMX_STATUS status) : base(message)
        {
            LMXStatus = status;
        }
    }
}
