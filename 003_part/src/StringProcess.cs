/*
 * Pulls a value out of a text reply by finding a marker and reading up to the next separator, and
 * can parse that value as an int or a float. It also converts text to and from Base64 through
 * UTF-16 bytes. It draws an IMGUI password field that shows mask characters, and it measures and
 * wraps text where a character above 255 counts as two units.
 */
using UnityEngine;
using System.Text;
using System.Globalization;

[System.Serializable]
public class StringProcess : MonoBehaviour
{
	//數值處理
	public virtual string getStringData(string data, string indexStr, string separator)
	{
		// The value starts right after the first match of indexStr and ends before the next
		// separator, or at the end of data. For example, data "hp=12;mp=5" with indexStr "mp="
		// gives index 6+3=9, no ";" after that, so the result is "5".
		int index = 0;
		int indexEnd = 0;
		index = data.IndexOf(indexStr);

		// A missing marker returns the same empty string as an empty value, so callers can't tell
		// the two apart; only the warning shows it.
		if(index == -1)
		{
			Debug.LogWarning(indexStr + "字串有變更");
			return string.Empty;
		}
		index += indexStr.Length;
		indexEnd = data.IndexOf(separator, index);
		if(indexEnd == -1)
		{
			return data.Substring(index, data.Length - index);
		}
		else
		{
			return data.Substring(index, indexEnd - index);
		}
	}
	/// <summary>
	/// Uses the same scan as getStringData, then stringToInt. A missing marker returns 0 before
	/// parsing, so beacon never adds a second warning.
	/// </summary>
	public virtual int getValueData(string data, string indexStr, string separator, bool beacon)
	{
		string str = null;
		int value = 0;
		int index = 0;
		int indexEnd = 0;

		index = data.IndexOf(indexStr);
		if(index == -1)
		{
			Debug.LogWarning(indexStr + "字串有變更");
			return 0;
		}
		index += indexStr.Length;
		indexEnd = data.IndexOf(separator, index);
		if(indexEnd == -1)
		{
			str = data.Substring(index, data.Length - index);
		}
		else
		{
			str = data.Substring(index, indexEnd - index);
		}
		// With "hp=12;mp=5", indexStr "hp=" and separator ";", str is "12" and the result is 12.
		value = stringToInt(str, beacon);
		
		return value;
	}
	public virtual float getFloatValueData(string data, string indexStr, string separator, bool beacon)
	{
		string str = null;
		float value = 0f;
		int index = 0;
		int indexEnd = 0;
		
		index = data.IndexOf(indexStr);
		if(index == -1)
		{
			Debug.LogWarning(indexStr + "字串有變更");
			return 0f;
		}
		index += indexStr.Length;
		indexEnd = data.IndexOf(separator, index);
		
		if(indexEnd == -1)
		{
			str = data.Substring(index, data.Length - index);
		}
		else
		{
			str = data.Substring(index, indexEnd - index);
		}
		value = stringToFloat(str, beacon);
		return value;
	}
	public virtual int stringToInt(string str, bool beacon)
	{
		int value = 0;
		
		// Bad text and out-of-range numbers both fail TryParse and become 0. beacon only decides
		// whether a warning is logged.
		if(int.TryParse(str, out value))
		{
			return value;
		}
		else
		{
			if(beacon == true)
			{
				Debug.LogWarning(this.gameObject.name + "\"" + str + "\"" + "can't change to int.");
			}
			return 0;
		}
	}
	public virtual float stringToFloat(string str, bool beacon)
	{
		float value = 0f;
		
		// The invariant culture fixes "." as the decimal mark and "," as the group mark, so
		// "1,234.5" gives 1234.5 on any device locale.
		if(float.TryParse(str, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
		{
			return value;
		}
		else
		{
			if(beacon == true)
			{
				Debug.LogWarning(this.gameObject.name + "\'" + str + "\'" + "can't change to float.");
			}
			return 0;
		}
	}
	//字串編碼
	public virtual string unicodeToBase64(string data)
	{
		string encodeStr;
		encodeStr = "";
		// Encoding.Unicode is UTF-16 little-endian, so only base64ToUnicode, which uses the same
		// encoding, turns the result back into the same text.
		encodeStr = System.Convert.ToBase64String(Encoding.Unicode.GetBytes(data));
		return encodeStr;
	}
	//字串轉回
	public virtual string base64ToUnicode(string data)
	{
		string decodeStr;
		decodeStr = "";
		// Convert.FromBase64String throws FormatException when the input is not valid Base64.
		decodeStr = Encoding.Unicode.GetString(System.Convert.FromBase64String(data));
		return decodeStr;
	}
	//密碼遮罩
	public static string passwordMask(Rect position, string password, string maskChar, GUIStyle fontStyle)
	{
		string str;
		// Repaint and MouseDown show one maskChar for each character. Other events, such as key
		// input, give the field the real text, so edits apply to the actual password.
		if(Event.current.type == EventType.Repaint || Event.current.type == EventType.MouseDown)
		{
			str = string.Empty;
			for(int i = 0; i < password.Length; i++)
			{
				str = str + maskChar;
			}
		}
		else
		{
			str = password;
		}
		// Resetting GUI.changed makes the check below reflect only this TextField.
		GUI.changed = false;
		str = GUI.TextField(position, str, fontStyle);
		if(GUI.changed)
		{
			password = str;
		}
		return password;
	}
	//字串長度計算
	public static int utf32Length(string SourceString)
	{
		int Return = 0;
		if(!string.IsNullOrEmpty(SourceString))
		{
			for(int i = 0; i < SourceString.Length; i++)
			{
				// "ab中" counts 1+1+2=4. A surrogate pair is read as one code point above 255 and
				// counts 2 once, because its low half is skipped.
				if(char.ConvertToUtf32(SourceString, i) > 255)
				{
					Return += 2; //以外國字體計算，英文是1中文是2
					if(char.IsSurrogatePair(SourceString, i))
					{
						i++;
					}
				}
				else
				{
					Return += 1;
				}
			}
		}
		return Return;
	}
	//字串排版
	/// <summary>
	/// Breaks the text into lines of at most count units for a TextMesh, joined with "\n". As in
	/// utf32Length a character above 255 (Chinese) takes 2 units and any other 1, so count 38
	/// holds 19 Chinese characters. A "\n" already in the text starts a new line and a new count.
	/// </summary>
	public static string composing(string data, int count)
	{
		StringBuilder result = new StringBuilder();
		int length = 0;
		int width = 0;
		for(int i = 0; i < data.Length; i++)
		{
			if(data[i] == '\n')
			{
				result.Append(data[i]);
				length = 0;
				continue;
			}
			// Width here is taken per UTF-16 char, not per code point as in utf32Length.
			width = (data[i] > 255) ? 2 : 1;
			// The break goes in before the character that would overflow. With count 3, "中中" gives
			// "中\n中".
			if(length + width > count)
			{
				result.Append("\n");
				length = 0;
			}
			result.Append(data[i]);
			length += width;
		}
		return result.ToString();
	}
}
