/*
 * Managed wrappers over native data-acquisition objects. Channel, DataStream, Device, Timing and
 * Trigger each hold a public raw native pointer that code outside the constructor assigns
 * (DeviceEnumerator.Current does so for Device), and every getter and setter forwards that pointer
 * to a matching static function on Module. DataStream also owns cached native scratch buffers for
 * UInt16, UInt32 and double samples, sized as scan size times scan count, and copies between them
 * and managed arrays around each native read or write. The reader classes borrow a DataStream,
 * size fresh result arrays from its current scan size and add delegate-based Begin variants.
 * Dispose clears pointers everywhere, and only DataStream frees memory.
 */
using System;
using System.Runtime.InteropServices;

namespace AlnoVel
{
    /// <summary>
    /// Base wrapper for every channel and port type below. None of the subclasses add members, so
    /// they differ only in type identity, and all of them reach the native object through
    /// m_pNativeChannel.
    /// </summary>
    public class Channel : IDisposable
    {
        /// <summary>
        /// Public so the creating code can attach the native channel after construction. It is null
        /// until then, and every accessor passes it to Module without checking it.
        /// </summary>
        public unsafe CFentetroChannel* m_pNativeChannel;

        /// <summary>
        /// Leaves m_pNativeChannel null, so the wrapper cannot be used until that field is
        /// assigned.
        /// </summary>
        public Channel()
            : base()
        {
        }

        /// <summary>
        /// Returns whatever index the native channel reports; nothing on the managed side checks
        /// its range.
        /// </summary>
        public int GetIndex()
        {
            unsafe
            {
                return (Module.FentetroChannelGetIndex(m_pNativeChannel));
            }
        }

        /// <summary>
        /// Writes the index straight through to the native channel with no validation here.
        /// </summary>
        public void SetIndex(int index)
        {
            unsafe
            {
                Module.FentetroChannelSetIndex(m_pNativeChannel, index);
            }
        }

        /// <summary>
        /// Delegates to Dispose(true), which also suppresses finalization for this object.
        /// </summary>
        public virtual void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Only clears the pointer and does not release the native channel, so ownership stays with
        /// whoever created it. A second call just assigns null again and does nothing else.
        /// </summary>
        public void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
        {
            unsafe
            {
                m_pNativeChannel = null;
            }

            // Finalization is suppressed only when disposing is true, which is always the case
            // when the call comes from the parameterless Dispose.
            if (disposing)
                GC.SuppressFinalize(this);
        }

    } // Class Channel

    /// <summary>
    /// Adds nothing to Channel. TCChannel and AIVExChannel derive from it, so a type test for
    /// AIChannel also matches those two.
    /// </summary>
    public class AIChannel : Channel
    {
        public AIChannel()
            : base()
        {
        }
    } // Class AIChannel

    public class AOChannel : Channel
    {
        public AOChannel()
            : base()
        {
        }
    } // Class AOChannel

    public class DIChannel : Channel
    {
        public DIChannel()
            : base()
        {
        }
    } // Class DIChannel

    public class DOChannel : Channel
    {
        public DOChannel()
            : base()
        {
        }
    } // Class DOChannel

    public class CIChannel : Channel
    {
        public CIChannel()
            : base()
        {
        }
    } // Class CIChannel

    public class COChannel : Channel
    {
        public COChannel()
            : base()
        {
        }
    } // Class COChannel

    /// <summary>
    /// Derives from AIChannel, so it passes type tests for both AIChannel and Channel.
    /// </summary>
    public class TCChannel : AIChannel
    {
        public TCChannel()
            : base()
        {
        }
    } // Class TCChannel

    /// <summary>
    /// Derives from AIChannel and so shares its type tests; it adds no members.
    /// </summary>
    public class AIVExChannel : AIChannel
    {
        public AIVExChannel()
            : base()
        {
        }
    } // Class AIVExChannel

    /// <summary>
    /// Uses the plain Channel wrapper, so its index is read and written through the same native
    /// channel accessors as any other channel.
    /// </summary>
    public class SerialPort : Channel
    {
        public SerialPort()
            : base()
        {
        }
    } // Class SerialPort

    /// <summary>
    /// Also a bare Channel subclass; its only behaviour is the inherited index access and Dispose.
    /// </summary>
    public class CANPort : Channel
    {
        public CANPort()
            : base()
        {
        }
    } // Class CANPort

    /// <summary>
    /// Derives from DOChannel, so a type test for DOChannel matches it too.
    /// </summary>
    public class DOProtectedChannel : DOChannel
    {
        public DOProtectedChannel()
            : base()
        {
        }
    } // Class DOProtectedChannel

    /// <summary>
    /// Plain data holder with public fields and no validation. Nothing here ties DataSize to the
    /// length of Data, and Data stays null until assigned.
    /// </summary>
    public class CANFrame
    {
        public uint Id;

        /// <summary>
        /// Kept as a uint rather than a bool, and no range of values is enforced here.
        /// </summary>
        public uint IsRemote;

        public uint DataSize;
        public byte[] Data;

        public CANFrame()
            : base()
        {
        }

    } // Class CANFrame

    /// <summary>
    /// Wraps a native data stream and owns four native scratch buffers, which it allocates on
    /// demand and frees in Dispose. Each transfer method first sizes the matching buffer to
    /// scanSize × numScans samples. A read lets the native call fill the buffer and then copies it
    /// into the managed array. A write copies the managed array in first and then lets the native
    /// call consume it. Buffers persist between calls and are reused while the sample count stays
    /// the same.
    /// </summary>
    public class DataStream : IDisposable
    {
        /// <summary>
        /// Assigned by outside code. Every getter and setter forwards it to Module, and the
        /// transfer methods pass it to the native read and write calls.
        /// </summary>
        public unsafe CFentetroDataStream* m_pNativeDataStream;

        /// <summary>
        /// Byte size of m_pMessageBuffer, compared against the requested size to decide whether the
        /// block must be replaced.
        /// </summary>
        private int m_MessageBufferSize;

        /// <summary>
        /// Number of UInt16 samples (not bytes) that m_pRawBufferUInt16 holds; starts at 0.
        /// </summary>
        private int m_RawBufferSizeUInt16;

        /// <summary>
        /// Number of UInt32 samples held by m_pRawBufferUInt32. The constructor does not set it, so
        /// it starts at 0 as a field default.
        /// </summary>
        private int m_RawBufferSizeUInt32;

        /// <summary>
        /// Number of doubles held by m_pScaledBuffer; the Allocate check compares against this
        /// count.
        /// </summary>
        private int m_ScaledBufferSize;

        /// <summary>
        /// Native block from Module.Alloc. It is replaced whenever the UInt16 sample count changes
        /// and is freed in Dispose.
        /// </summary>
        private unsafe ushort* m_pRawBufferUInt16;

        private unsafe UInt32* m_pRawBufferUInt32;

        /// <summary>
        /// Interleaved scaled samples: all channels of scan 0, then all channels of scan 1, and so
        /// on.
        /// </summary>
        private unsafe double* m_pScaledBuffer;

        private unsafe Byte* m_pMessageBuffer;

        public DataStream()
            : base()
        {
            // With zero sizes and null pointers, the first allocation for a nonzero sample count
            // always allocates, and Dispose skips every buffer that was never allocated.
            unsafe
            {
                m_RawBufferSizeUInt16 = 0;
                m_pRawBufferUInt16 = null;
                m_pRawBufferUInt32 = null;
                m_ScaledBufferSize = 0;
                m_pScaledBuffer = null;
                m_MessageBufferSize = 0;
                m_pMessageBuffer = null;
            }
        }

        /// <summary>
        /// Each getter here queries the native stream on every call; nothing is cached on the
        /// managed side.
        /// </summary>
        public int GetNumberOfScans()
        {
            unsafe
            {
                return (Module.FentetroDataStreamGetNumberOfScans(m_pNativeDataStream));
            }
        }

