/*
 * Wraps a delegate supplied at construction as an image command with an icon and text, and Execute
 * passes its arguments straight to that delegate.
 */
using System;
using ZenvaLix.Presentation.Web.Pages;

namespace ZenvaLix.Presentation.Web.Controls
{
	public class ImageCommand : ICommand,IIcon 
	{
		Action<CommandArgs> Action { get; set; }

		public ImageCommand(Action<CommandArgs> action)
		{
			Action = action;
		}

		public void Execute(CommandArgs args)
		{
			Action(args);
		}

		public string Icon
		{
			get;
			set;
		}

		public string Text
		{
			get;
			set;
		}
	}
}
