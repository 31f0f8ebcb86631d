using System;
using System.Diagnostics;
using System.IO;

// Runs share the machine's two cores: one at a time keeps the device's timing steady.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace MediaKit.Tests
{
	/// <summary>
	/// Runs the README's start command (replacement servers and the device) with typed touches and
	/// returns what the device printed.
	/// </summary>
	public static class Phone
	{
		public static string RepoRoot
		{
			get
			{
				string dir = AppDomain.CurrentDomain.BaseDirectory;
				while (!File.Exists(Path.Combine(dir, "stubs", "start")))
					dir = Path.GetDirectoryName(dir);
				return dir;
			}
		}

		public static string NewRunFolder()
		{
			string dir = Path.Combine(Path.GetTempPath(), "mediakit-run-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>Each line is one typed touch; the run ends at the end of input.</summary>
		public static string RunIn(string runFolder, params string[] lines)
		{
			return RunIn(runFolder, false, lines);
		}

		/// <summary>As RunIn; offline: the device reports no network (DEVICE_OFFLINE=1).</summary>
		public static string RunIn(string runFolder, bool offline, params string[] lines)
		{
			return RunServedFrom(null, runFolder, offline, lines);
		}

		/// <summary>As RunIn; serverData: the replacement server's data folder (SERVER_DATA), null for stubs/server/data.</summary>
		public static string RunServedFrom(string serverData, string runFolder, bool offline, params string[] lines)
		{
			return RunWith(serverData, runFolder, offline, null, lines);
		}

		/// <summary>As RunServedFrom; idleTimeout: the device's cap in seconds on its wait for idle after each step (DEVICE_IDLE_TIMEOUT), null for its default.</summary>
		public static string RunWith(string serverData, string runFolder, bool offline, string idleTimeout, params string[] lines)
		{
			string input = Path.Combine(runFolder, "touches.txt");
			File.WriteAllText(input, string.Join("\n", lines) + "\n");
			var info = new ProcessStartInfo("bash", "-c 'exec bash stubs/start --no-build < \"$0\"' \"" + input + "\"")
			{
				WorkingDirectory = RepoRoot,
				UseShellExecute = false,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
			};
			info.EnvironmentVariables["RUN_DIR"] = runFolder;
			if (offline)
				info.EnvironmentVariables["DEVICE_OFFLINE"] = "1";
			if (serverData != null)
				info.EnvironmentVariables["SERVER_DATA"] = serverData;
			if (idleTimeout != null)
				info.EnvironmentVariables["DEVICE_IDLE_TIMEOUT"] = idleTimeout;
			using (var process = Process.Start(info))
			{
				process.ErrorDataReceived += (s, e) => { };
				process.BeginErrorReadLine();
				string output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				return output;
			}
		}

		public static string Run(params string[] lines)
		{
			return RunIn(NewRunFolder(), lines);
		}

		/// <summary>The screen printed after the typed line (the part after "> line").</summary>
		public static string ScreenAfter(string output, string typed)
		{
			int at = output.LastIndexOf("> " + typed + "\n", StringComparison.Ordinal);
			if (at < 0)
				throw new Exception("no screen after '" + typed + "' in:\n" + output);
			string rest = output.Substring(at);
			int end = rest.IndexOf("\n> ", 2, StringComparison.Ordinal);
			return end < 0 ? rest : rest.Substring(0, end);
		}
	}
}
