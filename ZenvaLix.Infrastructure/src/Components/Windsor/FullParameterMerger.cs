/*
 * Merges the parameters of a partial component into a full component. When the full one has no
 * parameters element, the partial's first one is copied whole; otherwise each element from
 * GetPureLeafElements is added or replaces the same-named parameter.
 */
using System.Linq;
using System.Xml;

namespace ZenvaLix.Infrastructure.Components.Windsor
{
	public class FullParameterMerger : AbstractPartialComponentsMerger
	{
		public override void Merge(XmlElement partialComponent, XmlElement fullComponent)
		{
			if(FindParametersElement(partialComponent) == null)
				return;
			// An XML comment directly before the partial-component is carried along with what is
			// copied.
			var comment = partialComponent.PreviousSibling as XmlComment;
			if (FullComponentDoesNotHaveAParametersElement(fullComponent))
			{
				AddParametersElement(partialComponent, fullComponent, comment);
			} else
			{
				foreach (var parameter in GetPureLeafElements(partialComponent))
				{
					AddOrReplaceParameterElement(parameter, fullComponent, comment);
				}
			}
		}

		private bool FullComponentDoesNotHaveAParametersElement(XmlElement fullComponent)
		{
			var parameters = fullComponent.SelectNodes(".//parameters");
			return parameters == null || parameters.Count == 0;
		}
		
		private void AddParametersElement(XmlElement partialComponent, XmlElement fullComponent, XmlComment comment)
		{
			var parameters = partialComponent.SelectNodes(".//parameters");
			if (parameters == null || parameters.Count == 0)
				return;
			var parameterElement = parameters.Cast<XmlElement>().First();
			if(comment != null)
				parameterElement.AppendChild(comment.CloneNode(true));
			fullComponent.AppendChild(parameterElement.CloneNode(true));
		}

		private void AddOrReplaceParameterElement(XmlElement parameter, XmlElement fullComponent, XmlComment comment)
		{
			var parameters = FindParametersElement(fullComponent);
			// Parameters with a dictionary child never match here; DictionaryMerger, which runs
			// after this merger, handles their entries.
			var parameterElements = fullComponent.SelectNodes(string.Format(".//parameters/{0}[not(dictionary)]", parameter.Name));
			if (parameterElements == null || parameterElements.Count == 0)
			{
				if(comment != null)
					parameters.AppendChild(comment.CloneNode(true));
				parameters.AppendChild(parameter.CloneNode(true));
				return;
			}
            var existingParameter = parameterElements.Cast<XmlElement>().First();
			if (comment != null)
				parameters.InsertBefore(comment.CloneNode(true), existingParameter);
			parameters.ReplaceChild(parameter.CloneNode(true), existingParameter);
		}

		private XmlElement FindParametersElement(XmlElement fullComponent)
		{
			var parameters = fullComponent.SelectNodes(".//parameters");
			return parameters == null || parameters.Count == 0 ? null : parameters.Cast<XmlElement>().First();
		}
	}
}
