// Stand-in for the maker's control libraries DataGridExLib, RichTextBoxExLib and SearchTreeLib,
// which are not to be had: frmMain.cs imports their namespaces and uses nothing in them.
namespace DataGridExLib { }
namespace RichTextBoxExLib { }
namespace SearchTreeLib { }
