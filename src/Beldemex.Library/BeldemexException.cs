/*
 * An Exception subclass that can carry a FriendlyText alongside its technical message; no
 * constructor takes that text, so callers set the property after creating the exception.
 */
using System;
using System.Runtime.Serialization;

namespace Beldemex.Library
{
    [Serializable()]
    public class BeldemexException : Exception
    {
        private string _friendlyText;
        public string FriendlyText
        {
            get { return _friendlyText; }
            set { _friendlyText = value; }
        }

        public BeldemexException()
        {
        }

        public BeldemexException(string message) : base(message)
        {
        }

        public BeldemexException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Restores only the base Exception state.
        /// </summary>
        protected BeldemexException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
