// Stand-in for the native driver and its hardware: a simulated rack of devices (simu://Dev0 ...)
// whose data streams are wired as on a test bench. What an output session (AO, DO, CO) writes is
// what an input session of the same kind on the same device (AI, DI, CI) reads, in order.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace AlnoVel
{
    internal static unsafe class Module
    {
        private const int RackSize = 3;

        private static readonly CFentetroDevice Spec = new CFentetroDevice
        {
            m_NumberOfAIDifferentialChannels = 8, m_NumberOfAISingleEndedChannels = 16, m_NumberOfAOChannels = 4,
            m_NumberOfDIChannels = 16, m_NumberOfDOChannels = 16, m_NumberOfCIChannels = 4, m_NumberOfCOChannels = 4,
            m_MaxAIRate = 500000, m_MaxAORate = 500000, m_MaxDIRate = 1000000, m_MaxDORate = 1000000,
            m_MaxCIRate = 10000000, m_MaxCORate = 10000000,
            m_AIResolution = 16, m_AOResolution = 16, m_DIResolution = 16, m_DOResolution = 16,
            m_CIResolution = 32, m_COResolution = 32,
            m_AIDataSize = 2, m_AODataSize = 2, m_DIDataSize = 2, m_DODataSize = 2, m_CIDataSize = 4, m_CODataSize = 4,
            m_IsAISimultaneous = false, m_IsAOSimultaneous = true, m_InputFIFOSize = 4096, m_OutputFIFOSize = 4096,
        };

        // simu://Dev<N>[/<Subsystem><first>[:<last>]]
        private static readonly Regex ResourcePattern = new Regex(@"^simu://Dev(\d{1,9})(?:/([A-Za-z]+)(\d{1,9})(?::(\d{1,9}))?)?$");

        private static readonly CFentetroDeviceEnumerator* s_pRack;

        /// <summary>
        /// One wire a device and kind of signal (analog, digital, counter, ...), samples in order.
        /// </summary>
        private class Wire
        {
            public readonly Queue<double> Samples = new Queue<double>();
            public int Written;
            public int Read;
        }

        private static readonly Wire[] s_Wires = new Wire[RackSize * 9];

        static Module()
        {
            s_pRack = (CFentetroDeviceEnumerator*)Alloc((uint)sizeof(CFentetroDeviceEnumerator));
            s_pRack->m_DeviceCount = RackSize;
            s_pRack->m_pDevices = (CFentetroDevice*)Alloc((uint)(RackSize * sizeof(CFentetroDevice)));
            for (int i = 0; i < RackSize; i++)
            {
                s_pRack->m_pDevices[i] = Spec;
                s_pRack->m_pDevices[i].m_Index = i;
            }
            for (int i = 0; i < s_Wires.Length; i++)
                s_Wires[i] = new Wire();
        }

        public static void* @new(uint size) { return Alloc(size); }
        public static void delete(void* p) { Free(p); }
        public static void* Alloc(uint size) { return Marshal.AllocHGlobal((int)size).ToPointer(); }
        public static void Free(void* p) { Marshal.FreeHGlobal(new IntPtr(p)); }

        private static CFentetroDevice* GetRackDevice(int index)
        {
            if (index < 0 || index >= RackSize)
                throw new AlnoVelException(Error.DeviceInvalid, "No device Dev" + index + " in the rack");
            return &s_pRack->m_pDevices[index];
        }

        // Session

        public static CFentetroSession* ConstructNativeSession(CFentetroSession* pThis)
        {
            pThis->m_pObjects = (CFentetroSessionObjects*)Alloc((uint)sizeof(CFentetroSessionObjects));
            *pThis->m_pObjects = default(CFentetroSessionObjects);
            pThis->m_NumberOfChannels = 0;
            return pThis;
        }

        public static void DestructNativeSession(CFentetroSession* pThis)
        {
            Free(pThis->m_pObjects->m_pChannels);
            Free(pThis->m_pObjects);
        }

        /// <summary>
        /// Creates the channels that the resource names for the session type (a SessionType value)
        /// and wires the session's data stream; returns the number of channels.
        /// </summary>
        public static int FentetroSessionCreateChannels(CFentetroSession* pThis, int type, string resource)
        {
            Match match = ResourcePattern.Match(resource ?? "");
            bool hasChannels = match.Groups[2].Success;
            int first = hasChannels ? int.Parse(match.Groups[3].Value) : 0;
            int last = match.Groups[4].Success ? int.Parse(match.Groups[4].Value) : first;
            if (!match.Success || last < first
                || (hasChannels && string.Compare(match.Groups[2].Value, ((SessionType)type).ToString(), true) != 0))
                throw new AlnoVelException(Error.BadResourceString, "Bad resource string: " + resource);

            CFentetroSessionObjects* objects = pThis->m_pObjects;
            CFentetroDevice* device = GetRackDevice(int.Parse(match.Groups[1].Value));
            int count = hasChannels ? last - first + 1 : 0;
            Free(objects->m_pChannels);
            objects->m_pDevice = device;
            objects->m_pChannels = (CFentetroChannel*)Alloc((uint)(count * sizeof(CFentetroChannel)));
            for (int i = 0; i < count; i++)
                objects->m_pChannels[i].m_Index = first + i;
            pThis->m_NumberOfChannels = count;

            objects->m_DataStream.m_ScanSize = count;
            // The device's data sizes stand in SessionType order: AI, AO, DI, DO, CI, CO.
            objects->m_DataStream.m_SampleSize = type < (int)SessionType.Info ? (&device->m_AIDataSize)[type] : 0;
            // An output and the input of its kind (AO and AI, DO and DI, CO and CI) share a wire.
            objects->m_DataStream.m_Wire = device->m_Index * 9 + (type < (int)SessionType.Info ? type & ~1 : type);
            return count;
        }

        public static CFentetroChannel* FentetroSessionGetChannel(CFentetroSession* pThis, int index) { return &pThis->m_pObjects->m_pChannels[index]; }
        public static CFentetroDevice* GetNativeDevice(CFentetroSession* pThis) { return pThis->m_pObjects->m_pDevice; }
        public static CFentetroTiming* GetNativeTiming(CFentetroSession* pThis) { return &pThis->m_pObjects->m_Timing; }
        public static CFentetroDataStream* GetNativeDataStream(CFentetroSession* pThis) { return &pThis->m_pObjects->m_DataStream; }
        public static CFentetroTrigger* GetNativeStartTrigger(CFentetroSession* pThis) { return &pThis->m_pObjects->m_StartTrigger; }
        public static CFentetroTrigger* GetNativeStopTrigger(CFentetroSession* pThis) { return &pThis->m_pObjects->m_StopTrigger; }

        // Device enumerator

        public static CFentetroDeviceEnumerator* GetNativeDeviceEnumerator(string resource)
        {
            if (resource != "simu://")
                throw new AlnoVelException(Error.BadResourceString, "Bad resource string: " + resource);
            return s_pRack;
        }

        public static int FentetroDeviceEnumeratorGetDeviceCount(CFentetroDeviceEnumerator* p) { return p->m_DeviceCount; }
        public static CFentetroDevice* FentetroDeviceEnumeratorGetDevice(CFentetroDeviceEnumerator* p, int index) { return GetRackDevice(index); }

        // Channel

        public static int FentetroChannelGetIndex(CFentetroChannel* p) { return p->m_Index; }
        public static void FentetroChannelSetIndex(CFentetroChannel* p, int index) { p->m_Index = index; }

        // Device

        public static int FentetroDeviceGetIndex(CFentetroDevice* p) { return p->m_Index; }
        public static int FentetroDeviceGetNumberOfAIDifferentialChannels(CFentetroDevice* p) { return p->m_NumberOfAIDifferentialChannels; }
        public static int FentetroDeviceGetNumberOfAISingleEndedChannels(CFentetroDevice* p) { return p->m_NumberOfAISingleEndedChannels; }
        public static int FentetroDeviceGetNumberOfAOChannels(CFentetroDevice* p) { return p->m_NumberOfAOChannels; }
        public static int FentetroDeviceGetNumberOfDIChannels(CFentetroDevice* p) { return p->m_NumberOfDIChannels; }
        public static int FentetroDeviceGetNumberOfDOChannels(CFentetroDevice* p) { return p->m_NumberOfDOChannels; }
        public static int FentetroDeviceGetNumberOfCIChannels(CFentetroDevice* p) { return p->m_NumberOfCIChannels; }
        public static int FentetroDeviceGetNumberOfCOChannels(CFentetroDevice* p) { return p->m_NumberOfCOChannels; }
        public static int FentetroDeviceGetMaxAIRate(CFentetroDevice* p) { return p->m_MaxAIRate; }
        public static int FentetroDeviceGetMaxAORate(CFentetroDevice* p) { return p->m_MaxAORate; }
        public static int FentetroDeviceGetMaxDIRate(CFentetroDevice* p) { return p->m_MaxDIRate; }
        public static int FentetroDeviceGetMaxDORate(CFentetroDevice* p) { return p->m_MaxDORate; }
        public static int FentetroDeviceGetMaxCIRate(CFentetroDevice* p) { return p->m_MaxCIRate; }
        public static int FentetroDeviceGetMaxCORate(CFentetroDevice* p) { return p->m_MaxCORate; }
        public static int FentetroDeviceGetAIResolution(CFentetroDevice* p) { return p->m_AIResolution; }
        public static int FentetroDeviceGetAOResolution(CFentetroDevice* p) { return p->m_AOResolution; }
        public static int FentetroDeviceGetDIResolution(CFentetroDevice* p) { return p->m_DIResolution; }
        public static int FentetroDeviceGetDOResolution(CFentetroDevice* p) { return p->m_DOResolution; }
        public static int FentetroDeviceGetCIResolution(CFentetroDevice* p) { return p->m_CIResolution; }
        public static int FentetroDeviceGetCOResolution(CFentetroDevice* p) { return p->m_COResolution; }
        public static int FentetroDeviceGetAIDataSize(CFentetroDevice* p) { return p->m_AIDataSize; }
        public static int FentetroDeviceGetAODataSize(CFentetroDevice* p) { return p->m_AODataSize; }
        public static int FentetroDeviceGetDIDataSize(CFentetroDevice* p) { return p->m_DIDataSize; }
        public static int FentetroDeviceGetDODataSize(CFentetroDevice* p) { return p->m_DODataSize; }
        public static int FentetroDeviceGetCIDataSize(CFentetroDevice* p) { return p->m_CIDataSize; }
        public static int FentetroDeviceGetCODataSize(CFentetroDevice* p) { return p->m_CODataSize; }
        public static bool FentetroDeviceIsAISimultaneous(CFentetroDevice* p) { return p->m_IsAISimultaneous; }
        public static bool FentetroDeviceIsAOSimultaneous(CFentetroDevice* p) { return p->m_IsAOSimultaneous; }
        public static int FentetroDeviceGetInputFIFOSize(CFentetroDevice* p) { return p->m_InputFIFOSize; }
        public static int FentetroDeviceGetOutputFIFOSize(CFentetroDevice* p) { return p->m_OutputFIFOSize; }

        // Timing

        public static int FentetroTimingGetMode(CFentetroTiming* p) { return p->m_Mode; }
        public static void FentetroTimingSetMode(CFentetroTiming* p, int mode) { p->m_Mode = mode; }
        public static int FentetroTimingGetConvertClockSource(CFentetroTiming* p) { return p->m_ConvertClockSource; }
        public static void FentetroTimingSetConvertClockSource(CFentetroTiming* p, int source) { p->m_ConvertClockSource = source; }
        public static int FentetroTimingGetScanClockSource(CFentetroTiming* p) { return p->m_ScanClockSource; }
        public static void FentetroTimingSetScanClockSource(CFentetroTiming* p, int source) { p->m_ScanClockSource = source; }
        public static double FentetroTimingGetConvertClockRate(CFentetroTiming* p) { return p->m_ConvertClockRate; }
        public static void FentetroTimingSetConvertClockRate(CFentetroTiming* p, double rate) { p->m_ConvertClockRate = rate; }
        public static double FentetroTimingGetScanClockRate(CFentetroTiming* p) { return p->m_ScanClockRate; }
        public static void FentetroTimingSetScanClockRate(CFentetroTiming* p, double rate) { p->m_ScanClockRate = rate; }
        public static int FentetroTimingGetConvertClockEdge(CFentetroTiming* p) { return p->m_ConvertClockEdge; }
        public static void FentetroTimingSetConvertClockEdge(CFentetroTiming* p, int edge) { p->m_ConvertClockEdge = edge; }
        public static int FentetroTimingGetScanClockEdge(CFentetroTiming* p) { return p->m_ScanClockEdge; }
        public static void FentetroTimingSetScanClockEdge(CFentetroTiming* p, int edge) { p->m_ScanClockEdge = edge; }
        public static int FentetroTimingGetDuration(CFentetroTiming* p) { return p->m_Duration; }
        public static void FentetroTimingSetDuration(CFentetroTiming* p, int duration) { p->m_Duration = duration; }
        public static int FentetroTimingGetTimeout(CFentetroTiming* p) { return p->m_Timeout; }
        public static void FentetroTimingSetTimeout(CFentetroTiming* p, int timeout) { p->m_Timeout = timeout; }
        public static int FentetroTimingGetScanClockTimebaseDivisor(CFentetroTiming* p) { return p->m_ScanClockTimebaseDivisor; }
        public static void FentetroTimingSetScanClockTimebaseDivisor(CFentetroTiming* p, int divisor) { p->m_ScanClockTimebaseDivisor = divisor; }
        public static int FentetroTimingGetConvertClockTimebaseDivisor(CFentetroTiming* p) { return p->m_ConvertClockTimebaseDivisor; }
        public static void FentetroTimingSetConvertClockTimebaseDivisor(CFentetroTiming* p, int divisor) { p->m_ConvertClockTimebaseDivisor = divisor; }
        public static int FentetroTimingGetScanClockTimebaseDividingCounter(CFentetroTiming* p) { return p->m_ScanClockTimebaseDividingCounter; }
        public static void FentetroTimingSetScanClockTimebaseDividingCounter(CFentetroTiming* p, int counter) { p->m_ScanClockTimebaseDividingCounter = counter; }
        public static int FentetroTimingGetConvertClockTimebaseDividingCounter(CFentetroTiming* p) { return p->m_ConvertClockTimebaseDividingCounter; }
        public static void FentetroTimingSetConvertClockTimebaseDividingCounter(CFentetroTiming* p, int counter) { p->m_ConvertClockTimebaseDividingCounter = counter; }

        // Trigger

        public static int FentetroTriggerGetSource(CFentetroTrigger* p) { return p->m_Source; }
        public static void FentetroTriggerSetSource(CFentetroTrigger* p, int source) { p->m_Source = source; }
        public static int FentetroTriggerGetDigitalEdge(CFentetroTrigger* p) { return p->m_DigitalEdge; }
        public static void FentetroTriggerSetDigitalEdge(CFentetroTrigger* p, int edge) { p->m_DigitalEdge = edge; }
        public static int FentetroTriggerGetAction(CFentetroTrigger* p) { return p->m_Action; }
        public static void FentetroTriggerSetAction(CFentetroTrigger* p, int action) { p->m_Action = action; }
        public static int FentetroTriggerGetCondition(CFentetroTrigger* p) { return p->m_Condition; }
        public static void FentetroTriggerSetCondition(CFentetroTrigger* p, int condition) { p->m_Condition = condition; }
        public static int FentetroTriggerGetChannel(CFentetroTrigger* p) { return p->m_Channel; }
        public static void FentetroTriggerSetChannel(CFentetroTrigger* p, int channel) { p->m_Channel = channel; }
        public static double FentetroTriggerGetLevel(CFentetroTrigger* p) { return p->m_Level; }
        public static void FentetroTriggerSetLevel(CFentetroTrigger* p, double level) { p->m_Level = level; }
        public static double FentetroTriggerGetHysteresis(CFentetroTrigger* p) { return p->m_Hysteresis; }
        public static void FentetroTriggerSetHysteresis(CFentetroTrigger* p, double hysteresis) { p->m_Hysteresis = hysteresis; }
        public static int FentetroTriggerGetNumberOfPreTriggerScans(CFentetroTrigger* p) { return p->m_NumberOfPreTriggerScans; }
        public static void FentetroTriggerSetNumberOfPreTriggerScans(CFentetroTrigger* p, int numScans) { p->m_NumberOfPreTriggerScans = numScans; }
        public static void FentetroTriggerFire(CFentetroTrigger* p) { p->m_NumberOfFires++; }

        // Data stream

        public static int FentetroDataStreamGetNumberOfScans(CFentetroDataStream* p) { return p->m_NumberOfScans; }
        public static void FentetroDataStreamSetNumberOfScans(CFentetroDataStream* p, int numScans) { p->m_NumberOfScans = numScans; }
        public static int FentetroDataStreamGetScanSize(CFentetroDataStream* p) { return p->m_ScanSize; }
        public static void FentetroDataStreamSetScanSize(CFentetroDataStream* p, int scanSize) { p->m_ScanSize = scanSize; }
        public static int FentetroDataStreamGetSampleSize(CFentetroDataStream* p) { return p->m_SampleSize; }
        public static int FentetroDataStreamGetNumberOfFrames(CFentetroDataStream* p) { return p->m_NumberOfFrames; }
        public static void FentetroDataStreamSetNumberOfFrames(CFentetroDataStream* p, int numFrames) { p->m_NumberOfFrames = numFrames; }
        public static int FentetroDataStreamGetRegenerate(CFentetroDataStream* p) { return p->m_Regenerate; }
        public static void FentetroDataStreamSetRegenerate(CFentetroDataStream* p, int regen) { p->m_Regenerate = regen; }
        public static int FentetroDataStreamGetOverUnderRun(CFentetroDataStream* p) { return p->m_OverUnderRun; }
        public static void FentetroDataStreamSetOverUnderRun(CFentetroDataStream* p, int overUnderRun) { p->m_OverUnderRun = overUnderRun; }
        public static void FentetroDataStreamSetOffset(CFentetroDataStream* p, int offset) { p->m_Offset = offset; }
        public static int FentetroDataStreamGetRelativeTo(CFentetroDataStream* p) { return p->m_RelativeTo; }
        public static void FentetroDataStreamSetRelativeTo(CFentetroDataStream* p, int relativeTo) { p->m_RelativeTo = relativeTo; }

        /// <summary>
        /// Status in scans of this stream's size: total scans put on the wire, the scan the reading
        /// side has reached, and the scans waiting between the two.
        /// </summary>
        public static int FentetroDataStreamGetTotalScans(CFentetroDataStream* p) { return Scans(p, s_Wires[p->m_Wire].Written); }
        public static int FentetroDataStreamGetCurrentScan(CFentetroDataStream* p) { return Scans(p, s_Wires[p->m_Wire].Read); }
        public static int FentetroDataStreamGetAvailableScans(CFentetroDataStream* p) { return Scans(p, s_Wires[p->m_Wire].Samples.Count); }

        private static int Scans(CFentetroDataStream* p, int samples)
        {
            return p->m_ScanSize == 0 ? 0 : samples / p->m_ScanSize;
        }

        public static void FentetroDataStreamReadScaledAnalogDataDouble(CFentetroDataStream* p, int numScans, void* buffer, int flags) { Transfer(p, numScans, buffer, sizeof(double), false); }
        public static void FentetroDataStreamWriteScaledAnalogDataDouble(CFentetroDataStream* p, int numScans, void* buffer, int flags) { Transfer(p, numScans, buffer, sizeof(double), true); }
        public static void FentetroDataStreamReadRawDataUInt16(CFentetroDataStream* p, int numScans, void* buffer, int flags) { Transfer(p, numScans, buffer, sizeof(ushort), false); }
        public static void FentetroDataStreamWriteRawDataUInt16(CFentetroDataStream* p, int numScans, void* buffer, int flags) { Transfer(p, numScans, buffer, sizeof(ushort), true); }
        public static void FentetroDataStreamReadRawDataUInt32(CFentetroDataStream* p, int numScans, void* buffer, int flags) { Transfer(p, numScans, buffer, sizeof(uint), false); }
        public static void FentetroDataStreamWriteRawDataUInt32(CFentetroDataStream* p, int numScans, void* buffer, int flags) { Transfer(p, numScans, buffer, sizeof(uint), true); }

        /// <summary>
        /// Moves numScans scans between the buffer (samples of elementSize bytes: ushort, uint or
        /// double) and the stream's wire. Scaled and raw samples travel the same wire.
        /// </summary>
        private static void Transfer(CFentetroDataStream* p, int numScans, void* buffer, int elementSize, bool write)
        {
            Wire wire = s_Wires[p->m_Wire];
            int numSamples = numScans * p->m_ScanSize;
            lock (wire)
            {
                if (!write && wire.Samples.Count < numSamples)
                    throw new AlnoVelException(Error.Timeout, "Timeout: " + numScans + " scans asked, " + Scans(p, wire.Samples.Count) + " waiting");
                for (int i = 0; i < numSamples; i++)
                {
                    if (write)
                        wire.Samples.Enqueue(elementSize == sizeof(ushort) ? ((ushort*)buffer)[i] : elementSize == sizeof(uint) ? ((uint*)buffer)[i] : ((double*)buffer)[i]);
                    else if (elementSize == sizeof(ushort))
                        ((ushort*)buffer)[i] = (ushort)wire.Samples.Dequeue();
                    else if (elementSize == sizeof(uint))
                        ((uint*)buffer)[i] = (uint)wire.Samples.Dequeue();
                    else
                        ((double*)buffer)[i] = wire.Samples.Dequeue();
                }
                if (write)
                    wire.Written += numSamples;
                else
                    wire.Read += numSamples;
            }
        }
    }
}
