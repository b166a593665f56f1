/*
 * Answers the app's NFC traffic from a tag whose SRAM pages hold one 64-byte request or reply at a
 * time. Writing the last SRAM page makes the tag collect the whole request, record it and put the
 * reply into the same pages. A dump request is answered with its first block, and the rest are
 * queued and handed out one block per read. The public fields shape the data the app reads.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Android.Nfc;
using Android.Nfc.Tech;

namespace Zalrorex.Tests
{
    /// <summary>
    /// Plays a PEXO-48 logger behind an NFC tag: a 64-byte request written to the SRAM pages
    /// (0xF0-0xFF) is answered by putting the reply into the same pages.
    /// </summary>
    public sealed class LoggerTag
    {
        public const int Sram = 0xF0;
        public readonly Tag Tag = new Tag(new byte[] { 4, 1, 2, 3, 4, 5, 6 }, MifareUltralight.TechName, NfcA.TechName);
        /// <summary>
        /// Every complete request, in arrival order, as the 64 bytes read from the SRAM pages.
        /// </summary>
        public readonly List<byte[]> Requests = new List<byte[]>();
        /// <summary>
        /// Samples, RunHours, StopDay and Ambient shape the replies. Ambient maps a sample index to
        /// its first-channel value.
        /// </summary>
        public int Samples = 59;
        public int RunHours = 1;
        public int StopDay = 2;
        public Func<int, int> Ambient = i => 200 + i;
        /// <summary>
        /// Blocks of the current dump that are still to be handed out.
        /// </summary>
        readonly Queue<byte[]> dump = new Queue<byte[]>();

        public LoggerTag()
        {
            // Only a write to the sixteenth SRAM page triggers an answer, so a request written
            // page by page is answered once, when it is complete.
            Tag.PageWritten += (page, data) => { if (page == Sram + 15) Answer(Request()); };
            // A read beginning at page Sram + 12 swaps in the next queued block. Once the queue is
            // empty, the last reply stays in place.
            Tag.PagesRead += page => { if (page == Sram + 12 && dump.Count > 0) Tag.PutPages(Sram, dump.Dequeue()); };
        }

        byte[] Request()
        {
            var r = new byte[64];
            // Sixteen four-byte pages make up the 64-byte request.
            for (int i = 0; i < 16; i++) Array.Copy(Tag.Pages[Sram + i], 0, r, i * 4, 4);
            Requests.Add(r);
            return r;
        }

        void Answer(byte[] q)
        {
            // A request matching none of the cases is answered with 64 zero bytes.
            var a = new byte[64];
            if (q[0] == 1 && q[1] == 2)
                Encoding.ASCII.GetBytes("PEXO-48pexo_run").CopyTo(a, 0);
            else if (q[1] == 0xD0)
            {
                a[2] = 0xAC;                       // Celsius
                a[4] = 300 % 256; a[5] = 300 / 256; // high alarm 30.0
                a[6] = 100; a[7] = 0;              // low alarm 10.0
                a[10] = 1;                         // duration 1 day
                a[14] = 1;                         // interval 1 min
                a[16] = 0; a[17] = 30; a[18] = 7; a[19] = 1; a[20] = 6; a[21] = 24;
                Encoding.ASCII.GetBytes("Cold room").CopyTo(a, 40);
            }
            else if (q[1] == 0xD1)
            {
                a[0] = 0; a[1] = 0; a[2] = 8; a[3] = 1; a[4] = 6; a[5] = 24;   // start 2024-06-01 08:00
                a[6] = 0; a[7] = 0; a[8] = 9; a[9] = (byte)StopDay; a[10] = 6; a[11] = 24; // stop
                a[19] = (byte)RunHours;                                         // time run
                a[29] = 12; a[30] = 3; a[31] = 16; a[34] = (byte)'S';
                a[39] = 2; a[40] = 5;                                            // firmware 2.5
                a[41] = a[42] = a[43] = a[44] = 0xFF;
                a[55] = 0xD0; a[56] = 0x07;                                      // probe alarm off (200.0)
            }
            else if (q[1] == 0xD2)
                Encoding.ASCII.GetBytes("SE Asia Standard Time").CopyTo(a, 0);
            else if (q[0] == 1 && q[1] == 0xAB && q[2] == 5)
            {
                dump.Clear();
                // There is always one block more than the samples fill. For example, 59 samples
                // give blocks 0 to 4 (4 × 16 = 64 < 75), which is 80 slots, of which the last 21
                // hold no reading.
                for (int block = 0; block * 16 < Samples + 16; block++)
                {
                    var b = new byte[64];
                    for (int k = 0; k < 16; k++)
                    {
                        int i = block * 16 + k;
                        // Each slot holds two little-endian 16-bit channels. Slots past Samples
                        // get 0xFFFF in both channels, and channel 1 is 50 plus the index.
                        int ch0 = i < Samples ? Ambient(i) : 0xFFFF, ch1 = i < Samples ? 50 + i : 0xFFFF;
                        b[k * 4] = (byte)ch0; b[k * 4 + 1] = (byte)(ch0 >> 8);
                        b[k * 4 + 2] = (byte)ch1; b[k * 4 + 3] = (byte)(ch1 >> 8);
                    }
                    dump.Enqueue(b);
                }
                // The first block is the reply itself, so only the rest wait in the queue.
                a = dump.Dequeue();
            }
            Tag.PutPages(Sram, a);
        }
    }
}
