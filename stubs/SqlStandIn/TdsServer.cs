// SQL Server stand-in for the Security library (not SQL Server): speaks enough TDS 7.4, without
// encryption, for System.Data.SqlClient to log in and call stored procedures, which Store carries out.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace SqlStandIn
{
    public sealed class TdsServer : IDisposable
    {
        public const int DefaultPort = 14330;
        public const string LoginUser = "security";
        public const string LoginPassword = "StandIn#2026";

        private const byte PreLogin = 0x12, Login7 = 0x10, Rpc = 0x03, Attention = 0x06, Reply = 0x04;
        /// <summary>
        /// Replies are always cut into packets of this size, whatever packet size the client asked
        /// for in its login, whereas SQL Server agrees a packet size and reports it back.
        /// </summary>
        private const int PacketSize = 4096;

        private static readonly byte[] collationProperty = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        private readonly TcpListener listenerProperty;
        private readonly object gateProperty = new object();
        private Store storeProperty = new Store();

        public TdsServer(int port)
        {
            // Listens on loopback only, so unlike a SQL Server set up for the network it cannot be
            // reached from another machine.
            listenerProperty = new TcpListener(IPAddress.Loopback, port);
        }

        public void Start()
        {
            listenerProperty.Start();
            Task.Run(AcceptLoop);
        }

        /// <summary>
        /// Drops every change and starts again from the seed data.
        /// </summary>
        public void Reset()
        {
            lock (gateProperty)
                storeProperty = new Store();
        }

        public void Dispose()
        {
            listenerProperty.Stop();
        }

        private async Task AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = await listenerProperty.AcceptTcpClientAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Serve(client));
            }
        }

        #region Connection

        private void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                try
                {
                    byte packetId = 1;
                    while (true)
                    {
                        byte[] message = ReadMessage(stream, out byte type);
                        if (message == null)
                            return;
                        byte[] reply;
                        switch (type)
                        {
                            case PreLogin: reply = PreLoginReply(); break;
                            case Login7: reply = LoginReply(message); break;
                            case Rpc: reply = RpcReply(message); break;
                            case Attention: reply = Done(0xFD, 0x0020, 0, 0); break;
                            // A plain SQL batch lands here and gets an error, whereas SQL Server
                            // would run the text it carries.
                            default: reply = ErrorReply(new SqlError(40000, "The stand-in answers only stored procedure calls."), ""); break;
                        }
                        WritePackets(stream, reply, ref packetId);
                    }
                }
                catch (IOException) { }
                catch (ObjectDisposedException) { }
            }
        }

        private static byte[] ReadMessage(Stream stream, out byte type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            type = 0;
            while (true)
            {
                if (!ReadExactly(stream, header))
                    return null;
                type = header[0];
                int length = (header[2] << 8) | header[3];
                byte[] body = new byte[length - 8];
                if (!ReadExactly(stream, body))
                    return null;
                message.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0)
                    return message.ToArray();
            }
        }

        private static bool ReadExactly(Stream stream, byte[] buffer)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int n = stream.Read(buffer, read, buffer.Length - read);
                if (n == 0)
                    return false;
                read += n;
            }
            return true;
        }

        private static void WritePackets(Stream stream, byte[] payload, ref byte packetId)
        {
            int offset = 0;
            do
            {
                int size = Math.Min(PacketSize - 8, payload.Length - offset);
                bool last = offset + size == payload.Length;
                byte[] packet = new byte[size + 8];
                packet[0] = Reply;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((size + 8) >> 8);
                packet[3] = (byte)(size + 8);
                packet[5] = 0x34;
                packet[6] = packetId++;
                Buffer.BlockCopy(payload, offset, packet, 8, size);
                stream.Write(packet, 0, packet.Length);
                offset += size;
            } while (offset < payload.Length);
            stream.Flush();
        }

        #endregion

        #region Pre-login and login

        private static byte[] PreLoginReply()
        {
            // VERSION at offset 11 (6 bytes), ENCRYPTION at offset 17 (1 byte: not supported)
            return new byte[] { 0x00, 0, 11, 0, 6, 0x01, 0, 17, 0, 1, 0xFF, 15, 0, 0x07, 0xD0, 0, 0, 0x02 };
        }

        private byte[] LoginReply(byte[] login)
        {
            string user = LoginText(login, 40, false);
            string password = LoginText(login, 44, true);
            // Only the one user and password pair held in the constants is accepted; SQL Server
            // checks the login against its own logins instead.
            if (user != LoginUser || password != LoginPassword)
                return ErrorReply(new SqlError(18456, $"Login failed for user '{user}'.", 14), "", 0xFD);

            TokenWriter w = new TokenWriter();
            // Only a collation change is sent, and no database, language or packet size change,
            // all of which SQL Server also reports after a login.
            w.Byte(0xE3); w.UInt16(8); w.Byte(7); w.Byte(5); w.Bytes(collationProperty); w.Byte(0);
            string program = "SqlStandIn";
            w.Byte(0xAD); w.UInt16((ushort)(10 + 2 * program.Length));
            w.Byte(1); w.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 }); w.BVarChar(program);
            w.Bytes(new byte[] { 15, 0, 0x07, 0xD0 });
            w.Done(0xFD, 0, 0, 0);
            return w.ToArray();
        }

        private static string LoginText(byte[] login, int at, bool obfuscated)
        {
            int offset = BitConverter.ToUInt16(login, at);
            int chars = BitConverter.ToUInt16(login, at + 2);
            byte[] text = new byte[chars * 2];
            Buffer.BlockCopy(login, offset, text, 0, text.Length);
            if (obfuscated)
                for (int i = 0; i < text.Length; i++)
                {
                    int b = text[i] ^ 0xA5;
                    text[i] = (byte)(((b << 4) | (b >> 4)) & 0xFF);
                }
            return Encoding.Unicode.GetString(text);
        }

        #endregion

        #region Stored procedure calls

        private byte[] RpcReply(byte[] request)
        {
            int pos = BitConverter.ToInt32(request, 0);
            int nameLength = BitConverter.ToUInt16(request, pos);
            pos += 2;
            string name;
            // A procedure sent by number instead of by name gets a name starting with '#', for
            // which Store has no entry, so the call fails with error 2812, whereas SQL Server runs
            // its well-known numbered procedures.
            if (nameLength == 0xFFFF)
            {
                name = "#" + BitConverter.ToUInt16(request, pos);
                pos += 2;
            }
            else
            {
                name = Encoding.Unicode.GetString(request, pos, nameLength * 2);
                pos += nameLength * 2;
            }
            pos += 2; // option flags

            List<Parameter> parameters = new List<Parameter>();
            ProcedureCall call;
            try
            {
                while (pos < request.Length)
                    parameters.Add(Parameter.Read(request, ref pos));
                call = new ProcedureCall(name, parameters);
                lock (gateProperty)
                    storeProperty.Execute(call);
            }
            catch (InvalidDataException unknownType)
            {
                return ErrorReply(new SqlError(8016, unknownType.Message), name);
            }
            catch (SqlError error)
            {
                return ErrorReply(error, name);
            }

            // No return status token is written, so the procedure's own return value never reaches
            // the client, unlike SQL Server, which sends it after each procedure.
            TokenWriter w = new TokenWriter();
            foreach (ResultSet set in call.ResultSets)
                w.ResultSet(set);
            for (int i = 0; i < parameters.Count; i++)
            {
                Parameter p = parameters[i];
                // An output parameter the procedure never set goes back as SQL NULL, through
                // OutputOf, whereas SQL Server returns the value the client passed in.
                if ((p.Status & 0x01) != 0)
                    w.ReturnValue(i, p, call.OutputOf(p.Name));
            }
            w.Done(0xFE, 0, 0, 0);
            return w.ToArray();
        }

        private static byte[] ErrorReply(SqlError error, string procedure, byte done = 0xFE)
        {
            TokenWriter w = new TokenWriter();
            TokenWriter body = new TokenWriter();
            body.Int32(error.Number); body.Byte(1); body.Byte(error.Class);
            body.UInt16((ushort)error.Message.Length); body.Bytes(Encoding.Unicode.GetBytes(error.Message));
            body.BVarChar("SqlStandIn"); body.BVarChar(procedure); body.Int32(1);
            byte[] bytes = body.ToArray();
            w.Byte(0xAA); w.UInt16((ushort)bytes.Length); w.Bytes(bytes);
            w.Done(done, 0x0002, 0, 0);
            return w.ToArray();
        }

        private static byte[] Done(byte token, ushort status, ushort command, long rows)
        {
            TokenWriter w = new TokenWriter();
            w.Done(token, status, command, rows);
            return w.ToArray();
        }

        #endregion

        #region Tokens

        private sealed class TokenWriter
        {
            private readonly MemoryStream bufferProperty = new MemoryStream();

            public byte[] ToArray() => bufferProperty.ToArray();
            public void Byte(byte value) => bufferProperty.WriteByte(value);
            public void Bytes(byte[] value) => bufferProperty.Write(value, 0, value.Length);
            public void UInt16(ushort value) => Bytes(BitConverter.GetBytes(value));
            public void Int32(int value) => Bytes(BitConverter.GetBytes(value));
            public void Int64(long value) => Bytes(BitConverter.GetBytes(value));

            public void BVarChar(string value)
            {
                Byte((byte)value.Length);
                Bytes(Encoding.Unicode.GetBytes(value));
            }

            public void Done(byte token, ushort status, ushort command, long rows)
            {
                Byte(token); UInt16(status); UInt16(command); Int64(rows);
            }

            public void ResultSet(ResultSet set)
            {
                Byte(0x81);
                UInt16((ushort)set.Columns.Length);
                foreach (Column column in set.Columns)
                {
                    Int32(0);
                    UInt16(0x0001);
                    Bytes(column.TypeInfo());
                    BVarChar(column.Name);
                }
                foreach (object[] row in set.Rows)
                {
                    Byte(0xD1);
                    for (int i = 0; i < row.Length; i++)
                        Value(set.Columns[i].TypeInfo(), row[i]);
                }
                Done(0xFF, 0x0011, 0x00C1, set.Rows.Count);
            }

            public void ReturnValue(int ordinal, Parameter parameter, object value)
            {
                Byte(0xAC);
                UInt16((ushort)ordinal);
                BVarChar(parameter.Name);
                Byte(0x01);
                Int32(0);
                UInt16(0x0001);
                Bytes(parameter.TypeInfo);
                Value(parameter.TypeInfo, value);
            }

            /// <summary>
            /// Writes a value in the form its TYPE_INFO gives; null is the SQL NULL.
            /// </summary>
            private void Value(byte[] typeInfo, object value)
            {
                switch (typeInfo[0])
                {
                    case 0x26: // INTN
                        if (value == null) { Byte(0); break; }
                        Byte(4); Int32(Convert.ToInt32(value));
                        break;
                    case 0x68: // BITN
                        if (value == null) { Byte(0); break; }
                        Byte(1); Byte((byte)((bool)value ? 1 : 0));
                        break;
                    case 0x6F: // DATETIMN
                        if (value == null) { Byte(0); break; }
                        DateTime time = (DateTime)value;
                        Byte(8);
                        Int32((time.Date - new DateTime(1900, 1, 1)).Days);
                        Int32((int)Math.Min(25919999, Math.Round(time.TimeOfDay.TotalMilliseconds * 0.3)));
                        break;
                    default: // character and binary types with a two-byte length
                        if (value == null) { UInt16(0xFFFF); break; }
                        byte[] bytes = value as byte[] ?? (typeInfo[0] == 0xE7
                            ? Encoding.Unicode.GetBytes(value.ToString())
                            : Encoding.Latin1.GetBytes(value.ToString()));
                        UInt16((ushort)bytes.Length);
                        Bytes(bytes);
                        break;
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// One RPC parameter as the client sent it: name, status (0x01 output, 0x02 default value),
    /// TYPE_INFO bytes, and the value (null for SQL NULL).
    /// </summary>
    public sealed class Parameter
    {
        public string Name { get; private set; }
        public byte Status { get; private set; }
        public byte[] TypeInfo { get; private set; }
        public object Value { get; private set; }

        internal static Parameter Read(byte[] data, ref int pos)
        {
            Parameter p = new Parameter();
            int nameChars = data[pos++];
            p.Name = Encoding.Unicode.GetString(data, pos, nameChars * 2);
            pos += nameChars * 2;
            p.Status = data[pos++];

            int typeStart = pos;
            byte type = data[pos++];
            int maxLength;
            switch (type)
            {
                case 0x26: case 0x68: case 0x6F: // INTN, BITN, DATETIMN
                    maxLength = data[pos++];
                    break;
                case 0xE7: case 0xA7: // NVARCHAR, VARCHAR
                    maxLength = BitConverter.ToUInt16(data, pos);
                    pos += 7;
                    break;
                case 0xA5: case 0xAD: // VARBINARY, BINARY
                    maxLength = BitConverter.ToUInt16(data, pos);
                    pos += 2;
                    break;
                // Only INTN, BITN, DATETIMN, NVARCHAR, VARCHAR, VARBINARY and BINARY parameters
                // are read; any other type, which SQL Server would accept, ends the call with
                // error 8016.
                default:
                    throw new InvalidDataException($"Type 0x{type:X2} of {p.Name} is not known to the stand-in.");
            }
            p.TypeInfo = new byte[pos - typeStart];
            Buffer.BlockCopy(data, typeStart, p.TypeInfo, 0, p.TypeInfo.Length);

            byte[] raw;
            if (type == 0x26 || type == 0x68 || type == 0x6F)
            {
                int length = data[pos++];
                raw = length == 0 ? null : Slice(data, ref pos, length);
            }
            else if (maxLength == 0xFFFF)
                raw = ReadPlp(data, ref pos);
            else
            {
                int length = BitConverter.ToUInt16(data, pos);
                pos += 2;
                raw = length == 0xFFFF ? null : Slice(data, ref pos, length);
            }
            p.Value = raw == null ? null : Convert(type, raw);
            return p;
        }

        private static byte[] Slice(byte[] data, ref int pos, int length)
        {
            byte[] slice = new byte[length];
            Buffer.BlockCopy(data, pos, slice, 0, length);
            pos += length;
            return slice;
        }

        private static byte[] ReadPlp(byte[] data, ref int pos)
        {
            ulong total = BitConverter.ToUInt64(data, pos);
            pos += 8;
            if (total == ulong.MaxValue)
                return null;
            MemoryStream value = new MemoryStream();
            while (true)
            {
                int chunk = BitConverter.ToInt32(data, pos);
                pos += 4;
                if (chunk == 0)
                    return value.ToArray();
                value.Write(data, pos, chunk);
                pos += chunk;
            }
        }

        private static object Convert(byte type, byte[] raw)
        {
            switch (type)
            {
                case 0x26:
                    return BitConverter.ToInt32(raw, 0);
                case 0x68:
                    return raw[0] != 0;
                case 0x6F:
                    return new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(raw, 0)).AddMilliseconds(BitConverter.ToUInt32(raw, 4) / 0.3);
                case 0xE7:
                    return Encoding.Unicode.GetString(raw);
                case 0xA7:
                    return Encoding.Latin1.GetString(raw);
                default:
                    return raw;
            }
        }
    }

    /// <summary>
    /// An error the stand-in answers with, as SQL Server would: number, class and message.
    /// </summary>
    public sealed class SqlError : Exception
    {
        public SqlError(int number, string message, byte errorClass = 16) : base(message)
        {
            Number = number;
            Class = errorClass;
        }

        public int Number { get; }
        public byte Class { get; }
    }
}
