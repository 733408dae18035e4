// Stand-in for InstallUtil: [/u] /name=<path>
using System.Collections;
using System.Configuration.Install;
using System.Linq;
using WelvaLix.InstallClassLib;

static class Program
{
	static void Main(string[] args)
	{
		var installer = new InstallClassRegAsm { Context = new InstallContext { Parameters = { ["name"] = args.Last().Substring(6) } } };
		if (args.Contains("/u"))
			installer.Uninstall(null);
		else
			installer.Install(new Hashtable());
	}
}
