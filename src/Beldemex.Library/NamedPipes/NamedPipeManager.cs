using System;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading.Tasks;

namespace Beldemex.Library.NamedPipes
{
    /// <summary>
    /// Owns the server end of a named pipe. Each client connection carries one text message
    /// (UTF-16, as the native senders write it), handed to ReceiveString when the client closes
    /// its end. A new end is listening before a message is read, so the next client never finds
    /// the pipe missing.
    /// </summary>
    public class NamedPipeManager
    {
        private const int STOP_CONNECT_TIMEOUT = 1000;

        private readonly string _pipeName;
        private volatile bool _stopping;
        private Task _server;

        public event Action<string> ReceiveString;

        public NamedPipeManager(string pipeName)
        {
            _pipeName = pipeName;
        }

        public void StartServer()
        {
            _stopping = false;
            _server = Task.Run(() => Serve());
        }

        /// <summary>
        /// Wakes the waiting server with an empty connection of its own and waits for it to end,
        /// so no message is raised after this returns. It returns as well when the server has
        /// already ended or cannot be reached.
        /// </summary>
        public void StopServer()
        {
            if (_server == null)
            {
                return;
            }
            _stopping = true;
            try
            {
                if (!_server.IsCompleted)
                {
                    using (var client = new NamedPipeClientStream(".", _pipeName, PipeDirection.Out))
                    {
                        client.Connect(STOP_CONNECT_TIMEOUT);
                    }
                }
                _server.Wait();
            }
            catch (Exception)
            {
                // The server has already ended, or no client could reach it: nothing is left to wake.
            }
            _server = null;
        }

        private void Serve()
        {
            NamedPipeServerStream pipe = CreatePipe();
            try
            {
                while (!_stopping)
                {
                    NamedPipeServerStream connected = pipe;
                    try
                    {
                        connected.WaitForConnection();
                        pipe = CreatePipe();
                        using (var message = new MemoryStream())
                        {
                            connected.CopyTo(message);
                            if (_stopping)
                            {
                                return;
                            }
                            ReceiveString?.Invoke(Encoding.Unicode.GetString(message.ToArray()).TrimEnd('\0'));
                        }
                    }
                    catch (Exception)
                    {
                        // A failed connection or handler loses its own message only.
                    }
                    finally
                    {
                        connected.Dispose();
                    }
                    if (pipe == connected)
                    {
                        pipe = CreatePipe();
                    }
                }
            }
            finally
            {
                pipe.Dispose();
            }
        }

        private NamedPipeServerStream CreatePipe()
        {
            return new NamedPipeServerStream(_pipeName, PipeDirection.In, NamedPipeServerStream.MaxAllowedServerInstances);
        }
    }
}
