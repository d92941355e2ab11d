/*
 * Holds an ordered list of strings, with duplicates allowed except through AddIfUnique, and
 * converts it to and from one pipe-separated string.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System.Linq;

[System.Serializable]
public class ArrayStorage
{
    List<string> _data = new List<string>();
    public ArrayStorage()
    {
        
    }

    /// <summary>
    /// Returns the live list rather than a copy, so edits made through it change this storage.
    /// </summary>
    public List<string> items { get { return _data; } }


    public void Clear() {
        _data.Clear();
    }

    public int GetCount() {
        return _data.Count;
    }

    public bool Contains(string item)
    {
        return _data.Contains(item);
    }

    public void Add(string item) {
        _data.Add(item);
    }

    /// <summary>
    /// Adds item if the item wasn't already in the array.
    /// Returns false if it was present already, and thus not added again.
    /// </summary>
    public bool AddIfUnique(string item)
    {
        if (_data.Contains(item))
        {
            return false;
        }
        _data.Add(item);
        return true;
    }

    public void Remove(string item) {
        // List.Remove deletes only the first matching occurrence, so duplicates remain.
        _data.Remove(item);
    }

    
    public void FromGJCode(string s) {
        _FromGJCode(s, true);
    }
    public void AddFromGJCode(string s) {
        _FromGJCode(s, false);
    }

    /// <summary>
    /// Empty segments are skipped, so "a||b|" yields two items, "a" and "b".
    /// </summary>
    void _FromGJCode(string s, bool do_clean) {
        string[] vals = s.Split('|');


        if (do_clean) _data.Clear();
        for (int i = 0; i < vals.Length; i++) {
            if (vals[i] == string.Empty) continue;
            _data.Add(vals[i]);
        }
    }

    public string ToGJCode() {

        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < _data.Count; i++) {
            // Places the separator only between items, so ["a","b"] gives "a|b" and an empty list
            // gives "".
            if (i > 0) sb.Append("|");
            sb.Append(_data[i]);
        }
        return sb.ToString();
    }

    public void AddRange(System.Collections.ArrayList list)
    {

        // A null list leaves the contents unchanged; any other list replaces them entirely.
        if (list != null)
        {
            _data.Clear();
            for (int i = 0; i < list.Count; i++)
            {
                _data.Add((string)list[i]);
            }
        }
    }
}
