/*
 * Combines a list of option handlers into one. It supports an option if any handler does, and
 * GetAction delegates to the first supporting handler in list order, so earlier handlers win when
 * several match. The list is stored as passed in.
 */
using System.Collections.Generic;
using System.Linq;
using umbraco.interfaces;
using ZenvaLix.Tree;

namespace ZenvaLix.Umbraco7.Menu.OptionHandlers.Impl
{
    public class OptionAggregator : IOptionHandler
    {
        private readonly IList<IOptionHandler> _optionHandlers;

        /// <summary>
        /// Creates an <see cref="OptionAggregator"/>.
        /// </summary>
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
            if (!Supports(type))
            {
                // Unsupported options fail here with NotSupportedException naming the option type,
                // before any handler is asked for an action.
                throw new System.NotSupportedException($"Option type {type.OptionType} is not supported by any option handler");
            }

            // After the check above this cannot be null, so the call on the result always reaches
            // a supporting handler.
            return _optionHandlers.FirstOrDefault(x => x.Supports(type)).GetAction(type);
        }
    }
}
