using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Misc;
using torneTec.Common.Foundation.GUIInterfaces;

namespace torneTec.Common.TreeView
{
	public static class RepositoryItemHelper
	{
		#region Public static methods

		#region Delegates for creating repository items

		public static object CreateRepositoryItemImageComboBox(IType type, Functor<object, IType, object> imageFunctor,
			string alignment)
		{
			var horzAlignment = DevExpress.Utils.HorzAlignment.Default;

			alignment = alignment.ToLower();
			switch (alignment)
			{
				case "near":
					horzAlignment = DevExpress.Utils.HorzAlignment.Near;
					break;

				case "center":
					horzAlignment = DevExpress.Utils.HorzAlignment.Center;
					break;

				case "far":
					horzAlignment = DevExpress.Utils.HorzAlignment.Far;
					break;
			}

			var ri = new RepositoryItemImageComboBoxForIType(type, imageFunctor, imageFunctor, horzAlignment);
			return ri;
		}

		public static object CreateRepositoryItemOneFile(IType type, Functor<object, string> initialDirectoryFunctor,
			bool checkFileExists, bool showDialogAtReadonly = false)
		{
			return CreateRepositoryItemOneFile(type, initialDirectoryFunctor, checkFileExists, string.Empty, showDialogAtReadonly);
		}

		public static object CreateRepositoryItemOneFile(IType type, Functor<object, string> initialDirectoryFunctor,
			bool checkFileExists, string filter, bool showDialogAtReadonly = false)
		{
			var ri = new RepositoryItemButtonEditForIType();
			ri.ButtonPressed += delegate(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs eA)
			{
				if (!showDialogAtReadonly && HacksForDevExpress.SetValueForLastEditorIsReadOnly)
				{
					return;
				}

				var setter = HacksForDevExpress.SetValueForLastEditorCellFunctor;

				var be = (DevExpress.XtraEditors.ButtonEdit) sender;
				var v = be.EditValue;

				var oFD = new System.Windows.Forms.OpenFileDialog();
				oFD.CheckFileExists = checkFileExists;
				oFD.CheckPathExists = true;
				oFD.DereferenceLinks = true;
				oFD.Filter = filter;
				if (initialDirectoryFunctor != null)
				{
					oFD.InitialDirectory = initialDirectoryFunctor(v);
				}
				oFD.Multiselect = false;
				oFD.SupportMultiDottedExtensions = true;
				var result = oFD.ShowDialog();

				if (result == System.Windows.Forms.DialogResult.OK)
				{
					setter(type, oFD.FileName);
				}
			};

			return ri;
		}

		public static object CreateRepositoryItemFileSet(IType type,
			Functor<object, string> initialDirectoryFunctor, bool checkFileExists, bool showDialogAtReadonly = false)
		{
			return CreateRepositoryItemFileSet(type, initialDirectoryFunctor, checkFileExists, "All files (*.*)|*.*", showDialogAtReadonly);
		}

		public static object CreateRepositoryItemFileSet(IType type,
			Functor<object, string> initialDirectoryFunctor, bool checkFileExists, string filter, bool showDialogAtReadonly = false)
		{
			var ri = new RepositoryItemButtonEditForIType();
			var addRemoveButton = new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Down);
			ri.Buttons.Add(addRemoveButton);

			ri.ButtonPressed += delegate(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs eA)
			{
				if (!showDialogAtReadonly && HacksForDevExpress.SetValueForLastEditorIsReadOnly)
				{
					return;
				}

				var setter = HacksForDevExpress.SetValueForLastEditorCellFunctor;

				var be = (DevExpress.XtraEditors.ButtonEdit)sender;
				var v = be.EditValue;

				if (eA.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Down)
				{
					var removeDialog = CreateRemoveElementsDialog(type, setter, v, "CreateRepositoryItemFileSet");
					removeDialog.ShowDialog();
				}
				else
				{
					var oFD = new System.Windows.Forms.OpenFileDialog();
					oFD.CheckFileExists = checkFileExists;
					oFD.CheckPathExists = true;
					oFD.DereferenceLinks = true;
					oFD.Filter = filter;
					oFD.FilterIndex = 0;
					if (initialDirectoryFunctor != null)
					{
						oFD.InitialDirectory = initialDirectoryFunctor(v);
					}
					oFD.Multiselect = true;
					oFD.SupportMultiDottedExtensions = true;
					var result = oFD.ShowDialog();

					if (result == System.Windows.Forms.DialogResult.OK)
					{
						var vNew = type.SetTypeAddElements(v, oFD.FileNames);
						setter(type, vNew);
					}
				}
			};

