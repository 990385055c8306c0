/*
 * Exception for database failures that also carries the connection string involved. The three
 * usual constructors pass straight to BeldemexException, while the serialization pair keeps
 * ConnectionString across serialization by writing it in GetObjectData and reading it back in the
 * protected constructor.
 */
using System;
using System.Security.Permissions;

namespace Beldemex.Library
{
    //
    // For guidelines regarding the creation of new exception types, see
    //    http://msdn.microsoft.com/library/default.asp?url=/library/en-us/cpgenref/html/cpconerrorraisinghandlingguidelines.asp
    // and
    //    http://msdn.microsoft.com/library/default.asp?url=/library/en-us/dncscol/html/csharp07192001.asp
    //

    [Serializable()]
    public class DatabaseException : BeldemexException
    {
        private string _connectionString;
        public string ConnectionString
        {
            get { return _connectionString; }
            set { _connectionString = value; }
        }
        public DatabaseException() : base()
        {
        }

        public DatabaseException(string message) : base(message)
        {
        }

        public DatabaseException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Reads the value stored under "_connectionString", the same key GetObjectData writes;
        /// renaming one side without the other makes GetString throw when deserializing.
        /// </summary>
        protected DatabaseException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
            if (info != null)
            {
                _connectionString = info.GetString("_connectionString");
            }
        }

        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Base data is written first so the inherited exception state is stored alongside the
            // connection string.
            base.GetObjectData(info, context);
            if (info != null)
            {
                info.AddValue("_connectionString", _connectionString);
            }
        }
    }
}
