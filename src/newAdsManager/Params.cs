/*
 * Resolve builds its key table from the resource on its first call and answers every call from
 * that table.
 */
using System.Collections.Generic;
using UnityEngine;

namespace newAdsManager
{
    /// <summary>
    /// Ad ids and keys from the "params" resource: one "key = value" a line, read on first use.
    /// </summary>
    public static class Params
    {
        private static Dictionary<string, string> values;

        public static string Resolve(string key)
        {
            if (values == null)
            {
                // The table is built once. A missing resource leaves it empty, so every key then
                // logs an error and gives null.
                values = new Dictionary<string, string>();
                TextAsset asset = Resources.Load<TextAsset>("params");
                if (asset != null)
                {
                    foreach (string line in asset.text.Split('\n'))
                    {
                        int split = line.IndexOf('=');
                        // Lines with no '=' or starting with it are skipped. A repeated key keeps
                        // its last value, and "a = b = c" gives "b = c".
                        if (split > 0)
                            values[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
                    }
                }
            }
            string value;
            if (!values.TryGetValue(key, out value))
                Debug.LogError("params: no value for " + key);
            return value;
        }
    }
}
