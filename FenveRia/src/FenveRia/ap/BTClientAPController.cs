/*
 * Bridges a native Bluetooth gateway library to the WPF main window. The instance that finds no
 * callbacks bound hands 26 managed callbacks to the library, and the class also starts and stops
 * the library and turns its pen reports into MainWindow calls. Pen down, move and up reports go to
 * any subscribers attached to the three static events; when there are none, they may be appended
 * to the SB_Scenario text log and are then forwarded to MainWindow, on the UI dispatcher if
 * RegHelper.Instance.UseInvoke is set. Running state is shown on the AP start button through the
 * shared stateSimbol text and stateBrush colour. Callback delegates, event subscribers and the
 * replay queues are static, so all instances share them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows.Threading;
using SimpleStreamer;

namespace FenveRia.ap
{
	public class BTClientAPController
	{
		/// <summary>
		/// Relative path of the native library; the DllImport attributes below repeat the same
		/// literal path rather than using this constant.
		/// </summary>
		private const string BTCLIENTCONTROLLER_DLL = "AP\\BTGatewayController.dll";
		/// <summary>
		/// Success code for Start and Stop; any other return value, including the -1 default used
		/// when no result arrives, is handled as a failure.
		/// </summary>
		private const int S_OK = 0;

		/// <summary>
		/// Fixed pen type, tip type and error code handed to MainWindow in place of the values the
		/// library reports. Because of this, MainWindow sees the same type and tip for every AP
		/// pen, whatever the native arguments were.
		/// </summary>
		private const DPMainController.DP_PenType AP_PEN_TYPE = (DPMainController.DP_PenType)6;
		private const DPMainController.DP_PenTipType AP_PEN_TIP_TYPE = (DPMainController.DP_PenTipType)1;
		private const DPMainController.DP_PenErrorCode AP_PEN_ERROR_CODE = (DPMainController.DP_PenErrorCode)3;

		/// <summary>
		/// Signatures the native library calls back through. BStr parameters are converted to
		/// managed strings by the marshaller, and each C# long is 64 bits, so the native side must
		/// pass 64-bit integers there. Every handler in this class returns 0 to the library.
		/// </summary>
		public delegate int TOnBTDisconnected([MarshalAs(UnmanagedType.BStr)] string PenSerial, byte PenType, long EventTime, byte Reason);

		public delegate int TOnCameraRestarted([MarshalAs(UnmanagedType.BStr)] string PenSerial, byte PenType, long EventTime, byte RestartTime);

		public delegate int TOnClearStrokesStatus([MarshalAs(UnmanagedType.BStr)] string PenSerial, byte PenType, long EventTime, byte ClearStrokesStatusType);

		public delegate int TOnFactoryResetReply([MarshalAs(UnmanagedType.BStr)] string PenSerial, byte Reply);

		public delegate int TOnHoverModeReply([MarshalAs(UnmanagedType.BStr)] string PenSerial, byte Reply);

		public delegate int TOnMemoryFillLevel([MarshalAs(UnmanagedType.BStr)] string PenSerial, byte PenType, long EventTime, byte FillLevel);

		/// <summary>
		/// AppX and AppY arrive as 64-bit values but are cast to int before reaching MainWindow, so
		/// values outside the int range lose their high bits.
		/// </summary>
		public delegate int TOnNewCoordinate([MarshalAs(UnmanagedType.BStr)] string PenSerial, byte PenType, long EventTime, [MarshalAs(UnmanagedType.BStr)] string Page, long AppX, long AppY, byte SeqNumber, byte Force);

		public delegate int TOnNewEraserCoordinate([MarshalAs(UnmanagedType.BStr)] string PenSerial, byte PenType, long EventTime, [MarshalAs(UnmanagedType.BStr)] string Page, long AppX, long AppY, byte SeqNumber, float DirX, float DirY);

		public delegate int TOnOperatingModeStatus([MarshalAs(UnmanagedType.BStr)] string PenSerial, byte OPMode);

		public delegate int TOnPenActionArea([MarshalAs(UnmanagedType.BStr)] string PenSerial, byte PenType, long EventTime, byte PenDownSeqNumber, byte AreaType, ushort AreaValue);

		public delegate int TOnPenBatteryCritical([MarshalAs(UnmanagedType.BStr)] string PenSerial, byte PenType, long EventTime);

		public delegate int TOnPenBatteryWarning([MarshalAs(UnmanagedType.BStr)] string PenSerial, byte PenType, long EventTime);

		public delegate int TOnPenCongested([MarshalAs(UnmanagedType.BStr)] string PenSerial, byte PenType, long EventTime);

		public delegate int TOnPenConnected([MarshalAs(UnmanagedType.BStr)] string PenSerial, byte PenType, long EventTime, [MarshalAs(UnmanagedType.BStr)] string ProductName, int PID);

		public delegate int TOnPenDecodingStatus([MarshalAs(UnmanagedType.BStr)] string PenSerial, byte PenType, long EventTime, byte SeqNumber, byte DecodingStatusType);

		public delegate int TOnPenDisconnected([MarshalAs(UnmanagedType.BStr)] string PenSerial, byte PenType, long EventTime);

		public delegate int TOnPenDown([MarshalAs(UnmanagedType.BStr)] string PenSerial, byte PenType, long EventTime, byte PenDownSeqNumber, byte PenTipType, bool ValidColor, byte ColorR, byte ColorG, byte ColorB, bool SpcdGenerated);

		/// <summary>
		/// Carries only an error code with no pen serial, so its handler cannot tell which pen
		/// failed.
		/// </summary>
		public delegate int TOnPenError(int ErrorCode);

		public delegate int TOnPenInfo([MarshalAs(UnmanagedType.BStr)] string PenSerial, byte PenType, long EventTime, [MarshalAs(UnmanagedType.BStr)] string ProductName, [MarshalAs(UnmanagedType.BStr)] string ReportVersion, [MarshalAs(UnmanagedType.BStr)] string PenID, [MarshalAs(UnmanagedType.BStr)] string HWVersion, [MarshalAs(UnmanagedType.BStr)] string SWVersion, [MarshalAs(UnmanagedType.BStr)] string BTAddress, int VID, int PID);

		public delegate int TOnPenStartSend([MarshalAs(UnmanagedType.BStr)] string PenSerial, byte PenType, long EventTime);

		public delegate int TOnPenStarted([MarshalAs(UnmanagedType.BStr)] string PenSerial, byte PenType, long EventTime);

		public delegate int TOnPenUp([MarshalAs(UnmanagedType.BStr)] string PenSerial, byte PenType, long EventTime, byte PenDownSeqNumber, bool SpcdGenerated);

		public delegate int TOnRemainingBatteryCapacity([MarshalAs(UnmanagedType.BStr)] string PenSerial, byte PenType, long EventTime, byte Capacity);

		public delegate int TOnReportBufferStatus([MarshalAs(UnmanagedType.BStr)] string PenSerial, byte PenType, long EventTime, byte BufferStatus);

		public delegate int TOnReportSequenceStatus([MarshalAs(UnmanagedType.BStr)] string PenSerial, byte PenType, long EventTime, bool SeqeunceStatus, byte TransmittedSequence, byte ReceivedSequence, long TrafficDelayMillis);

		public delegate int TOnSoundControlReply([MarshalAs(UnmanagedType.BStr)] string PenSerial, byte AllSoundStatus, byte SleepSoundStatus);

		/// <summary>
		/// One queued pen event for ListFlush to replay. EventName selects the replay: 'D' for pen
		/// down, 'M' for a move using BookSeq as the page and x, y as coordinates, and 'U' for pen
		/// up. Any other character is dropped without a call.
		/// </summary>
		private struct EventData
		{
			public char EventName;
			public string PenSerial;
			public string BookSeq;
			public long UnixTime;
			public int x;
			public int y;
		}
		
		/// <summary>
		/// Signatures for outside subscribers. Unlike MainWindow, which gets the fixed AP
		/// constants, these receive the library's own pen type, tip type and sequence values
		/// unchanged.
		/// </summary>
		public delegate void OnNewCoordinateEventHandler(string PenSerial, byte PenType, long EventTime, string Page, long AppX, long AppY, byte SeqNumber, byte Force);
		public delegate void OnPenDownEventHandler(string PenSerial, byte PenType, long EventTime, byte PenDownSeqNumber, byte PenTipType, bool ValidColor, byte ColorR, byte ColorG, byte ColorB, bool SpcdGenerated);
		public delegate void OnPenUpEventHandler(string PenSerial, byte PenType, long EventTime, byte PenDownSeqNumber, bool SpcdGenerated);

		/// <summary>
		/// Backing fields for the three public events. While one is non-null, the matching native
		/// callback forwards to it and skips logging, scenario recording and MainWindow entirely.
		/// </summary>
		private static BTClientAPController.OnPenDownEventHandler m_OnPenDownEventCallback;
		private static BTClientAPController.OnPenUpEventHandler m_OnPenUpEventCallback;
		private static BTClientAPController.OnNewCoordinateEventHandler m_OnNewCoordinateEventCallback;

		/// <summary>
		/// Text log of pen events, one line per event such as "D,serial,time". Only OnPenDown
		/// creates it, so move and up lines are recorded only after at least one pen down has been
		/// seen.
		/// </summary>
		public static StringBuilder SB_Scenario;
		/// <summary>
		/// Set to true by StartController before the native Start runs, and to false by
		/// StopController; the finalizer reads it to decide whether to stop the library.
		/// </summary>
		internal bool started;

		/// <summary>
		/// Static references to the delegates handed to the library. The marshaller does not keep a
		/// delegate alive after the Binding call returns, so these fields are what stop the garbage
		/// collector from reclaiming a callback the library still calls. Non-null
		/// OnPenConnectedCallback also marks that some instance has already bound.
		/// </summary>
		private static BTClientAPController.TOnPenConnected OnPenConnectedCallback;
		private static BTClientAPController.TOnPenDisconnected OnPenDisconnectedCallback;
		private static BTClientAPController.TOnNewCoordinate OnNewCoordinateCallback;
		private static BTClientAPController.TOnPenUp OnPenUpCallback;
		private static BTClientAPController.TOnPenInfo OnPenInfoCallback;
		private static BTClientAPController.TOnPenBatteryCritical OnPenBatteryCriticalCallback;
		private static BTClientAPController.TOnPenBatteryWarning OnPenBatteryWarningCallback;
		private static BTClientAPController.TOnPenCongested OnPenCongestedCallback;
		private static BTClientAPController.TOnPenDecodingStatus OnPenDecodingStatusCallback;
		private static BTClientAPController.TOnPenActionArea OnPenActionAreaCallback;
		private static BTClientAPController.TOnPenDown OnPenDownCallback;
		private static BTClientAPController.TOnPenStarted OnPenStartedCallback;
		private static BTClientAPController.TOnPenStartSend OnPenStartSendCallback;
		private static BTClientAPController.TOnBTDisconnected OnBTDisconnectedCallback;
		private static BTClientAPController.TOnCameraRestarted OnCameraRestartedCallback;
		private static BTClientAPController.TOnPenError OnPenErrorCallback;
		private static BTClientAPController.TOnNewEraserCoordinate OnNewEraserCoordinateCallback;
		private static BTClientAPController.TOnReportBufferStatus OnReportBufferStatusCallback;
		private static BTClientAPController.TOnReportSequenceStatus OnReportSequenceStatusCallback;
		private static BTClientAPController.TOnRemainingBatteryCapacity OnRemainingBatteryCapacityCallback;
		private static BTClientAPController.TOnMemoryFillLevel OnMemoryFillLevelCallback;
		private static BTClientAPController.TOnClearStrokesStatus OnClearStrokesStatusCallback;
		private static BTClientAPController.TOnHoverModeReply OnHoverModeReplyCallback;
		private static BTClientAPController.TOnOperatingModeStatus OnOperatingModeStatusCallback;
		private static BTClientAPController.TOnFactoryResetReply OnFactoryResetReplyCallback;
		private static BTClientAPController.TOnSoundControlReply OnSoundControlReplyCallback;

		/// <summary>
		/// Six slots per kind recording serials whose critical or warning report has already
		/// triggered a capacity request, so repeated reports for the same pen do not request again.
		/// </summary>
		private string BatteryCriticalPenSerial_1;
		private string BatteryCriticalPenSerial_2;
		private string BatteryCriticalPenSerial_3;
		private string BatteryCriticalPenSerial_4;
		private string BatteryCriticalPenSerial_5;
		private string BatteryCriticalPenSerial_6;
		private string BatteryWarningPenSerial_1;
		private string BatteryWarningPenSerial_2;
		private string BatteryWarningPenSerial_3;
		private string BatteryWarningPenSerial_4;
		private string BatteryWarningPenSerial_5;
		private string BatteryWarningPenSerial_6;

		/// <summary>
		/// Colour of the AP button text. Green pairs with ●, yellow with ▲, red with ×, and blue
		/// with ○; OnPenConnected tests it against Brushes.Red.
		/// </summary>
		internal SolidColorBrush stateBrush = Brushes.Black;

		/// <summary>
		/// Timer whose tick drains the replay queues; it is also the object ListFlush locks on.
		/// </summary>
		private static DispatcherTimer TimerList = null;
		/// <summary>
		/// Pending replay events, consumed in list order by ListFlush.
		/// </summary>
		private static List<BTClientAPController.EventData> lstEventData = new List<BTClientAPController.EventData>();
		/// <summary>
		/// Only the count of this list matters: each entry makes ListFlush remove that entry and
		/// drain lstEventData once.
		/// </summary>
		private static List<string> lstTargetPenStrial = new List<string>();
		/// <summary>
		/// Current button text, shared by all instances; its symbol (●, ▲, ×, ○) is also what
		/// OnRemainingBatteryCapacity inspects, and the code locks on it around UI and native
		/// calls.
		/// </summary>
		internal static string stateSimbol = "";
		/// <summary>
		/// Token source for the pending native Stop task; non-null only while StopController is
		/// waiting on that task.
		/// </summary>
		private static CancellationTokenSource _task_source_stop = null;
		/// <summary>
		/// Guard that makes a tick return at once while an earlier tick is still inside its try
		/// block.
		/// </summary>
		private static bool bOnTimerListWork = false;
		
		// [EVENT]
		public static event BTClientAPController.OnPenDownEventHandler OnPenDownEvent
		{
			// Lock-free subscribe: combines the new handler with the value read, then swaps it in
			// only if the field still holds that value. If another thread changed the field in
			// between, CompareExchange returns the newer value and the loop retries with it, so
			// concurrent subscriptions are not lost.
			add
			{
				BTClientAPController.OnPenDownEventHandler onPenDownEventHandler = BTClientAPController.m_OnPenDownEventCallback;
				BTClientAPController.OnPenDownEventHandler onPenDownEventHandler2;
				do
				{
					onPenDownEventHandler2 = onPenDownEventHandler;
					BTClientAPController.OnPenDownEventHandler value2 = (BTClientAPController.OnPenDownEventHandler)Delegate.Combine(onPenDownEventHandler2, value);
					onPenDownEventHandler = System.Threading.Interlocked.CompareExchange<BTClientAPController.OnPenDownEventHandler>(ref BTClientAPController.m_OnPenDownEventCallback, value2, onPenDownEventHandler2);
				}
				while (onPenDownEventHandler != onPenDownEventHandler2);
			}
			// Same retry loop with Delegate.Remove; removing a handler that is not subscribed
			// leaves the field unchanged and the loop ends after one pass.
			remove
			{
				BTClientAPController.OnPenDownEventHandler onPenDownEventHandler = BTClientAPController.m_OnPenDownEventCallback;
				BTClientAPController.OnPenDownEventHandler onPenDownEventHandler2;
				do
				{
					onPenDownEventHandler2 = onPenDownEventHandler;
					BTClientAPController.OnPenDownEventHandler value2 = (BTClientAPController.OnPenDownEventHandler)Delegate.Remove(onPenDownEventHandler2, value);
					onPenDownEventHandler = System.Threading.Interlocked.CompareExchange<BTClientAPController.OnPenDownEventHandler>(ref BTClientAPController.m_OnPenDownEventCallback, value2, onPenDownEventHandler2);
				}
				while (onPenDownEventHandler != onPenDownEventHandler2);
			}
		}	

		// [EVENT]
		public static event BTClientAPController.OnPenUpEventHandler OnPenUpEvent
		{
			// Same compare-and-swap subscription pattern as OnPenDownEvent, applied to the pen-up
			// backing field.
			add
			{
				BTClientAPController.OnPenUpEventHandler onPenUpEventHandler = BTClientAPController.m_OnPenUpEventCallback;
				BTClientAPController.OnPenUpEventHandler onPenUpEventHandler2;
				do
				{
					onPenUpEventHandler2 = onPenUpEventHandler;
					BTClientAPController.OnPenUpEventHandler value2 = (BTClientAPController.OnPenUpEventHandler)Delegate.Combine(onPenUpEventHandler2, value);
					onPenUpEventHandler = System.Threading.Interlocked.CompareExchange<BTClientAPController.OnPenUpEventHandler>(ref BTClientAPController.m_OnPenUpEventCallback, value2, onPenUpEventHandler2);
				}
				while (onPenUpEventHandler != onPenUpEventHandler2);
			}
			// Same retry loop with Delegate.Remove as the pen-down remover.
			remove
			{
				BTClientAPController.OnPenUpEventHandler onPenUpEventHandler = BTClientAPController.m_OnPenUpEventCallback;
				BTClientAPController.OnPenUpEventHandler onPenUpEventHandler2;
				do
				{
					onPenUpEventHandler2 = onPenUpEventHandler;
					BTClientAPController.OnPenUpEventHandler value2 = (BTClientAPController.OnPenUpEventHandler)Delegate.Remove(onPenUpEventHandler2, value);
					onPenUpEventHandler = System.Threading.Interlocked.CompareExchange<BTClientAPController.OnPenUpEventHandler>(ref BTClientAPController.m_OnPenUpEventCallback, value2, onPenUpEventHandler2);
				}
				while (onPenUpEventHandler != onPenUpEventHandler2);
			}
		}

		// [EVENT]
		public static event BTClientAPController.OnNewCoordinateEventHandler OnNewCoordinateEvent
		{
			// Same compare-and-swap subscription pattern, applied to the coordinate backing field.
			add
			{
				BTClientAPController.OnNewCoordinateEventHandler onNewCoordinateEventHandler = BTClientAPController.m_OnNewCoordinateEventCallback;
				BTClientAPController.OnNewCoordinateEventHandler onNewCoordinateEventHandler2;
				do
				{
					onNewCoordinateEventHandler2 = onNewCoordinateEventHandler;
					BTClientAPController.OnNewCoordinateEventHandler value2 = (BTClientAPController.OnNewCoordinateEventHandler)Delegate.Combine(onNewCoordinateEventHandler2, value);
					onNewCoordinateEventHandler = System.Threading.Interlocked.CompareExchange<BTClientAPController.OnNewCoordinateEventHandler>(ref BTClientAPController.m_OnNewCoordinateEventCallback, value2, onNewCoordinateEventHandler2);
				}
				while (onNewCoordinateEventHandler != onNewCoordinateEventHandler2);
			}
			// Same retry loop with Delegate.Remove as the pen-down remover.
			remove
			{
				BTClientAPController.OnNewCoordinateEventHandler onNewCoordinateEventHandler = BTClientAPController.m_OnNewCoordinateEventCallback;
				BTClientAPController.OnNewCoordinateEventHandler onNewCoordinateEventHandler2;
				do
				{
					onNewCoordinateEventHandler2 = onNewCoordinateEventHandler;
					BTClientAPController.OnNewCoordinateEventHandler value2 = (BTClientAPController.OnNewCoordinateEventHandler)Delegate.Remove(onNewCoordinateEventHandler2, value);
					onNewCoordinateEventHandler = System.Threading.Interlocked.CompareExchange<BTClientAPController.OnNewCoordinateEventHandler>(ref BTClientAPController.m_OnNewCoordinateEventCallback, value2, onNewCoordinateEventHandler2);
				}
				while (onNewCoordinateEventHandler != onNewCoordinateEventHandler2);
			}
		}		
		
		/// <summary>
		/// Each Binding entry point registers one callback with the library using the stdcall
		/// convention. BindingAllEvents passes the static fields, which keeps the delegates
		/// reachable for as long as those fields are set.
		/// </summary>
		[DllImport("AP\\BTGatewayController.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "BindingOnPenConnected")]
		public static extern void BindingOnPenConnected(BTClientAPController.TOnPenConnected onPenConnected);

		[DllImport("AP\\BTGatewayController.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "BindingOnPenDisconnected")]
		public static extern void BindingOnPenDisconnected(BTClientAPController.TOnPenDisconnected onPenDisconnected);

		[DllImport("AP\\BTGatewayController.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "BindingOnNewCoordinate")]
		public static extern void BindingOnNewCoordinate(BTClientAPController.TOnNewCoordinate onNewCoordinate);

		[DllImport("AP\\BTGatewayController.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "BindingOnPenUp")]
		public static extern void BindingOnPenUp(BTClientAPController.TOnPenUp onPenUp);

		[DllImport("AP\\BTGatewayController.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "BindingOnPenInfo")]
		public static extern void BindingOnPenInfo(BTClientAPController.TOnPenInfo onPenInfo);

		[DllImport("AP\\BTGatewayController.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "BindingOnPenBatteryCritical")]
		public static extern void BindingOnPenBatteryCritical(BTClientAPController.TOnPenBatteryCritical onPenBatteryCritical);

		[DllImport("AP\\BTGatewayController.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "BindingOnPenBatteryWarning")]
		public static extern void BindingOnPenBatteryWarning(BTClientAPController.TOnPenBatteryWarning onPenBatteryWarning);

		[DllImport("AP\\BTGatewayController.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "BindingOnPenCongested")]
		public static extern void BindingOnPenCongested(BTClientAPController.TOnPenCongested onPenCongested);

		[DllImport("AP\\BTGatewayController.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "BindingOnPenDecodingStatus")]
		public static extern void BindingOnPenDecodingStatus(BTClientAPController.TOnPenDecodingStatus onPenDecodingStatus);

		[DllImport("AP\\BTGatewayController.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "BindingOnPenActionArea")]
		public static extern void BindingOnPenActionArea(BTClientAPController.TOnPenActionArea onPenActionArea);

		[DllImport("AP\\BTGatewayController.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "BindingOnPenDown")]
		public static extern void BindingOnPenDown(BTClientAPController.TOnPenDown onPenDown);

		[DllImport("AP\\BTGatewayController.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "BindingOnPenStarted")]
		public static extern void BindingOnPenStarted(BTClientAPController.TOnPenStarted onPenStarted);

		[DllImport("AP\\BTGatewayController.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "BindingOnPenStartSend")]
		public static extern void BindingOnPenStartSend(BTClientAPController.TOnPenStartSend onPenStartSend);

		[DllImport("AP\\BTGatewayController.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "BindingOnBTDisconnected")]
		public static extern void BindingOnBTDisconnected(BTClientAPController.TOnBTDisconnected onBTDisconnected);

		[DllImport("AP\\BTGatewayController.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "BindingOnCameraRestarted")]
		public static extern void BindingOnCameraRestarted(BTClientAPController.TOnCameraRestarted onCameraRestarted);

		[DllImport("AP\\BTGatewayController.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "BindingOnPenError")]
		public static extern void BindingOnPenError(BTClientAPController.TOnPenError onPenError);

		[DllImport("AP\\BTGatewayController.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "BindingOnNewEraserCoordinate")]
		public static extern void BindingOnNewEraserCoordinate(BTClientAPController.TOnNewEraserCoordinate onNewEraserCoordinate);

		[DllImport("AP\\BTGatewayController.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "BindingOnReportBufferStatus")]
		public static extern void BindingOnReportBufferStatus(BTClientAPController.TOnReportBufferStatus onReportBufferStatus);

		[DllImport("AP\\BTGatewayController.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "BindingOnReportSequenceStatus")]
		public static extern void BindingOnReportSequenceStatus(BTClientAPController.TOnReportSequenceStatus onReportSequenceStatus);

		[DllImport("AP\\BTGatewayController.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "BindingOnRemainingBatteryCapacity")]
		public static extern void BindingOnRemainingBatteryCapacity(BTClientAPController.TOnRemainingBatteryCapacity onRemainingBatteryCapacity);

		[DllImport("AP\\BTGatewayController.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "BindingOnMemoryFillLevel")]
		public static extern void BindingOnMemoryFillLevel(BTClientAPController.TOnMemoryFillLevel onMemoryFillLevel);

		[DllImport("AP\\BTGatewayController.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "BindingOnClearStrokesStatus")]
		public static extern void BindingOnClearStrokesStatus(BTClientAPController.TOnClearStrokesStatus onClearStrokesStatus);

		[DllImport("AP\\BTGatewayController.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "BindingOnHoverModeReply")]
		public static extern void BindingOnHoverModeReply(BTClientAPController.TOnHoverModeReply onHoverModeReply);

		[DllImport("AP\\BTGatewayController.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "BindingOnOperatingModeStatus")]
		public static extern void BindingOnOperatingModeStatus(BTClientAPController.TOnOperatingModeStatus onOperatingModeStatus);

		[DllImport("AP\\BTGatewayController.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "BindingOnFactoryResetReply")]
		public static extern void BindingOnFactoryResetReply(BTClientAPController.TOnFactoryResetReply onFactoryResetReply);

		[DllImport("AP\\BTGatewayController.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "BindingOnSoundControlReply")]
		public static extern void BindingOnSoundControlReply(BTClientAPController.TOnSoundControlReply onSoundControlReply);

		/// <summary>
		/// Start and Stop return codes are compared with S_OK by StartController and
		/// StopController.
		/// </summary>
		[DllImport("AP\\BTGatewayController.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "Start")]
		public static extern int Start();

		[DllImport("AP\\BTGatewayController.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "Stop")]
		public static extern int Stop();

		/// <summary>
		/// Every caller in this class runs this through the UI dispatcher while holding the
		/// stateSimbol lock.
		/// </summary>
		[DllImport("AP\\BTGatewayController.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "RequestRemainingBatteryCapacity")]
		private static extern int RequestRemainingBatteryCapacity([MarshalAs(UnmanagedType.BStr)] string PenSerial);

		/// <summary>
		/// Unlike the battery request, this is called directly on the caller's thread by
		/// FactoryResetController.
		/// </summary>
		[DllImport("AP\\BTGatewayController.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "FactoryReset")]
		private static extern int FactoryReset([MarshalAs(UnmanagedType.BStr)] string PenSerial, byte mode); 

		/// <summary>
		/// Returns pen details through BStr out parameters that the marshaller turns into managed
		/// strings. It has no caller in this class.
		/// </summary>
		[DllImport("AP\\BTGatewayController.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "GetPenInfo")]
		public static extern int GetPenInfo([MarshalAs(UnmanagedType.BStr)] string PenSerial, [MarshalAs(UnmanagedType.BStr)] out string ProductName, [MarshalAs(UnmanagedType.BStr)] out string ReportVersion, [MarshalAs(UnmanagedType.BStr)] out string HWVersion, [MarshalAs(UnmanagedType.BStr)] out string SWVersion, [MarshalAs(UnmanagedType.BStr)] out string BTAddress, out ushort VID, out ushort PID, out byte FrameRate);

		/// <summary>
		/// Binds the native callbacks only if no instance has bound them yet; a second instance
		/// shares the existing bindings, whose delegates target the first instance.
		/// </summary>
		public BTClientAPController()
		{
			this.BindingAllEvents();
		}

		/// <summary>
		/// Runs on the finalizer thread. If this instance owns the static bindings (its method is
		/// the target of OnPenConnectedCallback), it clears them. Then, if the library is still
		/// started and the main window exists, it blocks until the UI dispatcher has run
		/// StopController. The started check is repeated inside the action because the flag can
		/// change before the dispatcher runs it.
		/// </summary>
		~BTClientAPController()
		{
			if (OnPenConnectedCallback != null && OnPenConnectedCallback.Target == this)
			{
				this.RemoveAllEvents();
			}
			Action action = () =>
			{
				if (this.started)
				{
					this.StopController();
				}
			};

			if (MainWindow.Instance != null && this.started)
			{
				MainWindow.Instance.Dispatcher.Invoke(action);
			}
		}

		/// <summary>
		/// Drops the stored brush and all 26 static delegates. With OnPenConnectedCallback back to
		/// null, the next constructed instance will bind a fresh set through BindingAllEvents. The
		/// native library is not told of this change.
		/// </summary>
		private void RemoveAllEvents()
		{
			this.stateBrush = null;
			OnPenConnectedCallback = null;
			OnPenDisconnectedCallback = null;
			OnNewCoordinateCallback = null;
			OnPenUpCallback = null;
			OnPenInfoCallback = null;
			OnPenBatteryCriticalCallback = null;
			OnPenBatteryWarningCallback = null;
			OnPenCongestedCallback = null;
			OnPenDecodingStatusCallback = null;
			OnPenActionAreaCallback = null;
			OnPenDownCallback = null;
			OnPenStartedCallback = null;
			OnPenStartSendCallback = null;
			OnBTDisconnectedCallback = null;
			OnCameraRestartedCallback = null;
			OnPenErrorCallback = null;
			OnNewEraserCoordinateCallback = null;
			OnReportBufferStatusCallback = null;
			OnReportSequenceStatusCallback = null;
			OnRemainingBatteryCapacityCallback = null;
			OnMemoryFillLevelCallback = null;
			OnClearStrokesStatusCallback = null;
			OnHoverModeReplyCallback = null;
			OnOperatingModeStatusCallback = null;
			OnFactoryResetReplyCallback = null;
			OnSoundControlReplyCallback = null;
		}

		/// <summary>
		/// Acts only in dev mode. It then blocks on the UI dispatcher and briefly takes the
		/// stateSimbol lock; the lock body is empty and logMessage is not read.
		/// </summary>
		public void WriteLog(string logMessage)
		{
			if (Utils.GetDevMode)
			{
				Action action = () =>
				{
					lock (stateSimbol)
					{
					}
				};

				MainWindow.Instance.Dispatcher.Invoke(action);
			}
		}

		// [SET STATE TEXT]
		public void SetDisPlayState()
		{
			// Synchronously copies the shared text and this instance's brush onto btnApStart on
			// the UI thread. When called from code already running on the dispatcher thread,
			// Invoke runs the action inline, which is how StartController and StopController call
			// it while holding the lock.
			Action action = () =>
			{
				lock (stateSimbol)
				{
					MainWindow.Instance.btnApStart.Content = stateSimbol;
					MainWindow.Instance.btnApStart.Foreground = this.stateBrush;
				}
			};
			MainWindow.Instance.Dispatcher.Invoke(action);
		}

		/// <summary>
		/// Runs the native request on the UI thread under the stateSimbol lock and returns its code
		/// through the captured retVal. retVal starts at 0, so the method also returns 0 if the
		/// action never assigns it.
		/// </summary>
		public int RequestRemainingBatteryCapacityController(string PenSerial)
		{
			int retVal = 0;
			Action action = () =>
			{
				lock (stateSimbol)
				{
					retVal = RequestRemainingBatteryCapacity(PenSerial);
				}
			};
			MainWindow.Instance.Dispatcher.Invoke(action);
			return retVal;
		}

		/// <summary>
		/// Passes straight through to the native call on the caller's thread, without the
		/// dispatcher or the stateSimbol lock.
		/// </summary>
		public int FactoryResetController(string PenSerial, byte mode)
		{
			return FactoryReset(PenSerial, mode);
		}

		/// <summary>
		/// Marks the controller started, starts the library on the UI thread, and shows the result.
		/// For example, Start returning 0 gives green "AP Start [●]", while any other code gives
		/// yellow "AP Start [▲]". It returns the native code, or -1 if the action did not run.
		/// </summary>
		public int StartController()
		{
			// Set before the native call, so the flag stays true even when Start fails.
			this.started = true;
			int result = -1;
			Action action = () =>
			{
				lock (stateSimbol)
				{
					result = Start();
					if (Utils.GetDevMode)
					{
						this.WriteLog(string.Format("{0,-20} Result={1}", "[Start]", result));
					}
					// Success text is written first and then replaced in the failure branch, so
					// both outcomes leave a defined symbol.
					stateSimbol = "AP Start [●]";
					if (result == S_OK)
					{
						this.stateBrush = Brushes.Green;
					}
					else
					{
						this.stateBrush = Brushes.Yellow;
						stateSimbol = "AP Start [▲]";
					}
					this.SetDisPlayState();
				}
			};
			MainWindow.Instance.Dispatcher.Invoke(action);
			return result;
		}

		/// <summary>
		/// Clears the started flag and stops the library on the UI thread with a 2000 ms limit,
		/// then updates the button. Stop results map as follows: -1 (a timeout or an exception
		/// inside the task) gives "System Restart Required. [×]", and any other value gives "AP
		/// Start [×]", both in red.
		/// </summary>
		public int StopController()
		{
			this.started = false;
			int result = -1;
			Action action = () =>
			{
				lock (stateSimbol)
				{
					// A fresh token source for each stop attempt; it is disposed on every path,
					// either in the timeout branch or in the finally block, and is left null
					// afterwards.
					_task_source_stop = new CancellationTokenSource();
					try
					{
						// Stop runs on a pool task so the UI thread waits at most 2000 ms. The
						// token only prevents the task from starting; it cannot interrupt a native
						// call that is already running.
						Task task_stop = Task.Factory.StartNew(() => { result = Stop(); }, _task_source_stop.Token);
						// On timeout result is still -1 when read below. Wait can also throw an
						// AggregateException if Stop throws; the empty catch swallows it with the
						// same -1 outcome.
						if (!task_stop.Wait(TimeSpan.FromMilliseconds(2000)))
						{
							_task_source_stop.Cancel();
							_task_source_stop.Dispose();
							_task_source_stop = null;
						}
					}
					catch (Exception)
					{
					}
					finally
					{
						// Reached after a normal wait; the timeout branch has already nulled the
						// field, so the source is not disposed twice.
						if (_task_source_stop != null)
						{
							_task_source_stop.Dispose();
							_task_source_stop = null;
						}
					}

					// A successful stop while the program is not ending triggers a restart: the UI
					// thread sleeps 500 ms and StartController sets started back to true and shows
					// ● or ▲. Execution then continues below, which still writes red "AP Start
					// [×]". The button shows that text until OnPenConnected or
					// OnRemainingBatteryCapacity changes it, and the method returns Stop's 0.
					if (result == S_OK && !MainWindow.programEnd)
					{
						Thread.Sleep(500);
						this.StartController();
					}

					if (Utils.GetDevMode)
					{
						this.WriteLog(string.Format("{0,-20} Result={1}", "[Stop]", result));
					}

					// -1 is both the initial value and the value left by a timeout, so either case
					// asks for a system restart.
					if (result == -1)
					{
						stateSimbol = "System Restart Required. [×]";
					}
					else
					{
						stateSimbol = "AP Start [×]";
					}
					this.stateBrush = Brushes.Red;
					this.SetDisPlayState();
				}
			};
			MainWindow.Instance.Dispatcher.Invoke(action);
			return result;
		}

		/// <summary>
		/// Wires all 26 callbacks only when OnPenConnectedCallback is null, so the first caller's
		/// instance becomes the target of every native callback.
		/// </summary>
		private void BindingAllEvents()
		{
			if (OnPenConnectedCallback == null)
			{
				// The fields are null here, so += stores a single delegate in each rather than
				// combining with an older one.
				OnPenConnectedCallback += new TOnPenConnected(this.OnPenConnected);
				OnPenDisconnectedCallback += new TOnPenDisconnected(this.OnPenDisconnected);
				OnNewCoordinateCallback += new TOnNewCoordinate(this.OnNewCoordinate);
				OnPenUpCallback += new TOnPenUp(this.OnPenUp);
				OnPenInfoCallback += new TOnPenInfo(this.OnPenInfo);
				OnPenBatteryCriticalCallback += new TOnPenBatteryCritical(this.OnPenBatteryCritical);
				OnPenBatteryWarningCallback += new TOnPenBatteryWarning(this.OnPenBatteryWarning);
				OnPenCongestedCallback += new TOnPenCongested(this.OnPenCongested);
				OnPenDecodingStatusCallback += new TOnPenDecodingStatus(this.OnPenDecodingStatus);
				OnPenActionAreaCallback += new TOnPenActionArea(this.OnPenActionArea);
				OnPenDownCallback += new TOnPenDown(this.OnPenDown);
				OnPenStartedCallback += new TOnPenStarted(this.OnPenStarted);
				OnPenStartSendCallback += new TOnPenStartSend(this.OnPenStartSend);
				OnBTDisconnectedCallback += new TOnBTDisconnected(this.OnBTDisconnected);
				OnCameraRestartedCallback += new TOnCameraRestarted(this.OnCameraRestarted);
				OnPenErrorCallback += new TOnPenError(this.OnPenError);
				OnNewEraserCoordinateCallback += new TOnNewEraserCoordinate(this.OnNewEraserCoordinate);
				OnReportBufferStatusCallback += new TOnReportBufferStatus(this.OnReportBufferStatus);
				OnReportSequenceStatusCallback += new TOnReportSequenceStatus(this.OnReportSequenceStatus);
				OnRemainingBatteryCapacityCallback += new TOnRemainingBatteryCapacity(this.OnRemainingBatteryCapacity);
				OnMemoryFillLevelCallback += new TOnMemoryFillLevel(this.OnMemoryFillLevel);
				OnClearStrokesStatusCallback += new TOnClearStrokesStatus(this.OnClearStrokesStatus);
				OnHoverModeReplyCallback += new TOnHoverModeReply(this.OnHoverModeReply);
				OnOperatingModeStatusCallback += new TOnOperatingModeStatus(this.OnOperatingModeStatus);
				OnFactoryResetReplyCallback += new TOnFactoryResetReply(this.OnFactoryResetReply);
				OnSoundControlReplyCallback += new TOnSoundControlReply(this.OnSoundControlReply);

				// The static fields are passed, not new delegates, so the library calls into
				// objects the class keeps referenced.
				BindingOnPenConnected(OnPenConnectedCallback);
				BindingOnPenDisconnected(OnPenDisconnectedCallback);
				BindingOnNewCoordinate(OnNewCoordinateCallback);
				BindingOnPenUp(OnPenUpCallback);
				BindingOnPenInfo(OnPenInfoCallback);
				BindingOnPenBatteryCritical(OnPenBatteryCriticalCallback);
				BindingOnPenBatteryWarning(OnPenBatteryWarningCallback);
				BindingOnPenCongested(OnPenCongestedCallback);
				BindingOnPenDecodingStatus(OnPenDecodingStatusCallback);
				BindingOnPenActionArea(OnPenActionAreaCallback);
				BindingOnPenDown(OnPenDownCallback);
				BindingOnPenStarted(OnPenStartedCallback);
				BindingOnPenStartSend(OnPenStartSendCallback);
				BindingOnBTDisconnected(OnBTDisconnectedCallback);
				BindingOnCameraRestarted(OnCameraRestartedCallback);
				BindingOnPenError(OnPenErrorCallback);
				BindingOnNewEraserCoordinate(OnNewEraserCoordinateCallback);
				BindingOnReportBufferStatus(OnReportBufferStatusCallback);
				BindingOnReportSequenceStatus(OnReportSequenceStatusCallback);
				BindingOnRemainingBatteryCapacity(OnRemainingBatteryCapacityCallback);
				BindingOnMemoryFillLevel(OnMemoryFillLevelCallback);
				BindingOnClearStrokesStatus(OnClearStrokesStatusCallback);
				BindingOnHoverModeReply(OnHoverModeReplyCallback);
				BindingOnOperatingModeStatus(OnOperatingModeStatusCallback);
				BindingOnFactoryResetReply(OnFactoryResetReplyCallback);
				BindingOnSoundControlReply(OnSoundControlReplyCallback);
			}
		}

		/// <summary>
		/// Ignores reports with a null serial. Otherwise it registers the pen with MainWindow under
		/// the AP connection direction, marshalled to the UI thread if UseInvoke is set. If the
		/// button is red it turns it blue "AP Start [○]". The native PenType is passed to
		/// MainWindow as its decimal text.
		/// </summary>
		private int OnPenConnected(string PenSerial, byte PenType, long EventTime, string ProductName, int PID)
		{
			if (PenSerial != null)
			{
				if (Utils.GetDevMode)
				{
					this.WriteLog(string.Format("{0,-20} PenSerial={1}, PenType={2}, EventTime={3}", "[PenConnected]", PenSerial, PenType, EventTime));
				}

				// With UseInvoke off, MainWindow is called on whatever thread the library used for
				// this callback.
				if (RegHelper.Instance.UseInvoke)
				{
					Action action = () =>
					{
						MainWindow.Instance.AddPGDevideCaller(PenSerial, PenType.ToString(), PenHubPenList.ENUM_CON_DIR.AP);
					};
					MainWindow.Instance.Dispatcher.Invoke(action);
				}
				else
				{
					MainWindow.Instance.AddPGDevideCaller(PenSerial, PenType.ToString(), PenHubPenList.ENUM_CON_DIR.AP);
				}

				// Only a red state changes here; green ● or yellow ▲ are left as they are.
				if (this.stateBrush == Brushes.Red)
				{
					stateSimbol = "AP Start [○]";
					this.stateBrush = Brushes.Blue;
					this.SetDisPlayState();
				}
			}
			return 0;
		}

		/// <summary>
		/// Ignores null serials; otherwise it removes the pen through MainWindow, on the UI thread
		/// if UseInvoke is set. It does not change the button state.
		/// </summary>
		private int OnPenDisconnected(string PenSerial, byte PenType, long EventTime)
		{
			if (PenSerial != null)
			{
				if (Utils.GetDevMode)
				{
					this.WriteLog(string.Format("{0,-20} PenSerial={1}, PenType={2}, EventTime={3}", "[PenDisconnected]", PenSerial, PenType, EventTime));
				}

				if (RegHelper.Instance.UseInvoke)
				{
					Action action = () =>
					{
						MainWindow.RemovePGDevice(PenSerial);
					};
					MainWindow.Instance.Dispatcher.Invoke(action);
				}
				else
				{
					MainWindow.RemovePGDevice(PenSerial);
				}
			}
			return 0;
		}

		/// <summary>
		/// Pen-down entry point for both the library and CallPenDownProcess. An outside subscriber
		/// receives the raw arguments, even a null serial, and nothing else happens. Without one, a
		/// non-null serial is optionally recorded and then sent to MainWindow with the fixed AP pen
		/// and tip types in place of PenType and PenTipType.
		/// </summary>
		private int OnPenDown(string PenSerial, byte PenType, long EventTime, byte PenDownSeqNumber, byte PenTipType, bool ValidColor, byte ColorR, byte ColorG, byte ColorB, bool SpcdGenerated)
		{
			if (m_OnPenDownEventCallback != null)
			{
				m_OnPenDownEventCallback(PenSerial, PenType, EventTime, PenDownSeqNumber, PenTipType, ValidColor, ColorR, ColorG, ColorB, SpcdGenerated);
			}
			else
			{
				if (Utils.GetDevMode)
				{
					this.WriteLog(string.Format("{0,-20} PenSerial={1}, PenType={2}, EventTime={3}, PenDownSeqNumber={4}, PenTipType={5}, ValidColor={6}, ColorR={7}, ColorG={8}, ColorB={9}, SpcdGenerated={10}", "[PenDown]", PenSerial, PenType, EventTime, PenDownSeqNumber, PenTipType, ValidColor, ColorR, ColorG, ColorB, SpcdGenerated));
				}

				if (PenSerial != null)
				{
					// PenType 255 is what the CallPen*Process methods pass, so injected events are
					// forwarded but not written back into the scenario log.
					if (RegHelper.Instance.Record_Scenario && PenType != 255)
					{
						// The log is created lazily only here; the move and up handlers skip
						// recording until this has run once.
						if (SB_Scenario == null)
						{
							SB_Scenario = new StringBuilder();
						}
						lock (SB_Scenario)
						{
							// Appends, for example, "D,P1,1000" for serial P1 at time 1000. The
							// lock serializes appends from callbacks arriving on different
							// threads.
							SB_Scenario.Append("D,").Append(PenSerial).Append(",").Append(EventTime).Append(Environment.NewLine);
						}
					}

					if (RegHelper.Instance.UseInvoke)
					{
						Action action = () =>
						{
							// EventTime is reinterpreted as unsigned, so a negative time would
							// reach MainWindow as a very large value.
							MainWindow.Instance.HandlePenDown(PenSerial, AP_PEN_TYPE, (ulong)EventTime, PenDownSeqNumber, AP_PEN_TIP_TYPE, ValidColor, ColorR, ColorG, ColorB, SpcdGenerated);
						};
						MainWindow.Instance.Dispatcher.Invoke(action);
					}
					else
					{
						MainWindow.Instance.HandlePenDown(PenSerial, AP_PEN_TYPE, (ulong)EventTime, PenDownSeqNumber, AP_PEN_TIP_TYPE, ValidColor, ColorR, ColorG, ColorB, SpcdGenerated);
					}
				}
			}
			return 0;
		}

		/// <summary>
		/// Handles coordinates the same way as pen down: a subscriber gets the raw values, and
		/// otherwise a non-null serial is optionally logged and passed to MainWindow with the AP
		/// pen type and the coordinates cast to int.
		/// </summary>
		private int OnNewCoordinate(string PenSerial, byte PenType, long EventTime, string Page, long AppX, long AppY, byte SeqNumber, byte Force)
		{
			if (m_OnNewCoordinateEventCallback != null)
			{
				m_OnNewCoordinateEventCallback(PenSerial, PenType, EventTime, Page, AppX, AppY, SeqNumber, Force);
			}
			else if (PenSerial != null)
			{
				if (Utils.GetDevMode)
				{
					this.WriteLog(string.Format("{0,-20} PenSerial={1}, PenType={2}, EventTime={3}, Page={4}, PosX={5}, PosY={6}, SeqNumber={7}, force={8}", "[NewCoordinate]", PenSerial, PenType, EventTime, Page, AppX, AppY, SeqNumber, Force));
				}

				// Unlike pen down, this does not create SB_Scenario, so moves are recorded only
				// after a pen down has created it.
				if (RegHelper.Instance.Record_Scenario && PenType != 255 && SB_Scenario != null)
				{
					lock (SB_Scenario)
					{
						// The coordinates are stored one higher than received. For example, AppX
						// 100 and AppY 250 on page "p" at time 1000 give
						// "M,serial,1000,p,101,251".
						SB_Scenario.Append("M,").Append(PenSerial).Append(",").Append(EventTime).Append(",").Append(Page).Append(",").Append(AppX + 1L).Append(",").Append(AppY + 1L).Append(Environment.NewLine);
					}
				}

				if (RegHelper.Instance.UseInvoke)
				{
					Action action = () =>
					{
						// The coordinates go to MainWindow as received, without the +1 used in the
						// log.
						MainWindow.Instance.HandleNewCoordinate(PenSerial, AP_PEN_TYPE, (ulong)EventTime, Page, (int)AppX, (int)AppY, SeqNumber, Force);
					};
					MainWindow.Instance.Dispatcher.Invoke(action);
				}
				else
				{
					MainWindow.Instance.HandleNewCoordinate(PenSerial, AP_PEN_TYPE, (ulong)EventTime, Page, (int)AppX, (int)AppY, SeqNumber, Force);
				}
			}
			return 0;
		}

		/// <summary>
		/// Handles pen up like pen down: a subscriber gets the raw values, and otherwise a non-null
		/// serial is optionally logged as "U,serial,time" and passed to MainWindow with the AP pen
		/// type.
		/// </summary>
		private int OnPenUp(string PenSerial, byte PenType, long EventTime, byte PenDownSeqNumber, bool SpcdGenerated)
		{
			if (m_OnPenUpEventCallback != null)
			{
				m_OnPenUpEventCallback(PenSerial, PenType, EventTime, PenDownSeqNumber, SpcdGenerated);
			}
			else if (PenSerial != null)
			{
				if (Utils.GetDevMode)
				{
					this.WriteLog(string.Format("{0,-20} PenSerial={1}, PenType={2}, EventTime={3}, PenDownSeqNumber={4}, SpcdGenerated={5}", "[PenUp]", PenSerial, PenType, EventTime, PenDownSeqNumber, SpcdGenerated));
				}

				// As with moves, recording requires SB_Scenario to exist already and skips
				// injected PenType 255 events.
				if (RegHelper.Instance.Record_Scenario && PenType != 255 && SB_Scenario != null)
				{
					lock (SB_Scenario)
					{
						SB_Scenario.Append("U,").Append(PenSerial).Append(",").Append(EventTime).Append(Environment.NewLine);
					}
				}

				if (RegHelper.Instance.UseInvoke)
				{
					Action action = () =>
					{
						MainWindow.Instance.HandlePenUp(PenSerial, AP_PEN_TYPE, (ulong)EventTime, PenDownSeqNumber, SpcdGenerated);
					};
					MainWindow.Instance.Dispatcher.Invoke(action);
				}
				else
				{
					MainWindow.Instance.HandlePenUp(PenSerial, AP_PEN_TYPE, (ulong)EventTime, PenDownSeqNumber, SpcdGenerated);
				}
			}
			return 0;
		}

		// [Thread] TimerList_Tick
		public void TimerList_Tick(object sender, System.EventArgs e)
		{
			// Returns at once if a previous tick is still running. Otherwise it stops the timer
			// for good, since nothing here restarts it, and starts a dedicated thread running
			// ListFlush.
			if (bOnTimerListWork) return;

			try
			{
				bOnTimerListWork = true;
				TimerList.Stop();

				Thread task_timerWork = new Thread(new ThreadStart(ListFlush));
				task_timerWork.Start();
				{
                    // Join(1) waits at most 1 ms, so the tick usually returns and clears the guard
                    // while ListFlush is still running on its thread.
                    task_timerWork.Join(1);
				}
			}
			finally
			{
				// Cleared in finally so the next tick is not blocked even if stopping the timer or
				// starting the thread throws.
				bOnTimerListWork = false;
			}
		}

		/// <summary>
		/// Replays the queued events straight to the outside subscriber delegates, one drain pass
		/// per entry in lstTargetPenStrial. Replayed events use pen type 0 and sequence 0; a move
		/// uses Force 1; a down passes ValidColor true, colour 0,0,0 and SpcdGenerated true; an up
		/// passes SpcdGenerated false.
		/// </summary>
		private static void ListFlush()
		{
			// The count is read before taking the lock; an empty serial list means no replay at
			// all, even if events are queued.
			int nCount = lstTargetPenStrial.Count;
			if (0 < nCount)
			{
				lock ( TimerList)
				{
					// The test uses the value before the decrement. With 2 entries, the first pass
					// leaves nCount at 1 and drains every queued event. The second pass brings it
					// to 0 and finds the event list already empty.
					while (0 < nCount--)
					{
						// The entry's value is never used; only its removal counts down the
						// passes.
						lstTargetPenStrial.RemoveAt(0);

						// All queued events are replayed on one pass regardless of their
						// PenSerial, in list order, so a down, move, up sequence reaches
						// subscribers in that order.
						for (int cc = 0; cc < lstEventData.Count; cc++)
						{
							switch (lstEventData[cc].EventName)
							{
								case 'D':
									m_OnPenDownEventCallback(lstEventData[cc].PenSerial, 0, lstEventData[cc].UnixTime, 0, 0, true, 0, 0, 0, true);
									break;
								case 'M':
									m_OnNewCoordinateEventCallback(lstEventData[cc].PenSerial, 0, lstEventData[cc].UnixTime, lstEventData[cc].BookSeq, lstEventData[cc].x, lstEventData[cc].y, 0, 1);
									break;
								case 'U':
									m_OnPenUpEventCallback(lstEventData[cc].PenSerial, 0, lstEventData[cc].UnixTime, 0, false);
									break;
								default:
									break;
							}

							// Removing at cc and stepping cc back keeps the loop at index 0. For
							// example, [D, M, U] is replayed and emptied one element at a time
							// from the front.
							lstEventData.RemoveAt(cc--);
						}

						// When the counted passes run out, the count is re-read so that serials
						// added during the flush get their own pass; the loop ends once a re-read
						// finds none.
						if (0 == nCount)
							nCount = lstTargetPenStrial.Count;
					}
				}
			}
		}

		/// <summary>
		/// Dev-mode logging only; pen info is not passed to MainWindow.
		/// </summary>
		private int OnPenInfo(string PenSerial, byte PenType, long EventTime, string ProductName, string ReportVersion, string PenID, string HWVersion, string SWVersion, string BTAddress, int VID, int PID)
		{
			if (Utils.GetDevMode)
			{
				this.WriteLog(string.Format("{0,-20} PenSerial={1}, PenType={2}, EventTime={3}, ProductName={4}, ReportVersion={5}, PenID={6}, HWVersion={7}, SWVersion={8}, BTAddress={9}, VID={10}, PID={11}", "[PenInfo]", PenSerial, PenType, EventTime, ProductName, ReportVersion, PenID, HWVersion, SWVersion, BTAddress, VID, PID));
			}
			return 0;
		}

		/// <summary>
		/// On the first critical report for a serial, it requests that pen's remaining capacity on
		/// the UI thread under the stateSimbol lock and remembers the serial, so later critical
		/// reports from the same pen do nothing. Null serials are ignored.
		/// </summary>
		private int OnPenBatteryCritical(string PenSerial, byte PenType, long EventTime)
		{
			if (PenSerial != null)
			{
				if (Utils.GetDevMode)
				{
					this.WriteLog(string.Format("{0,-20} PenSerial={1}, PenType={2}, EventTime={3}", "[PenBatteryCritical]", PenSerial, PenType, EventTime));
				}

				// string.Compare against a null slot returns a non-zero value for a non-null
				// serial, so empty slots never match. For example, when all slots are null, serial
				// A passes, triggers a request and fills slot 1; a second report for A compares
				// equal to slot 1 and is skipped.
				if (string.Compare(PenSerial, this.BatteryCriticalPenSerial_1) != 0 && string.Compare(PenSerial, this.BatteryCriticalPenSerial_2) != 0 && string.Compare(PenSerial, this.BatteryCriticalPenSerial_3) != 0 && string.Compare(PenSerial, this.BatteryCriticalPenSerial_4) != 0 && string.Compare(PenSerial, this.BatteryCriticalPenSerial_5) != 0 && string.Compare(PenSerial, this.BatteryCriticalPenSerial_6) != 0)
				{
					Action action = () =>
					{
						lock (stateSimbol)
						{
							RequestRemainingBatteryCapacity(PenSerial);
						}
					};
					MainWindow.Instance.Dispatcher.Invoke(action);

					// Fills the first empty slot. Once all six are taken, each new serial
					// overwrites slot 6, so the sixth remembered pen can later trigger another
					// request.
					if (this.BatteryCriticalPenSerial_1 == null)
						this.BatteryCriticalPenSerial_1 = PenSerial;
					else if (this.BatteryCriticalPenSerial_2 == null)
						this.BatteryCriticalPenSerial_2 = PenSerial;
					else if (this.BatteryCriticalPenSerial_3 == null)
						this.BatteryCriticalPenSerial_3 = PenSerial;
					else if (this.BatteryCriticalPenSerial_4 == null)
						this.BatteryCriticalPenSerial_4 = PenSerial;
					else if (this.BatteryCriticalPenSerial_5 == null)
						this.BatteryCriticalPenSerial_5 = PenSerial;
					else
						this.BatteryCriticalPenSerial_6 = PenSerial;
				}
			}
			return 0;
		}

		/// <summary>
		/// Same once-per-serial capacity request as OnPenBatteryCritical, using its own six slots.
		/// A pen can therefore trigger one request for a warning and another for a critical report.
		/// </summary>
		private int OnPenBatteryWarning(string PenSerial, byte PenType, long EventTime)
		{
			if (PenSerial != null)
			{
				if (Utils.GetDevMode)
				{
					this.WriteLog(string.Format("{0,-20} PenSerial={1}, PenType={2}, EventTime={3}", "[PenBatteryWarning]", PenSerial, PenType, EventTime));
				}

				if (string.Compare(PenSerial, this.BatteryWarningPenSerial_1) != 0 && string.Compare(PenSerial, this.BatteryWarningPenSerial_2) != 0 && string.Compare(PenSerial, this.BatteryWarningPenSerial_3) != 0 && string.Compare(PenSerial, this.BatteryWarningPenSerial_4) != 0 && string.Compare(PenSerial, this.BatteryWarningPenSerial_5) != 0 && string.Compare(PenSerial, this.BatteryWarningPenSerial_6) != 0)
				{
					Action action = () =>
					{
						lock (stateSimbol)
						{
							RequestRemainingBatteryCapacity(PenSerial);
						}
					};
					MainWindow.Instance.Dispatcher.Invoke(action);

					if (this.BatteryWarningPenSerial_1 == null)
						this.BatteryWarningPenSerial_1 = PenSerial;
					else if (this.BatteryWarningPenSerial_2 == null)
						this.BatteryWarningPenSerial_2 = PenSerial;
					else if (this.BatteryWarningPenSerial_3 == null)
						this.BatteryWarningPenSerial_3 = PenSerial;
					else if (this.BatteryWarningPenSerial_4 == null)
						this.BatteryWarningPenSerial_4 = PenSerial;
					else if (this.BatteryWarningPenSerial_5 == null)
						this.BatteryWarningPenSerial_5 = PenSerial;
					else
						this.BatteryWarningPenSerial_6 = PenSerial;
				}
			}
			return 0;
		}

		/// <summary>
		/// Dev-mode logging only; congestion reports cause no other action.
		/// </summary>
		private int OnPenCongested(string PenSerial, byte PenType, long EventTime)
		{
			if (Utils.GetDevMode)
			{
				this.WriteLog(string.Format("{0,-20} PenSerial={1}, PenType={2}, EventTime={3}", "[PenCongested]", PenSerial, PenType, EventTime));
			}
			return 0;
		}

		/// <summary>
		/// Dev-mode logging only; decoding status reports cause no other action.
		/// </summary>
		private int OnPenDecodingStatus(string PenSerial, byte PenType, long EventTime, byte SeqNumber, byte DecodingStatusType)
		{
			if (Utils.GetDevMode)
			{
				this.WriteLog(string.Format("{0,-20} PenSerial={1}, PenType={2}, EventTime={3}, SeqNumber={4}, DecodingStatusType={5}", "[PenDecodingStatus]", PenSerial, PenType, EventTime, SeqNumber, DecodingStatusType));
			}
			return 0;
		}

		/// <summary>
		/// Dev-mode logging only; action-area reports cause no other action.
		/// </summary>
		private int OnPenActionArea(string PenSerial, byte PenType, long EventTime, byte PenDownSeqNumber, byte AreaType, ushort AreaValue)
		{
			if (Utils.GetDevMode)
			{
				this.WriteLog(string.Format("{0,-20} PenSerial={1}, PenType={2}, EventTime={3}, AreaType={4}, AreaValue={5}", "[PenActionArea]", PenSerial, PenType, EventTime, AreaType, AreaValue));
			}
			return 0;
		}

		/// <summary>
		/// Injects a pen down through the same path as a native one. PenType 255 keeps it out of
		/// the scenario log, and the sequence, tip and colour values are fixed. With a subscriber
		/// attached, the subscriber receives it instead of MainWindow.
		/// </summary>
		public void CallPenDownProcess(string PenSerial, long EventTime)
		{
			this.OnPenDown(PenSerial, 255, EventTime, 200, 1, true, 0, 0, 0, false);
		}

		/// <summary>
		/// Injects a move through OnNewCoordinate with PenType 255, a fixed sequence number and
		/// force 90; it is forwarded but not recorded.
		/// </summary>
		public void CallPenMoveProcess(string PenSerial, long EventTime, string Page, long AppX, long AppY)
		{
			this.OnNewCoordinate(PenSerial, 255, EventTime, Page, AppX, AppY, 200, 90);
		}

		/// <summary>
		/// Injects a pen up through OnPenUp with PenType 255 and a fixed sequence number; it is
		/// forwarded but not recorded.
		/// </summary>
		public void CallPenUpProcess(string PenSerial, long EventTime)
		{
			this.OnPenUp(PenSerial, 255, EventTime, 100, false);
		}

		/// <summary>
		/// Dev-mode logging only, like the other informational callbacks below that return 0
		/// without further action.
		/// </summary>
		private int OnPenStarted(string PenSerial, byte PenType, long EventTime)
		{
			if (Utils.GetDevMode)
			{
				this.WriteLog(string.Format("{0,-20} PenSerial={1}, PenType={2}, EventTime={3}", "[PenStarted]", PenSerial, PenType, EventTime));
			}
			return 0;
		}

		private int OnPenStartSend(string PenSerial, byte PenType, long EventTime)
		{
			if (Utils.GetDevMode)
			{
				this.WriteLog(string.Format("{0,-20} PenSerial={1}, PenType={2}, EventTime={3}", "[PenStartSend]", PenSerial, PenType, EventTime));
			}
			return 0;
		}

		/// <summary>
		/// Unlike the connect handlers there is no null-serial check here. MainWindow receives the
		/// AP pen type, the unsigned time and the reason byte, on the UI thread if UseInvoke is
		/// set.
		/// </summary>
		private int OnBTDisconnected(string PenSerial, byte PenType, long EventTime, byte Reason)
		{
			if (Utils.GetDevMode)
			{
				this.WriteLog(string.Format("{0,-20} PenSerial={1}, PenType={2}, EventTime={3}, Reason={4}", "[BTDisconnected]", PenSerial, PenType, EventTime, Reason));
			}

			if (RegHelper.Instance.UseInvoke)
			{
				Action action = () =>
				{
					MainWindow.Instance.gspm_BtDisconnected(PenSerial, AP_PEN_TYPE, (ulong)EventTime, Reason);
				};
				MainWindow.Instance.Dispatcher.Invoke(action);
			}
			else
			{
				MainWindow.Instance.gspm_BtDisconnected(PenSerial, AP_PEN_TYPE, (ulong)EventTime, Reason);
			}
			return 0;
		}

		private int OnCameraRestarted(string PenSerial, byte PenType, long EventTime, byte RestartTime)
		{
			if (Utils.GetDevMode)
			{
				this.WriteLog(string.Format("{0,-20} PenSerial={1}, PenType={2}, EventTime={3}, RestartTime={4}", "[CameraRestarted]", PenSerial, PenType, EventTime, RestartTime));
			}
			return 0;
		}

		/// <summary>
		/// The native ErrorCode is only logged. MainWindow always receives the fixed
		/// AP_PEN_ERROR_CODE, so every native error looks the same to it.
		/// </summary>
		private int OnPenError(int ErrorCode)
		{
			if (Utils.GetDevMode)
			{
				this.WriteLog(string.Format("{0,-20} ErrorCode={1}", "[PenError]", ErrorCode));
			}

			if (RegHelper.Instance.UseInvoke)
			{
				Action action = () =>
				{
					MainWindow.Instance.gspm_PenError2(AP_PEN_ERROR_CODE);
				};
				MainWindow.Instance.Dispatcher.Invoke(action);
			}
			else
			{
				MainWindow.Instance.gspm_PenError2(AP_PEN_ERROR_CODE);
			}
			return 0;
		}

		/// <summary>
		/// Eraser coordinates are only logged in dev mode; they do not reach MainWindow or the
		/// outside subscribers.
		/// </summary>
		private int OnNewEraserCoordinate(string PenSerial, byte PenType, long EventTime, string Page, long AppX, long AppY, byte SeqNumber, float DirX, float DirY)
		{
			if (Utils.GetDevMode)
			{
				this.WriteLog(string.Format("{0,-20} PenSerial={1}, PenType={2}, EventTime={3}, Page={4}, AppX={5}, AppY={6}, SeqNumber={7}, DirX={8}, DirY={9}", "[NewEraserCoordinate]", PenSerial, PenType, EventTime, Page, AppX, AppY, SeqNumber, DirX, DirY));
			}
			return 0;
		}

		private int OnReportBufferStatus(string PenSerial, byte PenType, long EventTime, byte BufferStatus)
		{
			if (Utils.GetDevMode)
			{
				this.WriteLog(string.Format("{0,-20} PenSerial={1}, PenType={2}, EventTime={3}, BufferStatus={4}", "[ReportBufferStatus]", PenSerial, PenType, EventTime, BufferStatus));
			}
			return 0;
		}

		private int OnReportSequenceStatus(string PenSerial, byte PenType, long EventTime, bool SeqeunceStatus, byte TransmittedSequence, byte ReceivedSequence, long TrafficDelayMillis)
		{
			if (Utils.GetDevMode)
			{
				this.WriteLog(string.Format("{0,-20} PenSerial={1}, PenType={2}, EventTime={3}, SeqeunceStatus={4}, TransmittedSequence={5}, ReceivedSequence={6}, TrafficDelayMillis={7}", "[ReportSequenceStatus]", PenSerial, PenType, EventTime, SeqeunceStatus, TransmittedSequence, ReceivedSequence, TrafficDelayMillis));
			}
			return 0;
		}

		/// <summary>
		/// Passes the capacity to MainWindow on the UI thread, then steps the button state: ×
		/// becomes blue ○, and ○ becomes green ●. For example, after a stop shows ×, two capacity
		/// reports move it to ○ and then ●. An existing ● or ▲ is left alone.
		/// </summary>
		private int OnRemainingBatteryCapacity(string PenSerial, byte PenType, long EventTime, byte Capacity)
		{
			if (Utils.GetDevMode)
			{
				this.WriteLog(string.Format("{0,-20} PenSerial={1}, PenType={2}, EventTime={3}, Capacity={4}", "[RemainingBatteryCapacity]", PenSerial, PenType, EventTime, Capacity));
			}

			Action action = () =>
			{
				lock (stateSimbol)
				{
					MainWindow.Instance.gspm_RemainingBatteryCapacity(PenSerial, AP_PEN_TYPE, (ulong)EventTime, Capacity);
					// × is checked first, so a text containing × never jumps straight to ● in a
					// single report.
					if (-1 < stateSimbol.IndexOf("×"))
					{
						stateSimbol = "AP Start [○]";
						this.stateBrush = Brushes.Blue;
						this.SetDisPlayState();
					}
					else if (-1 < stateSimbol.IndexOf("○"))
					{
						stateSimbol = "AP Start [●]";
						this.stateBrush = Brushes.Green;
						this.SetDisPlayState();
					}
				}
			};
			MainWindow.Instance.Dispatcher.Invoke(action);
			return 0;
		}

		private int OnMemoryFillLevel(string PenSerial, byte PenType, long EventTime, byte FillLevel)
		{
			if (Utils.GetDevMode)
			{
				this.WriteLog(string.Format("{0,-20} PenSerial={1}, PenType={2}, EventTime={3}, FillLevel={4}", "[MemoryFillLevel]", PenSerial, PenType, EventTime, FillLevel));
			}
			return 0;
		}

		private int OnClearStrokesStatus(string PenSerial, byte PenType, long EventTime, byte ClearStrokesStatusType)
		{
			if (Utils.GetDevMode)
			{
				this.WriteLog(string.Format("{0,-20} PenSerial={1}, PenType={2}, EventTime={3}, ClearStrokesStatusType={4}", "[ClearStrokesStatus]", PenSerial, PenType, EventTime, ClearStrokesStatusType));
			}
			return 0;
		}

		private int OnHoverModeReply(string PenSerial, byte Reply)
		{
			if (Utils.GetDevMode)
			{
				this.WriteLog(string.Format("{0,-20} PenSerial={1}, Reply={2}", "[HoverModeReply]", PenSerial, Reply));
			}
			return 0;
		}

		private int OnOperatingModeStatus(string PenSerial, byte OPMode)
		{
			if (Utils.GetDevMode)
			{
				this.WriteLog(string.Format("{0,-20} PenSerial={1}, OPMode={2}", "[OperatingModeStatus]", PenSerial, OPMode));
			}
			return 0;
		}

		/// <summary>
		/// Logs in dev mode, then calls MainWindow on the library's callback thread; UseInvoke is
		/// not consulted here.
		/// </summary>
		private int OnFactoryResetReply(string PenSerial, byte Reply)
		{
			if (Utils.GetDevMode)
			{
				this.WriteLog(string.Format("{0,-20} PenSerial={1}, Reply={2}", "[FactoryResetReply]", PenSerial, Reply));
			}
			MainWindow.Instance.gspm_FactoryResetReply(PenSerial, Reply);
			return 0;
		}

		private int OnSoundControlReply(string PenSerial, byte AllSoundStatus, byte SleepSoundStatus)
		{
			if (Utils.GetDevMode)
			{
				this.WriteLog(string.Format("{0,-20} PenSerial={1}, AllSoundStatus={2}, SleepSoundStatus={3}", "[SoundControlReply]", PenSerial, AllSoundStatus, SleepSoundStatus));
			}
			return 0;
		}

		/// <summary>
		/// Drops every outside subscriber of the three pen events at once. Afterwards, native pen
		/// down, move and up go back to scenario recording and MainWindow, and ListFlush finds null
		/// delegates.
		/// </summary>
		public void RemoveEvent()
		{
			m_OnPenDownEventCallback = null;
			m_OnPenUpEventCallback = null;
			m_OnNewCoordinateEventCallback = null;
		}

		/// <summary>
		/// Checks only the pen-down subscriber; the move and up events can still have subscribers
		/// when this returns true.
		/// </summary>
		public static bool IsOnPenDownEventNull()
		{
			return m_OnPenDownEventCallback == null;
		}
	}
}
