namespace com.google.zxing.common
{
	
	/// <summary> Implementations return whether o1 is less than (&lt;), equal to (=), or
	/// greater than (&gt;) o2. This is a copy of java.util.Comparator from Java 6 since
	/// Java 5 does not offer this by default.
	/// 
	/// </summary>
	public interface Comparator
	{
		/// <summary> Compares its two arguments for order. Returns a negative integer,
		/// zero, or a positive integer as the first argument is less than, equal
		/// to, or greater than the second.</summary>
		int compare(System.Object o1, System.Object o2);
	}
}
