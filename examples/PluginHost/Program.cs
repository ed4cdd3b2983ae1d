/*
 * Lists plug-ins in a folder named by the first argument, or Plugins by default: it finds IPlugin
 * types, creates each one and prints its class, assembly path and load state.
 */
using System;
using System.Windows.Forms;
using GarleTra.Host;
using GarleTra.Interfaces;

namespace GarleTra.Examples
{
	class Program
	{
		static void Main(string[] args)
		{
			string folder = args.Length > 0 ? args[0] : "Plugins";
			PluginServices.AvailablePlugin[] found = PluginServices.FindPlugins(folder, "IPlugin");
			if(found == null)
			{
				Console.WriteLine("No plug-ins in " + folder);
				return;
			}
			//Keep each plug-in as the host does: IPlugin hands no windows, so they are empty
			foreach(PluginServices.AvailablePlugin p in found)
			{
				// The as cast gives null when creation fails or the object is no IPlugin, and
				// plugin != null below then passes false.
				IPlugin plugin = PluginServices.CreateInstance(p) as IPlugin;
				PluginServices.AvailablePluginEx kept = new PluginServices.AvailablePluginEx(plugin, new Control[0], p, plugin != null);
				Console.WriteLine(kept.PluginClassData.ClassName + " (" + kept.PluginClassData.AssemblyPath + "): " + (kept.PluginActive ? "loaded" : "not loaded"));
			}
		}
	}
}