        public void SetNumberOfScans(int numScans)
        {
            unsafe
            {
                Module.FentetroDataStreamSetNumberOfScans(m_pNativeDataStream, numScans);
            }
        }

        /// <summary>
        /// Drives every buffer size and copy loop below. It is re-read on each transfer, so a scan
        /// size changed through SetScanSize takes effect on the next read or write.
        /// </summary>
        public int GetScanSize()
        {
            unsafe
            {
                return (Module.FentetroDataStreamGetScanSize(m_pNativeDataStream));
            }
        }

        /// <summary>
        /// A new scan size changes scanSize × numScans, so the next Allocate call replaces the
        /// cached buffer. When the product stays the same, for example 4 channels × 6 scans and 6
        /// channels × 4 scans (both 24 samples), the block is kept.
        /// </summary>
        public void SetScanSize(int scanSize)
        {
            unsafe
            {
                Module.FentetroDataStreamSetScanSize(m_pNativeDataStream, scanSize);
            }
        }

        public int GetSampleSize()
        {
            unsafe
            {
                return (Module.FentetroDataStreamGetSampleSize(m_pNativeDataStream));
            }
        }

        /// <summary>
        /// Frame count, regeneration and over/under-run values are plain ints passed to and from
        /// the native stream without interpretation here.
        /// </summary>
        public int GetNumberOfFrames()
        {
            unsafe
            {
                return (Module.FentetroDataStreamGetNumberOfFrames(m_pNativeDataStream));
            }
        }

        public void SetNumberOfFrames(int numFrames)
        {
            unsafe
            {
                Module.FentetroDataStreamSetNumberOfFrames(m_pNativeDataStream, numFrames);
            }
        }

        public int GetRegenerate()
        {
            unsafe
            {
                return (Module.FentetroDataStreamGetRegenerate(m_pNativeDataStream));
            }
        }

        public void SetRegenerate(int regen)
        {
            unsafe
            {
                Module.FentetroDataStreamSetRegenerate(m_pNativeDataStream, regen);
            }
        }

        public int GetOverUnderRun()
        {
            unsafe
            {
                return (Module.FentetroDataStreamGetOverUnderRun(m_pNativeDataStream));
            }
        }

        public void SetOverUnderRun(int overUnderRun)
        {
            unsafe
            {
                Module.FentetroDataStreamSetOverUnderRun(m_pNativeDataStream, overUnderRun);
            }
        }

        public int GetCurrentScan()
        {
            unsafe
            {
                return (Module.FentetroDataStreamGetCurrentScan(m_pNativeDataStream));
            }
        }

        /// <summary>
        /// Each call asks the native stream again, so two calls in a row can return different
        /// counts while data is moving.
        /// </summary>
        public int GetAvailableScans()
        {
            unsafe
            {
                return (Module.FentetroDataStreamGetAvailableScans(m_pNativeDataStream));
            }
        }

        public int GetTotalScans()
        {
            unsafe
            {
                return (Module.FentetroDataStreamGetTotalScans(m_pNativeDataStream));
            }
        }

        /// <summary>
        /// Only a setter exists for the offset; the value is forwarded unchanged.
        /// </summary>
        public void SetOffset(int offset)
        {
            unsafe
            {
                Module.FentetroDataStreamSetOffset(m_pNativeDataStream, offset);
            }
        }

        public int GetRelativeTo()
        {
            unsafe
            {
                return (Module.FentetroDataStreamGetRelativeTo(m_pNativeDataStream));
            }
        }

        public void SetRelativeTo(int relativeTo)
        {
            unsafe
            {
                Module.FentetroDataStreamSetRelativeTo(m_pNativeDataStream, relativeTo);
            }
        }

        /// <summary>
        /// Sizes the scaled buffer for one scan, lets the native read fill it, then copies
        /// GetScanSize() doubles into buffer. buffer must hold at least that many elements,
        /// otherwise Marshal.Copy throws; any extra elements are left untouched.
        /// </summary>
        public void ReadOneScaledScan(double[] buffer)
        {
            unsafe
            {
                AllocateScaledBuffer(1);
                // The native read has to come before the copy, because the copy takes whatever the
                // cached block currently holds.
                Module.FentetroDataStreamReadScaledAnalogDataDouble(m_pNativeDataStream, 1, m_pScaledBuffer, 0);
                Marshal.Copy(new IntPtr(m_pScaledBuffer), buffer, 0, GetScanSize());
            }
        }

        /// <summary>
        /// Reads numScans scans in one native call, then de-interleaves them into buffer[scan,
        /// channel] by walking the native block with byte offsets.
        /// </summary>
        public void ReadMultipleScaledScans(int numScans, double[,] buffer)
        {
            unsafe
            {
                AllocateScaledBuffer(numScans);
                Module.FentetroDataStreamReadScaledAnalogDataDouble(m_pNativeDataStream, numScans, m_pScaledBuffer, 0);
                int scanSize = GetScanSize();
                // Byte stride of one scan. With 3 channels it is 24, so scan 2 starts at byte 48.
                int scanSizeInBytes = scanSize * sizeof(double);
                // Byte offset of channel 0 of the current scan; it grows by scanSizeInBytes after
                // each scan.
                int scanOffset = 0;
                for (int scanIndex = 0; scanIndex < numScans; scanIndex++)
                {
                    int index = scanOffset;
                    for (int channelIndex = 0; channelIndex < scanSize; channelIndex++)
                    {
                        // Reads the double at byte offset index, which moves 8 bytes per channel.
                        // Channel c of scan s sits at byte s * scanSizeInBytes + c * 8. buffer must
                        // be at least [numScans, scanSize], otherwise this store throws
                        // IndexOutOfRangeException.
                        buffer[scanIndex, channelIndex] = *(double*)((byte*)m_pScaledBuffer + index);
                        index = index + sizeof(double);
                    } //for each channel

                    // Moves to the next scan. For 3 channels, scan 2 channel 1 lands at byte 48 +
                    // 8 = 56, the double at index 7, which is the same slot as 2 * 3 + 1 in the
                    // write path.
                    scanOffset = scanSizeInBytes + scanOffset;
                } //for each scan of data
            }
        }

        /// <summary>
        /// Copies GetScanSize() doubles from buffer into the cached block, then writes one scan.
        /// The copy must come first, otherwise the native call would send the block's previous
        /// contents.
        /// </summary>
        public void WriteOneScaledScan(double[] buffer)
        {
            unsafe
            {
                AllocateScaledBuffer(1);
                Marshal.Copy(buffer, 0, new IntPtr(m_pScaledBuffer), GetScanSize());
                Module.FentetroDataStreamWriteScaledAnalogDataDouble(m_pNativeDataStream, 1, m_pScaledBuffer, 0);
            }
        }

        /// <summary>
        /// Interleaves buffer[scan, channel] into the native block by element index, then writes
        /// all numScans scans in one native call. buffer needs at least numScans rows and
        /// GetScanSize() columns; if the array access throws, nothing is written to the native
        /// stream.
        /// </summary>
        public void WriteMultipleScaledScans(int numScans, double[,] buffer)
        {
            unsafe
            {
                AllocateScaledBuffer(numScans);
                int scanSize = GetScanSize();
                for (int scanIndex = 0; scanIndex < numScans; scanIndex++)
                {
                    for (int channelIndex = 0; channelIndex < scanSize; channelIndex++)
                    {
                        // Channel c of scan s goes to sample s * scanSize + c of the native buffer.
                        m_pScaledBuffer[scanIndex * scanSize + channelIndex] = buffer[scanIndex, channelIndex];
                    } //for each channel
                } //for each scan of data

                Module.FentetroDataStreamWriteScaledAnalogDataDouble(m_pNativeDataStream, numScans, m_pScaledBuffer, 0);
            }
        }

