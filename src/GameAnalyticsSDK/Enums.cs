namespace GameAnalyticsSDK
{
	/// <summary>
	/// Resource flow type enum.
	/// </summary>
	public enum GAResourceFlowType
	{
		/// <summary>
		/// This value is in progress.
		/// </summary>
		Undefined, 
		/// <summary>
		/// Source event indicates new resource flowing in into participant.
		/// </summary>
		Source, 
		/// <summary>
		/// Sink event indicates that resource has been consumed.
		/// </summary>
		Sink
	};
    
	/// <summary>
	/// Progression status enum.
	/// </summary>
	public enum GAProgressionStatus
	{
		/// <summary>
		/// This progression is undefined.
		/// </summary>
		Undefined,
		/// <summary>
		/// Progression start event.
		/// </summary>
		Start, 
		/// <summary>
		/// Progression complete event.
		/// </summary>
		Complete, 
		/// <summary>
		/// Progression fail event.
		/// </summary>
		Fail
	};
    
    /// <summary>
    /// Undefined comes first, so the default value is Undefined.
    /// </summary>
    public enum GAGender {
        Undefined,
        male,
        female
    };
    
    /// <summary>
    /// Undefined is 0, so an unset severity is Undefined rather than Debug.
    /// </summary>
    public enum GAErrorSeverity {
        Undefined,
        Debug,
        Info,
        Warning,
        Error,
        Critical
    };
}
