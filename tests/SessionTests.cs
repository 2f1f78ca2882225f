using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Serialization.Formatters.Binary;
using AlnoVel;
using Xunit;

namespace AlnoVel.Tests
{
    // One class, so the tests run one at a time over the stand-in rack's shared wires.
    public class SessionTests
    {
        /// <summary>
        /// If CreateChannels throws, the exception reaches the caller and no session is returned,
        /// which the error assertions below rely on.
        /// </summary>
        private static Session Open(SessionType type, string resource)
        {
            Session session = new Session();
            session.CreateChannels(type, resource);
            return session;
        }

        // A Begin… call is ended through the delegate that its IAsyncResult carries.
        private static object End(IAsyncResult result)
        {
            // The cast holds for the IAsyncResult that a delegate's BeginInvoke returns; any other
            // implementation makes it throw InvalidCastException.
            Delegate del = (Delegate)((AsyncResult)result).AsyncDelegate;
            // EndInvoke is found by reflection because each Begin… method has its own delegate
            // type. It blocks until the call has finished and gives null for a write whose
            // delegate returns void. An exception from the call arrives wrapped in
            // TargetInvocationException.
            return del.GetType().GetMethod("EndInvoke").Invoke(del, new object[] { result });
        }

        [Fact]
        public void DeviceCollectionVisitsEveryDeviceOnceFromDeviceZero()
        {
            DeviceCollection devices = new DeviceCollection("simu://");
            // The same collection is walked twice to check that a second foreach starts again from
            // Dev0 rather than continuing or finding nothing.
            for (int pass = 0; pass < 2; pass++)
            {
                List<int> indices = new List<int>();
                foreach (Device device in devices)
                {
                    indices.Add(device.GetIndex());
                    // Module copies one device spec, whose AI resolution is 16, into every rack
                    // slot.
                    Assert.Equal(16, device.GetAIResolution());
                }
                // Module's rack holds three devices, so the indices must be exactly 0, 1 and 2, in
                // that order.
                Assert.Equal(new[] { 0, 1, 2 }, indices);
            }

            AlnoVelException error = Assert.Throws<AlnoVelException>(() => new DeviceCollection("simu:/").GetEnumerator());
            Assert.Equal(Error.BadResourceString, error.Error);
        }

        [Fact]
        public void SessionBuildsItsSubObjectsAndDisposeDropsThem()
        {
            // Dev1/Di0:2 names channels 0 through 2 of device 1, which gives three channels and so
            // a scan size of 3.
            Session session = Open(SessionType.DI, "simu://Dev1/Di0:2");
            Assert.Equal(1, session.GetDevice().GetIndex());
            Assert.Equal(3, session.GetDataStream().GetScanSize());
            // Module takes the sample size from the device's data size for the session type, so a
            // DI session reports the DI data size.
            Assert.Equal(session.GetDevice().GetDIDataSize(), session.GetDataStream().GetSampleSize());
            Assert.NotNull(session.GetTiming());
            Assert.NotNull(session.GetStartTrigger());

            // After Dispose, every sub-object getter must return null and the channel count must
            // drop to 0, without throwing.
            session.Dispose();
            Assert.Null(session.GetDevice());
            Assert.Null(session.GetTiming());
            Assert.Null(session.GetDataStream());
            Assert.Null(session.GetStartTrigger());
            Assert.Null(session.GetStopTrigger());
            Assert.Equal(0, session.GetNumberOfChannels());

            // In 3:1 the last channel is below the first, so Module rejects the string before it
            // looks up any device.
            Assert.Equal(Error.BadResourceString, Assert.Throws<AlnoVelException>(() => Open(SessionType.AI, "simu://Dev0/Ai3:1")).Error);
            // The Ai letters fail the case-insensitive comparison with the DI session type's name.
            Assert.Equal(Error.BadResourceString, Assert.Throws<AlnoVelException>(() => Open(SessionType.DI, "simu://Dev0/Ai0")).Error);
            // Dev3 matches the resource pattern but fails the rack lookup, since indices run 0 to
            // 2, so the code is DeviceInvalid and not BadResourceString.
            AlnoVelException invalid = Assert.Throws<AlnoVelException>(() => Open(SessionType.AI, "simu://Dev3/Ai0"));
            Assert.Equal(Error.DeviceInvalid, invalid.Error);

            // An error that crosses a serialization boundary keeps its message and its code.
            BinaryFormatter formatter = new BinaryFormatter();
            using (MemoryStream bytes = new MemoryStream())
            {
                formatter.Serialize(bytes, invalid);
                // Rewinding lets Deserialize start at the first serialized byte instead of at the
                // end of the stream.
                bytes.Position = 0;
                AlnoVelException copy = (AlnoVelException)formatter.Deserialize(bytes);
                Assert.Equal(invalid.Message, copy.Message);
                // Checking Error on the copy shows that the code itself survives the round trip,
                // not only the message text.
                Assert.Equal(Error.DeviceInvalid, copy.Error);
            }
        }

