/*
 * Opens the client end of an existing named pipe as a stream. Each constructor either fills in
 * defaults (server "." for the local machine, ReadWrite access) and chains on, or hands a handle
 * from GetNamedPipeClientHandle to the NamedPipeStream base. The base wraps that handle with the
 * access, buffer size and async flag, and its ReadMessage and WriteMessage then work on it.
 */
using System.IO;
using Microsoft.Win32.SafeHandles;

using Beldemex.Library.WinApi.Kernel32;


namespace Beldemex.Library.NamedPipes {
	public class NamedPipeClientStream : NamedPipeStream {
		public NamedPipeClientStream(string pipeName) : this(".", pipeName) {}
		
		public NamedPipeClientStream(string serverName, string pipeName) : this(serverName, pipeName, FileAccess.ReadWrite) {}
		
		public NamedPipeClientStream(string serverName, string pipeName, FileAccess fileAccess) :
			base(GetNamedPipeClientHandle(serverName, pipeName, fileAccess), fileAccess) {}

		public NamedPipeClientStream(string pipeName, FileAccess fileAccess) : this(".", pipeName, fileAccess) {}
		
		public NamedPipeClientStream(string serverName, string pipeName, FileAccess fileAccess, int bufferSize) :
			base(GetNamedPipeClientHandle(serverName, pipeName, fileAccess), fileAccess, bufferSize) {}
		
		public NamedPipeClientStream(string pipeName, FileAccess fileAccess, int bufferSize) :
			this(".", pipeName, fileAccess, bufferSize) {}
		
		public NamedPipeClientStream(string serverName, string pipeName, FileAccess fileAccess, int bufferSize, bool isAsync) :
			base(GetNamedPipeClientHandle(serverName, pipeName, fileAccess), fileAccess, bufferSize, isAsync) {}
		
		public NamedPipeClientStream(string pipeName, FileAccess fileAccess, int bufferSize, bool isAsync) :
			this(".", pipeName, fileAccess, bufferSize, isAsync) {}
		
		private static SafeFileHandle GetNamedPipeClientHandle(string serverName, string pipeName, FileAccess fileAccess) {
			// PipeNameTemplate from the base builds a UNC pipe path; server "." and pipe "jobs"
			// give \\.\pipe\jobs.
			string pipeNameString = string.Format(PipeNameTemplate, serverName, pipeName);
			
			FILE_ACCESS dwDesiredAccess = FILE_ACCESS.GENERIC_NONE;
			// Read and Write are mapped to generic read and write rights separately, so ReadWrite
			// asks for both and a bare Read asks for read alone.
			dwDesiredAccess |= ((fileAccess & FileAccess.Read)  == FileAccess.Read)  ? FILE_ACCESS.GENERIC_READ  : 0;
			dwDesiredAccess |= ((fileAccess & FileAccess.Write) == FileAccess.Write) ? FILE_ACCESS.GENERIC_WRITE : 0;
			
			// OPEN_EXISTING means a server must already have created the pipe; no sharing with
			// other openers is requested.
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
