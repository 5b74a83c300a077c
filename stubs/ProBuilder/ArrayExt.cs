// Stand-in for ProBuilder2.Common's array helper RemoveAt (returns a copy without the element).
using System;

namespace ProBuilder2.Common
{
	public static class ArrayExt
	{
		public static T[] RemoveAt<T>(this T[] array, int index)
		{
			var result = new T[array.Length - 1];
			Array.Copy(array, 0, result, 0, index);
			Array.Copy(array, index + 1, result, index, array.Length - index - 1);
			return result;
		}
	}
}
