/*
 * Builds a centred modal form that asks the user for text. The constructor stores the type,
 * message, content, button captions and close handler as OnClose, then CreateControls lays out a
 * message label and, for the text type, an edit box with Yes and No buttons. A button press
 * records modalResult and closes the form. ShowTextQueryModal is the public entry: it builds the
 * dialog, shows it modally and focuses Yes.
 */
using UnityEngine;

public class GLUQueryDialog : GLUForm
{
	
	public object content = null;
	public GLUQueryDialogType type = GLUQueryDialogType.reserved;
	
	public GLUString message = "";
	public GLUDecoratedLabel messageLabel = null;
	
	public GLUTextEdit textEdit = null;
	
	// Button names
	private string yesText = "Yes";
	private string noText = "No";
	private string okText = "Ok";
	
	// Modal result
	public GLUModalResult modalResult = GLUModalResult.mrNone;
	
	// General dialog constructor (for text, yes/no, ok, etc.)
	private GLUQueryDialog(GLUQueryDialogType type, string title, GLUString message, object content, string yesText, string noText, GLUControlEvent closeHandler) 
		: base("GLUQueryDialog", new GLUNumber((GLU.terminal.width-500 + 8)/2), new GLUNumber((GLU.terminal.height - 128 - 8 - 24)/2), new GLUNumber(508), new GLUNumber(158), false, title, true, null)
	{
		// Centres a 508 by 158 form with integer maths: on a 1024 by 768 terminal, x is
		// (1024-500+8)/2 = 266 and y is (768-128-8-24)/2 = 304.
		this.type = type;
		this.content = content;
		OnClose = closeHandler;
		this.message = message;
		this.yesText = yesText;
		this.noText = noText;
		CreateControls();
		// Only this constructor re-centres the form when the terminal resolution changes.
		OnChangeResolution = OrientationChanged;
	}
	
	private void OrientationChanged(GLUBaseTerminal sender) 
	{
		// Re-centring uses the form's current width and height, with the same margins as the
		// constructor.
		x = new GLUNumber((GLU.terminal.width-(int)width+8)/2);
		y = new GLUNumber((GLU.terminal.height - (int)height - 8 - 24)/2);
	}
	
	// Query dialogs for selection lists or OK-buttons (for text input, debug, etc)
	private GLUQueryDialog(GLUQueryDialogType type, string title, GLUString message, string okText, GLUControlEvent closeHandler, int width) 
		: base("GLUQueryDialog", new GLUNumber((GLU.terminal.width-width+8)/2), new GLUNumber((GLU.terminal.height - 100 - 8 - 24)/2), new GLUNumber(width+8), new GLUNumber(130), false, title, true, null)
	{
		this.type = type;
		OnClose = closeHandler;
		this.message = message;
		this.okText = okText;
		CreateControls();
	}
		
	public override void CreateControls()
	{
		// message label
		messageLabel = AddChild(new GLUDecoratedLabel(this, "message", new GLUNumber(20), new GLUNumber(25), new GLUNumber(clientWidth - 40), new GLUNumber(24), true, message)) as GLUDecoratedLabel;
		// The client area grows with the label: a 24 px label gives a client height of 120, which
		// puts the buttons at 84.
		clientHeight = (int)new GLUNumber(messageLabel.height + 96);
		GLUTextStyle buttonStyle = "button";
		// Only the text type adds an edit box and buttons; any other type shows just the label.
		switch(type)
		{
		case GLUQueryDialogType.text:
			textEdit = AddChild(new GLUTextEdit(this, "textEdit", new GLUNumber(20), new GLUNumber(messageLabel.y + messageLabel.height + 4), new GLUNumber(clientWidth - 40), new GLUNumber(24), true, content as string)) as GLUTextEdit;
			// "Yes" button
			GLUButton yesButton = AddChild(new GLUButton(this, "yes", new GLUNumber(20), new GLUNumber(clientHeight - 36), new GLUNumber(100), new GLUNumber(24), true, yesText)) as GLUButton;
			yesButton.OnPress += YesButtonPress;
			// "No" button
			GLUButton noButton = AddChild(new GLUButton(this, "no", new GLUNumber(clientWidth - 120), new GLUNumber(clientHeight - 36), new GLUNumber(100), new GLUNumber(24), true, noText)) as GLUButton;
			noButton.OnPress += NoButtonPress;
			break;
		}
				
	}
	
	private void YesButtonPress(GLUControl sender)
	{
		// The result is stored before Close, so it is already set while the form closes.
		modalResult = GLUModalResult.mrYes;
		Close();
	}
	
	private void NoButtonPress(GLUControl sender)
	{
		modalResult = GLUModalResult.mrNo;
		Close();
	}
	
	// Show a prompt-dialog (used for text input)
	public static void ShowTextQueryModal(string title, string message, string text, string yesText, string noText, GLUControlEvent closeHandler)
	{
		GLUForm dialog = new GLUQueryDialog(GLUQueryDialogType.text, title, message, text, yesText, noText, closeHandler);
		dialog.ShowModal();
		// Focus goes to the Yes button, found by name among the dialog's controls once the dialog
		// is shown.
		dialog.ControlByName("yes", true).SetFocus();
	}
		
}
