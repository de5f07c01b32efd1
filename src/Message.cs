using UnityEngine;

/// <summary>
/// One HUD notification: its text and icon.
/// </summary>
public class Message
{
    public string text;
    public Texture icon;
}