			return ri;
		}

		public static Form CreateRemoveElementsDialog(IType type, Functor<IType, object, bool> setter, object v, string dynEnv)
		{
			var sDS = new torneTec.Common.Foundation.GUIDataStructures.DialogSpecification.SimpleDialogSpecification(
				dS =>
				{
					#region Create Body

					var cbl = new System.Windows.Forms.CheckedListBox();
					cbl.Size = new Size(800, 400);
					cbl.Name = "Remove Elements".LocalizeDefault("CreateRemoveElementsDialog", dynEnv);

					var elementType = type.SetTypeElementType;

					foreach (var element in type.SetTypeElements(v))
					{
						cbl.Items.Add(new torneTec.Common.Foundation.BasicDataStructures.Misc.ToStringWrapper<object>(element, elementType.ValueToString(element)));
					}

					return cbl;

					#endregion
				},
					(dS, ctrl) =>
					{
						#region Create problemDescription and also Add Elements

						var cbl = (System.Windows.Forms.CheckedListBox)ctrl;
						var elements = new List<object>();
						foreach (var item in cbl.CheckedItems)
						{
							elements.Add(((torneTec.Common.Foundation.BasicDataStructures.Misc.ToStringWrapper<object>)item).Value);
						}

						var v1 = type.SetTypeRemoveElements(v, elements);

						var success = setter(type, v1);
						return new torneTec.Common.Foundation.BasicDataStructures.Misc.ProblemDesc(success);

						#endregion
					});

			VoidFunctor<bool> setApplicationF = null;

			ItemCheckEventHandler eH = delegate (object sender1, ItemCheckEventArgs eA1)
			{
				var clb = (CheckedListBox)sender1;
				var result = clb.CheckedItems.Count > 0;
				if (eA1 != null)
				{
					if (eA1.CurrentValue != eA1.NewValue)
					{
						if (eA1.NewValue == CheckState.Checked)
						{
							//in nCL always at least one member
							result = true;
							
						}
						else
						{
							result = clb.CheckedItems.Count > 1;
						}
					}
				}

				setApplicationF(result);
			};

			sDS.RegisterForApplicabilityChangedFunctor = delegate(torneTec.Common.Foundation.GUIInterfaces.IDialogSpecification sDS1, Control mainControl,
				VoidFunctor<bool> applicableF)
			{
				setApplicationF = applicableF;
				var cbl = (CheckedListBox)mainControl;
				cbl.ItemCheck += eH;
				eH(cbl, null);
			};

			sDS.UnregisterForApplicabilityChangedFunctor = delegate(torneTec.Common.Foundation.GUIInterfaces.IDialogSpecification sDS1, Control mainControl,
				VoidFunctor<bool> applicableF)
			{
				var cbl = (CheckedListBox)mainControl;
				cbl.ItemCheck -= eH;
				setApplicationF = null;
			};

			var dialog = torneTec.Common.Foundation.GUIDataStructures.Misc.DialogHelper.CreateModalDialog(sDS);
			return dialog;
		}

		public static object CreateRepositoryItemForCustomAction(IType type,
			Action<IType, object> action)
		{
			var ri = new RepositoryItemButtonEditForIType();
			ri.ButtonPressed += delegate(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs eA)
			{
				var be = (DevExpress.XtraEditors.ButtonEdit)sender;
				var v = be.EditValue;

				action(type, v);
			};

			return ri;
		}

