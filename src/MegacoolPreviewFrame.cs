/*
 * Read-only pair of a preview frame path and its delay in milliseconds.
 */
using UnityEngine;

public class MegacoolPreviewFrame
{
    public readonly string Path;
    public readonly int DelayMs;

    public MegacoolPreviewFrame(string path, int delayMs)
    {
        Path = path;
        DelayMs = delayMs;
    }
}
