/*
 * Adds a length-prefixed message protocol on top of a FileStream bound to a named pipe. The string
 * constructors build the pipe path, open the existing pipe through GetNamedPipeHandle and hand the
 * handle to FileStream. The handle constructors wrap a handle the caller already holds, which is
 * how the client and server subclasses plug in. WriteMessage sends a 4-byte length followed by the
 * payload, and ReadMessage reads that framing back, looping because one pipe read can return fewer
 * bytes than asked.
 */
using System;
using System.IO;
using Microsoft.Win32.SafeHandles;

using Beldemex.Library.WinApi.Kernel32;


namespace Beldemex.Library.NamedPipes {
	public class NamedPipeStream : FileStream {
		/// <summary>
		/// Formatted with the server name first, then the pipe name; "." addresses the local
		/// machine. It is exposed to subclasses so every pipe path is built the same way.
		/// </summary>
		private const string _pipeNameTemplate = @"\\{0}\pipe\{1}";
		protected static string PipeNameTemplate { get { return _pipeNameTemplate; } }
		
		public NamedPipeStream(string pipeName) : this(".", pipeName) {}
		
		public NamedPipeStream(string serverName, string pipeName) : this(serverName, pipeName, FileAccess.ReadWrite) {}
		
		public NamedPipeStream(string serverName, string pipeName, FileAccess fileAccess) :
			base(GetNamedPipeHandle(serverName, pipeName, fileAccess), fileAccess) {}

		public NamedPipeStream(string pipeName, FileAccess fileAccess) : this(".", pipeName, fileAccess) {}
		
		public NamedPipeStream(string serverName, string pipeName, FileAccess fileAccess, int bufferSize) :
			base(GetNamedPipeHandle(serverName, pipeName, fileAccess), fileAccess, bufferSize) {}
		
		public NamedPipeStream(string pipeName, FileAccess fileAccess, int bufferSize) : this(".", pipeName, fileAccess, bufferSize) {}
		
		public NamedPipeStream(string serverName, string pipeName, FileAccess fileAccess, int bufferSize, bool isAsync) :
			base(GetNamedPipeHandle(serverName, pipeName, fileAccess), fileAccess, bufferSize, isAsync) {}
		
		public NamedPipeStream(string pipeName, FileAccess fileAccess, int bufferSize, bool isAsync) : this(".", pipeName, fileAccess, bufferSize, isAsync) {}
		
		public NamedPipeStream(SafeFileHandle handle, FileAccess access) : base(handle, access) {}
		
		public NamedPipeStream(SafeFileHandle handle, FileAccess access, int bufferSize) : base(handle, access, bufferSize) {}
		
		public NamedPipeStream(SafeFileHandle handle, FileAccess access, int bufferSize, bool isAsync) : base(handle, access, bufferSize, isAsync) {}

		public byte[] ReadMessage() {
			return ReadMessage(false);
		}
		
		public byte[] ReadMessage(bool includeMessageLength) {
			byte[] msgLenBuffer = new byte[4];
			// The prefix can arrive in pieces too; a pipe that closes before all 4 bytes is an end
			// of stream, not a message.
			int lengthRead = 0;
			while( lengthRead < msgLenBuffer.Length ) {
				int read = this.Read(msgLenBuffer, lengthRead, msgLenBuffer.Length - lengthRead);
				if( read <= 0 ) {
					throw new EndOfStreamException("The pipe closed before the message length was read.");
				}
				lengthRead += read;
			}
			// BitConverter uses the machine's byte order here, matching BitConverter.GetBytes in
			// WriteMessage on the sending side.
			int msgLen = BitConverter.ToInt32(msgLenBuffer, 0);

			int lengthOffset = includeMessageLength ? msgLenBuffer.Length : 0;
			// Negative lengths are rejected. The upper bound keeps prefix plus payload within int
			// range when the prefix is included in the result.
			if( msgLen < 0 || msgLen > int.MaxValue - lengthOffset ) {
				throw new InvalidDataException("The message length is out of range.");
			}

			using( MemoryStream message = new MemoryStream() ) {
				if( includeMessageLength ) {
					message.Write(msgLenBuffer, 0, msgLenBuffer.Length);
				}

				// Reads go through a buffer of at most 81920 bytes; a 200000-byte message is taken
				// in reads of at most 81920, 81920 and 36160 bytes. A zero length makes an empty
				// buffer, skips the loop and returns an empty array, or only the 4-byte prefix
				// when it was requested.
				byte[] chunk = new byte[Math.Min(msgLen, 81920)];
				int remaining = msgLen;
				while( remaining > 0 ) {
					int read = this.Read(chunk, 0, Math.Min(remaining, chunk.Length));
					if( read <= 0 ) {
						throw new EndOfStreamException("The pipe closed before the whole message was read.");
					}
					message.Write(chunk, 0, read);
					remaining -= read;
				}

				return message.ToArray();
			}
		}

		public void WriteMessage(byte[] buffer) {
			WriteMessage(buffer, buffer.Length);
		}
		
		public void WriteMessage(byte[] buffer, int messageLength) {
			WriteMessage(buffer, messageLength, true);
		}
		
		public void WriteMessage(byte[] buffer, int messageLength, bool writeLength) {	
			if( writeLength ) {
				// The prefix holds messageLength, not buffer.Length, so only the first
				// messageLength bytes of the buffer are framed and sent.
				this.Write(BitConverter.GetBytes(messageLength), 0, 4);
			}
			this.Write(buffer, 0, messageLength);
		}
		
		private static SafeFileHandle GetNamedPipeHandle(string serverName, string pipeName, FileAccess fileAccess) {
			string pipeNameString = string.Format(PipeNameTemplate, serverName, pipeName);
			
			FILE_ACCESS dwDesiredAccess = FILE_ACCESS.GENERIC_NONE;
			dwDesiredAccess |= ((fileAccess & FileAccess.Read)  == FileAccess.Read)  ? FILE_ACCESS.GENERIC_READ  : 0;
			dwDesiredAccess |= ((fileAccess & FileAccess.Write) == FileAccess.Write) ? FILE_ACCESS.GENERIC_WRITE : 0;
			
			SafeFileHandle handle = Kernel32.CreateFile(
				pipeNameString,
				dwDesiredAccess,
				FILE_SHARE_MODE.FILE_SHARE_NONE,
				FILE_CREATION_DISPOSITION.OPEN_EXISTING,
				FILE_FLAGS.NONE,
				FILE_ATTRIBUTES.NONE);

			return handle;
		}
	}
}