		[Obsolete("Still under construction")]
		public static object CreateRepositoryItemForCustomDialog(IType type,
			Functor<object, Form> createDialogFunctor, Functor<Form, object> getValueFunctor)
		{
			var ri = new RepositoryItemButtonEditForIType();
			ri.ButtonPressed += delegate(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs eA)
			{
				var setter = HacksForDevExpress.SetValueForLastEditorCellFunctor;

				var be = (DevExpress.XtraEditors.ButtonEdit)sender;
				var v = be.EditValue;

				var form = createDialogFunctor(v);
				if (form == null)
				{
					return;
				}
				var result = form.ShowDialog();

				if (result == System.Windows.Forms.DialogResult.OK)
				{
					setter(type, getValueFunctor(form));
				}
			};

			return ri;
		}

		[Obsolete("Still under construction")]
		public static object CreateRepositoryItemForCustomDialog2(IType type,
			Functor<Control, object, object, Form> createDialogFunctor, Functor<Form, object> getValueFunctor)
		{
			var ri = new RepositoryItemButtonEditForIType();
			ri.ButtonPressed += delegate(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs eA)
			{
				var setter = HacksForDevExpress.SetValueForLastEditorCellFunctor;

				var be = (DevExpress.XtraEditors.ButtonEdit)sender;
				var v = be.EditValue;

				var form = createDialogFunctor(HacksForDevExpress.SetValueForLastEditorControl, HacksForDevExpress.SetValueForLastEditorRowValue, v);
				if (form == null)
				{
					return;
				}
				var result = form.ShowDialog();

				if (result == System.Windows.Forms.DialogResult.OK)
				{
					setter(type, getValueFunctor(form));
				}
			};

			return ri;
		}

		public static object CreateRepositoryItemForCustomDialog3(IType type,
			Functor<Control, object, object, bool, Form> createDialogFunctor, Functor<Form, object> getValueFunctor)
		{
			var ri = new RepositoryItemButtonEditForIType();
			ri.ButtonPressed += delegate(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs eA)
			{
				var setter = HacksForDevExpress.SetValueForLastEditorCellFunctor;

				var be = (DevExpress.XtraEditors.ButtonEdit)sender;
				var v = be.EditValue;

				var form = createDialogFunctor(HacksForDevExpress.SetValueForLastEditorControl, HacksForDevExpress.SetValueForLastEditorRowValue, v, HacksForDevExpress.SetValueForLastEditorIsReadOnly);
				if (form == null)
				{
					return;
				}
				var result = form.ShowDialog();

				if (result == System.Windows.Forms.DialogResult.OK)
				{
					setter(type, getValueFunctor(form));
				}
			};

			return ri;
		}

		#endregion Delegates for creating repository items

		#region boolean

		public static object CreateRepositoryItemForBool()
		{
			return CreateRepositoryItemForBool(false);
		}

		public static object CreateRepositoryItemForBool(bool readOnly)
		{
			var ri = new RepositoryItemCheckEditForIType();

			ri.Enabled = !readOnly;

			if (readOnly)
			{
				ri.AppearanceReadOnly.ForeColor = System.Drawing.Color.Gray;
			}
			else
			{
				//Check on modification
				ri.Modified += delegate(object sender, EventArgs eA)
				{
					var b = (DevExpress.XtraEditors.BaseEdit)sender;
					//Hoping that this dynamic cast will work out :)
					var parent = (TreeViewBase)b.Parent.Parent;
					parent.CloseAndOpenEditor();
				};
			}

			return ri;
		}

		#endregion

		#region General integer/float stuff

		[Obsolete("Use TreeViewImplementationCaches.CreateRepositoryItemGeneralFloatingPoint instead.")]
		public static object CreateRepositoryItemGeneralFloatingPoint(bool readOnly, IType type, string staticEnv, string dynEnv)
		{
			return HacksForDevExpress.TreeViewImplementationCaches.CreateRepositoryItemGeneralFloatingPoint(readOnly, type, staticEnv, dynEnv);
		}

		public static object CreateRepositoryItemGeneralInteger(decimal minValue, decimal maxValue, int numDigits)
		{
			//https://documentation.devexpress.com/WindowsForms/14144/Controls-and-Libraries/Editors-and-Simple-Controls/Spin-Edit/Custom-Formatting

