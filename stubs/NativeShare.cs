// Stand-in for the NativeShare plugin: Share prints what the share sheet would offer.
using System;
using System.Collections.Generic;

public class NativeShare
{
    private readonly List<string> files = new List<string>();
    private string subject, text;

    public NativeShare AddFile(string path)
    {
        files.Add(path);
        return this;
    }

    public NativeShare SetSubject(string subject)
    {
        this.subject = subject;
        return this;
    }

    public NativeShare SetText(string text)
    {
        this.text = text;
        return this;
    }

    public void Share()
    {
        Console.WriteLine("share subject: " + subject + "\nshare text: " + text + "\nshare files: " + string.Join(", ", files));
    }
}
