using System;
using WpfTesting;
using Xunit;

namespace Tests.Launcher
{
    // The launcher's requests and the login server's replies, built and read as Login.xaml.cs does.
    public class LoginProtocolTests
    {
        // Login.GetSendBuffer: the type byte, then name, password (and the server key for a login).
        private static byte[] Request(RequestMsgType type, string name, string password, string serverIndex)
        {
            ProtocolWriter pw = new ProtocolWriter();
            pw.Write((Byte)type);
            pw.Write(name);
            pw.Write(password);
            if (serverIndex != null)
                pw.Write(serverIndex);
            return pw.GetBuffer();
        }

        // What the login server gets: the first byte is the length of what follows.
        private static ProtocolReader Received(byte[] buffer)
        {
            int length = buffer[0];
            byte[] body = new byte[length];
            Array.Copy(buffer, 1, body, 0, length);
            return new ProtocolReader(body);
        }

        [Fact]
        public void LoginRequestCarriesNamePasswordAndServer()
        {
            ProtocolReader pr = Received(Request(RequestMsgType.Login, "Pilot7", "sëcret", "main"));

            Assert.Equal((byte)RequestMsgType.Login, pr.ReadByte());
            Assert.Equal("Pilot7", pr.ReadString());
            Assert.Equal("sëcret", pr.ReadString());
            Assert.Equal("main", pr.ReadString());
            Assert.Equal(pr.BaseStream.Length, pr.BaseStream.Position);
        }

        [Fact]
        public void RegisterRequestCarriesNameAndPasswordOnly()
        {
            byte[] buffer = Request(RequestMsgType.Register, "Newbie", "", null);
            // type 1 + name 2+6 + empty password 2
            Assert.Equal(11, buffer[0]);
            // The length byte and what it counts, nothing after.
            Assert.Equal(12, buffer.Length);

            ProtocolReader pr = Received(buffer);
            Assert.Equal((byte)RequestMsgType.Register, pr.ReadByte());
            Assert.Equal("Newbie", pr.ReadString());
            Assert.Equal(string.Empty, pr.ReadString());
            Assert.Equal(pr.BaseStream.Length, pr.BaseStream.Position);
        }

        // A reply as the login server sends it; the launcher reads the length byte, then
        // hands the rest to DecodeLoginServerMsg.
        private static ProtocolReader Reply(LoginServerResponseType type, params string[] fields)
        {
            ProtocolWriter pw = new ProtocolWriter();
            pw.Write((byte)type);
            foreach (string field in fields)
                pw.Write(field);
            return Received(pw.GetBuffer());
        }

        [Fact]
        public void LoginCorrectReplyGivesAddressAndSession()
        {
            ProtocolReader pr = Reply(LoginServerResponseType.UserLoginCorrect, "127.0.0.1", "a1b2c3");

            Assert.Equal(LoginServerResponseType.UserLoginCorrect, (LoginServerResponseType)(byte)pr.ReadByte());
            Assert.Equal("127.0.0.1", pr.ReadString());
            Assert.Equal("a1b2c3", pr.ReadString());
        }

        [Fact]
        public void ErrorReplyIsTheCodeAlone()
        {
            ProtocolReader pr = Reply(LoginServerResponseType.AccountCreationDisabled);

            Assert.Equal(LoginServerResponseType.AccountCreationDisabled, (LoginServerResponseType)(byte)pr.ReadByte());
            Assert.Equal(pr.BaseStream.Length, pr.BaseStream.Position);
        }
    }
}
