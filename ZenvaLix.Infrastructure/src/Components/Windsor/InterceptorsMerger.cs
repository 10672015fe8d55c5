/*
 * Merges the interceptors of a partial component into a full component. If the full component has
 * no interceptors element, the partial's first one is copied whole. Otherwise each child of the
 * partial's interceptors, except those the special-attributes expression excludes, is added or
 * replaces the full component's child with the same text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace ZenvaLix.Infrastructure.Components.Windsor
{
	public class InterceptorsMerger : AbstractPartialComponentsMerger
	{
		public override void Merge(XmlElement partialComponent, XmlElement fullComponent)
		{
			// A partial without interceptors leaves the full component unchanged.
			if(ComponentDoesNotHaveAnInterceptorsElement(partialComponent))
				return;
			if (ComponentDoesNotHaveAnInterceptorsElement(fullComponent))
			{
				AddInterceptorsElement(partialComponent, fullComponent);
			}
			else
			{
				foreach (var parameter in GetInterceptorElements(partialComponent))
				{
					AddOrReplaceInterceptorElement(parameter, fullComponent);
				}
			}
		}

		private IEnumerable<XmlElement> GetInterceptorElements(XmlElement partialComponent)
		{
			// BuildXPathPartForSpecialAttributes comes from the base class; children for which its
			// expression holds are left out of add-or-replace.
			var interceptorElements = partialComponent.SelectNodes(string.Format(".//interceptors/*[not({0})]", BuildXPathPartForSpecialAttributes()));
			return interceptorElements == null || interceptorElements.Count == 0
			       	? new List<XmlElement>()
			       	: interceptorElements.Cast<XmlElement>();
		}

		private void AddOrReplaceInterceptorElement(XmlElement interceptor, XmlElement fullComponent)
		{
			var interceptors = FindInterceptorsElement(fullComponent);
			// Interceptors are matched by their text, usually the service reference, and the match
			// is searched only among the direct children of the interceptors element.
			var interceptorElement = interceptors.SelectNodes(string.Format("./*[text()=\"{0}\"]", interceptor.InnerText));
			// Example: a partial child with text ${logger} replaces the full child with that text,
			// while ${audit}, having no match, is appended last.
			if (interceptorElement == null || interceptorElement.Count == 0)
			{
				interceptors.AppendChild(interceptor.CloneNode(true));
				return;
			}
            var existingParameter = interceptorElement.Cast<XmlElement>().First();
            // ReplaceChild requires the match to be a direct child of the interceptors element,
            // which the search above guarantees.
            interceptors.ReplaceChild(interceptor.CloneNode(true), existingParameter);
		}

		private void AddInterceptorsElement(XmlElement partialComponent, XmlElement fullComponent)
		{
			var interceptorsElement = partialComponent.SelectNodes(".//interceptors");
			if (interceptorsElement == null || interceptorsElement.Count == 0)
				return;
			var elm = interceptorsElement.Cast<XmlElement>().First();
			fullComponent.AppendChild(elm.CloneNode(true));
		}

		private bool ComponentDoesNotHaveAnInterceptorsElement(XmlElement component)
		{
			// Searches all descendants, so an interceptors element nested below a direct child
			// still counts.
			var interceptors = component.SelectNodes(".//interceptors");
			return interceptors == null || interceptors.Count == 0;
		}
		private XmlElement FindInterceptorsElement(XmlElement fullComponent)
		{
			var parameters = fullComponent.SelectNodes(".//interceptors");
			return parameters == null || parameters.Count == 0 ? null : parameters.Cast<XmlElement>().First();
		}
	}
}