        /// <summary>
        /// Same flow as ReadOneScaledScan, but it uses the UInt16 buffer and copies element by
        /// element instead of through Marshal.Copy.
        /// </summary>
        public void ReadOneRawScanUInt16(UInt16[] buffer)
        {
            unsafe
            {
                AllocateRawBufferUInt16(1);
                Module.FentetroDataStreamReadRawDataUInt16(m_pNativeDataStream, 1, m_pRawBufferUInt16, 0);
                // Copies exactly GetScanSize() samples; buffer needs at least that many elements.
                int scanSize = GetScanSize();
                for (int channelIndex = 0; channelIndex < scanSize; channelIndex++)
                {
                    buffer[channelIndex] = m_pRawBufferUInt16[channelIndex];
                }
            }
        }

        /// <summary>
        /// Reads numScans raw UInt16 scans in one native call and splits the interleaved block into
        /// the rows of buffer, which needs at least numScans × GetScanSize() elements.
        /// </summary>
        public void ReadMultipleRawScansUInt16(int numScans, UInt16[,] buffer)
        {
            unsafe
            {
                AllocateRawBufferUInt16(numScans);
                Module.FentetroDataStreamReadRawDataUInt16(m_pNativeDataStream, numScans, m_pRawBufferUInt16, 0);
                int scanSize = GetScanSize();
                for (int scanIndex = 0; scanIndex < numScans; scanIndex++)
                {
                    for (int channelIndex = 0; channelIndex < scanSize; channelIndex++)
                    {
                        // Channel c of scan s sits at sample s * scanSize + c of the native buffer.
                        buffer[scanIndex, channelIndex] = m_pRawBufferUInt16[scanIndex * scanSize + channelIndex];
                    } //for each channel
                } //for each scan of data
            }
        }

        /// <summary>
        /// Fills the cached UInt16 block from buffer before writing one scan. buffer needs at least
        /// GetScanSize() elements, or the copy throws before the native write.
        /// </summary>
        public void WriteOneRawScanUInt16(UInt16[] buffer)
        {
            unsafe
            {
                AllocateRawBufferUInt16(1);
                int scanSize = GetScanSize();
                for (int channelIndex = 0; channelIndex < scanSize; channelIndex++)
                {
                    m_pRawBufferUInt16[channelIndex] = buffer[channelIndex];
                }

                Module.FentetroDataStreamWriteRawDataUInt16(m_pNativeDataStream, 1, m_pRawBufferUInt16, 0);
            }
        }

        /// <summary>
        /// Places buffer[s, c] at sample s * scanSize + c, so with 4 channels row 1 fills samples 4
        /// to 7. It then writes all scans in one native call.
        /// </summary>
        public void WriteMultipleRawScansUInt16(int numScans, UInt16[,] buffer)
        {
            unsafe
            {
                AllocateRawBufferUInt16(numScans);
                int scanSize = GetScanSize();
                for (int scanIndex = 0; scanIndex < numScans; scanIndex++)
                {
                    for (int channelIndex = 0; channelIndex < scanSize; channelIndex++)
                    {
                        m_pRawBufferUInt16[scanIndex * scanSize + channelIndex] = buffer[scanIndex, channelIndex];
                    } //for each channel
                } //for each scan of data

                Module.FentetroDataStreamWriteRawDataUInt16(m_pNativeDataStream, numScans, m_pRawBufferUInt16, 0);
            }
        }

        /// <summary>
        /// Same as ReadOneRawScanUInt16 but uses the separate 32-bit buffer, which is cached and
        /// sized independently of the 16-bit one.
        /// </summary>
        public void ReadOneRawScanUInt32(UInt32[] buffer)
        {
            unsafe
            {
                AllocateRawBufferUInt32(1);
                Module.FentetroDataStreamReadRawDataUInt32(m_pNativeDataStream, 1, m_pRawBufferUInt32, 0);
                // Copies exactly GetScanSize() samples; buffer needs at least that many elements.
                int scanSize = GetScanSize();
                for (int channelIndex = 0; channelIndex < scanSize; channelIndex++)
                {
                    buffer[channelIndex] = m_pRawBufferUInt32[channelIndex];
                }
            }
        }

        /// <summary>
        /// Multi-scan 32-bit read. It uses the same interleaved layout as the 16-bit path, and the
        /// native read runs before the de-interleaving loop.
        /// </summary>
        public void ReadMultipleRawScansUInt32(int numScans, UInt32[,] buffer)
        {
            unsafe
            {
                AllocateRawBufferUInt32(numScans);
                Module.FentetroDataStreamReadRawDataUInt32(m_pNativeDataStream, numScans, m_pRawBufferUInt32, 0);
                int scanSize = GetScanSize();
                for (int scanIndex = 0; scanIndex < numScans; scanIndex++)
                {
                    for (int channelIndex = 0; channelIndex < scanSize; channelIndex++)
                    {
                        // Channel c of scan s sits at sample s * scanSize + c of the native buffer.
                        buffer[scanIndex, channelIndex] = m_pRawBufferUInt32[scanIndex * scanSize + channelIndex];
                    } //for each channel
                } //for each scan of data
            }
        }

        /// <summary>
        /// Fills the 32-bit block from buffer and then writes one scan; the order matters for the
        /// same reason as in the 16-bit write.
        /// </summary>
        public void WriteOneRawScanUInt32(UInt32[] buffer)
        {
            unsafe
            {
                AllocateRawBufferUInt32(1);
                int scanSize = GetScanSize();
                for (int channelIndex = 0; channelIndex < scanSize; channelIndex++)
                {
                    m_pRawBufferUInt32[channelIndex] = buffer[channelIndex];
                }

                Module.FentetroDataStreamWriteRawDataUInt32(m_pNativeDataStream, 1, m_pRawBufferUInt32, 0);
            }
        }

        /// <summary>
        /// Interleaves all rows into the 32-bit block before a single native write of numScans
        /// scans.
        /// </summary>
        public void WriteMultipleRawScansUInt32(int numScans, UInt32[,] buffer)
        {
            unsafe
            {
                AllocateRawBufferUInt32(numScans);
                int scanSize = GetScanSize();
                for (int scanIndex = 0; scanIndex < numScans; scanIndex++)
                {
                    for (int channelIndex = 0; channelIndex < scanSize; channelIndex++)
                    {
                        m_pRawBufferUInt32[scanIndex * scanSize + channelIndex] = buffer[scanIndex, channelIndex];
                    } //for each channel
                } //for each scan of data

                Module.FentetroDataStreamWriteRawDataUInt32(m_pNativeDataStream, numScans, m_pRawBufferUInt32, 0);
            }
        }

