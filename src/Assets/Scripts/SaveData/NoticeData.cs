using System;

// A news item from the game team, as kept in the notice list.
public class NoticeData
{
    public string id;
    public string title;
    public string message;
    /// <summary>
    /// date is DateTime.MinValue and isRead false until they are set.
    /// </summary>
    public DateTime date;
    public bool isRead;
}
