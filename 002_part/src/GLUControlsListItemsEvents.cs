/// <summary>
/// Declares a callback that passes a control together with one list item.
/// </summary>
public delegate void GLUControlsListItemsEvent(GLUControl sender, GLUListItem item);
