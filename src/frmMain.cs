/*
 * Exports test results from the form's menu: assigning MenuTResultExp rewires its Click to the
 * handler, which asks for a target file and passes the chosen name to mdlCommon.ExportTestResult,
 * reporting any failure in a message box.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Management;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DataGridExLib;
using RichTextBoxExLib;
using SearchTreeLib;
using System.Drawing.Drawing2D;

namespace Xam13H_S
{
	public partial class frmMain : System.Windows.Forms.Form
	{
		[AccessedThroughProperty("MenuTResultExp")]
		private System.Windows.Forms.MenuItem _MenuTResultExp;
		internal virtual System.Windows.Forms.MenuItem MenuTResultExp {
			get { return _MenuTResultExp; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				// Delegates compare by target and method, so this removes the old item's handler,
				// and each assignment leaves one Click subscription on the current item.
				EventHandler click = new EventHandler(this.MenuTResultExp_Click);
				if (_MenuTResultExp != null) {
					_MenuTResultExp.Click -= click;
				}
				_MenuTResultExp = value;
				if (_MenuTResultExp != null) {
					_MenuTResultExp.Click += click;
				}
			}
		}

		private void MenuTResultExp_Click(object sender, EventArgs e)
		{
			try
			{
				SaveFileDialog dlg = new SaveFileDialog();
				dlg.FileName = "TestResult.csv";
				dlg.Filter = "CSVファイル (*.csv)|*.csv|すべてのファイル (*.*)|*.*";
				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					mdlCommon.ExportTestResult(dlg.FileName);
				}
			}
			catch (Exception exception1)
			{
				// Err() reads the exception stored here, so this call must come before the message
				// is built.
				ProjectData.SetProjectError(exception1);
				Interaction.MsgBox("(MenuTResultExp_Click)エラー：" + Conversions.ToString(Information.Err().Number) + "\r\n" + Information.Err().Description, MsgBoxStyle.OkOnly, null);
				ProjectData.ClearProjectError();
			}
		}
	}
}
