namespace com.google.zxing
{
	/// <summary> Callback which is invoked when a possible result point is found.
	/// </summary>
	public interface ResultPointCallback
	{
		/// <summary>
		/// Called for each candidate point as it turns up, before any final result exists.
		/// </summary>
		void foundPossibleResultPoint(ResultPoint point);
	}
}
