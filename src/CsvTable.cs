using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// 一张CSV数据表：首行为字段名，其余每行一条记录；首列为主键（int或string，如HudCsv按HudType名）。
/// 单元格按字段名通过反射写入行对象的公有字段或属性，支持int、long、float、bool、string、枚举与int[]（以逗号分隔）。
/// 含逗号的单元格用双引号括起，引号内的两个双引号表示一个双引号。
/// </summary>
public class CsvTable<T> where T : new()
{
    public List<T> Objects = new List<T>();

    private Dictionary<string, T> m_Keys = new Dictionary<string, T>();

    public CsvTable()
    {
    }

    public CsvTable(string _text)
    {
        List<List<string>> rows = ParseRows(_text);
        if (rows.Count == 0)
        {
            return;
        }
        List<string> header = rows[0];
        MemberInfo[] members = new MemberInfo[header.Count];
        for (int i = 0; i < header.Count; i++)
        {
            string name = header[i].Trim();
            members[i] = (MemberInfo)typeof(T).GetField(name, BindingFlags.Public | BindingFlags.Instance)
                ?? typeof(T).GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            if (members[i] == null && name.Length > 0)
            {
                Debug.LogError("CsvTable<" + typeof(T).Name + ">: no member " + name);
            }
        }
        for (int r = 1; r < rows.Count; r++)
        {
            List<string> cells = rows[r];
            T obj = new T();
            for (int c = 0; c < members.Length && c < cells.Count; c++)
            {
                if (members[c] == null)
                {
                    continue;
                }
                FieldInfo field = members[c] as FieldInfo;
                if (field != null)
                {
                    field.SetValue(obj, ParseCell(cells[c], field.FieldType));
                }
                else
                {
                    PropertyInfo prop = (PropertyInfo)members[c];
                    prop.SetValue(obj, ParseCell(cells[c], prop.PropertyType));
                }
            }
            Add(cells.Count > 0 ? cells[0].Trim() : string.Empty, obj);
        }
    }

    public void Add(string _key, T _obj)
    {
        Objects.Add(_obj);
        m_Keys[_key] = _obj;
    }

    public T GetObject(int _key)
    {
        return GetObject(_key.ToString(CultureInfo.InvariantCulture));
    }

    public T GetObject(string _key)
    {
        T obj;
        if (_key != null && m_Keys.TryGetValue(_key, out obj))
        {
            return obj;
        }
        return default(T);
    }

    private static object ParseCell(string _cell, Type _type)
    {
        string s = _cell.Trim();
        if (_type == typeof(string))
        {
            return _cell;
        }
        if (_type == typeof(int[]))
        {
            return s.Length == 0 ? new int[0] : Util.GetIntArrayFromString(s, ',');
        }
        if (s.Length == 0)
        {
            return _type.IsValueType ? Activator.CreateInstance(_type) : null;
        }
        if (_type.IsEnum)
        {
            return Enum.Parse(_type, s, true);
        }
        if (_type == typeof(bool))
        {
            return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
        }
        return Convert.ChangeType(s, _type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// 拆分为行与单元格；空行跳过。
    /// </summary>
    private static List<List<string>> ParseRows(string _text)
    {
        List<List<string>> rows = new List<List<string>>();
        if (string.IsNullOrEmpty(_text))
        {
            return rows;
        }
        if (_text[0] == '\uFEFF')
        {
            _text = _text.Substring(1);
        }
        List<string> row = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool quoted = false;
        bool rowHasContent = false;
        for (int i = 0; i < _text.Length; i++)
        {
            char ch = _text[i];
            if (quoted)
            {
                if (ch == '"')
                {
                    if (i + 1 < _text.Length && _text[i + 1] == '"')
                    {
                        cell.Append('"');
                        i++;
                    }
                    else
                    {
                        quoted = false;
                    }
                }
                else
                {
                    cell.Append(ch);
                }
                continue;
            }
            switch (ch)
            {
                case '"':
                    quoted = true;
                    rowHasContent = true;
                    break;
                case ',':
                    row.Add(cell.ToString());
                    cell.Length = 0;
                    rowHasContent = true;
                    break;
                case '\r':
                    break;
                case '\n':
                    row.Add(cell.ToString());
                    cell.Length = 0;
                    if (rowHasContent || row[0].Length > 0)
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
        row.Add(cell.ToString());
        if (rowHasContent || row[0].Length > 0)
        {
            rows.Add(row);
        }
        return rows;
    }
}