			var ri = new RepositoryItemSpinEditForIType();
			ri.IsFloatValue = false;
			ri.MaxValue = maxValue;
			ri.MinValue = minValue;
			var sb = new StringBuilder();
			for (int d = 0; d < numDigits; d++)
			{
				//Ignore leading zeroes
				//https://msdn.microsoft.com/en-us/library/dd227921(v=vs.110).aspx
				sb.Append("#");
				//https://msdn.microsoft.com/en-us/library/0c899ak8(v=vs.110).aspx for maxima of types
			}
			//leave at least one digit for zero
			sb.Append("0");
			ri.Mask.EditMask = sb.ToString();

			return ri;
		}

		public static object CreateRepositoryItemForLong()
		{
			//https://msdn.microsoft.com/en-us/library/system.int64.minvalue(v=vs.110).aspx
			//https://msdn.microsoft.com/en-us/library/system.int64.maxvalue(v=vs.110).aspx
			return CreateRepositoryItemGeneralInteger(long.MinValue, long.MaxValue, 18);
		}

		public static object CreateRepositoryItemForULong()
		{
			//https://msdn.microsoft.com/en-us/library/system.uint64.minvalue(v=vs.110).aspx
			//https://msdn.microsoft.com/en-us/library/system.uint64.maxvalue(v=vs.110).aspx
#if torneTec_TREEVIEW_NO_COVERARIANT_RETURN_HERE_FOR_FRAMEWORK_35
			return (object)CreateRepositoryItemGeneralInteger(ulong.MinValue, ulong.MaxValue, 18);
#else
			return CreateRepositoryItemGeneralInteger(ulong.MinValue, ulong.MaxValue, 18);
#endif
		}

		public static object CreateRepositoryItemForInt()
		{
			//https://msdn.microsoft.com/en-us/library/system.int32.minvalue(v=vs.110).aspx
			//https://msdn.microsoft.com/en-us/library/system.int32.maxvalue(v=vs.110).aspx
			return CreateRepositoryItemGeneralInteger(int.MinValue, int.MaxValue, 9);
		}

		public static object CreateRepositoryItemForUInt()
		{
			//https://msdn.microsoft.com/en-us/library/system.uint32.minvalue(v=vs.110).aspx
			//https://msdn.microsoft.com/en-us/library/system.uint32.maxvalue(v=vs.110).aspx
#if torneTec_TREEVIEW_NO_COVERARIANT_RETURN_HERE_FOR_FRAMEWORK_35
			return (object)CreateRepositoryItemGeneralInteger(uint.MinValue, uint.MaxValue, 9);
#else
			return CreateRepositoryItemGeneralInteger(uint.MinValue, uint.MaxValue, 9);
#endif
		}

		public static object CreateRepositoryItemForShort()
		{
			//https://msdn.microsoft.com/en-us/library/system.int16.minvalue(v=vs.110).aspx
			//https://msdn.microsoft.com/en-us/library/system.int16.maxvalue(v=vs.110).aspx
			return CreateRepositoryItemGeneralInteger(-32768, 32767, 5);
		}

		public static object CreateRepositoryItemForUShort()
		{
			//https://msdn.microsoft.com/en-us/library/system.uint16.minvalue(v=vs.110).aspx
			//https://msdn.microsoft.com/en-us/library/system.uint16.maxvalue(v=vs.110).aspx
			return CreateRepositoryItemGeneralInteger(0, 65535, 5);
		}

		public static object CreateRepositoryItemForSByte()
		{
			//https://msdn.microsoft.com/en-us/library/system.sbyte.minvalue(v=vs.110).aspx
			//https://msdn.microsoft.com/en-us/library/system.sbyte.maxvalue(v=vs.110).aspx
			return CreateRepositoryItemGeneralInteger(-128, 127, 3);
		}

		public static object CreateRepositoryItemForByte()
		{
			//https://msdn.microsoft.com/en-us/library/system.byte.minvalue(v=vs.110).aspx
			//https://msdn.microsoft.com/en-us/library/system.byte.maxvalue(v=vs.110).aspx
			return CreateRepositoryItemGeneralInteger(0, 255, 3);
		}

		public static int CalculateNumberOfDigits(decimal v)
		{
			if (v <= 0)
			{
				//Ignore negative and 0
				//https://msdn.microsoft.com/en-us/library/dd227921(v=vs.110).aspx
				return 0;
			}

			var numDigits = (int)Math.Ceiling(Math.Log10((double)(v + 1)));
			return numDigits;
		}


