namespace com.CYNORIX.Common.Collections
{
	/// <summary>
	/// Collection helpers for plain arrays.
	/// </summary>
	public static class ArrayExtensions
	{
		public static bool Contains<T>(this T[] array, T item)
		{
			return System.Array.IndexOf(array, item) >= 0;
		}
	}
}
