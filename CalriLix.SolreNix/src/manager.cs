/*
 * Lists adapter names from native code and opens adapters by name, keeping one Adapter per name in
 * a dictionary until close empties it. StringVector is a read-only, bounds-checked wrapper over a
 * string array returned to COM callers.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace CalriLix.SolreNix
{
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public class StringVector
	{
		/// <summary>
		/// Keeps the caller's array as it is, without copying it.
		/// </summary>
		protected internal StringVector(string[] values)
		{
			this.stringValues = values;
		}

		public StringVector()
		{
			this.stringValues = new string[0];
		}

		public int length
		{
			get { return this.stringValues.Length; }
		}

		public string this[int index]
		{
			get
			{
				// Valid indexes run from 0 to length - 1; with an empty array every index throws.
				if (index < 0 || index >= this.stringValues.Length) {
					throw new IndexOutOfRangeException();
				}
				else {
					return this.stringValues[index];
				}
			}
		}

		/// <summary>
		/// Same bounds check and result as the indexer, offered as a method.
		/// </summary>
		public string at(int index)
		{
			if (index < 0 || index >= this.stringValues.Length) {
				throw new IndexOutOfRangeException();
			}
			else {
				return this.stringValues[index];
			}
		}

		private string[] stringValues;
	}

	[ClassInterface(ClassInterfaceType.AutoDual)]
	public partial class Manager
	{
		public Manager()
		{
			this.adapterDictionary = new Dictionary<string, Adapter>();
		}

		/// <summary>
		/// Every read asks native code for the list anew, so two reads can differ.
		/// </summary>
		public StringVector adapters
		{
			get
			{
				return this.GetAdapters();
			}
		}

		public unsafe Adapter adapter_get(string name)
		{
			Adapter adapter;
			// Each adapter is opened once; later calls return the same wrapper.
			if (!this.adapterDictionary.TryGetValue(name, out adapter))
			{
				adapter = new Adapter(SolreNix.pa_cn_adapter_open(name));
				this.adapterDictionary[name] = adapter;
			}
			return adapter;
		}

		protected StringVector GetAdapters()
		{
			return new StringVector(SolreNix.pa_cn_adapters());
		}

		public void show_console()
		{
			SolreNix.AllocConsole();
		}

		/// <summary>
		/// Disposes only the cached adapters that implement IDisposable, then clears the cache so a
		/// later adapter_get opens the adapter again.
		/// </summary>
		public void close()
		{
			foreach (KeyValuePair<string, Adapter> pair in this.adapterDictionary)
			{
				Adapter adapter = pair.Value;
				if (adapter != null) {
					IDisposable disposeAdapter = adapter as IDisposable;
					if (disposeAdapter != null) {
						disposeAdapter.Dispose();
					}
				}
			}

			this.adapterDictionary.Clear();
		}

		protected Dictionary<string, Adapter> adapterDictionary;
	}
}
