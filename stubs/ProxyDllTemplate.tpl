// Stand-in for the CAD host's proxy template: each call only writes a line naming itself and
// the values that the subassembly filled in; it draws nothing and reads no XAML file.
using System;

namespace Autodesk.SubassemblyComposer.CivilRuntime
{
	public class %SubassemblyClassName_Proxy%
	{
		public void GetLogicalNames()
		{
			Console.WriteLine("GetLogicalNames %SubassemblyClassName_Proxy% %XamlFileName_Proxy% %Version_Proxy%");
		}

		public void GetInputParameters()
		{
			Console.WriteLine("GetInputParameters %SubassemblyClassName_Proxy% %XamlFileName_Proxy% %Version_Proxy%");
		}

		public void GetOutputParameters()
		{
			Console.WriteLine("GetOutputParameters %SubassemblyClassName_Proxy% %XamlFileName_Proxy% %Version_Proxy%");
		}

		public void Draw()
		{
			Console.WriteLine("Draw %SubassemblyClassName_Proxy% %XamlFileName_Proxy% %Version_Proxy%");
		}
	}
}
