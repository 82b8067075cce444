/*
 * Tests the message browser's view models. MessageViewModelTreeViewCollection places each child
 * under its parent, carries the worst severity up the tree, and supports filtering and collapsing.
 * MessageBrowserSettings stores its view flags, column indices and widths under a host name and
 * restores them from there. ColumnConfiguration keeps a fixed column visible and returns a normal
 * column to its default on Reset.
 */
using System.Linq;
using torneTec.Common.Configuration;
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.MessageBrowser;
using torneTec.Common.MessageHandler.Utilities;
using Xunit;

namespace torneTec.Tests.MessageHandling
{
    [Collection("MessageHandler")]
    public class MessageBrowserViewModelTests
    {
        [Fact]
        public void TreeCollection_FiltersBySeverityOfTheWholeTree_AndHidesChildrenOfCollapsed()
        {
            using (var environment = new TestEnvironment())
            {
                var handler = environment.CreateHandler("Browser");
                var parent = handler.SubmitChildMessage(41, Severity.Info, DialogFormat.OK);
                var child = handler.SubmitChildMessage(41, Severity.Error, DialogFormat.OK, null, parent);
                var warning = handler.SubmitChildMessage(41, Severity.Warning, DialogFormat.OK);
                var messages = new MessageViewModelTreeViewCollection();
                // The messages are added out of order, with the child last; the collection still
                // puts the child right after its parent.
                foreach (var message in new[] { parent, warning, child })
                {
                    messages.AddMessage(new MessageViewModel(message, null));
                }

                Assert.Equal(new[] { parent, child, warning }, messages.Select(m => m.Message));
                // messages[1] is the child, one level below its parent.
                Assert.Equal(1, messages[1].Level);
                // The parent is only Info, but its child is Error, so the parent's MaximalSeverity
                // is Error.
                Assert.Equal(Severity.Error, messages[0].MaximalSeverity);
                // Only the child is counted; the parent's higher severity from its child does not
                // add a second error.
                Assert.Equal(1, messages.ErrorCount);

                // The filter looks at MaximalSeverity, so the Info parent, which carries the
                // child's Error, drops out together with its child, leaving only the warning.
                messages.SetViewFilter(m => MessageListViewModel.PassesSeverityFilter(m.MaximalSeverity, false, true, true));
                Assert.Equal(new[] { warning }, messages.Where(m => m.IsVisible).Select(m => m.Message));

                messages.SetViewFilter(null);
                // Clearing the filter first makes every entry visible again; collapsing the parent
                // then hides its child but not the parent itself.
                messages[0].IsExpanded = false;
                Assert.Equal(new[] { parent, warning }, messages.Where(m => m.IsVisible).Select(m => m.Message));
            }
        }

        [Fact]
        public void MessageBrowserSettings_SavedAndRestored()
        {
            using (var environment = new TestEnvironment())
            {
                var settings = new MessageBrowserSettings("MessageBrowser") { TreeViewStyle = true, ShowErrors = false, ShowWarnings = true, ShowMessages = true };
                // Only "Severity" gets an index, so "Title" reads back as null after the restore.
                settings.SetVisibleIndex("Severity", 2);
                settings.SetWidth("MessageText", 300);
                var writer = new WriteSettings(environment);
                // The settings are stored under "Host", and Read has to be given the same name to
                // find them.
                settings.Save(writer, "Host");
                writer.Save();

                var restored = new MessageBrowserSettings("MessageBrowser");
                restored.Read(new ReadSettings(environment), "Host");

                Assert.True(restored.TreeViewStyle);
                Assert.False(restored.ShowErrors);
                Assert.True(restored.ShowWarnings);
                Assert.Equal(2, restored.GetVisibleIndex("Severity"));
                Assert.Null(restored.GetVisibleIndex("Title"));
                Assert.Equal(300, restored.GetWidth("MessageText"));
                // ShowFilterPanel was never set, so it is still null after the restore: only
                // values that were set are saved.
                Assert.Null(restored.ShowFilterPanel);
            }
        }

        [Fact]
        public void ColumnConfiguration_FixedColumnStaysVisible_ResetRestoresDefault()
        {
            // With false as the last argument the column is fixed, and setting IsVisible to false
            // on it has no effect.
            var fixedColumn = new ColumnConfiguration("MessageText", 3, false);
            var column = new ColumnConfiguration("Title", -1, true);

            fixedColumn.IsVisible = false;
            column.IsVisible = true;
            Assert.True(fixedColumn.IsVisible);
            Assert.True(column.IsVisible);
            // Reset sets Title back to its default, hidden, even though it had been made visible.
            column.Reset();
            Assert.False(column.IsVisible);
        }
    }
}
