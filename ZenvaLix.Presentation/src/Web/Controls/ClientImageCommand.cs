/*
 * Holds an icon, a text and a client command string for an image command, while its server-side
 * Execute takes no action on its arguments.
 */
using ZenvaLix.Presentation.Web.Pages;

namespace ZenvaLix.Presentation.Web.Controls
{
    public class ClientImageCommand : ICommand,IIcon,IClientCommand
    {
        public void Execute(CommandArgs args)
        {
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

        public string ClientCommand
        {
	        get;
	        set;
        }
    }
}
