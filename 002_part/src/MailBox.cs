/*
 * Holds one mail's data; read and collected state come from comparing readDate and getDate with
 * the mail's date.
 */
using UnityEngine;
using Boo.Lang.Runtime;
using System;

/// <summary>
/// 郵件箱。
/// </summary>
[System.Serializable]
public class MailBox {
  // Fields
  public string databaseIdentifier;
  public int index;
  public MailType type;
  public string title;
  public string content;
  public int attachment;
  public int count;
  public DateTime date;
  public DateTime readDate;
  public DateTime getDate;
  private  System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("zh-TW", false);
  private  string dateTimeFormat = "yy/MM/dd HH:mm:ss";
  
  // Methods
  public virtual bool isReaded() {
    return (bool)(DateTime.Compare(readDate, date) >= ((int)0));
  }

  /// <summary>
  /// Collected uses the same rule with getDate.
  /// </summary>
  public virtual bool isGot() {
    return (bool)(DateTime.Compare(getDate, date) >= ((int)0));
  }

  /// <summary>
  /// Returns the underlying integer of type.
  /// </summary>
  public virtual int getMailTypeValue() {
    return ((int)type);
  }

  public virtual string showVariable() {
    return "databaseIdentifier : " + databaseIdentifier + ", index : " + index + ", type : " + type + ", title : " + title + ", content : " + content + ", attachment : " + attachment + ", count : " + count + ", date : " + date + ", readDate : " + readDate + ", getDate : " + getDate;
  }

}
