using System;
using System.IO;
using System.Reflection;

namespace Host
{
	/// <summary>
	/// Does the CAD host's part: loads the subassembly library from this folder, creates the
	/// class by its full name and makes the host's four calls.
	/// </summary>
	static class Program
	{
		static void Main()
		{
			String name = "Graben_unverbaut_Bettungstyp_2_gemaess_DINEN1610_V2022";
			String folder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			Assembly library = Assembly.LoadFrom(Path.Combine(folder, name + ".dll"));
			// The class is internal, so it is found and created through reflection
			Type type = library.GetType("Subassembly." + name, true);
			Object subassembly = Activator.CreateInstance(type);
			foreach (String call in new String[] { "GetLogicalNames", "GetInputParameters", "GetOutputParameters", "Draw" })
			{
				type.GetMethod(call).Invoke(subassembly, null);
			}
		}
	}
}
