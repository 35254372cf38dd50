/**
* Message dialog class, serves as a form with message containing a message, caption and OK button that closes the dialog.
*/
using UnityEngine;

public class GLUMessageDialog : GLUForm 
{
	public GLUString message = "";
	public GLUDecoratedLabel messageLabel = null;
	private string yesText = "Yes";
	private string noText = "No";
	private string okText = "Ok";
	/// <summary>
	/// Stays mrNone until a button is pressed; each button handler sets it before Close, so the
	/// close handler can read which button was chosen.
	/// </summary>
	public GLUModalResult modalResult = GLUModalResult.mrNone;
	/// <summary>
	/// Decides which buttons CreateControls adds; any type other than yesNo or Ok gets only the
	/// message label.
	/// </summary>
	public GLUMessageDialogType type = GLUMessageDialogType.reserved;
	
/**
 * Initializes <code>GLUMessageDialog</code> instance.
 * @param	title		Dialog caption.
 * @param	message		Dialog message.
 */
	private GLUMessageDialog (GLUMessageDialogType type, string title, GLUString message, string yesText, string noText, GLUControlEvent closeHandler, GLUStyle style = null) : 
		base("GLUMessageDialog", new GLUNumber((GLU.terminal.width - 500 + 8) / 2), new GLUNumber((GLU.terminal.height - 128 - 8 - 24) / 2), new GLUNumber(508), new GLUNumber(158), false, title, true, style)
	{
		this.type = type;
		OnClose = closeHandler;
		this.message = message;
		this.yesText = yesText;
		this.noText = noText;
		CreateControls();
		// This constructor re-centres the dialog when the resolution changes; the Ok constructor
		// sets no such handler.
		OnChangeResolution = OrientationChanged;
	}

	private void OrientationChanged(GLUBaseTerminal sender)
	{
		// Centring is recomputed from the dialog's current width and height.
		x = new GLUNumber((GLU.terminal.width - (int)width + 8) / 2);
		y = new GLUNumber((GLU.terminal.height - (int)height - 8 - 24) / 2);
	}

	/// <summary>
	/// The Ok form is made width + 8 wide and 130 high and is centred horizontally from width.
	/// </summary>
	private GLUMessageDialog (GLUMessageDialogType type, string title, GLUString message, string okText, GLUControlEvent closeHandler, int width) : 
		base("GLUMessageDialog", new GLUNumber((GLU.terminal.width - width + 8) / 2), new GLUNumber((GLU.terminal.height - 100 - 8 - 24) / 2), new GLUNumber(width + 8), new GLUNumber(130), false, title, true)
	{
		this.type = type;
		OnClose = closeHandler;
		this.message = message;
		this.okText = okText;
		CreateControls();
	}

	public override void CreateControls()
	{		
		GLUButton okButton;
		// The label spans the width less 20 on each side. The client height then becomes the label
		// height plus 96, and buttons sit 36 above its bottom, so a 24-high label gives a client
		// height of 120 and buttons at y 84.
		messageLabel = new GLUDecoratedLabel(this, "message", new GLUNumber(20), new GLUNumber(25), new GLUNumber(width - 40), new GLUNumber(24), true, message, null);
		clientHeight = (int)(new GLUNumber(messageLabel.height + 96));
		AddChild(messageLabel);		

		switch(type)
		{
			case GLUMessageDialogType.yesNo:
				okButton = new GLUButton(this, "yes", new GLUNumber(20), new GLUNumber(clientHeight - 36), new GLUNumber(100), new GLUNumber(24), true, yesText); 
				AddChild(okButton);
				okButton.OnPress+= YesButtonPress;

				// No sits 20 from the right edge, since a 100-wide button starts at clientWidth -
				// 120, mirroring Yes on the left.
				okButton = new GLUButton(this, "no", new GLUNumber(clientWidth - 120), new GLUNumber(clientHeight - 36), new GLUNumber(100), new GLUNumber(24), true, noText); 
				AddChild(okButton);                   
				okButton.OnPress += NoButtonPress;

				break;
			case GLUMessageDialogType.Ok:
				// Centred: a 100-wide button starts at (clientWidth - 100) / 2.
				okButton = new GLUButton(this, "ok", new GLUNumber((clientWidth - 100) / 2), new GLUNumber(clientHeight - 36), new GLUNumber(100), new GLUNumber(24), true, okText); 
				AddChild(okButton);
				okButton.OnPress += OkButtonPress;

				break;
		}   
	}					
	
	private void YesButtonPress(GLUControl sender)
	{
		modalResult = GLUModalResult.mrYes;
		Close();
	}
		
	private void OkButtonPress(GLUControl sender)
	{
		modalResult = GLUModalResult.mrOk;
		Close();
	}

	private void NoButtonPress(GLUControl sender)
	{
		modalResult = GLUModalResult.mrNo;
		Close();
	}

/**
 * Show the dialog as modal form
 * @param	title dialog title 
 * @param	message message to show 
 * @return	reference to message GLUForm object
 */
	public static GLUForm ShowYesNoModal(string title, string message, string yesText, string noText, GLUControlEvent closeHandler)
	{
		GLUMessageDialog dialog = new GLUMessageDialog(GLUMessageDialogType.yesNo, title, message, yesText, noText, closeHandler);
		dialog.ShowModal(true);
		// The lookup depends on the names "yes" and "ok" given in CreateControls; renaming the
		// buttons there makes these calls find nothing.
		dialog.ControlByName("yes", true).SetFocus();
		return dialog;
	}

	public static GLUForm ShowOkModal(string title, string message, string OkText, GLUControlEvent closeHandler, int width)
	{
		GLUMessageDialog dialog = new GLUMessageDialog(GLUMessageDialogType.Ok, title, message, OkText, closeHandler, width);
		dialog.ShowModal(true);
		dialog.ControlByName("ok", true).SetFocus();
		return dialog;
	}
}
