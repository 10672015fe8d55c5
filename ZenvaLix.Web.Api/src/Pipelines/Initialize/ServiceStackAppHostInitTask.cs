/*
 * Initialization pipeline task that initializes the injected ServiceStack app host; it reports
 * success whether it ran Init or skipped it.
 */
using ServiceStack.WebHost.Endpoints;

using ZenvaLix.Pipelines;
using ZenvaLix.Pipelines.Initialization;

namespace ZenvaLix.Web.Api.Pipelines.Initialize
{
	public class ServiceStackAppHostInitTask : IPipelineTask<InitializeArgs>
	{
		private readonly AppHostBase _appHostBase;

		public ServiceStackAppHostInitTask(AppHostBase appHostBase)
		{
			_appHostBase = appHostBase;
		}

		public PipelineExecutionResult Execute(InitializeArgs subject)
		{
			// AppHostBase.Instance is set by an earlier Init, so running the pipeline again does
			// not initialize the host twice.
			if(AppHostBase.Instance == null)
			{
				_appHostBase.Init();
			}

			return PipelineExecutionResult.Success;
		}
	}
}
