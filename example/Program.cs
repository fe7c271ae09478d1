/*
 * Trims each URL in place, prints it with its hash and whether it ends in .htm, then prints the
 * directory part that EnsureTrailingSlash leaves behind.
 */
using System;
using System.Text;

// Calls a few jobs of Module1 on each URL given, or on two of its own.
string[] urls = args.Length > 0 ? args : new[] { "http://host/dir/page.htm", "  http://host/docs  " };
foreach (string url in urls)
{
	// The two spare zero bytes terminate the string and leave room for a slash to be appended.
	byte[] buffer = new byte[Encoding.ASCII.GetByteCount(url) + 2];
	Encoding.ASCII.GetBytes(url, 0, url.Length, buffer, 0);
	int length = url.Length;
	unsafe
	{
		// The explicit zero byte terminates the extension, which HasExtension reads as a C string.
		fixed (byte* text = buffer, extension = Encoding.ASCII.GetBytes(".htm\0"))
		{
			Module1.TrimWhitespace((sbyte*)text, &length);
			// Splitting at the first zero drops the trailing spare bytes.
			Console.WriteLine($"url:       \"{Encoding.ASCII.GetString(buffer).Split('\0')[0]}\"");
			Console.WriteLine($"hash:      {Module1.HashStringBytes((sbyte*)text)}");
			Console.WriteLine($"is .htm:   {Module1.HasExtension((sbyte*)text, (sbyte*)extension)}");
			Module1.EnsureTrailingSlash((sbyte*)text);
			Console.WriteLine($"directory: \"{Encoding.ASCII.GetString(buffer).Split('\0')[0]}\"");
		}
	}
}
