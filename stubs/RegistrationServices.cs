// Stand-in for Windows' COM registration: CLSID keys in Mono's registry.
using System.Linq;
using System.Reflection;
using Microsoft.Win32;

namespace System.Runtime.InteropServices
{
	public class RegistrationServices
	{
		public bool RegisterAssembly(Assembly assembly, AssemblyRegistrationFlags flags)
		{
			var types = ComClasses(assembly);
			foreach (var type in types)
				using (var key = Registry.ClassesRoot.CreateSubKey(@"CLSID\" + type.GUID.ToString("B") + @"\InprocServer32"))
				{
					key.SetValue("Class", type.FullName);
					if (flags.HasFlag(AssemblyRegistrationFlags.SetCodeBase))
						key.SetValue("CodeBase", assembly.CodeBase);
				}
			return types.Length > 0;
		}

		public bool UnregisterAssembly(Assembly assembly)
		{
			var types = ComClasses(assembly);
			foreach (var type in types)
				Registry.ClassesRoot.DeleteSubKeyTree(@"CLSID\" + type.GUID.ToString("B"), false);
			return types.Length > 0;
		}

		private static Type[] ComClasses(Assembly assembly)
		{
			return assembly.GetExportedTypes().Where(t => t.IsClass && t.IsDefined(typeof(GuidAttribute))).ToArray();
		}
	}
}
