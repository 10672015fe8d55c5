/*
 * Settings control that starts a full search index rebuild. A click disables the button, shows a
 * localized started message, and runs the resolved scratch indexer on a separate task that the
 * request does not wait for.
 */
using System;
using System.Threading.Tasks;
using System.Web.UI.WebControls;
using ZenvaLix.Infrastructure;
using ZenvaLix.Search.Indexers;

namespace ZenvaLix.Web.UI.ZenvaLix.Settings.Search
{
    public class IndexFromScratch : System.Web.UI.UserControl
    {
        protected Button BeginIndexFromScratch;
        protected Label IndexerStartedLabel;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The button is disabled and the label is shown only in this response's rendered output.
        /// </summary>
        protected void BeginIndexFromScratch_OnClick(object sender, EventArgs e)
        {
            BeginIndexFromScratch.Enabled = false;
            IndexerStartedLabel.Visible = true;
            IndexerStartedLabel.Text = GetLocalResourceObject("IndexStarted.Text").ToString();

            // The task starts and the handler returns at once. The page shows "started" whether or
            // not indexing later succeeds.
            var task = new Task(DoWork);
            task.Start();
        }

        /// <summary>
        /// Runs on the task's thread. It resolves IScratchIndexer there and calls Index.
        /// </summary>
        private void DoWork()
        {
            ObjectFactory.Instance.Resolve<IScratchIndexer>().Index();
        }
    }
}
