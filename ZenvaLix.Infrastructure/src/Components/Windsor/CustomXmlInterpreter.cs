/*
 * Reads a Windsor XML configuration resource in two passes and loads the result into the
 * configuration store. The first pass runs the custom processor; partial-component elements are
 * then merged into the components they name and removed. The default text node processor is
 * registered only after that, so only the second pass over the merged section applies it. If a
 * write-configuration-to-file element appears anywhere, the merged XML is written to disk and the
 * marker removed before deserializing. XmlProcessorException from either pass is wrapped in
 * ConfigurationProcessingException.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Compilation;
using System.Web.Hosting;
using System.Xml;
using Castle.Core.Configuration;
using Castle.Core.Resource;
using Castle.MicroKernel;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.MicroKernel.SubSystems.Conversion;
using Castle.Windsor.Configuration.Interpreters;
using Castle.Windsor.Configuration.Interpreters.XmlProcessor;

namespace ZenvaLix.Infrastructure.Components.Windsor
{
	public class CustomXmlInterpreter : XmlInterpreter
	{
		public CustomXmlInterpreter(string filename)
			: base(filename)
		{
		}

		public CustomXmlInterpreter(IResource source) : base(source)
		{
		}

		public override void ProcessResource(IResource source, IConfigurationStore store, IKernel kernel)
		{
			var xmlProcessor = new CustomXmlProcessor(EnvironmentName, kernel.GetSubSystem(SubSystemConstants.ResourceKey) as Castle.MicroKernel.SubSystems.Resource.IResourceSubSystem);
			try
			{
				var section = xmlProcessor.Process(source);

				// Merging must sit between the passes: it edits the first pass's output, and the
				// second pass then sees the merged components.
				new PartialComponentElementMerger().MergePartialComponentsIntoComponents(section);

				// manually add the default processor to allow a post-process step
				xmlProcessor.RegisterDefaultTextNodeProcessor();

				// process again
				section = xmlProcessor.Process(section);

				if(WriteConfigurationToDiscElementPresent(section))
				{
					WriteConfigurationToFile(section);
					// The marker is removed only after writing, so the file copy still contains it
					// but the store never receives it.
					RemoveWriteConfigurationToDiscElement(section);
				}
				
				var converter = kernel.GetConversionManager();
				XmlInterpreter.Deserialize(section, store, converter);
			}
			catch (XmlProcessorException ex)
			{
				throw new ConfigurationProcessingException("Unable to process xml resource.", ex);
			}
		}

		private void WriteConfigurationToFile(XmlNode section)
		{
			try
			{
				// When not hosted, MapPath yields null and the file goes to the current directory
				// instead; any write error is swallowed and loading continues.
				using (StreamWriter outfile = new StreamWriter(HostingEnvironment.MapPath("~/App_Data/TEMP/zenvaLix.config") ?? "zenvaLix.config"))
				{
					using (var xw = new XmlTextWriter(outfile) { Formatting = Formatting.Indented })
					{
						section.WriteContentTo(xw);
					}
				}
			} catch
			{
			}
		}

		private bool WriteConfigurationToDiscElementPresent(XmlNode section)
		{
			return section.SelectSingleNode(".//write-configuration-to-file") != null;
		}

		private void RemoveWriteConfigurationToDiscElement(XmlNode section)
		{
			XmlNode xmlNode = section.SelectSingleNode(".//write-configuration-to-file");
			if (xmlNode != null && xmlNode.ParentNode != null)
			{
				xmlNode.ParentNode.RemoveChild(xmlNode);
			}
		}

		/// <summary>
		/// Collects, per stored component, the names of the children of its parameters nodes and
		/// checks them against the component type when there is at least one.
		/// </summary>
		private void ValidateParametersCanBeFound(IConfigurationStore store)
		{
			var components = store.GetComponents();
 			foreach (var component in components)
			{
				var id = component.Attributes["id"];
				var type = component.Attributes["type"];
				var parameters =
					(from x in component.Children where x.Name == "parameters" from y in x.Children select y.Name).
						ToList();
				if(parameters.Count > 0)
				{
					CheckParametersCanBeFound(id, type, parameters);
				}
			}
		}

		private void CheckParametersCanBeFound(string id, string type, IEnumerable<string> parameters)
		{
			var componentType = Type.GetType(type, false, true);
			if (componentType == null)
				throw new ArgumentException("Could not construct a type from the string: " + type);
			var properties = componentType.GetProperties();
			var propertiesString = (from x in properties select x.Name).ToList();
			foreach (var parameter in parameters)
			{
				if(!propertiesString.Contains(parameter))
				{
					// A parameter that is not a public property is looked up in each public
					// constructor, and one warning line is appended per constructor lacking it:
					// three constructors with one match give two lines.
					foreach (var constructor in componentType.GetConstructors())
					{
						var args = (from x in constructor.GetParameters() select x.Name).ToList();
						if (!args.Contains(parameter))
						{
							var message = string.Format("Warning: Component '{0}' using type '{1}' does not have a parameter called '{2}'", id, type, parameter);
							WriteMessageToFile(message);
						}
					}
				}
			}
		}

		private void WriteMessageToFile(string message)
		{
			using (StreamWriter sw = File.AppendText(@"c:\tmp\IOC_warnings.txt"))
			{
				sw.WriteLine(message);
			}
		}
	}
}
