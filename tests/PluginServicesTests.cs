/*
 * Checks plug-in discovery with xUnit, using the test assembly itself as the plug-in file: of its
 * three IPlugin types only the public concrete one must be found, and junk files, missing
 * assemblies and missing folders must not throw.
 */
using System.IO;
using GarleTra.Host;
using GarleTra.Interfaces;
using Xunit;

namespace GarleTra.Tests
{
	public class TestPlugin : IPlugin
	{
	}

	public abstract class AbstractPlugin : IPlugin
	{
	}

	class HiddenPlugin : IPlugin
	{
	}

	public class PluginServicesTests
	{
		static string NewFolder()
		{
			// A random name under the temp path gives each test its own folder, which is not
			// created here.
			return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		}

		[Fact]
		public void FindsOnlyPublicConcretePluginsAndCreatesThem()
		{
			string folder = NewFolder();
			Directory.CreateDirectory(folder);
			File.Copy(typeof(TestPlugin).Assembly.Location, Path.Combine(folder, "Plugins.dll"));
			// A dll that is not an assembly must be skipped rather than fail the search.
			File.WriteAllText(Path.Combine(folder, "junk.dll"), "not an assembly");

			PluginServices.AvailablePlugin[] found = PluginServices.FindPlugins(folder, "IPlugin");

			Assert.Single(found);
			Assert.Equal(typeof(TestPlugin).FullName, found[0].ClassName);
			Assert.IsType<TestPlugin>(PluginServices.CreateInstance(found[0]));
		}

		[Fact]
		public void CreateInstanceGivesNullForMissingAssembly()
		{
			PluginServices.AvailablePlugin missing = new PluginServices.AvailablePlugin();
			missing.AssemblyPath = Path.Combine(NewFolder(), "none.dll");
			missing.ClassName = typeof(TestPlugin).FullName;
			Assert.Null(PluginServices.CreateInstance(missing));
		}

		[Fact]
		public void MissingFolderGivesNullAndIsCreated()
		{
			string folder = NewFolder();
			Assert.Null(PluginServices.FindPlugins(folder, "IPlugin"));
			Assert.True(Directory.Exists(folder));
		}
	}
}