        [Fact]
        public void CreateChannelsWrapsEachChannelInTheClassOfItsType()
        {
            using (Session session = Open(SessionType.DI, "simu://Dev1/Di0:2"))
            {
                Assert.Equal(3, session.GetNumberOfChannels());
                for (int i = 0; i < 3; i++)
                {
                    Assert.IsType<DIChannel>(session.GetChannel(i));
                    Assert.Equal(i, session.GetChannel(i).GetIndex());
                }
                // The new index is read through a second GetChannel call, so the change must be
                // visible through every later GetChannel(1).
                session.GetChannel(1).SetIndex(7);
                Assert.Equal(7, session.GetChannel(1).GetIndex());
            }

            // DI is checked above; each remaining type maps to the wrapper class its channels must
            // come back as.
            Dictionary<SessionType, Type> classes = new Dictionary<SessionType, Type>
            {
                { SessionType.AI, typeof(AIChannel) }, { SessionType.AO, typeof(AOChannel) },
                { SessionType.DO, typeof(DOChannel) }, { SessionType.CI, typeof(CIChannel) },
                { SessionType.CO, typeof(COChannel) }, { SessionType.Serial, typeof(SerialPort) },
                { SessionType.CAN, typeof(CANPort) },
            };
            foreach (KeyValuePair<SessionType, Type> pair in classes)
            {
                using (Session session = Open(pair.Key, "simu://Dev2/" + pair.Key + "4"))
                {
                    Assert.IsType(pair.Value, session.GetChannel(0));
                    Assert.Equal(4, session.GetChannel(0).GetIndex());
                }
            }

            // A resource with no subsystem part gives a session with no channels that is still
            // bound to the device, here Dev2.
            using (Session info = Open(SessionType.Info, "simu://Dev2"))
            {
                Assert.Equal(0, info.GetNumberOfChannels());
                Assert.Equal(2, info.GetDevice().GetIndex());
            }
        }

        [Fact]
        public void TimingAndTriggersKeepWhatIsSetOnThemPerSession()
        {
            // Two sessions on one resource check that timing and trigger settings live in each
            // session's own native objects, not in the device they share.
            using (Session session = Open(SessionType.AI, "simu://Dev0/Ai0:1"))
            using (Session other = Open(SessionType.AI, "simu://Dev0/Ai0:1"))
            {
                Timing timing = session.GetTiming();
                timing.SetMode(TimingMode.BufferedIO);
                timing.SetScanClockRate(2500.0);
                timing.SetScanClockSource(TimingClockSource.External);
                Assert.Equal(TimingMode.BufferedIO, timing.GetMode());
                Assert.Equal(2500.0, timing.GetScanClockRate());
                Assert.Equal(TimingClockSource.External, timing.GetScanClockSource());
                // The untouched session must still report SimpleIO, the mode expected of a new
                // session.
                Assert.Equal(TimingMode.SimpleIO, other.GetTiming().GetMode());

                Trigger start = session.GetStartTrigger();
                Trigger stop = session.GetStopTrigger();
                start.SetTriggerSource(TriggerSource.Software);
                start.SetLevel(1.25);
                stop.SetTriggerSource(TriggerSource.External);
                Assert.Equal(TriggerSource.Software, start.GetTriggerSource());
                Assert.Equal(1.25, start.GetLevel());
                Assert.Equal(TriggerSource.External, stop.GetTriggerSource());
                // A level that was never set reads 0.0, because Module zeroes a session's native
                // objects when it constructs them.
                Assert.Equal(0.0, stop.GetLevel());

                start.Fire();
                // Fire's effect is read straight from the native structs through the wrappers'
                // m_pNativeTrigger, which needs an unsafe block; a stop count of 0 shows that Fire
                // touched only the start trigger.
                unsafe
                {
                    Assert.Equal(1, start.m_pNativeTrigger->m_NumberOfFires);
                    Assert.Equal(0, stop.m_pNativeTrigger->m_NumberOfFires);
                }
            }
        }

