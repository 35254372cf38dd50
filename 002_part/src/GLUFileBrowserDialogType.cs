/// <summary>
/// Selects whether the file browser dialog saves or loads; reserved is the zero value.
/// </summary>
public enum GLUFileBrowserDialogType { reserved, save, load };
