/*
 * Tree addressed by key paths, where each node is a dictionary of child nodes plus an optional
 * data value. Reads walk the path from the root. Writes create missing nodes under a per-node lock
 * and dispose any IDisposable value they replace. A subtree shares its nodes with the tree it came
 * from, and StringKeyTree takes dot-separated paths and records every path written.
 */
using System;
using System.Collections.Generic;

namespace ObveVan.DALROTO.Objects
{
	public class KeyTree<TKey, TData>
	{
		#region Constructor
		public KeyTree()
		{
			_RootNode = new Node<TData>();
		}

		private KeyTree(Node<TData> _root_node)
		{
			_RootNode = _root_node;
		}
		#endregion

		#region Public Properties
		public TData Data
		{
			get
			{
				return _RootNode.Data;
			}
		}

		public IEnumerable<TKey> Keys
		{
			get
			{
				return _RootNode.Keys;
			}
		}

		/// <summary>
		/// Returns the first non-null Data met along the path, so a value set at a prefix shadows
		/// deeper ones: with data at "a", reading "a.b" returns it. A missing key gives default,
		/// and an empty path gives the root's Data.
		/// </summary>
		public TData this[TKey[] _keys]
		{
			get
			{
				Node<TData> node = _RootNode;
				foreach (var key in _keys)
				{
					node = node[key];
					if (node == null)
						return default(TData);
					else if (node.Data != null)
						return node.Data;
				}
				return node.Data;
			}
			set
			{
				var node = _RootNode;
				foreach (var key in _keys)
				{
					lock (node)
					{
						if (!node.ContainsKey(key))
							node.Add(key, new Node<TData>());
					}
					node = node[key];
				}

				// The replaced value is disposed before the new one is stored.
				if (node.Data is IDisposable)
				{
					(node.Data as IDisposable).Dispose();
					node.Data = default(TData);
				}
				node.Data = value;
			}
		}
		#endregion

		#region 
		/// <summary>
		/// The returned tree wraps the existing node, so writes through it change this tree. Null
		/// if any key is missing.
		/// </summary>
		public KeyTree<TKey, TData> GetSubTree(TKey[] _keys)
		{
			Node<TData> sub_node = _RootNode;
			foreach (var key in _keys)
			{
				sub_node = sub_node[key];
				if (sub_node == null)
					return null;
			}
			return new KeyTree<TKey, TData>(sub_node);
		}

		/// <summary>
		/// Collects the Data of each node along the path, defaults included, and stops at the first
		/// missing key. The root's own Data is never added.
		/// </summary>
		public List<TData> GetList(TKey[] _keys)
		{
			List<TData> list = new List<TData>();

			Node<TData> sub_node = _RootNode;
			foreach (var key in _keys)
			{
				sub_node = sub_node[key];
				if (sub_node == null)
					break;

				list.Add(sub_node.Data);
			}
			return list;
		}
		#endregion

		#region Private Classes
		private class Node<T> : Dictionary<TKey, Node<T>>
		{
			public T Data { get; set; }

			public Node()
			{
				Data = default(T);
			}

			#region Private Properties
			new public Node<T> this[TKey key]
			{
				get
				{
					// Locks the node, matching the lock the setter holds while adding children.
					lock (this)
					{
						if (base.ContainsKey(key))
							return base[key];
						return null;
					}
				}
			}
			#endregion
		}

		#region Private Fields
		private Node<TData> _RootNode;
		#endregion
		#endregion
	}

	public class StringKeyTree<TData> : KeyTree<string, TData>
	{
		public TData this[string _keys]
		{
			get
			{
				return this[_keys.Split('.')];
			}
			set
			{
				this[_keys.Split('.')] = value;
				// Adds the path on every write, so writing the same path twice lists it twice.
				_KeyNames.Add(_keys);
			}
		}

		public List<string> KeyNames
		{
			get
			{
				return _KeyNames;
			}
		}

		public new KeyTree<string, TData> GetSubTree(string _keys)
		{
			return GetSubTree(_keys.Split('.'));
		}

		public new List<TData> GetList(string _keys)
		{
			return GetList(_keys.Split('.'));
		}

		private List<string> _KeyNames = new List<string>();
	}
}
