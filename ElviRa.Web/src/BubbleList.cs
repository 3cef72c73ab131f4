/*
 * Maps each key to an ArrayList of distinct entries and never adds the same entry twice under one
 * key. Removing a key's last entry through Remove(key, entry) drops the key, so ContainsKey
 * reports false for it afterwards.
 */
using System;
using System.Collections;

namespace ElviRa.Web
{
	public class BubbleList
	{
		public static BubbleList Empty = new BubbleList();
		private Hashtable _items;
		public BubbleList()
		{
			_items = new Hashtable();
		}

		public int Count
		{
			get
			{
				return _items.Count;
			}
		}

		public void Add(object key, object entry)
		{
			ArrayList list = (ArrayList)_items[key];
			if(list == null)
			{
				list = new ArrayList();
				list.Add(entry);
				_items.Add(key, list);
				return;
			}
			if(list.Contains(entry))
				return;

			list.Add(entry);
			_items[key] = list;
		}

		public void Remove(object key, object entry)
		{
			ArrayList list = (ArrayList)_items[key];
			if(list == null)
				return;

			if(list.Contains(entry))
				list.Remove(entry);

			if(list.Count == 0)
				_items.Remove(key);
			else
				_items[key] = list;
		}

		public void Remove(object key)
		{
			_items.Remove(key);
		}

		public ArrayList this[object key]
		{
			get
			{
				// Returns null for an unknown key; for a known key it returns the stored list
				// itself, so changes to it affect this BubbleList.
				return (ArrayList)_items[key];
			}
		}

		public bool ContainsKey(object key)
		{
			if(_items[key] != null)
				return true;

			return false;		
		}

		public bool ContainsEntry(object key, object entry)
		{
			ArrayList list = (ArrayList)_items[key];
			if(list == null)
				return false;

			if(list.Contains(entry))
				return true;

			return false;
		}

	}
}
