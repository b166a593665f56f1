/*
 * Drives a tag over Android NFC through MifareUltralight: raw page exchanges, plus a command
 * protocol run through a 64-byte window of 16 pages from page 0xF0. Each device command writes a
 * block whose byte 1 holds a command code, sleeps while the device answers, reads the window back
 * and decodes reply bytes into the shared USBDevice. Some commands open and close the link
 * themselves, while CheckDevice, the ReadSetting methods and the stop commands expect it open.
 * CheckDevice must run before any ReadSetting method, because it creates the two channel entries
 * they index, and ReadSetting1 stores the start delay that ReadSetting2 adds to the start time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Nfc;
using Android.Nfc.Tech;
using Java.Lang;
using Android.App;
using Android.Content;
namespace Zalrorex
{
    public class NfcCommands
    {
        /// <summary>
        /// Page numbers on the tag. SRAM_Begin is the first of the 16 pages (0xF0 to 0xFF) that
        /// writeSRAMBlock and readSRAMBlock use as the 64-byte exchange window; each page address
        /// is this value plus the page index.
        /// </summary>
        public enum Register
        {
            Session = 0xF8,
            Configuration = 0xE8,
            SRAM_Begin = 0xF0,
            User_memory_Begin = 0x04,
            UID = 0x00
        }

        /// <summary>
        /// The discovered tag. Connect calls MifareUltralight.Get on it every time it runs and
        /// stores the result in mfu.
        /// </summary>
        Tag tag;

        /// <summary>
        /// Sector last chosen by SectorSelect, which skips the exchange when asked for this same
        /// sector. Close puts it back to 0, so after reconnecting, a request for sector 0 sends
        /// nothing.
        /// </summary>
        byte current_sec = 0;
        private int sector_select_timout;
        /// <summary>
        /// answer and command are scratch fields that each exchange method overwrites. Several
        /// methods return the array they just stored in answer; a later call assigns a new array to
        /// the field rather than changing the one already returned.
        /// </summary>
        byte[] answer;
        byte[] command;

        private NfcA nfca;
        private MifareUltralight mfu;
        /// <summary>
        /// Default transceive timeout in milliseconds. fast_write, fast_read and SectorSelect set
        /// another value for their exchange and then set this one again.
        /// </summary>
        private readonly int timeout = 20480;
        /// <summary>
        /// Record that every decoding method writes its results into; the caller supplies it and it
        /// is never replaced here.
        /// </summary>
        private USBDevice dev;

        /// <summary>
        /// The two channel entries created by CheckDevice. chNtc is added first and sits at
        /// myChannelInfo[0], chRtd at index 1; the ReadSetting methods rely on that order.
        /// </summary>
        private channelInfo chNtc;
        private channelInfo chRtd;


        /// <summary>
        /// Only stores the tag and the device record; no connection is opened until Connect is
        /// called.
        /// </summary>
        public NfcCommands(Tag tag, USBDevice dev)
        {
            this.tag = tag;
            this.dev = dev;
        }

        /// <summary>
        /// Returns false when MifareUltralight.Get yields null, meaning the tag does not offer that
        /// technology. An IOException from mfu.Connect is not caught here and reaches the caller.
        /// </summary>
        public bool Connect()
        {
            mfu = MifareUltralight.Get(tag);

            if (mfu != null)
            {

                mfu.Connect();
                return mfu.IsConnected;

            }
            return false;
        }
        /// <summary>
        /// Closes mfu if one exists, then resets current_sec to 0 so the next SectorSelect sends
        /// its frames again. If Close throws an IOException it is ignored and the reset line is
        /// skipped.
        /// </summary>
        public void Close()
        {
            try
            {
                if (mfu != null)
                {

                    mfu.Close();

                    current_sec = 0;
                }
            }
            catch (Java.IO.IOException)
            {
            }
        }
        /// <summary>
        /// Reads mfu directly, so Connect must have run at least once; before that mfu is null and
        /// this throws NullReferenceException.
        /// </summary>
        public bool Isconnected()
        {
            return mfu.IsConnected;
        }

        /// <summary>
        /// Builds one frame: opcode byte, start page, end page, then the data. For 8 data bytes
        /// written from page 0xF0 to 0xF1 the frame is 3 + 8 = 11 bytes. Any reply is discarded and
        /// IO or format errors are swallowed, so the caller gets no sign of failure.
        /// </summary>
        public void fast_write(byte[] data, byte startAddr, byte endAddr)
        {
            try
            {
                answer = new byte[0];
                command = new byte[3 + data.Length];
                command[0] = (byte)0b10100110;
                command[1] = startAddr;
                command[2] = endAddr;
                Array.Copy(data, 0, command, 3, data.Length);

                // The exchange runs with a 500 ms timeout, after which the 20480 ms default is set
                // again.
                mfu.Timeout = 500;
                mfu.Transceive(command);
                mfu.Timeout = timeout;
            }
            catch (Java.IO.IOException)
            {
            }
            catch (Android.Nfc.FormatException)
            {
            }            
        }
        /// <summary>
        /// Sends a 6-byte frame: opcode, page number and exactly four data bytes. Bytes after index
        /// 3 are ignored, and data shorter than four bytes throws IndexOutOfRangeException. IO and
        /// format exceptions are rethrown unchanged.
        /// </summary>
        public void write(byte[] data, byte blockNr)
        {
            try
            {
                answer = new byte[0];
                command = new byte[6];
                command[0] = (byte)0b10100010;
                command[1] = blockNr;
                command[2] = data[0];
                command[3] = data[1];
                command[4] = data[2];
                command[5] = data[3];

                mfu.Transceive(command);
            }
            catch (Java.IO.IOException)
            {
                throw;
            }
            catch (Android.Nfc.FormatException)
            {
                throw;
            }
        }
        /// <summary>
        /// Sends opcode, start page and end page under a 500 ms timeout and returns the reply
        /// stored in answer. IOException is rethrown while FormatException is caught here.
        /// </summary>
        public byte[] fast_read(byte startAddr, byte endAddr)
        {
            try
            {
                command = new byte[3];

                command[0] = (byte)0b00111010;
                command[1] = startAddr;
                command[2] = endAddr;

                mfu.Timeout = 500;
                answer = mfu.Transceive(command);
                mfu.Timeout = timeout;
            }
            catch (Java.IO.IOException)
            {
                throw;
            }
            catch (Android.Nfc.FormatException)
            {
            }
            
            return answer;
        }

        /// <summary>
        /// Two-byte frame of opcode and page number; the reply is returned exactly as Transceive
        /// gives it, and IOException is rethrown.
        /// </summary>
        public byte[] read(byte blockNr)
        {
            try
            {
                command = new byte[2];

                command[0] = (byte)0b00110000;
                command[1] = blockNr;


                answer = mfu.Transceive(command);
            }
            catch (Java.IO.IOException)
            {
                throw;
            }
            catch (Android.Nfc.FormatException)
            {
            }

            return answer;
        }

        /// <summary>
        /// Single-byte request whose raw reply is returned with no parsing. Only IOException is
        /// caught, and it is rethrown.
        /// </summary>
        public byte[] getVersion()
        {
            try
            {
                command = new byte[1];
                command[0] = (byte)0b01100000;
                answer = mfu.Transceive(command);

            }
            catch (Java.IO.IOException)
            {
                throw;

            }
            return answer;
        }
        public int getMaxTransceiveLength()
        {
            return mfu.MaxTransceiveLength;
        }

        /// <summary>
        /// Only sleeps for the given milliseconds and does not poll the tag. readSRAM calls it with
        /// 100 ms in polling mode; waitforI2Cread below is identical and writeSRAM uses it the same
        /// way.
        /// </summary>
        public void waitforI2Cwrite(int timeoutMS)
        {
            try
            {
                Thread.Sleep(timeoutMS);
            }
            catch (InterruptedException e)
            {
                e.PrintStackTrace();
            }
        }

        public void waitforI2Cread(int timeoutMS)
        {
            try
            {
                Thread.Sleep(timeoutMS);
            }
            catch (InterruptedException e)
            {
                e.PrintStackTrace();
            }
        }

        /// <summary>
        /// Opens its own connection and closes it at the end. Pages come from
        /// MifareUltralight.ReadPages, which returns four pages (16 bytes) per call, and each
        /// result is appended to answer with concat.
        /// </summary>
        public byte[] readEEPROM(int absStart, int absEnd)
        {
            Connect();
            byte[] temp = new byte[0];
            byte[] c = new byte[0];

            // Both bounds are capped at 0xFF, so larger page numbers end at 0xFF.
            if (absStart > 0xFF) 
            { 
                absStart = 0xFF;
            }
            if (absEnd > 0xFF) 
            { 
                absEnd = 0xFF;
            }

            //read four pages at a time
            int i = absStart;
            // Takes whole groups of four pages while at least four remain. For absStart 4 and
            // absEnd 13 it reads pages 4–7 and 8–11, then stops with i at 12 because 12 > 13 - 3.
            for (; i <= absEnd - 3; i = i + 4)
            {
                c = mfu.ReadPages(i);
                answer = concat(answer, c);
            }
            //if not reached read the rest
            if (i <= absEnd)
            {
                // The leftover pages come from reading the last four pages up to absEnd. In the
                // 4–13 example this reads pages 10–13; the skip is (12 - 10) * 4 = 8 bytes and the
                // copied length is 16 - 8 = 8 bytes, which are pages 12 and 13.
                c = mfu.ReadPages(absEnd - 3);

                byte[] Temp = new byte[64];
                Array.Copy(c, ((i - (absEnd - 3)) * 4), Temp, 0, (16 - (i - (absEnd - 3)) * 4));
                answer = concat(answer, Temp);

            }
            Close();
            return answer;
        }


        /// <summary>
        /// Sends data in 64-byte blocks through writeSRAMBlock and pauses after each so the device
        /// can take it in: 100 ms through waitforI2Cread in polling mode, 6 ms otherwise.
        /// </summary>
        public void writeSRAM(byte[] data, R_W_Methods method)
        {
            
            // Block count is the length divided by 64 and rounded up: 150 bytes give 3 blocks and
            // 64 bytes give 1. An empty array gives 0, so nothing is written.
            int block = (int)System.Math.Ceiling((double)data.Length / 64);
            for (int b = 0; b < block; b++)
            {
                writeSRAMBlock(data);

                if (method == R_W_Methods.Polling_Mode)
                {
                    waitforI2Cread(100);
                }
                else
                {
                    try
                    {
                        Thread.Sleep(6);
                    }
                    catch (Java.Lang.Exception e)
                    {
                        e.PrintStackTrace();
                    }
                }
                if (data.Length > 64)
                {
                    // Moves the unsent tail to the front of the caller's own array in place, so
                    // this method changes the data it is given.
                    Array.Copy(data, 64, data, 0, data.Length - 64);
                }
            }
        }
        /// <summary>
        /// Writes exactly 16 pages of 4 bytes, 64 bytes in all, to pages 0xF0 to 0xFF. Input
        /// shorter than 64 bytes is padded with 0x00, and anything past byte 63 is ignored. IO and
        /// format errors are swallowed, so the caller learns nothing about the outcome from this
        /// call itself.
        /// </summary>
        public void writeSRAMBlock(byte[] data)
        {
            try
            {
                byte[] page = new byte[4];
                int count = 0;
                // count walks through data across all 16 pages. The 4-byte page buffer is reused
                // for each write, which works because WritePage sends the bytes before it returns.
                for (int i = 0; i < 16; i++)
                {
                    for (int e = 0; e < 4; e++)
                    {
                        if (count < data.Length)
                        {
                            page[e] = data[count++];
                        }
                        else
                        {
                            page[e] = 0x00;
                        }
                    }
                    mfu.WritePage((int)(Register.SRAM_Begin) + i, page);
                }
            }
            catch (Java.IO.IOException) { }
            catch (Android.Nfc.FormatException) { }
        }



        /// <summary>
        /// Reads the 64-byte window as four ReadPages calls at 0xF0, 0xF4, 0xF8 and 0xFC, 16 bytes
        /// each. Unlike writeSRAMBlock it catches nothing, so an IO error propagates to whichever
        /// command called it.
        /// </summary>
        public byte[] readSRAMBlock()
        {
            answer = new byte[0];
            for (int i = 0; i < 16; i = i + 4)
            {
                answer = concat(answer, mfu.ReadPages((int)(Register.SRAM_Begin) + i));
            }
            return answer;

        }

        /// <summary>
        /// Reads the window blocks times and waits before each read (100 ms in polling mode, 6 ms
        /// otherwise), then returns the blocks joined: 3 blocks give 192 bytes. The result also
        /// replaces answer. A blocks value of 0 or less returns an empty array.
        /// </summary>
        public byte[] readSRAM(int blocks, R_W_Methods method)
        {
            byte[] data = new byte[0];
            for (int i = 0; i < blocks; i++)
            {
                switch (method)
                {
                    case R_W_Methods.Polling_Mode:
                        waitforI2Cwrite(100);
                        break;
                    default:
                        try
                        {
                            Thread.Sleep(6);
                        }
                        catch (Java.Lang.Exception e)
                        {
                            e.PrintStackTrace();
                        }
                        break;
                }
                byte[] part = readSRAMBlock();
                data = concat(data, part);
            }
            answer = data;
            return data;
        }
        #region Device Setting


        /// <summary>
        /// Chooses the pacing of writeSRAM and readSRAM: Polling_Mode waits 100 ms per block, while
        /// Fast_Mode and Error both take the 6 ms path.
        /// </summary>
        public enum R_W_Methods
        {
            Fast_Mode,
            Polling_Mode,
            Error
        }

    


        /// <summary>
        /// Identifies the device by sending a block that starts 1, 2, waiting 100 ms and reading
        /// the type name and status string from the reply. It opens no connection itself. On
        /// success it rebuilds the channel list with two fresh entries and sets version to 2, ready
        /// for the ReadSetting methods to fill.
        /// </summary>
        public bool CheckDevice()
        {
            byte[] temp = new byte[64];

            temp[0] = 1;
            temp[1] = 2;

            writeSRAMBlock(temp);

            Thread.Sleep(100);

            temp = readSRAMBlock();

            Thread.Sleep(50);

          


            // The type is first taken as 7 ASCII bytes, the length of the shorter names compared
            // below; the branches that follow reread longer names from the same reply.
            dev.deviceType = Encoding.ASCII.GetString(temp, 0, 7);
            if (dev.deviceType == "")
            {
                return false;
            }
            // Two type names get one maxDataDevice value, and every other type gets the other.
            if (dev.deviceType == ("27LN2RF") || dev.deviceType == ("27RTDRF"))
            {
                dev.maxDataDevice = 7833;
            }
            else
            {
                dev.maxDataDevice = 7788;
            }
            // Types matching none of the listed names take their status from ArrayToStr with
            // arguments 7 and 8. The branches below reread the name at a greater length and take
            // the status right after it.
            if (dev.deviceType != "PEXO-41P" && dev.deviceType != "PEXO-55" && dev.deviceType != "PEXO-53" && dev.deviceType != "PEXO-53Ap" && dev.deviceType != "PEXO-41")
            {
                
                dev.deviceStt = mFunction.ArrayToStr(ref temp, 7, 8);
            }
            else if(dev.deviceType == ("PEXO-53"))
            {
                // The name is reread as 9 bytes. If those 9 bytes form the 9-character listed
                // name, Remove(8) cuts it to its first 8 characters and the status comes from
                // argument 8; otherwise the status comes from argument 9.
                dev.deviceType = Encoding.ASCII.GetString(temp, 0, 9);
                dev.deviceStt = mFunction.ArrayToStr(ref temp, 9, 8);

                if (dev.deviceType == "PEXO-53Ap")
                {
                    dev.deviceType = dev.deviceType.Remove(8);
                    dev.deviceStt = mFunction.ArrayToStr(ref temp, 8, 8);                    
                }
            }
            else if(dev.deviceType == ("PEXO-55"))
            {
                dev.deviceType = Encoding.ASCII.GetString(temp, 0, 8);
                dev.deviceStt = mFunction.ArrayToStr(ref temp, 8, 8);
            }
            else if (dev.deviceType == ("PEXO-41"))
            {
                dev.deviceType = Encoding.ASCII.GetString(temp, 0, 8);
                dev.deviceStt = mFunction.ArrayToStr(ref temp, 8, 8);
            }
            // One type gets a fixed logger name, and every other type uses its device type as the
            // logger name.
            if (dev.deviceType == "PEXO-41P")
            {
                dev.loggerName = "2C\\TempLCD";
            }
            else 
            {
                dev.loggerName = dev.deviceType;
            }

            // The list is rebuilt on every call, so earlier channel data is dropped. chNtc must be
            // added first, because the ReadSetting methods use index 0 for it and index 1 for
            // chRtd.
            dev.myChannelInfo = new List<channelInfo>();

            chNtc = new channelInfo();
            dev.myChannelInfo.Add(chNtc);

            chRtd = new channelInfo();
            dev.myChannelInfo.Add(chRtd);

            chRtd.channelData = new List<double>();
            chNtc.channelData = new List<double>();

            dev.version = 2;
            return true;
        }
        /// <summary>
        /// Connects, sends a block that starts 1, 8, waits 500 ms and returns true only when reply
        /// byte 1 is 0x4F and byte 2 is 0x4B. Any exception inside the exchange yields false, and
        /// after a successful Connect the finally block closes the link whichever way the method
        /// leaves.
        /// </summary>
        public bool removeSetting()
        {
           
                if (Connect())
                {
                try
                {
                    byte[] temp = new byte[64];
                    temp[0] = 1;
                    temp[1] = 8;

                    writeSRAMBlock(temp);

                    Thread.Sleep(500);

                    temp = readSRAMBlock();

                    if (temp[1] == 0x4f && temp[2] == 0x4b)
                    {
                        return true;
                    }

                    return false;
                }
                catch
                {

                }
                finally
                {
                    Close();
                }
            }
            return false;
           
        }
        /// <summary>
        /// Connects, sends command code 167 with byte 0 set to 1, waits 150 ms, stores
        /// ArrayToStr(temp, 0, 8) of the reply as the device status and also returns it. Returns
        /// null when Connect fails or the exchange throws; finally closes the link.
        /// </summary>
        public string checkStt()
        {
            if (Connect())
            {
                try
                {
                    byte[] temp = new byte[64];
                    temp[0] = 1;
                    temp[1] = 167;//a7;

                    writeSRAMBlock(temp);

                    Thread.Sleep(150);

                    temp = readSRAMBlock();

                    dev.deviceStt = mFunction.ArrayToStr(ref temp, 0, 8);

                    return dev.deviceStt;
                }
                catch { }
                finally
                {
                    Close();
                }
            }
            return null;
        }

        /// <summary>
        /// Sends command code 160 with byte 0 left at zero, unlike the commands that set it to 1,
        /// waits 100 ms and returns ArrayToStr(temp, 0, 8) of the reply. Returns null if Connect
        /// fails or anything throws, because deviceRespond is still null at that point.
        /// </summary>
        public string masterReset()
        {
            byte[] temp = new byte[64];
            temp[1] = (byte)160;//a0

            string deviceRespond = null;

            try
            {
                if (!Connect())
                {
                    return deviceRespond;
                }

                else
                {
                    writeSRAMBlock(temp);

                    Thread.Sleep(100);

                    temp = readSRAMBlock();

                    deviceRespond = mFunction.ArrayToStr(ref temp, 0, 8);

                    return deviceRespond;
                }
            }
            catch (System.Exception)
            {
                return deviceRespond;
            }
            finally
            {
                Close();
            }
        }

        /// <summary>
        /// Same exchange as masterReset, with command code 252 and a 50 ms wait. Returns the
        /// converted reply, or null when the connection fails or an exception occurs.
        /// </summary>
        public string endSetting()
        {
            byte[] temp = new byte[64];
            temp[1] = (byte)252;//fc

            string deviceRespond = null;
            try
            {
                if (!Connect())
                {
                    return deviceRespond;
                }
                else
                {
                    writeSRAMBlock(temp);

                    Thread.Sleep(50);

                    temp = readSRAMBlock();

                    deviceRespond = mFunction.ArrayToStr(ref temp, 0, 8);
                    return deviceRespond;
                }
            }
            catch (System.Exception)
            {
                return deviceRespond;
            }
            finally
            {
                Close();
            }
        }

        /// <summary>
        /// Sends command code 166 and waits 500 ms. It neither connects nor closes, so the caller
        /// must hold an open link. The reply is read and then dropped, and no exception is caught
        /// here.
        /// </summary>
        public void StopLogging()
        {
            byte[] a = new byte[64];
            a[0] = 1;
            a[1] = 166;//a6

            writeSRAMBlock(a);

            Thread.Sleep(500);

            a = readSRAMBlock();
        }
        /// <summary>
        /// Same pattern as StopLogging, with command code 0xC9.
        /// </summary>
        public void StopLogger27()
        {
            byte[] a = new byte[64];
            a[0] = 1;
            a[1] = 0xc9;

            writeSRAMBlock(a);

            Thread.Sleep(500);

            a = readSRAMBlock();
        }

        /// <summary>
        /// Connects, pauses 2 ms, sends command code 241, waits 150 ms and returns ArrayToStr(temp,
        /// 0, 6) of the reply. Returns null when Connect fails, on any exception, and for one
        /// particular reply string.
        /// </summary>
        public string ReadSerialNum()
        {
            string serialNumber = null;

            byte[] temp = new byte[64];
            temp[0] = 1;
            temp[1] = (byte)241;//f1;

            try
            {
                if (!Connect())
                {
                    return null;
                }
                Thread.Sleep(2);
                writeSRAMBlock(temp);

                Thread.Sleep(150);

                temp = readSRAMBlock();

                serialNumber = mFunction.ArrayToStr(ref temp, 0, 6);
                // This single reply value is turned into null instead of being returned as a
                // serial number.
                if (serialNumber == "pexobu")
                {
                    return null;
                }
                return serialNumber;
            }
            catch (System.Exception)
            {
                return null;
            }
            finally
            {
                Close();
            }
        }
        /// <summary>
        /// Sends command code 209 with byte 0 left at zero, waits 50 ms and decodes the reply into
        /// start and stop times, the elapsed durations, serial number, firmware version, quarantine
        /// counter and channel 1 limits. Needs an open link and the channel list from CheckDevice.
        /// </summary>
        public void ReadSetting2()
        {
            byte[] Temp = new byte[64];

            #region
            Temp[1] = 209;
            writeSRAMBlock(Temp);
            Thread.Sleep(50);
            Temp = readSRAMBlock();

            //again for log running

            dev.startTime = default(DateTime);
            // Dates are built by adding offsets to DateTime's minimum (year 1, January 1), with
            // 1-based day and month bytes. Bytes 30, 15, 8, 12, 3, 24 with startDelay 0 give
            // 2024-03-12 08:15:30: 11 days and 2 months are added, and the year goes from 1 to 1 +
            // 2023.
            dev.startTime = dev.startTime.AddSeconds(Temp[0]);
            // startDelay is added as minutes, so the value left by an earlier ReadSetting1 shifts
            // the start time; without that call, whatever startDelay already holds is used.
            dev.startTime = dev.startTime.AddMinutes(Temp[1] + dev.startDelay);
            dev.startTime = dev.startTime.AddHours(Temp[2]);
            // A day byte of 0 adds nothing, so 0 and 1 both give the first day; month bytes behave
            // the same way.
            if (Temp[3] >= 1)
            {
                dev.startTime = dev.startTime.AddDays(Temp[3] - 1);
            }
            else
            {
                dev.startTime = dev.startTime.AddDays((int)Temp[3]);
            }


            if (Temp[4] >= 1)
            {
                dev.startTime = dev.startTime.AddMonths(Temp[4] - 1);
            }
            else
            {
                dev.startTime = dev.startTime.AddMonths((int)Temp[4]);
            }
            if (Temp[5] >= 1)
            {
                // A year byte y of 1 or more gives year y + 2000. A byte of 0 adds 2000 and gives
                // year 2001, the same as a byte of 1.
                dev.startTime = dev.startTime.AddYears(((Temp[5] - 1) + 2000));
            }
            else
            {
                dev.startTime = dev.startTime.AddYears(Temp[5] + 2000);
            }
            // A seconds byte of 60 or more replaces the whole start time with the fixed value
            // 0001-01-01 01:01:01.
            if (Temp[0] >= 60)
            {
                dev.startTime = new DateTime(1, 1, 1, 1, 1, 1);
            }


            // Stop time is decoded from bytes 6–11 under the same rules; converting Temp[6]
            // through a string still yields the plain byte value.
            dev.stopTime = default(DateTime);
            dev.stopTime = dev.stopTime.AddSeconds(Convert.ToInt32(Temp[6].ToString()));
            dev.stopTime = dev.stopTime.AddMinutes(Temp[7]);
            dev.stopTime = dev.stopTime.AddHours(Temp[8]);

            // As with the other date fields, the day byte is 1-based.
            if (Temp[9] >= 1)
            {
                dev.stopTime = dev.stopTime.AddDays(Temp[9] - 1);
            }
            else
            {
                dev.stopTime = dev.stopTime.AddDays((int)Temp[9]);
            }


            if (Temp[10] >= 1)
            {
                dev.stopTime = dev.stopTime.AddMonths(Temp[10] - 1);
            }
            else
            {
                dev.stopTime = dev.stopTime.AddMonths((int)Temp[10]);
            }
            if (Temp[11] >= 1)
            {
                dev.stopTime = dev.stopTime.AddYears(((Temp[11] - 1) + 2000));
            }
            else
            {
                dev.stopTime = dev.stopTime.AddYears(Temp[11] + 2000);
            }


            if (Temp[6] >= 60)
            {
                dev.stopTime = new DateTime(1, 1, 1, 1, 1, 1);
            }

            // ttt NTC
            dev.tttAlarmNtc = new TimeSpan((int)(mFunction.getData(Temp[16], Temp[15])), (int)Temp[14], (int)Temp[13], (int)Temp[12]);

            //time run
            dev.timeRun = new TimeSpan((int)(mFunction.getData(Temp[21], Temp[20])), Temp[19], Temp[18], Temp[17]);
            // A seconds byte of 0xFF replaces the run time with zero. The TimeSpan constructor
            // accepts seconds above 59 and carries them into minutes, so building the value first
            // does not throw.
            if (Temp[17] == 0xff)
            {
                dev.timeRun = new TimeSpan(0, 0, 0, 0);
            }
            //time of low alarm ntc
            dev.lowAlarmNtc = new TimeSpan((int)(mFunction.getData(Temp[26], Temp[25])), Temp[24], Temp[23], Temp[22]);

            //serial number
            string s = Encoding.UTF8.GetString(Temp, 34, 1);
            // The serial is one character from byte 34, then byte 29 as two digits, byte 30
            // unpadded, and Temp[31] + Temp[32] * 256 + Temp[33] * 512 as five digits. Bytes 7, 3,
            // 16, 1, 0 in positions 29–33 give 07, 3 and 00272 after the character.
            dev.serialNumber = s + Temp[29].ToString("00") + Temp[30].ToString() + (Temp[31] + (Temp[32] * 256) +
                (Temp[33] * 256 * 2)).ToString("00000");
            // Everything from the first NUL onward is cut, so a zero byte 34 puts NUL first and
            // leaves an empty serial number.
            if (dev.serialNumber.Contains("\0"))
            {
                dev.serialNumber = dev.serialNumber.Remove(dev.serialNumber.IndexOf('\0'));
            }

            //firmwave version
            dev.firmwareVersion = Temp[39] + "." + Temp[40];

            //Quarantine
            if (Temp[41] == 0xFF && Temp[42] == 0xFF && Temp[43] == 0xFF && Temp[44] == 0xFF)
            {
                dev.quarantineCounter = 0;
            }
            else
            {
                // Bytes 41–44 form a little-endian 32-bit count: 0x10, 0x00, 0x00, 0x00 gives 16.
                // All four bytes at 0xFF are read as 0 instead.
                dev.quarantineCounter = Temp[41] + (Temp[42] << 8) + (Temp[43] << 16) +
                    (Temp[44] << 24);
            }


            // ttt rtd
            dev.tttAlarmRtd = new TimeSpan((int)(mFunction.getData(Temp[49], Temp[48])), Temp[47], Temp[46], Temp[45]);

            //alarm rtd
            dev.lowAlarmRtd = new TimeSpan((int)(mFunction.getData(Temp[54], Temp[53])), Temp[52], Temp[51], Temp[50]);

            // Channel 1 limits are getData of each byte pair divided by 10.
            dev.myChannelInfo[1].channelHA = (double)mFunction.getData(Temp[56], Temp[55]) / 10;
            dev.myChannelInfo[1].channelLA = (double)mFunction.getData(Temp[58], Temp[57]) / 10;

            // A high limit of exactly 200 after the division marks channel 1 as having no alarm.
            // The early return skips only the line that sets hasAlarm to true.
            if (dev.myChannelInfo[1].channelHA == 200)
            {
                dev.myChannelInfo[1].hasAlarm = false;
                return;
            }
            dev.myChannelInfo[1].hasAlarm = true;
            #endregion
        }
        /// <summary>
        /// Sends command code 208, waits 50 ms and decodes the general settings: usage mode, unit,
        /// run mode, stop key, channel 0 limits, start delay, quarantine, duration, interval, the
        /// derived record count, setting time and description. Needs an open link and the channel
        /// list from CheckDevice.
        /// </summary>
        public void ReadSetting1()
        {

            byte[] Temp = new byte[64];
            Temp[1] = 208;
            writeSRAMBlock(Temp);
            Thread.Sleep(50);
            Temp = readSRAMBlock();


            #region
            //pexo mode 0xAA multiple
            if ((Temp[0] == 17 && Temp[1] == 17) ||(Temp[0] == 16 && Temp[1] == 16))
            {
                dev.UsageMode = "Single use";
            }

            else if ((Temp[0] == 16 && Temp[1] == 16))
            {
                dev.UsageMode = "The End";
            }

            else
            {
                dev.UsageMode = "Multiple use";
            }



            //dvi tinh
            if (Temp[2] == 0xAC)
            {
                // The unit byte sets the unit names of both channels together. Any value other
                // than 0xAC or 0xAF sets the names to none and leaves dev.unit as it was.
                dev.myChannelInfo[0].channelUnit = dev.myChannelInfo[1].channelUnit = "Celsius";
                dev.unit = "C";
            }
            else if (Temp[2] == 0xAF)
            {
                dev.myChannelInfo[0].channelUnit = dev.myChannelInfo[1].channelUnit = "Fahrenheit";
                dev.unit = "F";
            }
            else
            {
                dev.myChannelInfo[0].channelUnit = dev.myChannelInfo[1].channelUnit = "none";
            }

            // Byte 3 drives both flags. A value of 3 gives Continuous with stop key No, 2 gives
            // Continuous with Yes, 1 gives Record to end with No, and any other value gives Record
            // to end with Yes.
            if (Temp[3] == 3 || Temp[3] == 2)
            {
                dev.runMode = "Continuous";
            }
            else
            {
                dev.runMode = "Record to end";
            }


            if (Temp[3] == 3 || Temp[3] == 1)
            {
                dev.stopKey = "No";
            }
            else
            {
                dev.stopKey = "Yes";
            }
            //Alarm

            dev.myChannelInfo[0].channelHA = (double)mFunction.getData(Temp[5], Temp[4]) / 10;
            dev.myChannelInfo[0].channelLA = (double)mFunction.getData(Temp[7], Temp[6]) / 10;

            // Channel 0 limits are divided by 10, and a high limit of exactly 200 counts as no
            // alarm.
            if (dev.myChannelInfo[0].channelHA == 200)
            {
                dev.myChannelInfo[0].hasAlarm = false;
            }
            else
            {
                dev.myChannelInfo[0].hasAlarm = true;
            }

            // Stored as the raw byte; ReadSetting2 later adds it to the start time as minutes.
            dev.startDelay = Temp[8];
            dev.quarantine = Temp[9];
            // Days take byte 11 as hundreds and byte 10 as the rest: bytes 1 and 23 in positions
            // 11 and 10 give 123 days.
            dev.durationDay = Temp[11] * 100 + Temp[10];
            dev.durationHour = Temp[12];
            dev.intervalHour = Temp[13];
            dev.intervalMin = Temp[14];
            dev.intervalSec = Temp[15];
            // Interval in seconds: 0 h, 10 min and 0 s give 600.
            dev.intervalTime = Temp[15] + Temp[14] * 60 + Temp[13] * 60 * 60;

            // maxDataPexo is the duration divided by the interval, rounded up. One day with a 600
            // s interval gives 86400 / 600 = 144. With 420 s the division leaves remainder 300, so
            // the result is 205 + 1 = 206. An all-zero interval throws DivideByZeroException,
            // which nothing here catches.
            int durationSeconds = (dev.durationDay * 24 + dev.durationHour) * 3600;
            if (durationSeconds % dev.intervalTime == 0)
            {
                dev.maxDataPexo = durationSeconds / dev.intervalTime;

            }
            else
            {
                dev.maxDataPexo = durationSeconds / dev.intervalTime + 1;

            }

            // Setting time uses bytes 16–21 with the same 1-based day, month and year rules as
            // ReadSetting2, but with no seconds check for the fixed replacement value.
            dev.settingTime = default(DateTime);
            dev.settingTime = dev.settingTime.AddSeconds(Temp[16]);
            dev.settingTime = dev.settingTime.AddMinutes(Temp[17]);
            dev.settingTime = dev.settingTime.AddHours(Temp[18]);

            if (Temp[19] >= 1)
            {
                dev.settingTime = dev.settingTime.AddDays(Temp[19] - 1);
            }
            else
            {
                dev.settingTime = dev.settingTime.AddDays((int)Temp[19]);
            }


            if (Temp[20] >= 1)
            {
                dev.settingTime = dev.settingTime.AddMonths(Temp[20] - 1);
            }
            else
            {
                dev.settingTime = dev.settingTime.AddMonths((int)Temp[20]);
            }


            if (Temp[21] >= 1)
            {
                dev.settingTime = dev.settingTime.AddYears(((Temp[21] - 1) + 2000));
            }
            else
            {
                dev.settingTime = dev.settingTime.AddYears(Temp[21] + 2000);
            }


            // Describe


            dev.description = mFunction.ArrayToStr(ref Temp, 40, 20);
            #endregion
        }

        /// <summary>
        /// Sends command code 0xD2, waits 50 ms and stores ArrayToStr(Temp, 0, 40) of the reply as
        /// the time zone ID. Needs an open link.
        /// </summary>
        public void ReadSetting3()
        {
            byte[] Temp = new byte[64];
            Temp[1] = (byte)0b11010010;//D2

            writeSRAMBlock(Temp);

            Thread.Sleep(50);

            Temp = readSRAMBlock();

            dev.timezoneID = mFunction.ArrayToStr(ref Temp, 0, 40);
        }




        #region PEXO 55
        /// <summary>
        /// Decodes settings that a single request returns across two blocks: the window is read
        /// twice, 50 ms apart, into a 128-byte buffer. Unlike ReadSetting1 and ReadSetting2, many
        /// numeric fields here pass through Bcd2Number, and the times and durations come from this
        /// same request.
        /// </summary>
        public void ReadSettingPx55()
        {
            byte[] Temp = new byte[64];
            //để giữ data nếu read liền 2 lần 
            byte[] temp3 = new byte[128];
            // The request carries command code 0xAB in byte 1 and 0x02 in byte 2, with byte 0 left
            // at zero. The device gets 200 ms before the first read.
            Temp[1] = 0xAB;//AB doc pexo settingg page 0
            Temp[2] = 0x02;

            writeSRAMBlock(Temp);

            Thread.Sleep(200);

            Temp = readSRAMBlock();

            // The first read fills offsets 0–63 and the second fills 64–127, so indexes from 62
            // upward refer to the combined buffer.
            Temp.CopyTo(temp3, 0);
            Thread.Sleep(50);

            Temp = readSRAMBlock();//doc lần 2 để lấy 64 byte page 1
            Temp.CopyTo(temp3, 64);
            #region
            //pexo mode 0xAA multiple
            if (temp3[0] == 17 && temp3[1] == 17)
            {
                dev.UsageMode = "Single use";
            }

            else if (temp3[0] == 16 && temp3[1] == 16)
            {
                dev.UsageMode = "The End";
            }

            else
            {
                dev.UsageMode = "Multiple use";
            }



            //dvi tinh
            if (temp3[2] == 0xAC)
            {
                dev.myChannelInfo[0].channelUnit = dev.myChannelInfo[1].channelUnit = "Celsius";
                dev.unit = "C";
            }
            else if (temp3[2] == 0xAF)
            {
                dev.myChannelInfo[0].channelUnit = dev.myChannelInfo[1].channelUnit = "Fahrenheit";
                dev.unit = "F";
            }
            else
            {
                dev.myChannelInfo[0].channelUnit = dev.myChannelInfo[1].channelUnit = "none";
            }

            // Only byte 3 equal to 1 gives stop key No. The run mode does not come from this byte;
            // it is set to Record to end at the end of the method.
            if (temp3[3] == 1)
            {
                dev.stopKey = "No";
            }
            else
            {
                dev.stopKey = "Yes";
            }
            //Alarm OF NTC

            dev.myChannelInfo[0].channelHA = Convert.ToDouble(mFunction.getDatapx55(temp3[5], temp3[4])) / 10f;
            dev.myChannelInfo[0].channelLA = Convert.ToDouble(mFunction.getDatapx55(temp3[7], temp3[6])) / 10f;

            // Limits come from getDatapx55 divided by 10; here a high limit of exactly 150 means
            // no alarm.
            if (dev.myChannelInfo[0].channelHA == 150)
            {
                dev.myChannelInfo[0].hasAlarm = false;
            }
            else
            {
                dev.myChannelInfo[0].hasAlarm = true;
            }
            // Byte 8 is a code rather than a count: 0 to 3 map to 5, 15, 30 and 60, while 4 and
            // any other value give 0.
            switch (temp3[8])
            {
                case 0x00:
                    dev.startDelay = 5;
                    break;
                case 0x01:
                    dev.startDelay = 15;
                    break;
                case 0x02:
                    dev.startDelay = 30;
                    break;
                case 0x03:
                    dev.startDelay = 60;
                    break;
                case 0x04:
                    dev.startDelay = 0;
                    break;
                default:
                    dev.startDelay = 0;
                    break;
            }
            // Only one device type takes its quarantine value from byte 9; for every other type,
            // dev.quarantine keeps its previous value.
            if (dev.deviceType == "PEXO-41P")
            {
                dev.quarantine = mFunction.Bcd2Number(temp3[9]);
            }

            // Each byte passes through Bcd2Number before use. The record count below is the same
            // rounded-up ratio as in ReadSetting1 and throws the same DivideByZeroException on a
            // zero interval.
            dev.durationDay = mFunction.Bcd2Number(temp3[11]) * 100 +
                mFunction.Bcd2Number(temp3[10]);
            dev.durationHour = mFunction.Bcd2Number(temp3[12]);
            dev.intervalHour = mFunction.Bcd2Number(temp3[13]);
            dev.intervalMin = mFunction.Bcd2Number(temp3[14]);
            dev.intervalSec = mFunction.Bcd2Number(temp3[15]);
            dev.intervalTime = dev.intervalSec + dev.intervalMin * 60 + dev.intervalHour * 3600;

            int durationSeconds = (dev.durationDay * 24 + dev.durationHour) * 3600;
            if (durationSeconds % dev.intervalTime == 0)
            {
                dev.maxDataPexo = durationSeconds / dev.intervalTime;

            }
            else
            {
                dev.maxDataPexo = durationSeconds / dev.intervalTime + 1;

            }

            dev.settingTime = default(DateTime);
            dev.settingTime = dev.settingTime.AddSeconds(mFunction.Bcd2Number(temp3[16]));
            dev.settingTime = dev.settingTime.AddMinutes(mFunction.Bcd2Number(temp3[17]));
            dev.settingTime = dev.settingTime.AddHours(mFunction.Bcd2Number(temp3[18]));

            // The 1-based test looks at the raw byte, but the subtraction uses the converted
            // value. A raw 0 takes the else branch and adds Bcd2Number(0) without subtracting 1.
            if (temp3[19] >= 1)
            {
                dev.settingTime = dev.settingTime.AddDays(mFunction.Bcd2Number(temp3[19]) - 1);
            }
            else
            {
                dev.settingTime = dev.settingTime.AddDays(mFunction.Bcd2Number(temp3[19]));
            }


            if (temp3[20] >= 1)
            {
                dev.settingTime = dev.settingTime.AddMonths(mFunction.Bcd2Number(temp3[20]) - 1);
            }
            else
            {
                dev.settingTime = dev.settingTime.AddMonths(mFunction.Bcd2Number(temp3[20]));
            }


            if (temp3[21] >= 1)
            {
                dev.settingTime = dev.settingTime.AddYears((mFunction.Bcd2Number(temp3[21]) - 1) + 2000);
            }
            else
            {
                dev.settingTime = dev.settingTime.AddYears(mFunction.Bcd2Number(temp3[21]) + 2000);
            }

            // The time zone comes from ArrayToStr(temp3, 22, 18) and the description from
            // ArrayToStr(temp3, 40, 22). Both come before the start time at byte 62.
            dev.timezoneID = mFunction.ArrayToStr(ref temp3, 22, 18);
            dev.description = mFunction.ArrayToStr(ref temp3, 40, 22);
            #endregion


            #region

            // Start time uses bytes 62–67: the first two come from the end of the first block and
            // the rest from the second. Each is converted through Bcd2Number, with the usual
            // 1-based day, month and year rules.
            dev.startTime = default(DateTime);
            dev.startTime = dev.startTime.AddSeconds(mFunction.Bcd2Number(temp3[62]));
            dev.startTime = dev.startTime.AddMinutes(mFunction.Bcd2Number(temp3[63]));
            dev.startTime = dev.startTime.AddHours(mFunction.Bcd2Number(temp3[64]));
            if (temp3[65] >= 1)
            {

                dev.startTime = dev.startTime.AddDays(mFunction.Bcd2Number(temp3[65]) - 1);

            }
            else
            {
                dev.startTime = dev.startTime.AddDays(mFunction.Bcd2Number(temp3[65]));
            }
            if (temp3[66] >= 1)
            {
                dev.startTime = dev.startTime.AddMonths(mFunction.Bcd2Number(temp3[66]) - 1);
            }
            else
            {
                dev.startTime = dev.startTime.AddMonths(mFunction.Bcd2Number(temp3[66]));
            }
            if (temp3[67] >= 1)
            {


                dev.startTime = dev.startTime.AddYears((mFunction.Bcd2Number(temp3[67]) - 1) + 2000);
            }
            else
            {
                dev.startTime = dev.startTime.AddYears(mFunction.Bcd2Number(temp3[67]) + 2000);
            }
            // The fixed value 0001-01-01 01:01:01 replaces the start time when the converted
            // seconds are 60 or more.
            if (mFunction.Bcd2Number(temp3[62]) >= 60)
            {
                dev.startTime = new DateTime(1, 1, 1, 1, 1, 1);
            }



            // Stop time uses bytes 68–73 with the same rules and the same seconds check.
            dev.stopTime = default(DateTime);
            dev.stopTime = dev.stopTime.AddSeconds(mFunction.Bcd2Number(temp3[68]));
            dev.stopTime = dev.stopTime.AddMinutes(mFunction.Bcd2Number(temp3[69]));
            dev.stopTime = dev.stopTime.AddHours(mFunction.Bcd2Number(temp3[70]));
            if (temp3[71] >= 1)
            {
                dev.stopTime = dev.stopTime.AddDays(mFunction.Bcd2Number(temp3[71]) - 1);
            }
            else
            {
                dev.stopTime = dev.stopTime.AddDays(mFunction.Bcd2Number(temp3[71]));
            }
            if (temp3[72] >= 1)
            {
                dev.stopTime = dev.stopTime.AddMonths(mFunction.Bcd2Number(temp3[72]) - 1);
            }
            else
            {
                dev.stopTime = dev.stopTime.AddMonths(mFunction.Bcd2Number(temp3[72]));
            }
            if (temp3[73] >= 1)
            {
                dev.stopTime = dev.stopTime.AddYears((mFunction.Bcd2Number(temp3[73]) - 1) + 2000);
            }
            else
            {
                dev.stopTime = dev.stopTime.AddYears(mFunction.Bcd2Number(temp3[73]) + 2000);
            }

            if (mFunction.Bcd2Number(temp3[68]) >= 60)
            {
                dev.stopTime = new DateTime(1, 1, 1, 1, 1, 1);
            }

            #endregion


            // Scratch values shared by the three duration blocks below; hoursBits is cleared
            // before its reuse in the second and third blocks.
            string hoursBits = "";
            string daysText = "";
            int days = 0;
            int hours = 0;
            char[] bit;

            #region
            // Each duration block starts at a seconds byte. A value of 0xFF there sets the
            // duration to zero and leaves the block's other bytes unread.
            if (temp3[74] == 0xFF)
            {
                dev.tttAlarmNtc = new TimeSpan(0, 0, 0, 0);
            }
            else
            {
                // The hour byte, after Bcd2Number, becomes an 8-character binary string with the
                // most significant bit first. Its last six characters give the hours and its first
                // two give the hundreds of days. If Bcd2Number returns 69, the string is 01000101
                // and the hours are 000101 = 5.
                bit = Convert.ToString(mFunction.Bcd2Number(temp3[76]), 2).PadLeft(8, '0').ToCharArray();
                for (int i = 2; i < 8; i++)
                {
                    hoursBits += bit[i];
                }

                hours = Convert.ToInt32(hoursBits, 2);
                // The two top bits are joined in reverse order, character 1 then character 0. With
                // 01000101 that is 1 then 0, binary 10 = 2, so 200 days.
                string dayHundredsBits = (bit[1].ToString() + bit[0].ToString());

                // A raw day byte of 0x23 becomes the hex text 23 and is parsed as decimal 23, so
                // with the example above days is 223. A byte with a hex digit above 9, such as
                // 0x1A, gives the text 1a, and Convert.ToInt32 throws FormatException.
                daysText = Convert.ToString(temp3[77], 16);
                days = Convert.ToInt32(dayHundredsBits, 2) * 100 + Convert.ToInt32(daysText, 10);

                // Minutes and seconds pass through Bcd2Number, and TimeSpan carries any
                // out-of-range value into the next unit.
                dev.tttAlarmNtc = new TimeSpan(days, hours, mFunction.Bcd2Number(temp3[75]), mFunction.Bcd2Number(temp3[74]));
            }

            #endregion

            #region
            // Run time uses bytes 78–81, laid out like the alarm block above.
            if (temp3[78] == 0xFF)
            {
                dev.timeRun = new TimeSpan(0, 0, 0, 0);
            }
            else
            {
                bit = Convert.ToString(mFunction.Bcd2Number(temp3[80]), 2).PadLeft(8, '0').ToCharArray();

                hoursBits = "";
                for (int i = 2; i < 8; i++)
                {
                    hoursBits += bit[i];
                }

                hours = Convert.ToInt32(hoursBits, 2);
                string dayHundredsBits = (bit[1].ToString() + bit[0].ToString());

                // As in the alarm blocks, this day byte skips Bcd2Number. The raw byte's hex
                // digits are read as decimal.
                daysText = Convert.ToString(temp3[81], 16);
                days = Convert.ToInt32(dayHundredsBits, 2) * 100 + Convert.ToInt32(daysText, 10);

                dev.timeRun = new TimeSpan(days, hours, mFunction.Bcd2Number(temp3[79]), mFunction.Bcd2Number(temp3[78]));

                if (temp3[78] == 0xFF)
                {
                    dev.timeRun = new TimeSpan(0, 0, 0, 0);
                }
            }
            #endregion

            #region
            // Low-alarm time uses bytes 82–85 in the same layout.
            if (temp3[82] == 0xFF)
            {
                dev.lowAlarmNtc = new TimeSpan(0, 0, 0, 0);
            }
            else
            {
                bit = Convert.ToString(mFunction.Bcd2Number(temp3[84]), 2).PadLeft(8, '0').ToCharArray();
                hoursBits = "";
                for (int i = 2; i < 8; i++)
                {
                    hoursBits += bit[i];
                }

                hours = Convert.ToInt32(hoursBits, 2);
                string dayHundredsBits = (bit[1].ToString() + bit[0].ToString());

                daysText = Convert.ToString(temp3[85], 16);
                days = Convert.ToInt32(dayHundredsBits, 2) * 100 + Convert.ToInt32(daysText, 10);

                dev.lowAlarmNtc = new TimeSpan(days, hours,
                                               mFunction.Bcd2Number(temp3[83]), mFunction.Bcd2Number(temp3[82]));

            }
            #endregion
            //Serial num
            string st = "";
            // The leading letter of the serial depends only on the device type.
            if (dev.deviceType == "PEXO-41P")
            {
                st = "A";
            }
            else
            {
                st = "G";

            }
            // Bytes 87 and 86 are printed as two digits each, in that order, and bytes 88–90
            // combine as 88 + 89 * 256 + 90 * 512 into five digits. Bytes 5, 12, 44, 1, 0 in
            // positions 86–90 give the letter followed by 12, 05 and 00300.
            dev.serialNumber = st + temp3[87].ToString("00") + temp3[86].ToString("00") +
                (temp3[88] + (temp3[89] * 256) + (temp3[90] * 256 * 2)).ToString("00000");


            if (dev.serialNumber.Contains("\0"))
            {
                dev.serialNumber = dev.serialNumber.Remove(dev.serialNumber.IndexOf('\0'));
            }

            //firm wave
            dev.firmwareVersion = temp3[92] + "." + temp3[93];

            //quar
            dev.quarantineCounter = mFunction.Bcd2Number(temp3[94]) + (mFunction.Bcd2Number(temp3[95]) * 100);

            #region
            //run nfc to file
            dev.runMode = "Record to end";
            #endregion
        }


        #endregion

        #region PEXO 27
        /// <summary>
        /// Decodes settings spread over three consecutive reads after one request: first general
        /// settings, then times, serial, firmware and durations, then the time zone. Waits 100 ms
        /// before the first read and 20 ms before each later one. Needs an open link and the
        /// channel list from CheckDevice.
        /// </summary>
        public void ReadSettingPexo27()
        {
            byte[] Temp = new byte[64];
            // Command code 213 goes in byte 1, and byte 0 stays at zero.
            Temp[1] = 213;
            writeSRAMBlock(Temp);
            Thread.Sleep(100);
            Temp = readSRAMBlock();

            #region
            //pexo mode 0xAA multiple
            if (Temp[0] == 17 && Temp[1] == 17)
            {
                dev.UsageMode = "Single use";
            }

            else if ((Temp[0] == 16 && Temp[1] == 16))
            {
                dev.UsageMode = "The end";
            }

            else
            {
                dev.UsageMode = "Multiple use";
            }

            //dai di nhiet
            if ((Temp[2] & 0x01) == 0)
            {
                // Only bit 0 of byte 2 picks the unit: clear gives Celsius and set gives
                // Fahrenheit.
                dev.myChannelInfo[0].channelUnit = dev.myChannelInfo[1].channelUnit = "Celsius";
                dev.unit = "C";
            }
            else
            {
                dev.myChannelInfo[0].channelUnit = dev.myChannelInfo[1].channelUnit = "Fahrenheit";
                dev.unit = "F";
            }

            //Alarm

            dev.myChannelInfo[0].channelHA = (double)mFunction.getData(Temp[5], Temp[4]) / 100;
            dev.myChannelInfo[0].channelLA = (double)mFunction.getData(Temp[7], Temp[6]) / 100;
            // Channel 0 limits are divided by 100 and channel 1 limits by 10.
            dev.myChannelInfo[1].channelHA = (double)mFunction.getData(Temp[9], Temp[8]) / 10;
            dev.myChannelInfo[1].channelLA = (double)mFunction.getData(Temp[11], Temp[10]) / 10;

            // A channel counts as having no alarm only when both of its limits equal the checked
            // value, 160 for channel 0 and 1600 for channel 1. One matching limit alone still sets
            // hasAlarm.
            if (dev.myChannelInfo[0].channelHA == 160 && dev.myChannelInfo[0].channelLA == 160)
            {
                dev.myChannelInfo[0].hasAlarm = false;
            }
            else
            {
                dev.myChannelInfo[0].hasAlarm = true;
            }

            if (dev.myChannelInfo[1].channelHA == 1600 && dev.myChannelInfo[1].channelLA == 1600)
            {
                dev.myChannelInfo[1].hasAlarm = false;
            }
            else
            {
                dev.myChannelInfo[1].hasAlarm = true;
            }


            // Setting time uses bytes 14–19 with the same 1-based day, month and year rules as the
            // other readers.
            dev.settingTime = default(DateTime);
            dev.settingTime = dev.settingTime.AddSeconds(Temp[14]);
            dev.settingTime = dev.settingTime.AddMinutes(Temp[15]);
            dev.settingTime = dev.settingTime.AddHours(Temp[16]);
            if (Temp[17] >= 1)
            {
                dev.settingTime = dev.settingTime.AddDays(Temp[17] - 1);
            }
            else
            {
                dev.settingTime = dev.settingTime.AddDays((int)Temp[17]);
            }


            if (Temp[18] >= 1)
            {
                dev.settingTime = dev.settingTime.AddMonths(Temp[18] - 1);
            }
            else
            {
                dev.settingTime = dev.settingTime.AddMonths((int)Temp[18]);
            }
            if (Temp[19] >= 1)
            {
                dev.settingTime = dev.settingTime.AddYears(((Temp[19] - 1) + 2000));
            }
            else
            {
                dev.settingTime = dev.settingTime.AddYears(Temp[19] + 2000);
            }

            //delay, sw, describe
            dev.startDelay = Temp[38] + Temp[37] * 60 + Temp[36] * 24 * 60;
            // The start delay above is byte 38 + byte 37 * 60 + byte 36 * 1440, so 30, 2 and 1 in
            // those positions give 1590. Bit 0 of byte 39 set gives stop key No, and bit 1 set
            // gives run mode Continuous; 0x03 gives both.
            if ((Temp[39] & 0x01) == 1)
            {
                dev.stopKey = "No";
            }
            else
            {
                dev.stopKey = "Yes";
            }
            if (((Temp[39] >> 1) & 0x01) == 1)
            {
                dev.runMode = "Continuous";
            }
            else
            {
                dev.runMode = "Record to end";
            }

            dev.description = mFunction.ArrayToStr(ref Temp, 40, 20);
            Thread.Sleep(20);
            // The second read brings the next 64 bytes, so every index from here on refers to the
            // second block.
            Temp = readSRAMBlock();
            #endregion

            #region
            // time start log
            dev.startTime = default(DateTime);
            // The start time is built only when the seconds byte is below 59. At 59 or more it
            // stays at DateTime's minimum, 0001-01-01 00:00:00.
            if (Temp[0] < 59)
            {
                dev.startTime = dev.startTime.AddSeconds(Temp[0]);
                dev.startTime = dev.startTime.AddMinutes(Temp[1]);
                dev.startTime = dev.startTime.AddHours(Temp[2]);
                if (Temp[3] >= 1)
                {
                    dev.startTime = dev.startTime.AddDays(Temp[3] - 1);
                }
                else
                {
                    dev.startTime = dev.startTime.AddDays((int)Temp[3]);
                }
                if (Temp[4] >= 1)
                {
                    dev.startTime = dev.startTime.AddMonths(Temp[4] - 1);
                }
                else
                {
                    dev.startTime = dev.startTime.AddMonths((int)Temp[4]);
                }
                if (Temp[5] >= 1)
                {
                    dev.startTime = dev.startTime.AddYears(((Temp[5] - 1) + 2000));
                }
                else
                {
                    dev.startTime = dev.startTime.AddYears(Temp[5] + 2000);
                }
            }

            // Stop time uses bytes 6–11 under the same below-59 test.
            dev.stopTime = default(DateTime); 
            if (Temp[6] < 59)
            {
                dev.stopTime = dev.stopTime.AddSeconds(Temp[6]);
                dev.stopTime = dev.stopTime.AddMinutes(Temp[7]);
                dev.stopTime = dev.stopTime.AddHours(Temp[8]);
                if (Temp[9] >= 1)
                {
                    dev.stopTime = dev.stopTime.AddDays(Temp[9] - 1);
                }
                else
                {
                    dev.stopTime = dev.stopTime.AddDays((int)Temp[9]);
                }
                if (Temp[10] >= 1)
                {
                    dev.stopTime = dev.stopTime.AddMonths(Temp[10] - 1);
                }
                else
                {
                    dev.stopTime = dev.stopTime.AddMonths((int)Temp[10]);
                }
                if (Temp[11] >= 1)
                {
                    dev.stopTime = dev.stopTime.AddYears(((Temp[11] - 1) + 2000));
                }
                else
                {
                    dev.stopTime = dev.stopTime.AddYears(Temp[11] + 2000);
                }
            }

            // Durations use the same below-59 test on their seconds byte and fall back to zero.
            // Here days come from getData(Temp[16], Temp[15]), followed by hours, minutes and
            // seconds from bytes 14, 13 and 12.
            if (Temp[12] < 59)
            {
                dev.timeRun = new TimeSpan((int)(mFunction.getData(Temp[16], Temp[15])), Temp[14], Temp[13], Temp[12]);
            }
            else
            {
                dev.timeRun = new TimeSpan(0, 0, 0, 0);
            }
            if (Temp[17] < 59)
            {
                // Days come from bytes 21/20, hours from 19, minutes from 18 and seconds from 17.
                dev.tttAlarmNtc = new TimeSpan((int)(mFunction.getData(Temp[21], Temp[20])), Temp[19], Temp[18], Temp[17]);
            }
            else
            {
                dev.tttAlarmNtc = new TimeSpan(0, 0, 0, 0);
            }
            // Low-alarm time takes days from getData(Temp[26], Temp[25]), then hours, minutes and
            // seconds from bytes 24, 23 and 22.
            if (Temp[22] < 59)
            {
                dev.lowAlarmNtc = new TimeSpan((int)mFunction.getData(Temp[26], Temp[25]), Temp[24], Temp[23], Temp[22]);
            }
            else
            {
                dev.lowAlarmNtc = new TimeSpan(0, 0, 0, 0);
            }

            //Serial num
            char a = (char)Temp[33];
            // The serial's letter is byte 33 cast to a char, followed by bytes 29 and 28 as two
            // digits each and 30 + 31 * 256 + 32 * 512 as five digits. A zero byte 33 starts the
            // string with NUL, and the trim below then leaves it empty.
            dev.serialNumber = a.ToString() + Temp[29].ToString("00") + Temp[28].ToString("00") +
                (Temp[30] + (Temp[31] * 256) + (Temp[32] * 256 * 2)).ToString("00000");
            if (dev.serialNumber.Contains("\0"))
            {
                dev.serialNumber = dev.serialNumber.Remove(dev.serialNumber.IndexOf('\0'));
            }
            //firmwave
            dev.firmwareVersion = "v" + Temp[34] + "." + Temp[35];


            #region
            //Over memory
            if (mFunction.getData(Temp[37], Temp[36]) == 57324)
            {
                // overMemory is Yes only when getData of bytes 37 and 36 equals 57324.
                dev.overMemory = "Yes";
            }
            else
            {
                dev.overMemory = "No";
            }
            //so ngay log
            dev.durationDay = (int)mFunction.getData(Temp[39], Temp[38]);

            //time log ne
            dev.durationHour = Temp[40];

            //interval
            dev.intervalHour = Temp[41];
            dev.intervalMin = Temp[42];
            dev.intervalSec = Temp[43];
            #endregion
            // Interval in seconds from bytes 41–43. Duration days came from getData of bytes 39
            // and 38, and hours from byte 40.
            dev.intervalTime = Temp[43] + Temp[42] * 60 + Temp[41] * 3600;

            // The record count is rounded up as in ReadSetting1: 2 days and 0 hours with a 3600 s
            // interval give 172800 / 3600 = 48.
            int durationSeconds = (dev.durationDay * 24 + dev.durationHour) * 3600;
            if (durationSeconds % dev.intervalTime == 0)
            {
                dev.maxDataPexo = durationSeconds / dev.intervalTime;

            }
            else
            {
                dev.maxDataPexo = durationSeconds / dev.intervalTime + 1;

            }
            #endregion

            Thread.Sleep(20);

            // The third read holds the time zone ID, taken with ArrayToStr(Temp, 0, 40).
            Temp = readSRAMBlock();
            dev.timezoneID = mFunction.ArrayToStr(ref Temp, 0, 40);
        }


        #endregion

        #endregion
       

        
        /// <summary>
        /// Does nothing when the sector is already the current one. The select is sent in two
        /// parts: first a 2-byte command through mfu, then a 4-byte frame carrying the sector
        /// number.
        /// </summary>
        public void SectorSelect(byte sector)
        {
            try
            {
                if (current_sec == sector)
                {
                    return;
                }


                command = new byte[2];
                command[0] = (byte)0b11000010;
                command[1] = (byte)0b11111111;

                mfu.Transceive(command);


                command = new byte[4];
                command[0] = sector;
                command[1] = 0x00;
                command[2] = 0x00;
                command[3] = 0x00;
                // The second frame runs under sector_select_timout, and afterwards the 20480 ms
                // default is set again.
                mfu.Timeout = sector_select_timout;

                try
                {
                    mfu.Transceive(command);
                }
                catch (Java.IO.IOException e)
                {
                    // An IOException on this frame is printed and ignored, so current_sec is still
                    // updated to the new sector.
                    e.PrintStackTrace();
                }
                mfu.Timeout = timeout;


                current_sec = sector;


            }
            catch (Java.IO.IOException)
            {
                throw;
            }
            catch (Android.Nfc.FormatException)
            {
            }
        }

        /// <summary>
        /// Returns a new array holding one followed by two, and changes neither input. A null
        /// argument counts as empty, so concat(null, x) gives a copy of x.
        /// </summary>
        public byte[] concat(byte[] one, byte[] two)
        {

            if (one == null)
            {
                one = new byte[0];
            }
            if (two == null)
            {
                two = new byte[0];
            }

            byte[] newarr = new byte[one.Length + two.Length];

            Array.Copy(one, 0, newarr, 0, one.Length);
            Array.Copy(two, 0, newarr, one.Length, two.Length);

            return newarr;
        }
        /// <summary>
        /// Checks NFC for an activity. With no adapter it shows a dialog whose Ok button ends the
        /// process. With a disabled adapter it asks whether to open settings, and an enabled
        /// adapter shows nothing.
        /// </summary>
        public static void checkNFC(Context context, NfcAdapter mAdapter, Activity activity)
        {
            if (mAdapter != null)
            {
                if (!mAdapter.IsEnabled)
                {

                    new AlertDialog.Builder(context)
                            .SetTitle("NFC not enabled")
                            .SetMessage("Go to Settings?")
                            .SetPositiveButton("YES", (sender, args) =>
                            {
                                // Build.VERSION.Sdk holds the API level as text. Level 16 and
                                // above open the NFC settings screen, and lower levels open the
                                // wireless settings.
                                if  (int.Parse(Android.OS.Build.VERSION.Sdk)>= 16)
                                {
                                    context.StartActivity(new Intent(Android.Provider.Settings.ActionNfcSettings));
                                }
                                else
                                {
                                    context.StartActivity(new Intent(
                                            Android.Provider.Settings.ActionWirelessSettings));
                                }
                            })
                            .SetNegativeButton("No", (sender, args) =>
                            {
                                // Declining sends the activity a back press.
                                activity.OnBackPressed();

                            })
                            .Show()
                            .SetCanceledOnTouchOutside(false);


                }
            }
            else
            {

                new AlertDialog.Builder(context)
                .SetTitle("No NFC available. App is going to be closed.")
                .SetNeutralButton("Ok", (sender, args) =>
                {
                    // Ends the whole process with exit status 0.
                    JavaSystem.Exit(0);
                })
                .Show();

            }
        }
    }
}