		public static string CalculateIntegerEditMask(int digits)
		{
			//Determines the Mask of an integer from the number of digits
			if (digits <= 0)
			{
				return "";
			}

			var sb = new StringBuilder();
			digits--; //since one is always there
			for (; digits > 0; digits--)
			{
				//Ignore leading zeroes
				//https://msdn.microsoft.com/en-us/library/dd227921(v=vs.110).aspx
				sb.Append("#");
				//https://msdn.microsoft.com/en-us/library/0c899ak8(v=vs.110).aspx for maxima of types
			}
			//leave at least one digit for zero
			sb.Append("0");
			return sb.ToString();
		}

		public static string CalculateIntegerEditMask(decimal lB, decimal uB)
		{
			int uBDigits = CalculateNumberOfDigits(uB);
			int lBDigits = CalculateNumberOfDigits(-lB);

			var digits = Math.Max(uBDigits, lBDigits);

			var editMask = CalculateIntegerEditMask(digits);

			return editMask;
		}

		#endregion general integer/float stuff

		public static object CreateRepositoryItemMemoExEdit(bool readOnly, bool disableTextEditor)
		{
			var ri = new DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit();

			ri.ReadOnly = readOnly;

			if (disableTextEditor)
			{
				ri.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			}

			ri.AllowDropDownWhenReadOnly = DevExpress.Utils.DefaultBoolean.True;

			return ri;
		}

#if !TORNETEC_TREEVIEW_COMMON_DONOTUSEBITMAPS_FORIMAGES
		#region Picture

		public static object CreateRepositoryItemExtendedPictureEdit()
		{
			var ri = new RepositoryItemExtendedPictureEdit();

			return ri;
		}

		#endregion Picture
#endif

		public static Color ErrorColor
		{
			get { return RepositoryItemHelper.s_ErrorColor; }
			set { RepositoryItemHelper.s_ErrorColor = value; }
		}

		public static Color WarningColor
		{
			get { return RepositoryItemHelper.s_WarningColor; }
			set { RepositoryItemHelper.s_WarningColor = value; }
		}

		[Obsolete("Use TreeViewImplementationCaches.CreateRepositoryItemCheckedComboboxForSetType instead.")]
		public static object CreateRepositoryItemCheckedComboboxForSetType(bool readOnly, IType type)
		{
			return HacksForDevExpress.TreeViewImplementationCaches.CreateRepositoryItemCheckedComboboxForSetType(readOnly, type);
		}

		[Obsolete("Use TreeViewImplementationCaches.CreateRepositoryItemCheckedComboboxForSetType instead.")]
		public static object CreateRepositoryItemCheckedComboboxForSetType(bool readOnly, IType type, bool disableTextEditor)
		{
			return HacksForDevExpress.TreeViewImplementationCaches.CreateRepositoryItemCheckedComboboxForSetType(readOnly, type, disableTextEditor);
		}

		#endregion

		#region Internal static methods

		internal static string ConvertToString(IType type, object obj)
		{
			try
			{
				if (type == null)
				{
					return obj == null ? null : obj.ToString();
				}
				else
				{
					return type.ValueToString(obj);
				}
			}
			catch (Exception e)
			{
				return "Exception: " + e.Message;
			}
		}

		#endregion

		#region RepositoryItemHelper - ComboBoxes

		/// <summary>
		/// Creates a read/write dropdown repository item for items of some type. The items are
		/// given in a special type; some care was exercised for translation etc.
		/// </summary>
		[Obsolete("Use TreeViewImplementationCaches.CreateRepositoryItemComboBoxForIType instead.")]
		public static object CreateRepositoryItemComboBoxForIType(bool readOnly, IType type)
		{
			return HacksForDevExpress.TreeViewImplementationCaches.CreateRepositoryItemComboBoxForIType(readOnly, type);
		}

