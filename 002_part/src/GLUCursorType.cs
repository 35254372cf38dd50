/// <summary>
/// Names the cursor kinds a control can use, from normal through custom.
/// </summary>
public enum GLUCursorType {
    normal,
    pan,
    zoom,
    copy,
    drag,
    custom
}
