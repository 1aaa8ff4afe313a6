// Stand-in for CRI ADX2's CriAtomExLatencyEstimator and CriAtomExSequencer: the output latency estimate, finished at once with 0 latency, and the sequence event callback, kept and never called (nothing plays).
public static class CriAtomExLatencyEstimator
{
	public enum Status
	{
		Stop,
		Done,
		Error,
	}

	public struct EstimatorInfo
	{
		public Status status;
		/// <summary>Microseconds.</summary>
		public uint estimated_latency;
	}

	static Status _status = Status.Stop;

	/// <summary>Starts the estimate, which is done at once: 0 latency.</summary>
	public static void InitializeModule()
	{
		_status = Status.Done;
	}

	public static void FinalizeModule()
	{
		_status = Status.Stop;
	}

	public static EstimatorInfo GetCurrentInfo()
	{
		return new EstimatorInfo { status = _status, estimated_latency = 0 };
	}
}

public static class CriAtomExSequencer
{
	public delegate void EventCbFunc(string eventParamsString);

	public static EventCbFunc eventCallback;
	public static string separator;

	public static void SetEventCallback(EventCbFunc func, string separator)
	{
		eventCallback = func;
		CriAtomExSequencer.separator = separator;
	}
}
