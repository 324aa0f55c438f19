// Part of the NGUI replacement (nothing is drawn; widgets hold their values): BetterList<T>, a plain growable list.
using System;
using System.Collections.Generic;

public class BetterList<T>
{
	public delegate int CompareFunc(T left, T right);

	public T[] buffer;
	public int size = 0;

	public T this[int i]
	{
		get { Check(i); return buffer[i]; }
		set { Check(i); buffer[i] = value; }
	}

	void Check(int i)
	{
		if (buffer == null || i < 0 || i >= buffer.Length) throw new ArgumentOutOfRangeException(nameof(i), i, "BetterList index out of range (size " + size + ")");
	}

	void Grow()
	{
		T[] next = new T[buffer == null ? 32 : Math.Max(buffer.Length * 2, 32)];
		if (buffer != null && size > 0) Array.Copy(buffer, next, size);
		buffer = next;
	}

	public IEnumerator<T> GetEnumerator()
	{
		for (int i = 0; i < size; ++i) yield return buffer[i];
	}

	public void Add(T item)
	{
		if (buffer == null || size == buffer.Length) Grow();
		buffer[size++] = item;
	}

	public void Insert(int index, T item)
	{
		if (index < 0 || index >= size) { Add(item); return; }
		if (size == buffer.Length) Grow();
		Array.Copy(buffer, index, buffer, index + 1, size - index);
		buffer[index] = item;
		++size;
	}

	public int IndexOf(T item)
	{
		if (buffer == null) return -1;
		EqualityComparer<T> eq = EqualityComparer<T>.Default;
		for (int i = 0; i < size; ++i) if (eq.Equals(buffer[i], item)) return i;
		return -1;
	}

	public bool Contains(T item) { return IndexOf(item) >= 0; }

	public bool Remove(T item)
	{
		int i = IndexOf(item);
		if (i < 0) return false;
		RemoveAt(i);
		return true;
	}

	public void RemoveAt(int index)
	{
		if (buffer == null || index < 0 || index >= size) return;
		--size;
		Array.Copy(buffer, index + 1, buffer, index, size - index);
		buffer[size] = default(T);
	}

	/// <summary>Removes and returns the last item (default when empty).</summary>
	public T Pop()
	{
		if (buffer == null || size == 0) return default(T);
		T item = buffer[--size];
		buffer[size] = default(T);
		return item;
	}

	public void Clear()
	{
		// Unlike NGUI's BetterList, whose Clear only sets size to 0, this stub also resets every
		// slot of buffer to default, so the cleared items are no longer referenced; the buffer
		// keeps its length.
		if (buffer != null) Array.Clear(buffer, 0, buffer.Length);
		size = 0;
	}

	public T[] ToArray()
	{
		T[] copy = new T[size];
		if (size > 0) Array.Copy(buffer, copy, size);
		return copy;
	}

	/// <summary>Stable sort (equal items keep their order).</summary>
	public void Sort(CompareFunc comparer)
	{
		for (int i = 1; i < size; ++i)
		{
			T item = buffer[i];
			int j = i - 1;
			while (j >= 0 && comparer(buffer[j], item) > 0) { buffer[j + 1] = buffer[j]; --j; }
			buffer[j + 1] = item;
		}
	}
}