        [Fact]
        public void ScaledAnalogScansComeBackInOrderAndAnOverReadTimesOut()
        {
            // Dev0's Ao0:1 and Ai0:1 reach one sample queue, so scans written on the output are
            // read back on the input, two samples per scan.
            using (Session output = Open(SessionType.AO, "simu://Dev0/Ao0:1"))
            using (Session input = Open(SessionType.AI, "simu://Dev0/Ai0:1"))
            {
                AnalogScaledWriter writer = new AnalogScaledWriter(output.GetDataStream());
                AnalogScaledReader reader = new AnalogScaledReader(input.GetDataStream());
                DataStream stream = input.GetDataStream();
                // The queue and its written count are static and outlive sessions, so totals are
                // compared with this starting value instead of with 0.
                int total = stream.GetTotalScans();

                writer.WriteSingleScan(new[] { 1.5, -2.25 });
                // End waits for the asynchronous write to finish, so the counts on the next lines
                // already include its two scans.
                End(writer.BeginWriteMultipleScans(null, null, 2, new[,] { { 3.0, 4.0 }, { 5.0, 6.5 } }));
                // One single scan plus a two-scan block is 6 samples waiting; divided by the scan
                // size of 2, that gives 3.
                Assert.Equal(3, stream.GetAvailableScans());
                Assert.Equal(total + 3, stream.GetTotalScans());

                Assert.Equal(new[] { 1.5, -2.25 }, (double[])End(reader.BeginReadSingleScan(null, null)));
                Assert.Equal(new[,] { { 3.0, 4.0 }, { 5.0, 6.5 } }, reader.ReadMultipleScans(2));
                Assert.Equal(0, stream.GetAvailableScans());
                // Reading empties the queue but leaves the total unchanged, because the total
                // counts only writes.
                Assert.Equal(total + 3, stream.GetTotalScans());

                writer.WriteMultipleScans(1, new[,] { { 7.0, 8.0 } });
                // Only one scan waits, so asking for two throws Timeout. Module checks the count
                // before it takes any sample, which is why the next line still reads 7.0 and 8.0.
                Assert.Equal(Error.Timeout, Assert.Throws<AlnoVelException>(() => reader.ReadMultipleScans(2)).Error);
                Assert.Equal(new[] { 7.0, 8.0 }, reader.ReadSingleScan());

                // A stream disposed by hand is disposed again with its session.
                stream.Dispose();
            }
        }

        [Fact]
        public void RawAnalogScansComeBackIn16And32Bits()
        {
            // Dev1's analog queue is separate from Dev0's, so these raw scans cannot interleave
            // with the scaled scans of the test above.
            using (Session output = Open(SessionType.AO, "simu://Dev1/Ao0:1"))
            using (Session input = Open(SessionType.AI, "simu://Dev1/Ai0:1"))
            {
                AnalogRawWriter writer = new AnalogRawWriter(output.GetDataStream());
                AnalogRawReader reader = new AnalogRawReader(input.GetDataStream());

                // 16- and 32-bit calls of one sample count each need their own buffer.
                writer.WriteSingleScanUInt16(new ushort[] { 1, 65535 });
                // 70000 does not fit in 16 bits, so this scan round-trips only through the UInt32
                // calls.
                End(writer.BeginWriteSingleScanUInt32(null, null, new uint[] { 70000, 3 }));
                End(writer.BeginWriteMultipleScansUInt16(null, null, 2, new ushort[,] { { 4, 5 }, { 6, 7 } }));
                writer.WriteMultipleScansUInt32(2, new uint[,] { { 8, 9 }, { 100000, 11 } });

                // Reads follow the write order with the same widths, because all four writes went
                // onto one queue; 65535, 70000 and 100000 check that the 16-bit maximum and larger
                // 32-bit values come through whole.
                Assert.Equal(new ushort[] { 1, 65535 }, (ushort[])End(reader.BeginReadSingleScanUInt16(null, null)));
                Assert.Equal(new uint[] { 70000, 3 }, reader.ReadSingleScanUInt32());
                Assert.Equal(new ushort[,] { { 4, 5 }, { 6, 7 } }, reader.ReadMultipleScansUInt16(2));
                Assert.Equal(new uint[,] { { 8, 9 }, { 100000, 11 } }, (uint[,])End(reader.BeginReadMultipleScansUInt32(2, null, null)));
            }
        }

