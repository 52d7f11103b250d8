/*
 * Consistent hashing: each node stands at REPLICAS points of a ring of 32-bit MurmurHash2 values
 * (the hashes of its hash code and replica number), and a key belongs to the first node point at
 * or after the key's hash, going round. Removing a node moves only its own keys to the nodes that
 * follow. GetNode on an empty ring throws IndexOutOfRangeException.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class ConsistentHash<T>
{
	const int REPLICAS = 100;

	readonly SortedDictionary<uint, T> ring = new SortedDictionary<uint, T>();
	uint[] points = new uint[0];

	public void Init(IEnumerable<T> nodes)
	{
		foreach (T node in nodes)
		{
			for (int i = 0; i < REPLICAS; i++)
			{
				ring[Hash(node.GetHashCode() + ":" + i)] = node;
			}
		}
		points = new List<uint>(ring.Keys).ToArray();
	}

	public T GetNode(string key)
	{
		int index = Array.BinarySearch(points, Hash(key));
		if (index < 0)
		{
			index = ~index;
			if (index == points.Length)
			{
				index = 0;
			}
		}
		return ring[points[index]];
	}

	public void Remove(T node)
	{
		foreach (uint point in points)
		{
			if (EqualityComparer<T>.Default.Equals(ring[point], node))
			{
				ring.Remove(point);
			}
		}
		points = new List<uint>(ring.Keys).ToArray();
	}

	static uint Hash(string key)
	{
		return MurmurHash2.Hash(Encoding.UTF8.GetBytes(key));
	}
}
