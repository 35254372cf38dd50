/*
 * Tracks left and right Shift, Alt and Ctrl, with combined properties that OR each left and right
 * pair. Update() polls Input once per frame, while Update(Event) sets the flags from a single GUI
 * key event and clears those of every other modifier. GetKeyDown and GetKeyUp query only the
 * current GUI event. A static section reaches TouchScreenKeyboard through reflection.
 */
using UnityEngine;
using System.Reflection;

public class GLUKeyboard
{
	/// <summary>
	/// Pressed is true only in the frame the key went down (Input.GetKeyDown), Down while it is
	/// held (Input.GetKey), and Up in the frame it was released; these names differ from Input's
	/// own.
	/// </summary>
	public bool leftShiftPressed = false;
	public bool leftShiftDown = false;
	public bool leftShiftUp = false;
         
    public bool leftAltPressed = false;
    public bool leftAltDown = false;
    public bool leftAltUp = false;

    public bool leftCtrlPressed = false;
    public bool leftCtrlDown = false;
    public bool leftCtrlUp = false;
        
    public bool rightShiftPressed = false;
    public bool rightShiftDown = false;
    public bool rightShiftUp = false;
            
    public bool rightAltPressed = false;
    public bool rightAltDown = false;
    public bool rightAltUp = false;

    public bool rightCtrlPressed = false;
    public bool rightCtrlDown = false;
    public bool rightCtrlUp = false;
	
	public bool shiftPressed {
		get {
			return leftShiftPressed || rightShiftPressed;
		}
	}
	
	public bool altPressed {
		get {
			return leftAltPressed || rightAltPressed;
		}
	}
	
	public bool ctrlPressed {
		get {
			return leftCtrlPressed || rightCtrlPressed;
		}
	}
	
	public bool shiftDown {
	    get {
			return leftShiftDown || rightShiftDown;
		}
	}
	
	public bool altDown {
		get {
			return leftAltDown || rightAltDown;
		}
	}
	
	public bool ctrlDown {
		get {
			return leftCtrlDown || rightCtrlDown;
		}
	}
	
	public bool shiftUp {
	    get {
			return leftShiftUp || rightShiftUp;
		}
	}
	
	public bool altUp {
		get {
			return leftAltUp || rightAltUp;
		}
	}
	
	public bool ctrlUp {
		get {
			return leftCtrlUp || rightCtrlUp;
		}
	}
	
	public void Update()
    {
        leftShiftPressed = Input.GetKeyDown(KeyCode.LeftShift);
        leftShiftDown = Input.GetKey(KeyCode.LeftShift);
        leftShiftUp = Input.GetKeyUp(KeyCode.LeftShift);
                
        leftAltPressed = Input.GetKeyDown(KeyCode.LeftAlt);
        leftAltDown = Input.GetKey(KeyCode.LeftAlt);
        leftAltUp = Input.GetKeyUp(KeyCode.LeftAlt);
        
        leftCtrlPressed = Input.GetKeyDown(KeyCode.LeftControl);
        leftCtrlDown = Input.GetKey(KeyCode.LeftControl);
        leftCtrlUp = Input.GetKeyUp(KeyCode.LeftControl);
        
        rightShiftPressed = Input.GetKeyDown(KeyCode.RightShift);
        rightShiftDown = Input.GetKey(KeyCode.RightShift);
        rightShiftUp = Input.GetKeyUp(KeyCode.RightShift);
                
        rightAltPressed = Input.GetKeyDown(KeyCode.RightAlt);
        rightAltDown = Input.GetKey(KeyCode.RightAlt);
        rightAltUp = Input.GetKeyUp(KeyCode.RightAlt);
        
        rightCtrlPressed = Input.GetKeyDown(KeyCode.RightControl);
        rightCtrlDown = Input.GetKey(KeyCode.RightControl);
        rightCtrlUp = Input.GetKeyUp(KeyCode.RightControl);
    }
	
