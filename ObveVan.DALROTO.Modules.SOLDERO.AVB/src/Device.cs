/*
 * Represents one discovered AVB unit: its discovery fields stay as raw bytes in a name-keyed
 * dictionary, and IP, MAC and Name decode or encode those bytes on every access. The nested
 * StreamInformation parses a stream-information block into its own dictionary, using keys that
 * carry the stream and channel-pair indexes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Net.Sockets;

using ObveVan.DALROTO.Objects;
using static ObveVan.DALROTO.Objects.Device;

namespace ObveVan.DALROTO.Modules.SOLDERO.AVB
{
  public class Device : DALROTOObject
  {
    #region Properties

    public string IP
    {
      get
      {
        // Bytes are formatted with "{0}." and the trailing dot is trimmed, giving dotted decimal.
        return Message.Format.Content.AsString(this._DiscoveryContents["IP Address"], "{0}.").TrimEnd(".".ToCharArray());
      }
      set
      {
        // Convert.ToByte throws for a part that is not a number or lies outside 0 to 255, and it
        // does so before the stored bytes are replaced.
        this._DiscoveryContents["IP Address"] = value.Split(".".ToCharArray()).Select(s => Convert.ToByte(s)).ToArray();
      }
    }

    public string MAC
    {
      get
      {
        return Message.Format.Content.AsString(this._DiscoveryContents["MAC Address"], "{0:X2}");
      }
    }

    private int _Checksum = 0;
    public int Checksum
    {
      get { return this._Checksum; }
      set 
      { 
        this._Checksum = value; 
      }
    }

    private int _Age = 5000;
    public int Age
    {
      get { return this._Age; }
      set { this._Age = value; }
    }

    private string _Name = null;
    public string Name
    {
      get
      {
        // The text is cut to the count in "Name Length", and Substring throws if that count
        // exceeds the text.
        return Message.Format.Content.AsCharString(this._DiscoveryContents["Name"]).Substring(0, Message.Format.Content.AsInt(this.DiscoveryContents["Name Length"]));
      }
      set
      {
        // Each character becomes one byte, and Convert.ToByte throws for characters above 255.
        this._DiscoveryContents["Name"] = ((IEnumerable<char>)value).Select(c => Convert.ToByte(c)).ToArray();
      }
    }

    private bool _IsTalker = false;
    public bool IsTalker
    {
      get { return this._IsTalker; }
      set { this._IsTalker = value; }
    }

    private bool _IsListener = false;
    public bool IsListener
    {
      get { return this._IsListener; }
      set { this._IsListener = value; }
    }

    private int _InputMeter1 = 0;
    public int InputMeter1
    {
      get { return this._InputMeter1; }
      set { this._InputMeter1 = value; }
    }

    private int _InputMeter2 = 0;
    public int InputMeter2
    {
      get { return this._InputMeter2; }
      set { this._InputMeter2 = value; }
    }

    private int _OutputMeter1 = 0;
    public int OutputMeter1
    {
      get { return this._OutputMeter1; }
      set { this._OutputMeter1 = value; }
    }

    private int _OutputMeter2 = 0;
    public int OutputMeter2
    {
      get { return this._OutputMeter2; }
      set { this._OutputMeter2 = value; }
    }

    private int _Peak = -100;
    public int Peak
    {
      get { return this._Peak; }
      set { this._Peak = value; }
    }

    public TcpClient TCPClient = new TcpClient();

    private Dictionary<string, byte[]> _DiscoveryContents = new Dictionary<string, byte[]>();
    public Dictionary<string, byte[]> DiscoveryContents
    {
      get { return this._DiscoveryContents; }
      // The old dictionary is cleared before it is dropped, so any other holder of that reference
      // sees it empty; the new dictionary is held, not copied.
      set
      {
        this._DiscoveryContents.Clear();
        this._DiscoveryContents = value;
      }
    }
    #endregion

    #region Constructor

    public Device(Dictionary<string, byte[]> _discovery_contents)
    {
      this.DiscoveryContents = _discovery_contents;
      this.RegistryObject = new RegistryObject(this, "MAC", SystemRegistry.Instance, "");
    }
    #endregion

    #region Stream Info

    /// <summary>
    /// Keys look like "Stream.1.Id" and "Stream.1.Channel Pair.0.Talker"; streams count from 1 and
    /// channel pairs from 0.
    /// </summary>
    public class StreamInformation
    {
      private Dictionary<string, byte[]> _Contents = new Dictionary<string, byte[]>();
      public Dictionary<string, byte[]> Contents { get { return this._Contents; } set { this._Contents.Clear(); this._Contents = value; } }

      public StreamInformation()
      {
      }

      public StreamInformation(Dictionary<string, byte[]> _contents)
      {
        this.Contents = _contents;
      }

      public void SetContents(byte[] _stream_information)
      {
        // Null input leaves the contents as they were, and keys from an earlier, larger block are
        // never removed.
        if (_stream_information == null) return;

        // A 2-byte capacity comes first, then a 2-byte stream count, and the stream records start
        // at byte 4.
        this.Contents["Stream Capacity"] = Message.Format.Content.GetValue(_stream_information, 0, 2);


        byte[] _count_bytes = Message.Format.Content.GetValue(_stream_information, 2, 2);
        this.Contents["Stream Count"] = _count_bytes;
        int _offset = 0;
        int _count = Message.Format.Content.AsInt(_count_bytes);
        for (int s = 1; s <= _count; s++)
        {
          // Each record sits at 4 + _offset: an 8-byte Id, a 6-byte MAC at 12 + _offset, a 3-byte
          // channel count at 21 + _offset, then 2-byte talker/listener pairs from 24 + _offset.
          this.Contents[string.Concat("Stream.", s, ".Id")] = Message.Format.Content.GetValue(_stream_information, 4 + _offset, 8);
          this.Contents[string.Concat("Stream.", s, ".MAC")] = Message.Format.Content.GetValue(_stream_information, 12 + _offset, 6);
          _count_bytes = Message.Format.Content.GetValue(_stream_information, 21 + _offset, 3);
          this.Contents[string.Concat("Stream.", s, ".Channel Count")] = _count_bytes;
          int _channel_offset = 0;
          int _channel_count = Message.Format.Content.AsInt(_count_bytes);
          for (int c = 0; c < _channel_count; c++)
          {
            this.Contents[string.Concat("Stream.", s, ".Channel Pair.", c, ".Talker")] = Message.Format.Content.GetValue(_stream_information, 24 + _offset + _channel_offset, 1);
            this.Contents[string.Concat("Stream.", s, ".Channel Pair.", c, ".Listener")] = Message.Format.Content.GetValue(_stream_information, 25 + _offset + _channel_offset, 1);
            _channel_offset += 2;
          }

          // A record is 20 bytes plus its pairs, padded to a multiple of 4: with 3 pairs that is
          // 20 + 6 + 2 = 28, so the second Id starts at byte 32.
          _offset += 20 + _channel_offset;
          if (_channel_offset % 4 > 0)
          {
            _offset += 4 - (_channel_offset % 4);
          }
        }
      }
    }
    #endregion
  }
}
