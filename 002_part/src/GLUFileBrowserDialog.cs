/*
 * Builds a modal file picker centred on the current terminal by subtracting its 408 by 332 size
 * from the terminal's size. The constructor stores the mode, folder, extension and close handler,
 * then builds the controls. Picking a list item copies its name into the name box. Ok turns the
 * typed name into a full path in fileName and sets mrOk before closing. Cancel sets mrCancel and
 * closes, so the handler can tell the two outcomes apart.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// Modal dialog that picks a file in a folder to load or a name to save under: a list of the
/// folder's files (with the extension), a name box, and Ok and Cancel buttons. The close handler
/// reads modalResult and fileName.
/// </summary>
public class GLUFileBrowserDialog : GLUForm
{
	public GLUFileBrowserDialogType type = GLUFileBrowserDialogType.reserved;
	public string folder = "";
	public string extension = "";
	public string fileName = "";
	public GLUModalResult modalResult = GLUModalResult.mrNone;

	public GLUListBox filesList = null;
	public GLUTextEdit nameEdit = null;

	private GLUFileBrowserDialog(GLUFileBrowserDialogType type, string title, string folder, string extension, GLUControlEvent closeHandler)
		: base("GLUFileBrowserDialog", new GLUNumber((GLU.terminal.width - 408) / 2), new GLUNumber((GLU.terminal.height - 332) / 2), new GLUNumber(408), new GLUNumber(332), false, title, true, null)
	{
		this.type = type;
		this.folder = folder;
		this.extension = extension;
		OnClose = closeHandler;
		CreateControls();
	}

	public override void CreateControls()
	{
		filesList = AddChild(new GLUListBox(this, "files", new GLUNumber(10), new GLUNumber(10), new GLUNumber(clientWidth - 20), new GLUNumber(clientHeight - 90), true, false, false)) as GLUListBox;
		// A missing folder leaves the list empty. An empty extension lists every file; otherwise
		// the pattern is "*.ext", such as "*.xml".
		if (Directory.Exists(folder))
			foreach (string f in Directory.GetFiles(folder, extension == "" ? "*" : "*." + extension))
				filesList.AddItem(Path.GetFileName(f), f);
		filesList.OnSelectionChanged += FileSelected;
		nameEdit = AddChild(new GLUTextEdit(this, "name", new GLUNumber(10), new GLUNumber(clientHeight - 72), new GLUNumber(clientWidth - 20), new GLUNumber(24), true, "")) as GLUTextEdit;
		// In load mode the box is read-only, so the name can only come from the list.
		nameEdit.readOnly = type == GLUFileBrowserDialogType.load;
		GLUButton ok = AddChild(new GLUButton(this, "ok", new GLUNumber(10), new GLUNumber(clientHeight - 36), new GLUNumber(100), new GLUNumber(24), true, type == GLUFileBrowserDialogType.save ? "Save" : "Open")) as GLUButton;
		ok.OnPress += OkPress;
		GLUButton cancel = AddChild(new GLUButton(this, "cancel", new GLUNumber(clientWidth - 110), new GLUNumber(clientHeight - 36), new GLUNumber(100), new GLUNumber(24), true, "Cancel")) as GLUButton;
		cancel.OnPress += CancelPress;
	}

	private void FileSelected(GLUControl sender)
	{
		// Only the first selected item is used.
		if (filesList.selectedItems != null && filesList.selectedItems.Count > 0) nameEdit.text = filesList.selectedItems[0].text;
	}

	private void OkPress(GLUControl sender)
	{
		// An empty name does nothing and leaves the dialog open.
		if (nameEdit.text == "") return;
		fileName = Path.Combine(folder, nameEdit.text);
		// The extension is added only when the name has none: folder "saves", name "game" and
		// extension "xml" give "game.xml" under "saves", while "game.dat" is left as typed.
		if (extension != "" && Path.GetExtension(fileName) == "") fileName += "." + extension;
		modalResult = GLUModalResult.mrOk;
		Close();
	}

	private void CancelPress(GLUControl sender)
	{
		modalResult = GLUModalResult.mrCancel;
		Close();
	}

	/// <summary>
	/// Shows the dialog modal over the current terminal.
	/// </summary>
	public static GLUFileBrowserDialog ShowModal(GLUFileBrowserDialogType type, string title, string folder, string extension, GLUControlEvent closeHandler)
	{
		GLUFileBrowserDialog dialog = new GLUFileBrowserDialog(type, title, folder, extension, closeHandler);
		dialog.ShowModal();
		return dialog;
	}
}
