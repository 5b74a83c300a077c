// Stand-in for UnityEngine's SystemInfo: this machine's values (settable for tests).
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static int systemMemorySize { get; set; } = (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
		// A console host has no graphics card of its own.
		public static int graphicsMemorySize { get; set; }
		public static int processorCount { get; set; } = Environment.ProcessorCount;
		public static string deviceUniqueIdentifier { get; set; } = MachineId();

		// A stable hash of the machine's id (or its name and user when there is none).
		static string MachineId()
		{
			string id = Environment.MachineName + "/" + Environment.UserName;
			try
			{
				if (File.Exists("/etc/machine-id"))
					id = File.ReadAllText("/etc/machine-id").Trim();
			}
			catch (IOException)
			{
			}
			using (var sha = SHA1.Create())
			{
				byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(id));
				return BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
			}
		}
	}
}
