// Stand-in for the native driver and its hardware: the plain unmanaged structs that the driver's
// objects are. They live on the native heap (see Module), so the wrappers' pointers stay valid.

namespace AlnoVel
{
    /// <summary>
    /// Session allocates it with Module.@new and constructs it in place.
    /// </summary>
    public unsafe struct CFentetroSession
    {
        public CFentetroSessionObjects* m_pObjects;
        public int m_NumberOfChannels;
    }

    public unsafe struct CFentetroSessionObjects
    {
        public CFentetroDevice* m_pDevice;
        public CFentetroChannel* m_pChannels;
        public CFentetroTiming m_Timing;
        public CFentetroDataStream m_DataStream;
        public CFentetroTrigger m_StartTrigger;
        public CFentetroTrigger m_StopTrigger;
    }

    public struct CFentetroChannel
    {
        public int m_Index;
    }

    public struct CFentetroDevice
    {
        public int m_Index;
        public int m_NumberOfAIDifferentialChannels;
        public int m_NumberOfAISingleEndedChannels;
        public int m_NumberOfAOChannels;
        public int m_NumberOfDIChannels;
        public int m_NumberOfDOChannels;
        public int m_NumberOfCIChannels;
        public int m_NumberOfCOChannels;
        public int m_MaxAIRate;
        public int m_MaxAORate;
        public int m_MaxDIRate;
        public int m_MaxDORate;
        public int m_MaxCIRate;
        public int m_MaxCORate;
        public int m_AIResolution;
        public int m_AOResolution;
        public int m_DIResolution;
        public int m_DOResolution;
        public int m_CIResolution;
        public int m_COResolution;
        public int m_AIDataSize;
        public int m_AODataSize;
        public int m_DIDataSize;
        public int m_DODataSize;
        public int m_CIDataSize;
        public int m_CODataSize;
        public bool m_IsAISimultaneous;
        public bool m_IsAOSimultaneous;
        public int m_InputFIFOSize;
        public int m_OutputFIFOSize;
    }

    public unsafe struct CFentetroDeviceEnumerator
    {
        public int m_DeviceCount;
        public CFentetroDevice* m_pDevices;
    }

    public struct CFentetroTiming
    {
        public int m_Mode;
        public int m_ConvertClockSource;
        public int m_ScanClockSource;
        public double m_ConvertClockRate;
        public double m_ScanClockRate;
        public int m_ConvertClockEdge;
        public int m_ScanClockEdge;
        public int m_Duration;
        public int m_Timeout;
        public int m_ScanClockTimebaseDivisor;
        public int m_ConvertClockTimebaseDivisor;
        public int m_ScanClockTimebaseDividingCounter;
        public int m_ConvertClockTimebaseDividingCounter;
    }

    public struct CFentetroTrigger
    {
        public int m_Source;
        public int m_DigitalEdge;
        public int m_Action;
        public int m_Condition;
        public int m_Channel;
        public double m_Level;
        public double m_Hysteresis;
        public int m_NumberOfPreTriggerScans;
        public int m_NumberOfFires;
    }

    /// <summary>
    /// m_Wire names the simulated wire that the stream reads from or writes to (see Module).
    /// </summary>
    public struct CFentetroDataStream
    {
        public int m_NumberOfScans;
        public int m_ScanSize;
        public int m_SampleSize;
        public int m_NumberOfFrames;
        public int m_Regenerate;
        public int m_OverUnderRun;
        public int m_Offset;
        public int m_RelativeTo;
        public int m_Wire;
    }
}
