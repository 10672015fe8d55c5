/*
 * Extends the Castle XML processor with its own list of element processors and a separate hook for
 * adding the default text node processor later.
 */
using System.Web;
using System.Web.Hosting;
using Castle.Core.Resource;
using Castle.MicroKernel.SubSystems.Resource;
using Castle.Windsor;
using Castle.Windsor.Configuration.Interpreters.XmlProcessor;
using Castle.Windsor.Configuration.Interpreters.XmlProcessor.ElementProcessors;

namespace ZenvaLix.Infrastructure.Components.Windsor
{
	public class CustomXmlProcessor : XmlProcessor
	{
		public CustomXmlProcessor(string environmentName, IResourceSubSystem resourceSubSystem) : base(environmentName, resourceSubSystem)
		{
		}

		public CustomXmlProcessor(string environmentName)
			: base(environmentName)
		{
		}

		/// <summary>
		/// The list adds the include-folder and partial-component processors to the others, but
		/// leaves out the default text node processor, so a Process call made before the hook below
		/// runs without it.
		/// </summary>
		protected override void RegisterProcessors()
		{
			AddElementProcessor(typeof(IfElementProcessor));
			AddElementProcessor(typeof(DefineElementProcessor));
			AddElementProcessor(typeof(UndefElementProcessor));
			AddElementProcessor(typeof(ChooseElementProcessor));
			AddElementProcessor(typeof(PropertiesElementProcessor));
			AddElementProcessor(typeof(AttributesElementProcessor));
			AddElementProcessor(typeof(IncludeElementProcessor));
			AddElementProcessor(typeof(IfProcessingInstructionProcessor));
			AddElementProcessor(typeof(DefinedProcessingInstructionProcessor));
			AddElementProcessor(typeof(UndefProcessingInstructionProcessor));
			AddElementProcessor(typeof(EvalProcessingInstructionProcessor));
			AddElementProcessor(typeof(UsingElementProcessor));
            AddElementProcessor(typeof(IncludeFolderElementProcessor));
            AddElementProcessor(typeof(PartialComponentElementProcessor));
		}

		/// <summary>
		/// Registers it on this instance after construction, so only Process calls made afterwards
		/// use it.
		/// </summary>
		public void RegisterDefaultTextNodeProcessor()
		{
			AddElementProcessor(typeof(DefaultTextNodeProcessor));
		}
	}
}
