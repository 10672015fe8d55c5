/*
 * Contract that maps an app path onto an application-relative virtual path.
 */
namespace ZenvaLix.Infrastructure.Apps
{
	public interface IAppPathService
	{

		string GetAppPath(string path);
	}
}
