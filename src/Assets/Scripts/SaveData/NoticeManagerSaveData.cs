using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serialized holder for a list of NoticeData entries.
/// </summary>
public class NoticeManagerSaveData
{
    public List<NoticeData> noticeList;
}
