/*
 * Wraps a native acquisition session in managed objects. The Session constructor allocates and
 * constructs the native session, and CreateChannels asks it for channels and wraps each one.
 * CreateSubObjects then wraps the device, timing, data stream and the start and stop triggers
 * taken from that same native session, and Dispose tears these down in the reverse order. The
 * writer classes keep a DataStream handed to them by the caller and forward each write to it;
 * their Begin methods run the same write asynchronously through delegate BeginInvoke. The enums
 * name plain integer codes, and SessionType is cast to int when it is passed to the native
 * channel-creation call.
 */
namespace AlnoVel {
public partial class Session : System.IDisposable {
/// <summary>
/// Channel wrappers in the order CreateChannels added them. On a fresh session, entry i wraps the
/// native channel fetched with index i. Only CreateChannels fills the list, and Dispose empties it.
/// </summary>
private System.Collections.ArrayList m_ChannelList;
/// <summary>
/// This field and the four below stay null until CreateSubObjects runs, and DeleteSubObjects sets
/// them back to null.
/// </summary>
private AlnoVel.Timing m_pTiming;
private AlnoVel.Trigger m_pStartTrigger;
private AlnoVel.Trigger m_pStopTrigger;
private AlnoVel.DataStream m_pDataStream;
private AlnoVel.Device m_pDevice;
/// <summary>
/// The native session this object owns. It is null if allocation returned null or after Dispose has
/// run.
/// </summary>
private unsafe AlnoVel.CFentetroSession* m_pNativeSession;
public unsafe Session() {
// Memory is allocated first and constructed in a separate step, so that if construction throws,
// the finally block can hand the raw memory back.
AlnoVel.CFentetroSession* nativeMemory = (AlnoVel.CFentetroSession*)Module.@new((uint)sizeof(AlnoVel.CFentetroSession));
// The flag stays false only if ConstructNativeSession throws. In that case the memory is deleted
// and the exception propagates. On success, the pointer is kept in m_pNativeSession.
bool constructed = false;
AlnoVel.CFentetroSession* nativeSession;
try {
// A null allocation skips construction and leaves the session pointer null. The null pointer is
// then passed as is to later native calls.
if (nativeMemory != null) {
nativeSession = Module.ConstructNativeSession(nativeMemory);
} else {
nativeSession = null;
}
constructed = true;
} finally {
if (!constructed) {
Module.delete(nativeMemory);
}
}
this.m_pNativeSession = nativeSession;
this.m_ChannelList = new System.Collections.ArrayList();
// The sub-objects are built by CreateChannels, not by the constructor, so every getter below
// returns null until CreateChannels has run.
this.m_pTiming = null;
this.m_pStartTrigger = null;
this.m_pStopTrigger = null;
this.m_pDataStream = null;
this.m_pDevice = null;
}
public AlnoVel.Device GetDevice() {
return this.m_pDevice;
}
public AlnoVel.Timing GetTiming() {
return this.m_pTiming;
}
public AlnoVel.DataStream GetDataStream() {
return this.m_pDataStream;
}
public AlnoVel.Trigger GetStartTrigger() {
return this.m_pStartTrigger;
}
public AlnoVel.Trigger GetStopTrigger() {
return this.m_pStopTrigger;
}
/// <summary>
/// Returns 0 before CreateChannels and again after Dispose, because Dispose clears the list.
/// </summary>
public int GetNumberOfChannels() {
return this.m_ChannelList.Count;
}
/// <summary>
/// The index must be from 0 to GetNumberOfChannels() - 1, or the ArrayList indexer throws
/// ArgumentOutOfRangeException. For example, with 4 channels the valid indexes are 0 to 3.
/// </summary>
public AlnoVel.Channel GetChannel(int index) {
return this.m_ChannelList[index] as AlnoVel.Channel;
}
public virtual void Dispose() {
this.Dispose(true);
}
/// <summary>
/// Teardown goes sub-objects first, then channels, then the native session, so that every wrapper
/// built from pointers the session handed out is disposed before the session itself is destructed.
/// A second call finds null fields, an empty list and a null pointer, so it does nothing more. The
/// disposing flag only decides whether finalization is suppressed.
/// </summary>
public unsafe void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
this.DeleteSubObjects();
foreach (AlnoVel.Channel channel in this.m_ChannelList) {
channel.Dispose();
}
// Clearing the list keeps a repeat Dispose from disposing the same channels twice, and it makes
// GetNumberOfChannels report 0.
this.m_ChannelList.Clear();
// The native session was constructed in memory from Module.@new, so it is destroyed and that
// memory handed back with Module.delete.
if (this.m_pNativeSession != null) {
Module.DestructNativeSession(this.m_pNativeSession);
Module.delete(this.m_pNativeSession);
// Setting the pointer to null lets a later Dispose skip the native destruct and delete calls.
this.m_pNativeSession = null;
}
if (disposing) {
// Finalization is only suppressed when Dispose is called with disposing set to true, as the public
// Dispose() does.
System.GC.SuppressFinalize(this);
}
}
/// <summary>
/// Has the native session create the channels that the resource names for the type, wraps each in
/// the Channel class of that type in order, then builds the sub-objects.
/// </summary>
public unsafe void CreateChannels(AlnoVel.SessionType type, string resource) {
// The native call returns how many channels it created. Each one is then fetched by index from 0
// to numChannels - 1. A count of zero or less adds no channels, but the sub-objects are still
// built afterwards.
int numChannels = Module.FentetroSessionCreateChannels(this.m_pNativeSession, (int)type, resource);
for (int i = 0; i < numChannels; i++) {
AlnoVel.Channel channel;
// The session type picks the wrapper subclass. For example, SessionType.Serial (7) gives a
// SerialPort and SessionType.CAN (8) gives a CANPort. Info (6), or any value without a case, falls
// back to the base Channel.
switch (type) {
case AlnoVel.SessionType.AI:
channel = new AlnoVel.AIChannel();
break;
case AlnoVel.SessionType.AO:
channel = new AlnoVel.AOChannel();
break;
case AlnoVel.SessionType.DI:
channel = new AlnoVel.DIChannel();
break;
case AlnoVel.SessionType.DO:
channel = new AlnoVel.DOChannel();
break;
case AlnoVel.SessionType.CI:
channel = new AlnoVel.CIChannel();
break;
case AlnoVel.SessionType.CO:
channel = new AlnoVel.COChannel();
break;
case AlnoVel.SessionType.Serial:
channel = new AlnoVel.SerialPort();
break;
case AlnoVel.SessionType.CAN:
channel = new AlnoVel.CANPort();
break;
default:
channel = new AlnoVel.Channel();
break;
}
// The native pointer is set straight on the new wrapper, so the wrapper refers to the channel at
// the same index the native session uses.
channel.m_pNativeChannel = Module.FentetroSessionGetChannel(this.m_pNativeSession, i);
// The list is appended to, not reset. A second CreateChannels call therefore adds its channels
// after the existing ones, and their list positions no longer match the native indexes they were
// fetched with.
this.m_ChannelList.Add(channel);
}
// The sub-objects are built after the channels, once the native session has been configured by the
// channel-creation call.
this.CreateSubObjects();
}
/// <summary>
/// Each wrapper is created only while its field is null. A repeat CreateChannels call therefore
/// keeps the existing Device, Timing, DataStream and Trigger objects instead of replacing them.
/// </summary>
private unsafe void CreateSubObjects() {
if (this.m_pDevice == null) {
this.m_pDevice = new AlnoVel.Device();
this.m_pDevice.m_pNativeDevice = Module.GetNativeDevice(this.m_pNativeSession);
}
if (this.m_pTiming == null) {
this.m_pTiming = new AlnoVel.Timing();
this.m_pTiming.m_pNativeTiming = Module.GetNativeTiming(this.m_pNativeSession);
}
if (this.m_pDataStream == null) {
this.m_pDataStream = new AlnoVel.DataStream();
this.m_pDataStream.m_pNativeDataStream = Module.GetNativeDataStream(this.m_pNativeSession);
}
if (this.m_pStartTrigger == null) {
this.m_pStartTrigger = new AlnoVel.Trigger();
// The start and stop triggers are both Trigger wrappers. They differ only in which native accessor
// supplies their pointer.
this.m_pStartTrigger.m_pNativeTrigger = Module.GetNativeStartTrigger(this.m_pNativeSession);
}
if (this.m_pStopTrigger == null) {
this.m_pStopTrigger = new AlnoVel.Trigger();
this.m_pStopTrigger.m_pNativeTrigger = Module.GetNativeStopTrigger(this.m_pNativeSession);
}
}
/// <summary>
/// Disposes each wrapper that exists and sets its field to null. A later CreateSubObjects call then
/// builds fresh wrappers instead of reusing disposed ones.
/// </summary>
private void DeleteSubObjects() {
if (this.m_pDevice != null) {
this.m_pDevice.Dispose();
this.m_pDevice = null;
}
if (this.m_pTiming != null) {
this.m_pTiming.Dispose();
this.m_pTiming = null;
}
if (this.m_pDataStream != null) {
this.m_pDataStream.Dispose();
this.m_pDataStream = null;
}
if (this.m_pStartTrigger != null) {
this.m_pStartTrigger.Dispose();
this.m_pStartTrigger = null;
}
if (this.m_pStopTrigger != null) {
this.m_pStopTrigger.Dispose();
this.m_pStopTrigger = null;
}
}
}
public partial class AnalogRawWriter : System.IDisposable {
/// <summary>
/// The stream comes from the caller and is not owned here. Dispose only drops the reference and
/// never disposes the stream, so the stream's lifetime stays with whoever created it, such as the
/// Session.
/// </summary>
private AlnoVel.DataStream m_pDataStream;
public AnalogRawWriter(AlnoVel.DataStream pDataStream) {
this.m_pDataStream = pDataStream;
}
/// <summary>
/// Forwards the array unchanged to the raw UInt16 single-scan write. DigitalWriter and
/// CounterWriter use the same stream path.
/// </summary>
public void WriteSingleScanUInt16(System.UInt16[] data) {
this.m_pDataStream.WriteOneRawScanUInt16(data);
}
public void WriteSingleScanUInt32(System.UInt32[] data) {
this.m_pDataStream.WriteOneRawScanUInt32(data);
}
/// <summary>
/// numScans and the two-dimensional array are passed through together. Any check that they agree is
/// left to the DataStream.
/// </summary>
public void WriteMultipleScansUInt16(int numScans, System.UInt16[,] data) {
this.m_pDataStream.WriteMultipleRawScansUInt16(numScans, data);
}
public void WriteMultipleScansUInt32(int numScans, System.UInt32[,] data) {
this.m_pDataStream.WriteMultipleRawScansUInt32(numScans, data);
}
/// <summary>
/// These private delegate types match the write signatures exactly, so that BeginInvoke can run
/// those writes asynchronously.
/// </summary>
private delegate void WriteMultipleScansDelegateUInt16(int numScans, System.UInt16[,] data);
private delegate void WriteMultipleScansDelegateUInt32(int numScans, System.UInt32[,] data);
private delegate void WriteSingleScanDelegateUInt16(System.UInt16[] data);
private delegate void WriteSingleScanDelegateUInt32(System.UInt32[] data);
/// <summary>
/// BeginInvoke queues WriteSingleScanUInt16 on a thread-pool thread and returns straight away. When
/// the write finishes, acb is called with an IAsyncResult that carries state. The same array object
/// is passed on, so changing it before completion changes what gets written.
/// </summary>
public System.IAsyncResult BeginWriteSingleScanUInt16(System.AsyncCallback acb, object state, System.UInt16[] data) {
AlnoVel.AnalogRawWriter.WriteSingleScanDelegateUInt16 writeDelegate = new AlnoVel.AnalogRawWriter.WriteSingleScanDelegateUInt16(this.WriteSingleScanUInt16);
return writeDelegate.BeginInvoke(data, acb, state);
}
public System.IAsyncResult BeginWriteSingleScanUInt32(System.AsyncCallback acb, object state, System.UInt32[] data) {
AlnoVel.AnalogRawWriter.WriteSingleScanDelegateUInt32 writeDelegate = new AlnoVel.AnalogRawWriter.WriteSingleScanDelegateUInt32(this.WriteSingleScanUInt32);
return writeDelegate.BeginInvoke(data, acb, state);
}
/// <summary>
/// Works the same way as the single-scan version, with numScans passed as the first delegate
/// argument ahead of the callback and state.
/// </summary>
public System.IAsyncResult BeginWriteMultipleScansUInt16(System.AsyncCallback acb, object state, int numScans, System.UInt16[,] data) {
AlnoVel.AnalogRawWriter.WriteMultipleScansDelegateUInt16 writeDelegate = new AlnoVel.AnalogRawWriter.WriteMultipleScansDelegateUInt16(this.WriteMultipleScansUInt16);
return writeDelegate.BeginInvoke(numScans, data, acb, state);
}
public System.IAsyncResult BeginWriteMultipleScansUInt32(System.AsyncCallback acb, object state, int numScans, System.UInt32[,] data) {
AlnoVel.AnalogRawWriter.WriteMultipleScansDelegateUInt32 writeDelegate = new AlnoVel.AnalogRawWriter.WriteMultipleScansDelegateUInt32(this.WriteMultipleScansUInt32);
return writeDelegate.BeginInvoke(numScans, data, acb, state);
}
public virtual void Dispose() {
this.Dispose(true);
}
/// <summary>
/// Only drops the stream reference. Every write method then needs a stream again, so calls after
/// Dispose reach a null field.
/// </summary>
public void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
this.m_pDataStream = null;
if (disposing) {
System.GC.SuppressFinalize(this);
}
}
}
public partial class AnalogScaledWriter : System.IDisposable {
/// <summary>
/// Same ownership as in AnalogRawWriter: the stream is borrowed from the caller and only released
/// by Dispose.
/// </summary>
private AlnoVel.DataStream m_pDataStream;
public AnalogScaledWriter(AlnoVel.DataStream pDataStream) {
this.m_pDataStream = pDataStream;
}
/// <summary>
/// Sends doubles to the scaled write, not the raw one. Any conversion to device units is left to
/// the DataStream.
/// </summary>
public void WriteSingleScan(double[] data) {
this.m_pDataStream.WriteOneScaledScan(data);
}
public void WriteMultipleScans(int numScans, double[,] data) {
this.m_pDataStream.WriteMultipleScaledScans(numScans, data);
}
private delegate void WriteMultipleScansDelegate(int numScans, double[,] data);
private delegate void WriteSingleScanDelegate(double[] data);
/// <summary>
/// Runs WriteSingleScan on a thread-pool thread through BeginInvoke. acb receives an IAsyncResult
/// carrying state, and the data array is shared, not copied.
/// </summary>
public System.IAsyncResult BeginWriteSingleScan(System.AsyncCallback acb, object state, double[] data) {
AlnoVel.AnalogScaledWriter.WriteSingleScanDelegate writeDelegate = new AlnoVel.AnalogScaledWriter.WriteSingleScanDelegate(this.WriteSingleScan);
return writeDelegate.BeginInvoke(data, acb, state);
}
public System.IAsyncResult BeginWriteMultipleScans(System.AsyncCallback acb, object state, int numScans, double[,] data) {
AlnoVel.AnalogScaledWriter.WriteMultipleScansDelegate writeDelegate = new AlnoVel.AnalogScaledWriter.WriteMultipleScansDelegate(this.WriteMultipleScans);
return writeDelegate.BeginInvoke(numScans, data, acb, state);
}
public virtual void Dispose() {
this.Dispose(true);
}
public void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
this.m_pDataStream = null;
if (disposing) {
System.GC.SuppressFinalize(this);
}
}
}
public partial class DigitalWriter : System.IDisposable {
/// <summary>
/// Borrowed stream. The write methods below forward to the same raw UInt16 and UInt32 scan methods
/// that AnalogRawWriter calls.
/// </summary>
private AlnoVel.DataStream m_pDataStream;
public DigitalWriter(AlnoVel.DataStream pDataStream) {
this.m_pDataStream = pDataStream;
}
public void WriteSingleScanUInt16(System.UInt16[] data) {
this.m_pDataStream.WriteOneRawScanUInt16(data);
}
public void WriteSingleScanUInt32(System.UInt32[] data) {
this.m_pDataStream.WriteOneRawScanUInt32(data);
}
public void WriteMultipleScansUInt16(int numScans, System.UInt16[,] data) {
this.m_pDataStream.WriteMultipleRawScansUInt16(numScans, data);
}
public void WriteMultipleScansUInt32(int numScans, System.UInt32[,] data) {
this.m_pDataStream.WriteMultipleRawScansUInt32(numScans, data);
}
private delegate void WriteMultipleScansDelegateUInt16(int numScans, System.UInt16[,] data);
private delegate void WriteMultipleScansDelegateUInt32(int numScans, System.UInt32[,] data);
private delegate void WriteSingleScanDelegateUInt16(System.UInt16[] data);
private delegate void WriteSingleScanDelegateUInt32(System.UInt32[] data);
/// <summary>
/// Same asynchronous pattern as AnalogRawWriter: BeginInvoke on a private delegate bound to the
/// matching synchronous write.
/// </summary>
public System.IAsyncResult BeginWriteSingleScanUInt16(System.AsyncCallback acb, object state, System.UInt16[] data) {
AlnoVel.DigitalWriter.WriteSingleScanDelegateUInt16 writeDelegate = new AlnoVel.DigitalWriter.WriteSingleScanDelegateUInt16(this.WriteSingleScanUInt16);
return writeDelegate.BeginInvoke(data, acb, state);
}
public System.IAsyncResult BeginWriteSingleScanUInt32(System.AsyncCallback acb, object state, System.UInt32[] data) {
AlnoVel.DigitalWriter.WriteSingleScanDelegateUInt32 writeDelegate = new AlnoVel.DigitalWriter.WriteSingleScanDelegateUInt32(this.WriteSingleScanUInt32);
return writeDelegate.BeginInvoke(data, acb, state);
}
public System.IAsyncResult BeginWriteMultipleScansUInt16(System.AsyncCallback acb, object state, int numScans, System.UInt16[,] data) {
AlnoVel.DigitalWriter.WriteMultipleScansDelegateUInt16 writeDelegate = new AlnoVel.DigitalWriter.WriteMultipleScansDelegateUInt16(this.WriteMultipleScansUInt16);
return writeDelegate.BeginInvoke(numScans, data, acb, state);
}
public System.IAsyncResult BeginWriteMultipleScansUInt32(System.AsyncCallback acb, object state, int numScans, System.UInt32[,] data) {
AlnoVel.DigitalWriter.WriteMultipleScansDelegateUInt32 writeDelegate = new AlnoVel.DigitalWriter.WriteMultipleScansDelegateUInt32(this.WriteMultipleScansUInt32);
return writeDelegate.BeginInvoke(numScans, data, acb, state);
}
public virtual void Dispose() {
this.Dispose(true);
}
public void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
this.m_pDataStream = null;
if (disposing) {
System.GC.SuppressFinalize(this);
}
}
}
public partial class CounterWriter : System.IDisposable {
/// <summary>
/// Borrowed stream, set from the constructor argument. The writes forward to the same raw scan
/// methods as the analog raw and digital writers.
/// </summary>
private AlnoVel.DataStream m_pDataStream;
public CounterWriter(AlnoVel.DataStream DataStream) {
this.m_pDataStream = DataStream;
}
public void WriteSingleScanUInt16(System.UInt16[] data) {
this.m_pDataStream.WriteOneRawScanUInt16(data);
}
public void WriteSingleScanUInt32(System.UInt32[] data) {
this.m_pDataStream.WriteOneRawScanUInt32(data);
}
public void WriteMultipleScansUInt16(int numScans, System.UInt16[,] data) {
this.m_pDataStream.WriteMultipleRawScansUInt16(numScans, data);
}
public void WriteMultipleScansUInt32(int numScans, System.UInt32[,] data) {
this.m_pDataStream.WriteMultipleRawScansUInt32(numScans, data);
}
private delegate void WriteMultipleScansDelegateUInt16(int numScans, System.UInt16[,] data);
private delegate void WriteMultipleScansDelegateUInt32(int numScans, System.UInt32[,] data);
private delegate void WriteSingleScanDelegateUInt16(System.UInt16[] data);
private delegate void WriteSingleScanDelegateUInt32(System.UInt32[] data);
/// <summary>
/// BeginInvoke runs WriteSingleScanUInt16 on a thread-pool thread, and acb is called with state on
/// completion.
/// </summary>
public System.IAsyncResult BeginWriteSingleScanUInt16(System.AsyncCallback acb, object state, System.UInt16[] data) {
AlnoVel.CounterWriter.WriteSingleScanDelegateUInt16 writeDelegate = new AlnoVel.CounterWriter.WriteSingleScanDelegateUInt16(this.WriteSingleScanUInt16);
return writeDelegate.BeginInvoke(data, acb, state);
}
public System.IAsyncResult BeginWriteSingleScanUInt32(System.AsyncCallback acb, object state, System.UInt32[] data) {
AlnoVel.CounterWriter.WriteSingleScanDelegateUInt32 writeDelegate = new AlnoVel.CounterWriter.WriteSingleScanDelegateUInt32(this.WriteSingleScanUInt32);
return writeDelegate.BeginInvoke(data, acb, state);
}
public System.IAsyncResult BeginWriteMultipleScansUInt16(System.AsyncCallback acb, object state, int numScans, System.UInt16[,] data) {
AlnoVel.CounterWriter.WriteMultipleScansDelegateUInt16 writeDelegate = new AlnoVel.CounterWriter.WriteMultipleScansDelegateUInt16(this.WriteMultipleScansUInt16);
return writeDelegate.BeginInvoke(numScans, data, acb, state);
}
public System.IAsyncResult BeginWriteMultipleScansUInt32(System.AsyncCallback acb, object state, int numScans, System.UInt32[,] data) {
AlnoVel.CounterWriter.WriteMultipleScansDelegateUInt32 writeDelegate = new AlnoVel.CounterWriter.WriteMultipleScansDelegateUInt32(this.WriteMultipleScansUInt32);
return writeDelegate.BeginInvoke(numScans, data, acb, state);
}
public virtual void Dispose() {
this.Dispose(true);
}
public void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
this.m_pDataStream = null;
if (disposing) {
System.GC.SuppressFinalize(this);
}
}
}
/// <summary>
/// Keeps a borrowed stream and a port number. As in the other writers, Dispose only drops the
/// stream reference.
/// </summary>
public class SerialWriter : System.IDisposable {
private AlnoVel.DataStream m_pDataStream;
private int m_Port;
public SerialWriter(AlnoVel.DataStream pDataStream, int port) {
this.m_pDataStream = pDataStream;
this.m_Port = port;
}
public virtual void Dispose() {
this.Dispose(true);
}
public void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
this.m_pDataStream = null;
if (disposing) {
System.GC.SuppressFinalize(this);
}
}
}
/// <summary>
/// Same shape as SerialWriter: a borrowed stream plus a port number, with Dispose only dropping the
/// stream.
/// </summary>
public class CANWriter : System.IDisposable {
private AlnoVel.DataStream m_pDataStream;
private int m_Port;
public CANWriter(AlnoVel.DataStream pDataStream, int port) {
this.m_pDataStream = pDataStream;
this.m_Port = port;
}
public virtual void Dispose() {
this.Dispose(true);
}
public void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
this.m_pDataStream = null;
if (disposing) {
System.GC.SuppressFinalize(this);
}
}
}
}
namespace AlnoVel {
public enum AIChannelInputMode : int {
SingleEnded = 1,
Differential = 0,
}
public enum CANFrameFormat : int {
Extended = 1,
Basic = 0,
}
public enum CANPortMode : int {
Passive = 1,
Normal = 0,
}
/// <summary>
/// The codes rise with speed from 0 (10K) to 8 (1M). The stored int is the code, not the bit rate;
/// for example, BitsPerSecond500K is 6.
/// </summary>
public enum CANPortSpeed : int {
BitsPerSecond1M = 8,
BitsPerSecond800K = 7,
BitsPerSecond500K = 6,
BitsPerSecond250K = 5,
BitsPerSecond125K = 4,
BitsPerSecond100K = 3,
BitsPerSecond50K = 2,
BitsPerSecond20K = 1,
BitsPerSecond10K = 0,
}
public enum ColdJunctionCompensationType : int {
Resource = 2,
Constant = 1,
BuiltIn = 0,
}
public enum CounterGate : int {
External = 1,
Internal = 0,
}
public enum CounterGateMode : int {
SingleShot = 1,
Continuous = 0,
}
public enum CounterMode : int {
QuadratureEncoder = 6,
PulseWidthModulation = 5,
GeneratePulseTrain = 4,
GeneratePulse = 3,
MeasurePeriod = 2,
MeasurepulseWidth = 1,
CountEvents = 0,
}
public enum CounterSource : int {
Counter2Out = 5,
Counter1Out = 4,
Counter0Out = 3,
Input = 2,
ClockDiv2 = 1,
Clock = 0,
}
public enum DigitalEdge : int {
Both = 2,
Falling = 1,
Rising = 0,
}
/// <summary>
/// Success is 0 and every other member is negative, so any value below zero here is a failure code.
/// The failure values run consecutively, with Timeout filling the slot between BadParameter and
/// AttributeBadType even though it is listed last.
/// </summary>
public enum Error : int {
InvalidInputMode = -2144796626,
SignalIsBusy = -2144796627,
InvalidTriggerSignal = -2144796628,
DeviceNotResponding = -2144796629,
ConfigurationInvalid = -2144796630,
NotImplemented = -2144796631,
AsyncOperationInProgress = -2144796632,
TimingModeInvalid = -2144796633,
DigitalPortAlreadyInUse = -2144796634,
SessionXMLError = -2144796635,
ChannelListPowerOf2 = -2144796636,
CanNotRegenerate = -2144796637,
CounterTimeModeInUse = -2144796638,
CounterTimeModeInvalid = -2144796639,
RateInvalid = -2144796640,
Conversion = -2144796641,
DivideByZero = -2144796642,
RTDConversionInvalid = -2144796643,
BridgeConfigurationInvalid = -2144796644,
TemperatureScaleInvalid = -2144796645,
ThermocoupleTypeInvalid = -2144796646,
NotEnoughData = -2144796647,
OperationInvalid = -2144796648,
NoMoreItems = -2144796649,
WrongDataType = -2144796650,
NotEnoughMemory = -2144796651,
SubsystemNotBuffered = -2144796652,
DeviceError = -2144796653,
BufferError = -2144796654,
SubSystemInternalError = -2144796655,
SubsystemBusy = -2144796656,
BufferUnderrun = -2144796657,
BufferOverrun = -2144796658,
InvalidState = -2144796659,
SubSystemAlreadyUsed = -2144796660,
SessionInvalid = -2144796661,
DriverInvalid = -2144796662,
BadResourceString = -2144796663,
DeviceCapability = -2144796664,
AttribureOutOfRange = -2144796665,
ChannelInvalid = -2144796666,
DeviceInvalid = -2144796667,
BadParameter = -2144796668,
AttributeBadType = -2144796670,
AttributeInvalid = -2144796671,
Success = 0,
Timeout = -2144796669,
}
public enum Event : int {
DigitalIn = 3,
Error = 2,
BufferDone = 1,
FrameDone = 0,
}
public enum MeasurementType : int {
RTD = 4,
VoltageWithExcitation = 3,
StrainGauge = 2,
Thermocouple = 1,
Voltage = 0,
}
public enum SensorBridgeType : int {
NoBridge = 3,
FullBridge = 2,
HalfBridge = 1,
QuarterBridge = 0,
}
/// <summary>
/// The value is a code, not the bit count. For example, DataBits8 is stored as 3 and DataBits5 as
/// 0.
/// </summary>
public enum SerialPortDataBits : int {
DataBits8 = 3,
DataBits7 = 2,
DataBits6 = 1,
DataBits5 = 0,
}
public enum SerialPortMode : int {
RS485FullDuplex = 2,
RS485HalfDuplex = 1,
RS232 = 0,
}
public enum SerialPortParity : int {
Even = 2,
Odd = 1,
None = 0,
}
/// <summary>
/// The codes rise with speed from 0 (110) to 16 (1000000), although the members are listed out of
/// order. The int is the code, so BitsPerSecond9600 is stored as 6, not 9600.
/// </summary>
public enum SerialPortSpeed : int {
BitsPerSecond1200 = 3,
BitsPerSecond600 = 2,
BitsPerSecond300 = 1,
BitsPerSecond110 = 0,
BitsPerSecond1000000 = 16,
BitsPerSecond256000 = 15,
BitsPerSecond250000 = 14,
BitsPerSecond128000 = 13,
BitsPerSecond115200 = 12,
BitsPerSecond57600 = 11,
BitsPerSecond38400 = 10,
BitsPerSecond28800 = 9,
BitsPerSecond19200 = 8,
BitsPerSecond14400 = 7,
BitsPerSecond9600 = 6,
BitsPerSecond4800 = 5,
BitsPerSecond2400 = 4,
}
/// <summary>
/// StopBits1_5 takes code 1, between StopBits1 (0) and StopBits2 (2).
/// </summary>
public enum SerialPortStopBits : int {
StopBits2 = 2,
StopBits1_5 = 1,
StopBits1 = 0,
}
public enum SessionState : int {
Finished = 4,
Running = 3,
Configured = 2,
Reserved = 1,
Unknown = 0,
}
/// <summary>
/// These are the ints that CreateChannels passes to the native session. Info (6) is the only member
/// without its own wrapper case there.
/// </summary>
public enum SessionType : int {
CAN = 8,
Serial = 7,
Info = 6,
CO = 5,
CI = 4,
DO = 3,
DI = 2,
AO = 1,
AI = 0,
}
public enum StrainGageBridgeType : int {
FullBridgeIII = 6,
FullBridgeII = 5,
FullBridgeI = 4,
HalfBridgeII = 3,
HalfBridgeI = 2,
QuarterBridgeII = 1,
QuarterBridgeI = 0,
}
public enum TemperatureScale : int {
Rankine = 3,
Kelvin = 2,
Fahrenheit = 1,
Celsius = 0,
}
public enum ThermocoupleType : int {
TypeN = 7,
TypeB = 6,
TypeT = 5,
TypeS = 4,
TypeR = 3,
TypeK = 2,
TypeJ = 1,
TypeE = 0,
}
/// <summary>
/// The stored int is a position code from 0 to 5, not a clock rate.
/// </summary>
public enum TimingClockSource : int {
ExternalDividedByCounter = 5,
Slave = 4,
Software = 3,
Continuous = 2,
External = 1,
Internal = 0,
}
public enum TimingDuration : int {
SingleShot = 1,
Continuous = 0,
}
public enum TimingMode : int {
MessagingIO = 5,
DirectDataMapping = 4,
TimeSequencing = 3,
ChangeDetection = 2,
BufferedIO = 1,
SimpleIO = 0,
}
public enum TriggerAction : int {
Buffer = 2,
StopSession = 1,
StartSession = 0,
}
public enum TriggerCondition : int {
Falling = 1,
Rising = 0,
}
public enum TriggerSource : int {
Signal = 3,
External = 2,
Software = 1,
Immediate = 0,
}
/// <summary>
/// R1 to R4 map to codes 0 to 3 in order.
/// </summary>
public enum WheatstoneBridgeBranch : int {
R4 = 3,
R3 = 2,
R2 = 1,
R1 = 0,
}
public enum WiringScheme : int {
SixWires = 1,
FourWires = 0,
}
}
