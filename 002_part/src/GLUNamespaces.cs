// The namespaces that some files of the library open. The extension helpers and the designer's
// editors that would live there are not part of the runtime library.
namespace GLUExtensions
{
	/// <summary>
	/// Extension helpers of the library.
	/// </summary>
	public static class GLUExtensionMethods
	{
	}
}

namespace GLUEditor
{
	/// <summary>
	/// Editor-side classes named by GLUEditWith live in the designer, not in the runtime library.
	/// </summary>
	public static class GLUEditorInfo
	{
	}
}