        [Fact]
        public void DigitalScansComeBackThroughTheDigitalReader()
        {
            // Three digital channels on Dev2 give three samples per scan. The writes alternate
            // between direct and Begin… calls and between 16- and 32-bit widths, and the reads
            // take them back in the same order.
            using (Session output = Open(SessionType.DO, "simu://Dev2/Do0:2"))
            using (Session input = Open(SessionType.DI, "simu://Dev2/Di0:2"))
            {
                DigitalWriter writer = new DigitalWriter(output.GetDataStream());
                DigitalReader reader = new DigitalReader(input.GetDataStream());

                End(writer.BeginWriteSingleScanUInt16(null, null, new ushort[] { 1, 0, 1 }));
                writer.WriteMultipleScansUInt16(2, new ushort[,] { { 0, 1, 0 }, { 1, 1, 1 } });
                writer.WriteSingleScanUInt32(new uint[] { 0, 0, 1 });
                End(writer.BeginWriteMultipleScansUInt32(null, null, 1, new uint[,] { { 1, 0, 0 } }));

                Assert.Equal(new ushort[] { 1, 0, 1 }, reader.ReadSingleScanUInt16());
                Assert.Equal(new ushort[,] { { 0, 1, 0 }, { 1, 1, 1 } }, (ushort[,])End(reader.BeginReadMultipleScansUInt16(2, null, null)));
                Assert.Equal(new uint[] { 0, 0, 1 }, (uint[])End(reader.BeginReadSingleScanUInt32(null, null)));
                Assert.Equal(new uint[,] { { 1, 0, 0 } }, reader.ReadMultipleScansUInt32(1));
            }
        }

        [Fact]
        public void CounterScansComeBackThroughTheCounterReader()
        {
            using (Session output = Open(SessionType.CO, "simu://Dev0/Co0:1"))
            using (Session input = Open(SessionType.CI, "simu://Dev0/Ci0:1"))
            {
                CounterWriter writer = new CounterWriter(output.GetDataStream());
                CounterReader reader = new CounterReader(input.GetDataStream());

                // 4000000000 is above the signed 32-bit maximum, so it checks that unsigned 32-bit
                // counts come back whole.
                writer.WriteSingleScanUInt32(new uint[] { 4000000000, 1 });
                End(writer.BeginWriteSingleScanUInt16(null, null, new ushort[] { 2, 3 }));
                writer.WriteMultipleScansUInt16(1, new ushort[,] { { 4, 5 } });
                End(writer.BeginWriteMultipleScansUInt32(null, null, 2, new uint[,] { { 6, 7 }, { 8, 9 } }));

                // Reads mirror the write order and widths: a 32-bit single scan, a 16-bit single
                // scan, a 16-bit one-scan block, then a 32-bit two-scan block.
                Assert.Equal(new uint[] { 4000000000, 1 }, (uint[])End(reader.BeginReadSingleScanUInt32(null, null)));
                Assert.Equal(new ushort[] { 2, 3 }, reader.ReadSingleScanUInt16());
                Assert.Equal(new ushort[,] { { 4, 5 } }, (ushort[,])End(reader.BeginReadMultipleScansUInt16(1, null, null)));
                Assert.Equal(new uint[,] { { 6, 7 }, { 8, 9 } }, reader.ReadMultipleScansUInt32(2));
            }
        }
    }
}
