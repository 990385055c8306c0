/*
 * Runs a NamedPipeManager server on a unique pipe name and writes to it from client streams. Send
 * connects with a five-second limit and writes one message per connection. Received messages go
 * into a BlockingCollection, so the test thread can wait for each one with a timeout.
 */
using System;
using System.Collections.Concurrent;
using System.IO.Pipes;
using System.Text;
using Beldemex.Library.NamedPipes;
using Xunit;

namespace Beldemex.Tests.Library
{
    public class NamedPipeManagerTests
    {
        private static void Send(string pipeName, string text)
        {
            using (var client = new NamedPipeClientStream(".", pipeName, PipeDirection.Out))
            {
                client.Connect(5000);
                // Encoding.Unicode is UTF-16 little-endian, two bytes per character, and that
                // includes the appended null character.
                byte[] bytes = Encoding.Unicode.GetBytes(text + "\0");
                client.Write(bytes, 0, bytes.Length);
            }
        }

        [Fact]
        public void RaisesEachMessageAClientWritesUntilStopped()
        {
            // A GUID in the name keeps this server apart from any pipe left over from another run.
            string pipeName = "BeldemexTest" + Guid.NewGuid().ToString("N");
            var received = new BlockingCollection<string>();
            var manager = new NamedPipeManager(pipeName);
            manager.ReceiveString += received.Add;
            manager.StartServer();

            Send(pipeName, "Front Desk\nJob 3 printed");
            // Waiting for the first message before sending the second makes the order of the two
            // asserts deterministic.
            Assert.True(received.TryTake(out string first, 5000));
            Send(pipeName, "Gateway service offline");
            Assert.True(received.TryTake(out string second, 5000));

            Assert.Equal("Front Desk\nJob 3 printed", first);
            Assert.Equal("Gateway service offline", second);

            manager.StopServer();
            // After StopServer nothing listens on the name, so a connect attempt limited to half a
            // second is expected to throw.
            Assert.ThrowsAny<Exception>(() =>
            {
                using (var client = new NamedPipeClientStream(".", pipeName, PipeDirection.Out))
                {
                    client.Connect(500);
                }
            });
        }

        [Fact]
        public void AFailingNoticeLeavesTheServerListeningAndStopReturns()
        {
            string pipeName = "BeldemexTest" + Guid.NewGuid().ToString("N");
            var received = new BlockingCollection<string>();
            var manager = new NamedPipeManager(pipeName);
            // The handler throws on an empty message, so the test shows that an exception in a
            // subscriber does not end the listening.
            manager.ReceiveString += text =>
            {
                if (text.Length == 0)
                {
                    throw new ArgumentException("empty notice");
                }
                received.Add(text);
            };
            manager.StartServer();

            Send(pipeName, string.Empty);
            Send(pipeName, "Front Desk\nJob 4 printed");
            Assert.True(received.TryTake(out string notice, 5000));
            Assert.Equal("Front Desk\nJob 4 printed", notice);

            // StopServer must return even after a handler has thrown; otherwise the test would
            // hang here.
            manager.StopServer();
        }
    }
}
