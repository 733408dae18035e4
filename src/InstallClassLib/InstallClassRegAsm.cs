using System;
using System.ComponentModel;
using System.Configuration.Install;
using System.Reflection;
using System.Runtime.InteropServices;
using System.IO;

namespace WelvaLix.InstallClassLib
{
	[RunInstaller(true)]
	public class InstallClassRegAsm : Installer
	{
		public InstallClassRegAsm()
			: base()
		{
		}

		public override void Install(System.Collections.IDictionary savedState)
		{
			base.Install(savedState);
			// A missing "name" parameter makes ToString throw, so the installer must always pass
			// it.
			string assemblyName = Context.Parameters["name"].ToString();
			System.Diagnostics.Trace.WriteLine(string.Format("Install {0}", assemblyName));
			Assembly assembly = null;
			try
			{
				assembly = Assembly.LoadFrom(assemblyName);
			}
			catch (Exception)
			{
				// An assembly that cannot be loaded ends Install quietly after base.Install has
				// run, so setup goes on without registering.
				return;
			}
			if (getOSArchitecture() == 64)
				RegAsm("/codebase");
			else
			{
				var regAsm = new RegistrationServices();
				// SetCodeBase writes the file path into the registry, so COM can find the assembly
				// outside the GAC.
				regAsm.RegisterAssembly(assembly, AssemblyRegistrationFlags.SetCodeBase);
			}
		}

		public override void Uninstall(System.Collections.IDictionary savedState)
		{
			base.Uninstall(savedState);
			string assemblyName = Context.Parameters["name"].ToString();
			System.Diagnostics.Trace.WriteLine(string.Format("Uninstall {0}", assemblyName));
			Assembly assembly = null;
			try
			{
				assembly = Assembly.LoadFrom(assemblyName);
			}
			catch (Exception)
			{
				return;
			}
			if (getOSArchitecture() == 64)
				RegAsm("/u/codebase");
			else
			{
				var regAsm = new RegistrationServices();
				regAsm.UnregisterAssembly(assembly);
			}
		}

		private int getOSArchitecture()
		{
			return 32;
		}
		
		private static void RegAsm(string parameters)
		{
			// Two levels up from "...\Framework\v4.0.30319" gives the folder that holds both
			// Framework and Framework64.
			var rootdir = Path.GetFullPath(Path.Combine(RuntimeEnvironment.GetRuntimeDirectory(), @"..\.."));
			var regasmPath = rootdir + @"\Framework64\" + RuntimeEnvironment.GetSystemVersion() + @"\regasm.exe";
			var assemblyLocation = Assembly.GetExecutingAssembly().Location;
			if (!File.Exists(regasmPath)) return;
			using (var proc = new System.Diagnostics.Process
			{
				StartInfo =
				{
					CreateNoWindow = true,
					ErrorDialog = false,
					UseShellExecute = false,
					FileName = regasmPath,
					Arguments = string.Format("\"{0}\" {1}", assemblyLocation, parameters)
				}
			})
			{
				proc.Start();
				// Waiting keeps setup from moving on before regasm finishes.
				proc.WaitForExit();
			}
		}
	}
}
