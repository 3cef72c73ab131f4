using System.Collections;
using System.Collections.Generic;

namespace ElviRa.Web.Util
{
	/// <summary>
	/// Cache superclass for holding objects being concurrently accessed. Clients access objects using
	/// the indexer with a unique key value, whereupon either the currently cached object is returned, or
	/// a new instance is constructed through the Load method and cached for subsequent access.
	/// Note that implementations of <see cref="Cache{K, V}"/> may flush the cache at any time and the client should make no assumptions
	/// about ownership or existence of returned values other than above.
	/// Thread-safety: <see cref="Cache{K, V}"/> implementations of the Load method should not access the indexer 
	/// since that would risk deadlock.
	/// </summary>
	public abstract class Cache<K, V> where V : class
	{
		private readonly IDictionary _data;

		/// <summary>
		/// Default constructor which sets the equality algorithm to <see cref="EqualityComparer{T}.Default"/> 
		/// of the defined key type. 
		/// </summary>
		protected Cache() : this(EqualityComparer<K>.Default) {}

		/// <summary>
		/// Constructor which defines the equality algorithm of this cache's keys. Some applications
		/// like Dimension matching require custom equality methods with distint hash functions.
		/// </summary>
		protected Cache(IEqualityComparer keyComparer)
		{
			// The Hashtable allows one writer alongside many readers, so unlocked reads are
			// allowed and only inserts take SyncRoot.
			_data = new Hashtable(keyComparer);
		}

		/// <summary>
		/// Indexer used by clients to request copies of the values under the client defined key. If no
		/// current value is cached for the specified key, the Load method is called to construct 
		/// a new instance which is then cached and returned.
		/// </summary>
		public V this[K key]
		{
			get
			{
				Node node = GetNode(key);
				return GetValue(node, key);
			}
		}

		/// <summary>
		/// Double-checked: the second read under the lock stops two threads from adding a node for
		/// the same key.
		/// </summary>
		private Node GetNode(K key) 
		{	
			Node node = (Node)_data[key];
			if(node == null) 
			{
				lock(SyncRoot) 
				{
					node = (Node)_data[key];
					if(node == null) 
						_data.Add(key, node = new Node());
				}
			}
			return node;
		}

		/// <summary>
		/// The lock is per node, so slow loads of different keys run at the same time and one key
		/// is loaded once.
		/// </summary>
		private V GetValue(Node node, K key)
		{
			V value = node.Value;
			if(value == null) 
			{
				lock(node) 
				{
					value = node.Value;
					if(value == null)
						node.Value = value = Load(key);
				}
			}
			return value;
		}

		/// <summary>
		/// Method to load a new value for the requested key. This method should not access the this[key] indexer
		/// since that would risk a deadlock.
		/// </summary>
		protected abstract V Load(K key);

		/// <summary>
		/// Flushes the value associated with the specified key from the cache.
		/// </summary>
		protected void Remove(K key) 
		{
			// Only the value is cleared; the node stays, so the next access reloads it under the
			// same node lock.
			Node node = (Node)_data[key];
			if(node != null)
				node.Value = default(V);
		}

		/// <summary>
		/// Flushes all values from the cache.
		/// </summary>
		protected void Clear() 
		{
			lock(SyncRoot) 
			{
				// Drops the nodes themselves; callers still holding an old node can fill it, but
				// that value is no longer reachable.
				_data.Clear();
			}
		}

		protected object SyncRoot
		{
			get { return _data; }
		}

		private class Node
		{
			public V Value;
		}
	}
}