        /// <summary>
        /// Delegates to Dispose(true), which frees the scratch buffers and suppresses finalization.
        /// </summary>
        public virtual void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Clears the native stream pointer, then frees each scratch buffer that was allocated and
        /// nulls it, so a second call finds every pointer null and frees nothing again. The native
        /// stream itself is not released here.
        /// </summary>
        public void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
        {
            unsafe
            {
                m_pNativeDataStream = null;

                if (m_pRawBufferUInt16 != null)
                {
                    Module.Free(m_pRawBufferUInt16);
                    m_pRawBufferUInt16 = null;
                }

                if (m_pRawBufferUInt32 != null)
                {
                    Module.Free(m_pRawBufferUInt32);
                    m_pRawBufferUInt32 = null;
                }

                if (m_pScaledBuffer != null)
                {
                    Module.Free(m_pScaledBuffer);
                    m_pScaledBuffer = null;
                }

                if (m_pMessageBuffer != null)
                {
                    Module.Free(m_pMessageBuffer);
                    m_pMessageBuffer = null;
                }
            }

            if (disposing)
                GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Keeps m_pRawBufferUInt16 at exactly scanSize × numScans samples; 8 channels and 100
        /// scans give 800 samples, or 1600 bytes. When the count already matches, the block is
        /// reused without clearing, so it still holds the previous transfer's data until
        /// overwritten.
        /// </summary>
        private unsafe void AllocateRawBufferUInt16(int numScans)
        {
            int scanSize = GetScanSize();

            // A product of 0 matches the initial size of 0, so no block is allocated and the
            // pointer stays null.
            int numSamples = scanSize * numScans;

            // Compares sample counts rather than bytes; the byte size is computed only when
            // allocating.
            if (numSamples != m_RawBufferSizeUInt16)
            {
                if (m_pRawBufferUInt16 != null)
                {
                    // The old block is freed before the new one is requested, so its contents do
                    // not carry over.
                    Module.Free(m_pRawBufferUInt16);
                }

                // Allocate a UInt16 buffer (2 byte elements)
                m_pRawBufferUInt16 = (UInt16*)Module.Alloc((UInt32)(numSamples * sizeof(UInt16)));
                m_RawBufferSizeUInt16 = numSamples;
            }
        }

        /// <summary>
        /// Same policy for the 32-bit buffer: 8 channels × 100 scans gives 800 samples, 3200 bytes.
        /// </summary>
        private unsafe void AllocateRawBufferUInt32(int numScans)
        {
            int scanSize = GetScanSize();

            int numSamples = scanSize * numScans;

            if (numSamples != m_RawBufferSizeUInt32)
            {
                if (m_pRawBufferUInt32 != null)
                {
                    Module.Free(m_pRawBufferUInt32);
                }

                // Allocate a UInt32 buffer (4 byte elements)
                m_pRawBufferUInt32 = (UInt32*)Module.Alloc((UInt32)(numSamples * sizeof(UInt32)));
                m_RawBufferSizeUInt32 = numSamples;
            }
        }

        /// <summary>
        /// Same policy for the scaled buffer: 8 channels × 100 scans gives 800 doubles, 6400 bytes.
        /// Reading 1 scan after a 100-scan read frees and reallocates a smaller block, and
        /// returning to 100 scans reallocates again.
        /// </summary>
        private unsafe void AllocateScaledBuffer(int numScans)
        {
            int scanSize = GetScanSize();

            int numSamples = scanSize * numScans;

            if (numSamples != m_ScaledBufferSize)
            {
                if (m_pScaledBuffer != null)
                {
                    Module.Free(m_pScaledBuffer);
                }

                // Allocate the scaled buffer
                m_pScaledBuffer = (double*)Module.Alloc((UInt32)(numSamples * sizeof(double)));
                m_ScaledBufferSize = numSamples;
            }
        }

        /// <summary>
        /// Keeps m_pMessageBuffer sized in bytes, using the same free-then-allocate replacement as
        /// the sample buffers; Dispose releases it with the others.
        /// </summary>
        private unsafe void AllocateMessageBuffer(int numMessages, int messageSize)
        {
            // The size here is already a byte count, so no element size is applied: 16 messages of
            // 13 bytes give 208 bytes. The block is replaced only when that product changes.
            int bufferSize = numMessages * messageSize;

            if (bufferSize != m_MessageBufferSize)
            {
                if (m_pMessageBuffer != null)
                {
                    Module.Free(m_pMessageBuffer);
                }

                // Allocate the message buffer
                m_pMessageBuffer = (Byte*)Module.Alloc((UInt32)bufferSize);
                m_MessageBufferSize = bufferSize;
            }
        }

    } // Class DataStream

    /// <summary>
    /// Read-only view of a native device's capabilities. Every accessor forwards m_pNativeDevice to
    /// Module and returns the result unchanged, with no caching.
    /// </summary>
    public class Device : IDisposable
    {
        /// <summary>
        /// Assigned by DeviceEnumerator.Current. A Device made with the public constructor keeps
        /// null here until code sets it.
        /// </summary>
        public unsafe CFentetroDevice* m_pNativeDevice;

        public Device()
            : base()
        {
        }

        public int GetIndex()
        {
            unsafe
            {
                return (Module.FentetroDeviceGetIndex(m_pNativeDevice));
            }
        }

        /// <summary>
        /// Differential and single-ended counts come from separate native queries, and this class
        /// does not relate one to the other.
        /// </summary>
        public int GetNumberOfAIDifferentialChannels()
        {
            unsafe
            {
                return (Module.FentetroDeviceGetNumberOfAIDifferentialChannels(m_pNativeDevice));
            }
        }

        public int GetNumberOfAISingleEndedChannels()
        {
            unsafe
            {
                return (Module.FentetroDeviceGetNumberOfAISingleEndedChannels(m_pNativeDevice));
            }
        }

        public int GetNumberOfAOChannels()
        {
            unsafe
            {
                return (Module.FentetroDeviceGetNumberOfAOChannels(m_pNativeDevice));
            }
        }

        public int GetNumberOfDIChannels()
        {
            unsafe
            {
                return (Module.FentetroDeviceGetNumberOfDIChannels(m_pNativeDevice));
            }
        }

        public int GetNumberOfDOChannels()
        {
            unsafe
            {
                return (Module.FentetroDeviceGetNumberOfDOChannels(m_pNativeDevice));
            }
        }

        public int GetNumberOfCIChannels()
        {
            unsafe
            {
                return (Module.FentetroDeviceGetNumberOfCIChannels(m_pNativeDevice));
            }
        }

        public int GetNumberOfCOChannels()
        {
            unsafe
            {
                return (Module.FentetroDeviceGetNumberOfCOChannels(m_pNativeDevice));
            }
        }

        /// <summary>
        /// Maximum rates come back as ints exactly as the native functions return them; no unit
        /// conversion happens here.
        /// </summary>
        public int GetMaxAIRate()
        {
            unsafe
            {
                return (Module.FentetroDeviceGetMaxAIRate(m_pNativeDevice));
            }
        }

        public int GetMaxAORate()
        {
            unsafe
            {
                return (Module.FentetroDeviceGetMaxAORate(m_pNativeDevice));
            }
        }

        public int GetMaxDIRate()
        {
            unsafe
            {
                return (Module.FentetroDeviceGetMaxDIRate(m_pNativeDevice));
            }
        }

        public int GetMaxDORate()
        {
            unsafe
            {
                return (Module.FentetroDeviceGetMaxDORate(m_pNativeDevice));
            }
        }

        public int GetMaxCIRate()
        {
            unsafe
            {
                return (Module.FentetroDeviceGetMaxCIRate(m_pNativeDevice));
            }
        }

        public int GetMaxCORate()
        {
            unsafe
            {
                return (Module.FentetroDeviceGetMaxCORate(m_pNativeDevice));
            }
        }

        /// <summary>
        /// Resolution and the data-size getters below are separate native queries; nothing here
        /// derives one from another.
        /// </summary>
        public int GetAIResolution()
        {
            unsafe
            {
                return (Module.FentetroDeviceGetAIResolution(m_pNativeDevice));
            }
        }

        public int GetAOResolution()
        {
            unsafe
            {
                return (Module.FentetroDeviceGetAOResolution(m_pNativeDevice));
            }
        }

        public int GetDIResolution()
        {
            unsafe
            {
                return (Module.FentetroDeviceGetDIResolution(m_pNativeDevice));
            }
        }

        public int GetDOResolution()
        {
            unsafe
            {
                return (Module.FentetroDeviceGetDOResolution(m_pNativeDevice));
            }
        }

        public int GetCIResolution()
        {
            unsafe
            {
                return (Module.FentetroDeviceGetCIResolution(m_pNativeDevice));
            }
        }

        public int GetCOResolution()
        {
            unsafe
            {
                return (Module.FentetroDeviceGetCOResolution(m_pNativeDevice));
            }
        }

        public int GetAIDataSize()
        {
            unsafe
            {
                return (Module.FentetroDeviceGetAIDataSize(m_pNativeDevice));
            }
        }

