/*
 * Parses CSV text into a list of row objects and an index by the first column. The constructor
 * splits the text into rows and maps each header name to a public instance field of T by
 * reflection. It converts each cell to that field's type and adds the row to both Objects and the
 * key index. GetObject then looks rows up by the trimmed first cell, given as a string or as an
 * int turned into text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// 一张CSV数据表：首行为字段名，其余每行一条记录；首列为主键（int或string，如HudCsv按HudType名）。
/// 单元格按字段名通过反射写入行对象的公有字段（int、float、string），空单元格为0。
/// 含逗号的单元格用双引号括起。
/// </summary>
public class CsvTable<T> where T : new()
{
    /// <summary>
    /// Rows in file order, without the header.
    /// </summary>
    public List<T> Objects = new List<T>();

    /// <summary>
    /// The key is the trimmed first cell. If a key repeats, the index keeps the last row, while
    /// Objects keeps both.
    /// </summary>
    private Dictionary<string, T> m_Keys = new Dictionary<string, T>();

    public CsvTable()
    {
    }

    public CsvTable(string _text)
    {
        List<List<string>> rows = ParseRows(_text);
        // Empty text leaves both collections empty.
        if (rows.Count == 0)
        {
            return;
        }
        List<string> header = rows[0];
        FieldInfo[] members = new FieldInfo[header.Count];
        for (int i = 0; i < header.Count; i++)
        {
            string name = header[i].Trim();
            members[i] = typeof(T).GetField(name, BindingFlags.Public | BindingFlags.Instance);
            // An unknown header name is logged and its column skipped; an empty header cell is
            // skipped without a log.
            if (members[i] == null && name.Length > 0)
            {
                Debug.LogError("CsvTable<" + typeof(T).Name + ">: no member " + name);
            }
        }
        for (int r = 1; r < rows.Count; r++)
        {
            List<string> cells = rows[r];
            T obj = new T();
            // Cells beyond the header are ignored, and missing cells leave the field at its
            // default.
            for (int c = 0; c < members.Length && c < cells.Count; c++)
            {
                if (members[c] != null)
                {
                    members[c].SetValue(obj, ParseCell(cells[c], members[c].FieldType));
                }
            }
            Objects.Add(obj);
            m_Keys[cells[0].Trim()] = obj;
        }
    }

    public T GetObject(int _key)
    {
        // Invariant culture turns key 12 into "12", as it is written in the file.
        return GetObject(_key.ToString(CultureInfo.InvariantCulture));
    }

    public T GetObject(string _key)
    {
        T obj;
        // A null or absent key gives default(T), which is null for a class.
        if (_key != null && m_Keys.TryGetValue(_key, out obj))
        {
            return obj;
        }
        return default(T);
    }

    private static object ParseCell(string _cell, Type _type)
    {
        if (_type == typeof(string))
        {
            // String cells keep their spaces; only cells of other types are trimmed.
            return _cell;
        }
        string s = _cell.Trim();
        if (s.Length == 0)
        {
            // A blank cell gives the type's default, such as 0 for int and float.
            return Activator.CreateInstance(_type);
        }
        // Invariant culture means "1.5" parses as 1.5 for a float in any locale; text that cannot
        // be converted throws.
        return Convert.ChangeType(s, _type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// 拆分为行与单元格；空行跳过。
    /// </summary>
    private static List<List<string>> ParseRows(string _text)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool quoted = false;
        bool rowHasContent = false;
        foreach (char ch in _text)
        {
            if (ch == '"')
            {
                // Each quote toggles quoting and is dropped, so "a,b" gives a,b in one cell, and a
                // doubled quote leaves no quote character.
                quoted = !quoted;
                rowHasContent = true;
                continue;
            }
            if (quoted)
            {
                cell.Append(ch);
                continue;
            }
            switch (ch)
            {
                case ',':
                    row.Add(cell.ToString());
                    cell.Length = 0;
                    rowHasContent = true;
                    break;
                // Carriage returns outside quotes are dropped, so CRLF and LF files parse alike.
                case '\r':
                    break;
                case '\n':
                    row.Add(cell.ToString());
                    cell.Length = 0;
                    // A line with no characters is skipped, while a line of only commas still
                    // counts as a row.
                    if (rowHasContent)
                    {
                        rows.Add(row);
                    }
                    row = new List<string>();
                    rowHasContent = false;
                    break;
                default:
                    cell.Append(ch);
                    rowHasContent = true;
                    break;
            }
        }
        // This adds the last row when the text does not end with a newline.
        row.Add(cell.ToString());
        if (rowHasContent)
        {
            rows.Add(row);
        }
        return rows;
    }
}
