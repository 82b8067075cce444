/*
 * Builds configured rich-edit controls for a control factory. The two public getters each return a
 * creator delegate that takes a type string, an argument lookup and a parent control, and both
 * delegate to CreateRichEditControl; the comment variant differs only by switching the new control
 * to the simple view. CreateRichEditControl reads each option by name from the lookup and keeps a
 * fallback whenever the lookup yields null. It then parents the control and attaches named methods
 * through AdditionalControlData (link-click registration and several text setters) so callers can
 * invoke them by name later. Every text setter passes its input through an optional adjust
 * functor, keyed by text kind, before assigning it.
 */
namespace torneTec.Common.TreeView {
  using System;
  using System.Windows.Forms;
  using actda = Foundation.GUIDataStructures.Misc.AdditionalControlData;
  using Foundation.GUIDataStructures.ViewController;
  using Foundation.GUIDataStructures.Misc;
  using Foundation.GUIInterfaces;
  using bdsi = Foundation.BasicDataStructureInterfaces;
  using System.Drawing;
  using DevExpress.XtraRichEdit;
  using DevExpress.LookAndFeel;

  public static class ControlFactoryInitialization {
    public static bdsi.Functor<string,bdsi.IFunction<string,object>,Control,Control> GetRichEditControlCreator() {
      return 
        delegate(string type, bdsi.IFunction<string,object> args, Control parent) {
          return CreateRichEditControl(
            type, args, parent,
            delegate() {return new RichEditControl();}
          );
        };
    }
    /// <summary>
    /// Same configuration as the plain creator, but the control starts in the simple view type.
    /// </summary>
    public static bdsi.Functor<string,bdsi.IFunction<string,object>,Control,Control> GetRichCommentControlCreator() {
      return
        delegate(string type, bdsi.IFunction<string,object> args, Control parent) {
          return CreateRichEditControl(
            type, args, parent,
            delegate() {
              RichEditControl res=new RichEditControl();
              res.ActiveViewType=RichEditViewType.Simple;
              return res;
            }
          );
        };
    }
    /// <summary>
    /// The creator functor supplies the bare control, so both public variants share all of the
    /// configuration below.
    /// </summary>
    static Control CreateRichEditControl(
      string type, bdsi.IFunction<string,object> arguments, Control parentControl,
      bdsi.Functor<RichEditControl> creator
    ) {
      RichEditControl ctrl=creator();
      // Each option uses "?? fallback", so a key that the lookup returns null for keeps the
      // default. A value of the wrong type fails at the unboxing cast.
      ctrl.ReadOnly=(bool)(arguments.Apply("ReadOnly") ?? false);
      if (ctrl.ReadOnly) {
        // Only the simple view's background is changed, and only when the control is read-only;
        // without a configured colour it falls back to ControlLight.
        ctrl.Views.SimpleView.BackColor=
          (Color)(arguments.Apply("ReadOnlyBackColor") ?? SystemColors.ControlLight);
      }
      ctrl.ShowCaretInReadOnly=(bool)(arguments.Apply("ShowCaretInReadOnly") ?? false);
      ctrl.EnableToolTips=(bool)(arguments.Apply("EnableTooltips") ?? true);
      // The fallback is the control's current modifier keys, so an absent key leaves the hyperlink
      // modifier unchanged.
      ctrl.Options.Hyperlinks.ModifierKeys=(Keys)(arguments.Apply("HyperlinkModifierKeys") ??
        ctrl.Options.Hyperlinks.ModifierKeys);
      ctrl.Options.Hyperlinks.ShowToolTip=(bool)(arguments.Apply("EnableHyperlinkTooltips") ?? false);
      ctrl.Options.Behavior.Copy=DocumentCapability.Enabled;
      ctrl.Options.Behavior.ShowPopupMenu=DocumentCapability.Disabled;
      
      if (!(bool)(arguments.Apply("SupportFindAndReplaceShortcut") ?? false)) {
        // Make rich edit ignore the find and replace shortcut
        ctrl.RemoveShortcutKey(Keys.F, Keys.Control);
      }

      string style=arguments.Apply("Style") as string;
      // The style is applied first, and the skin only afterwards if the resulting active style is
      // Skin. A skin name given with any other style is ignored.
      TreeViewBase.SetUserLookAndFeel(style, ctrl.LookAndFeel);
      string skin=arguments.Apply("Skin") as string;
      if (skin!=null && ctrl.LookAndFeel.ActiveStyle==ActiveLookAndFeelStyle.Skin) {
        ctrl.LookAndFeel.SetSkinStyle(skin);
      }

      // The closure captures the argument lookup and queries it again on every content change, so
      // the document defaults are reasserted each time the content changes. A missing key
      // reassigns the current value and leaves it as it is.
      ctrl.ContentChanged+=
        delegate(object sender, EventArgs args) {
          var doc=ctrl.Document;
          var charProps=doc.DefaultCharacterProperties;
          charProps.FontSize=(float?)(arguments.Apply("DefaultFontSize") ?? charProps.FontSize);
          charProps.FontName=(string)(arguments.Apply("DefaultFontName") ?? charProps.FontName);
          var paraProps=doc.DefaultParagraphProperties;
          paraProps.FirstLineIndent=(float?)(arguments.Apply("DefaultParagraphFirstLineIndent") ?? paraProps.FirstLineIndent);
          paraProps.LineSpacing=(float?)(arguments.Apply("DefaultParagraphLineSpacing") ?? paraProps.LineSpacing);
          paraProps.LineSpacingMultiplier=(float?)(arguments.Apply("DefaultParagraphLineSpacingMultiplier") ?? paraProps.LineSpacingMultiplier);
          var tabProps=doc.DefaultTableProperties;
          tabProps.BottomPadding=(float?)(arguments.Apply("DefaultTableBottomPadding") ?? tabProps.BottomPadding);
          tabProps.LeftPadding=(float?)(arguments.Apply("DefaultTableLeftPadding") ?? tabProps.LeftPadding);
          tabProps.RightPadding=(float?)(arguments.Apply("DefaultTableRightPadding") ?? tabProps.RightPadding);
          tabProps.TopPadding=(float?)(arguments.Apply("DefaultTableTopPadding") ?? tabProps.TopPadding);
          tabProps.TableCellSpacing=(float?)(arguments.Apply("DefaultTableCellSpacing") ?? tabProps.TableCellSpacing);
        };
      ctrl.Parent=parentControl;

      // Each call subscribes one more HyperlinkClick handler, so registering twice invokes both.
      // Every click is turned into LinkClickedEventArgs carrying the link's NavigateUri, passed to
      // the supplied handler, and then marked handled.
      AdditionalControlData.AddMethod(ctrl, "RegisterLinkClickedEventHandler",
        delegate(Control ctrl1, bdsi.IFunction<string,object> args1) {
          LinkClickedEventHandler linkClickedEH=(LinkClickedEventHandler)args1.Apply("EventHandler");
          ctrl.HyperlinkClick+=
            delegate(object sender2, HyperlinkClickEventArgs eA2) {
              var args2=new LinkClickedEventArgs(eA2.Hyperlink.NavigateUri);
              linkClickedEH(sender2, args2);
              eA2.Handled=true;
            };
          return null;
        }
      );

      
      // Without a supplied functor an identity function is used, so the setters assign the text
      // unchanged. The first argument is a kind label: "Plain", "Rtf", "Html", "WordML" or
      // "Untyped".
      bdsi.Functor<string,string,string> adjustTextFunctor=
        (bdsi.Functor<string,string,string>)arguments.Apply("AdjustTextFunctor");
      if (adjustTextFunctor==null) {
        adjustTextFunctor=
          delegate(string textType, string text) {return text;};
      }
      AdditionalControlData.AddMethod(ctrl, "SetText",
        delegate(Control ctrl1, bdsi.IFunction<string,object> args1) {
          string text=(string)args1.Apply("Text");
          text=adjustTextFunctor("Plain", text);
          ctrl.Text=text;
          return null;
        }
      );
      AdditionalControlData.AddMethod(ctrl, "SetRtfText",
        delegate(Control ctrl1, bdsi.IFunction<string,object> args1) {
          string text=(string)args1.Apply("Text");
          text=adjustTextFunctor("Rtf", text);
          ctrl.RtfText=text;
          return null;
        }
      );
      AdditionalControlData.AddMethod(ctrl, "SetHtmlText",
        delegate(Control ctrl1, bdsi.IFunction<string,object> args1) {
          string text=(string)args1.Apply("Text");
          text=adjustTextFunctor("Html", text);
          ctrl.HtmlText=text;
          return null;
        }
      );
      AdditionalControlData.AddMethod(ctrl, "SetWordMLText",
        delegate(Control ctrl1, bdsi.IFunction<string,object> args1) {
          string text=(string)args1.Apply("Text");
          text=adjustTextFunctor("WordML", text);
          ctrl.WordMLText=text;
          return null;
        }
      );
      // Matches text beginning with zero or more spaces followed by '<'. For example, "  <p>x</p>"
      // matches, but a leading tab or newline does not.
      System.Text.RegularExpressions.Regex htmlStartRegex=
        new System.Text.RegularExpressions.Regex("^ *<");
      AdditionalControlData.AddMethod(ctrl, "SetUntypedText",
        delegate(Control ctrl1, bdsi.IFunction<string,object> args1) {
          string text=(string)args1.Apply("Text");
          // The text is adjusted twice: first as "Untyped", then again under the kind detected
          // from the adjusted result. For example, "{\rtf1 ...}" goes to the Untyped adjustment,
          // passes the StartsWith test, is adjusted as "Rtf" and is assigned to RtfText.
          text=adjustTextFunctor("Untyped", text);
          // A null result from the untyped adjustment is sent through the plain path rather than
          // being inspected.
          if (text==null) {
            ctrl.Text=adjustTextFunctor("Plain", text);
          }
          else if (text.StartsWith("{\\rtf")) {
            ctrl.RtfText=adjustTextFunctor("Rtf", text);
          }
          else if (htmlStartRegex.IsMatch(text)) {
            ctrl.HtmlText=adjustTextFunctor("Html", text);
          }
          else
            ctrl.Text=adjustTextFunctor("Plain", text);
          return null;
        }
      );

      return ctrl;
    }
  }
}
