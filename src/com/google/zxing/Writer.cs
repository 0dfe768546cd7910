namespace com.google.zxing
{
	using ByteMatrix = com.google.zxing.common.ByteMatrix;
	
	/// <summary> The base class for all objects which encode/generate a barcode image.
	/// 
	/// </summary>
	public interface Writer
	{
		/// <summary> Encode a barcode using the default settings.
		/// 
		/// </summary>
		/// <param name="contents">The contents to encode in the barcode
		/// </param>
		/// <param name="format">The barcode format to generate
		/// </param>
		/// <param name="width">The preferred width in pixels
		/// </param>
		/// <param name="height">The preferred height in pixels
		/// </param>
		/// <returns> [][] of booleans representing the result. Note:
		/// because the way the underlying algorithms work, the returned matrix
		/// may have different dimensions than the supplied width or height.
		/// </returns>
		/// <exception cref="System.ArgumentException">if the Writer cannot encode the contents, or the 
		/// parameters are invalid
		/// </exception>
		ByteMatrix encode(System.String contents, BarcodeFormat format, int width, int height);
		
		/// <summary> Encode a barcode given a set of hints.
		/// 
		/// </summary>
		/// <param name="contents">The contents to encode in the barcode
		/// </param>
		/// <param name="format">The barcode format to generate
		/// </param>
		/// <param name="width">The preferred width in pixels
		/// </param>
		/// <param name="height">The preferred height in pixels
		/// </param>
		/// <param name="hints">Additional parameters to supply to the encoder
		/// 
		/// </param>
		/// <returns> [][] of booleans representing the result. Note: the returned
		/// matrix may have different dimensions than the supplied width or
		/// height.
		/// 
		/// </returns>
		/// <exception cref="System.ArgumentException">if the Writer cannot encode the contents, or the 
		/// parameters are invalid
		/// </exception>
		ByteMatrix encode(System.String contents, BarcodeFormat format, int width, int height, System.Collections.Hashtable hints);
	}
}
