using System.Collections;
using System.Configuration.Install;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using WelvaLix.InstallClassLib;
using Xunit;

[Guid("2f1c6b7e-4a1d-4c3e-9b8a-5d6e7f809a1b")]
public class ComServer
{
}

public class InstallClassRegAsmTests
{
	static readonly string Key = @"CLSID\" + typeof(ComServer).GUID.ToString("B");

	static InstallClassRegAsm Installer(string name)
	{
		return new InstallClassRegAsm { Context = new InstallContext { Parameters = { ["name"] = name } } };
	}

	[Fact]
	public void InstallRegistersCodeBaseAndUninstallRemovesIt()
	{
		var assembly = typeof(ComServer).Assembly;
		Installer(assembly.Location).Install(new Hashtable());
		Assert.Equal(assembly.CodeBase, Registry.ClassesRoot.OpenSubKey(Key + @"\InprocServer32").GetValue("CodeBase"));
		Installer(assembly.Location).Uninstall(null);
		Assert.Null(Registry.ClassesRoot.OpenSubKey(Key));
	}

	[Fact]
	public void NameThatDoesNotLoadIsSkipped()
	{
		Installer("missing.dll").Install(new Hashtable());
		Assert.Null(Registry.ClassesRoot.OpenSubKey(Key));
	}
}
