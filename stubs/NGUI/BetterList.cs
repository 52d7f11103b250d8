/*
 * Stands in for NGUI's BetterList<T>: a growable list that exposes its backing array (buffer) and
 * the number of items in use (size), so callers can loop over buffer without copying.
 */
public class BetterList<T>
{
	public T[] buffer;
	public int size = 0;

	public void Add(T item)
	{
		if (buffer == null)
		{
			buffer = new T[8];
		}
		else if (size == buffer.Length)
		{
			System.Array.Resize(ref buffer, size * 2);
		}
		buffer[size++] = item;
	}
}
