/*
 * Combines a list of option handlers into one. Supports is true when any handler accepts the
 * option, and GetAction delegates to the first handler that does.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco.Menu.Actions;
using umbraco.interfaces;

namespace ZenvaLix.Umbraco.Menu.OptionHandlers.Impl
{
	public class OptionAggregator : IOptionHandler
	{
		private readonly IList<IOptionHandler> _optionHandlers;

		public OptionAggregator(IList<IOptionHandler> optionHandlers)
		{
			_optionHandlers = optionHandlers;
        }

		public bool Supports(ITreeNodeOption type)
		{
			return _optionHandlers.Any(x => x.Supports(type));
		}

		public IAction GetAction(ITreeNodeOption type)
		{
			// Checked first so that an unmatched option gives a NotSupportedException naming the
			// option type.
			if (!Supports(type))
				throw new System.NotSupportedException(string.Format("Option type {0} is not supported by any option handler", type.OptionType));

			// List order decides which handler wins when several accept the same option string.
			var optionHandler = _optionHandlers.FirstOrDefault(x => x.Supports(type));
			return optionHandler.GetAction(type);
		}
	}
}
