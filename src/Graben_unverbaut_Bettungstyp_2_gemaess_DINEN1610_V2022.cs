using global::System;
using global::System.Collections.Generic;
using global::System.Text;
using global::System.Diagnostics;
using global::System.IO;
using global::System.Reflection;
using global::System.Windows.Forms;

namespace Subassembly
{
	/// <summary>
	/// Forwards every call to one instance of a type compiled at run time from a template; all
	/// state is static, so the library is built and loaded once per process.
	/// </summary>
	class Graben_unverbaut_Bettungstyp_2_gemaess_DINEN1610_V2022
	{

		public Graben_unverbaut_Bettungstyp_2_gemaess_DINEN1610_V2022()
		{
		}

		public void Draw()
		{
			// Throws if the proxy type has no Draw method, since the method is then null.
			_DrawMethod.Invoke(_subassemblyProxy, null);
		}

		public void GetLogicalNames()
		{
			_GetLogicalNamesMethod.Invoke(_subassemblyProxy, null);
		}

		public void GetOutputParameters()
		{
			_GetOutputParametersMethod.Invoke(_subassemblyProxy, null);
		}

		public void GetInputParameters()
		{
			_GetInputParametersMethod.Invoke(_subassemblyProxy, null);
		}

		private static Object _subassemblyProxy = null;
		private static MethodInfo _DrawMethod = null;
		private static MethodInfo _GetLogicalNamesMethod = null;
		private static MethodInfo _GetInputParametersMethod = null;
		private static MethodInfo _GetOutputParametersMethod = null;

		static Graben_unverbaut_Bettungstyp_2_gemaess_DINEN1610_V2022()
		{
			//Get the assemblies' paths that the subassembly depends
			String subasmLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			String proxyDllFile = Path.Combine(subasmLocation, "7ceb300398974297999e761b0d2091e4_Proxy.dll");
			String proxyDllTemplateFile = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "ProxyDllTemplate.tpl");

			//Create proxy dll if needed
            bool bCreated = false;
			if (!File.Exists(proxyDllFile))
            {
                bCreated = true;
            }
            else if (File.Exists(proxyDllTemplateFile))
            {
                DateTime dllFileTime = File.GetLastWriteTime(proxyDllFile);
                DateTime dllTemplateFileTime = File.GetLastWriteTime(proxyDllTemplateFile);
                // Rebuilds only when the template is strictly newer than the library; equal
                // timestamps keep the existing file.
                if (dllFileTime < dllTemplateFileTime)
                    bCreated = true;
            }
            else
            {
                // With the library but no template, the existing library is kept and loaded.
            }

            if (bCreated)
            {
                //
                // proxyDllFile needs to be created from proxyDllTemplateFile
                //
                string proxyDllTemplateFileContents = File.ReadAllText(proxyDllTemplateFile);
                string proxySourceCode = proxyDllTemplateFileContents.Replace("%SubassemblyClassName_Proxy%", "Graben_unverbaut_Bettungstyp_2_gemaess_DINEN1610_V2022");
                proxySourceCode = proxySourceCode.Replace("%XamlFileName_Proxy%", "7ceb300398974297999e761b0d2091e4");
                proxySourceCode = proxySourceCode.Replace("%Version_Proxy%", "13.2.1758.0");
                
                string[] assembliesReferenced = new string[] { "System.Windows.Forms.dll", "Microsoft.CSharp.dll", "System.dll" };
                // The old file is removed first so a failed compile cannot leave a stale library
                // in place.
                if (File.Exists(proxyDllFile))
                    File.Delete(proxyDllFile);
                CompileCodes(proxySourceCode, assembliesReferenced, proxyDllFile);
            }

            //Initialize methods
            InitializeMethods(proxyDllFile);
		}

		private static void InitializeMethods(string dllFile)
		{
			// Load, lookup and construction failures are passed on with their cause, so they
			// escape the static constructor as a compile error does.
			try
			{
				//Load the proxy dll and get the subassembly type from it
				Assembly proxyDllAssm = Assembly.LoadFrom(dllFile);
				// The second argument makes GetType throw if the type is absent instead of
				// returning null.
				Type proxyDllType = proxyDllAssm.GetType("Autodesk.SubassemblyComposer.CivilRuntime.Graben_unverbaut_Bettungstyp_2_gemaess_DINEN1610_V2022", true);
				
				//
				// Get the methods needed for the Subassembly database
				//
				_DrawMethod = proxyDllType.GetMethod("Draw");
				_GetLogicalNamesMethod = proxyDllType.GetMethod("GetLogicalNames");
				_GetInputParametersMethod = proxyDllType.GetMethod("GetInputParameters");
				_GetOutputParametersMethod = proxyDllType.GetMethod("GetOutputParameters");

				_subassemblyProxy = Activator.CreateInstance(proxyDllType);
			}
			catch (System.Exception)
			{
				throw;
			}
		}


		#region Compiling codes
		// 
		// Compile codes in sourceCodes to assembly file outputDLLPath
		// 
		private static void CompileCodes(string sourceCodes, string[] assembliesReferenced, string outputDLLPath)
		{
			// The third argument asks the compiler to include debug information; the output is
			// written to disk so it can be reused on the next start.
			var refParams = new System.CodeDom.Compiler.CompilerParameters(assembliesReferenced, outputDLLPath, true);
			refParams.GenerateExecutable = false;

			using (var csharpCodeProvider = new Microsoft.CSharp.CSharpCodeProvider())
			{
				// Compile the source
				var cr = csharpCodeProvider.CompileAssemblyFromSource(refParams, sourceCodes);

				// Check for failures
				if (cr.Errors.HasErrors)
				{
					// A compile error escapes the static constructor, which surfaces as a
					// TypeInitializationException on every later use of this class; the message
					// lists each compiler error on a line of its own.
					StringBuilder errors = new StringBuilder();
					foreach (System.CodeDom.Compiler.CompilerError error in cr.Errors)
						errors.AppendLine().Append(error.ToString());
					throw new ApplicationException("Failed to compile assembly from source!" + errors.ToString());
				}
			}
		}

		#endregion

	}

}
