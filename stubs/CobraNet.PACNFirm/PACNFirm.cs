// Stand-in for the outside library CobraNet.PACNFirm: firmware files for CobraNet units, reading a
// unit's firmware state, downloading firmware and saving DSP settings to flash. Firmware versions
// are the *.bin files of the folder given to Updater.init; units are the simulated ones that a
// test's own Unit.simulate call defines by IP and MAC. Every job finishes at once: done is 1 when
// it succeeded and 2 when it failed (no unit at that IP, or no such firmware file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CobraNet.PACNFirm
{
	public class Version
	{
		internal Version(string path)
		{
			this.path = path;
		}

		internal readonly string path;

		public string name
		{
			get { return Path.GetFileName(path); }
		}
	}

	public class VersionVector
	{
		private readonly Version[] versions;

		internal VersionVector(Version[] versions)
		{
			this.versions = versions;
		}

		public int length
		{
			get { return versions.Length; }
		}

		public Version at(int index)
		{
			return versions[index];
		}
	}

	public class Job
	{
		private readonly Unit unit;

		internal Job(Unit unit, string status)
		{
			this.unit = unit;
			this.status = status;
			done = unit == null ? 2 : 1;
			percent = 100;
		}

		public int done { get; }
		public int percent { get; }
		public string status { get; }

		public Unit result()
		{
			return unit;
		}
	}

	public class Unit
	{
		private static readonly Dictionary<string, Unit> units = new Dictionary<string, Unit>();

		/// <summary>Defines the simulated unit at this IP.</summary>
		public static Unit simulate(string ip, string mac)
		{
			lock (units)
				return units[ip] = new Unit { mac = mac };
		}

		internal static Unit at(string ip)
		{
			Unit unit;
			lock (units)
				units.TryGetValue(ip ?? "", out unit);
			return unit;
		}

		public string mac { get; private set; }

		/// <summary>The firmware last downloaded to the unit, by file name.</summary>
		public string firmware { get; private set; }

		/// <summary>The version when its file can be read, otherwise null.</summary>
		public Version check_update(Version version)
		{
			return File.Exists(version.path) ? version : null;
		}

		public Job download3(Version version, int first, int second, int third)
		{
			if (check_update(version) == null)
				return new Job(null, "No firmware file " + version.name);
			firmware = version.name;
			return new Job(this, "Downloaded " + version.name);
		}
	}

	public class Updater : IDisposable
	{
		private string folder = "";

		public void init(string folder)
		{
			this.folder = folder;
		}

		public VersionVector find_all()
		{
			string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.bin") : new string[0];
			return new VersionVector(files.OrderBy(file => file).Select(file => new Version(file)).ToArray());
		}

		/// <summary>Reads the unit at this IP.</summary>
		public Job upload(string ip)
		{
			Unit unit = Unit.at(ip);
			return new Job(unit, unit == null ? "No unit at " + ip : "Read unit " + unit.mac);
		}

		public void Dispose()
		{
		}
	}

	public class Deployer : IDisposable
	{
		/// <summary>Saves the DSP settings of the unit at this IP to its flash.</summary>
		public Job save_dsp_args(string ip)
		{
			Unit unit = Unit.at(ip);
			return new Job(unit, unit == null ? "No unit at " + ip : "Saved");
		}

		public void Dispose()
		{
		}
	}
}
