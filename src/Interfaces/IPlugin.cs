/*
 * Empty marker interface that plug-in classes implement to be found by the host.
 */
namespace GarleTra.Interfaces
{
	public interface IPlugin
	{
	}
}
