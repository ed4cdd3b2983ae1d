using System;
using System.Reflection;
using System.Collections;
using System.Windows.Forms;
using GarleTra.Interfaces;
using System.IO;

namespace GarleTra.Host
{
	public class PluginServices
	{
		public struct AvailablePlugin
		{
			public string AssemblyPath;
			public string ClassName;
		}

		public class AvailablePluginEx
		{
			public AvailablePlugin PluginClassData;
			public IPlugin Plugin;
			public object[] PluginWindows;
			public bool PluginActive;

			public AvailablePluginEx(IPlugin p, Control[] pWindows, AvailablePlugin pClassData, bool pActive)
			{
				Plugin = p;
				PluginWindows = pWindows;
				PluginClassData = pClassData;
				PluginActive = pActive;
			}
		}

		public static AvailablePlugin[] FindPlugins(string strPath, string strInterface)
		{
			ArrayList AvailablePlugins = new ArrayList();
			//First we'll check to see if the directory is there, then we'll get a list of all files
			//that end in .dll
			//We'll then use Assembly.LoadFrom to load each dll so that we can examine it
			if(Directory.Exists(strPath) == false)
			{
				Directory.CreateDirectory(strPath);
				// A missing folder is created for next time, and null is returned rather than an
				// empty array, so callers must check for null.
				return null;
			}
			string [] FileNames = Directory.GetFileSystemEntries(strPath,  "*.dll");
			//Loop through the array of DLLs we found
			for(int i = 0; i<= FileNames.Length-1; i++)
			{
				try
				{
					Assembly DLL;
					DLL = Assembly.LoadFrom(FileNames[i]);
					ExamineAssembly(DLL, strInterface, AvailablePlugins);
				}
				catch (System.Exception)
				{
					//Couldn't load the dll, not a class library or doesn't exist
				}
			}
			AvailablePlugin [] ret = new AvailablePlugin[AvailablePlugins.Count];
			if(AvailablePlugins.Count != 0)
			{
				AvailablePlugins.CopyTo(ret);
				return ret;
			}
			else
			{
				// No matches gives null, the same as a missing folder.
				return null;
			}
		}

		static private void ExamineAssembly(Assembly objDLL, string strInterface, ArrayList Plugins)
		{
			// GetTypes throws if any type in the DLL cannot load; the catch in FindPlugins then
			// skips the whole DLL.
			Type [] AllClasses = objDLL.GetTypes();
			Type FoundPluginInterface;

			//Go through all the classes in the current module/DLL and see if they what we're looking
			//for.
			foreach(Type a in AllClasses)
			{
				if(a.IsPublic)
				{
					// Interfaces also carry the Abstract flag, so this skips them along with
					// abstract classes, since neither can be instantiated.
					if((a.Attributes & TypeAttributes.Abstract) != TypeAttributes.Abstract)
					{
						// The interface name is matched ignoring case.
						FoundPluginInterface = a.GetInterface(strInterface, true);
						//If interface isn't null then this class matches what we are looking for,
						//so lets add it to the list
						if(FoundPluginInterface != null)
						{
							AvailablePlugin NewPlugin = new AvailablePlugin();
							NewPlugin.AssemblyPath = objDLL.Location;
							NewPlugin.ClassName = a.FullName;
							Plugins.Add(NewPlugin);
						}
					}
				}
			}
		}

		public static object CreateInstance(AvailablePlugin Plugin)
		{
			//When we arrive in this function we know we have a matching class and assembly
			//so we just load the actual assembly and create the class from it.
			object plugin;
			try
			{
				Assembly a = Assembly.LoadFrom(Plugin.AssemblyPath);
				plugin = a.CreateInstance(Plugin.ClassName, false);
			}
			catch
			{
				// A missing type or a missing parameterless constructor also ends here as null.
				return null;
			}
			return plugin;
		}
	}
}
