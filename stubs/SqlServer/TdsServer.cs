// Stand-in for SQL Server: the TDS listener that serves System.Data.SqlClient and hands statements to an IEngine.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServerStandIn
{
    /// <summary>
    /// A TDS 7.4 server on 127.0.0.1 without TLS. Every client connection is served on its own thread
    /// with its own engine, created by the factory and disposed when the client goes away.
    /// </summary>
    public class TdsServer
    {
        private const string ServerName = "SqlServerStandIn";

        private readonly int requestedPort;
        private readonly Func<IEngine> engineFactory;
        private readonly ConcurrentDictionary<TcpClient, bool> clients = new ConcurrentDictionary<TcpClient, bool>();
        private TcpListener listener;
        private volatile bool stopping;
        private int lastSpid = 50;

        public TdsServer(int port, Func<IEngine> engineFactory)
        {
            requestedPort = port;
            this.engineFactory = engineFactory ?? throw new ArgumentNullException(nameof(engineFactory));
        }

        /// <summary>The port actually bound once started (an ephemeral one when 0 was asked for).</summary>
        public int Port => listener != null ? ((IPEndPoint)listener.LocalEndpoint).Port : requestedPort;

        /// <summary>Binds the port and accepts clients in the background; returns at once.</summary>
        public void Start()
        {
            stopping = false;
            listener = new TcpListener(IPAddress.Loopback, requestedPort);
            listener.Start();
            new Thread(() => AcceptLoop(listener)) { IsBackground = true, Name = "TdsServer accept" }.Start();
        }

        /// <summary>Stops listening and closes every open client connection.</summary>
        public void Stop()
        {
            stopping = true;
            listener?.Stop();
            foreach (TcpClient client in clients.Keys)
                client.Close();
        }

        private void AcceptLoop(TcpListener current)
        {
            while (!stopping)
            {
                TcpClient client;
                try
                {
                    client = current.AcceptTcpClient();
                }
                catch (SocketException) when (!stopping && listener == current)
                {
                    Thread.Sleep(10); // a client that failed while connecting
                    continue;
                }
                catch (Exception)
                {
                    return; // Stop (or a new Start) closed this listener
                }
                clients[client] = true;
                int spid = Interlocked.Increment(ref lastSpid);
                new Thread(() => Serve(client, spid)) { IsBackground = true, Name = "TdsServer client " + spid }.Start();
            }
        }

        private void Serve(TcpClient client, int spid)
        {
            try
            {
                client.NoDelay = true;
                using (IEngine engine = engineFactory())
                    new Session(client.GetStream(), engine, spid).Run();
            }
            catch (Exception ex) when (ex is IOException || ex is SocketException || ex is ObjectDisposedException)
            {
                // The client went away (or Stop closed the connection).
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("TdsServer: connection {0} ended: {1}", spid, ex.Message);
            }
            finally
            {
                clients.TryRemove(client, out _);
                client.Close();
            }
        }

        /// <summary>The request/response loop of one client connection.</summary>
        private class Session
        {
            private readonly Stream stream;
            private readonly IEngine engine;
            private readonly int spid;
            private int packetSize = 4096;

            public Session(Stream stream, IEngine engine, int spid)
            {
                this.stream = stream;
                this.engine = engine;
                this.spid = spid;
            }

            public void Run()
            {
                for (byte[] message = ReadMessage(out byte type); message != null; message = ReadMessage(out type))
                {
                    switch (type)
                    {
                        case 0x12: // PRELOGIN
                            Send(PreLogin());
                            break;
                        case 0x10: // LOGIN7: the new packet size applies from the next message on
                            Send(Login(message, out int size));
                            packetSize = size;
                            break;
                        case 0x01: // SQL batch
                            Send(Respond(TdsWriter.TokenDone, w =>
                            {
                                var r = new TdsReader(message);
                                r.SkipAllHeaders();
                                WriteResults(w, engine.ExecuteBatch(r.Rest()), false);
                            }));
                            break;
                        case 0x03: // RPC
                            Send(Respond(TdsWriter.TokenDoneProc, w => Rpc(w, message)));
                            break;
                        case 0x06: // attention: everything was answered already, so just acknowledge it
                            var ack = new TdsWriter();
                            ack.Done(TdsWriter.TokenDone, TdsWriter.DoneAttn, 0, 0);
                            Send(ack.ToArray());
                            break;
                        default:
                            throw new InvalidDataException("Unsupported TDS message type 0x" + type.ToString("X2") + ".");
                    }
                }
            }

            /// <summary>Reads the packets of one message; null when the client closed the connection between messages.</summary>
            private byte[] ReadMessage(out byte type)
            {
                type = 0;
                var payload = new MemoryStream();
                var header = new byte[8];
                for (bool first = true; ; first = false)
                {
                    if (!ReadFully(header, first))
                        return null;
                    if (first)
                        type = header[0];
                    int length = (header[2] << 8) | header[3];
                    if (length < 8)
                        throw new InvalidDataException("Bad TDS packet length.");
                    var body = new byte[length - 8];
                    ReadFully(body, false);
                    payload.Write(body, 0, body.Length);
                    if ((header[1] & 0x01) != 0) // EOM; the RESETCONNECTION bits (0x08, 0x10) are ignored
                        return payload.ToArray();
                }
            }

            private bool ReadFully(byte[] buffer, bool endAllowed)
            {
                for (int done = 0, n; done < buffer.Length; done += n)
                {
                    n = stream.Read(buffer, done, buffer.Length - done);
                    if (n == 0 && endAllowed && done == 0)
                        return false;
                    if (n == 0)
                        throw new EndOfStreamException();
                }
                return true;
            }

            /// <summary>Sends a tabular result message in packets of the negotiated size, EOM on the last.</summary>
            private void Send(byte[] data)
            {
                int offset = 0;
                for (byte packetId = 1; offset < data.Length || packetId == 1; packetId++)
                {
                    int length = Math.Min(packetSize - 8, data.Length - offset);
                    var packet = new byte[length + 8];
                    packet[0] = 0x04;
                    packet[1] = offset + length >= data.Length ? (byte)0x01 : (byte)0x00;
                    packet[2] = (byte)((length + 8) >> 8);
                    packet[3] = (byte)(length + 8);
                    packet[4] = (byte)(spid >> 8);
                    packet[5] = (byte)spid;
                    packet[6] = packetId;
                    Array.Copy(data, offset, packet, 8, length);
                    stream.Write(packet, 0, packet.Length);
                    offset += length;
                }
                stream.Flush();
            }

            /// <summary>PRELOGIN reply: VERSION 16.0, ENCRYPT_NOT_SUP, INSTOPT ok, empty THREADID, MARS off.</summary>
            private static byte[] PreLogin()
            {
                byte[][] options = { new byte[] { 16, 0, 0, 1, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0x00 }, new byte[0], new byte[] { 0x00 } };
                var w = new TdsWriter();
                int offset = options.Length * 5 + 1;
                for (int token = 0; token < options.Length; token++)
                {
                    w.Bytes(new[] { (byte)token, (byte)(offset >> 8), (byte)offset, (byte)0, (byte)options[token].Length });
                    offset += options[token].Length;
                }
                w.Byte(0xFF);
                foreach (byte[] option in options)
                    w.Bytes(option);
                return w.ToArray();
            }

            /// <summary>Accepts any LOGIN7: database, collation, language, LOGINACK, packet size, DONE.</summary>
            private static byte[] Login(byte[] login, out int size)
            {
                var r = new TdsReader(login);
                r.Bytes(8);
                int requested = r.Int();
                bool featureExt = (login[27] & 0x10) != 0;
                int dbOffset = BitConverter.ToUInt16(login, 68);
                int dbLength = BitConverter.ToUInt16(login, 70);
                string database = dbLength > 0 ? Encoding.Unicode.GetString(login, dbOffset, dbLength * 2) : "master";
                size = requested >= 512 && requested <= 32767 ? requested : 4096;

                var w = new TdsWriter();
                w.EnvChange(1, database, "master");
                w.EnvChange(7, TdsWriter.Collation, new byte[0]);
                w.EnvChange(2, "us_english", "");
                w.LoginAck(ServerName);
                w.EnvChange(4, size.ToString(), "4096");
                if (featureExt)
                {
                    w.Byte(0xAE); // FEATUREEXTACK acknowledging none of the requested features
                    w.Byte(0xFF);
                }
                w.Done(TdsWriter.TokenDone, 0, 0, 0);
                return w.ToArray();
            }

            /// <summary>
            /// Runs a request; when it fails (SqlError or anything else) the response is an ERROR token
            /// and a DONE/DONEPROC with DONE_ERROR instead, so the client raises a SqlException.
            /// </summary>
            private static byte[] Respond(byte doneToken, Action<TdsWriter> body)
            {
                var w = new TdsWriter();
                try
                {
                    body(w);
                }
                catch (Exception ex)
                {
                    w = new TdsWriter();
                    w.Error(ex is SqlError error ? error.Number : 50000, 16, ex.Message, ServerName);
                    w.Done(doneToken, TdsWriter.DoneError, 0, 0);
                }
                return w.ToArray();
            }

            /// <summary>
            /// Each RPC: its results (DONEINPROC), RETURNSTATUS 0, a RETURNVALUE per output parameter, DONEPROC.
            /// DONEPROC carries no DONE_COUNT: SqlClient would add that count to the DONEINPROC ones.
            /// </summary>
            private void Rpc(TdsWriter w, byte[] message)
            {
                var r = new TdsReader(message);
                r.SkipAllHeaders();
                List<RpcCall> calls = r.ReadRpcs();
                for (int i = 0; i < calls.Count; i++)
                {
                    RpcCall call = calls[i];
                    WriteResults(w, engine.ExecuteRpc(call.ProcName, call.Params), true);
                    w.ReturnStatus(0);
                    for (int p = 0; p < call.Params.Count; p++)
                    {
                        if (call.Params[p].IsOutput)
                            w.ReturnValue(p, call.Params[p]);
                    }
                    w.Done(TdsWriter.TokenDoneProc, i < calls.Count - 1 ? TdsWriter.DoneMore : 0, TdsWriter.CmdExecute, 0);
                }
            }

            /// <summary>One DONE (DONEINPROC in an RPC) with DONE_COUNT per result; in a batch the last one is final.</summary>
            private static void WriteResults(TdsWriter w, List<object> results, bool inProc)
            {
                byte token = inProc ? TdsWriter.TokenDoneInProc : TdsWriter.TokenDone;
                for (int i = 0; i < results.Count; i++)
                {
                    int status = TdsWriter.DoneCount | (inProc || i < results.Count - 1 ? TdsWriter.DoneMore : 0);
                    if (results[i] is ResultSet set)
                    {
                        if (set.Columns.Count > 0)
                            w.ResultSet(set);
                        w.Done(token, status, TdsWriter.CmdSelect, set.Rows.Count);
                    }
                    else
                        w.Done(token, status, TdsWriter.CmdUpdate, Convert.ToInt64(results[i]));
                }
                if (results.Count == 0 && !inProc)
                    w.Done(TdsWriter.TokenDone, 0, 0, 0);
            }
        }
    }
}
