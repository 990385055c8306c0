/*
 * Declares the server side of a named pipe with the same constructor set as the client stream. The
 * shorter overloads default the server to "." and access to ReadWrite, and the longer ones pass
 * the handle from GetNamedPipeServerHandle, with access, buffer size and async flag, to the
 * NamedPipeStream base.
 */
using System.IO;
using Microsoft.Win32.SafeHandles;

using Beldemex.Library.WinApi.Kernel32;


namespace Beldemex.Library.NamedPipes {
	public class NamedPipeServerStream : NamedPipeStream {
		/// <summary>
		/// The single-argument form targets the local machine "." with ReadWrite access by chaining
		/// through the two-argument constructor.
		/// </summary>
		public NamedPipeServerStream(string pipeName) : this(".", pipeName) {}
		
		public NamedPipeServerStream(string serverName, string pipeName) : this(serverName, pipeName, FileAccess.ReadWrite) {}
		
		public NamedPipeServerStream(string serverName, string pipeName, FileAccess fileAccess)
			: base(GetNamedPipeServerHandle(serverName, pipeName, fileAccess), fileAccess) {}

		public NamedPipeServerStream(string pipeName, FileAccess fileAccess) : this(".", pipeName, fileAccess) {}
		
		public NamedPipeServerStream(string serverName, string pipeName, FileAccess fileAccess, int bufferSize)
			: base(GetNamedPipeServerHandle(serverName, pipeName, fileAccess), fileAccess, bufferSize) {}
		
		public NamedPipeServerStream(string pipeName, FileAccess fileAccess, int bufferSize) : this(".", pipeName, fileAccess, bufferSize) {}
		
		public NamedPipeServerStream(string serverName, string pipeName, FileAccess fileAccess, int bufferSize, bool isAsync)
			: base(GetNamedPipeServerHandle(serverName, pipeName, fileAccess), fileAccess, bufferSize, isAsync) {}
		
		public NamedPipeServerStream(string pipeName, FileAccess fileAccess, int bufferSize, bool isAsync) : this(".", pipeName, fileAccess, bufferSize, isAsync) {}
		
		public void Listen() {
		}

		/// <summary>
		/// The parameterless overload calls Disconnect(false), so flush defaults to off.
		/// </summary>
		public void Disconnect() {
			Disconnect(false);
		}
		
		public void Disconnect(bool flush) {
		}

		private static SafeFileHandle GetNamedPipeServerHandle(string serverName, string pipeName, FileAccess fileAccess) {
			return null;
		}
	}
}
