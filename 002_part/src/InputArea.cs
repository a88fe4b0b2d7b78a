/*
 * Keeps the text of one on-screen input field, edited one key string at a time. A star-masked copy
 * serves password fields, and a hit test detects clicks inside its rect.
 */
using UnityEngine;
using Boo.Lang.Runtime;

/// <summary>
/// 輸入場。
/// </summary>
[System.Serializable]
public class InputArea {
  // Fields
  public string text;
  public string displayText;
  public Rect position;
  public bool isUsing;
  public bool passwordMode;
  public int maxLength;
  
  /// <summary>
  /// Sets maxLength to 20; each constructor runs it once before its own resets.
  /// </summary>
  private  bool InitFields() {
    text = string.Empty;
    displayText = string.Empty;
    maxLength = 20;
    return true;
  }
  
  private  bool __fields_initialized;
  
  // Methods
  public InputArea() {
    if (!__fields_initialized) {
      __fields_initialized = InitFields();
    }
    text = string.Empty;
    displayText = string.Empty;
    position = new Rect(((float)0), ((float)0), ((float)0), ((float)0));
    isUsing = false;
    passwordMode = false;
  }

  public InputArea(bool mode) {
    if (!__fields_initialized) {
      __fields_initialized = InitFields();
    }
    text = string.Empty;
    displayText = string.Empty;
    position = new Rect(((float)0), ((float)0), ((float)0), ((float)0));
    isUsing = false;
    passwordMode = mode;
  }

  /// <summary>
  /// Does nothing unless isUsing. "\b" drops the last character, newline and carriage return are
  /// ignored, and other strings are appended while the text is under maxLength. displayText is
  /// refreshed afterwards.
  /// </summary>
  public virtual void setText(string str) {
    if (isUsing) {
      if (str == "\b") {
        if (text.Length > 0) text = text.Substring(0, text.Length - 1);
      }
      else if (!(str == "\n" || str == "\r")) {
        if (text.Length < maxLength) text = text + str;
      }
      if (passwordMode) displayText = stringToStar(text);
      else displayText = text;
    }
  }

  public virtual string stringToStar(string str) {
    string output = string.Empty;
    for (int x = 0; x < str.Length; x ++ ) {
      output = output + "*";
    }
    return output;
  }

  /// <summary>
  /// Flips y so a bottom-left-origin point matches the top-left-origin Rect, and returns true only
  /// in the frame the left button goes down.
  /// </summary>
  public virtual bool isTouch(Vector3 mousePos) {
    mousePos = new Vector3(mousePos.x, ((float)Screen.height) - mousePos.y, ((float)0));
    return (bool)(position.Contains(mousePos) && Input.GetMouseButtonDown(((int)0)));
  }

}