		/// <summary>
		/// Creates a read/write dropdown repository item for items of some type. The items are
		/// given in a special type; some care was exercised for translation etc.
		/// </summary>
		[Obsolete("Use TreeViewImplementationCaches.CreateRepositoryItemComboBoxForIType instead.")]
		public static object CreateRepositoryItemComboBoxForIType(bool readOnly, IType type, bool disableTextEditor)
		{
			return HacksForDevExpress.TreeViewImplementationCaches.CreateRepositoryItemComboBoxForIType(readOnly, type, disableTextEditor);
		}

		/// <summary>
		/// Creates a read/write dropdown repository item for items of some type. The items are
		/// given in a special type; some care was exercised for translation etc.
		/// </summary>
		/// <param name="listAppearanceFunctor">(Optional to give nice appearance listings:) each value of the container should know its proper appearance.
		/// After a value has been selected for the cell, the setting of backcolor and forecolor of the cell value as passed
		/// through the async mechanism
		/// to the TreeViewBase code is irrelevant.</param>
		/// <returns>For TreeViewBase: Is a repository item that can be registered with 
		/// TreeViewBase.RegisterRepositoryItem/TreeViewBase.DangerRegisterRepositoryItemForType or
		/// can be associated with a special column as usual.</returns>
		public static object CreateRepositoryItemComboBoxForIType(bool readOnly, IType type, bool disableTextEditor,
			VoidFunctor<IAppearance, object, int> listAppearanceFunctor)
		{
			VoidFunctor<IAppearance, object, int, IType> adaptedListAppearanceFunctor = null;

			if (listAppearanceFunctor != null)
			{
				adaptedListAppearanceFunctor = delegate(IAppearance appearance, object item, int index, IType typeX)
				{
					listAppearanceFunctor(appearance, item, index);
				};
			}

			return CreateRepositoryItemComboBoxForIType(readOnly, disableTextEditor, adaptedListAppearanceFunctor);
		}
		/// <summary>
		/// Creates a read/write dropdown repository item for items of some type. The items are
		/// given in a special type; some care was exercised for translation etc.
		/// </summary>
		/// <param name="listAppearanceFunctor">(Optional to give nice appearance listings:) each value of the container should know its proper appearance.
		/// After a value has been selected for the cell, the setting of backcolor and forecolor of the cell value as passed
		/// through the async mechanism
		/// to the TreeViewBase code is irrelevant.</param>
		/// <returns>For TreeViewBase: Is a repository item that can be registered with 
		/// TreeViewBase.RegisterRepositoryItem/TreeViewBase.DangerRegisterRepositoryItemForType or
		/// can be associated with a special column as usual.</returns>
		public static object CreateRepositoryItemComboBoxForIType(bool readOnly, bool disableTextEditor,
			VoidFunctor<IAppearance, object, int, IType> listAppearanceFunctor)
		{
			var ri = new RepositoryItemComboBoxForIType(listAppearanceFunctor);

			if (!disableTextEditor)
			{
				ri.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
			}
			ri.ReadOnly = readOnly;

			return ri;
		}

		#endregion


		#region Static members

		internal static Color s_WarningColor = Color.Orange;

		internal static Color s_ErrorColor = Color.Red;

		#endregion

		#region Implementations of interfaces  

		internal static object RealValue(object v)
		{
			if (v is ToStringWrapper<object>)
			{
				v = ((ToStringWrapper<object>)v).Value;
			}

			return v;
		}
		#endregion


		internal static IType ExtractIType(object sender)
		{
			object oldEditValue;
			return ExtractInfo1(sender, out oldEditValue);
		}

		internal static IType ExtractInfo1(object sender, out object v)
		{
			var comboBox = (DevExpress.XtraEditors.BaseEdit)sender;

			v = comboBox.EditValue;

			return ExtractInfo(sender, ref v);
		}

		internal static IType ExtractInfo(object sender, ref object v)
		{
			v = RealValue(v);

			IType type;
			if (v is TypedValue)
			{
				type = TypedValue.GetContents(v, out v);
			}
			else
			{
				var comboBox = (DevExpress.XtraEditors.BaseEdit)sender;
				var origValue = comboBox.OldEditValue;
				var origValue2 = RealValue(origValue);
				type = TypedValue.GetIType(origValue2);
			}

			return type;
		}

	}
}
