/*
 * Stand-in for SQL Server, for DBHelper.AddGuids: no SQL Server can be had on this machine.
 * It listens on 127.0.0.1 and speaks just enough TDS for what Mono's System.Data.SqlClient sends for a SQL login
 * and a parameterised INSERT: PRELOGIN (answered without encryption), LOGIN7 (any login is taken) and the RPC call
 * sp_executesql that carries the statement and its parameters. It takes the table, the columns and the values from
 * that call, records the row (to standard output, and appended to the file named on the command line) and answers
 * with the row count. Anything else is answered with an error.
 *
 *   mono SqlServerStandIn.exe PORT ROWSFILE
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace SqlServerStandIn
{
    class Program
    {
        private const byte PacketRpc = 0x03, PacketResult = 0x04, PacketLogin7 = 0x10, PacketPreLogin = 0x12;

        private static string rowsFile;
        private static object rowsLock = new object();

        static void Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: SqlServerStandIn.exe PORT ROWSFILE");
                Environment.Exit(2);
            }
            rowsFile = args[1];
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("listening on 127.0.0.1:" + args[0]);

            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Thread t = new Thread(Serve);
                t.IsBackground = true;
                t.Start(client);
            }
        }

        private static void Serve(object state)
        {
            TcpClient client = (TcpClient)state;
            try
            {
                NetworkStream stream = client.GetStream();
                byte type;
                byte[] message;
                while ((message = ReadMessage(stream, out type)) != null)
                {
                    switch (type)
                    {
                        case PacketPreLogin:
                            WriteMessage(stream, PreLoginResponse());
                            break;
                        case PacketLogin7:
                            WriteMessage(stream, LoginResponse());
                            break;
                        case PacketRpc:
                            WriteMessage(stream, RpcResponse(message));
                            break;
                        default:
                            WriteMessage(stream, ErrorResponse("The stand-in answers only a parameterised INSERT."));
                            break;
                    }
                }
            }
            catch (IOException)
            {
            }
            finally
            {
                client.Close();
            }
        }

        #region Packets

        // A message is one or more packets: an 8 byte header (type, status with 0x01 on the last packet,
        // big-endian length including the header, SPID, packet id, window) and the data.
        private static byte[] ReadMessage(Stream stream, out byte type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            type = 0;
            while (true)
            {
                if (!ReadFully(stream, header, 8))
                    return null;
                type = header[0];
                int length = (header[2] << 8) | header[3];
                byte[] data = new byte[length - 8];
                if (!ReadFully(stream, data, data.Length))
                    return null;
                message.Write(data, 0, data.Length);
                if ((header[1] & 0x01) != 0)
                    return message.ToArray();
            }
        }

        private static bool ReadFully(Stream stream, byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0)
                    return false;
                read += n;
            }
            return true;
        }

        private static void WriteMessage(Stream stream, byte[] data)
        {
            byte[] packet = new byte[data.Length + 8];
            packet[0] = PacketResult;
            packet[1] = 0x01;
            packet[2] = (byte)(packet.Length >> 8);
            packet[3] = (byte)packet.Length;
            packet[6] = 1;
            Array.Copy(data, 0, packet, 8, data.Length);
            stream.Write(packet, 0, packet.Length);
        }

        #endregion

        #region Responses

        // PRELOGIN: version 0.0.0.0, encryption not supported, instance accepted, no MARS.
        private static byte[] PreLoginResponse()
        {
            return new byte[] {
                0x00, 0x00, 0x15, 0x00, 0x06,
                0x01, 0x00, 0x1B, 0x00, 0x01,
                0x02, 0x00, 0x1C, 0x00, 0x01,
                0x04, 0x00, 0x1D, 0x00, 0x01,
                0xFF,
                0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                0x02,
                0x00,
                0x00 };
        }

        // LOGINACK for TDS 7.4, the default collation (ENVCHANGE 7, Latin1_General CI_AS, which SqlClient
        // writes with each string parameter), then DONE.
        private static byte[] LoginResponse()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            byte[] name = Encoding.Unicode.GetBytes("SqlServerStandIn");
            w.Write((byte)0xAD);
            w.Write((ushort)(1 + 4 + 1 + name.Length + 4));
            w.Write((byte)1);
            w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            w.Write((byte)(name.Length / 2));
            w.Write(name);
            w.Write(new byte[] { 1, 0, 0, 0 });
            w.Write(new byte[] { 0xE3, 0x08, 0x00, 0x07, 0x05, 0x09, 0x04, 0xD0, 0x00, 0x34, 0x00 });
            WriteDone(w, 0xFD, 0x0000, 0);
            return ms.ToArray();
        }

        private static byte[] RpcResponse(byte[] message)
        {
            string error;
            int rows = RecordInsert(message, out error);
            if (rows < 0)
                return ErrorResponse(error);

            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            WriteDone(w, 0xFF, 0x0010, rows);   // DONEINPROC with the row count
            w.Write((byte)0x79);               // RETURNSTATUS 0
            w.Write(0);
            WriteDone(w, 0xFE, 0x0000, 0);     // DONEPROC
            return ms.ToArray();
        }

        private static byte[] ErrorResponse(string text)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            byte[] msg = Encoding.Unicode.GetBytes(text);
            byte[] server = Encoding.Unicode.GetBytes("SqlServerStandIn");
            w.Write((byte)0xAA);
            w.Write((ushort)(4 + 1 + 1 + 2 + msg.Length + 1 + server.Length + 1 + 4));
            w.Write(50000);
            w.Write((byte)1);
            w.Write((byte)16);
            w.Write((ushort)(msg.Length / 2));
            w.Write(msg);
            w.Write((byte)(server.Length / 2));
            w.Write(server);
            w.Write((byte)0);
            w.Write(0);
            WriteDone(w, 0xFD, 0x0002, 0);
            return ms.ToArray();
        }

        private static void WriteDone(BinaryWriter w, byte token, ushort status, long rows)
        {
            w.Write(token);
            w.Write(status);
            w.Write((ushort)0);
            w.Write(rows);
        }

        #endregion

        #region The INSERT

        // The RPC call: ALL_HEADERS, procedure (0xFFFF and an id, 10 is sp_executesql, or a name), option flags,
        // then the parameters: the statement, the parameter declarations, and each parameter's name and value.
        private static int RecordInsert(byte[] message, out string error)
        {
            BinaryReader r = new BinaryReader(new MemoryStream(message), Encoding.Unicode);
            r.BaseStream.Position = r.ReadInt32();
            if (r.ReadUInt16() != 0xFFFF || r.ReadUInt16() != 10)
            {
                error = "Only sp_executesql is served.";
                return -1;
            }
            r.ReadUInt16();

            ArrayList names = new ArrayList();
            ArrayList values = new ArrayList();
            while (r.BaseStream.Position < r.BaseStream.Length)
            {
                names.Add(new string(r.ReadChars(r.ReadByte())));
                r.ReadByte();
                values.Add(ReadValue(r));
            }

            Match insert = Regex.Match((string)values[0],
                @"^\s*insert\s+into\s+(\w+)\s*\(([^)]*)\)\s*values\s*\(([^)]*)\)\s*;?\s*$", RegexOptions.IgnoreCase);
            if (!insert.Success)
            {
                error = "Only an INSERT of parameters is served.";
                return -1;
            }

            string[] columns = insert.Groups[2].Value.Split(',');
            string[] parameters = insert.Groups[3].Value.Split(',');
            StringBuilder row = new StringBuilder(insert.Groups[1].Value + ":");
            for (int i = 0; i < columns.Length; i++)
            {
                int index = names.IndexOf(parameters[i].Trim());
                if (index < 0)
                {
                    error = "No value for " + parameters[i].Trim();
                    return -1;
                }
                row.Append(" " + columns[i].Trim() + "=" + values[index]);
            }

            lock (rowsLock)
            {
                Console.WriteLine(row);
                File.AppendAllText(rowsFile, row + Environment.NewLine);
            }
            error = null;
            return 1;
        }

        // The parameter types SqlClient sends for a string and an int: NVARCHAR (0xE7, with a collation, and as
        // PLP when its length is 0xFFFF) and INTN (0x26).
        private static object ReadValue(BinaryReader r)
        {
            byte type = r.ReadByte();
            if (type == 0x26)
            {
                byte size = r.ReadByte();
                byte length = r.ReadByte();
                if (length == 0)
                    return "NULL";
                return length == 8 ? r.ReadInt64() : length == 2 ? r.ReadInt16() : length == 1 ? r.ReadByte() : (object)r.ReadInt32();
            }
            if (type == 0xE7)
            {
                ushort maxLength = r.ReadUInt16();
                r.ReadBytes(5);
                if (maxLength != 0xFFFF)
                {
                    ushort length = r.ReadUInt16();
                    return length == 0xFFFF ? "NULL" : Encoding.Unicode.GetString(r.ReadBytes(length));
                }
                ulong total = r.ReadUInt64();
                if (total == ulong.MaxValue)
                    return "NULL";
                MemoryStream text = new MemoryStream();
                uint chunk;
                while ((chunk = r.ReadUInt32()) != 0)
                    text.Write(r.ReadBytes((int)chunk), 0, (int)chunk);
                return Encoding.Unicode.GetString(text.ToArray());
            }
            throw new InvalidDataException("Parameter type 0x" + type.ToString("X2") + " is not served.");
        }

        #endregion
    }
}
