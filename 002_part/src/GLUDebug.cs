/// <summary>
/// Writes each message to the Unity console with a "GLUe: " prefix at info, warning or error level,
/// and passes the same text without the prefix to GLUDebugLogForm.Add.
/// </summary>
public class GLUDebug
{
    public static void Log(object message)
    {
        UnityEngine.Debug.Log("GLUe: " + message);
        GLUDebugLogForm.Add("" + message);
    }
    public static void LogWarning(object message)
    {
        UnityEngine.Debug.LogWarning("GLUe: " + message);
        GLUDebugLogForm.Add("" + message);
    }
    public static void LogError(object message)
    {
        UnityEngine.Debug.LogError("GLUe: " + message);
        GLUDebugLogForm.Add("" + message);
    }
}
