using System.IO;

/// <summary>
/// Stream helpers.
/// </summary>
static class StreamHelper
{
	/// <summary>
	/// Copies the rest of the input to the output.
	/// </summary>
	public static void CopyStream(Stream input, Stream output)
	{
		input.CopyTo(output);
	}
}
