/*
 * Parses incoming byte buffers into named results using an ordered list of byte-pattern rules that
 * subclasses supply. GetResults tries the rules in order against the front of the buffer, keeps
 * the first match and removes its bytes through the ref parameter, repeating until the buffer is
 * empty or nothing matches. A rule is a fixed prefix, optionally followed by a payload and fixed
 * end bytes. Payload bytes equal to 0xFC are skipped unless the related device is an Iconyx.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObveVan.DALROTO.Objects
{
	public class Protocol : DALROTOObject
	{
#region Constructor

		public Protocol()
		{
			RegistryObject = new RegistryObject(this, "", SystemRegistry.Instance);
		}
#endregion
#region Public Classes

		public class Format : List<Format.Rule>
		{
#region Public Methods

			public void AddRule(Rule _rule)
			{
				Add(_rule);
			}
#endregion
#region Public Classes

			public class Result
			{
				public string Name;
				public List<byte> Data = new List<byte>();
			}

			public class Rule
			{
				public string Name;
				public byte[] Bytes;
				public byte[] EndBytes;
				public int DataLength;
				public int Length;

				public Rule(string _name, byte[] _bytes, int _data_length = 0, byte[] _end_bytes = null)
				{
					Name = _name;
					Bytes = _bytes;
					DataLength = _data_length;
					EndBytes = _end_bytes;

					// Without EndBytes, DataLength is ignored and only the prefix is matched. A
					// 3-byte prefix, 6 data bytes and 1 end byte give a Length of 10.
					Length = EndBytes == null ? Bytes.Length : Bytes.Length + DataLength + EndBytes.Length;
				}

				/// <summary>
				/// On mismatch or short input, returns a Result with a null Name and leaves _bytes
				/// untouched. On a match it sets Name and removes the matched bytes.
				/// </summary>
				public Result GetResult(ref byte[] _bytes, bool _is_0xFC)
				{
					Result result = new Result();
					int i = 0;
					for (int length = Length; i < length; ++i)
					{
						if (i >= _bytes.Length) return result;
						if (i < Bytes.Length) { if (_bytes[i] != Bytes[i]) return result; }
						else if (i >= Bytes.Length && i < length - EndBytes.Length)
						{
							// Each skipped 0xFC widens the window by one, so escapes are not
							// counted in DataLength. A payload of 01 FC 02 yields 01 02, and the
							// end-byte check shifts with it.
							if (_is_0xFC && _bytes[i] == 0xFC)
							{
								length++;
							}
							else
							{
								result.Data.Add(_bytes[i]);
							}
						}
						else if (_bytes[i] != EndBytes[EndBytes.Length - (length - i)]) return result;
					}
					result.Name = Name;
					_bytes = _bytes.Skip(i).ToArray();
					return result;
				}
			}
#endregion
#region Special members

			private System.Action _Action;
#endregion
		}

		public List<Format.Result> GetResults(ref byte[] _data)
		{
			List<Format.Result> results = new List<Format.Result>();

			// Stops when the data is used up or no rule matches the front. Unmatched bytes stay in
			// _data for the caller.
			while (_data.Length != 0)
			{
				bool found_result = false;
				foreach (Format.Rule rule in _Format)
				{
					// Requires a Device related at index 0, and is read again for every rule
					// tried.
					var has_fc_escape_characters = !(GetRelatedObject(typeof(Device), 0).Data as Device).IsIconyx;
					var new_result = rule.GetResult(ref _data, has_fc_escape_characters);
					if (!string.IsNullOrEmpty(new_result.Name))
					{
						found_result = true;
						results.Add(new_result);
						break;
					}
				}
				if (!found_result && _data.Length != 0)
				{
					break;
				}
			}

			return results;
		}

		/// <summary>
		/// First throws InvalidOperationException when no rule has that name.
		/// </summary>
		public Format.Rule GetRule(string _name)
		{
			return _Format.First((Format.Rule rule) => rule.Name == _name);
		}
#endregion
#region Private Members

		protected Format _Format;
#endregion
	}
}
