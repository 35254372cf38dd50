using UnityEngine;

/// <summary>
/// The input state of a terminal for one frame: the cursor in terminal pixels (y down, from the
/// top left), the movement and wheel since the last frame, the three buttons (Pressed is the frame
/// a button went down, Down while it is held, Released the frame it went up), clicks and double
/// clicks, and the keyboard's modifier keys.
/// </summary>
public class GLUTerminalInput
{
	public Vector3 cursorPosition = Vector3.zero;
	public Vector3 positionDelta = Vector3.zero;
	public float wheelDelta = 0f;
	public GLUKeyboard keyboard = new GLUKeyboard();

	public bool leftButtonDown { get; set; }
	public bool leftButtonPressed { get; set; }
	public bool leftButtonReleased { get; set; }
	public bool rightButtonDown { get; set; }
	public bool rightButtonPressed { get; set; }
	public bool rightButtonReleased { get; set; }
	public bool middleButtonDown { get; set; }
	public bool middleButtonPressed { get; set; }
	public bool middleButtonReleased { get; set; }

	/// <summary>
	/// A release counts as a click when the cursor moved less than clickDistance pixels since
	/// the press; a second click within doubleClickTime seconds is a double click.
	/// </summary>
	public static float clickDistance = 4f;
	public static float doubleClickTime = 0.3f;

	private bool _click = false;
	private bool _doubleClick = false;
	private Vector3 pressPosition = Vector3.zero;
	private float lastClickTime = float.NegativeInfinity;
	private bool first = true;

	public bool anyButtonDown { get { return leftButtonDown || rightButtonDown || middleButtonDown; } }
	public bool anyButtonPressed { get { return leftButtonPressed || rightButtonPressed || middleButtonPressed; } }
	public bool anyButtonReleased { get { return leftButtonReleased || rightButtonReleased || middleButtonReleased; } }
	public bool anyButtonClick { get { return _click; } }
	public bool anyButtonDoubleClick { get { return _doubleClick; } }
	public bool inputMoved { get { return positionDelta != Vector3.zero; } }

	/// <summary>
	/// Reads this frame's input. position is in terminal pixels with y up (as the engine gives
	/// the mouse); intercepted input (taken by a terminal above) leaves the buttons and wheel
	/// idle.
	/// </summary>
	public void Update(Vector3 position, int terminalHeight, bool intercepted)
	{
		Vector3 p = new Vector3(position.x, terminalHeight - position.y, 0);
		positionDelta = first ? Vector3.zero : p - cursorPosition;
		first = false;
		cursorPosition = p;
		keyboard.Update();
		bool l = !intercepted && Input.GetMouseButton(0);
		bool r = !intercepted && Input.GetMouseButton(1);
		bool m = !intercepted && Input.GetMouseButton(2);
		leftButtonPressed = l && !leftButtonDown;
		leftButtonReleased = !l && leftButtonDown;
		leftButtonDown = l;
		rightButtonPressed = r && !rightButtonDown;
		rightButtonReleased = !r && rightButtonDown;
		rightButtonDown = r;
		middleButtonPressed = m && !middleButtonDown;
		middleButtonReleased = !m && middleButtonDown;
		middleButtonDown = m;
		wheelDelta = intercepted ? 0f : Input.GetAxis("Mouse ScrollWheel");
		if (anyButtonPressed) pressPosition = p;
		_click = anyButtonReleased && (p - pressPosition).magnitude < clickDistance;
		_doubleClick = false;
		if (_click)
		{
			float t = GLUTime.time;
			_doubleClick = t - lastClickTime <= doubleClickTime;
			lastClickTime = _doubleClick ? float.NegativeInfinity : t;
		}
	}
}
