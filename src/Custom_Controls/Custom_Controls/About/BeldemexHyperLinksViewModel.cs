/*
 * Exposes one command that passes its string argument, such as a link, to Process.Start so the
 * shell opens it; the command is created on first access and then reused.
 */
using Beldemex.Library;
using Beldemex.Library.Commands;
using System.Windows.Input;
using System.Diagnostics;

namespace Custom_Controls.About
{
	public class BeldemexHyperLinksViewModel : SimplifyViewModel
	{
		#region Fields

		private ICommand openLinkCommand;

		#endregion Fields

		public BeldemexHyperLinksViewModel ()
		{
		}

		#region Commands

		public ICommand OpenLinkCommand
		{
			get
			{
				return this.openLinkCommand ?? (this.openLinkCommand = new ExecuteTemplatedConsoleCommand<string>(link => Process.Start(new ProcessStartInfo(link))));
			}
		}

		#endregion Commands
	}
}