        public int GetAODataSize()
        {
            unsafe
            {
                return (Module.FentetroDeviceGetAODataSize(m_pNativeDevice));
            }
        }

        public int GetDIDataSize()
        {
            unsafe
            {
                return (Module.FentetroDeviceGetDIDataSize(m_pNativeDevice));
            }
        }

        public int GetDODataSize()
        {
            unsafe
            {
                return (Module.FentetroDeviceGetDODataSize(m_pNativeDevice));
            }
        }

        public int GetCIDataSize()
        {
            unsafe
            {
                return (Module.FentetroDeviceGetCIDataSize(m_pNativeDevice));
            }
        }

        public int GetCODataSize()
        {
            unsafe
            {
                return (Module.FentetroDeviceGetCODataSize(m_pNativeDevice));
            }
        }

        /// <summary>
        /// The result is marshaled as a one-byte boolean.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsAISimultaneous()
        {
            unsafe
            {
                return (Module.FentetroDeviceIsAISimultaneous(m_pNativeDevice));
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsAOSimultaneous()
        {
            unsafe
            {
                return (Module.FentetroDeviceIsAOSimultaneous(m_pNativeDevice));
            }
        }

        /// <summary>
        /// FIFO sizes are forwarded unchanged from the native device.
        /// </summary>
        public int GetInputFIFOSize()
        {
            unsafe
            {
                return (Module.FentetroDeviceGetInputFIFOSize(m_pNativeDevice));
            }
        }

        public int GetOutputFIFOSize()
        {
            unsafe
            {
                return (Module.FentetroDeviceGetOutputFIFOSize(m_pNativeDevice));
            }
        }

        public virtual void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Only clears the pointer. The native device obtained through the enumerator is not
        /// released here.
        /// </summary>
        public void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
        {
            unsafe
            {
                m_pNativeDevice = null;
            }

            if (disposing)
                GC.SuppressFinalize(this);
        }

    } // Class Device

    public partial class DeviceEnumerator : System.Collections.IEnumerator
    {
        /// <summary>
        /// Obtained once in the constructor from the resource name and used for this enumerator's
        /// whole life; nothing in this class releases it.
        /// </summary>
        private unsafe CFentetroDeviceEnumerator* m_pNativeDeviceEnum;

        /// <summary>
        /// Position read by Current. It is -1 before the first MoveNext, so the first MoveNext
        /// moves it to 0.
        /// </summary>
        private int m_CurrentIndex;

        /// <summary>
        /// Reset runs after the native enumerator is obtained, so every new enumerator starts
        /// before the first device.
        /// </summary>
        public DeviceEnumerator(string resourceName)
            : base()
        {
            unsafe
            {
                m_pNativeDeviceEnum = Module.GetNativeDeviceEnumerator(resourceName);
            }

            Reset();
        }

        /// <summary>
        /// Builds a new Device on every access, so two reads at one position give different
        /// wrappers around the same native pointer and reference comparison between them fails. It
        /// does not check that MoveNext returned true, so a read before the first MoveNext passes
        /// index -1 to the native call.
        /// </summary>
        public virtual object Current
        {
            get
            {
                Device device = new Device();

                unsafe
                {
                    device.m_pNativeDevice = Module.FentetroDeviceEnumeratorGetDevice(m_pNativeDeviceEnum, m_CurrentIndex);
                }

                return (device);
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool MoveNext()
        {
            unsafe
            {
                // Increments before comparing. With 2 devices, successive calls return true at 0,
                // true at 1, then false at 2, and later calls keep growing the index.
                m_CurrentIndex = m_CurrentIndex + 1;
                // The device count is queried on every call rather than once, so the bound follows
                // whatever the native enumerator reports at that moment.
                return (m_CurrentIndex < (Module.FentetroDeviceEnumeratorGetDeviceCount(m_pNativeDeviceEnum)));
            }
        }

        /// <summary>
        /// Rewinds only the index; the same native enumerator is reused rather than requested
        /// again.
        /// </summary>
        public virtual void Reset()
        {
            m_CurrentIndex = -1;
        }

    } // Class DeviceEnumerator

    /// <summary>
    /// Enumerable over the devices of one resource name. Each GetEnumerator call, including each
    /// foreach, builds a new DeviceEnumerator and so asks Module for a new native enumerator.
    /// </summary>
    public class DeviceCollection : System.Collections.IEnumerable
    {
        /// <summary>
        /// Stored unchanged and not validated here; it is first used when an enumerator is created.
        /// </summary>
        private string m_ResourceName;

        public DeviceCollection(string resourceName)
            : base()
        {
            m_ResourceName = resourceName;
        }

        public virtual System.Collections.IEnumerator GetEnumerator()
        {
            return (new DeviceEnumerator(m_ResourceName));
        }

    } // Class DeviceCollection

    /// <summary>
    /// Serialization writes the base exception data and the error code through GetObjectData.
    /// </summary>
    [Serializable]
    public class AlnoVelException : System.Exception
    {
        /// <summary>
        /// Holds default(Error) when the message-only constructor is used, because only the
        /// two-argument and serialization constructors assign it.
        /// </summary>
        private Error m_FentetroError;

        public AlnoVelException(string message)
            : base(message)
        {
        }

        public AlnoVelException(Error error, string Message)
            : base(Message)
        {
            m_FentetroError = error;
        }

        /// <summary>
        /// Restores the error code from serialization data. It must read the same key that
        /// GetObjectData writes, since SerializationInfo.GetValue throws when the key is missing.
        /// </summary>
        protected AlnoVelException(System.Runtime.Serialization.SerializationInfo si, System.Runtime.Serialization.StreamingContext sc)
            : base(si, sc)
        {
            m_FentetroError = (Error)si.GetValue("FentetroErrorCode", typeof(Error));
        }

        /// <summary>
        /// Base data is added first, so the message and other Exception fields are serialized along
        /// with the error code.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo si, System.Runtime.Serialization.StreamingContext sc)
        {
            base.GetObjectData(si, sc);
            // The error is stored under the key "FentetroErrorCode".
            si.AddValue("FentetroErrorCode", m_FentetroError);
        }

        /// <summary>
        /// Read-only; it is set only at construction or deserialization.
        /// </summary>
        public Error Error
        {
            get { return m_FentetroError; }
        }

    } // Class AlnoVelException

    public partial class AnalogRawReader : IDisposable
    {
        /// <summary>
        /// Borrowed stream. The reader never disposes it, and Dispose only drops this reference, so
        /// the caller keeps ownership.
        /// </summary>
        private DataStream m_pDataStream;

        public AnalogRawReader(DataStream pDataStream)
            : base()
        {
            m_pDataStream = pDataStream;
        }

        /// <summary>
        /// Allocates a new array of GetScanSize() elements on each call and fills it through the
        /// stream's cached UInt16 buffer, so the returned array belongs to the caller and is never
        /// reused.
        /// </summary>
        public UInt16[] ReadSingleScanUInt16()
        {
            UInt16[] data = new UInt16[m_pDataStream.GetScanSize()];
            m_pDataStream.ReadOneRawScanUInt16(data);
            return (data);
        }

        /// <summary>
        /// Same as the 16-bit single read but goes through the stream's independent UInt32 buffer.
        /// </summary>
        public UInt32[] ReadSingleScanUInt32()
        {
            UInt32[] data = new UInt32[m_pDataStream.GetScanSize()];
            m_pDataStream.ReadOneRawScanUInt32(data);
            return (data);
        }

        /// <summary>
        /// Returns a new numScans × scanSize array; a scan size of 4 and numScans of 10 give a 10 ×
        /// 4 result, filled row by row.
        /// </summary>
        public UInt16[,] ReadMultipleScansUInt16(int numScans)
        {
            UInt16[,] data = new UInt16[numScans, m_pDataStream.GetScanSize()];
            m_pDataStream.ReadMultipleRawScansUInt16(numScans, data);
            return (data);
        }

        public UInt32[,] ReadMultipleScansUInt32(int numScans)
        {
            UInt32[,] data = new UInt32[numScans, m_pDataStream.GetScanSize()];
            m_pDataStream.ReadMultipleRawScansUInt32(numScans, data);
            return (data);
        }

        private delegate UInt16[] ReadSingleScanDelegateUInt16();

        /// <summary>
        /// Runs ReadSingleScanUInt16 through the delegate's BeginInvoke, so the read happens on
        /// another thread. acb is called when it finishes, and state is exposed as AsyncState on
        /// the returned IAsyncResult.
        /// </summary>
        public IAsyncResult BeginReadSingleScanUInt16(AsyncCallback acb, object state)
        {
            ReadSingleScanDelegateUInt16 del = new ReadSingleScanDelegateUInt16(this.ReadSingleScanUInt16);

            return (del.BeginInvoke(acb, state));
        }

        private delegate UInt32[] ReadSingleScanDelegateUInt32();

        public IAsyncResult BeginReadSingleScanUInt32(AsyncCallback acb, object state)
        {
            ReadSingleScanDelegateUInt32 del = new ReadSingleScanDelegateUInt32(this.ReadSingleScanUInt32);

            return (del.BeginInvoke(acb, state));
        }

        private delegate UInt16[,] ReadMultipleScansDelegateUInt16(int nbScans);

        /// <summary>
        /// Passes numScans through BeginInvoke to ReadMultipleScansUInt16. The asynchronous read
        /// uses the same DataStream scratch buffers as synchronous reads, so overlapping reads on
        /// one stream would share one native block.
        /// </summary>
        public IAsyncResult BeginReadMultipleScansUInt16(int numScans, AsyncCallback acb, object state)
        {
            ReadMultipleScansDelegateUInt16 del = new ReadMultipleScansDelegateUInt16(this.ReadMultipleScansUInt16);

            return (del.BeginInvoke(numScans, acb, state));
        }

        private delegate UInt32[,] ReadMultipleScansDelegateUInt32(int nbScans);

        public IAsyncResult BeginReadMultipleScansUInt32(int numScans, AsyncCallback acb, object state)
        {
            ReadMultipleScansDelegateUInt32 del = new ReadMultipleScansDelegateUInt32(this.ReadMultipleScansUInt32);

            return (del.BeginInvoke(numScans, acb, state));
        }

        public virtual void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Drops the stream reference without touching the stream; any later read through this
        /// reader dereferences null and throws.
        /// </summary>
        public void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
        {
            m_pDataStream = null;

            if (disposing)
                GC.SuppressFinalize(this);
        }

    } // Class AnalogRawReader

    public partial class AnalogScaledReader : IDisposable
    {
        /// <summary>
        /// Borrowed stream, as in AnalogRawReader; the scaled reads go through its cached double
        /// buffer.
        /// </summary>
        private DataStream m_pDataStream;

        public AnalogScaledReader(DataStream pDataStream)
            : base()
        {
            m_pDataStream = pDataStream;
        }

        /// <summary>
        /// Returns a new array of GetScanSize() scaled values, filled by
        /// DataStream.ReadOneScaledScan.
        /// </summary>
        public double[] ReadSingleScan()
        {
            double[] data = new double[m_pDataStream.GetScanSize()];
            m_pDataStream.ReadOneScaledScan(data);
            return (data);
        }

        /// <summary>
        /// Returns a new numScans × scanSize array, filled by the byte-offset de-interleaving in
        /// DataStream.ReadMultipleScaledScans.
        /// </summary>
        public double[,] ReadMultipleScans(int numScans)
        {
            double[,] data = new double[numScans, m_pDataStream.GetScanSize()];
            m_pDataStream.ReadMultipleScaledScans(numScans, data);
            return (data);
        }

        private delegate double[] ReadSingleScanDelegate();

        /// <summary>
        /// Starts ReadSingleScan through BeginInvoke; acb and state are forwarded unchanged.
        /// </summary>
        public IAsyncResult BeginReadSingleScan(AsyncCallback acb, object state)
        {
            ReadSingleScanDelegate del = new ReadSingleScanDelegate(this.ReadSingleScan);

            return (del.BeginInvoke(acb, state));
        }

        private delegate double[,] ReadMultipleScansDelegate(int nbScans);

        /// <summary>
        /// Starts ReadMultipleScans through BeginInvoke, using the same shared stream buffer as a
        /// synchronous call.
        /// </summary>
        public IAsyncResult BeginReadMultipleScans(int numScans, AsyncCallback acb, object state)
        {
            ReadMultipleScansDelegate del = new ReadMultipleScansDelegate(this.ReadMultipleScans);

            return (del.BeginInvoke(numScans, acb, state));
        }

        public virtual void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Clears only the reference; the DataStream and its buffers stay alive under the caller's
        /// ownership.
        /// </summary>
        public void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
        {
            m_pDataStream = null;

            if (disposing)
                GC.SuppressFinalize(this);
        }

    } // Class AnalogScaledReader

    public partial class DigitalReader : IDisposable
    {
        /// <summary>
        /// Uses the same raw UInt16 and UInt32 paths through the DataStream as AnalogRawReader;
        /// only the class differs.
        /// </summary>
        private DataStream m_pDataStream;

        public DigitalReader(DataStream pDataStream)
            : base()
        {
            m_pDataStream = pDataStream;
        }

        /// <summary>
        /// Each call allocates a fresh array sized from the stream's current scan size.
        /// </summary>
        public UInt16[] ReadSingleScanUInt16()
        {
            UInt16[] data = new UInt16[m_pDataStream.GetScanSize()];
            m_pDataStream.ReadOneRawScanUInt16(data);
            return (data);
        }

        public UInt32[] ReadSingleScanUInt32()
        {
            UInt32[] data = new UInt32[m_pDataStream.GetScanSize()];
            m_pDataStream.ReadOneRawScanUInt32(data);
            return (data);
        }

        public UInt16[,] ReadMultipleScansUInt16(int numScans)
        {
            UInt16[,] data = new UInt16[numScans, m_pDataStream.GetScanSize()];
            m_pDataStream.ReadMultipleRawScansUInt16(numScans, data);
            return (data);
        }

        public UInt32[,] ReadMultipleScansUInt32(int numScans)
        {
            UInt32[,] data = new UInt32[numScans, m_pDataStream.GetScanSize()];
            m_pDataStream.ReadMultipleRawScansUInt32(numScans, data);
            return (data);
        }

        private delegate UInt16[] ReadSingleScanDelegateUInt16();

        /// <summary>
        /// Asynchronous variant built on the private delegate; the callback and state are passed
        /// straight to BeginInvoke.
        /// </summary>
        public IAsyncResult BeginReadSingleScanUInt16(AsyncCallback acb, object state)
        {
            ReadSingleScanDelegateUInt16 del = new ReadSingleScanDelegateUInt16(this.ReadSingleScanUInt16);

            return (del.BeginInvoke(acb, state));
        }

        private delegate UInt32[] ReadSingleScanDelegateUInt32();

        public IAsyncResult BeginReadSingleScanUInt32(AsyncCallback acb, object state)
        {
            ReadSingleScanDelegateUInt32 del = new ReadSingleScanDelegateUInt32(this.ReadSingleScanUInt32);

            return (del.BeginInvoke(acb, state));
        }

        private delegate UInt16[,] ReadMultipleScansDelegateUInt16(int nbScans);

        public IAsyncResult BeginReadMultipleScansUInt16(int numScans, AsyncCallback acb, object state)
        {
            ReadMultipleScansDelegateUInt16 del = new ReadMultipleScansDelegateUInt16(this.ReadMultipleScansUInt16);

            return (del.BeginInvoke(numScans, acb, state));
        }

        private delegate UInt32[,] ReadMultipleScansDelegateUInt32(int nbScans);

        public IAsyncResult BeginReadMultipleScansUInt32(int numScans, AsyncCallback acb, object state)
        {
            ReadMultipleScansDelegateUInt32 del = new ReadMultipleScansDelegateUInt32(this.ReadMultipleScansUInt32);

            return (del.BeginInvoke(numScans, acb, state));
        }

        public virtual void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Drops the borrowed stream reference and suppresses finalization when disposing is true.
        /// </summary>
        public void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
        {
            m_pDataStream = null;

            if (disposing)
                GC.SuppressFinalize(this);
        }

    } // Class DigitalReader

    public partial class CounterReader : IDisposable
    {
        /// <summary>
        /// Borrowed stream read through the raw integer paths, exactly as in DigitalReader.
        /// </summary>
        private DataStream m_pDataStream;

        public CounterReader(DataStream pDataStream)
            : base()
        {
            m_pDataStream = pDataStream;
        }

        /// <summary>
        /// Returns a new UInt16 array of GetScanSize() elements on each call.
        /// </summary>
        public UInt16[] ReadSingleScanUInt16()
        {
            UInt16[] data = new UInt16[m_pDataStream.GetScanSize()];
            m_pDataStream.ReadOneRawScanUInt16(data);
            return (data);
        }

        public UInt32[] ReadSingleScanUInt32()
        {
            UInt32[] data = new UInt32[m_pDataStream.GetScanSize()];
            m_pDataStream.ReadOneRawScanUInt32(data);
            return (data);
        }

        public UInt16[,] ReadMultipleScansUInt16(int numScans)
        {
            UInt16[,] data = new UInt16[numScans, m_pDataStream.GetScanSize()];
            m_pDataStream.ReadMultipleRawScansUInt16(numScans, data);
            return (data);
        }

        public UInt32[,] ReadMultipleScansUInt32(int numScans)
        {
            UInt32[,] data = new UInt32[numScans, m_pDataStream.GetScanSize()];
            m_pDataStream.ReadMultipleRawScansUInt32(numScans, data);
            return (data);
        }

        private delegate UInt16[] ReadSingleScanDelegateUInt16();

        /// <summary>
        /// Asynchronous single-scan read via BeginInvoke on a private delegate.
        /// </summary>
        public IAsyncResult BeginReadSingleScanUInt16(AsyncCallback acb, object state)
        {
            ReadSingleScanDelegateUInt16 del = new ReadSingleScanDelegateUInt16(this.ReadSingleScanUInt16);

            return (del.BeginInvoke(acb, state));
        }

        private delegate UInt32[] ReadSingleScanDelegateUInt32();

        public IAsyncResult BeginReadSingleScanUInt32(AsyncCallback acb, object state)
        {
            ReadSingleScanDelegateUInt32 del = new ReadSingleScanDelegateUInt32(this.ReadSingleScanUInt32);

            return (del.BeginInvoke(acb, state));
        }

        private delegate UInt16[,] ReadMultipleScansDelegateUInt16(int nbScans);

        public IAsyncResult BeginReadMultipleScansUInt16(int numScans, AsyncCallback acb, object state)
        {
            ReadMultipleScansDelegateUInt16 del = new ReadMultipleScansDelegateUInt16(this.ReadMultipleScansUInt16);

            return (del.BeginInvoke(numScans, acb, state));
        }

        private delegate UInt32[,] ReadMultipleScansDelegateUInt32(int nbScans);

        public IAsyncResult BeginReadMultipleScansUInt32(int numScans, AsyncCallback acb, object state)
        {
            ReadMultipleScansDelegateUInt32 del = new ReadMultipleScansDelegateUInt32(this.ReadMultipleScansUInt32);

            return (del.BeginInvoke(numScans, acb, state));
        }

        public virtual void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Clears the stream reference only; the stream's buffers are freed only when the
        /// DataStream itself is disposed.
        /// </summary>
        public void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
        {
            m_pDataStream = null;

            if (disposing)
                GC.SuppressFinalize(this);
        }

    } // Class CounterReader

    /// <summary>
    /// Defines no read methods of its own. It stores the stream and a port number and drops the
    /// stream reference on Dispose.
    /// </summary>
    public class SerialReader : IDisposable
    {
        private DataStream m_pDataStream;

        private int m_Port;

        public SerialReader(DataStream pDataStream, int port)
            : base()
        {
            m_pDataStream = pDataStream;
            m_Port = port;
        }

        public virtual void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Dispose here only clears the stream reference; the port number is left as it was.
        /// </summary>
        public void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
        {
            m_pDataStream = null;

            if (disposing)
                GC.SuppressFinalize(this);
        }

    } // Class SerialReader

    /// <summary>
    /// Like SerialReader, it holds a borrowed stream and a port number, with only Dispose as
    /// behaviour.
    /// </summary>
    public class CANReader : IDisposable
    {
        private DataStream m_pDataStream;

        private int m_Port;

        public CANReader(DataStream pDataStream, int port)
            : base()
        {
            m_pDataStream = pDataStream;
            m_Port = port;
        }

        public virtual void Dispose()
        {
            Dispose(true);
        }

        public void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
        {
            m_pDataStream = null;

            if (disposing)
                GC.SuppressFinalize(this);
        }

    } // Class CANReader

    /// <summary>
    /// Wraps a native timing object. Enum accessors cast between the managed enums and int, so each
    /// managed enum's numeric values must match the native numbering.
    /// </summary>
    public class Timing : IDisposable
    {
        /// <summary>
        /// Assigned by outside code; every accessor forwards it to Module unchecked.
        /// </summary>
        public unsafe CFentetroTiming* m_pNativeTiming;

        public Timing()
            : base()
        {
        }

        /// <summary>
        /// The native int is cast to TimingMode without a range check, so an unknown value comes
        /// back as an undefined enum value rather than an error.
        /// </summary>
        public TimingMode GetMode()
        {
            unsafe
            {
                return ((TimingMode)Module.FentetroTimingGetMode(m_pNativeTiming));
            }
        }

        public void SetMode(TimingMode mode)
        {
            unsafe
            {
                Module.FentetroTimingSetMode(m_pNativeTiming, (int)mode);
            }
        }

        /// <summary>
        /// Clock-source getters and setters use the same int cast in both directions.
        /// </summary>
        public TimingClockSource GetConvertClockSource()
        {
            unsafe
            {
                return ((TimingClockSource)Module.FentetroTimingGetConvertClockSource(m_pNativeTiming));
            }
        }

        public void SetConvertClockSource(TimingClockSource source)
        {
            unsafe
            {
                Module.FentetroTimingSetConvertClockSource(m_pNativeTiming, (int)source);
            }
        }

        public TimingClockSource GetScanClockSource()
        {
            unsafe
            {
                return ((TimingClockSource)Module.FentetroTimingGetScanClockSource(m_pNativeTiming));
            }
        }

        public void SetScanClockSource(TimingClockSource source)
        {
            unsafe
            {
                Module.FentetroTimingSetScanClockSource(m_pNativeTiming, (int)source);
            }
        }

        /// <summary>
        /// Clock rates are doubles passed straight through; no limits are checked on the managed
        /// side.
        /// </summary>
        public double GetConvertClockRate()
        {
            unsafe
            {
                return (Module.FentetroTimingGetConvertClockRate(m_pNativeTiming));
            }
        }

        public void SetConvertClockRate(double rate)
        {
            unsafe
            {
                Module.FentetroTimingSetConvertClockRate(m_pNativeTiming, rate);
            }
        }

        public double GetScanClockRate()
        {
            unsafe
            {
                return (Module.FentetroTimingGetScanClockRate(m_pNativeTiming));
            }
        }

        public void SetScanClockRate(double rate)
        {
            unsafe
            {
                Module.FentetroTimingSetScanClockRate(m_pNativeTiming, rate);
            }
        }

        public DigitalEdge GetConvertClockEdge()
        {
            unsafe
            {
                return ((DigitalEdge)Module.FentetroTimingGetConvertClockEdge(m_pNativeTiming));
            }
        }

        public void SetConvertClockEdge(DigitalEdge edge)
        {
            unsafe
            {
                Module.FentetroTimingSetConvertClockEdge(m_pNativeTiming, (int)edge);
            }
        }

        public DigitalEdge GetScanClockEdge()
        {
            unsafe
            {
                return ((DigitalEdge)Module.FentetroTimingGetScanClockEdge(m_pNativeTiming));
            }
        }

        public void SetScanClockEdge(DigitalEdge edge)
        {
            unsafe
            {
                Module.FentetroTimingSetScanClockEdge(m_pNativeTiming, (int)edge);
            }
        }

        public TimingDuration GetDuration()
        {
            unsafe
            {
                return ((TimingDuration)Module.FentetroTimingGetDuration(m_pNativeTiming));
            }
        }

        public void SetDuration(TimingDuration duration)
        {
            unsafe
            {
                Module.FentetroTimingSetDuration(m_pNativeTiming, (int)duration);
            }
        }

        public int GetTimeout()
        {
            unsafe
            {
                return (Module.FentetroTimingGetTimeout(m_pNativeTiming));
            }
        }

        /// <summary>
        /// The timeout is forwarded as a plain int; this class applies no unit or bound.
        /// </summary>
        public void SetTimeout(int timeout)
        {
            unsafe
            {
                Module.FentetroTimingSetTimeout(m_pNativeTiming, timeout);
            }
        }

        /// <summary>
        /// Divisors and dividing counters are forwarded as plain ints and are not related to the
        /// clock rates here.
        /// </summary>
        public int GetScanClockTimebaseDivisor()
        {
            unsafe
            {
                return (Module.FentetroTimingGetScanClockTimebaseDivisor(m_pNativeTiming));
            }
        }

        public void SetScanClockTimebaseDivisor(int divisor)
        {
            unsafe
            {
                Module.FentetroTimingSetScanClockTimebaseDivisor(m_pNativeTiming, divisor);
            }
        }

        public int GetConvertClockTimebaseDivisor()
        {
            unsafe
            {
                return (Module.FentetroTimingGetConvertClockTimebaseDivisor(m_pNativeTiming));
            }
        }

        public void SetConvertClockTimebaseDivisor(int divisor)
        {
            unsafe
            {
                Module.FentetroTimingSetConvertClockTimebaseDivisor(m_pNativeTiming, divisor);
            }
        }

        public int GetScanClockTimebaseDividingCounter()
        {
            unsafe
            {
                return (Module.FentetroTimingGetScanClockTimebaseDividingCounter(m_pNativeTiming));
            }
        }

        public void SetScanClockTimebaseDividingCounter(int counter)
        {
            unsafe
            {
                Module.FentetroTimingSetScanClockTimebaseDividingCounter(m_pNativeTiming, counter);
            }
        }

        public int GetConvertClockTimebaseDividingCounter()
        {
            unsafe
            {
                return (Module.FentetroTimingGetConvertClockTimebaseDividingCounter(m_pNativeTiming));
            }
        }

        public void SetConvertClockTimebaseDividingCounter(int counter)
        {
            unsafe
            {
                Module.FentetroTimingSetConvertClockTimebaseDividingCounter(m_pNativeTiming, counter);
            }
        }

        public virtual void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Clears the pointer only; the native timing object is not released here.
        /// </summary>
        public void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
        {
            unsafe
            {
                m_pNativeTiming = null;
            }

            if (disposing)
                GC.SuppressFinalize(this);
        }

    } // Class Timing

    /// <summary>
    /// Wraps a native trigger and forwards each property through Module, casting the enum-typed
    /// settings to and from int.
    /// </summary>
    public class Trigger : IDisposable
    {
        public unsafe CFentetroTrigger* m_pNativeTrigger;

        public Trigger()
            : base()
        {
        }

        /// <summary>
        /// The returned int is cast to TriggerSource without checking that it names a defined
        /// member.
        /// </summary>
        public TriggerSource GetTriggerSource()
        {
            unsafe
            {
                return ((TriggerSource)Module.FentetroTriggerGetSource(m_pNativeTrigger));
            }
        }

        public void SetTriggerSource(TriggerSource src)
        {
            unsafe
            {
                Module.FentetroTriggerSetSource(m_pNativeTrigger, (int)src);
            }
        }

        public DigitalEdge GetDigitalEdge()
        {
            unsafe
            {
                return ((DigitalEdge)Module.FentetroTriggerGetDigitalEdge(m_pNativeTrigger));
            }
        }

        public void SetDigitalEdge(DigitalEdge edge)
        {
            unsafe
            {
                Module.FentetroTriggerSetDigitalEdge(m_pNativeTrigger, (int)edge);
            }
        }

        public TriggerAction GetAction()
        {
            unsafe
            {
                return ((TriggerAction)Module.FentetroTriggerGetAction(m_pNativeTrigger));
            }
        }

        public void SetAction(TriggerAction action)
        {
            unsafe
            {
                Module.FentetroTriggerSetAction(m_pNativeTrigger, (int)action);
            }
        }

        public TriggerCondition GetCondition()
        {
            unsafe
            {
                return ((TriggerCondition)Module.FentetroTriggerGetCondition(m_pNativeTrigger));
            }
        }

        public void SetCondition(TriggerCondition condition)
        {
            unsafe
            {
                Module.FentetroTriggerSetCondition(m_pNativeTrigger, (int)condition);
            }
        }

        public int GetChannel()
        {
            unsafe
            {
                return (Module.FentetroTriggerGetChannel(m_pNativeTrigger));
            }
        }

        public void SetChannel(int channel)
        {
            unsafe
            {
                Module.FentetroTriggerSetChannel(m_pNativeTrigger, channel);
            }
        }

        /// <summary>
        /// Level and hysteresis are doubles forwarded unchanged; this class checks neither sign nor
        /// range.
        /// </summary>
        public double GetLevel()
        {
            unsafe
            {
                return (Module.FentetroTriggerGetLevel(m_pNativeTrigger));
            }
        }

        public void SetLevel(double level)
        {
            unsafe
            {
                Module.FentetroTriggerSetLevel(m_pNativeTrigger, level);
            }
        }

        public double GetHysteresis()
        {
            unsafe
            {
                return (Module.FentetroTriggerGetHysteresis(m_pNativeTrigger));
            }
        }

        public void SetHysteresis(double hysteresis)
        {
            unsafe
            {
                Module.FentetroTriggerSetHysteresis(m_pNativeTrigger, hysteresis);
            }
        }

        /// <summary>
        /// The pre-trigger scan count is forwarded as a plain int; nothing here compares it with
        /// the stream's scan count.
        /// </summary>
        public int GetNumberOfPreTriggerScans()
        {
            unsafe
            {
                return (Module.FentetroTriggerGetNumberOfPreTriggerScans(m_pNativeTrigger));
            }
        }

        public void SetNumberOfPreTriggerScans(int numPreTriggerScans)
        {
            unsafe
            {
                Module.FentetroTriggerSetNumberOfPreTriggerScans(m_pNativeTrigger, numPreTriggerScans);
            }
        }

        /// <summary>
        /// Forwards to the native fire call; nothing here checks the configured source or action
        /// first.
        /// </summary>
        public void Fire()
        {
            unsafe
            {
                Module.FentetroTriggerFire(m_pNativeTrigger);
            }
        }

        public virtual void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Clears the pointer only; the native trigger is not released here.
        /// </summary>
        public void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
        {
            unsafe
            {
                m_pNativeTrigger = null;
            }

            if (disposing)
                GC.SuppressFinalize(this);
        }

    } // Class Trigger

}
