/*
 * Each Event overload turns its input into a string-to-string dictionary and passes it to Record.
 * Record logs the name and the key=value pairs, joined by commas. A null value prints as nothing
 * after '='.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dorrimex.Analysis
{
    /// <summary>
    /// Analytics events. There is no analytics back-end here, so each event is written to the log,
    /// its values turned into strings with ToString().
    /// </summary>
    public class AnalysisManager : Singleton<AnalysisManager>
    {
        public void Event(string eventName)
        {
            Record(eventName, new Dictionary<string, string>());
        }

        /// <summary>
        /// keyValues alternate key, value, key, value ...
        /// </summary>
        public void Event(string eventName, params object[] keyValues)
        {
            var properties = new Dictionary<string, string>();
            // The test i + 1 < Length drops a trailing key that has no value. For example,
            // ("Type", "Box", "Count") logs only Type=Box.
            for (int i = 0; i + 1 < keyValues.Length; i += 2)
            {
                // The indexer assigns rather than adds, so a repeated key keeps its last value.
                properties[keyValues[i].ToString()] = keyValues[i + 1]?.ToString();
            }
            Record(eventName, properties);
        }

        public void Event(string eventName, EventProperties properties)
        {
            var values = new Dictionary<string, string>();
            foreach (var property in properties)
            {
                values[property.Key] = property.Value?.ToString();
            }
            Record(eventName, values);
        }

        public void Event(string eventName, params (string key, object value)[] properties)
        {
            var values = new Dictionary<string, string>();
            foreach (var property in properties)
            {
                values[property.key] = property.value?.ToString();
            }
            Record(eventName, values);
        }

        void Record(string eventName, Dictionary<string, string> properties)
        {
            var pairs = new List<string>();
            foreach (var property in properties)
            {
                pairs.Add(property.Key + "=" + property.Value);
            }
            // For example, Event("Guide", "Step", 2) logs "[Analysis] Guide Step=2". With no
            // properties, the line ends in a space after the name.
            Debug.Log("[Analysis] " + eventName + " " + string.Join(", ", pairs));
        }
    }
}
