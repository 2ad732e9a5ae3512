using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The class keeps its state in statics, so each start is a host process of its own in a
	/// fresh folder.
	/// </summary>
	public class ProxyTests : IDisposable
	{
		const String Filled = " Graben_unverbaut_Bettungstyp_2_gemaess_DINEN1610_V2022 7ceb300398974297999e761b0d2091e4 13.2.1758.0";
		readonly String folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		String Proxy => Path.Combine(folder, "7ceb300398974297999e761b0d2091e4_Proxy.dll");
		String Template => Path.Combine(folder, "ProxyDllTemplate.tpl");

		public ProxyTests()
		{
			Directory.CreateDirectory(folder);
			foreach (String file in new String[] { "Host.exe", "Graben_unverbaut_Bettungstyp_2_gemaess_DINEN1610_V2022.dll", "ProxyDllTemplate.tpl" })
				File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(folder, file));
		}

		public void Dispose()
		{
			Directory.Delete(folder, true);
		}

		// Runs the host once; returns its exit code and what it wrote
		Tuple<int, String> Start()
		{
			var info = new ProcessStartInfo("mono", "Host.exe") { WorkingDirectory = folder, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
			using (var host = Process.Start(info))
			{
				String error = host.StandardError.ReadToEndAsync().Result;
				String output = host.StandardOutput.ReadToEnd() + error;
				host.WaitForExit();
				return Tuple.Create(host.ExitCode, output);
			}
		}

		// Gives the template new contents, written later than the proxy library
		void Rewrite(String contents)
		{
			File.WriteAllText(Template, contents);
			File.SetLastWriteTime(Template, File.GetLastWriteTime(Proxy).AddMinutes(1));
		}

		[Fact]
		public void FirstStartBuildsProxyAndEveryCallReachesIt()
		{
			var run = Start();
			Assert.Equal(0, run.Item1);
			Assert.True(File.Exists(Proxy));
			Assert.Equal("GetLogicalNames" + Filled + "\nGetInputParameters" + Filled + "\nGetOutputParameters" + Filled + "\nDraw" + Filled + "\n", run.Item2);
		}

		[Fact]
		public void LaterStartKeepsProxyAndNewerTemplateRebuildsIt()
		{
			Start();
			DateTime built = File.GetLastWriteTime(Proxy);
			Assert.Equal(0, Start().Item1);
			Assert.Equal(built, File.GetLastWriteTime(Proxy));
			// without the template the built library is still loaded
			String template = File.ReadAllText(Template);
			File.Delete(Template);
			var kept = Start();
			Assert.Equal(0, kept.Item1);
			Assert.Contains("Draw" + Filled, kept.Item2);
			Rewrite(template.Replace("\"Draw ", "\"Redraw "));
			var run = Start();
			Assert.Equal(0, run.Item1);
			Assert.Contains("Redraw" + Filled, run.Item2);
		}

		[Fact]
		public void TemplateThatFailsToCompileFailsWithOwnMessageAndLeavesNoProxy()
		{
			Start();
			Rewrite("not C#");
			var run = Start();
			Assert.NotEqual(0, run.Item1);
			Assert.Contains("Failed to compile assembly from source!", run.Item2);
			Assert.False(File.Exists(Proxy));
		}
	}
}
