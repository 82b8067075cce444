/*
 * Drives the common dialog wrappers modally while a WinForms timer, started before each
 * ShowDialog, finds the dialog once it is visible and clicks through its controls. Each test
 * instance makes a temporary folder holding a.mdl, c.mdl and b.txt. Dispose deletes that folder
 * and then fails the test if the driver action threw. The fault is stored rather than rethrown
 * because the tick runs inside the dialog's message loop. Controls are found by walking the
 * dialog's control tree by type and text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using torneTec.Common;
using Xunit;

namespace torneTec.Tests.CppCliParts
{
  /// <summary>Part 070: the common dialog wrappers, driven under Xvfb like a user would.</summary>
  [Collection("Common dialogs")]
  public class CommonDialogsTests : IDisposable
  {
    /// <summary>
    /// xUnit creates a new instance for each test, so each test gets its own GUID-named folder.
    /// </summary>
    readonly string m_Folder = Path.Combine(Path.GetTempPath(), "D1Dialogs" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Set by the timer tick when the driver action throws; checked in Dispose.
    /// </summary>
    Exception m_DriverFault;

    public CommonDialogsTests()
    {
      Directory.CreateDirectory(m_Folder);
      foreach (string name in new[] { "a.mdl", "c.mdl", "b.txt" })
      {
        File.WriteAllText(Path.Combine(m_Folder, name), name);
      }
    }

    public void Dispose()
    {
      // The folder is deleted before the fault assert so a failing test still cleans up.
      Directory.Delete(m_Folder, true);
      Assert.Null(m_DriverFault);
    }

    /// <summary>Runs the action on the dialog once it shows; the dialog must then close.</summary>
    void WhenShown(Action<Form> act)
    {
      // This Windows Forms timer ticks on the UI thread from inside the modal loop, so WhenShown
      // must be called before ShowDialog.
      var timer = new Timer { Interval = 200 };
      timer.Tick += (s, e) =>
      {
        // The last visible open form is taken as the dialog; until one shows, each 200 ms tick
        // returns and waits for the next.
        Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
        if (form == null)
        {
          return;
        }
        // The timer is stopped before acting so the action runs only once.
        timer.Stop();
        timer.Dispose();
        try
        {
          act(form);
        }
        catch (Exception fault)
        {
          m_DriverFault = fault;
          // Closing the form ends ShowDialog so the test does not hang.
          form.Close();
        }
      };
      timer.Start();
    }

    /// <summary>
    /// Recursive and depth first: each matching child is yielded before the matches beneath it, so
    /// First and Single see controls in that order.
    /// </summary>
    static IEnumerable<T> All<T>(Control parent) where T : Control
    {
      foreach (Control child in parent.Controls)
      {
        if (child is T)
        {
          yield return (T)child;
        }
        foreach (T inner in All<T>(child))
        {
          yield return inner;
        }
      }
    }

    static Button ButtonOf(Form form, string text)
    {
      return All<Button>(form).First(b => b.Text == text);
    }

    static void ChooseFile(Form form, string fileName)
    {
      // The name box is the editable control of exact type ComboBox; DropDownList combos hold the
      // filters, as the filter test reads them.
      All<ComboBox>(form).First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle != ComboBoxStyle.DropDownList).Text = fileName;
      ButtonOf(form, "Open").PerformClick();
    }

    [Fact]
    public void FileDialogShowsItsFilterAndReturnsTheSelectedFiles()
    {
      var dialog = new DSCFileDialogWrapper();
      dialog.CreateFileDialog(true, "Models (*.mdl)|*.mdl|All (*.*)|*.*||", true, "Pick models", IntPtr.Zero, m_Folder);
      List<string> filters = null;
      WhenShown(form =>
      {
        filters = All<ComboBox>(form).Where(c => c.DropDownStyle == ComboBoxStyle.DropDownList).SelectMany(c => c.Items.Cast<object>()).Select(i => i.ToString()).ToList();
        // Two quoted names in one text select both files; they are sorted by name below, so their
        // returned order is not checked.
        ChooseFile(form, "\"a.mdl\" \"c.mdl\"");
      });

      Assert.Equal(DialogResult.OK, dialog.ShowDialog());
      Assert.Contains("Models (*.mdl)", filters);
      Assert.Equal(new[] { "a.mdl", "c.mdl" }, dialog.SelectedFiles.Select(Path.GetFileName).OrderBy(n => n));
      Assert.True(dialog.SelectedFiles.All(Path.IsPathRooted));
      dialog.Destroy();
      // After Destroy the wrapper refuses to show again with InvalidOperationException.
      Assert.Throws<InvalidOperationException>(() => dialog.ShowDialog());
    }

    [Fact]
    public void RestrictedFileDialogRefusesAFileOutsideItsRestriction()
    {
      var dialog = new DSCRestrictedFileDialogWrapper();
      dialog.CreateFileDialog(true, null, false, "Pick a model", IntPtr.Zero, m_Folder);
      // Only *.mdl is allowed, so b.txt is refused and the dialog stays open.
      dialog.AddRestriction("Models (*.mdl)", "*.mdl");
      DialogResult afterRefusal = DialogResult.OK;
      WhenShown(form =>
      {
        ChooseFile(form, "b.txt");
        // Read right after the refused Open: None means the form did not close.
        afterRefusal = form.DialogResult;
        ChooseFile(form, "a.mdl");
      });

      Assert.Equal(DialogResult.OK, dialog.ShowDialog());
      Assert.Equal(DialogResult.None, afterRefusal);
      Assert.Equal("a.mdl", Path.GetFileName(dialog.SelectedFiles.Single()));
      dialog.Destroy();
    }

    /// <summary>Types each text and presses OK; returns the error shown for each.</summary>
    List<string> Enter(DSCSingleLineEditDialogWrapper prompt, params string[] texts)
    {
      // Each OK press is followed by reading the red error label, so the accepted text, which
      // closes the dialog, must come last.
      var errors = new List<string>();
      WhenShown(form =>
      {
        foreach (string text in texts)
        {
          All<TextBox>(form).Single().Text = text;
          ButtonOf(form, "OK").PerformClick();
          errors.Add(All<Label>(form).Single(l => l.ForeColor == System.Drawing.Color.Red).Text);
        }
      });
      Assert.Equal(DialogResult.OK, prompt.ShowDialog());
      return errors;
    }

    [Fact]
    public void TextPromptClosesOnlyOnTextThatPassesItsValidations()
    {
      var prompt = new DSCSingleLineEditDialogWrapper("New file", "Name:");
      prompt.EnableValidation(DSCSingleLineEditDialogWrapper.ValidationTypes.FileName | DSCSingleLineEditDialogWrapper.ValidationTypes.NotInList
        | DSCSingleLineEditDialogWrapper.ValidationTypes.MinLength | DSCSingleLineEditDialogWrapper.ValidationTypes.MaxLength);
      prompt.MinTextLength = 3;
      prompt.MaxTextLength = 8;
      prompt.SetValidationList(new[] { "used.txt" });

      // Trace: "ab" is shorter than 3, "abcdefghij" longer than 8, "a:b" and "name." fail the file
      // name check. "USED.TXT" matches "used.txt" in any case. "good.txt", 8 long, passes every
      // check.
      List<string> errors = Enter(prompt, "ab", "abcdefghij", "a:b", "name.", "USED.TXT", "good.txt");

      Assert.Contains("at least 3", errors[0]);
      Assert.Contains("at most 8", errors[1]);
      Assert.Contains("file name", errors[2]);
      Assert.Contains("file name", errors[3]);
      Assert.Contains("in the list", errors[4]);
      // An accepted text leaves the red label empty.
      Assert.Equal(string.Empty, errors[5]);
      Assert.Equal("good.txt", prompt.Text);
    }

    [Fact]
    public void TextPromptChecksFolderNamesAndTheInList()
    {
      var prompt = new DSCSingleLineEditDialogWrapper("Folder", "Folder:");
      prompt.EnableValidation(DSCSingleLineEditDialogWrapper.ValidationTypes.FolderName | DSCSingleLineEditDialogWrapper.ValidationTypes.InList);
      prompt.SetValidationList(new[] { "models", "a/b" });

      // "a/b" is in the list but is no valid folder name, "other" is not in the list, and "Models"
      // passes by matching "models" in any case.
      List<string> errors = Enter(prompt, "a/b", "other", "Models");

      Assert.Contains("folder name", errors[0]);
      Assert.Contains("not in the list", errors[1]);
      Assert.Equal("Models", prompt.Text);
    }

    static UserControl Page(string title)
    {
      return new UserControl { Text = title, Size = new System.Drawing.Size(300, 200) };
    }

    [Fact]
    public void WizardShowsItsPagesByPriorityWithThePageList()
    {
      var wizard = new DSCPropSheetWizardWrapper();
      // The keys are priorities, shown highest first: Second (3), Third (2), First (1).
      wizard.CreateWizard(DSCPropSheetWizardWrapper.WrWizardMode.WITHPAGELIST, "Set up",
        new Dictionary<int, object> { { 1, Page("First") }, { 3, Page("Second") }, { 2, Page("Third") } });
      wizard.SetResizingAllowed(false);
      List<string> pages = null;
      bool listVisible = false;
      int selectedAfterNext = -1;
      WhenShown(form =>
      {
        ListBox list = All<ListBox>(form).Single();
        pages = list.Items.Cast<string>().ToList();
        listVisible = list.Visible;
        ButtonOf(form, "Next >").PerformClick();
        selectedAfterNext = list.SelectedIndex;
        ButtonOf(form, "Finish").PerformClick();
      });

      Assert.Equal(DialogResult.OK, wizard.ShowDialog());
      Assert.Equal(new[] { "Second", "Third", "First" }, pages);
      Assert.True(listVisible);
      // Next moves the list's selection to the second page, index 1.
      Assert.Equal(1, selectedAfterNext);
      Assert.False(wizard.GetResizingAllowed());
      wizard.Dispose();
      // After Dispose the getters throw InvalidOperationException.
      Assert.Throws<InvalidOperationException>(() => wizard.GetAutoApply());
    }

    [Fact]
    public void WizardHidesThePageListOutsideItsModeOrWhenAsked()
    {
      // false runs STANDARD mode; true runs WITHPAGELIST with ShowPageList(false). In both cases
      // the single ListBox must be hidden.
      foreach (bool hideInPageListMode in new[] { false, true })
      {
        var wizard = new DSCPropSheetWizardWrapper();
        wizard.CreateWizard(hideInPageListMode ? DSCPropSheetWizardWrapper.WrWizardMode.WITHPAGELIST : DSCPropSheetWizardWrapper.WrWizardMode.STANDARD,
          "Set up", new Dictionary<int, object> { { 1, Page("Only") } });
        if (hideInPageListMode)
        {
          wizard.ShowPageList(false);
        }
        bool listVisible = true;
        WhenShown(form =>
        {
          listVisible = All<ListBox>(form).Single().Visible;
          ButtonOf(form, "Cancel").PerformClick();
        });

        Assert.Equal(DialogResult.Cancel, wizard.ShowDialog());
        Assert.False(listVisible);
        wizard.Dispose();
      }
    }
  }
}
