/*
 * Merges the dictionary entries of a partial component into the matching full component, by
 * parameter name and entry key. Nothing happens unless both components contain a dictionary
 * element somewhere beneath them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace ZenvaLix.Infrastructure.Components.Windsor
{
	public class DictionaryMerger : IPartialComponentMerger
	{
		/// <summary>
		/// Each partial parameter with a dictionary child is matched by name in the full component;
		/// a partial with entry keys a and b against a full with only a replaces a and appends b.
		/// </summary>
		public void Merge(XmlElement partialComponent, XmlElement fullComponent)
		{
			if(!HasDictionaryElements(fullComponent))
				return;
			if (!HasDictionaryElements(partialComponent))
				return;
			foreach (
				var dictionaryParameter in GetAllDictionaryParameters(partialComponent))
			{
				var originalParameter = FindDictionaryParameterByName(dictionaryParameter.Name, fullComponent);
				foreach (var entry in AllDictionaryEntriesByParameter(dictionaryParameter.Name, partialComponent))
				{
					AddOrReplaceEntryInElement(entry, originalParameter);
				}
			}
		}

		private bool HasDictionaryElements(XmlElement fullComponent)
		{
			var dictionaries = fullComponent.SelectNodes(".//dictionary");
			return dictionaries != null && dictionaries.Count > 0;
		}

		private IEnumerable<XmlElement> GetAllDictionaryParameters(XmlElement component)
		{
			var parameters = component.SelectNodes(".//*[dictionary]");
			return parameters == null || parameters.Count == 0
			       	? new List<XmlElement>()
			       	: parameters.Cast<XmlElement>();
		}

		private XmlElement FindDictionaryParameterByName(string name, XmlElement component)
		{
			return component.SelectSingleNode(string.Format(".//{0}[dictionary]", name)) as XmlElement;
		}

		private IEnumerable<XmlElement> AllDictionaryEntriesByParameter(string name, XmlElement partialComponent)
		{
			var entries = partialComponent.SelectNodes(string.Format(".//{0}/dictionary/entry", name));
			return entries == null || entries.Count == 0 ? new List<XmlElement>() : entries.Cast<XmlElement>();
		}

		private void AddOrReplaceEntryInElement(XmlElement entry, XmlElement element)
		{
			// With no same-named dictionary parameter in the full component, element is null and
			// InsertEntry drops the entry.
			var originalEntryByName = element == null ? null : FindDictionaryEntryByName(entry.GetAttribute("key"), element);
			if (originalEntryByName == null)
			{
				InsertEntry(entry, element);
				return;
			}
			ReplaceEntry(entry, element, originalEntryByName);
		}

		private void ReplaceEntry(XmlElement entry, XmlElement element, XmlElement originalEntry)
		{
			// Clones are used so the partial component's own nodes stay where they are until the
			// partials are removed.
			originalEntry.ParentNode.ReplaceChild(entry.CloneNode(true), originalEntry);
		}

		private void InsertEntry(XmlElement entry, XmlElement element)
		{
			var dictionary = element == null ? null : element.SelectSingleNode(".//dictionary") as XmlElement;
			if (dictionary == null)
				return;
			dictionary.AppendChild(entry.CloneNode(true));
		}

		private XmlElement FindDictionaryEntryByName(string name, XmlElement element)
		{
			// The key is matched anywhere beneath the parameter, while new entries always go into
			// its first dictionary.
			return element.SelectSingleNode(string.Format(".//entry[@key='{0}']", name)) as XmlElement;
		}
	}
}
