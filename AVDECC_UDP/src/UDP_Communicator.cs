using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace AVDECC_UDP
{
    /// <summary>
    /// Sends datagrams to one device endpoint, tracks synchronous commands by sequence id, resends
    /// them from a timer and passes matching replies to processor.
    /// </summary>
    internal class UDP_Communicator
    {
        const int maxSends = 3;
        /// <summary>
        /// This is also the timer period, so a first resend comes between just over 1000 ms and
        /// nearly 2000 ms after sending. A command sent 100 ms after a tick is 900 ms old at the
        /// next tick and 1900 ms old at the one after.
        /// </summary>
        const int rxTimeout = 1000; //time to wait for rx 1000ms
        const int sendWait = 20; // delay after async sends
        readonly object sendlock = new object();
        const int timeout = 10; // 10ms timeout
        private IPEndPoint agent;
        private Socket socket;
        readonly Dictionary<uint, inflight_command> sentCommands = new Dictionary<uint, inflight_command>();
        readonly Dictionary<uint, inflight_command> timedOutCommands = new Dictionary<uint, inflight_command>();
        readonly AutoResetEvent timerEvent = new AutoResetEvent(false);
        private Timer retryTimer;
        private readonly AutoResetEvent _waitHandle = new AutoResetEvent(false);

        private string _ip;
        public string IP
        {
            get { return _ip; }
            set
            {
                // Reassigning the same address keeps the current client and its pending receive.
                if (value != _ip)
                {
                    _ip = value;
                    SetUpAgent();
                }
            }
        }

        public UDP_Communicator()
        {
            // Fires at once, then every rxTimeout ms on a thread-pool thread, concurrently with
            // sends and receives.
            retryTimer = new Timer(CheckInflightCommands, timerEvent, 0 /*No start delay*/, rxTimeout);
        }

        private void SetUpSocket()
        {
            socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, timeout);
            socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, timeout);
        }



        UdpClient udpClient;

        /// <summary>
        /// Sets up _agent socket
        /// </summary>
        private void SetUpAgent()
        {
           
            // IPAddress.Parse throws on a malformed or null IP.
            agent = new IPEndPoint(IPAddress.Parse(IP), 17221);

            if(udpClient==null)
            {
                udpClient = new UdpClient();
            }
            else
            {
                udpClient.Close();
                udpClient = new UdpClient();
            }
            // Connect lets Send omit the endpoint and makes the client accept datagrams only from
            // that address.
            udpClient.Connect(agent);

            ReceiveResponseAsync();            
        }

        /// <summary>
        /// pre pend sequence number to command
        /// store sequence number and record send time stamp
        /// </summary>
        /// <param name="command"></param>
        /// <param name="seq_id"></param>
        /// <param name="async"></param> do the socket send async?
        public uint SendCommand(byte[] command, uint seq_id, bool async = false)
        {            
            // IP must be set before the first send, because agent is created only in SetUpAgent.
            if (agent.Address.ToString() != IP)
            {
                SetUpAgent();
            }

            // Writes seq_id big-endian over the first 4 bytes, assuming a little-endian host where
            // GetBytes puts the low byte first, so 0x01020304 goes out as 01 02 03 04. Commands of
            // 4 bytes or fewer go out unstamped.
            var bytes = BitConverter.GetBytes(seq_id);
            if (command.Length > 4)
            {
                command[3] = bytes[0];
                command[2] = bytes[1];
                command[1] = bytes[2];
                command[0] = bytes[3];
            }

            try
            {
                int nb = 0;
                // Serializes sends with resends from the timer thread.
                lock (udpClient)
                { 
                    nb = udpClient.Send(command, command.Length);
                    if (async)
                    {
                        // Sleeping inside the lock spaces async sends at least sendWait ms apart
                        // and also holds back timer resends.
                        System.Threading.Thread.Sleep(sendWait);
                    }
                }

                // Only synchronous sends that wrote bytes are tracked, so async sends are never
                // retried. ReceiveCallback drops their replies unless the id matches a tracked
                // command.
                if (!async && nb > 0)
                {
                    lock (sentCommands)
                    { //we don't care if the command couldn't be sent - it will time out and retry.
                        sentCommands.Add(seq_id, new inflight_command(command));
                    }
                    
                }

                // 0 also signals failure, so a seq_id of 0 cannot be told apart from a failed
                // send. A duplicate seq_id makes Add throw after the datagram has already gone
                // out, and the method then returns 0.
                return seq_id;
            }
            catch (Exception) //catch if socket was busy
            {
            }

            return 0; //ret 0 on failure
        }

        private uint ResendCommand(byte[] command, uint seq_id)
        {
            if (agent.Address.ToString() != IP)
            {
                SetUpAgent();
            }
            
            try
            {
                lock (udpClient)
                {
                    udpClient.Send(command, command.Length);
                }

                return seq_id;
            }
            catch
            {

            }

            return 0; //ret 0 on failure
        }


        /// <summary>
        /// Posts one receive; ReceiveCallback posts the next one after each datagram, which keeps
        /// the loop running.
        /// </summary>
        public void ReceiveResponseAsync()
        {
            try
            {
                if (agent.Address.ToString() != IP)
                {
                    SetUpAgent();
                }

                udpClient.BeginReceive(ReceiveCallback, null);

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// This method is invoked on a callback thread from 
        /// BeginReceive above
        /// </summary>
        /// <param name="ar"></param>
        private void ReceiveCallback(IAsyncResult ar)
        {
            try
            {
                // EndReceive overwrites agent with the sender's endpoint, so the IP checks in the
                // send paths compare against whichever address last replied, and a mismatch
                // rebuilds the client.
                var buff = udpClient.EndReceive(ar, ref agent);

                if (buff.Length > 0)
                {
                    //get sequence ID - assumes this command is a response
                    var sequence_bytes = new byte[4]; //sequence number is the first 4 bytes, big endian
                    // A non-empty datagram shorter than 4 bytes makes Array.Copy throw; this is
                    // logged and the loop continues. Example: 00 00 01 2C gives 300.
                    Array.Copy(buff, sequence_bytes, 4);
                    Array.Reverse(sequence_bytes);

                    var sequenceID = BitConverter.ToUInt32(sequence_bytes, 0);

                    // Entries stay in flight until ProcessedCommand removes them, so the reply to
                    // each resend can reach processor again.
                    if (IsInflightCommand(sequenceID))
                    {
                        // processor runs on the receive callback thread. The next receive is
                        // posted only after it returns, and its exceptions are caught and logged.
                        if(processor != null)
                        {
                            processor(buff);
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }

            // Start receiving again
            ReceiveResponseAsync();
        }

        public delegate void ProcessCallback(byte[] data);
        public ProcessCallback processor;

        public bool IsInflightCommand(uint sequenceID)
        {
            bool found = false;
            lock(sentCommands)
            {
                found = sentCommands.ContainsKey(sequenceID);
            }
            
            return found;
        }

        public bool IsTimedOutCommand(uint sequenceID)
        {
            bool found = false;
            lock (timedOutCommands)
            {
                found = timedOutCommands.ContainsKey(sequenceID);
            }

            return found;
        }

        /// <summary>
        /// Remove the Rx command from the inflight collection - processing is complete
        /// </summary>
        /// <param name="sequenceID"></param>
        public bool ProcessedCommand(uint sequenceID)
        {
            // False when the id was not in flight, for example already processed or already timed
            // out.
            bool found = false;
            lock(sentCommands)
            {
                found = sentCommands.Remove(sequenceID);
            }
           
            return found;
        }

        /// <summary>
        /// Checks the sent commands to see if any have timed out - if so retry...
        /// </summary>
        /// <param name="stateInfo"></param>
        public void CheckInflightCommands(object stateInfo = null)
        {
            // The whole pass, resends included, holds this lock, so SendCommand and reply lookups
            // wait until it ends.
            lock(sentCommands)
            { 
                var checkTime = DateTime.Now;

                for(int i=0; i < sentCommands.Count;i++)
                {
                    var kvp = sentCommands.ElementAt(i);

                    if((checkTime - kvp.Value.sentTime).TotalMilliseconds > rxTimeout )
                    {
                        try
                        {

                            uint value = sentCommands.ElementAt(i).Key;// this shouldn't fail...

                            // A command is resent until its send count reaches maxSends, then it
                            // moves to timedOutCommands.
                            if(sentCommands[value].sends < maxSends)
                            {
                                ResendCommand(sentCommands[value].command, value);
                                ++sentCommands[value].sends;
                                // Restarting the clock makes each resend wait another full
                                // rxTimeout.
                                sentCommands[value].sentTime = checkTime;
                            }
                            else
                            {
                                timedOutCommands.Add(value, sentCommands[value]);
                                sentCommands.Remove(value);
                                // Steps back so the entry that moved into index i after the
                                // removal is still checked.
                                --i;
                            }

                        }
                        catch(Exception)
                        {
                            //DO nothing, if we can't read this we'll catch it on the next pass
                        }
                    }
                    
                }
            }
           
        }
        // Wait on the wait handle for the given time.
        void Wait(int theTimeOut)
        {
            // Timeout specified for WaitOne.
            if (theTimeOut > 0) _waitHandle.WaitOne(theTimeOut, false);
        }


    }
}