	public void Update(Event e)
    {
        // Non-key events return early and leave every flag as it was.
        if(!e.isKey) return;
        
        bool keyPress = e.type == EventType.KeyDown || e.type == EventType.keyDown;
        bool keyUp = e.type == EventType.KeyUp || e.type == EventType.keyUp;
        
        // Each flag is true only when this event's key matches, so a key event for any other key
        // clears all of them.
        leftShiftPressed = e.keyCode == KeyCode.LeftShift ? keyPress : false;
        // Down mirrors Pressed here, so a held key reads as down only on its KeyDown event; a
        // LeftShift KeyUp gives Pressed false, Down false, Up true.
        leftShiftDown = leftShiftPressed;
        leftShiftUp = e.keyCode == KeyCode.LeftShift ? keyUp : false;
        
        leftAltPressed = e.keyCode == KeyCode.LeftAlt ? keyPress : false;
        leftAltDown = leftAltPressed;
        leftAltUp = e.keyCode == KeyCode.LeftAlt ? keyUp : false;
        
        leftCtrlPressed = e.keyCode == KeyCode.LeftControl ? keyPress : false;
        leftCtrlDown = leftCtrlPressed;
        leftCtrlUp = e.keyCode == KeyCode.LeftControl ? keyUp : false;
        
        rightShiftPressed = e.keyCode == KeyCode.RightShift ? keyPress : false;
        rightShiftDown = rightShiftPressed;
        rightShiftUp = e.keyCode == KeyCode.RightShift ? keyUp : false;
        
        rightAltPressed = e.keyCode == KeyCode.RightAlt ? keyPress : false;
        rightAltDown = rightAltPressed;
        rightAltUp = e.keyCode == KeyCode.RightAlt ? keyUp : false;
        
        rightCtrlPressed = e.keyCode == KeyCode.RightControl ? keyPress : false;
        rightCtrlDown = rightCtrlPressed;
        rightCtrlUp = e.keyCode == KeyCode.RightControl ? keyUp : false;
    }
	
	/// <summary>
	/// Outside GUI event handling Event.current is null and this returns false; it is true only for
	/// a KeyDown event of the given key.
	/// </summary>
	public bool GetKeyDown(KeyCode key) {
		if(Event.current != null)
        if(Event.current.isKey) {
            return Event.current.type == EventType.KeyDown && Event.current.keyCode == key;
        }
		return false;
	}
	
	public bool GetKeyUp(KeyCode key) {
		if(Event.current != null)
	        if(Event.current.isKey) return Event.current.type == EventType.KeyUp && Event.current.keyCode == key;
		return false;
	}
	
	#region TouchScreenKeyboard support

    /// <summary>
    /// Cached type handle; while it stays null the lookup is retried on every access.
    /// </summary>
    static System.Type _tskType = null;

    public static System.Type tskType {
        get {
            if(_tskType == null) {
                // Looked up by name in the assembly that defines Rect, so no compile-time
                // reference to the type is needed; GetType yields null when it is absent.
                Assembly ass = Assembly.GetAssembly(typeof(Rect));
                _tskType = ass.GetType("UnityEngine.TouchScreenKeyboard");
            }
            return _tskType;
        }
    }

    public static object OpenTouchScreenKeyboard(string text) {
        // Calls the static Open(string); the returned object is what the other helpers take as
        // tsk.
        return tskType.InvokeMember("Open", BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Static, null, null, new object[]{text});
    }

    public static string GetTouchScreenKeyboardText(object tsk) {
        // Reads the instance property text of the object returned by Open.
        return tskType.InvokeMember("text", BindingFlags.GetProperty | BindingFlags.Default | BindingFlags.Public | BindingFlags.Instance, null, tsk, new object[]{}) as string;
    }

    public static bool IsTouchScreenKeyboardDone(object tsk) {
        // Reads done and unboxes it to bool.
        return (bool)tskType.InvokeMember("done", BindingFlags.GetProperty | BindingFlags.Default | BindingFlags.Public | BindingFlags.Instance, null, tsk, new object[]{});
    }

    public static bool IsTouchScreenKeyboardActive(object tsk) {
        return (bool)tskType.InvokeMember("active", BindingFlags.GetProperty | BindingFlags.Default | BindingFlags.Public | BindingFlags.Instance, null, tsk, new object[]{});
    }

    public static void SetTouchScreenKeyboardActive(object tsk, bool active) {
        // Writes the instance property active.
        tskType.InvokeMember("active", BindingFlags.SetProperty | BindingFlags.Default | BindingFlags.Public | BindingFlags.Instance, null, tsk, new object[]{active});
    }
    #endregion
}
