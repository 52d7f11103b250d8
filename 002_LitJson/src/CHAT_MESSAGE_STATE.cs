using UnityEngine;

public enum CHAT_MESSAGE_STATE
{
    /// <summary>
    /// 未下载
    /// </summary>
    UNFETCH = 0,
    /// <summary>
    /// 已下载，未读
    /// </summary>
    FETCHED_AND_UNREAD = 1,
    /// <summary>
    /// 已读
    /// </summary>
    READ = 2,
}
