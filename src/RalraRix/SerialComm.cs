/*
 * Wraps one SerialPort for text commands and raw byte transfers with a device, logging the traffic
 * through the shared logger. Connect must run first: it opens the port with 8 data bits, no parity
 * and no handshake, and stores the timeout that sets both the port's per-operation timeouts and
 * Receive's overall deadline. Send and SerialQuery exchange text, the byte overloads of Send and
 * Receive move binary data, and SendToRelay wraps a string between a start byte and an end byte.
 * Only the string Send checks that the port is open before writing.
 */
using BkLogger;
using System;
using System.Diagnostics;
using System.IO.Ports;
using System.Text;
using System.Threading;

namespace RalraRix
{
    class SerialComm
    {
        protected SerialPort serialPort = new SerialPort();
        private int Timeout = 1000;
        /// <summary>
        /// Closing an already open port first lets the same instance reconnect with new settings;
        /// it waits 100 ms before reopening.
        /// </summary>
        public bool Connect(string commPort, int baudrate, int timeout = 1000) 
        {
            if(serialPort.IsOpen)
            {
                serialPort.Close();
                Thread.Sleep(100);
            }

            // Receive uses this value as a deadline in milliseconds for the whole transfer, while
            // ReadTimeout bounds each single read.
            Timeout = timeout;
            serialPort.PortName = commPort;
            serialPort.BaudRate = baudrate;
            serialPort.DataBits = 8;
            serialPort.Parity = Parity.None;
            serialPort.Handshake = Handshake.None;
            serialPort.ReadTimeout = timeout;
            serialPort.WriteTimeout = timeout;

            try
            {
                serialPort.Open();
            }
            catch(Exception e)
            {
                Logger.Instance.Error("COMM OPEN ERROR : " + e.Message);
                return false;
            }
                

            return serialPort.IsOpen;
        }

        public bool IsOpen()
        {
            return serialPort.IsOpen;
        }

        public void Close()
        {
            serialPort.Close();
        }

        /// <summary>
        /// Returns false if the port is closed or the write throws. Nothing is appended to cmd, so
        /// the caller must include any terminator the device expects.
        /// </summary>
        public bool Send(string cmd)
        {
            if(serialPort.IsOpen)
            {
                try
                {
                    serialPort.Write(cmd);
                    Logger.Instance.Debug("[SEND] " + cmd);
                }
                catch (Exception ex)
                {
                    Logger.Instance.Debug("[SERIAL SEND ERROR] " + ex.Message);
                    return false;
                }
            }
            else
                return false;

            return true;
        }

        /// <summary>
        /// Expects an open port: the write sits outside the try block, so its exceptions reach the
        /// caller.
        /// </summary>
        public bool SerialQuery(string cmd, ref string recv)
        {
            int timeoutCount = 0;

            serialPort.Write(cmd);
            Logger.Instance.Debug(cmd);

            while (true)
            {
                // timeoutCount counts loop passes and is compared with ReadTimeout; with
                // ReadTimeout 1000, the loop gives up after 1001 empty lines.
                if (timeoutCount > serialPort.ReadTimeout)
                    break;

                Thread.Sleep(10);

                try
                {
                    // ReadLine blocks until a newline or until ReadTimeout, and a timeout returns
                    // false with recv set to "timeout!".
                    recv = serialPort.ReadLine();
                    // A bare newline gives an empty string, which is skipped so the loop reads
                    // again.
                    if(recv != "" )
                        return true;
                }
                catch (TimeoutException)
                {
                    recv = "timeout!";
                    return false;
                }
                catch (Exception e)
                {
                    recv = e.Message;
                    return false;
                }

                timeoutCount++;
            }

            Logger.Instance.Debug(" >> " + recv);
            return false;
        }

        public void Send(byte[] buffer, int toSendLength)
        {
            serialPort.Write(buffer, 0, toSendLength);
        }

        /// <summary>
        /// Returns numBytes when all bytes arrive, or -1 on timeout; any other error stops the loop
        /// and returns the smaller count gathered so far.
        /// </summary>
        public int Receive(byte[] buffer, int numBytes)
        {
            int index = 0;
            int waitSendCount = numBytes;
            int numBytesRead = 0;
            int offset = 0;
            Stopwatch stopwatch = Stopwatch.StartNew();

            while(index < numBytes)
            {
                // The timeout given to Connect bounds the whole wait for numBytes.
                if(stopwatch.ElapsedMilliseconds > Timeout)
                {
                    Logger.Instance.Info("timeout!");
                    return -1;
                }

                try
                {
                    numBytesRead = serialPort.BytesToRead;
                    if(numBytesRead > 0)
                    {
                        // Caps each read at the bytes still missing so extra data stays in the
                        // port buffer, e.g. numBytes 10 with 6 already read and 8 waiting reads
                        // only 4.
                        if(numBytesRead > waitSendCount)
                        {
                            numBytesRead = waitSendCount;
                        }

                        serialPort.Read(buffer, offset, numBytesRead);

                        offset += numBytesRead;
                    }
                }
                catch (TimeoutException)
                {
                    Logger.Instance.Info("timeout!");
                    return -1;
                }
                catch(Exception e)
                {
                    Logger.Instance.Info(e.Message);
                    // Breaking here instead of returning -1 lets the caller see a partial count
                    // below numBytes.
                    break;
                }

                if(numBytesRead > 0)
                {
                    index += numBytesRead;
                    waitSendCount -= numBytesRead;
                }

                // Sleeps between polls so that waiting for data does not pin a core.
                Thread.Sleep(1);
            }

            return index;
        }

        public void SendToRelay(string toSend)
        {
            // The frame is 0x02, the text in the system default encoding, then 0x03, with a 1 ms
            // pause between the parts; only the payload is logged.
            byte[] startByte = { 0x02 };
            byte[] endByte = { 0x03 };
            serialPort.Write(startByte, 0, startByte.Length);
            Thread.Sleep(1);

            byte[] bufferOut = System.Text.Encoding.Default.GetBytes(toSend);
            serialPort.Write(bufferOut, 0, bufferOut.Length);
            Thread.Sleep(1);

            serialPort.Write(endByte, 0, endByte.Length);
            Logger.Instance.Debug(" >> " + toSend);
        }
    }
}
