/*
 * Holds the player's chapter records in a list and keeps it in step with server updates.
 * InitBusinessObject appends records as given. RefreshBusinessObject applies each update through
 * RefreshChaptersList and then sends one chapter_notify. In an update, a positive chapter ID
 * replaces the stored record with that ID, a negative ID deletes the record matching its absolute
 * value, and zero is ignored.
 */
using UnityEngine;
using System.Collections.Generic;
using RalriBex.ArmorGirl.Protocol;

/// <summary>
/// 大地图关卡系统业务逻辑类
/// </summary>
public class ChapterBusinessObject : BaseBusinessObject
{
    //指令管道
    private CommandChannel _channel;

    /// <summary>
    /// Not ordered by ID. A replacement appends the new record at the end, so indexes of later
    /// records shift after a refresh.
    /// </summary>
    private List<ProtoUserChapter> _chapterList;


    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="channel">指令管道</param>
    public ChapterBusinessObject(CommandChannel channel)
    {
        this._channel = channel;
        this._chapterList = new List<ProtoUserChapter>();
    }

    public void AddChapterToList(ProtoUserChapter chapterData)
    {
        this._chapterList.Add(chapterData);
    }
    public ProtoUserChapter GetChapterByIndex(int index)
    {
        // Returns null for indexes at or past the end of the list.
        if (index >= this._chapterList.Count)
        {
            return null;
        }
        ProtoUserChapter chapter = this._chapterList[index];
        return chapter;
    }
    /// <summary>
    /// Linear scan that returns the first record with the given ID, or null if none matches.
    /// </summary>
    public ProtoUserChapter GetChapterById(int chapterId)
    {
        int chapterCount = this._chapterList.Count;
        ProtoUserChapter chapter = null;
        for (int index = 0; index < chapterCount; index++)
        {
            chapter = this._chapterList[index];
            if (chapter.chapterID == chapterId)
            {
                return chapter;
            }
        }
        return null;
    }
    public void RemoveChapterByIndex(int index)
    {
        if (index >= this._chapterList.Count)
        {
            return;
        }
        this._chapterList.RemoveAt(index);
    }

    /// <summary>
    /// 数量(关卡)
    /// </summary>
    public int chapterCount
    {
        get { return _chapterList.Count; }
    }

    /// <summary>
    /// 根据服务端传来的数据去刷新Playerdata里面的chapterlist
    /// </summary>
    /// <param name="chapter"></param>
    public void RefreshChaptersList(ProtoUserChapter chapter)
    {
        int chapterId = chapter.chapterID;
        // A replaced chapter is removed and re-added at the end rather than updated in place, and
        // only the first matching record is removed.
        if (chapterId > 0)
        {
            //移除已有的关卡
            for (int i = 0; i < this.chapterCount; i++)
            {
                ProtoUserChapter lChapter = this.GetChapterByIndex(i);
                if (lChapter.chapterID == chapterId)
                {
                    this.RemoveChapterByIndex(i);
                    break;
                }
            }
            this.AddChapterToList(chapter);

        }
        else if (chapterId < 0)
        {
            //移除已有的关卡
            for (int i = 0; i < this.chapterCount; i++)
            {
                ProtoUserChapter lChapter = this.GetChapterByIndex(i);
                // A negative ID marks a deletion, so -12 removes chapter 12; if no record matches,
                // nothing changes.
                if (lChapter.chapterID == Mathf.Abs(chapterId))
                {
                    this.RemoveChapterByIndex(i);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 初始化业务对象
    /// </summary>
    public void InitBusinessObject(List<ProtoUserChapter> userChapterDatas)
    {
        // Appends without checking for duplicate IDs and without notifying, so it expects an empty
        // list, as left by ClearBusinessObject.
        int chaptersCount = userChapterDatas.Count;

        for (int i = 0; i < chaptersCount; i++)
        {
            ProtoUserChapter chapter = userChapterDatas[i];
            AddChapterToList(chapter);
        }
    }

    /// <summary>
    /// 刷新业务对象
    /// </summary>
    public void RefreshBusinessObject(List<ProtoUserChapter> userChapterDatas)
    {
        int lChapterCount = userChapterDatas.Count;

        for (int i = 0; i < lChapterCount; i++)
        {
            ProtoUserChapter lChapter = userChapterDatas[i];
            RefreshChaptersList(lChapter);
        }

        // Sent once after the whole batch, not once per record.
        _channel.Notify("chapter_notify");
    }

    public override void ClearBusinessObject()
    {
        _chapterList.Clear();
    }

}
