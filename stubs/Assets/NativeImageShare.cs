// Stand-in for the native share plugin (NativeImageShare): Share records what would be handed to the phone's share sheet in NativeImageShare.Shared.
using System.Collections.Generic;

public class NativeImageShare
{
    /// <summary>Every share made, in order.</summary>
    public static readonly List<NativeImageShare> Shared = new List<NativeImageShare>();

    public readonly List<string> Files = new List<string>();
    public string Subject { get; private set; }
    public string Text { get; private set; }

    public NativeImageShare AddFile(string filePath) { Files.Add(filePath); return this; }
    public NativeImageShare SetSubject(string subject) { Subject = subject; return this; }
    public NativeImageShare SetText(string text) { Text = text; return this; }
    public void Share() { Shared.Add(this); }
}
