/*
 * Reads the game's configs from XML text assets under Resources/xml: a named document (GetXmlByName) and sheets of
 * rows, one document per row type under Resources/xml/sheets (GetISheetById, GetSSheetById, GetMessageCodeById).
 * Each document is read once, on first request, and the same object is handed out after that.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace LuaFramework
{
    /// <summary>
    /// Keeps every loaded document in memory for the life of the manager. Nothing here removes an
    /// entry, so a changed asset is only seen by a new instance.
    /// </summary>
    public class GameConfigManager : Manager
    {
        private const string ConfigFolder = "xml/";
        private const string SheetFolder = "xml/sheets/";

        /// <summary>
        /// Keyed by the requested type's full name, a colon and the name. One asset asked for as
        /// two different types is therefore parsed twice, once per type.
        /// </summary>
        private readonly Dictionary<string, object> m_Documents = new Dictionary<string, object>();
        /// <summary>
        /// One id-to-row table per row type. The id type of a table is whatever the first request
        /// for that row type used.
        /// </summary>
        private readonly Dictionary<Type, IDictionary> m_Sheets = new Dictionary<Type, IDictionary>();

        /// <summary>The named document, or null when there is none.</summary>
        public T GetXmlByName<T>(string name) where T : class
        {
            object doc;
            string key = typeof(T).FullName + ":" + name;
            // A missing or unparsable document is stored as null too, so later calls return null
            // without reading Resources again.
            if (!m_Documents.TryGetValue(key, out doc))
            {
                doc = Load<T>(ConfigFolder + name);
                m_Documents[key] = doc;
            }
            return doc as T;
        }

        public T GetISheetById<T>(int id) where T : class
        {
            return GetRow<int, T>(id);
        }

        public T GetSSheetById<T>(string id) where T : class
        {
            return id == null ? null : GetRow<string, T>(id);
        }

        public T GetMessageCodeById<T>(int id) where T : class
        {
            return GetRow<int, T>(id);
        }

        private TRow GetRow<TId, TRow>(TId id) where TRow : class
        {
            IDictionary rows;
            if (!m_Sheets.TryGetValue(typeof(TRow), out rows))
            {
                rows = new Dictionary<TId, TRow>();
                // The asset name is the row type's short name; for example, a row class Foo is
                // read from Resources/xml/sheets/Foo.
                List<TRow> list = Load<List<TRow>>(SheetFolder + typeof(TRow).Name);
                if (list != null)
                {
                    // Each row's key is read by reflection from a public field named id, or else
                    // from a property of that name.
                    MemberInfo member = (MemberInfo)typeof(TRow).GetField("id") ?? typeof(TRow).GetProperty("id");
                    foreach (TRow row in list)
                    {
                        TId rowId = (TId)(member is FieldInfo ? ((FieldInfo)member).GetValue(row) : ((PropertyInfo)member).GetValue(row, null));
                        // With a repeated id, the first row in the sheet wins and later rows are
                        // dropped.
                        if (!rows.Contains(rowId))
                            rows.Add(rowId, row);
                    }
                }
                // Stored even when the sheet is missing, leaving an empty table, so every id for
                // that row type then returns null.
                m_Sheets[typeof(TRow)] = rows;
            }
            return rows.Contains(id) ? (TRow)rows[id] : null;
        }

        private static T Load<T>(string path) where T : class
        {
            TextAsset text = Resources.Load<TextAsset>(path);
            // A missing asset gives null without logging. A parse failure is logged with the path
            // and also gives null.
            if (text == null)
                return null;
            try
            {
                return XmlConfigManager.GetXmlByStringText<T>(text.text);
            }
            catch (Exception e)
            {
                Debug.LogError("config " + path + ": " + e);
                return null;
            }
        }
    }
}
